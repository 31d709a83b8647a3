/*
 * Menu tree node contract: both a tree item and a container, adding visibility, a name, a tag, a
 * settable parent, children and a root.
 */
using System.Collections.Generic;
using Contracts.Settings;

namespace BriraVik
{
    public interface IMenuItemBase : ITreeItemsContainer, ITreeItem
    {
        bool IsVisible { get; set; }
        string Name { get; }
        ITreeItem Parent { get; set; }
        object Tag { get; set; }
        ICollection<ITreeItem> Children { get; }
        IMenuItemBase RootElement { get; }
    }
}
