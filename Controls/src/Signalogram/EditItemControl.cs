namespace Controls.Signalogram
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media.Effects;

    public class EditItemControl : Thumb
    {
        static EditItemControl()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(EditItemControl),
                new FrameworkPropertyMetadata(typeof(EditItemControl)));
        }

        public EditItemControl()
        {
            SnapsToDevicePixels = true;
            UseLayoutRounding = true;
        }

        /// <summary>
        /// Every child is measured against the full available size, and that whole size is claimed where it is finite.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            var desired = new Size();
            int count = VisualChildrenCount;
            for (int i = 0; i < count; i++)
            {
                var fe = GetVisualChild(i) as FrameworkElement;
                if (fe != null)
                {
                    fe.Measure(availableSize);
                    desired.Width = Math.Max(desired.Width, fe.DesiredSize.Width);
                    desired.Height = Math.Max(desired.Height, fe.DesiredSize.Height);
                }
            }
            // An infinite available size claims the largest child size in that direction instead.
            return new Size(
                double.IsInfinity(availableSize.Width) ? desired.Width : availableSize.Width,
                double.IsInfinity(availableSize.Height) ? desired.Height : availableSize.Height);
        }
    }
}
