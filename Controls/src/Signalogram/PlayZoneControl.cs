/*
 * Draws up to three shaded bands across a horizontal time axis: played, current and next playback
 * zones. TimeWidth decides which times fall on the left and right edges, and ZonePos gives the
 * zone ends. Both properties, like the brushes, are AffectsRender, so any change redraws the
 * control. OnRender uses Time2Pixels to place each boundary.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using TORBEVIA.Diagnostics;
using Controls.Signalogram.Models;
using System.Collections;

namespace Controls.Signalogram
{
	/// <summary>
	/// Линия зоны воспроизведения, +- 1 секунда.
	/// </summary>
	public class PlayZoneControl : FrameworkElement
	{
		#region Dependency properties
		public static readonly DependencyProperty AfterPlayBrushProperty =
			DependencyProperty.Register("AfterPlayBrush", typeof(Brush), typeof(PlayZoneControl),
				new FrameworkPropertyMetadata(new SolidColorBrush( Color.FromArgb(154,57,57,57)), FrameworkPropertyMetadataOptions.AffectsRender));
		public static readonly DependencyProperty CurrentPlayBrushProperty =
			DependencyProperty.Register("CurrentPlayBrush", typeof(Brush), typeof(PlayZoneControl),
				new FrameworkPropertyMetadata(new SolidColorBrush( Color.FromArgb(51,0, 255, 0)), FrameworkPropertyMetadataOptions.AffectsRender));
		public static readonly DependencyProperty NextPlayBrushProperty =
			DependencyProperty.Register("NextPlayBrush", typeof(Brush), typeof(PlayZoneControl),
				new FrameworkPropertyMetadata(new SolidColorBrush( Color.FromArgb(51,255, 255, 0)), FrameworkPropertyMetadataOptions.AffectsRender));

		public static readonly DependencyProperty ZonePosProperty =
			DependencyProperty.Register("ZonePos", typeof(IList<TimeSpan>), typeof(PlayZoneControl),
				new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

		public static readonly DependencyProperty TimeWidthProperty =
			DependencyProperty.Register("TimeWidth", typeof(TimeWidth), typeof(PlayZoneControl),
				new FrameworkPropertyMetadata(TimeWidth.Zero, FrameworkPropertyMetadataOptions.AffectsRender));


		/// <summary>
		/// Lets a theme style be looked up by this control's type.
		/// </summary>
		static PlayZoneControl()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(PlayZoneControl), new FrameworkPropertyMetadata(typeof(PlayZoneControl)));
		}
		#endregion

		private List<Zone> Zones = new List<Zone>();


		/// <summary>
		/// Mouse input passes through to elements below, bands are clipped to the control, and
		/// aliased edges fall on whole pixels.
		/// </summary>
		public PlayZoneControl()
		{
			IsHitTestVisible = false;
			ClipToBounds = true;
			RenderOptions.SetEdgeMode(this, EdgeMode.Aliased);
		}

		#region Properties
		public Brush AfterPlayBrush
		{
			get { return (Brush)GetValue(AfterPlayBrushProperty); }
			set { SetValue(AfterPlayBrushProperty, value); }
		}

		public Brush CurrentPlayBrush
		{
			get { return (Brush)GetValue(CurrentPlayBrushProperty); }
			set { SetValue(CurrentPlayBrushProperty, value); }
		}

		public Brush NextPlayBrush
		{
			get { return (Brush)GetValue(NextPlayBrushProperty); }
			set { SetValue(NextPlayBrushProperty, value); }
		}

		public IList<TimeSpan> ZonePos
		{
			get { return (IList<TimeSpan>)GetValue(ZonePosProperty); }
			set { SetValue(ZonePosProperty, value); }
		}

		public TimeWidth TimeWidth
		{
			get { return (TimeWidth)GetValue(TimeWidthProperty); }
			set { SetValue(TimeWidthProperty, value); }
		}

		#endregion

		#region Update TimeWidth props
		private TimeSpan T0
		{
			get { return TimeWidth.T0; }
		}
		private TimeSpan Tk
		{
			get { return TimeWidth.Tk; }
		}
		#endregion

		#region Transform Coordinates methods
		/// <summary>
		/// T0 maps to 0 and Tk to ActualWidth; a zero-length range is treated as one second to
		/// avoid dividing by zero. Example: T0 10 s, Tk 20 s and width 500 give 50 px per second,
		/// so 12 s maps to 100.
		/// </summary>
		public double Time2Pixels(TimeSpan ts)
		{
			var tw = (Tk.TotalSeconds - T0.TotalSeconds);
			if (tw == 0)
			{
				tw = 1.0;
			}

			var xStep = ActualWidth / tw;
			return ((ts.TotalSeconds - T0.TotalSeconds) * xStep);
		}
		#endregion

		#region Rendering

		// разметка зоны
		private IList<Brush> ZoneDefine;

		/// <summary>
		/// ZonePos is read as three boundaries: end of played, end of current, end of next. Each
		/// rectangle spans from the previous clamped boundary to its own; a list shorter than
		/// three draws only the zones it has.
		/// </summary>
		protected override void OnRender(DrawingContext drawingContext)
		{
			base.OnRender(drawingContext);

			double w = ActualWidth;
			double h = ActualHeight;

			var zones = ZonePos;
			if (zones == null || zones.Count == 0)
			{
				return;
			}

			// The brushes are read again on every render, so the current property values are used.
			ZoneDefine = new []{AfterPlayBrush, CurrentPlayBrush, NextPlayBrush};
			int count = Math.Min(ZoneDefine.Count, zones.Count);

			Rect[] rcs = new Rect[count];
			var defines = ZoneDefine;
			int left = 0;
			for (int i = 0; i < count; i++)
			{
				TimeSpan ts = zones[i];
				// Truncated to int and clamped to [0, width]. Example: width 300, range 0..10 s
				// and zones 2, 4, 5 s give bands 0..60, 60..120 and 120..150.
				int pos = (int) Time2Pixels(ts);
				if (pos < 0)
				{
					pos = 0;
				}
				if (pos > (int) w)
				{
					pos = (int) w;
				}

				int width = pos - left;
				// A boundary earlier than the previous one yields an empty band, and the next band
				// then starts from that earlier pixel.
				if (width < 0)
				{
					width = 0;
				}
				rcs[i] = new Rect(left, 0, width, h);
				left = pos;
			}

			// Drawn from last to first, so earlier zones paint over later ones where they overlap.
			for (int i = count-1; i >=0; i--)
			{
				var brush = defines[i];
				drawingContext.DrawRectangle(brush, null, rcs[i]);
			}
		}
		#endregion
	}

	/// <summary>
	/// Описывает зону с анимацией предпросмотра
	/// </summary>
	class Zone
	{
		public AnimationClock Clock;
		public RectAnimation Animation;

		/// <summary>
		/// Pairs a rectangle animation with the clock that drives it, so the clock can later be
		/// stopped and removed.
		/// </summary>
		public Zone( RectAnimation animation, AnimationClock clock )
		{
			Animation = animation;
			Clock = clock;
		}
	}
}
