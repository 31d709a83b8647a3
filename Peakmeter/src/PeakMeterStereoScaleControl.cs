/*
 * Draws a vertical decibel scale for a peak meter: a horizontal line for each label value, with
 * the value written just above it. OnRender reads the dB range and scale coefficients through
 * PeakMeterStereoControl's static getters and builds a LogScale that maps negated dB values to
 * pixel rows. It picks one font size per render from the gaps between neighbouring labels, then
 * walks the labels top-down. The brush and frozen pen are rebuilt whenever Foreground changes, so
 * drawing uses the current colour.
 */
namespace Peakmeter {
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Documents;
	using System.Windows.Media;
	using System.Windows.Controls;
	using System.Windows.Resources;
	using System.ComponentModel;

	using Converters;

	using NetHelpers;
	using System.Globalization;

	public class PeakMeterStereoScaleControl : Control {

		private const double MaxFontSize = 40;
		private const double MinFontSize = 10;
		private Pen pen;
		private Brush br;

		#region Static constructor
		/// <summary>
		/// Each property is registered with Inherits, so a value set on an ancestor reaches this
		/// control. AffectsRender makes any change re-run OnRender.
		/// </summary>
		static PeakMeterStereoScaleControl() {
			LabelsProperty = DependencyProperty.RegisterAttached(
				"Labels",
				typeof(double[]),
				typeof(PeakMeterStereoScaleControl),
				new FrameworkPropertyMetadata(
					LabelsDefault,
					FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

			ZeroLabeldBFSProperty = DependencyProperty.RegisterAttached(
				"ZeroLabeldBFS",
				typeof(double),
				typeof(PeakMeterStereoScaleControl),
				new FrameworkPropertyMetadata(
					0.0,
					FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

			ScaleProperty = DependencyProperty.RegisterAttached(
				"Scale",
				typeof(ScaleType),
				typeof(PeakMeterStereoScaleControl),
				new FrameworkPropertyMetadata(
					ScaleType.Composite,
					FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

			DefaultStyleKeyProperty.OverrideMetadata(
				typeof(PeakMeterStereoScaleControl), new FrameworkPropertyMetadata(typeof(PeakMeterStereoScaleControl)));

			// Taking ownership of Foreground with a change callback is what keeps br and pen in
			// step with the brush.
			Control.ForegroundProperty.AddOwner(typeof(PeakMeterStereoScaleControl), new FrameworkPropertyMetadata(OnForegroundChanged));
		}
		#endregion

		#region Ctor
		public PeakMeterStereoScaleControl() {
			this.SnapsToDevicePixels = true;
			// Builds the pen at once so OnRender has one even if Foreground never changes.
			br = GetValue(Control.ForegroundProperty) as Brush;
			CreatePen(br);
		}
		#endregion

		#region Labels Attached Dependency Property

		public enum ScaleType {
			[EnumDisplayName("NonlinearScaleType", typeof(Properties.Resources))]
			Log,
			[EnumDisplayName("LinearScaleType", typeof(Properties.Resources))]
			Linear,
			[EnumDisplayName("CombinedScaleType", typeof(Properties.Resources))]
			Composite,
		}
		/// <summary>
		/// Label values in dB. OnRender sorts a copy, so the order given here or by callers does
		/// not matter.
		/// </summary>
		private static double[] LabelsDefault = { 0, -6, -12, -20, -30, -40, -50, -60 };
		public static readonly DependencyProperty LabelsProperty;

		public static void SetLabels(UIElement element, double[] value) {
			element.SetValue(LabelsProperty, value);
		}
		public static double[] GetLabels(UIElement element) {
			return (double[])element.GetValue(LabelsProperty);
		}

		[Category("PeakMeter Properties")]
		[Description("Шкала меток в dB")]
		[TypeConverter(typeof(Peakmeter.Converters.DoubleArrayConverter))] // Включаем конвертер
		public double[] Labels {
			get { return (double[])GetValue(LabelsProperty); }
			set { SetValue(LabelsProperty, value); }
		}
		#endregion

		#region ZeroLabeldBFS Attached Dependency Property
		public static readonly DependencyProperty ZeroLabeldBFSProperty;

		public static void SetZeroLabeldBFS(UIElement element, double value) {
			element.SetValue(ZeroLabeldBFSProperty, value);
		}
		public static double GetZeroLabeldBFS(UIElement element) {
			return (double)element.GetValue(ZeroLabeldBFSProperty);
		}

		public double ZeroLabeldBFS
		{
			get { return (double)GetValue(ZeroLabeldBFSProperty); }
			set { SetValue(ZeroLabeldBFSProperty, value); }
		}
		#endregion

		#region Scale Attached Dependency Property
		public static readonly DependencyProperty ScaleProperty;

		public static void SetScale(UIElement element, ScaleType value) {
			element.SetValue(ScaleProperty, value);
		}
		public static ScaleType GetScale(UIElement element) {
			return (ScaleType)element.GetValue(ScaleProperty);
		}

		public ScaleType Scale
		{
			get { return (ScaleType)GetValue(ScaleProperty); }
			set { SetValue(ScaleProperty, value); }
		}
		#endregion

		#region OnForegroundChanged
		private static void OnForegroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			PeakMeterStereoScaleControl p = d as PeakMeterStereoScaleControl;

			if (p != null) {
				p.OnForegroundChanged((Brush)e.NewValue);
			}
		}

		private void OnForegroundChanged(Brush newValue) {
			if (newValue == null) {
				// A null Foreground is rejected, so br and pen never become null through this
				// path.
				throw new ArgumentNullException();
			}
			br = newValue;
			CreatePen(br);
		}

		private void CreatePen(Brush br) {
			pen = new Pen(br, 1);
			// Freezing makes the pen immutable, which lets WPF render it without tracking changes.
			pen.Freeze();
		}

		#endregion OnForegroundChanged

		#region OnRender
		protected override void OnRender(DrawingContext drawingContext) {
			base.OnRender(drawingContext);
			double H = ActualHeight;
			double W = ActualWidth;

			double[] Lables = GetLabels(this);
			if (Lables == null || Lables.Length == 0) {
				return;
			}

			double dbTop = PeakMeterStereoControl.GetDbTop(this);
			double dbBottom = PeakMeterStereoControl.GetDbBottom(this);
			double dbScaleFactor;
			double invlogcoeff = PeakMeterStereoControl.GetScaleCoeff(this, dbTop, dbBottom, out dbScaleFactor);

			// Labels are negated before mapping: -dbTop maps to row 0 and -dbBottom to row H. For
			// example, with a top of 0 and a bottom of -60, a 0 dB label lands at the top and a
			// -60 dB label at the bottom.
			Point[] sourcePoints = { new Point(-dbTop, 0), new Point(-dbBottom, H) };

			Peakmeter.Calc.LogScale logscale = new Peakmeter.Calc.LogScale(
				sourcePoints,
				-dbScaleFactor,
				invlogcoeff
				);
			List<double> metki = new List<double>(Lables);
			// Ascending order, for example -60 … 0, so each gap below is the lower label's row
			// minus the upper label's row.
			metki.Sort();

			List<int> deltaY = new List<int>();
			for (int i = 1; i < metki.Count; i++) {
				int d = (int)(logscale.GetY(-metki[i - 1]) - logscale.GetY(-metki[i]));
				deltaY.Add(d);
			}
			// Smallest gap first: the first gap where "-00" fits sets fs for every label. If the
			// smallest gap is too tight, the next larger one is tried. With one label fs stays
			// MaxFontSize. If no gap fits, fs ends at 0 and no text is drawn.
			deltaY.Sort();
			// A 4×4 pixel margin is taken off the width and height available to text.
			Size sz = new Size(4, 4);

			double fs = MaxFontSize;
			for (int i = 0; i < deltaY.Count; i++) {
				fs = GetMinFontSize(W-sz.Width, deltaY[i] - sz.Height);
				if (fs > 0) {
					break;
				}
			}

			// Starting at -H gives the topmost drawn label H plus its own y of room above it, so
			// it is not squeezed against the edge.
			int previousPos = (int)-H;
			// Goes from the highest dB value, at the top, downward. A label whose row falls above
			// the control (y < 0) gets neither text nor line.
			for (int i = metki.Count - 1; i >= 0; i--) {
				int y = (int)logscale.GetY(-metki[i]);
				if (y >= 0) {
					if (fs > 0) {
						double txtW = W - sz.Width;
						// Text may use only the space between this line and the previously drawn
						// line above it.
						double txtH = y - previousPos - sz.Height;
						if (txtW > 0 && txtH > 0) {
							Size szText = new Size(txtW, txtH);
							// The x position is the centre because DrawText sets centred
							// alignment.
							Point ptText = new Point(W*0.5, y);
							DrawText(drawingContext, ptText, metki[i], br, fs, szText);
						}
					}
					// Линии пишем во вторую очередь
					Point[] points = { new Point(0, y), new Point(W, y) };
					DrawPolyLines(drawingContext, points, pen);
					// Only drawn labels move previousPos, so skipped labels do not shrink the
					// space left for the next one.
					previousPos = y;
				}
			}
		}
		#endregion

		#region DrawText
		/// <summary>
		/// Подбираем размер шрифта
		/// </summary>
		/// <param name="w">Доступная ширина</param>
		/// <param name="h">Доступная высота</param>
		private double GetMinFontSize(double w, double h) {
			// Tries sizes from 40 down to 10 in 0.5 steps. Each try measures "-00" as a typical
			// label, and the first size that fits both limits is returned. A return of 0 means
			// none fit.
			if (w < 0 || h < 0) {
				return 0;
			}
			double steps = 0.5;
			for (double fs = MaxFontSize; fs >= MinFontSize; fs-= steps) {
				FormattedText ftSizeText = GetFormattedText("-00", br, fs);
				if (ftSizeText.Height <= h && ftSizeText.Width <= w) {
					return fs;
				}
			}
			return 0;
		}

		/// <summary>
		/// Рисовалка лини по точкам
		/// </summary>
		/// <param name="points">Точки</param>
		private void DrawPolyLines(DrawingContext drawingContext, Point[] points, Pen pen) {
			// A two-point polyline that is stroked only, because the fill brush passed below is
			// null.
			var pathFigure = new PathFigure {
				StartPoint = points[0]
			};

			pathFigure.Segments.Add(new PolyLineSegment(points, true));

			var pathGeometry = new PathGeometry();
			pathGeometry.Figures.Add(pathFigure);

			drawingContext.DrawGeometry(null, pen, pathGeometry);
		}

		/// <summary>
		/// Рисуем текст метки, если он помещается
		/// </summary>
		private void DrawText(DrawingContext drawingContext, Point point, double metka, Brush br, double fs, Size sz) {
			// Formatted with the current culture, so the decimal separator follows the user's
			// settings.
			string t = metka.ToString();
			// A size of 0 falls back to MinFontSize rather than producing an empty font.
			if (fs == 0) {
				fs = MinFontSize;
			}
			FormattedText ft = GetFormattedText(t, br, fs);
			ft.TextAlignment = TextAlignment.Center;
			double h = ft.Height;
			double w = ft.Width;
			// Text that does not fit the given box is skipped, while its line is still drawn by
			// the caller.
			if (sz.Width >= w && sz.Height >= h) {
			// Lifting the point by the baseline plus 4 puts the text's baseline 4 pixels above the
			// scale line.
			point.Offset(0, -ft.Baseline - 4);
			drawingContext.DrawText(ft, point);
			}
		}

		/// <summary>
		/// Created formatted text
		/// </summary>
		private FormattedText GetFormattedText(string Text, Brush br, double fs) {
			// When no FontFamily value is available, text is measured and drawn in Verdana.
			FontFamily fontFamily = GetValue(Control.FontFamilyProperty) as FontFamily;
			string sFontFamily = "Verdana";
			if (fontFamily != null) {
				sFontFamily = fontFamily.Source;
			}
			Typeface typeface = new Typeface(sFontFamily);
			return new FormattedText(
				Text, CultureInfo.CurrentCulture,
				System.Windows.FlowDirection.LeftToRight,
				typeface, fs, br);
		}
		#endregion
	}

}
