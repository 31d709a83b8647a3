/*
 * Paints the Background brush only in two vertical strips at the left and right edges. Each strip
 * is faded by a horizontal opacity gradient, so the brush is opaque at the outer edge and
 * transparent toward the middle. OnRender derives the strip width from FaderWidth, clamped to half
 * the actual width, and passes each strip with its shared static mask to DrawFaderRect. The middle
 * of the element is left unpainted.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Controls
{
    public class Fader : FrameworkElement
    {
        #region DependencyProperyu

        /// <summary>
        /// Ширина заэфекченного участка
        /// </summary>
        public static readonly DependencyProperty FaderWidthProperty = DependencyProperty.Register(
            "FaderWidth", typeof(uint), typeof(Fader), new FrameworkPropertyMetadata((uint)10));

        public uint FaderWidth
        {
            get { return (uint)GetValue(FaderWidthProperty); }
            set { SetValue(FaderWidthProperty, value); }
        }

        #endregion

        #region ctor

        static Fader()
        {
            // Registers Fader as an owner of Control.BackgroundProperty, so the Background wrapper
            // below can store a brush on this element.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(Fader), new FrameworkPropertyMetadata(typeof(Fader)));
            Control.BackgroundProperty.AddOwner(typeof(Fader));
        }

        public Fader()
        {
            ClipToBounds = true;
        }

        #endregion

        #region public

        /// <summary>
        /// Задний фон
        /// </summary>
        public Brush Background
        {
            get { return (Brush)GetValue(Control.BackgroundProperty); }
            set { SetValue(Control.BackgroundProperty, value); }
        }
        #endregion

        #region OnRender

        protected override void OnRender(DrawingContext drawingContext)
        {

            var width = ActualWidth;
            var height = ActualHeight;

            var fw = (double)FaderWidth;

            // Clamps fw so the strips meet but never overlap: with ActualWidth 15 and FaderWidth
            // 10, 7.5 - 10 < 0, so fw becomes 7.5 and the strips cover 0–7.5 and 7.5–15.
            if (width / 2 - fw < 0)
            {
                fw = width / 2;
            }

            var rcLeft = new System.Windows.Rect(0, 0, fw, height);
            var rcRight = new System.Windows.Rect(width - fw, 0, fw, height);

            DrawFaderRect(drawingContext, Background, LeftMask, rcLeft);
            DrawFaderRect(drawingContext, Background, RighrMask, rcRight);
        }

        private void DrawFaderRect(DrawingContext drawingContext, Brush back, Brush opacityMask, System.Windows.Rect rc)
        {
            var gLeft = new RectangleGeometry(rc);
            gLeft.Freeze();

            var groupOfDrawingsLeft = new DrawingGroup();

            // A null pen draws the strip with fill only and no outline.
            var backRect = new GeometryDrawing(back,
                                               null,
                                               gLeft);

            groupOfDrawingsLeft.Children.Add(backRect);

            // The mask maps relative to the group's bounds, which are the strip itself, so the
            // gradient spans exactly that strip and not the whole element.
            groupOfDrawingsLeft.OpacityMask = opacityMask;

            // отображаем его на форме
            drawingContext.DrawDrawing(groupOfDrawingsLeft);
        }
        #endregion

        #region Gradients

        /// <summary>
        /// Angle 0 runs the gradient left to right: the left mask goes from opaque at the outer
        /// edge to transparent inward, and RighrMask is its mirror.
        /// </summary>
        private static readonly LinearGradientBrush LeftMask = new LinearGradientBrush(System.Windows.Media.Colors.Black, System.Windows.Media.Colors.Transparent, 0.0);
        private static readonly LinearGradientBrush RighrMask = new LinearGradientBrush(System.Windows.Media.Colors.Transparent, System.Windows.Media.Colors.Black, 0.0);
        #endregion
    }
}
