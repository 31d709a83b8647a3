/*
 * Draws the played, current and next playback bands and animates the current one. The played band
 * grows across the current band while a one-pixel cursor moves with it, both over the current
 * zone's duration. TimePos gives the zone ends and TimeWidth the time range shown; a TimePos
 * change triggers InvalidateVisual through its callback. Each OnRender first stops and drops the
 * previous clocks, so only the newest animations run. Changed compares the state saved by the last
 * render with the current state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
	public class PlayZoneOldControl : FrameworkElement
	{
		#region Dependency properties
		public static readonly DependencyProperty AfterPlayBrushProperty =
			DependencyProperty.Register("AfterPlayBrush", typeof(Brush), typeof(PlayZoneOldControl),
				new FrameworkPropertyMetadata(new SolidColorBrush( Color.FromArgb(154,57,57,57)), FrameworkPropertyMetadataOptions.AffectsRender));
		public static readonly DependencyProperty CurrentPlayBrushProperty =
			DependencyProperty.Register("CurrentPlayBrush", typeof(Brush), typeof(PlayZoneOldControl),
				new FrameworkPropertyMetadata(new SolidColorBrush( Color.FromArgb(51,0, 255, 0)), FrameworkPropertyMetadataOptions.AffectsRender));
		public static readonly DependencyProperty NextPlayBrushProperty =
			DependencyProperty.Register("NextPlayBrush", typeof(Brush), typeof(PlayZoneOldControl),
				new FrameworkPropertyMetadata(new SolidColorBrush( Color.FromArgb(51,255, 255, 0)), FrameworkPropertyMetadataOptions.AffectsRender));
		public static readonly DependencyProperty CursorBrushProperty =
			DependencyProperty.Register("CursorBrush", typeof(Brush), typeof(PlayZoneOldControl),
				new FrameworkPropertyMetadata(new SolidColorBrush( Colors.Black), FrameworkPropertyMetadataOptions.AffectsRender));

		/// <summary>
		/// Not AffectsRender; OnTimePosChanged invalidates the visual instead.
		/// </summary>
		public static readonly DependencyProperty TimePosProperty =
			DependencyProperty.Register("TimePos", typeof(IList<TimeSpan>), typeof(PlayZoneOldControl),
				new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None, OnTimePosChanged));

		public static readonly DependencyProperty TimeWidthProperty =
			DependencyProperty.Register("TimeWidth", typeof(TimeWidth), typeof(PlayZoneOldControl),
				new FrameworkPropertyMetadata(TimeWidth.Zero, FrameworkPropertyMetadataOptions.AffectsRender));


		static PlayZoneOldControl()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(PlayZoneOldControl), new FrameworkPropertyMetadata(typeof(PlayZoneOldControl)));
		}
		#endregion

		private List<Zone> Zones = new List<Zone>();


		public PlayZoneOldControl()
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

		public Brush CursorBrush
		{
			get { return (Brush)GetValue(CursorBrushProperty); }
			set { SetValue(CursorBrushProperty, value); }
		}


		public IList<TimeSpan> TimePos
		{
			get { return (IList<TimeSpan>)GetValue(TimePosProperty); }
			set { SetValue(TimePosProperty, value); }
		}

		public TimeWidth TimeWidth
		{
			get { return (TimeWidth)GetValue(TimeWidthProperty); }
			set { SetValue(TimeWidthProperty, value); }
		}

		#endregion

		#region Event Handlers
		private static void OnTimePosChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var obj = d as PlayZoneOldControl;
			if (obj != null)
			{
				obj.OnTimePosChanged();
			}
		}
		private void OnTimePosChanged()
		{
			InvalidateVisual();
		}

		#endregion

		#region Update TimeWidth props
		/// <summary>
		/// Stops each clock and removes it from its controller so no earlier animation keeps
		/// running, then forgets all zones.
		/// </summary>
		private void ClearZonez()
		{
			foreach (Zone z in Zones)
			{
				if (z.Clock != null)
				{
					z.Clock.Controller.Stop();
					z.Clock.Controller.Remove();
				}
			}
			Zones.Clear();
		}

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
		/// T0 maps to 0 and Tk to ActualWidth, with a zero-length range taken as one second.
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
		// обновить анимацию c
		private TimeSpan LastTimePos;
		// состояние перерисовки
		private double LastWidth, LastHeight;

		/// <summary>
		/// Returns false only when all of these hold: size and T0 match the last render, TimePos
		/// has at least two entries, exactly three zones are held, and the first clock has less
		/// left to run than the current zone's length plus 100 ms.
		/// </summary>
		private bool Changed()
		{
			if (LastWidth != ActualWidth)
			{
				return true;
			}
			if (LastHeight != ActualHeight)
			{
				return true;
			}
			var zones = TimePos;
			if (zones == null || zones.Count < 2)
			{
				return true;
			}
			if (LastTimePos != T0)
			{
				return true;
			}
			if (Zones.Count() == 3)
			{
				var time = Zones[0].Clock.CurrentTime;
				var timeline = Zones[0].Clock.Timeline;
				if (timeline != null && time.HasValue)
				{
					TimeSpan dt = timeline.Duration.TimeSpan - time.GetValueOrDefault();
					TimeSpan wd = zones[1] - zones[0];
					if (dt < wd + TimeSpan.FromMilliseconds(100))
					{
						return false;
					}
				}
			}
			return true;
		}

		protected override void OnRender(DrawingContext drawingContext)
		{
			base.OnRender(drawingContext);

			double w = ActualWidth;
			double h = ActualHeight;

			var zones = TimePos;
			// Clearing comes before the early return, so a missing or short TimePos also stops
			// running animations.
			ClearZonez();
			if (zones == null || zones.Count < 3)
			{
				return;
			}


			// Saved so Changed can compare against them.
			LastTimePos = T0;
			LastWidth = ActualWidth;
			LastHeight = ActualHeight;

			ZoneDefine = new []{AfterPlayBrush, CurrentPlayBrush, NextPlayBrush};
			int count = ZoneDefine.Count;

			Rect[] rcs = new Rect[count];
			var defines = ZoneDefine;
			int left = 0;
			for (int i = 0; i < count; i++)
			{
				TimeSpan ts = zones[i];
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
				if (width < 0)
				{
					width = 0;
				}
				rcs[i] = new Rect(left, 0, width, h);
				left = pos;
			}
			// Rect is a struct and Union changes this array element in place, so the current band
			// now also covers the played band.
			rcs[1].Union(rcs[0]);

			// Index 0 is skipped here; the played band is drawn animated below, on top of the
			// other two.
			for (int i = count-1; i >0; i--)
			{
				var brush = defines[i];
				drawingContext.DrawRectangle(brush, null, rcs[i]);
			}

			// рисуем предпросмотр для текущей зоны
			TimeSpan dt = (zones[1]-zones[0]);
			// The played band grows from its own rectangle to the span of played plus current.
			// Example: width 300, range 0..10 s and zones 2, 4, 5 s make played grow from 0..60 to
			// 0..120 over 2 s, while the cursor moves from 60 to 120.
			var rc1 = rcs[0];
			var rc2 = new Rect(rcs[0].TopLeft, rcs[1].BottomRight);

			var ani = new RectAnimation (rc1, rc2, dt);
			var clock = ani.CreateClock ();

			Zones.Add(new Zone(ani, clock));

			drawingContext.DrawRectangle(defines[0], null, rc1, clock);

			// запускаем курсор
			if (dt.Ticks > 0)
			{
				// The full-height cursor is animated only for a positive duration. It runs from
				// the right edge of the played band to the right edge of the current band.
				Size sz = new Size (1, h);
				rc1 = new Rect (rcs [0].TopRight, sz);
				rc2 = new Rect (rcs [1].TopRight, sz);

				ani = new RectAnimation (rc1, rc2, dt);
				clock = ani.CreateClock ();

				Zones.Add (new Zone (ani, clock));
				drawingContext.DrawRectangle (CursorBrush, null, rc1, clock);
			}
		}
		#endregion
	}
}
