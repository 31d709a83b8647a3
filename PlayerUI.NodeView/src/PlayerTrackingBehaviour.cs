/*
 * Keeps a node list view scrolled to the player position but pauses that while the user scrolls.
 * The IsTrackingEnabled property switches between the Tracking and Nothing states, a large manual
 * scroll drops tracking and enters Scrolling, and a ten-second DispatcherTimer turns tracking back
 * on. Offsets requested through SetVerticalOffset reach the base class only in the Tracking state.
 * Loaded wires up the timer, the theme event and the debug log, and OnDetaching undoes that
 * wiring.
 */
using Controls;
using Controls.Behaviors;
using TORBEVIA.Core;
using TORBEVIA.Media;
using TORBEVIA.Schedule.Types;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Threading;

namespace PlayerUI.NodeView
{
    class PlayerTrackingBehaviour : NodeListViewBehavior
    {
        public static readonly DependencyProperty IsTrackingEnabledProperty =
                DependencyProperty.Register("IsTrackingEnabled", typeof(bool), typeof(PlayerTrackingBehaviour),
                new PropertyMetadata(OnIsTrackingChanged));

        /// <summary>
        /// Used as a one-shot delay: it is restarted on each large scroll and stopped again by
        /// StartTracking when its first tick re-enables tracking.
        /// </summary>
        DispatcherTimer trackingTimer;
        TrackingState trackingState;

        // For debug
        private IDebugLogStream _debugLogStream;

        public PlayerTrackingBehaviour()
        {
            trackingTimer = new DispatcherTimer() { Interval = new TimeSpan(TimeSpan.TicksPerSecond * 10) };
        }

        protected override void LoadedHandlerBase(object sender, RoutedEventArgs e)
        {
            base.LoadedHandlerBase(sender, e);

            // Removing each handler before adding it keeps it attached once when Loaded fires more
            // than once.
            trackingTimer.Tick -= TrackingTimerHandler;
            trackingTimer.Tick += TrackingTimerHandler;
            ThemeManager.Default.ThemeChangedEvent -= ThemeChangedHandler;
            ThemeManager.Default.ThemeChangedEvent += ThemeChangedHandler;

            var vm = AssociatedObject.DataContext as PlayerUI.NodeView.ViewModels.PlayerUINodeViewModel;
            if (vm == null)
                return;

            _debugLogStream = vm.debugLogStream.Parent.GetStream(GetType().Name);
        }

        private void ThemeChangedHandler(object sender, ThemeChangedEventArgs e)
        {
            OnAttachedToListViewHandler();
            // Calls the base directly so the offset is restored after a theme change even while
            // tracking is paused.
            base.SetVerticalOffset(VerticalOffset);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            trackingTimer.Stop();
            trackingTimer.Tick -= TrackingTimerHandler;
            ThemeManager.Default.ThemeChangedEvent -= ThemeChangedHandler;
        }

        protected override void ScrollViewerChangedHandlerBase(ScrollChangedEventArgs e)
        {
            if (ViewPortHeight != e.ViewportHeight)
                ViewPortHeight = e.ViewportHeight;

            if (trackingState == TrackingState.Nothing)
                return;

            // A jump of more than a third of the viewport counts as a user scroll: with a viewport
            // of 300, moving from 500 to 620 (120 > 100) pauses tracking.
            if (e.ViewportHeight > 0 
             && Math.Abs(e.VerticalOffset - VerticalOffset) > e.ViewportHeight / 3)
            {
                // Setting false runs StopTracking, which sets Nothing; the state is assigned
                // Scrolling after that, so this later assignment wins.
                IsTrackingEnabled = false;
                trackingState = TrackingState.Scrolling;

                // Stop then Start restarts the ten-second countdown, so repeated large scrolls
                // keep postponing the resume.
                trackingTimer.Stop();
                trackingTimer.Start();
            }
        }

        protected override void ScrollBarValueChangedBase(RoutedPropertyChangedEventArgs<double> e)
        {
        }

        private void TrackingTimerHandler(object sender, EventArgs e)
        {
            IsTrackingEnabled = true;
        }

        protected override void SetVerticalOffset(double index)
        {
            if (_debugLogStream != null)
            {
                _debugLogStream.Write(LogLevelEnum.Debug, string.Format("SetVerticalOffset = {0}", index), "SetVerticalOffset");
            }

            if (trackingState != TrackingState.Tracking)
                return;

            base.SetVerticalOffset(index);
        }

        public bool IsTrackingEnabled
        {
            get { return (bool)GetValue(IsTrackingEnabledProperty); }
            set { SetValue(IsTrackingEnabledProperty, value); }
        }

        private static void OnIsTrackingChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var obj = (PlayerTrackingBehaviour)sender;

            if ((bool)e.NewValue)
                obj.StartTracking();
            else
                obj.StopTracking();
        }

        private void StartTracking()
        {
            base.SetVerticalOffset(VerticalOffset);

            trackingTimer.Stop();
            trackingState = TrackingState.Tracking;
        }

        private void StopTracking()
        {
            trackingTimer.Stop();
            trackingState = TrackingState.Nothing;
        }
    }
}
