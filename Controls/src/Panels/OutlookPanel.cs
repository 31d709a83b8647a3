/*
 * Stacks children vertically at the full available width. A child that contains an expanded
 * Expander is measured last, against whatever height the other children left. Measure stores the
 * unused height in fillHeight, and Arrange adds it to that child so it fills the rest of the
 * panel.
 */
using System.Windows;
using System.Windows.Controls;
using Controls.Helpers;

namespace Controls.Panels
{
	/// <summary>
	/// Adjustable Panel which handle expanded and collapsed Expander within SettingsView.
	/// </summary>
	public class OutlookPanel : Panel
	{
		static OutlookPanel()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(OutlookPanel), new FrameworkPropertyMetadata(typeof(OutlookPanel)));
		}

		public OutlookPanel()
		{

		}

		/// <summary>
		/// Set in MeasureOverride and read in ArrangeOverride; it is zero when the available height
		/// is unbounded.
		/// </summary>
		private double fillHeight;

		protected override Size MeasureOverride(Size availableSize)
		{
			if (Children.Count == 0)
				return new Size();

			var w = availableSize.Width;
			var h = 0.0;
			var availH = availableSize.Height;

			UIElement star = null;
			foreach (UIElement child in Children)
			{
				var expander = child.FindVisualChild<Expander>();
				if (expander != null && expander.IsExpanded)
					star = child;
				else
				{
					child.Measure(new Size(w, availH));
					// When width is unbounded, the first measured child's desired width becomes
					// the width for all later children.
					if (double.IsPositiveInfinity(w))
						w = child.DesiredSize.Width;
					h += child.DesiredSize.Height;
					availH -= child.DesiredSize.Height;
				}
			}
			if (star != null)
			{
				star.Measure(new Size(w, availH));
				h += star.DesiredSize.Height;
			}

			if (double.IsPositiveInfinity(availH))
				availH = h;
			// Example: with 500 available and children totalling 320, fillHeight is 180, and the
			// expanded child is arranged 180 taller than it asked.
			fillHeight = double.IsPositiveInfinity(availableSize.Height) ? 0 : availableSize.Height - h;
			return new Size(w, availH);
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			double x, y, w, h;
			x = 0;
			y = 0;

			var i = 0;
			foreach (UIElement child in Children)
			{
				//Each child only gets the height it asks for
				w = finalSize.Width;
				h = child.DesiredSize.Height;
				var expander = child.FindVisualChild<Expander>();
				// Only expanded children get the extra height; the others keep exactly their
				// desired height.
				if (expander != null && expander.IsExpanded)
					h += fillHeight;

				child.Arrange(new Rect(new Point(x, y), new Size(w, h)));
				y += h;
				i++;
			}

			return finalSize;
		}
	}
}
