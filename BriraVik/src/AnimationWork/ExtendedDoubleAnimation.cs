/*
 * The double counterpart of the color storyboard: the first DoubleAnimation child runs from
 * ValueFrom to ValueTo and restarts when either value changes.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media.Animation;

namespace BriraVik.AnimationWork
{
	public class ExtendedDoubleAnimation : AbstractStoryboard
	{
		public double ValueFrom
		{
			get { return (double)GetValue(ValueFromProperty); }
			set { SetValue(ValueFromProperty, value); }
		}

		public static readonly DependencyProperty ValueFromProperty = DependencyProperty.Register("ValueFrom", typeof(double), typeof(ExtendedDoubleAnimation), new PropertyMetadata(0.0, OnValuesChanged));

		public double ValueTo
		{
			get { return (double)GetValue(ValueToProperty); }
			set { SetValue(ValueToProperty, value); }
		}

		public static readonly DependencyProperty ValueToProperty = DependencyProperty.Register("ValueTo", typeof(double), typeof(ExtendedDoubleAnimation), new PropertyMetadata(0.0, OnValuesChanged));

		/// <summary>
		/// This does nothing until an element is set; after that, it stops the storyboard and
		/// begins it again from ValueFrom.
		/// </summary>
		private static void OnValuesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((ExtendedDoubleAnimation)d).ExtRestart();
		}



		public override Timeline GetAnimation()
		{
			// Returns null when there is no DoubleAnimation child, and then nothing begins.
			return Children.FirstOrDefault(c => c is DoubleAnimation);
		}

		public override void PrepareAnimation(Timeline anim)
		{
			DoubleAnimation a = anim as DoubleAnimation;
			if (a != null)
			{
				// Both defaults are 0.0, so with neither value set the animation runs from 0 to 0.
				a.From = ValueFrom;
				a.To = ValueTo;
			}
		}
	}
}
