using System;
using System.Windows;
using System.Windows.Controls;

namespace Controls.Panels
{
	/// <summary>
	/// Layout of star child is managed by other children size.
	/// It checks star child size and collapse it if not enough space.
	/// </summary>
	public class CollapsedPanel : Panel
	{
		/// <summary>
		/// StarIndex dependency property.
		/// </summary>
		public static readonly DependencyProperty StarIndexProperty =
				DependencyProperty.Register("StarIndex", typeof(int), typeof(CollapsedPanel), 
				new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsMeasure));

		/// <summary>
		/// Index of star child.
		/// </summary>
		public int StarIndex
		{
			get
			{
				return (int)GetValue(StarIndexProperty);
			}
			set
			{
				SetValue(StarIndexProperty, value);
			}
		}

		/// <summary>
		/// Internal dependency property to which sets IsCollapsed propoerty.
		/// </summary>
		internal static readonly DependencyPropertyKey IsCollapsedPropertyKey =
				 DependencyProperty.RegisterReadOnly("IsCollapsed", typeof(bool), typeof(CollapsedPanel), new PropertyMetadata(false));

		/// <summary>
		/// ReadOnly IsCollapsed dependency property.
		/// </summary>
		public static readonly DependencyProperty IsCollapsedProperty = IsCollapsedPropertyKey.DependencyProperty;

		/// <summary>
		/// Gets value of IsCollapsed dependency property.
		/// </summary>
		public bool IsCollapsed
		{
			get
			{
				return (bool)GetValue(IsCollapsedProperty);
			}
			protected set
			{
				SetValue(IsCollapsedPropertyKey, value);
			}
		}

		protected override Size MeasureOverride(Size availableSize)
		{
			// Reset on every measure so the flag only stays set while the star child really lacks
			// room.
			IsCollapsed = false;
			if (Children.Count == 0)
				return new Size();

			var widthUsed = 0.0;
			var maxHeight = 0.0;

			var infinitySize = new Size(double.PositiveInfinity, double.PositiveInfinity);
			UIElement starChild = null;
			for (var i = 0; i < Children.Count; i++)
			{
				var child = Children[i];
				if (i == StarIndex)
					starChild = child;
				else
				{
					// Other children are measured with unlimited space and always get their full
					// desired width.
					child.Measure(infinitySize);
					widthUsed += child.DesiredSize.Width;
					maxHeight = Math.Max(maxHeight, child.DesiredSize.Height);
				}
			}
			if (starChild != null)
			{
				starChild.Measure(infinitySize);
				// The star child is first measured unconstrained and shrunk only when it does not
				// fit, e.g. 300 available with 200 used and a 150-wide star child gets 100 and
				// sets IsCollapsed.
				if (availableSize.Width < widthUsed + starChild.DesiredSize.Width)
				{
					// Math.Max keeps the constraint at zero when the other children alone exceed
					// the available width.
					starChild.Measure(new Size(Math.Max(0, availableSize.Width - widthUsed), double.PositiveInfinity));
					IsCollapsed = true;
				}
				widthUsed += starChild.DesiredSize.Width;
				maxHeight = Math.Max(maxHeight, starChild.DesiredSize.Height);
			}

			return new Size(widthUsed, maxHeight);
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			double x, y, w, h;
			x = 0;
			y = 0;

			// Children are placed left to right at their desired widths, in child order, each
			// given the full final height.
			foreach (UIElement child in Children)
			{
				//Each child only gets the width it asks for
				w = child.DesiredSize.Width;
				h = finalSize.Height;

				child.Arrange(new Rect(new Point(x, y), new Size(w, h)));
				x += w;
			}

			return finalSize;
		}
	}
}
