/*
 * Lays out a multichannel level meter: each channel is a column with an overload box on top and a
 * level bar below it, and one scale column sits before, between or after the channels. Child
 * controls live in a VisualCollection and are also registered as logical children; they are built
 * on Loaded and rebuilt when ChannelCount changes after loading. Level data arrives from Source
 * items that raise PropertyChanged; the handler posts to the dispatcher, finds the item's index in
 * Source and pushes the values to the overload and indicator controls at that same index. Most
 * appearance settings are inheritable attached properties, so a value set on this control flows
 * down to the children. MeasureOverride and ArrangeOverride repeat the same column-width
 * arithmetic, so a change to one has to be mirrored in the other.
 */
using Peakmeter.Converters;
using Peakmeter.ViewModels;
using NetHelpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Peakmeter
{
	public class PeakMeterMultiChannelControl : Control
	{
		/// <summary>
		/// Category label shown in the designer's property grid for every public property below
		/// that carries the Category attribute.
		/// </summary>
		public const string MetadataCategoryName = "PeakMeter Properties";
		/// <summary>
		/// The render-and-inherit flag pair that the attached properties below spell out inline.
		/// </summary>
		internal const FrameworkPropertyMetadataOptions opt = FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits;
		/// <summary>
		/// Registers every dependency property owned by this class. The static fields
		/// LevelNotDefinedBrushDefault and IndicatorBackgroundDefault have initializers, which run
		/// before this body, so they are already set when used as defaults.
		/// </summary>
		static PeakMeterMultiChannelControl()
		{
			// Gap in pixels between columns and between each overload box and its bar;
			// AffectsMeasure makes a change re-run the layout.
			InnerPaddingProperty = DependencyProperty.Register("InnerPadding", typeof(uint),
				typeof(PeakMeterMultiChannelControl), new FrameworkPropertyMetadata((uint)4, FrameworkPropertyMetadataOptions.AffectsMeasure));

			// No layout flag is needed because the change callback rebuilds the children, and
			// CreateChildren invalidates measure itself.
			ChannelCountProperty = DependencyProperty.Register("ChannelCount", typeof(uint),
				typeof(PeakMeterMultiChannelControl), new FrameworkPropertyMetadata((uint)2, FrameworkPropertyMetadataOptions.None, OnChannelCountChanged));

			// Handlers are attached only to the items present when Source is assigned; items added
			// to the same list later get no handler, because only replacement of the property is
			// observed.
			SourceProperty = DependencyProperty.Register("Source", typeof(IList<PeakMeterLevel>),
				typeof(PeakMeterMultiChannelControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None, OnSourceChanged));

			// Index of the column slot the scale occupies; a change only needs a new arrange,
			// since column sizes do not depend on it.
			ScalePositionProperty = DependencyProperty.Register("ScalePosition", typeof(uint),
				typeof(PeakMeterMultiChannelControl), new FrameworkPropertyMetadata((uint)0, FrameworkPropertyMetadataOptions.AffectsArrange));

			// Registered as attached and inheritable so the child controls can read the value from
			// themselves through GetIsSimpleGradient and the other static getters.
			IsSimpleGradientProperty = DependencyProperty.RegisterAttached("IsSimpleGradient", typeof(bool),
				typeof(PeakMeterMultiChannelControl), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

			// DbTop 0 and DbBottom -60 give the default scale range in dB.
			DbTopProperty = DependencyProperty.RegisterAttached("DbTop", typeof(double),
				typeof(PeakMeterMultiChannelControl), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

			DbBottomProperty = DependencyProperty.RegisterAttached("DbBottom", typeof(double),
				typeof(PeakMeterMultiChannelControl), new FrameworkPropertyMetadata(-60.0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

			// TopZone and MidZone both default to 6 dB and GradientArea to 2 dB.
			TopZoneProperty = DependencyProperty.RegisterAttached("TopZone", typeof(double),
				typeof(PeakMeterMultiChannelControl), new FrameworkPropertyMetadata(6.0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

			MidZoneProperty = DependencyProperty.RegisterAttached("MidZone", typeof(double),
				typeof(PeakMeterMultiChannelControl), new FrameworkPropertyMetadata(6.0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

			GradientAreaProperty = DependencyProperty.RegisterAttached("GradientArea", typeof(double),
				typeof(PeakMeterMultiChannelControl), new FrameworkPropertyMetadata(2.0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

			TopColorProperty = DependencyProperty.RegisterAttached("TopColor", typeof(Color),
				typeof(PeakMeterMultiChannelControl), new FrameworkPropertyMetadata(Color.FromRgb(0xFF, 0x00, 0x00), FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

			MidColorProperty = DependencyProperty.RegisterAttached("MidColor", typeof(Color),
				typeof(PeakMeterMultiChannelControl), new FrameworkPropertyMetadata(Color.FromRgb(0xFF, 0xFF, 0x00), FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

			BotColorProperty = DependencyProperty.RegisterAttached("BotColor", typeof(Color),
				typeof(PeakMeterMultiChannelControl), new FrameworkPropertyMetadata(Color.FromRgb(0x00, 0xFF, 0x00), FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

			LevelNotDefinedBrushProperty = DependencyProperty.RegisterAttached("LevelNotDefinedBrush", typeof(Brush),
					typeof(PeakMeterMultiChannelControl), new FrameworkPropertyMetadata(LevelNotDefinedBrushDefault,
					FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits, OnLevelNotDefinedBrushChanged));

			OrientationProperty = DependencyProperty.RegisterAttached("Orientation", typeof(Orientation),
				typeof(PeakMeterMultiChannelControl), new FrameworkPropertyMetadata(Orientation.Vertical, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

			IndicatorBackgroundProperty = DependencyProperty.RegisterAttached("IndicatorBackground", typeof(Brush),
					typeof(PeakMeterMultiChannelControl), new FrameworkPropertyMetadata(IndicatorBackgroundDefault,
					FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

			// Makes the theme style keyed on this type apply instead of the base Control style.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(PeakMeterMultiChannelControl), new FrameworkPropertyMetadata(typeof(PeakMeterMultiChannelControl)));
			// Changing Padding re-measures the control, because both layout passes subtract it
			// from the available size.
			PaddingProperty.OverrideMetadata(typeof(PeakMeterMultiChannelControl), new FrameworkPropertyMetadata(new Thickness(), FrameworkPropertyMetadataOptions.AffectsMeasure));
		}

		/// <summary>
		/// Максимально возможная ширина шкалы
		/// </summary>
		private double MaxScaleWidth = 30;

		/// <summary>
		/// Макимальная высота отображения перегрузки
		/// </summary>
		private double MaxOverHeight = 70;

		/// <summary>
		/// Массив дочерних элементов
		/// </summary>
		VisualCollection visualChildren;

		/// <summary>
		/// Конструктор
		/// </summary>
		public PeakMeterMultiChannelControl()
		{
			// Layout rounding and pixel snapping keep the column edges on whole pixels; the width
			// computation also truncates to an integer.
			UseLayoutRounding = true;
			SnapsToDevicePixels = true;
			// Clipping hides children whose arranged rectangles exceed the control, for example
			// when the scale gets the whole width.
			ClipToBounds = true;

			// The collection makes this control the visual parent of every child added to it;
			// VisualChildrenCount and GetVisualChild expose it to WPF.
			visualChildren = new VisualCollection(this);

			// Children are built on Loaded rather than in the constructor, so ChannelCount values
			// set from XAML after construction are already in place.
			this.Loaded += PeakMeterMultiChannelControl_Loaded;
			SizeChanged += PeakMeterMultiChannelControl_SizeChanged;
		}

		/// <summary>
		/// Re-measures on every size change so the children's sizes track the new dimensions.
		/// </summary>
		private void PeakMeterMultiChannelControl_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			InvalidateMeasure();
		}

		void PeakMeterMultiChannelControl_Loaded(object sender, RoutedEventArgs e)
		{
			CreateChildren();
		}

		protected override int VisualChildrenCount
		{
			get { return visualChildren.Count; }
		}

		protected override Visual GetVisualChild(int index)
		{
			return visualChildren[index];
		}

		public static readonly DependencyProperty InnerPaddingProperty;

		public uint InnerPadding
		{
			get
			{
				return (uint)GetValue(InnerPaddingProperty);
			}
			set
			{
				SetValue(InnerPaddingProperty, value);
			}
		}

		public static readonly DependencyProperty ChannelCountProperty;

		public uint ChannelCount
		{
			get
			{
				return (uint)GetValue(ChannelCountProperty);
			}
			set
			{
				SetValue(ChannelCountProperty, value);
			}
		}
		/// <summary>
		/// Static change callback required by the property system; it forwards to the instance
		/// method.
		/// </summary>
		static void OnChannelCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			PeakMeterMultiChannelControl peakmeter = d as PeakMeterMultiChannelControl;
			if (peakmeter != null)
			{
				peakmeter.OnChannelCountChanged();
			}
		}

		/// <summary>
		/// Before loading, the Loaded handler builds the children, so building here as well would
		/// create them twice.
		/// </summary>
		void OnChannelCountChanged()
		{
			if (IsLoaded)
			{
				CreateChildren();
			}
		}

		public static readonly DependencyProperty SourceProperty;

		public IList<PeakMeterLevel> Source
		{
			get { return (IList<PeakMeterLevel>)GetValue(SourceProperty); }
			set
			{
				SetValue(SourceProperty, value);
			}
		}
		/// <summary>
		/// Forwards old and new lists to the instance so handlers move from one collection to the
		/// other.
		/// </summary>
		static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			PeakMeterMultiChannelControl peakmeter = d as PeakMeterMultiChannelControl;
			if (peakmeter != null)
			{
				peakmeter.OnSourceChanged((IList<PeakMeterLevel>)e.OldValue, (IList<PeakMeterLevel>)e.NewValue);
			}
		}
		/// <summary>
		/// Removing before adding means an item present in both the old and new lists ends up with
		/// exactly one handler.
		/// </summary>
		private void OnSourceChanged(IList<PeakMeterLevel> source_old, IList<PeakMeterLevel> source_new)
		{
			RemoveSourceHandler(source_old);
			AddSourceHandler(source_new);
		}
		/// <summary>
		/// PropertyChanged may be raised on any thread, so the work is posted to the UI dispatcher.
		/// The item's position in Source selects the channel: CreateChildren adds overload and
		/// indicator controls in channel order, so Source index 1 maps to the second overload
		/// control and the second indicator control.
		/// </summary>
		void OnPeakMeterLevelChanged(object sender, PropertyChangedEventArgs e)
		{
			{
				Dispatcher.BeginInvoke(
				new Action(
				() =>
				{
					PeakMeterOverloadControl pm_peak = null;
					PeakMeterIndicatorControl pm_level = null;

					var pml = (PeakMeterLevel)sender;
					// Source is read when the posted action runs, not when the event fired; if it
					// was replaced in between, IndexOf returns -1 and the update is dropped.
					if (Source == null)
						return;
					// IndexOf uses equality, so an item listed twice only drives the channel at
					// its first position.
					int idx = Source.IndexOf(pml);

					if (idx >= 0 && idx < Source.Count)
					{
						pm_peak = visualChildren.OfType<PeakMeterOverloadControl>().ElementAtOrDefault(idx);
						pm_level = visualChildren.OfType<PeakMeterIndicatorControl>().ElementAtOrDefault(idx);
					}
					// Source having more items than ChannelCount makes ElementAtOrDefault return
					// null, and those extra items are ignored.
					if (pm_peak == null || pm_level == null)
						return;
					// Only the "Value" and "LevelNotDefined" property names are acted on; every
					// other name is ignored.
					if (e.PropertyName == "Value")
					{
						// The peak level feeds both the overload box and the indicator's peak
						// mark, while the main level feeds only the indicator.
						pm_peak.Peak = pml.Value.PeakLevel;
						pm_level.SetLevel(pml.Value.MainLevel, pml.Value.PeakLevel);
					}
					else if (e.PropertyName == "LevelNotDefined")
					{
						pm_peak.LevelNotDefined = pml.LevelNotDefined;
						pm_level.LevelNotDefined = pml.LevelNotDefined;
					}

				}
				)
				, null);
			}
		}

		/// <summary>
		/// Items that do not implement INotifyPropertyChanged are skipped silently and never update
		/// their channel.
		/// </summary>
		void AddSourceHandler(IEnumerable<PeakMeterLevel> items)
		{
			if (items == null) return;
			foreach (var value in items)
			{
				var inpc = value as INotifyPropertyChanged;
				if (inpc != null)
				{
					inpc.PropertyChanged += OnPeakMeterLevelChanged;
				}
			}
		}
		/// <summary>
		/// Must detach from the same items AddSourceHandler attached to; otherwise the old items
		/// keep this control reachable and keep posting updates.
		/// </summary>
		void RemoveSourceHandler(IEnumerable<PeakMeterLevel> items)
		{
			if (items == null) return;
			foreach (var value in items)
			{
				var inpc = value as INotifyPropertyChanged;
				if (inpc != null)
				{
					inpc.PropertyChanged -= OnPeakMeterLevelChanged;
				}
			}
		}

		public static readonly DependencyProperty ScalePositionProperty;

		/// <summary>
		/// Положение шкалы(если 0 то шкала слева, если == ChannelCount - справа, если промежуточное - по середине)
		/// </summary>
		public uint ScalePosition
		{
			get
			{
				return (uint)GetValue(ScalePositionProperty);
			}
			set
			{
				SetValue(ScalePositionProperty, value);
			}
		}

		/// <summary>
		/// Chooses a coefficient from the Scale value read from the element: Linear gives 1.0, Log
		/// gives 0.0, and Composite gives 0.5 and sets y1 a quarter of the way from y0 to yk (y0 =
		/// 0, yk = 100 gives y1 = 25). Any other value returns 0 with y1 = 0.
		/// </summary>
		public static double GetScaleCoeff(UIElement element, double y0, double yk, out double y1)
		{
			double d = 0;
			y1 = 0;
			switch (PeakMeterScaleControl.GetScale(element))
			{
				case PeakMeterScaleControl.ScaleType.Linear:
					d = 1.0;
					break;
				case PeakMeterScaleControl.ScaleType.Log:
					d = 0.0;
					break;
				case PeakMeterScaleControl.ScaleType.Composite:
					d = 0.5;
					y1 = y0 + (yk - y0) * 0.25;
					break;
			}
			return d;
		}

		/// <summary>
		/// The value is stored on this control under the key PeakMeterIndicatorControl defines, not
		/// under a key of its own; Labels, ZeroLabeldBFS and Scale follow the same pattern with
		/// PeakMeterScaleControl keys.
		/// </summary>
		[Description("Толщина, в пикселях, риски пикового уровня")]
		[Category(MetadataCategoryName)]
		public int PeakHeight
		{
			get
			{
				return (int)GetValue(PeakMeterIndicatorControl.PeakHeightProperty);
			}
			set
			{
				SetValue(PeakMeterIndicatorControl.PeakHeightProperty, value);
			}
		}

		public static readonly DependencyProperty IsSimpleGradientProperty;

		/// <summary>
		/// This static Set/Get pair is what lets XAML set the attached property on any UIElement;
		/// the instance property below reads the same key.
		/// </summary>
		public static void SetIsSimpleGradient(UIElement element, bool value)
		{
			element.SetValue(PeakMeterMultiChannelControl.IsSimpleGradientProperty, value);
		}
		public static bool GetIsSimpleGradient(UIElement element)
		{
			return (bool)element.GetValue(PeakMeterMultiChannelControl.IsSimpleGradientProperty);
		}
		[Category(MetadataCategoryName)]
		[Description("Использование трехцветного непрерывного градиента уровня или отображение зон")]
		public bool IsSimpleGradient
		{
			get
			{
				return (bool)GetValue(PeakMeterMultiChannelControl.IsSimpleGradientProperty);
			}
			set
			{
				SetValue(PeakMeterMultiChannelControl.IsSimpleGradientProperty, value);
			}
		}

		public static readonly DependencyProperty DbTopProperty;

		public static void SetDbTop(UIElement element, double value)
		{
			element.SetValue(PeakMeterMultiChannelControl.DbTopProperty, value);
		}
		public static double GetDbTop(UIElement element)
		{
			return (double)element.GetValue(PeakMeterMultiChannelControl.DbTopProperty);
		}
		[Description("Уровень, соответствующий самому верху шкалы, dB")]
		[Category(MetadataCategoryName)]
		public double DbTop
		{
			get
			{
				return (double)GetValue(PeakMeterMultiChannelControl.DbTopProperty);
			}
			set
			{
				SetValue(PeakMeterMultiChannelControl.DbTopProperty, value);
			}
		}

		public static readonly DependencyProperty DbBottomProperty;

		public static void SetDbBottom(UIElement element, double value)
		{
			element.SetValue(PeakMeterMultiChannelControl.DbBottomProperty, value);
		}
		public static double GetDbBottom(UIElement element)
		{
			return (double)element.GetValue(PeakMeterMultiChannelControl.DbBottomProperty);
		}
		[Category(MetadataCategoryName)]
		[Description("Уровень, соответствующий самому низу шкалы, dB")]
		public double DbBottom
		{
			get
			{
				return (double)GetValue(PeakMeterMultiChannelControl.DbBottomProperty);
			}
			set
			{
				SetValue(PeakMeterMultiChannelControl.DbBottomProperty, value);
			}
		}

		[TypeConverterAttribute(typeof(DoubleArrayConverter))]
		[Category(MetadataCategoryName)]
		[Description("Шкала меток в dB")]
		public double[] Labels
		{
			get
			{
				return (double[])GetValue(Peakmeter.PeakMeterScaleControl.LabelsProperty);
			}
			set
			{
				SetValue(Peakmeter.PeakMeterScaleControl.LabelsProperty, value);
			}
		}

		public static readonly DependencyProperty TopZoneProperty;

		public static void SetTopZone(UIElement element, double value)
		{
			element.SetValue(PeakMeterMultiChannelControl.TopZoneProperty, value);
		}
		public static double GetTopZone(UIElement element)
		{
			return (double)element.GetValue(PeakMeterMultiChannelControl.TopZoneProperty);
		}
		[Description("Размер красной зоны в верхней части,dB")]
		[Category(MetadataCategoryName)]
		public double TopZone
		{
			get
			{
				return (double)GetValue(PeakMeterMultiChannelControl.TopZoneProperty);
			}
			set
			{
				SetValue(PeakMeterMultiChannelControl.TopZoneProperty, value);
			}
		}

		public static readonly DependencyProperty MidZoneProperty;

		public static void SetMidZone(UIElement element, double value)
		{
			element.SetValue(PeakMeterMultiChannelControl.MidZoneProperty, value);
		}
		public static double GetMidZone(UIElement element)
		{
			return (double)element.GetValue(PeakMeterMultiChannelControl.MidZoneProperty);
		}
		[Description("Размер желтой зоны в средней части,dB")]
		[Category(MetadataCategoryName)]
		public double MidZone
		{
			get
			{
				return (double)GetValue(PeakMeterMultiChannelControl.MidZoneProperty);
			}
			set
			{
				SetValue(PeakMeterMultiChannelControl.MidZoneProperty, value);
			}
		}

		public static readonly DependencyProperty GradientAreaProperty;

		public static void SetGradientArea(UIElement element, double value)
		{
			element.SetValue(PeakMeterMultiChannelControl.GradientAreaProperty, value);
		}
		public static double GetGradientArea(UIElement element)
		{
			return (double)element.GetValue(PeakMeterMultiChannelControl.GradientAreaProperty);
		}
		[Category(MetadataCategoryName)]
		[Description("Величина зоны размытия цветов на границе,dB")]
		public double GradientArea
		{
			get
			{
				return (double)GetValue(PeakMeterMultiChannelControl.GradientAreaProperty);
			}
			set
			{
				SetValue(PeakMeterMultiChannelControl.GradientAreaProperty, value);
			}
		}

		public static readonly DependencyProperty TopColorProperty;

		public static void SetTopColor(UIElement element, Color value)
		{
			element.SetValue(PeakMeterMultiChannelControl.TopColorProperty, value);
		}
		public static Color GetTopColor(UIElement element)
		{
			return (Color)element.GetValue(PeakMeterMultiChannelControl.TopColorProperty);
		}
		[Description("Цвет верхней части шкалы (красный)")]
		[Category(MetadataCategoryName)]
		public Color TopColor
		{
			get
			{
				return (Color)GetValue(PeakMeterMultiChannelControl.TopColorProperty);
			}
			set
			{
				SetValue(PeakMeterMultiChannelControl.TopColorProperty, value);
			}
		}

		public static readonly DependencyProperty MidColorProperty;

		public static void SetMidColor(UIElement element, Color value)
		{
			element.SetValue(PeakMeterMultiChannelControl.MidColorProperty, value);
		}
		public static Color GetMidColor(UIElement element)
		{
			return (Color)element.GetValue(PeakMeterMultiChannelControl.MidColorProperty);
		}
		[Description("Цвет средней части шкалы (желтый)")]
		[Category(MetadataCategoryName)]
		public Color MidColor
		{
			get
			{
				return (Color)GetValue(PeakMeterMultiChannelControl.MidColorProperty);
			}
			set
			{
				SetValue(PeakMeterMultiChannelControl.MidColorProperty, value);
			}
		}

		public static readonly DependencyProperty BotColorProperty;

		public static void SetBotColor(UIElement element, Color value)
		{
			element.SetValue(PeakMeterMultiChannelControl.BotColorProperty, value);
		}
		public static Color GetBotColor(UIElement element)
		{
			return (Color)element.GetValue(PeakMeterMultiChannelControl.BotColorProperty);
		}
		[Category(MetadataCategoryName)]
		[Description("Цвет нижней части шкалы (зеленый)")]
		public Color BotColor
		{
			get
			{
				return (Color)GetValue(PeakMeterMultiChannelControl.BotColorProperty);
			}
			set
			{
				SetValue(PeakMeterMultiChannelControl.BotColorProperty, value);
			}
		}


		/// <summary>
		/// One static brush is shared as the default by every instance.
		/// </summary>
		static Brush LevelNotDefinedBrushDefault = Brushes.Gray;
		public static readonly DependencyProperty LevelNotDefinedBrushProperty;

		static void OnLevelNotDefinedBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var val = e.NewValue;
		}

		public static void SetLevelNotDefinedBrush(UIElement element, Brush value)
		{
			element.SetValue(PeakMeterMultiChannelControl.LevelNotDefinedBrushProperty, value);
		}
		public static Brush GetLevelNotDefinedBrush(UIElement element)
		{
			return (Brush)element.GetValue(PeakMeterMultiChannelControl.LevelNotDefinedBrushProperty);
		}
		[Category(MetadataCategoryName)]
		[Description("Кисть для закраски индикатора в режиме отсутствия входного сигнала")]
		public Brush LevelNotDefinedBrush
		{
			get
			{
				return (Brush)GetValue(PeakMeterMultiChannelControl.LevelNotDefinedBrushProperty);
			}
			set
			{
				SetValue(PeakMeterMultiChannelControl.LevelNotDefinedBrushProperty, value);
			}
		}

		[Category(MetadataCategoryName)]
		[Description("Какому уровню dBFS соответствует риска 0 на шкале, dBFS")]
		public double ZeroLabeldBFS
		{
			get
			{
				return (double)GetValue(PeakMeterScaleControl.ZeroLabeldBFSProperty);
			}
			set
			{
				SetValue(PeakMeterScaleControl.ZeroLabeldBFSProperty, value);
			}
		}

		public static readonly DependencyProperty OrientationProperty;

		public static void SetOrientation(UIElement element, Orientation value)
		{
			element.SetValue(PeakMeterMultiChannelControl.OrientationProperty, value);
		}
		public static Orientation GetOrientation(UIElement element)
		{
			return (Orientation)element.GetValue(PeakMeterMultiChannelControl.OrientationProperty);
		}
		[Category(MetadataCategoryName)]
		[Description("Размер красной зоны в верхней части,dB")]
		public Orientation Orientation
		{
			get
			{
				return (Orientation)GetValue(PeakMeterMultiChannelControl.OrientationProperty);
			}
			set
			{
				SetValue(PeakMeterMultiChannelControl.OrientationProperty, value);
			}
		}

		static Brush IndicatorBackgroundDefault = Brushes.DarkGray;
		public static readonly DependencyProperty IndicatorBackgroundProperty;
		public static void SetIndicatorBackground(UIElement element, Brush value)
		{
			element.SetValue(PeakMeterMultiChannelControl.IndicatorBackgroundProperty, value);
		}
		public static Brush GetIndicatorBackground(UIElement element)
		{
			return (Brush)element.GetValue(PeakMeterMultiChannelControl.IndicatorBackgroundProperty);
		}
		[Category(MetadataCategoryName)]
		[Description("Кисть для закраски фона индикатора")]
		public Brush IndicatorBackground
		{
			get
			{
				return (Brush)GetValue(PeakMeterMultiChannelControl.IndicatorBackgroundProperty);
			}
			set
			{
				SetValue(PeakMeterMultiChannelControl.IndicatorBackgroundProperty, value);
			}
		}

		[Category(MetadataCategoryName)]
		[Description("Тип шкалы")]
		[TypeConverterAttribute(typeof(EnumTypeConverter))]
		public PeakMeterScaleControl.ScaleType Scale
		{
			get
			{
				return (PeakMeterScaleControl.ScaleType)GetValue(PeakMeterScaleControl.ScaleProperty);
			}
			set
			{
				SetValue(PeakMeterScaleControl.ScaleProperty, value);
			}
		}

		/// <summary>
		/// Функция создает и заносит в массив дочерних элементов детей
		/// </summary>
		private void CreateChildren()
		{
			// Clearing first keeps a rebuild from accumulating children from the previous channel
			// count.
			Clear();
			for (int i = 0; i < ChannelCount; ++i)
			{
				AddChild(new PeakMeterOverloadControl());
				AddChild(new PeakMeterIndicatorControl());
			}
			AddChild(new PeakMeterScaleControl());
			InvalidateMeasure();
		}

		/// <summary>
		/// Функция очищает массива дочерних элементов
		/// </summary>
		private void Clear()
		{
			// Logical children are detached while the collection still holds them, then the visual
			// collection is emptied.
			foreach (var child in visualChildren.OfType<FrameworkElement>())
			{
				RemoveLogicalChild(child);
			}
			visualChildren.Clear();
		}

		/// <summary>
		/// Adding the control both visually and logically lets it take part in property inheritance
		/// and resource lookup through this control.
		/// </summary>
		private void AddChild(FrameworkElement ctrl)
		{
			visualChildren.Add(ctrl);
			AddLogicalChild(ctrl);
		}


		/// <summary>
		/// Throws when ChannelCount is 0. Otherwise it sizes every overload box, every bar and the
		/// scale from the available size, then claims the whole available size.
		/// </summary>
		protected override Size MeasureOverride(Size availableSize)
		{
			if (ChannelCount == 0)
			{
				throw new Exception("ChannelCount == 0");
			}

			double width_s = MaxScaleWidth;
			double height = availableSize.Height - (this.Padding.Top + this.Padding.Bottom);

			// Column width = (width - scale width - InnerPadding * ChannelCount - horizontal
			// Padding) / ChannelCount, truncated to an integer. For example, width 200, scale 30,
			// InnerPadding 4, two channels and no Padding give (200 - 30 - 4 - 4) / 2 = 81.
			double width = (int)((availableSize.Width - width_s - InnerPadding - InnerPadding * (ChannelCount - 1) - (this.Padding.Left + this.Padding.Right)) / ChannelCount);
			// When the columns do not fit, they collapse to zero width and the scale takes the
			// full available width.
			if (width < 0)
			{
				width = 0;
				width_s = availableSize.Width;
			}
			if (height < 0)
			{
				height = 0;
			}

			// The overload box is square at the column width until it reaches MaxOverHeight; with
			// width 81 and a cap of 70, the box is 81 x 70.
			double height_over = width;

			if (height_over > MaxOverHeight)
				height_over = MaxOverHeight;

			Size sizeOver = new Size(width, height_over);

			foreach (var child in visualChildren.OfType<PeakMeterOverloadControl>())
			{
				child.Measure(sizeOver);
			}

			// The bar gets what remains after the box and one gap; a height of 300 gives 300 - 70
			// - 4 = 226.
			double height_meter = height - height_over - InnerPadding;
			if (height_meter < 0)
			{
				height_meter = 0;
			}

			Size sizeMeter = new Size(width, height_meter);
			foreach (var child in visualChildren.OfType<PeakMeterIndicatorControl>())
			{
				child.Measure(sizeMeter);
			}
			var peakScale = visualChildren.OfType<PeakMeterScaleControl>().FirstOrDefault();
			if (peakScale != null)
			{
				Size sizeScale = new Size(width_s, height_meter);
				peakScale.Measure(sizeScale);
			}

			// An infinite dimension reports 0; otherwise the control asks for exactly what it was
			// offered.
			return new Size(double.IsInfinity(availableSize.Width) ? 0 : availableSize.Width,
				double.IsInfinity(availableSize.Height) ? 0 : availableSize.Height);
		}
		/// <summary>
		/// Before loading there are no children to place, so the size is returned as is. Otherwise
		/// it repeats MeasureOverride's arithmetic and walks the columns left to right, inserting
		/// the scale at its slot.
		/// </summary>
		protected override Size ArrangeOverride(Size availableSize)
		{
			if (!IsLoaded)
				return availableSize;

			double width_scale = MaxScaleWidth;
			double height = availableSize.Height - (this.Padding.Top + this.Padding.Bottom);

			double width = (int)((availableSize.Width - width_scale - InnerPadding - InnerPadding * (ChannelCount - 1) - (this.Padding.Left + this.Padding.Right)) / ChannelCount);
			if (width < 0)
			{
				width = 0;
				width_scale = availableSize.Width;
			}
			if (height < 0)
			{
				height = 0;
			}

			double height_over = width;
			// The overload box height is capped at 70 pixels here.
			if (height_over > 70)
				height_over = 70;

			double dx = this.Padding.Left;
			// When the columns have collapsed, placement starts at x = 0 and ignores Padding.Left,
			// so the scale spans the full width given to it in the measure pass.
			if (width==0)
			{
				dx = 0;
			}

			double dy = this.Padding.Top;
			double padding = InnerPadding;

			double height_meter = height - height_over - padding;

			if (height_meter < 0)
			{
				height_meter = 0;
			}

			// Top edge shared by the bars and the scale: Padding.Top + box height + gap, for
			// example 0 + 70 + 4 = 74.
			double shift_y = height_over + padding + this.Padding.Top;
			double shift_y_s = shift_y;

			var overs = visualChildren.OfType<PeakMeterOverloadControl>().ToArray();
			var indics = visualChildren.OfType<PeakMeterIndicatorControl>().ToArray();
			var scales = visualChildren.OfType<PeakMeterScaleControl>().FirstOrDefault();

			var scalePos = ScalePosition;
			// A ScalePosition past the last channel is clamped; 5 with two channels becomes 2,
			// which places the scale after all channels.
			if (scalePos > ChannelCount)
				scalePos = ChannelCount;
			bool scale_placed = false;
			// Walks the channels in order while reserving one slot for the scale. Example with
			// width 81, gap 4 and ScalePosition 1: channel 0 at x = 0, the scale at 85, and
			// channel 1 at 85 + 30 + 4 = 119.
			for (uint i = 0; i < ChannelCount; i++)
			{
				if (!scale_placed && i == scalePos && scales != null)
				{
					var rectScale = new Rect(dx, shift_y_s, width_scale, height_meter);
					scales.Arrange(rectScale);
					dx += width_scale + padding;
					scale_placed = true;
					// Decrementing and then continuing makes the loop's increment revisit the same
					// channel index after the scale has been placed. At i = 0 the uint wraps to
					// MaxValue and back to 0, which relies on unchecked arithmetic.
					i--;
					continue;
				}
				// overs and indics are indexed by channel, which depends on CreateChildren having
				// built one of each per channel.
				var pkOver = overs[i];
				var pkIndic = indics[i];
				Rect rectOver = new Rect(dx, dy, width, height_over);
				pkOver.Arrange(rectOver);
				Rect rectIndica = new Rect(dx, shift_y, width, height_meter);
				pkIndic.Arrange(rectIndica);
				// With zero-width columns x never advances, so all collapsed channels sit at the
				// same spot.
				if (width > 0)
					dx += width + padding;
			}
			// Reached when scalePos equals ChannelCount, a value the loop index never reaches; the
			// scale then goes after the last channel.
			if (!scale_placed && scales != null)
			{
				var rectScale = new Rect(dx, shift_y_s, width_scale, height_meter);
				scales.Arrange(rectScale);
			}

			return availableSize;
		}

		/// <summary>
		/// Fills the whole control with Background; the child visuals are drawn on top of this
		/// content.
		/// </summary>
		protected override void OnRender(DrawingContext drawingContext)
		{
			base.OnRender(drawingContext);
			drawingContext.DrawRectangle(Background, null,
				new Rect(0.0, 0.0, ActualWidth, ActualHeight));
		}
	}
}
