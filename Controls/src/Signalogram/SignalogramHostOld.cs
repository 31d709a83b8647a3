/*
 * Lays out one child control per item of a bound sequence of time-stamped models along a
 * horizontal time axis. Setting Source clears the children and, once the control is loaded,
 * rebuilds them sorted by start time; Loaded does the same build for a Source set earlier.
 * TimeWidth and size changes recompute ScaleX, the pixels per second that measure and arrange both
 * use. Measure walks the items from last to first so each item's width stops where the next later
 * item starts, and arrange places every visible item at its start pixel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Controls.Signalogram.Models;

namespace Controls.Signalogram
{
    public class SignalogramHostOld : Control
    {
        /// <summary>
        /// Holds the item controls with this control as their visual parent; VisualChildrenCount
        /// and GetVisualChild expose them to WPF so they join the visual tree.
        /// </summary>
        private VisualCollection visualChildren;

        public static readonly DependencyProperty SourceProperty;

        public IEnumerable<IBaseItemModel> Source
        {
            get { return (IEnumerable<IBaseItemModel>)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        static SignalogramHostOld()
        {
            SourceProperty =
                DependencyProperty.Register("Source", typeof(IEnumerable<IBaseItemModel>), typeof(SignalogramHostOld),
                    new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None,
                        OnSourceChanged));

            TimeWidthProperty =
                DependencyProperty.Register("TimeWidth", typeof(TimeWidth), typeof(SignalogramHostOld),
                    new FrameworkPropertyMetadata(default(TimeWidth),
                        FrameworkPropertyMetadataOptions.None,
                        OnTimeWidthChanged));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(SignalogramHostOld),
                new FrameworkPropertyMetadata(typeof(SignalogramHostOld)));
        }

        private static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as SignalogramHostOld;
            ctrl?.OnSourceChanged(e.OldValue as IEnumerable<IBaseItemModel>, e.NewValue as IEnumerable<IBaseItemModel>);
        }

        /// <summary>
        /// T0 and Tk read the cached _TimeWidth, which only changes in OnTimeWidthChanged; until
        /// that runs they come from the field's default value.
        /// </summary>
        protected TimeSpan T0 => _TimeWidth.T0;
        protected TimeSpan Tk => _TimeWidth.Tk;

        private TimeWidth _TimeWidth;

        public TimeWidth TimeWidth
        {
            get { return (TimeWidth)GetValue(TimeWidthProperty); }
            set { SetValue(TimeWidthProperty, value); }
        }

        public static readonly DependencyProperty TimeWidthProperty;
        private static void OnTimeWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as SignalogramHostOld;
            ctrl?.OnTimeWidthChanged();
        }

        private void OnTimeWidthChanged()
        {
            // Caches the new value before UpdateScale so that T0, Tk and the new scale agree.
            _TimeWidth = this.TimeWidth;
            UpdateScale();
            InvalidateMeasure();
        }

        private void CreateChildren()
        {
            if (Source == null) return;
            var list = Source.ToList();
            // Orders by start ascending; for equal starts the item with the later end comes first,
            // so an open-ended item with a zero Tk sorts after items with a positive end.
            list.Sort((x, y) =>
            {
                int res = x.T0.CompareTo(y.T0);
                if (res == 0)
                    res = y.Tk.CompareTo(x.Tk);
                return res;
            });

            foreach (var model in list)
            {
                AddChild(model);
            }
            InvalidateMeasure();
        }
        private void AddChild(object model)
        {
            var item = new EditItemControl
            {
                DataContext = model,
            };

            visualChildren.Add(item);
        }
        private void Clear()
        {
            // Detaches each child from its model before the children are removed.
            foreach (var visual in visualChildren)
            {
                if (visual is FrameworkElement fe)
                    fe.DataContext = null;
            }
            visualChildren.Clear();
        }
        private void OnSourceChanged(IEnumerable<IBaseItemModel> old, IEnumerable<IBaseItemModel> source)
        {
            Clear();

            if (source == null) return;

            // Before Loaded, building is deferred, because OnLoaded calls CreateChildren itself.
            if (IsLoaded)
            {
                CreateChildren();
            }
        }

        public SignalogramHostOld()
        {
            visualChildren = new VisualCollection(this);
            Loaded += OnLoaded;
            SizeChanged += OnSizeChanged;

            ClipToBounds = true;
            SnapsToDevicePixels = true;
            UseLayoutRounding = true;

            RenderOptions.SetEdgeMode(this, EdgeMode.Aliased);
            TextOptions.SetTextFormattingMode(this, TextFormattingMode.Display);
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateScale();
            InvalidateMeasure();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            UpdateScale();
            CreateChildren();
            InvalidateVisual();
        }

        protected override int VisualChildrenCount => visualChildren.Count;

        protected override Visual GetVisualChild(int index)
        {
            return visualChildren[index];
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            // An unbounded width falls back to ActualWidth, which is also the width ScaleX was
            // computed from.
            double availWidth = double.IsInfinity(availableSize.Width) ? ActualWidth : availableSize.Width;
            double maxHeight = 0;
            // prevXpos is the right limit for the next item processed; it starts at the last pixel
            // column and then moves to each item's start, so items are clipped where the next
            // later one begins. Example at 5 px/s and width 500: B at 40–60 s gets 200–300 (100
            // px), then an open-ended A at 10 s gets 50 up to 200 (150 px).
            int prevXpos = (int)availWidth - 1;
            foreach (FrameworkElement visual in visualChildren.OfType<FrameworkElement>().Reverse())
            {
                if (visual.DataContext is IBaseItemModel model)
                {
                    // Skips items that start after the window or end before it; a zero Tk marks an
                    // open-ended item that never counts as ended.
                    if (model.T0 > Tk || (model.Tk < T0 && model.Tk != TimeSpan.Zero))
                    {
                        continue;
                    }

                    int x0 = (int)Time2Pixels(model.T0);
                    int x1 = prevXpos;
                    // An open-ended item keeps x1 at prevXpos, filling up to the next item or the
                    // right edge.
                    if (model.Tk != TimeSpan.Zero) x1 = (int)Time2Pixels(model.Tk);
                    if (x1 > prevXpos) x1 = prevXpos;
                    // x1 is clamped into x0..prevXpos, so an item overlapped by a later one gets
                    // zero width instead of a negative one.
                    if (x1 < x0) x1 = x0;
                    int dx = x1 - x0;
                    if (dx < 0) dx = 0;
                    var childConstraint = new Size(dx, availableSize.Height);
                    visual.Measure(childConstraint);
                    maxHeight = Math.Max(maxHeight, visual.DesiredSize.Height);
                    prevXpos = x0;
                }
                else
                {
                    // Children without an item model are offered the full available size.
                    visual.Measure(availableSize);
                    maxHeight = Math.Max(maxHeight, visual.DesiredSize.Height);
                }
            }
            // Takes all space offered; an unbounded width falls back to the current width and an
            // unbounded height to the tallest child.
            return new Size(availWidth,
                double.IsInfinity(availableSize.Height) ? maxHeight : availableSize.Height);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // yPos never changes, so all items share one row at the top.
            double yPos = 0;
            foreach (FrameworkElement visual in visualChildren)
            {
                if (visual.DataContext is IBaseItemModel model)
                {
                    // Hidden items get an empty rect so they draw nothing; the test matches the
                    // one in MeasureOverride.
                    if (model.T0 > Tk || (model.Tk < T0 && model.Tk != TimeSpan.Zero))
                    {
                        visual.Arrange(new Rect());
                        continue;
                    }

                    int x0 = (int)Time2Pixels(model.T0);
                    // The width comes from DesiredSize, which measure capped at the gap before the
                    // next item.
                    visual.Arrange(new Rect(new Point(x0, yPos), visual.DesiredSize));
                }
                else
                    visual.Arrange(new Rect(finalSize));
            }
            return finalSize;
        }

        private void UpdateScale()
        {
            double width;
            width = Tk.TotalSeconds - T0.TotalSeconds;
            // A zero-length window uses 1 second to avoid division by zero. Example: ActualWidth
            // 600 over a 120 s window gives 5 px per second.
            if (width == 0) width = 1;
            ScaleX = this.ActualWidth / width;
        }

        private double ScaleX;
        private double Time2Pixels(TimeSpan ts)
        {
            // TimeSpan.Zero maps to pixel 0 whatever T0 is, so a model starting at zero sits at
            // the left edge even when the window starts later.
            if (ts == TimeSpan.Zero) return 0;
            return (ts.TotalSeconds - T0.TotalSeconds) * ScaleX;
        }


    }
}
