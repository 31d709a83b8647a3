/*
 * Star-sized widths for GridViewColumn, set through the attached string property "Width" (for
 * example "2*"). The first time it is set on a column, a per-column GridViewColumnStarsWidth
 * instance is created and stored in the second attached property, GridViewColumnStarsBehaviour;
 * later changes reuse that instance and only update WidthInStars. GridViewColumnResize reads this
 * instance from each column, sums their Percentage weights, and calls SetWidth on each to hand out
 * the free width.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Solrovan.Practices.Prism.Extender.Controls {
	public class GridViewColumnStarsWidth {
		public static readonly DependencyProperty WidthProperty = 
            DependencyProperty.RegisterAttached("Width", typeof(string), 
            typeof(GridViewColumnStarsWidth), new PropertyMetadata(string.Empty, OnSetWidthCallback));

		public static string GetWidth(GridViewColumn obj) {
			return (string)obj.GetValue(WidthProperty);
		}

		public static void SetWidth(GridViewColumn obj, string value) {
			obj.SetValue(WidthProperty, value);
		}

		public static readonly DependencyProperty GridViewColumnStarsBehaviourProperty = 
            DependencyProperty.RegisterAttached("GridViewColumnStarsBehaviour", typeof(GridViewColumnStarsWidth), 
            typeof(GridViewColumnStarsWidth));

		const String _starsProp = "*";
		GridViewColumn _element;

		private static void OnSetWidthCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e) {
			var element = dependencyObject as GridViewColumn;
			if (element == null) return;

			var behaviour = element.GetValue(GridViewColumnStarsBehaviourProperty) as GridViewColumnStarsWidth;
			if (behaviour == null) {
				behaviour = new GridViewColumnStarsWidth(element);
				element.SetValue(GridViewColumnStarsBehaviourProperty, behaviour);
			}

			// A value that is not a string is stored as null.
			behaviour.WidthInStars = e.NewValue as String;
		}

		private GridViewColumnStarsWidth(GridViewColumn element) {
			// Stores the column before the null check, so the instance is never left without a
			// column.
			if ((_element = element) == null)
				throw new ArgumentNullException();
		}

		public String WidthInStars { get; private set; }

		public double Percentage {
			get {
				if (string.Equals(WidthInStars, _starsProp) ||
					string.Equals(WidthInStars, "1*")) {
					return 100;
				}

				// If the string ends with "*" it can be converted to a value
				if (WidthInStars.EndsWith(_starsProp)) {
					double value;
					if (double.TryParse(WidthInStars.Substring(0, WidthInStars.Length - 1), out value)) {
						// Convert 3* to 300, 0.5* to 50 and etc...
						return (value * 100);
					}
				}

				// Text without a trailing star, or with an unparsable number before it, such as
				// "200" or "x*", falls back to the weight of a single star.
				return 100;
			}
		}

		public void SetWidth(double allowedSpace, double totalPercent) {
			// A negative space is left alone, and a zero total is skipped to avoid dividing by
			// zero.
			if (allowedSpace < 0 || totalPercent == 0)
				return;

			// Example: 600 pixels shared by "*" and "2*" gives a total of 300, so the columns get
			// 200 and 400.
			var newWidth = (allowedSpace * Percentage) / totalPercent;
			_element.SetValue(GridViewColumn.WidthProperty, newWidth);
		}
	}
}
