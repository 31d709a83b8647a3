/*
 * View contract that exposes column models and builds NodeItemView rows from INodeItem data. It
 * also expands rows, inserts child rows at an index, removes rows and selects a row.
 */
using System.Collections.Generic;

namespace Controls.ViewModels
{
    public interface INodeCollectionView
    {
        IEnumerable<IListViewColumnModel> Columns { get; }

        NodeItemView CreateRow(INodeItem item);
        void Expand(NodeItemView item, bool expanded);

        void RemoveSubItem(NodeItemView item);
        void AddSubItems(NodeItemView parent, IEnumerable<NodeItemView> items, int index);

        void SelectItem(NodeItemView item);
    }
}
