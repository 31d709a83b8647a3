namespace Controls.Signalogram
{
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
        /// Every child is measured against the full available size, and that whole size is claimed.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            int count = VisualChildrenCount;
            for (int i = 0; i < count; i++)
            {
                var fe = GetVisualChild(i) as FrameworkElement;
                if (fe != null)
                {
                    fe.Measure(availableSize);
                }
            }
            // An infinite available size returns infinity, which layout does not accept.
            return availableSize;
        }
    }
}
