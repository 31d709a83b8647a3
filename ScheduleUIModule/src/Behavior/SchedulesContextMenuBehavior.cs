/*
 * Picks the context menu items of a NodeListView from the element the menu was opened on. When the
 * menu opens, LastClickedElement is set to the clicked row's node Tag, else to a column header,
 * else to the list view itself. The menu's ItemsSource then becomes the Children of MenuBlock,
 * MenuScheduleItem or MenuNodeListView, chosen by that element's type. Each menu root assigned to
 * one of these properties gets a back-reference to this behavior, through which its commands read
 * LastClickedElement when clicked.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media;

using Controls.NodeListViewNs;
using Controls.ViewModels;
using TORBEVIA.Schedule.Types;
using ScheduleUIModule.Model;

#pragma warning disable 618

namespace ScheduleUIModule.Behavior
{
	/// <summary>
	/// Предоставляет ContextMenu, для элемента AssociatedObject
	/// в зависимости от элемента, на котором оно было открыто
	/// Регулируется установкой зависимых свойств Menu...
	/// </summary>
	public class SchedulesContextMenuBehavior : Behavior<NodeListView>
	{
		public static readonly DependencyProperty MenuScheduleItemProperty =
			DependencyProperty.Register("MenuScheduleItem", typeof (MenuItemBase),
				typeof (SchedulesContextMenuBehavior),
				new PropertyMetadata(null, PropertyChangedCallback));

		/// <summary>
		/// Shared by all three menu properties; a null or non-MenuItemBase new value leaves the
		/// previous menu's back-reference as it was.
		/// </summary>
		private static void PropertyChangedCallback(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			MenuItemBase menu = e.NewValue as MenuItemBase;
			if (menu != null)
				menu.MenuBehavior = o as SchedulesContextMenuBehavior;
		}

		public MenuItemBase MenuScheduleItem
		{
			get { return (MenuItemBase) GetValue(MenuScheduleItemProperty); }
			set { SetValue(MenuScheduleItemProperty, value); }
		}

		public static readonly DependencyProperty MenuBlockProperty =
			DependencyProperty.Register("MenuBlock", typeof (MenuItemBase), typeof (SchedulesContextMenuBehavior),
				new PropertyMetadata(null, PropertyChangedCallback));

		public MenuItemBase MenuBlock
		{
			get { return (MenuItemBase) GetValue(MenuBlockProperty); }
			set { SetValue(MenuBlockProperty, value); }
		}


		public static readonly DependencyProperty MenuNodeListViewProperty =
			DependencyProperty.Register("MenuNodeListView", typeof(MenuItemBase), typeof(SchedulesContextMenuBehavior),
				new PropertyMetadata(null, PropertyChangedCallback));

		public MenuItemBase MenuNodeListView
		{
			get { return (MenuItemBase)GetValue(MenuNodeListViewProperty); }
			set { SetValue(MenuNodeListViewProperty, value); }
		}


		/// <summary>
		/// элемент для которого вериально был открыт ContextMenu Associated object для обращения из комманд
		/// </summary>
		public object LastClickedElement { get; private set; }

		#region Overrides of Behavior

		protected override void OnAttached()
		{
			AssociatedObject.ContextMenuOpening += AssociatedObjectOnContextMenuOpening;
			base.OnAttached();
		}

		#endregion

		private void AssociatedObjectOnContextMenuOpening(object sender, ContextMenuEventArgs contextMenuEventArgs)
		{
			// Searches upward from the visual under the pointer, so a click on text inside a cell
			// still finds its row.
			var clickedLi = VisualHelper.TryFindParent<ListViewItem>(contextMenuEventArgs.OriginalSource as Visual);

			if (clickedLi != null && clickedLi.Content is NodeItemView)
				LastClickedElement = ((NodeItemView) clickedLi.Content).Source.Tag;
			else
			{
				LastClickedElement =
					VisualHelper.TryFindParent<GridViewColumnHeader>(contextMenuEventArgs.OriginalSource as Visual);
				// Neither a row nor a header was hit, so the empty area of the list counts as the
				// list itself.
				if (LastClickedElement == null)
					LastClickedElement = AssociatedObject;

			}

			// A column header, or a node Tag of any other type, matches no branch and leaves
			// ItemsSource as it was; an unset menu property gives a null ItemsSource.
			if (LastClickedElement is IMediaBlock)
				AssociatedObject.ContextMenu.ItemsSource = MenuBlock?.Children;
			else if (LastClickedElement is IScheduleItem)
				AssociatedObject.ContextMenu.ItemsSource = MenuScheduleItem?.Children;
			else if (LastClickedElement is NodeListView)
				AssociatedObject.ContextMenu.ItemsSource = MenuNodeListView?.Children;
		}
	}
}
