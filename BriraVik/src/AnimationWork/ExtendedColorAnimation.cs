/*
 * A storyboard that sets its first ColorAnimation child to run from ColorFrom to ColorTo, and
 * restarts whenever either endpoint changes.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace BriraVik.AnimationWork
{
	public class ExtendedColorAnimation : AbstractStoryboard
	{
		public Color ColorFrom
		{
			get { return (Color)GetValue(ColorFromProperty); }
			set { SetValue(ColorFromProperty, value); }
		}

		public static readonly DependencyProperty ColorFromProperty = DependencyProperty.Register("ColorFrom", typeof(Color), typeof(ExtendedColorAnimation), new PropertyMetadata(Colors.Blue, OnColorsChanged));

		public Color ColorTo
		{
			get { return (Color)GetValue(ColorToProperty); }
			set { SetValue(ColorToProperty, value); }
		}

		public static readonly DependencyProperty ColorToProperty = DependencyProperty.Register("ColorTo", typeof(Color), typeof(ExtendedColorAnimation), new PropertyMetadata(Colors.DodgerBlue, OnColorsChanged));

		/// <summary>
		/// Before an element is set, the parameterless ExtRestart does nothing, so values assigned
		/// while XAML loads start no animation.
		/// </summary>
		private static void OnColorsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((ExtendedColorAnimation)d).ExtRestart();
		}



		public override Timeline GetAnimation()
		{
			// Returns null when no ColorAnimation child exists, and ExtRestart then begins
			// nothing.
			return Children.FirstOrDefault(c => c is ColorAnimation);
		}

		public override void PrepareAnimation(Timeline anim)
		{
			ColorAnimation a = anim as ColorAnimation;
			if (a != null)
			{
				// Endpoints are copied in on every restart, so changing ColorTo replays from
				// ColorFrom.
				a.From = ColorFrom;
				a.To = ColorTo;
			}
		}
	}
}
