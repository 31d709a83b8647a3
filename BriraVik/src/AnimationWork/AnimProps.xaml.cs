/*
 * A user control that registers itself as the shared controller's Props when constructed, then,
 * once loaded, starts every AbstractStoryboard found in its own resources against itself. Its
 * brush and opacity dependency properties are the values that AnimatedResourceExtension bindings
 * read through the controller's Props path, so one instance of this control serves as the common
 * source for those bindings.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.Windows.Media;

namespace BriraVik.AnimationWork
{
	/// <summary>
	/// Interaction logic for AnimProps.xaml
	/// </summary>
	public partial class AnimProps : UserControl
	{
		public AnimProps()
		{
			// Set before InitializeComponent, so the controller already points at this instance
			// while its XAML loads; each new AnimProps overwrites the previous one on the
			// singleton.
			AnimationController.Controller.Props = this;
			Loaded += OnLoaded;

			InitializeComponent();
		}

		/// <summary>
		/// Deferred to Loaded so the storyboards defined in XAML resources exist by then.
		/// </summary>
		private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
		{
			InitAnimations();
		}

		private void InitAnimations()
		{
			AbstractStoryboard anim;
			// Only entries whose value is an AbstractStoryboard are started; any other resources
			// are skipped.
			foreach (DictionaryEntry entry in Resources.Cast<DictionaryEntry>())
			{
				anim = entry.Value as AbstractStoryboard;
				if (anim != null)
				{
					// Passing this fixes the control as the storyboard's element, so later
					// ValueFrom or ColorTo changes restart against it.
					anim.ExtRestart(this);
				}
			}
		}

		public SolidColorBrush NowPlayingBrush
		{
			get { return (SolidColorBrush)GetValue(NowPlayingBrushProperty); }
			set { SetValue(NowPlayingBrushProperty, value); }
		}

		public SolidColorBrush NextPlayingBrush
		{
			get { return (SolidColorBrush)GetValue(NextPlayingBrushProperty); }
			set { SetValue(NextPlayingBrushProperty, value); }
		}

		public SolidColorBrush UserButtonHighlightedBrush
		{
			get { return (SolidColorBrush)GetValue(UserButtonHighlightedBrushProperty); }
			set { SetValue(UserButtonHighlightedBrushProperty, value); }
		}

		public SolidColorBrush UserButtonCleaningModeBrush
		{
			get { return (SolidColorBrush)GetValue(UserButtonCleaningModeBrushProperty); }
			set { SetValue(UserButtonCleaningModeBrushProperty, value); }
		}

		public double OpacityPlaying
		{
			get { return (double)GetValue(OpacityPlayingProperty); }
			set { SetValue(OpacityPlayingProperty, value); }
		}

		public double OpacityNext
		{
			get { return (double)GetValue(OpacityNextProperty); }
			set { SetValue(OpacityNextProperty, value); }
		}


		/// <summary>
		/// All four brushes default to RoyalBlue and both opacities to 0.
		/// </summary>
		public static readonly DependencyProperty NowPlayingBrushProperty = DependencyProperty.Register("NowPlayingBrush", typeof(SolidColorBrush), typeof(AnimProps), new PropertyMetadata(Brushes.RoyalBlue));
		public static readonly DependencyProperty NextPlayingBrushProperty = DependencyProperty.Register("NextPlayingBrush", typeof(SolidColorBrush), typeof(AnimProps), new PropertyMetadata(Brushes.RoyalBlue));
		public static readonly DependencyProperty UserButtonHighlightedBrushProperty = DependencyProperty.Register("UserButtonHighlightedBrush", typeof(SolidColorBrush), typeof(AnimProps), new PropertyMetadata(Brushes.RoyalBlue));
		public static readonly DependencyProperty UserButtonCleaningModeBrushProperty = DependencyProperty.Register("UserButtonCleaningModeBrush", typeof(SolidColorBrush), typeof(AnimProps), new PropertyMetadata(Brushes.RoyalBlue));
		public static readonly DependencyProperty OpacityPlayingProperty = DependencyProperty.Register("OpacityPlaying", typeof(double), typeof(AnimProps), new PropertyMetadata(0.0));
		public static readonly DependencyProperty OpacityNextProperty = DependencyProperty.Register("OpacityNext", typeof(double), typeof(AnimProps), new PropertyMetadata(0.0));
	}
}
