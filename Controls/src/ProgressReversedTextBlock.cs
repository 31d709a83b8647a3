using TORBEVIA.Media;
using System.Windows;
using System.Windows.Controls;

namespace Controls
{
	/// <summary>
	/// Shows the remaining time, Duration minus Progress, formatted with TimeSpanFormat.
	/// </summary>
	public class ProgressReversedTextBlock : TextBlock
	{
        public static readonly DependencyProperty DurationProperty = ItemPreviewControl.DurationProperty.AddOwner
        (
            typeof(ProgressReversedTextBlock),
			new FrameworkPropertyMetadata(default(MediaTime), new PropertyChangedCallback(DurationChangedHandler))
		);

        public static readonly DependencyProperty ProgressProperty = ItemPreviewControl.ProgressProperty.AddOwner
        (
            typeof(ProgressReversedTextBlock),
			new FrameworkPropertyMetadata(default(MediaTime), new PropertyChangedCallback(ProgressChangedHandler))
		);

		/// <summary>
		/// Gets or sets the duration of inner rectangle.
		/// </summary>
		public MediaTime Duration
		{
			get { return (MediaTime)GetValue(DurationProperty); }
			set { SetValue(DurationProperty, value); }
		}

        /// <summary>
        /// The duration change handler.
        /// </summary>
        /// <param name="d">The reference to invoke the member.</param>
        /// <param name="e">The event arguments.</param>
        private static void DurationChangedHandler(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((e.NewValue is MediaTime)==false) return;
            var duration = (MediaTime) e.NewValue;
            if (!duration.IsDefined) return;
            var reversedTextBlock = (ProgressReversedTextBlock)d;
            // A new duration shows the full length, as if nothing had played yet.
            reversedTextBlock.Text = duration.ToString(reversedTextBlock.TimeSpanFormat);
        }

	    /// <summary>
	    /// This is a plain field, so changing it does not refresh the text; it applies from the
	    /// next Duration or Progress change.
	    /// </summary>
	    private string _timeSpanFormat = @"mm\:ss";

	    public string TimeSpanFormat
	    {
	        get { return _timeSpanFormat; }
	        set { _timeSpanFormat = value; }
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
            if ((e.NewValue is MediaTime) == false) return;
            var progress = (MediaTime)e.NewValue;
            if (!progress.IsDefined) return;
            // Duration is read when progress changes. For example, 03:00 with 01:15 played shows
            // "01:45". An undefined progress leaves the text as it is.
            var duration = (MediaTime)d.GetValue(DurationProperty);
            var remainder = duration - progress;
            var reversedTextBlock = (ProgressReversedTextBlock)d;
            reversedTextBlock.Text = remainder.ToString(reversedTextBlock.TimeSpanFormat);
        }
	}
}
