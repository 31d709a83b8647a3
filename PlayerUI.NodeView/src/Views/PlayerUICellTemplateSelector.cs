/*
 * Picks a cell template from the cell's column name. In the Type column, a true IsBlock value
 * selects the block template and false selects the media-item template; AirTime, Duration and
 * Title each have their own template, and any other column falls back to DefaultTemplate.
 */
using Controls.ViewModels;
using Controls.Selectors;
using System;
using System.Windows;
using System.Windows.Controls;

namespace PlayerUI.NodeView.Views
{
    class PlayerUICellTemplateSelector : NodeListViewCellTemplateSelector
    {
        public PlayerUICellTemplateSelector()
        {

        }

        /// <summary>
        /// Each template is returned exactly as set, null included.
        /// </summary>
        public DataTemplate BlockTemplate { get; set; }
        public DataTemplate MediaItemTemplate { get; set; }
        public DataTemplate AirTimeTemplate { get; set; }
        public DataTemplate DurationTemplate { get; set; }
        public DataTemplate TitleWithProgressTemplate { get; set; }


        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Any item that is not a CellView raises InvalidCastException.
            var cellView = item as CellView;
            if(cellView == null)
            {
                throw new InvalidCastException();
            }

            // Case labels must match the column names that PlayerUINodeViewModel creates.
            switch(cellView.ColumnName)
            {
                case "Type":
                    if(GetValue<Boolean>(cellView, "IsBlock"))
                    {
                        return BlockTemplate;
                    }
                    return MediaItemTemplate;
                case "AirTime":
                    return AirTimeTemplate;
                case "Duration":
                    return DurationTemplate;
                case "Title":
                    return TitleWithProgressTemplate;
            }
            return DefaultTemplate;
        }
    }
}
