/*
 * Button that tells a short click from a long hold by timing the press. A left or right press
 * starts a 0.3-second DispatcherTimer; if the timer ticks before the release, ExtPress is raised
 * and the ExtIsPressed flag is set. On a left release, ExtClick is raised if the timer never
 * ticked, and ExtReleaseClick otherwise; a right release raises ExtReleaseClick only after a hold.
 * Each event bubbles with args that name the enclosing device and this button's
 * JostickButtonModel, found through the visual tree and DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System;
using System.Diagnostics;
using Controls.Helpers;
using Intercom.ClientEmulator.Model;

namespace Intercom.ClientEmulator.Controls
{
    class TimeoutButton : Button
    {
        #region Constants and Fields

        /// <summary>
        /// All three events bubble, so an ancestor such as a view can catch them with AddHandler.
        /// </summary>
        public static readonly RoutedEvent ExtReleaseClickEvent =
            EventManager.RegisterRoutedEvent("ExtReleaseClick", RoutingStrategy.Bubble, typeof(EventHandler<ClientPanelClickEventArgs>), typeof(TimeoutButton));

        public static readonly RoutedEvent ExtClickEvent =
            EventManager.RegisterRoutedEvent("ExtClick", RoutingStrategy.Bubble, typeof(EventHandler<ClientPanelClickEventArgs>), typeof(TimeoutButton));

        public static readonly RoutedEvent ExtPressEvent =
            EventManager.RegisterRoutedEvent("ExtPress", RoutingStrategy.Bubble, typeof(EventHandler<ClientPanelClickEventArgs>), typeof(TimeoutButton));

        /// <summary>
        /// Attached flag showing that the hold timer ticked during the current press; on mouse up
        /// it decides between a click and a release.
        /// </summary>
        public static readonly DependencyProperty ExtIsPressedProperty =
           DependencyProperty.RegisterAttached(
               "ExtIsPressed", typeof(bool), typeof(TimeoutButton),
               new FrameworkPropertyMetadata(false));


        /// <summary>
        /// Hold threshold: a press held longer than this becomes a Press followed by a Release
        /// instead of a Click.
        /// </summary>
        TimeSpan _clickInterval = TimeSpan.FromSeconds(0.3);

        DateTime _lastPressTime;

        readonly DispatcherTimer _timer;

        readonly Stopwatch _sw = new Stopwatch();

        #endregion

        #region Public Events

        
        public event EventHandler<ClientPanelClickEventArgs> ExtReleaseClick
        {
            add
            {
                AddHandler(ExtReleaseClickEvent, value);
            }
            remove
            {
                RemoveHandler(ExtReleaseClickEvent, value);
            }
        }

        
        public event EventHandler<ClientPanelClickEventArgs> ExtClick
        {
            add
            {
                AddHandler(ExtClickEvent, value);
            }
            remove
            {
                RemoveHandler(ExtClickEvent, value);
            }
        }

        
        public event EventHandler<ClientPanelClickEventArgs> ExtPress
        {
            add
            {
                AddHandler(ExtPressEvent, value);
            }
            remove
            {
                RemoveHandler(ExtPressEvent, value);
            }
        }

        #endregion

        #region Public Methods

        public static bool GetExtIsPressed(FrameworkElement element)
        {
            return (bool)element.GetValue(ExtIsPressedProperty);
        }

        public static void SetExtIsPressed(FrameworkElement element, bool value)
        {
            element.SetValue(ExtIsPressedProperty,value);
        }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="TimeoutButton"/>.
        /// </summary>
        public TimeoutButton()
        {
            _timer = new DispatcherTimer();
            // The interval is copied here at construction, so a later change to _clickInterval
            // does not affect this timer.
            _timer.Interval = _clickInterval;
            _timer.Tick += this.Callback;
        }

        #endregion

        #region Methods

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            _lastPressTime = DateTime.Now;
            _timer.Start();
            _sw.Restart();
            base.OnPreviewMouseLeftButtonDown(e);
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            // Stopping the timer first keeps it from raising Press after the button has already
            // been released.
            _timer.Stop();
            _sw.Stop();
            // Example: a release after 0.2 s finds the flag false because the timer never ticked,
            // so ExtClick is raised; a release after 0.5 s follows the tick that raised ExtPress
            // and set the flag, so ExtReleaseClick is raised.
            if (!GetExtIsPressed(this))
            {
                RaiseEvent(ConstructArgs(ExtClickEvent));
            }
            else
            {
                RaiseEvent(ConstructArgs(ExtReleaseClickEvent));
            }
            // The flag is cleared after the event is raised, so the next press starts from false.
            SetValue(ExtIsPressedProperty, false);
            base.OnPreviewMouseLeftButtonUp(e);       
        }
        
        /// <summary>
        /// A right press also arms the timer; a right release stops it and, after a right hold,
        /// sends the matching Release.
        /// </summary>
        protected override void OnPreviewMouseRightButtonDown(MouseButtonEventArgs e)
        {
            _lastPressTime = DateTime.Now;
            _timer.Start();
            _sw.Restart();
            base.OnPreviewMouseRightButtonDown(e);
        }

        protected override void OnPreviewMouseRightButtonUp(MouseButtonEventArgs e)
        {
            _timer.Stop();
            _sw.Stop();
            // A short right click raises no event; only a right hold produces Press and then
            // Release.
            if (GetExtIsPressed(this))
            {
                RaiseEvent(ConstructArgs(ExtReleaseClickEvent));
            }
            SetValue(ExtIsPressedProperty, false);
            base.OnPreviewMouseRightButtonUp(e);
        }

        private void Callback(object sender, EventArgs eventArgs)
        {
            // Stopping the timer makes the tick fire once per press; otherwise ExtPress would
            // repeat every 0.3 s while the button is held.
            _timer.Stop();
            RaiseEvent(ConstructArgs(ExtPressEvent));
            SetValue(ExtIsPressedProperty, true);
        }

        private ClientPanelClickEventArgs ConstructArgs(RoutedEvent evt)
        {
            // Finds the enclosing joystick, then climbs from it to the first element whose
            // DataContext is a Device; device stays null if no such element is found.
            var jostick = VisualHelper.TryFindParent<FivePosJostick>(this);
            var device_frame = VisualHelper.TryFindParent<FrameworkElement>(jostick, (x) => x.DataContext is Device);
            Device device = device_frame != null? device_frame.DataContext as Device : null;
            // The button's own DataContext supplies the JostickButtonModel; any other context type
            // gives null ids.
            return new ClientPanelClickEventArgs(evt, device, DataContext as JostickButtonModel);
        }
        #endregion
    }
}
