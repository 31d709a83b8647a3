namespace TORBEVIA.Components.SettingsEditorControl.Helpers
{
	using System.Windows;
	using System.Windows.Media;

	/// <summary>
	/// Хелпер для работы с визуальным деревом.
	/// </summary>
	public static class VisualHelper
	{
		/// <summary>
		/// Поиск родителя определенного типа в составе визуального дерева.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="child"></param>
		/// <returns></returns>
		public static T TryFindParent<T>(this DependencyObject child) where T : DependencyObject
		{
			// Walks up one level at a time and returns the nearest ancestor of type T, or null at
			// the root; the starting element itself is never returned.
			DependencyObject parentObject = GetParentObject(child);

			if (parentObject == null) return null;

			T parent = parentObject as T;

			if (parent != null) return parent;

			return TryFindParent<T>(parentObject);
		}

		/// <summary>
		/// Этот метод учитывает неотображаемые элементы, поэтому он более предпочтителен нежели "live" версия.
		/// </summary>
		/// <remarks>http://stackoverflow.com/questions/8448891/why-visualtreehelper-getparent-is-better-than-liveshelper-getparent</remarks>
		/// <param name="child"></param>
		/// <returns></returns>
		public static DependencyObject GetParentObject(this DependencyObject child)
		{
			if (child == null)
			{
				return null;
			}

			ContentElement contentElement = child as ContentElement;

			if (contentElement != null)
			{
				// A content element's logical content parent is tried first, then its
				// FrameworkContentElement.Parent; the visual tree is never consulted for content
				// elements.
				DependencyObject parent = ContentOperations.GetParent(contentElement);

				if (parent != null) return parent;

				FrameworkContentElement fce = contentElement as FrameworkContentElement;

				return fce == null ? null : fce.Parent;
			}

			FrameworkElement frameworkElement = child as FrameworkElement;

			if (frameworkElement != null)
			{
				DependencyObject parent = frameworkElement.Parent;

				if (parent != null)
				{
					return parent;
				}
			}

			// This covers elements with no logical parent, such as parts created from templates,
			// and any visual that is not a FrameworkElement.
			return VisualTreeHelper.GetParent(child);
		}
	}
}
