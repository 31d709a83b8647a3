/*
 * Draws one thin animated cursor bar over a time axis. TimeWidth gives the visible time window,
 * and Time2Pixels maps times linearly onto the control's width. On each render the first two
 * CursorPos entries are turned into pixel positions, and a one-pixel-wide rectangle animates from
 * the first position to the second over the time between them. The previous animation clock is
 * stopped and removed before each render, so only one cursor animation runs at a time. The control
 * takes no mouse input and clips its drawing to its bounds.
 */
namespace Controls.Signalogram
{
    using Controls.Signalogram.Models;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;

    public class CursorPositionControl : Control
    {
        public static readonly DependencyProperty TimeWidthProperty;
        public static readonly DependencyProperty CursorPosProperty;
        public static readonly DependencyProperty CursorBrushProperty;
        private AnimationClock _CursorClock;

        static CursorPositionControl()
        {
            // All three properties use AffectsRender, so assigning a new value redraws and
            // restarts the animation; changing the items of the existing CursorPos list does not.
            TimeWidthProperty = DependencyProperty.Register("TimeWidth", typeof(TimeWidth), typeof(CursorPositionControl),
                new FrameworkPropertyMetadata(TimeWidth.Default, FrameworkPropertyMetadataOptions.AffectsRender));

            CursorPosProperty = DependencyProperty.Register("CursorPos", typeof(IList<TimeSpan>), typeof(CursorPositionControl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

            CursorBrushProperty = DependencyProperty.Register("CursorBrush", typeof(Brush), typeof(CursorPositionControl),
                new FrameworkPropertyMetadata(new SolidColorBrush(Colors.Black), FrameworkPropertyMetadataOptions.AffectsRender));

            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(CursorPositionControl),
                new FrameworkPropertyMetadata(typeof(CursorPositionControl)));
            
        }

        public CursorPositionControl()
        {
            IsHitTestVisible = false;
            ClipToBounds = true;
            RenderOptions.SetEdgeMode(this, EdgeMode.Aliased);
        }

        protected TimeSpan T0 { get { return TimeWidth.T0; } }
        protected TimeSpan Tk { get { return TimeWidth.Tk; } }

        /// <summary>
        /// Linear map from time to x: with T0 = 0 s, Tk = 10 s and ActualWidth 500, one second is
        /// 50 pixels, so 4 s maps to 200; times before T0 give negative values.
        /// </summary>
        double Time2Pixels(TimeSpan ts)
        {
            double LenTime, LenPixel;
            var Endtime = Tk;
            LenTime = Endtime.TotalSeconds - T0.TotalSeconds;
            // An empty time window is treated as one second long so the division stays finite.
            if (LenTime == 0)
            {
                LenTime = 1;
            }
            LenPixel = this.ActualWidth / LenTime;
            return (ts.TotalSeconds - T0.TotalSeconds) * LenPixel;
        }

        public TimeWidth TimeWidth
        {
            get { return (TimeWidth)GetValue(TimeWidthProperty); }
            set { SetValue(TimeWidthProperty, value); }
        }

        public IList<TimeSpan> CursorPos
        {
            get { return (IList<TimeSpan>)GetValue(CursorPosProperty); }
            set { SetValue(CursorPosProperty, value); }
        }

        public Brush CursorBrush
        {
            get { return (Brush)GetValue(CursorBrushProperty); }
            set { SetValue(CursorBrushProperty, value); }
        }

        void Clear()
        {
            if (_CursorClock != null)
            {
                _CursorClock.Controller.Stop();
                _CursorClock.Controller.Remove();
            }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            var _ActualWidth = ActualWidth;
            var _ActualHeight = ActualHeight;
            var cursorPos = CursorPos;
            // The old clock is cleared even when nothing new is drawn, so a cursor disappears once
            // CursorPos drops below two entries.
            Clear();
            if (cursorPos == null || cursorPos.Count < 2) return;
            var _Cursors = new Rect[CursorPos.Count];
            int iLastPixel = 0;
            for (int i = 0; i < CursorPos.Count; i++)
            {
                var tt = cursorPos[i];
                // Each rectangle runs from the previous clamped pixel to this one. With the
                // numbers above and CursorPos {2 s, 4 s}, the first rectangle covers x 0..100 and
                // the second covers x 100..200; a time earlier than its predecessor gives width 0.
                int Pos = (int)Time2Pixels(tt);
                if (Pos < 0) Pos = 0;
                if (Pos > _ActualWidth) Pos = (int)_ActualWidth;
                int iLen = Pos - iLastPixel;
                if (iLen<0) iLen = 0;
                _Cursors[i] = new Rect(iLastPixel, 0, iLen, _ActualHeight);
                iLastPixel = Pos;
            }
            // Indexes 0 and 1 are read below, so CursorPos needs at least two entries; with fewer,
            // nothing is drawn.
            _Cursors[1].Union(_Cursors[0]);
            var d1 = cursorPos[1] - cursorPos[0];
            var r1Size = new Size(1, _ActualHeight);
            // The bar starts at the right edge of the first rectangle (x 100 in the example) and
            // moves to the right edge of the second (x 200) over the time between the two entries,
            // here 2 s.
            var r1 = new Rect(_Cursors[0].TopRight, r1Size);
            var r2 = new Rect(_Cursors[1].TopRight, r1Size);
            var CursorAnimation = new RectAnimation(r1, r2, new Duration(d1));
            var CursorClock = CursorAnimation.CreateClock();
            _CursorClock = CursorClock;
            // Passing the clock to DrawRectangle animates the rectangle without further OnRender
            // calls; the clock is kept so the next render can stop it.
            drawingContext.DrawRectangle(CursorBrush, null, r1, CursorClock);
        }
    }

}
