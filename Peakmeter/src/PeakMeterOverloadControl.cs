/*
 * Shows how far the Peak value exceeds the top of the scale, and holds that overload indication
 * for a set time after the peak drops back. OnPeakChanged compares the offset-corrected peak with
 * dbtop. Above it, IsOver and IsOverState are set, PART_Text gets the excess in dB and the hold
 * timer is stopped. Once the peak falls back, the one-shot timer starts with OverTimeoutMs. When
 * it fires on a pool thread, Clear is queued to the UI thread and resets state and text; changes
 * to ZeroLabeldBFS, DbTop or LevelNotDefined also call Clear.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Threading;
using System.Threading;


namespace Peakmeter
{
    public class PeakMeterOverloadControl : System.Windows.Controls.Control
    {
        private const string PART_Text = "PART_Text";

        /// <summary>
        /// Text part and hold timer. The timer is absent in design mode, so each use checks for
        /// null.
        /// </summary>
        TextBlock PeakTextBlock;
        System.Threading.Timer OverTimer;

        /// <summary>
        /// Hold time in milliseconds, cached for Timer.Change and refreshed whenever
        /// OverloadHoldTime changes.
        /// </summary>
        private long OverTimeoutMs;
        private static TimeSpan OverloadHoldTimeDefault = TimeSpan.FromSeconds(3);

        public static readonly DependencyProperty OverloadHoldTimeProperty;
        public static readonly DependencyProperty PeakProperty;
        private static System.Windows.Media.Brush OverBackgroundBrushDefault = Brushes.Red;
        public static readonly DependencyProperty OverBackgroundBrushProperty;

        private static System.Windows.Media.Brush OverForegroundBrushDefault = Brushes.White;
        public static readonly DependencyProperty OverForegroundBrushProperty;

        /// <summary>
        /// IsOver is true only while the peak is above dbtop. IsOverState stays true through the
        /// hold period until Clear runs, and outside code can only read it, since setting needs the
        /// key.
        /// </summary>
        private bool IsOver;
        internal static readonly DependencyPropertyKey IsOverStatePropertyKey;
        public static readonly DependencyProperty IsOverStateProperty;
        
        static PeakMeterOverloadControl()
        {            
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PeakMeterOverloadControl),
                new FrameworkPropertyMetadata(typeof(PeakMeterOverloadControl)));
            
            // Overriding metadata on properties owned by other classes attaches OnClear for this
            // type, so changing the zero-label offset or dbtop drops any overload shown for the
            // old scale.
            PeakMeterScaleControl.ZeroLabeldBFSProperty.OverrideMetadata(typeof(PeakMeterOverloadControl),
                new FrameworkPropertyMetadata(OnClear));

            PeakMeterMultiChannelControl.DbTopProperty.OverrideMetadata(typeof(PeakMeterOverloadControl),
                new FrameworkPropertyMetadata(OnClear));

			// Shares the indicator's LevelNotDefined property and clears the overload when its
			// value changes.
			PeakMeterIndicatorControl.LevelNotDefinedProperty.AddOwner(typeof(PeakMeterOverloadControl),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.None,
                    OnLevelNotDefinedChanged));

            // Inheriting attached property, so a hold time set on a container applies to each
            // overload control inside it; the default is three seconds.
            OverloadHoldTimeProperty = DependencyProperty.RegisterAttached("OverloadHoldTime", typeof(TimeSpan), typeof(PeakMeterOverloadControl),
                new FrameworkPropertyMetadata(OverloadHoldTimeDefault,
                    FrameworkPropertyMetadataOptions.Inherits, OnOverloadHoldTimeChanged));

			PeakProperty = DependencyProperty.Register("Peak", typeof(double), typeof(PeakMeterOverloadControl),
				new UIPropertyMetadata(0.0, OnPeakChanged));

            OverBackgroundBrushProperty = DependencyProperty.RegisterAttached("OverBackgroundBrush", typeof(Brush), typeof(PeakMeterOverloadControl),
                new FrameworkPropertyMetadata(OverBackgroundBrushDefault, FrameworkPropertyMetadataOptions.Inherits));

            OverForegroundBrushProperty = DependencyProperty.RegisterAttached("OverForegroundBrush", typeof(Brush), typeof(PeakMeterOverloadControl),
                new FrameworkPropertyMetadata(OverForegroundBrushDefault, FrameworkPropertyMetadataOptions.Inherits));

            IsOverStatePropertyKey = DependencyProperty.RegisterReadOnly("IsOverState", typeof(bool), typeof(PeakMeterOverloadControl),
                new FrameworkPropertyMetadata(false));
            IsOverStateProperty = IsOverStatePropertyKey.DependencyProperty;         
        }
        public PeakMeterOverloadControl()
        {
            // The changed callback runs only on later changes, so the hold time known at
            // construction is cached here.
            OverTimeoutMs = (long)OverloadHoldTime.TotalMilliseconds;            
            // In the designer Peak is set to 1.0 for a preview and no timer is created.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                Peak = 1.0;
            }

            else
            {                
                // This constructor leaves the timer with infinite due time and period, so it does
                // nothing until Change arms it.
                OverTimer = new Timer(OnOverTimerProc);
            }

            this.Loaded += new RoutedEventHandler(PeakMeterOverloadControl_Loaded);
        }

		/// <summary>
		/// On load the text part is available, so the state is cleared and the current Peak is
		/// evaluated again to show an overload present before loading.
		/// </summary>
		private void PeakMeterOverloadControl_Loaded(object sender, RoutedEventArgs e)
		{
		    OnLevelNotDefinedChanged();
            OnPeakChanged((double)Peak);
		}

        #region Overload Property
        public static void SetOverloadHoldTime(UIElement element, TimeSpan value)
        {
            element.SetValue(OverloadHoldTimeProperty, value);
        }
        public static TimeSpan GetOverloadHoldTime(UIElement element)
        {
            return (TimeSpan)element.GetValue(OverloadHoldTimeProperty);
        }

        public TimeSpan OverloadHoldTime
        {
            get { return (TimeSpan)GetValue(OverloadHoldTimeProperty); } 
            set { SetValue(OverloadHoldTimeProperty, value); }
        }
		#endregion

		#region Peak Property
		public double Peak
		{
			get { return (double)GetValue(PeakProperty); }
			set { SetValue(PeakProperty, value); }
		}
		private static void OnPeakChanged(
			DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			PeakMeterOverloadControl ctrl = d as PeakMeterOverloadControl;
			if (ctrl != null)
				ctrl.OnPeakChanged((double)e.NewValue);
		}
		#endregion		
        #region OverBackgroundBrush Property
        public static void SetOverBackgroundBrush(UIElement element, Brush value)
        {
            element.SetValue(OverBackgroundBrushProperty, value);
        }
        public static Brush GetOverBackgroundBrush(UIElement element)
        {
            return (Brush)element.GetValue(OverBackgroundBrushProperty);
        }
        public Brush OverBackgroundBrush
        {
            get { return (Brush)GetValue(OverBackgroundBrushProperty); }
            set { SetValue(OverBackgroundBrushProperty, value); }
        }
        #endregion
        #region OverForegroundBrush Property
        public static void SetOverForegroundBrush(UIElement element, Brush value)
        {
            element.SetValue(OverForegroundBrushProperty, value);
        }
        public static Brush GetOverForegroundBrush(UIElement element)
        {
            return (Brush)element.GetValue(OverForegroundBrushProperty);
        }
        public Brush OverForegroundBrush
        {
            get { return (Brush)GetValue(OverForegroundBrushProperty); }
            set { SetValue(OverForegroundBrushProperty, value); }
        }    
        #endregion
        
		#region LevelNotDefined Property
		public bool LevelNotDefined
		{
			get { return (bool)GetValue(PeakMeterIndicatorControl.LevelNotDefinedProperty); }
			set { SetValue(PeakMeterIndicatorControl.LevelNotDefinedProperty, value); }
		}
		public Brush LevelNotDefinedBrush
		{
			get { return (Brush)GetValue(PeakMeterMultiChannelControl.LevelNotDefinedBrushProperty); }
			set { SetValue(PeakMeterMultiChannelControl.LevelNotDefinedBrushProperty, value); }
		}
		#endregion
		#region IsOverState Property
		public bool IsOverState
		{
			get { return (bool)GetValue(IsOverStateProperty); }
			protected set { SetValue(IsOverStatePropertyKey, value); }
		}
		#endregion        
        
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            PeakTextBlock = GetTemplateChild(PART_Text) as System.Windows.Controls.TextBlock;
        }

        private static void OnLevelNotDefinedChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PeakMeterOverloadControl ctrl = d as PeakMeterOverloadControl;
            if (ctrl != null)
                ctrl.OnLevelNotDefinedChanged();
        }
        private void OnLevelNotDefinedChanged()
        {            
            Clear();
        }

        private static void OnOverloadHoldTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PeakMeterOverloadControl ctrl = d as PeakMeterOverloadControl;
            if (ctrl != null)
                ctrl.OnOverloadHoldTimeChanged((TimeSpan)e.NewValue);
        }

        /// <summary>
        /// Stores the new hold time and, while IsOver is set, restarts the one-shot timer with it.
        /// </summary>
        private void OnOverloadHoldTimeChanged(TimeSpan newValue)
        {
            this.OverTimeoutMs = (long)newValue.TotalMilliseconds;
            if (IsOver && OverTimer != null)
            {
                OverTimer.Change(this.OverTimeoutMs, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread, so Clear, which touches dependency properties and the text
        /// part, is queued to the control's dispatcher.
        /// </summary>
        void OnOverTimerProc(object state)
        {            
            base.Dispatcher.
                BeginInvoke(new Action(Clear));
        }
        
        private static void OnClear(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PeakMeterOverloadControl ctrl = d as PeakMeterOverloadControl;
            if (ctrl != null)
                ctrl.Clear();
        }

        /// <summary>
        /// Resets both flags, removes the text and stops the timer; Infinite due time and period
        /// are what stop it.
        /// </summary>
        private void Clear()
        {            
            IsOver = false;
            this.IsOverState = false;

            if (PeakTextBlock != null)
                PeakTextBlock.ClearValue(TextBlock.TextProperty);

            if (OverTimer != null)
                OverTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        private void OnPeakChanged(double newValue)
		{
            // Applies the same zero-label shift as the indicator before comparing with dbtop.
            var zero_label = -PeakMeterScaleControl.GetZeroLabeldBFS(this);
            newValue += zero_label;                      

            var dbtop = PeakMeterMultiChannelControl.GetDbTop(this);            
			// Only a value strictly above dbtop counts as overload; equal does not.
			if (newValue > dbtop)
			{
                IsOver = true;
				this.IsOverState = true;

				if (PeakTextBlock != null)
				{
				    double over = newValue - dbtop;

				    // Excess of 2 dB or more is shown as a whole number truncated toward zero;
				    // below 2 dB one decimal is kept. For example, 5.8 shows "5" and 1.26 shows
				    // "1.3".
				    var txt = ((int) over).ToString();

				    if (over > 0 && over < 2)
				        txt = over.ToString("#0.#");

                    PeakTextBlock.SetValue(TextBlock.TextProperty, txt);
				}

				// While overloaded the hold timer is stopped, so the hold period counts from the
				// moment the peak drops back.
				if (OverTimer != null)
					OverTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }
            else if (IsOver)
            {
                // This is the first value back in range after an overload. IsOverState stays set
                // and the one-shot timer starts the hold. Later in-range values skip this branch
                // because IsOver is now false.
                IsOver = false;
                if (OverTimer != null)
                    OverTimer.Change(OverTimeoutMs, Timeout.Infinite);               
            }
		}
        /// <summary>
        /// Evaluates the peak again on every render, so the text and state follow the current
        /// offset and dbtop whenever the control redraws.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            this.OnPeakChanged((double)Peak);
        }
    }
}
