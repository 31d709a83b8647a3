/*
 * Serializable settings for one vertical grid column: its type, whether it shows and its sort
 * position. GridColumnTypeInt exposes the enum's integer value.
 */
using System;

namespace MediaPlanner.ObjectModel
{
    [Serializable]
    public class AdvertisingVerticalGridColumn : IAdvertisingGridColumn
    {
        public AdvertisingVerticalGridColumn()
        {}

        public AdvertisingVerticalGridColumn(VerticalGridColumn colType, bool visible)
        {
            gridColumnType = colType;
            this.visible = visible;
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        public VerticalGridColumn GridColumnType
        {
            get { return gridColumnType; }
            set { gridColumnType = value; }
        }

        public int GridColumnTypeInt
        {
            get { return (int) gridColumnType; }
        }

        public int SortOrder
        {
            get { return sortOrder; }
            set { sortOrder = value; }
        }

        private VerticalGridColumn gridColumnType;
        private int sortOrder;
        /// <summary>
        /// The parameterless constructor gives a visible column with the default type and sort
        /// order 0.
        /// </summary>
        private bool visible = true;
    }
}
