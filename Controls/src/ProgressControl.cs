/*
 * Draws a progress bar as a rectangle filled with PlayingBrush, which grows from the progress
 * width to the full control width. The animation runs over the time left until Duration, so the
 * bar keeps moving between Progress updates. Each Progress change is clamped to Duration and
 * forces a new render. On each render the rectangle starts from wherever the running animation has
 * reached, unless that point has drifted from the real progress width by more than ProgressEpsilon
 * pixels. Size changes rescale the stored rectangles so the bar keeps its proportions.
 */
using TORBEVIA.Media;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Controls
{
	public class ProgressControl : FrameworkElement
	{
		public static readonly DependencyProperty DurationProperty = ItemPreviewControl.DurationProperty.AddOwner
		(
			typeof(ProgressControl)
		);

		/// <summary>
		/// Progress gets its own metadata here, so every change repaints the control, and a value
		/// above Duration is clamped to Duration.
		/// </summary>
		public static readonly DependencyProperty ProgressProperty = ItemPreviewControl.ProgressProperty.AddOwner
		(
			typeof(ProgressControl),
			new FrameworkPropertyMetadata(default(MediaTime), new PropertyChangedCallback(ProgressChangedHandler), ProgressCoerceValueCallback)
		);

		/// <summary>
		/// Allowed gap, in pixels, between the animated width and the width computed from Progress
		/// before the bar jumps to the real value; the default is 5.
		/// </summary>
		public static readonly DependencyProperty ProgressEpsilonProperty = DependencyProperty.Register
		(
			"ProgressEpsilon",
			typeof(double),
			typeof(ProgressControl),
			new PropertyMetadata(5.0)
		);

		public static readonly DependencyProperty PlayingBrushProperty = DependencyProperty.Register
		(
			"PlayingBrush",
			typeof(Brush),
			typeof(ProgressControl),
			new PropertyMetadata(Brushes.Green)
		);

		/// <summary>
		/// Stays Rect.Empty until the first render that draws; after that it holds the start
		/// rectangle of the current animation.
		/// </summary>
		private Rect _rectFrom = Rect.Empty;

		/// <summary>
		/// The full-width target of the animation, set together with _rectFrom on the first drawing
		/// render.
		/// </summary>
		private Rect _rectTo = Rect.Empty;

		/// <summary>
		/// Clock of the running rectangle animation, recreated on every render that draws.
		/// </summary>
		private AnimationClock _rectClock;

		public ProgressControl()
		{
			UseLayoutRounding = true;
			SnapsToDevicePixels = true;
		}

		/// <summary>
		/// Gets or sets the duration of inner rectangle.
		/// </summary>
		public MediaTime Duration
		{
			get { return (MediaTime)GetValue(DurationProperty); }
			set { SetValue(DurationProperty, value); }
		}

		/// <summary>
		/// Gets or sets the progress of inner rectangle.
		/// </summary>
		public MediaTime Progress
		{
			get { return (MediaTime)GetValue(ProgressProperty); }
			set { SetValue(ProgressProperty, value); }
		}

		/// <summary>
		/// The progress value change handler.
		/// </summary>
		/// <param name="d">The reference to invoke the member.</param>
		/// <param name="e">The event arguments.</param>
		private static void ProgressChangedHandler(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ProgressControl ProgressBar;
			if ((ProgressBar = d as ProgressControl) == null)
			{
				return;
			}

			ProgressBar.InvalidateVisual();
		}

		/// <summary>
		/// Coerces the progress value.
		/// </summary>
		/// <param name="d">The class reference to invoke members.</param>
		/// <param name="baseValue">The base value to coerce.</param>
		/// <returns>The coerced value.</returns>
		private static object ProgressCoerceValueCallback(DependencyObject d, object baseValue)
		{
			ProgressControl ProgressBar;
			if ((ProgressBar = d as ProgressControl) == null)
			{
				return baseValue;
			}

			MediaTime u = (MediaTime)baseValue;
			// For example, with Duration 120s and a requested Progress of 130s, Progress becomes
			// 120s.
			if (u > ProgressBar.Duration)
			{
				return ProgressBar.Duration;
			}

			return u;
		}

		public double ProgressEpsilon
		{
			get { return (double)GetValue(ProgressEpsilonProperty); }
			set { SetValue(ProgressEpsilonProperty, value); }
		}

		public Brush PlayingBrush
		{
			get { return (Brush)GetValue(PlayingBrushProperty); }
			set { SetValue(PlayingBrushProperty, value); }
		}

		protected override void OnRender(DrawingContext drawingContext)
		{
			base.OnRender(drawingContext);

			// Nothing is drawn while Duration is undefined or Progress is zero, and this also
			// keeps RealWidth from dividing by an undefined duration.
			if (!Duration.IsDefined || Progress.IsZero)
			{
				return;
			}

			if (Duration == Progress)
			{
				return;
			}

			// First drawing render: the bar starts at the real progress width and animates to full
			// width over the remaining time.
			if (_rectFrom == Rect.Empty)
			{
				_rectFrom = new Rect(new Size(RealWidth, ActualHeight));
				_rectTo = new Rect(new Size(ActualWidth, ActualHeight));

			    var durationRemainder = DurationRemainder;
                var rectAnimation = new RectAnimation(_rectFrom, _rectTo, durationRemainder);
				_rectClock = rectAnimation.CreateClock();
				// Passing the clock lets the rectangle animate on its own, without further
				// OnRender calls.
				drawingContext.DrawRectangle(PlayingBrush, null, _rectFrom, _rectClock);

				return;
			}

			double realWidth = RealWidth;
			// Finds where the running animation is now: from 50 toward 200 pixels at clock
			// progress 0.2, the width is 50 + 150 × 0.2 = 80.
			double actualWidth = _rectFrom.Width + (ActualWidth - _rectFrom.Width) * _rectClock.CurrentProgress.Value;

			// With a real width of 85 and the default epsilon of 5, the gap is 5, which is not
			// greater, so the bar keeps the animated 80; at 86 it would jump.
			if (Math.Abs(actualWidth - realWidth) > ProgressEpsilon)
			{
				_rectFrom.Width = realWidth;
			}
			else
			{
				_rectFrom.Width = actualWidth;
			}

			_rectFrom.Height = ActualHeight;

		    var remainder = DurationRemainder;
		    var animation = new RectAnimation(_rectFrom, _rectTo, remainder);
            _rectClock = animation.CreateClock();
			drawingContext.DrawRectangle(PlayingBrush, null, _rectFrom, _rectClock);
		}

		/// <summary>
		/// Gets the real width of the inner rectangle.
		/// </summary>
		private double RealWidth
		{
			get
			{
				// Scales the width by the fraction of time played, for example 200 × 30s / 120s =
				// 50 pixels.
				return ActualWidth * Progress.Ticks / Duration.Ticks;
			}
		}

		/// <summary>
		/// Gets the remainder of the seek bar duration.
		/// </summary>
		private Duration DurationRemainder
		{
			get
			{
                // Clamped at zero so a Progress past Duration never yields a negative animation
                // length.
                var ticks = Math.Max(0L, Duration.Ticks - Progress.Ticks);
                var timeSpan = new TimeSpan(ticks);
                return new Duration(timeSpan);
			}
		}

		protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
		{
			if (_rectFrom != Rect.Empty)
			{
				double heightCoef = 0;
				// A zero height in the old or new size leaves the factor at 0, and then no scaling
				// happens at all.
				if (sizeInfo.NewSize.Height != 0 && sizeInfo.PreviousSize.Height != 0)
				{
					heightCoef = sizeInfo.NewSize.Height / sizeInfo.PreviousSize.Height;
				}

				double widthCoef = 0;
				if (sizeInfo.NewSize.Width != 0 && sizeInfo.PreviousSize.Width != 0)
				{
					widthCoef = sizeInfo.NewSize.Width / sizeInfo.PreviousSize.Width;
				}

				if (widthCoef != 0 && heightCoef != 0)
				{
					// Rect.Scale multiplies both position and size, so the bar keeps its share of
					// the width: going from 200 to 400 wide doubles it.
					_rectFrom.Scale(widthCoef, heightCoef);
					_rectTo.Scale(widthCoef, heightCoef);
				}
			}
			base.OnRenderSizeChanged(sizeInfo);
		}
	}
}
