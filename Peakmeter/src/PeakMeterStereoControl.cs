/*
 * Draws a two-channel peak level meter from a control template, and gives the template's parts the
 * scale, zone, colour and timing settings they read. Level updates come in through SetLevel from
 * any thread. Each update is queued onto the UI dispatcher and sent to the left or right indicator
 * and overload parts found in OnApplyTemplate. Every update also restarts a one-shot thread-pool
 * timer. When no update arrives within LevelNotDefinedTimeout, the timer marshals back to the UI
 * thread and sets the read-only LevelNotDefined flag. Most settings are attached, inheriting
 * dependency properties, so elements inside the template can read them from themselves through the
 * static Get methods.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Threading;
using Peakmeter.Converters;

namespace Peakmeter
{
    /// <summary>
    /// Индикатор уровня для стереобаланса
    /// </summary>
    [TemplatePart(Name = PART_RightOverloadCtrl, Type = typeof(PeakMeterOverloadControl))]
    [TemplatePart(Name = PART_LeftIndicatorCtrl, Type = typeof(PeakMeterIndicatorControl))]
    [TemplatePart(Name = PART_LeftOverloadCtrl, Type = typeof(PeakMeterOverloadControl))]
    [TemplatePart(Name = PART_RightIndicatorCtrl, Type = typeof(PeakMeterIndicatorControl))]
    public class PeakMeterStereoControl : Control
    {
        #region Частные константы

        /// <summary>
        /// These names must match the x:Name values in the control template; OnApplyTemplate looks
        /// each one up, and a part that is missing or has another type is left null.
        /// </summary>
        private const string PART_LeftOverloadCtrl = "PART_LeftOverloadCtrl";
        private const string PART_RightOverloadCtrl = "PART_RightOverloadCtrl";
        private const string PART_LeftIndicatorCtrl = "PART_LeftIndicatorCtrl";
        private const string PART_RightIndicatorCtrl = "PART_RightIndicatorCtrl";

        #endregion

        #region Открытые константы

        /// <summary>
        /// Every public property below puts this name in its Category attribute, so a designer
        /// property grid groups them under one heading.
        /// </summary>
        public const string MetadataCategoryName = "PeakMeter Properties";

        #endregion

        #region Конструкторы

        /// <summary>
        /// Static field initializers run before this body, so the metadata defaults registered
        /// below are already set when the style key is overridden.
        /// </summary>
        static PeakMeterStereoControl()
        {
            // Makes WPF look up the default style, and so the template with the PART_ elements, by
            // this exact type and not by Control.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PeakMeterStereoControl), new FrameworkPropertyMetadata(typeof(PeakMeterStereoControl)));
        }
        
        /// <summary>
        /// Инициализирует объект <see cref="PeakMeterStereoControl"/>
        /// </summary>
        public PeakMeterStereoControl()
        {
            // Layout rounding and device-pixel snapping keep meter bars and peak marks on whole
            // pixels, so thin marks such as a PeakHeight of one or two pixels do not blur across
            // two pixel rows.
            this.UseLayoutRounding = true;
            this.SnapsToDevicePixels = true;
            // In a designer no level data ever arrives, so the meter is shown in its normal state
            // rather than in the no-signal state. No timer is created, which leaves
            // LevelNotDefinedTimer null; SetLevel checks for that.
            if(DesignerProperties.GetIsInDesignMode(this))
            {
                this.LevelNotDefined = false;
                return;
            }
            // The single-argument Timer constructor creates a timer with infinite due time and
            // period, so it never fires until SetLevel calls Change. Until the first update,
            // LevelNotDefined keeps its registered default of true.
            this.LevelNotDefinedTimer = new Timer(this.LevelNotDefined_TimerProc);
        }

        #endregion

        #region Атрибуты

        /// <summary>
        /// Shared by every attached property registered here. AffectsRender makes a change redraw
        /// the element. Inherits passes the value down the element tree, so template parts without
        /// their own value see the value set on this control.
        /// </summary>
        internal const FrameworkPropertyMetadataOptions opt = FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits;

        #endregion

        #region Обработчики событий

        /// <summary>
        /// May run more than once if the template is replaced. Each run looks up all four fields
        /// again, so they always point at the parts of the current template.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The as cast yields null for a part that is absent or of another type. SetLevel skips
            // null parts, so a template may leave out an overload or indicator part.
            LeftOverloadCtrl = GetTemplateChild(PART_LeftOverloadCtrl) as PeakMeterOverloadControl;
            RightOverloadCtrl = GetTemplateChild(PART_RightOverloadCtrl) as PeakMeterOverloadControl;
            LeftIndicatorCtrl = GetTemplateChild(PART_LeftIndicatorCtrl) as PeakMeterIndicatorControl;
            RightIndicatorCtrl = GetTemplateChild(PART_RightIndicatorCtrl) as PeakMeterIndicatorControl;
        }

        /// <summary>
        /// Runs on a thread-pool thread when the no-signal timeout elapses. Dependency properties
        /// may only be set on the dispatcher thread, so the work is only queued here.
        /// </summary>
        private void LevelNotDefined_TimerProc(Object state)
        {
            // BeginInvoke returns at once, so the timer thread never waits on the UI thread.
            this.Dispatcher.BeginInvoke(new Action(LevelNotDefinedCallback));
        }

        /// <summary>
        /// The flag stays true until the next SetLevel call clears it.
        /// </summary>
        private void LevelNotDefinedCallback()
        {
            this.LevelNotDefined = true;
        }
        
        #endregion

        #region Частные атрибуты

        /// <summary>
        /// Filled in by OnApplyTemplate and read only inside SetLevel's dispatcher callback. They
        /// are null before the template is applied, and also when a part is absent from the
        /// template.
        /// </summary>
        private PeakMeterOverloadControl LeftOverloadCtrl;
        private PeakMeterOverloadControl RightOverloadCtrl;
        private PeakMeterIndicatorControl LeftIndicatorCtrl;
        private PeakMeterIndicatorControl RightIndicatorCtrl;
        /// <summary>
        /// Static initializers run in the order they appear. This field must stay above
        /// OverloadHoldTimeProperty, or the registration would see TimeSpan.Zero as the default
        /// instead of three seconds.
        /// </summary>
        private static TimeSpan OverloadHoldTimeDefault = TimeSpan.FromSeconds(3.0);

        #endregion

        #region Таймеры

        /// <summary>
        /// A one-shot watchdog that each SetLevel call restarts. It stays null in design mode.
        /// </summary>
        private Timer LevelNotDefinedTimer;

        #endregion

        #region Открытые методы

        /// <summary>
        /// Устанавливает мгновенный и пиковый уровни индикатора
        /// </summary>
        /// <param name="ch_index">Индекс канала(0 или 1) для которого устанавливаются уровни</param>
        /// <param name="level">Мгновенный уровень индикатора</param>
        /// <param name="peak_level">Пиковый уровень индикатора</param>
        /// <remarks>Если входной сигнал больше пикового уровня, его величина отображается как пиковый уровень</remarks>
        public void SetLevel(int ch_index, double level, double peak_level)
        {
            // Safe to call from any thread because all work runs later on the dispatcher. Calls
            // queued at the same priority run in call order, so a burst of updates for one channel
            // ends with the last values. Values are captured by the lambda when SetLevel is
            // called.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Any update, even one for an unknown channel, takes the meter out of the
                // no-signal state.
                this.LevelNotDefined = false;
                // Only 0 (left) and 1 (right) reach a part. Any other index updates nothing, but
                // it still clears the flag and restarts the timer below.
                switch (ch_index)
                {
                    case 0:
                        if (this.LeftIndicatorCtrl != null)
                        {
                            this.LeftIndicatorCtrl.SetLevel(level, peak_level);
                        }
                        if (this.LeftOverloadCtrl != null)
                        {
                            // The overload part gets the larger of the two values. For example,
                            // level -2 and peak_level -5 give Peak -2, so a current level above
                            // the held peak still counts toward overload.
                            this.LeftOverloadCtrl.Peak = Math.Max(level, peak_level);
                        }
                        break;
                    case 1:
                        if (this.RightIndicatorCtrl != null)
                        {
                            this.RightIndicatorCtrl.SetLevel(level, peak_level);
                        }
                        if (this.RightOverloadCtrl != null)
                        {
                            this.RightOverloadCtrl.Peak = Math.Max(level, peak_level);
                        }
                        break;
                }
                // Null only in design mode, where the no-signal state is never used.
                if (this.LevelNotDefinedTimer != null)
                {
                    // Restarts the one-shot countdown; a period of -1 turns off repeating. The
                    // default of 10 s becomes a due time of 10000 ms. With updates every 50 ms the
                    // timer never fires, and 10 s after the last update LevelNotDefined turns
                    // true. The timeout is read at each call, so a changed LevelNotDefinedTimeout
                    // applies from the next update. A zero timeout sets the flag again right after
                    // every update. Negative values other than -1 ms make Change throw.
                    this.LevelNotDefinedTimer.Change((long)this.LevelNotDefinedTimeout.TotalMilliseconds, -1);
                }
            }), DispatcherPriority.Normal);
        }

        /// <summary>
        /// Returns a blend factor chosen by the Scale value that the element holds or inherits. For
        /// the Composite scale it also returns, in y1, a point a quarter of the way from y0 to yk.
        /// For example, y0 = 0 and yk = 200 give coeff 0.5 and y1 = 50. Linear gives 1, and Log
        /// gives 0; for both, and for any value not listed, y1 stays 0.
        /// </summary>
        public static double GetScaleCoeff(UIElement element, double y0, double yk, out double y1)
        {
            double coeff = 0.0;
            y1 = 0.0;
            // Scale is read from the given element, so a template part gets the value set on this
            // control through property inheritance unless it sets its own.
            PeakMeterStereoScaleControl.ScaleType scale = PeakMeterStereoScaleControl.GetScale(element);
            switch (scale)
            {
                case PeakMeterStereoScaleControl.ScaleType.Linear:
                    coeff = 1.0;
                    break;
                case PeakMeterStereoScaleControl.ScaleType.Log:
                    coeff = 0.0;
                    break;
                case PeakMeterStereoScaleControl.ScaleType.Composite:
                    coeff = 0.5;
                    // Measured from y0 toward yk, so this works whichever of the two is larger.
                    y1 = y0 + (yk - y0) * 0.25;
                    break;
            }
            return coeff;
        }

        #endregion

        #region Attached Свойства

        /// <summary>
        /// Толщина, в пикселях, риски пикового уровня
        /// </summary>
        [Category(MetadataCategoryName), Description("Толщина, в пикселях, риски пикового уровня")]
        public int PeakHeight
        {
            get
            {
                // Stored in the property that PeakMeterIndicatorControl owns, so this control
                // holds no separate copy; the indicator parts read it from there.
                return (int)this.GetValue(PeakMeterIndicatorControl.PeakHeightProperty);
            }
            set
            {
                this.SetValue(PeakMeterIndicatorControl.PeakHeightProperty, value);
            }
        }

        /// <summary>
        /// Использование трехцветного непрерывного градиента уровня или отображение зон
        /// </summary>
        public static void SetIsSimpleGradient(UIElement element, bool value)
        {
            element.SetValue(IsSimpleGradientProperty, value);
        }
        /// <summary>
        /// Defaults to false. The metadata is opt, so a value set on this control reaches the
        /// indicator parts in its template.
        /// </summary>
        public static readonly DependencyProperty IsSimpleGradientProperty = DependencyProperty.RegisterAttached(
            "IsSimpleGradient", typeof(bool), typeof(PeakMeterStereoControl),
            new FrameworkPropertyMetadata(false,
                opt));
        /// <summary>
        /// Использования трехцветного непрерывного градиента уровня или отображение зон
        /// </summary>
        public static bool GetIsSimpleGradient(UIElement element)
        {
            return (bool)element.GetValue(IsSimpleGradientProperty);
        }
        /// <summary>
        /// Использование трехцветного непрерывного градиента уровня или отображение зон
        /// </summary>
        [Category(MetadataCategoryName), Description("Использование трехцветного непрерывного градиента уровня или отображение зон")]
        public bool IsSimpleGradient
        {
            get
            {
                return (bool)this.GetValue(IsSimpleGradientProperty);
            }
            set
            {
                this.SetValue(IsSimpleGradientProperty, value);
            }
        }

        /// <summary>
        /// Уровень, соответствующий самому верху шкалы, dB
        /// </summary>
        public static void SetDbTop(UIElement element, double value)
        {
            element.SetValue(DbTopProperty, value);
        }
        /// <summary>
        /// Top of the scale in dB, default 0. Together with DbBottom it sets the range that levels
        /// are placed within.
        /// </summary>
        public static readonly DependencyProperty DbTopProperty = DependencyProperty.RegisterAttached(
            "DbTop", typeof(double), typeof(PeakMeterStereoControl),
            new FrameworkPropertyMetadata(0.0,
                opt));
        /// <summary>
        /// Уровень, соответствующий самому верху шкалы, dB
        /// </summary>
        public static double GetDbTop(UIElement element)
        {
            return (double)element.GetValue(DbTopProperty);
        }
        /// <summary>
        /// Уровень, соответствующий самому верху шкалы, dB
        /// </summary>
        [Category(MetadataCategoryName), Description("Уровень, соответствующий самому верху шкалы, dB")]
        public double DbTop
        {
            get
            {
                return (double)this.GetValue(DbTopProperty);
            }
            set
            {
                this.SetValue(DbTopProperty, value);
            }
        }

        /// <summary>
        /// Уровень, соответствующий самому низу шкалы, dB
        /// </summary>
        public static void SetDbBottom(UIElement element, double value)
        {
            element.SetValue(DbBottomProperty, value);
        }
        /// <summary>
        /// Stored unclamped; the default of -60 dB lies inside the limit that GetDbBottom applies.
        /// </summary>
        public static readonly DependencyProperty DbBottomProperty = DependencyProperty.RegisterAttached(
            "DbBottom", typeof(double), typeof(PeakMeterStereoControl),
            new FrameworkPropertyMetadata(-60.0,
                opt));
        /// <summary>
        /// Уровень, соответствующий самому низу шкалы, dB
        /// </summary>
        public static double GetDbBottom(UIElement element)
        {
            // Template parts that read through this accessor never see a floor below -90 dB. For
            // example, -120 comes back as -90, while -60 comes back unchanged.
            double db = (double)element.GetValue(DbBottomProperty);
            return Math.Max(-90, db);
        }
        /// <summary>
        /// Уровень, соответствующий самому низу шкалы, dB
        /// </summary>
        [Category(MetadataCategoryName), Description("Уровень, соответствующий самому низу шкалы, dB")]
        public double DbBottom
        {
            get
            {
                // Unlike GetDbBottom, this getter returns the stored value without the -90 dB
                // floor.
                return (double)this.GetValue(DbBottomProperty);
            }
            set
            {
                this.SetValue(DbBottomProperty, value);
            }
        }

        /// <summary>
        /// Шкала меток в dB
        /// </summary>
        [TypeConverter(typeof(DoubleArrayConverter))]
        [Category(MetadataCategoryName), Description("Шкала меток в dB")]
        public double[] Labels
        {
            get
            {
                // Backed by PeakMeterStereoScaleControl's property. DoubleArrayConverter lets the
                // array be written as text in XAML.
                return (double[])this.GetValue(PeakMeterStereoScaleControl.LabelsProperty);
            }
            set
            {
                this.SetValue(PeakMeterStereoScaleControl.LabelsProperty, value);
            }
        }

        /// <summary>
        /// Размер красной зоны в верхней части,dB
        /// </summary>
        public static void SetTopZone(UIElement element, double value)
        {
            element.SetValue(TopZoneProperty, value);
        }
        /// <summary>
        /// Default 6 dB, set on this control and inherited by the template's parts.
        /// </summary>
        public static readonly DependencyProperty TopZoneProperty = DependencyProperty.RegisterAttached(
            "TopZone", typeof(double), typeof(PeakMeterStereoControl),
            new FrameworkPropertyMetadata(6.0,
                opt));
        /// <summary>
        /// Размер красной зоны в верхней части,dB
        /// </summary>
        public static double GetTopZone(UIElement element)
        {
            return (double)element.GetValue(TopZoneProperty);
        }
        /// <summary>
        /// Размер красной зоны в верхней части,dB
        /// </summary>
        [Category(MetadataCategoryName), Description("Размер красной зоны в верхней части,dB")]
        public double TopZone
        {
            get
            {
                return (double)this.GetValue(TopZoneProperty);
            }
            set
            {
                this.SetValue(TopZoneProperty, value);
            }
        }

        /// <summary>
        /// Размер желтой зоны в средней части,dB
        /// </summary>
        public static void SetMidZone(UIElement element, double value)
        {
            element.SetValue(MidZoneProperty, value);
        }
        /// <summary>
        /// Default 6 dB, like TopZone.
        /// </summary>
        public static readonly DependencyProperty MidZoneProperty = DependencyProperty.RegisterAttached(
            "MidZone", typeof(double), typeof(PeakMeterStereoControl),
            new FrameworkPropertyMetadata(6.0,
                opt));
        /// <summary>
        /// Размер желтой зоны в средней части,dB
        /// </summary>
        public static double GetMidZone(UIElement element)
        {
            return (double)element.GetValue(MidZoneProperty);
        }
        /// <summary>
        /// Размер желтой зоны в средней части,dB
        /// </summary>
        [Category(MetadataCategoryName), Description("Размер желтой зоны в средней части,dB")]
        public double MidZone
        {
            get
            {
                return (double)this.GetValue(MidZoneProperty);
            }
            set
            {
                this.SetValue(MidZoneProperty, value);
            }
        }

        /// <summary>
        /// Величина зоны размытия цветов на границе,dB
        /// </summary>
        public static void SetGradientArea(UIElement element, double value)
        {
            element.SetValue(GradientAreaProperty, value);
        }
        /// <summary>
        /// Default 2 dB. It has effect only where the parts draw zones rather than one simple
        /// gradient, as IsSimpleGradient selects.
        /// </summary>
        public static readonly DependencyProperty GradientAreaProperty = DependencyProperty.RegisterAttached(
            "GradientArea", typeof(double), typeof(PeakMeterStereoControl),
            new FrameworkPropertyMetadata(2.0,
                opt));
        /// <summary>
        /// Величина зоны размытия цветов на границе,dB
        /// </summary>
        public static double GetGradientArea(UIElement element)
        {
            return (double)element.GetValue(GradientAreaProperty);
        }
        /// <summary>
        /// Величина зоны размытия цветов на границе,dB
        /// </summary>
        [Category(MetadataCategoryName), Description("Величина зоны размытия цветов на границе,dB")]
        public double GradientArea
        {
            get
            {
                return (double)this.GetValue(GradientAreaProperty);
            }
            set
            {
                this.SetValue(GradientAreaProperty, value);
            }
        }

        /// <summary>
        /// Цвет верхней части шкалы (красный)
        /// </summary>
        public static void SetTopColor(UIElement element, Color value)
        {
            element.SetValue(TopColorProperty, value);
        }
        /// <summary>
        /// Default pure red (FF,00,00). Colors are structs, so every element reading the default
        /// gets its own value.
        /// </summary>
        public static readonly DependencyProperty TopColorProperty = DependencyProperty.RegisterAttached(
            "TopColor", typeof(Color), typeof(PeakMeterStereoControl),
            new FrameworkPropertyMetadata(Color.FromRgb(0xff, 0, 0),
                opt));
        /// <summary>
        /// Цвет верхней части шкалы (красный)
        /// </summary>
        public static Color GetTopColor(UIElement element)
        {
            return (Color)element.GetValue(TopColorProperty);
        }
        /// <summary>
        /// Цвет верхней части шкалы (красный)
        /// </summary>
        [Category(MetadataCategoryName), Description("Цвет верхней части шкалы (красный)")]
        public Color TopColor
        {
            get
            {
                return (Color)this.GetValue(TopColorProperty);
            }
            set
            {
                this.SetValue(TopColorProperty, value);
            }
        }

        /// <summary>
        /// Цвет средней части шкалы (желтый)
        /// </summary>
        public static void SetMidColor(UIElement element, Color value)
        {
            element.SetValue(MidColorProperty, value);
        }
        /// <summary>
        /// Default pure yellow (FF,FF,00).
        /// </summary>
        public static readonly DependencyProperty MidColorProperty = DependencyProperty.RegisterAttached(
            "MidColor", typeof(Color), typeof(PeakMeterStereoControl),
            new FrameworkPropertyMetadata(Color.FromRgb(0xff, 0xff, 0),
                opt));
        /// <summary>
        /// Цвет средней части шкалы (желтый)
        /// </summary>
        public static Color GetMidColor(UIElement element)
        {
            return (Color)element.GetValue(MidColorProperty);
        }
        /// <summary>
        /// Цвет средней части шкалы (желтый)
        /// </summary>
        [Category(MetadataCategoryName), Description("Цвет средней части шкалы (желтый)")]
        public Color MidColor
        {
            get
            {
                return (Color)this.GetValue(MidColorProperty);
            }
            set
            {
                this.SetValue(MidColorProperty, value);
            }
        }

        /// <summary>
        /// Цвет нижней части шкалы (зеленый)
        /// </summary>
        public static void SetBotColor(UIElement element, Color value)
        {
            element.SetValue(BotColorProperty, value);
        }
        /// <summary>
        /// Default pure green (00,FF,00).
        /// </summary>
        public static readonly DependencyProperty BotColorProperty = DependencyProperty.RegisterAttached(
            "BotColor", typeof(Color), typeof(PeakMeterStereoControl),
            new FrameworkPropertyMetadata(Color.FromRgb(0x00, 0xff, 0x00),
                opt));
        /// <summary>
        /// Цвет нижней части шкалы (зеленый)
        /// </summary>
        public static Color GetBotColor(UIElement element)
        {
            return (Color)element.GetValue(BotColorProperty);
        }
        /// <summary>
        /// Цвет нижней части шкалы (зеленый)
        /// </summary>
        [Description("Цвет нижней части шкалы (зеленый)"), Category(MetadataCategoryName)]
        public Color BotColor
        {
            get
            {
                return (Color)this.GetValue(BotColorProperty);
            }
            set
            {
                this.SetValue(BotColorProperty, value);
            }
        }

        /// <summary>
        /// Время удержания сигнала перегрузки после ее исчезновения
        /// </summary>
        public static void SetOverloadHoldTime(UIElement element, TimeSpan value)
        {
            element.SetValue(OverloadHoldTimeProperty, value);
        }
        /// <summary>
        /// Registered with the three-second static default above, and read by the overload parts
        /// through inheritance.
        /// </summary>
        public static readonly DependencyProperty OverloadHoldTimeProperty = DependencyProperty.RegisterAttached(
            "OverloadHoldTime", typeof(TimeSpan), typeof(PeakMeterStereoControl),
            new FrameworkPropertyMetadata(OverloadHoldTimeDefault,
                opt));
        /// <summary>
        /// Время удержания сигнала перегрузки после ее исчезновения
        /// </summary>
        public static TimeSpan GetOverloadHoldTime(UIElement element)
        {
            return (TimeSpan)element.GetValue(OverloadHoldTimeProperty);
        }
        /// <summary>
        /// Время удержания сигнала перегрузки после ее исчезновения
        /// </summary>
        [Description("Время удержания сигнала перегрузки после ее исчезновения"), Category(MetadataCategoryName)]
        public TimeSpan OverloadHoldTime
        {
            get
            {
                return (TimeSpan)this.GetValue(OverloadHoldTimeProperty);
            }
            set
            {
                this.SetValue(OverloadHoldTimeProperty, value);
            }
        }

        /// <summary>
        /// Кисть для закраски индикатора в режиме отсутствия входного сигнала
        /// </summary>
        public static void SetLevelNotDefinedBrush(UIElement element, Brush value)
        {
            element.SetValue(LevelNotDefinedBrushProperty, value);
        }
        /// <summary>
        /// Must stay above the registration on the next line, since static initializers run in
        /// order; moved below it, the default brush would be null.
        /// </summary>
        private static Brush LevelNotDefinedBrushDefault = Brushes.Gray;
        public static readonly DependencyProperty LevelNotDefinedBrushProperty = DependencyProperty.RegisterAttached(
            "LevelNotDefinedBrush", typeof(Brush), typeof(PeakMeterStereoControl),
            new FrameworkPropertyMetadata(LevelNotDefinedBrushDefault,
                opt));
        /// <summary>
        /// Кисть для закраски индикатора в режиме отсутствия входного сигнала
        /// </summary>
        public static Brush GetLevelNotDefinedBrush(UIElement element)
        {
            return (Brush)element.GetValue(LevelNotDefinedBrushProperty);
        }
        /// <summary>
        /// Кисть для закраски индикатора в режиме отсутствия входного сигнала
        /// </summary>
        [Description("Кисть для закраски индикатора в режиме отсутствия входного сигнала"), Category(MetadataCategoryName)]
        public Brush LevelNotDefinedBrush
        {
            get
            {
                return (Brush)this.GetValue(LevelNotDefinedBrushProperty);
            }
            set
            {
                this.SetValue(LevelNotDefinedBrushProperty, value);
            }
        }

        /// <summary>
        /// Время перехода в режим отсутствия входного сигнала
        /// </summary>
        public static void SetLevelNotDefinedTimeout(UIElement element, TimeSpan value)
        {
            element.SetValue(LevelNotDefinedTimeoutProperty, value);
        }
        /// <summary>
        /// Default 10 s. SetLevel reads it each time it restarts the watchdog timer.
        /// </summary>
        public static readonly DependencyProperty LevelNotDefinedTimeoutProperty = DependencyProperty.RegisterAttached(
            "LevelNotDefinedTimeout", typeof(TimeSpan), typeof(PeakMeterStereoControl),
            new FrameworkPropertyMetadata(TimeSpan.FromSeconds(10.0),
                opt));
        /// <summary>
        /// Время перехода в режим отсутствия входного сигнала
        /// </summary>
        public static TimeSpan GetLevelNotDefinedTimeout(UIElement element)
        {
            return (TimeSpan)element.GetValue(LevelNotDefinedTimeoutProperty);
        }
        /// <summary>
        /// Время перехода в режим отсутствия входного сигнала
        /// </summary>
        [Category(MetadataCategoryName), Description("Время перехода в режим отсутствия входного сигнала")]
        public TimeSpan LevelNotDefinedTimeout
        {
            get
            {
                return (TimeSpan)this.GetValue(LevelNotDefinedTimeoutProperty);
            }
            set
            {
                this.SetValue(LevelNotDefinedTimeoutProperty, value);
            }
        }

        /// <summary>
        /// Индикатор режима отсутствия входного сигнала
        /// </summary>
        internal static readonly DependencyPropertyKey LevelNotDefinedPropertyKey = DependencyProperty.RegisterAttachedReadOnly(
            "LevelNotDefined", typeof(bool), typeof(PeakMeterIndicatorControl),
            new FrameworkPropertyMetadata(true,
                opt));
        /// <summary>
        /// Индикатор режима отсутствия входного сигнала
        /// </summary>
        protected static void SetLevelNotDefined(UIElement element, bool value)
        {
            // Only code that holds the key can write this read-only property, so outside callers
            // can read the flag but not set it.
            element.SetValue(LevelNotDefinedPropertyKey, value);
        }
        /// <summary>
        /// The public read side of the read-only property. Bindings and triggers use it to show the
        /// no-signal state with LevelNotDefinedBrush.
        /// </summary>
        public static readonly DependencyProperty LevelNotDefinedProperty = LevelNotDefinedPropertyKey.DependencyProperty;
        /// <summary>
        /// Индикатор режима отсутствия входного сигнала
        /// </summary>
        public static bool GetLevelNotDefined(UIElement element)
        {
            return (bool)element.GetValue(LevelNotDefinedProperty);
        }
        /// <summary>
        /// Индикатор режима отсутствия входного сигнала
        /// </summary>
        [Category(MetadataCategoryName), Description("Индикатор режима отсутствия входного сигнала")]
        public bool LevelNotDefined
        {
            get
            {
                // The value comes from the key-based registration, with a default of true. It
                // turns false in the constructor only in design mode, and otherwise on the first
                // SetLevel.
                return (bool)this.GetValue(LevelNotDefinedProperty);
            }
            protected set
            {
                // Called only on the dispatcher thread, from the constructor and from the
                // dispatcher callbacks.
                this.SetValue(LevelNotDefinedPropertyKey, value);
            }
        }

        /// <summary>
        /// Какому уровню dBFS соответствует риска 0 на шкале, dBFS
        /// </summary>
        [Description("Какому уровню dBFS соответствует риска 0 на шкале, dBFS"), Category(MetadataCategoryName)]
        public double ZeroLabeldBFS
        {
            get
            {
                // Backed by PeakMeterStereoScaleControl's property, which sets the dBFS value that
                // the scale's 0 mark stands for.
                return (double)this.GetValue(PeakMeterStereoScaleControl.ZeroLabeldBFSProperty);
            }
            set
            {
                this.SetValue(PeakMeterStereoScaleControl.ZeroLabeldBFSProperty, value);
            }
        }

        /// <summary>
        /// Ориентация индикатора
        /// </summary>
        public static void SetOrientation(UIElement element, Orientation value)
        {
            // Default Vertical, set through opt so that the template parts inherit it.
            element.SetValue(OrientationProperty, value);
        }
        /// <summary>
        /// Ориентация индикатора
        /// </summary>
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.RegisterAttached(
            "Orientation", typeof(Orientation), typeof(PeakMeterStereoControl),
            new FrameworkPropertyMetadata(Orientation.Vertical,
                opt));
        /// <summary>
        /// Ориентация индикатора
        /// </summary>
        public static Orientation GetOrientation(UIElement element)
        {
            return (Orientation)element.GetValue(OrientationProperty);
        }
        /// <summary>
        /// Ориентация индикатора
        /// </summary>
        [Category(MetadataCategoryName), Description("Размер красной зоны в верхней части,dB")]
        public Orientation Orientation
        {
            get
            {
                return (Orientation)this.GetValue(OrientationProperty);
            }
            set
            {
                this.SetValue(OrientationProperty, value);
            }
        }

        /// <summary>
        /// Кисть для закраски фона индикатора
        /// </summary>
        public static void SetIndicatorBackground(UIElement element, Brush value)
        {
            element.SetValue(IndicatorBackgroundProperty, value);
        }
        /// <summary>
        /// Must stay above the registration that follows, for the same reason as
        /// LevelNotDefinedBrushDefault.
        /// </summary>
        private static Brush IndicatorBackgroundDefault = Brushes.Gray;
        public static readonly DependencyProperty IndicatorBackgroundProperty = DependencyProperty.RegisterAttached(
            "IndicatorBackground", typeof(Brush), typeof(PeakMeterStereoControl),
            new FrameworkPropertyMetadata(IndicatorBackgroundDefault,
                opt));
        /// <summary>
        /// Кисть для закраски фона индикатора
        /// </summary>
        public static Brush GetIndicatorBackground(UIElement element)
        {
            return (Brush)element.GetValue(IndicatorBackgroundProperty);
        }
        /// <summary>
        /// Кисть для закраски фона индикатора
        /// </summary>
        [Category(MetadataCategoryName), Description("Кисть для закраски фона индикатора")]
        public Brush IndicatorBackground
        {
            get
            {
                return (Brush)this.GetValue(IndicatorBackgroundProperty);
            }
            set
            {
                this.SetValue(IndicatorBackgroundProperty, value);
            }
        }

        #endregion Attached Свойства

        #region Свойства с преобразованиями
        
        /// <summary>
        /// Тип шкалы
        /// </summary>
        [TypeConverter(typeof(EnumTypeConverter))]
        [Category(MetadataCategoryName), Description("Тип шкалы")]
        public PeakMeterStereoScaleControl.ScaleType Scale
        {
            get
            {
                // Backed by PeakMeterStereoScaleControl's Scale property, which GetScaleCoeff
                // reads. EnumTypeConverter converts the value to and from text for the designer
                // and XAML.
                return (PeakMeterStereoScaleControl.ScaleType)this.GetValue(PeakMeterStereoScaleControl.ScaleProperty);
            }
            set
            {
                this.SetValue(PeakMeterStereoScaleControl.ScaleProperty, value);
            }
        }

        #endregion
    }
}
