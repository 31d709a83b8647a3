/*
 * Control for a mark on the signalogram whose PART_Text label stays readable while the mark is
 * partly scrolled off the left edge of the enclosing SignalogramHostOld. The label is found when
 * the template is applied. On each measure it is shifted and narrowed to the visible part of the
 * mark, then hidden when that leaves it narrower than 30 units.
 */
namespace Controls.Signalogram
{
    using Controls.Helpers;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Effects;

    public class MarkItemControl : Control
    {
        const string PART_Text = "PART_Text";

        TextBlock Text;

        static MarkItemControl()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(MarkItemControl),
                new FrameworkPropertyMetadata(typeof(MarkItemControl)));
        }

        public MarkItemControl()
        {
            ClipToBounds = true;
            SnapsToDevicePixels = true;
            UseLayoutRounding = true;
            RenderOptions.SetEdgeMode(this, EdgeMode.Aliased);
            TextOptions.SetTextFormattingMode(this, TextFormattingMode.Display);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Text stays null when the template has no TextBlock named PART_Text, and then
            // MeasureOverride only does the base measure.
            Text = GetTemplateChild(PART_Text) as TextBlock;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            var size = base.MeasureOverride(constraint);
            if (Text != null)
            {
                var parent = this.FindVisualParent<SignalogramHostOld>();
                var trans = TransformToAncestor(parent);
                var pt = trans.Transform(new Point());
                // When the left edge is left of the host but the right edge is still inside, the
                // text is shifted right by the hidden amount and limited to the visible width;
                // e.g. pt.X = -40 and ptRight.X = 120 give a left margin of 40 and a MaxWidth of
                // 120.
                if (pt.X < 0)
                {
                    var ptRight = trans.Transform(new Point(ActualWidth, 0));
                    if (ptRight.X > 0)
                    {
                        var textSize = Text.DesiredSize;
                        var newWidth = textSize.Width;
                        newWidth = ptRight.X;
                        Text.Margin = new Thickness(-pt.X, 0, 0, 4);
                        Text.MaxWidth = newWidth;
                        Text.Measure(new Size(newWidth, textSize.Height));
                    }
                }
                var ts0 = Text.DesiredSize;
                // A label narrower than 30 units is hidden but keeps its space; width 0 changes
                // nothing, and 30 or wider shows it again.
                if (ts0.Width > 0 && ts0.Width < 30)
                {
                    Text.Visibility = Visibility.Hidden;
                    Text.Measure(ts0);
                }
                else if (ts0.Width >= 30)
                {
                    Text.Visibility = Visibility.Visible;
                }
            }
            return size;
        }
    }
}
