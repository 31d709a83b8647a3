/*
 * A spinner control that rotates the template part PART_Path. LoadingCount drives it: when the
 * count rises from zero, Start waits Delay milliseconds and then StartAnim shows the control and
 * begins an endless rotation. When the count returns to zero, Stop cancels any pending wait, hides
 * the control and removes the animation clock. The cts and clock fields connect Start and Stop.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.TextFormatting;
using System.Windows.Shapes;

namespace Controls
{
    /// <summary>
    /// Крутящееся колесико
    /// </summary>
    public class WaitingControl: Control
    {
        /// <summary>
        /// Путь
        /// </summary>
		private Path path;
        /// <summary>
        /// Часы
        /// </summary>
		private AnimationClock clock;
        /// <summary>
        /// Объект для остановки таймера задержки
        /// </summary>
        private CancellationTokenSource cts;

        /// <summary>
		/// Задержка запуска
		/// </summary>
		public static readonly DependencyProperty DelayProperty;
        /// <summary>
        /// Скорость
        /// </summary>
		public static readonly DependencyProperty SpeedProperty;
        /// <summary>
        /// Счетчик вызовов загрузки
        /// </summary>
        public static readonly DependencyProperty LoadingCountProperty;

        /// <summary>
        /// Registers the properties with their defaults: Delay is 50 ms, Speed is 0.7 seconds per
        /// turn and LoadingCount is 0. Only LoadingCount has a change callback.
        /// </summary>
        static WaitingControl()
        {
            DelayProperty = DependencyProperty.Register("Delay", typeof(int), typeof(WaitingControl),
                new FrameworkPropertyMetadata(50));
            SpeedProperty = DependencyProperty.Register("Speed", typeof(double), typeof(WaitingControl),
                new FrameworkPropertyMetadata(0.7, FrameworkPropertyMetadataOptions.AffectsRender));
            LoadingCountProperty = DependencyProperty.Register("LoadingCount", typeof(int), typeof(WaitingControl),
                new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsRender, LoadingCountChanged));

            // Makes the default style keyed by this type apply, so the template that supplies
            // PART_Path is found.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(WaitingControl),
                new FrameworkPropertyMetadata(typeof(WaitingControl)));
        }

        /// <summary>
        /// Конструктор класса
        /// </summary>
        public WaitingControl()
        {
            // Keeps the rotating path from drawing outside the control's bounds.
            ClipToBounds = true;
            Loaded += WaitingControl_Loaded;
        }

        /// <summary>
		/// Задержка запуска
		/// </summary>
		public int Delay
        {
            get { return (int)GetValue(DelayProperty); }
            set { SetValue(DelayProperty, value); }
        }
        /// <summary>
        /// Скорость
        /// </summary>
        public double Speed
        {
            get { return (double)GetValue(SpeedProperty); }
            set { SetValue(SpeedProperty, value); }
        }
        /// <summary>
        /// Счетчик вызовов загрузки
        /// </summary>
        public int LoadingCount
        {
            get { return (int)GetValue(LoadingCountProperty); }
            set { SetValue(LoadingCountProperty, value); }
        }

        private static void LoadingCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is WaitingControl waiting)
            {
                waiting.OnLoadingCountChanged((int)e.NewValue, (int)e.OldValue);
            }
        }

        /// <summary>
        /// Only crossings of zero have any effect. Going 0→3 starts, 3→5 does nothing and 5→0
        /// stops, so nested loaders can increment and decrement freely.
        /// </summary>
        private void OnLoadingCountChanged(int newCount, int oldCount)
        {
            if (oldCount == 0 && newCount > 0)
            {
                Start();
            }

            if (oldCount > 0 && newCount == 0)
            {
                Stop();
            }
        }

        private void WaitingControl_Loaded(object sender, RoutedEventArgs e)
        {
            var isDesignMode = DesignerProperties.GetIsInDesignMode(this);
            // The designer shows the control visible, while at run time only StartAnim and Stop
            // change Visibility.
            if (isDesignMode)
            {
                Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Загрузка шаблона
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The path is null if the template lacks the part, and StartAnim then does nothing.
            path = GetTemplateChild("PART_Path") as Path;
        }

        /// <summary>
        /// Запускает анимацию. Нельзя запускать в конструкторе
        /// </summary>
        private void StartAnim()
        {
            // Returning here means an early LoadingCount change before the template is applied
            // leaves nothing spinning.
            if (path == null) return;

            Visibility = Visibility.Visible;
            var animation = new DoubleAnimation();
            animation.From = 0;
            animation.To = 360;
            // Speed is the time for one full turn, so 0.7 means 360° in 0.7 s, and a larger value
            // spins slower. The value is read only here, so changing it later does not affect a
            // running spin.
            animation.Duration = new Duration(TimeSpan.FromSeconds(Speed));
            animation.RepeatBehavior = RepeatBehavior.Forever;
            var rotateTransform = new RotateTransform();
            // Each start installs a fresh transform, which replaces any earlier one.
            path.RenderTransform = rotateTransform;
            // The clock is kept so Stop can detach it later.
            clock = animation.CreateClock();
            rotateTransform.ApplyAnimationClock(RotateTransform.AngleProperty, clock);
        }
        /// <summary>
        /// Запустить анимацию
        /// </summary>
        private async void Start()
        {
            try
            {
                if (Delay > 0)
                {
                    // The token source is stored so Stop can cancel the wait. With Delay 50, a
                    // Stop within 50 ms makes the await throw, and the spinner never appears.
                    cts = new CancellationTokenSource();
                    var task = Task.Delay(Delay, cts.Token);
                    try
                    {
                        await task;
                    }
                    catch (Exception e)
                    {
                        // задержка прервана, запускать не нужно
                        string message = e.Message;
                        return;
                    }

                    // The await finished without throwing, so the delay ran to completion.
                    if (task.IsCompleted)
                    {
                        // выполнилась задержка
                        StartAnim();
                    }
                }
                else
                {
                    // задержки нет, сразу запускаем
                    StartAnim();
                }
            }
            catch (Exception e)
            {
                // Start is async void, so any exception is caught here rather than reaching the
                // caller's context.
                string message = e.Message;
            }
        }

        /// <summary>
        /// Остановить анимацию
        /// </summary>
        private void Stop()
        {
            // Cancelling first prevents a pending delayed start from showing the spinner after it
            // was stopped.
            if (cts != null)
            {
                cts.Cancel();
                cts = null;
            }
            // Hidden keeps the control's layout space, unlike Collapsed.
            Visibility = Visibility.Hidden;
            if (clock != null)
            {
                // Removing the clock stops the animation of the Angle property.
                clock.Controller.Remove();
                clock = null;
            }
        }
    }
}
