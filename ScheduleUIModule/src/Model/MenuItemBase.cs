/*
 * Node of a context menu tree whose click command hands the element the menu was opened on to a
 * delegate, reached through the behavior stored on the tree's root.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using ScheduleUIModule.Behavior;

namespace ScheduleUIModule.Model
{
	public class MenuItemBase : ITreeItemsContainer
	{
		public delegate void MenuClickDelegate(object itemClicked);

		/// <summary>
		/// Корневой элемент в дереве меню (верхний родитель)
		/// </summary>
		public MenuItemBase RootElement
		{
			get
			{
				// Recurses up Parent until a parent that is not a MenuItemBase, or null, so every
				// child uses its root's MenuBehavior.
				MenuItemBase parent = Parent as MenuItemBase;
				return parent != null ? parent.RootElement : this;
			}
		}

		/// <summary>
		/// предоставляет доступ к AssociatedObject и LastClickedElement удобно в командах для удобства
		/// </summary>
		internal SchedulesContextMenuBehavior MenuBehavior { get; set; }

		private readonly ICommand _menuCommand;
		public ICommand MenuCommand
		{
			get { return _menuCommand; }
		}

		public string Title { get; private set; }

		public MenuItemBase(string name, MenuItemBase parent, object tag, MenuClickDelegate clickCommand)
		{
			if (clickCommand != null)
				_menuCommand = new DelegateCommand(() => clickCommand(RootElement.MenuBehavior.LastClickedElement));
			Children = new List<ITreeItem>();

			Name = name;
			// Setting Parent does not add this item to the parent's Children.
			Parent = parent;
			Tag = tag;
		}

		public string Name { get; private set; }

		public ITreeItem Parent { get; set; }

		public object Tag { get; set; }

		public ICollection<ITreeItem> Children { get; private set; }
	}
}
