/*
 * Lays out one child control per item model along a horizontal time axis whose visible window, T0
 * to Tk, comes from TimeWidth. Setting Source clears the children and, once the control is loaded,
 * rebuilds them in start-time order. UpdateScale turns the window and the current width into
 * pixels per second, and measure and arrange use that scale to map each item's start and end to x
 * positions. Models that are ISignalogramItemModel, or not IBaseItemModel at all, get the full
 * area instead. Dragging a Thumb child shifts both of its model's times by the dragged distance
 * divided by the scale, but only while IsDrag is true.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Collections;
using System.Collections.Generic;

using Controls.Signalogram.Models;
namespace Controls.Signalogram
{
    public class SignalogramHost : Control
    {
        /// <summary>
        /// Children owned by this control and exposed through VisualChildrenCount and
        /// GetVisualChild; the collection is created with this control as parent, so adding a child
        /// attaches it to the visual tree.
        /// </summary>
        private VisualCollection visualChildren;
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(IEnumerable<IBaseItemModel>), typeof(SignalogramHost), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None, OnSourceChanged));
        public static readonly DependencyProperty IsDragProperty = DependencyProperty.Register("IsDrag", typeof(bool), typeof(SignalogramHost), new FrameworkPropertyMetadata(false));
        /// <summary>
        /// Copy of TimeWidth that T0 and Tk read from; it is refreshed only in OnTimeWidthChanged.
        /// </summary>
        private TimeWidth _TimeWidth;
        public static readonly DependencyProperty TimeWidthProperty = DependencyProperty.Register(nameof(SignalogramHost.TimeWidth), typeof(TimeWidth), typeof(SignalogramHost), new FrameworkPropertyMetadata(default(TimeWidth), FrameworkPropertyMetadataOptions.None, OnTimeWidthChanged));

        static SignalogramHost()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SignalogramHost), new FrameworkPropertyMetadata(typeof(SignalogramHost)));
        }

        public IEnumerable<IBaseItemModel> Source
        {
            get { return (IEnumerable<IBaseItemModel>)GetValue(SignalogramHost.SourceProperty); }
            set { SetValue(SignalogramHost.SourceProperty, value); }
        }

        static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = d as SignalogramHost ;
            if (item != null)
            { item.OnSourceChanged(e.OldValue as IEnumerable<IBaseItemModel>, e.NewValue as IEnumerable<IBaseItemModel>); }
        }
        public bool IsDrag
        {
            get { return (bool)GetValue(SignalogramHost.IsDragProperty); }
            set { SetValue(SignalogramHost.IsDragProperty, value); }
        }

        protected TimeSpan T0 => _TimeWidth.T0;
        protected TimeSpan Tk => _TimeWidth.Tk;


        public TimeWidth TimeWidth
        {
            get { return (TimeWidth)GetValue(TimeWidthProperty); }
            set { SetValue(SignalogramHost.TimeWidthProperty, value); }
        }

        static void OnTimeWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = d as SignalogramHost;
            if (item != null) { item.OnTimeWidthChanged(); }
        }

        /// <summary>
        /// The copy must be taken before UpdateScale, because UpdateScale reads the window through
        /// T0 and Tk, which read this field.
        /// </summary>
        private void OnTimeWidthChanged()
        {
            _TimeWidth = TimeWidth;
            UpdateScale();
            InvalidateMeasure();
        }

        /// <summary>
        /// A null Source adds nothing. Children are added in sorted order, so later items come
        /// later in the visual collection and are drawn above earlier ones.
        /// </summary>
        private void CreateChildren()
        {
            if (Source == null)
            { return; }
            var ls=Source.ToList();
            // Sorts by start time and, on equal starts, by end time descending. For example,
            // (1s–5s), (0s–2s) and (1s–3s) become 0s–2s, then 1s–5s, then 1s–3s.
            ls.Sort((x, y) =>
            {
                int cmp = x.T0.CompareTo(y.T0);
                if (cmp == 0)
                { cmp = y.Tk.CompareTo(x.Tk); }
                return cmp;
            });
            foreach (var item in ls)
            {
                AddChild(item);
            }
            InvalidateMeasure();
        }

        /// <summary>
        /// The model becomes the control's DataContext, which measure, arrange and the drag
        /// handlers read back. Drag handlers are attached only when the created control is a Thumb,
        /// and Clear detaches them.
        /// </summary>
        private void AddChild(object model)
        {
            var ctl = new EditItemControl();
            ctl.DataContext = model;
            var thumb = ctl as Thumb;
            if (thumb != null)
            {
                thumb.DragStarted += OnDragStarted;
                thumb.DragDelta += OnDragDelta;
            }
            visualChildren.Add(ctl);
        }


        /// <summary>
        /// Each child's DataContext is nulled and its drag handlers removed before the collection
        /// is cleared, so removed controls keep no link to their models or to this host.
        /// </summary>
        private void Clear()
        {
            foreach (Visual child in visualChildren)
            {
                var elm = child as FrameworkElement;
                if (elm != null)
                {
                    elm.DataContext = null;
                }
                var thumb = child as Thumb;
                if (thumb != null)
                {
                    thumb.DragDelta -= OnDragDelta;
                    thumb.DragStarted -= OnDragStarted;
                }
            }
            visualChildren.Clear();
        }

        /// <summary>
        /// The old children are cleared on every change, including a change to null. Before
        /// loading, the rebuild waits for OnLoaded, which calls CreateChildren.
        /// </summary>
        private void OnSourceChanged(IEnumerable<IBaseItemModel> old, IEnumerable<IBaseItemModel> source)
        {
            Clear();
            if (source == null)
            { return; }
            if (IsLoaded)
            {
                CreateChildren();
            }
        }


        public SignalogramHost()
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

        void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateScale();
            InvalidateMeasure();
        }

        /// <summary>
        /// The scale is computed before the children are created, so the measure pass that
        /// CreateChildren requests uses the current width.
        /// </summary>
        void OnLoaded(object sender, RoutedEventArgs e)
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

        /// <summary>
        /// Children are measured in reverse collection order. The size returned is the available
        /// size in each finite dimension and the largest child desired size in any infinite one.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            // Rightmost pixel column; an item's end is clamped to it.
            int maxX = (int)availableSize.Width-1;
            var desired = new Size();
            foreach (FrameworkElement child in visualChildren.OfType<FrameworkElement>().Reverse())
            {

                var mo = child.DataContext as IBaseItemModel;
                if (mo != null && !(mo is ISignalogramItemModel))
                {
                    // 開始
                    var npos = (int)Time2Pixels(mo.T0);

                    if (npos < 0)
                    { npos = 0; }

                    int npos2 = npos + 1;

                    // An end of TimeSpan.Zero marks an item with no end time and keeps its width
                    // at one pixel.
                    if (mo.Tk != TimeSpan.Zero)
                    {
                        npos2 = (int)Time2Pixels(mo.Tk);
                    }
                    if (npos2 > maxX)
                    {
                        npos2 = maxX;
                    }
                    // An end that falls left of the start gives a zero-width measure.
                    if (npos2 < npos)
                    { npos2 = npos; }
                    var d = npos2 - npos;
                    if (d < 0)
                    { d = 0; }
                    var sz = new Size(d, availableSize.Height);

                    child.Measure(sz);
                }
                else
                {
                    child.Measure(availableSize);
                }

                var esz=child.DesiredSize;
                desired.Width = Math.Max(desired.Width, esz.Width);
                desired.Height = Math.Max(desired.Height, esz.Height);
            }
            return new Size(double.IsInfinity(availableSize.Width) ? desired.Width : availableSize.Width,
                double.IsInfinity(availableSize.Height) ? desired.Height : availableSize.Height);
        }
        /// <summary>
        /// Every child is placed at y=0. A timed item gets its start pixel, clamped to 0, with its
        /// measured size; the other children get the whole final rectangle.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            double y = 0;
            foreach (FrameworkElement child in visualChildren)
            {
                var mo = child.DataContext as IBaseItemModel;
                if (mo != null && !(mo is ISignalogramItemModel))
                {
                    var pos = (int)Time2Pixels(mo.T0);
                    if (pos < 0)
                    { pos = 0; }
                    child.Arrange(new Rect(new Point(pos, y), child.DesiredSize));
                }
                else
                {
                    child.Arrange(new Rect(finalSize));
                }
            }
            return finalSize;
        }

        /// <summary>
        /// Pixels per second across the window. Example: a window from 10s to 20s at 500 pixels
        /// wide gives 50. An empty window (T0 equal to Tk) counts as one second, so ScaleX equals
        /// ActualWidth.
        /// </summary>
        private void UpdateScale()
        {
            var s = (Tk - T0).TotalSeconds;
            if (s == 0) { s = 1; }
            ScaleX = ActualWidth / s;
        }
        /// <summary>
        /// Offset from T0 in seconds times ScaleX; times before T0 give negative values, which
        /// callers clamp.
        /// </summary>
        private double Time2Pixels(TimeSpan ts)
        {
            return (ts - T0).TotalSeconds * ScaleX;
        }

        double ScaleX;

        private TimeSpan _DragT0;
        private TimeSpan _DragTk;

        /// <summary>
        /// The model's times at drag start are stored so every delta is applied to those values
        /// rather than to times already shifted.
        /// </summary>
        void OnDragStarted(object sender, DragStartedEventArgs e)
        {
            var fe = e.OriginalSource as FrameworkElement;
            if (fe != null)
            {
                var m = fe.DataContext as IBaseItemModel;
                _DragT0 = m.T0;
                _DragTk = m.Tk;
            }
        }
        /// <summary>
        /// Example: a horizontal change of 24.6 rounds to 25 pixels, which at 50 pixels per second
        /// is 0.5s, so ChangeTime gets the stored start and end each plus 0.5s. The event is marked
        /// handled only when a model was found.
        /// </summary>
        void OnDragDelta(object sender, DragDeltaEventArgs e)
        {
            if (IsDrag == false)
            { return; }
            var fe = e.OriginalSource as FrameworkElement;
            if (fe != null)
            {
                var m = fe.DataContext as IBaseItemModel;
                if (m != null)
                {
                    double dx = Math.Round(e.HorizontalChange);
                    double dt = dx / ScaleX;
                    var ts = TimeSpan.FromSeconds(dt);
                    var t0 = _DragT0.Add(ts);
                    var tk = _DragTk.Add(ts);
                    m.ChangeTime(t0, tk);
                    e.Handled = true;
                }
            }
        }    
    }
}
