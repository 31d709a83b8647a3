using System.Windows;
using System.Windows.Media;

namespace ScheduleUIModule.Behavior
{
	public static class VisualHelper
	{
		/// <summary>
		/// Looks at all direct children first and only then searches each child's subtree in order.
		/// A deep match under the first child therefore wins over a grandchild of the second. A
		/// null or leaf input gives default(T).
		/// </summary>
		public static T FindDescendant<T>(DependencyObject obj) where T : DependencyObject
		{
			if (obj == null) return (default(T));

			var childrenCount = VisualTreeHelper.GetChildrenCount(obj);
			if (childrenCount == 0)
				return (default(T));
			// for each child find the requested type
			for (var i = 0; i < childrenCount; i++)
			{
				var child = VisualTreeHelper.GetChild(obj, i);
				if (child is T)
					return (T) child;
			}

			// if not found then loop through the child's children recursively
			for (var i = 0; i < childrenCount; i++)
			{
				var child = VisualTreeHelper.GetChild(obj, i);

				var childOfChild = FindDescendant<T>(child);

				if (childOfChild != null)
				{
					return childOfChild;
				}
			}
			return (default(T));
		}

		/// <summary>
		/// The search starts at the parent, so the child itself never matches. A null child, or
		/// reaching the root, returns null.
		/// </summary>
		public static T TryFindParent<T>(DependencyObject child)
			where T : DependencyObject
		{
			//get parent item
			DependencyObject parentObject = GetParentObject(child);

			//we've reached the end of the tree
			if (parentObject == null) return null;

			//check if the parent matches the type we're looking for
			T parent = parentObject as T;
			if (parent != null)
				return parent;
			return TryFindParent<T>(parentObject);
		}

		/// <summary>
		/// Content elements are not Visuals, and VisualTreeHelper.GetParent throws for them, so
		/// they are handled apart.
		/// </summary>
		public static DependencyObject GetParentObject(DependencyObject child)
		{
			if (child == null) return null;

			//handle content elements separately
			ContentElement contentElement = child as ContentElement;
			if (contentElement != null)
			{
				DependencyObject parent = ContentOperations.GetParent(contentElement);
				if (parent != null) return parent;

				FrameworkContentElement fce = contentElement as FrameworkContentElement;
				return fce != null ? fce.Parent : null;
			}

			//also try searching for parent in framework elements (such as DockPanel, etc)
			FrameworkElement frameworkElement = child as FrameworkElement;
			if (frameworkElement != null)
			{
				// The logical parent is preferred. Templated parts often have none, and the visual
				// parent is used for them.
				DependencyObject parent = frameworkElement.Parent;
				if (parent != null) return parent;
			}

			//if it's not a ContentElement/FrameworkElement, rely on VisualTreeHelper
			return VisualTreeHelper.GetParent(child);
		}

		/// <summary>
		/// Checks the immediate parent, then continues the walk through TryFindParent.
		/// </summary>
		public static T TryFindParentMy<T>(DependencyObject child) where T : DependencyObject
		{
			DependencyObject parentObject = GetParentObject(child);
			if (parentObject == null) return null;

			T parent = parentObject as T;
			if (parent != null)
				return parent;
			return TryFindParent<T>(parentObject);
		}
	}
}
