/*
 * Adds selection reporting to IBaseNodeItem: a SelectedItemsEventArgs event and a method that
 * accepts an untyped item list.
 */
using System;
using System.Collections;

namespace Controls.ViewModels
{
    public interface INodeCollectionInfo : IBaseNodeItem
    {
        event EventHandler<SelectedItemsEventArgs> SelectedItemsChanged;

        void RaiseSelectedItems(IList items);
    }
}
