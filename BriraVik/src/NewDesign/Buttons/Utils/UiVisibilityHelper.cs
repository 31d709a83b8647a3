/*
 * Sets a WPF element's Visibility. SetCollapse and SetVisible assign only when the value differs,
 * while the bool overloads always assign, using Collapsed (no layout space) or Hidden (keeps its
 * space) for false.
 */
using System.Windows;

namespace BriraVik.NewDesign.Buttons.Utils
{
	public static class UiVisibilityHelper
	{
		public static void SetCollapse(this UIElement element)
		{
			if(element.Visibility != Visibility.Collapsed)
				element.Visibility = Visibility.Collapsed;
		}

		public static void SetVisible(this UIElement element)
		{
			if(element.Visibility != Visibility.Visible)
				element.Visibility = Visibility.Visible;
		}

		public static void SetVisibleOrCollapse(this UIElement element, bool visible)
		{
			element.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
		}

		public static void SetVisibleOrHidden(this UIElement element, bool visible)
		{
			element.Visibility = visible ? Visibility.Visible : Visibility.Hidden;
		}
	}
}
