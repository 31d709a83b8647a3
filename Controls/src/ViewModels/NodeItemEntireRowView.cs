/*
 * Row views whose Value shows one whole-row column instead of per-column cells; the second type
 * only specializes the first.
 */
using System;

namespace Controls.ViewModels {

    public class NodeItemEntireRowView : NodeItemView {
                
        public NodeItemEntireRowView(INodeItem source, INodeCollectionView owner) : base(source, owner) {
        }

        /// <summary>
        /// Строка (значение цельной строки)
        /// </summary>
        public Object Value {
            // Gives a CellView for a matching owner column, otherwise the source's inner value,
            // otherwise null.
            get { return GetValue(Source.EntireRowColumnName); }
        }
    }

    public class NodeItemNotSelectedEntireRowView : NodeItemEntireRowView {
        public NodeItemNotSelectedEntireRowView(INodeItem source, INodeCollectionView owner): base(source, owner) {
        }
    }
}
