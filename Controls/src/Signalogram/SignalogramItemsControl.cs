/*
 * Draws the waveforms of many items as one Shape whose geometry is a GeometryGroup. When the
 * control loads, or Source changes while it is loaded, SumOperation.CreateSumAsync builds Target
 * from Source, TimeWidth and the current width. UpdateGeometry then fills the group with one
 * geometry per target item. A resize rebuilds the group from the existing Target without
 * recomputing it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Collections;
using System.Collections.Generic;

using Controls.Signalogram.Models;
namespace Controls.Signalogram
{
    public class SignalogramItemsControl : Shape
    {
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(IEnumerable<ISignalogramItemModel>), typeof(SignalogramItemsControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None, OnSourceChanged));
        /// <summary>
        /// Registered without a change callback, so a new TimeWidth takes effect only at the next
        /// CreateChildren.
        /// </summary>
        public static readonly DependencyProperty TimeWidthProperty = DependencyProperty.Register(nameof(SignalogramItemsControl.TimeWidth), typeof(TimeWidth), typeof(SignalogramItemsControl), new FrameworkPropertyMetadata(default(TimeWidth), FrameworkPropertyMetadataOptions.None));
        public static readonly DependencyProperty BackgroundProperty = DependencyProperty.Register(nameof(SignalogramItemsControl.Background), typeof(Brush), typeof(SignalogramItemsControl), new FrameworkPropertyMetadata(Brushes.Black, FrameworkPropertyMetadataOptions.AffectsRender));


        static SignalogramItemsControl()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SignalogramItemsControl), new FrameworkPropertyMetadata(typeof(SignalogramItemsControl)));
        }

        /// <summary>
        /// A single group kept for the control's lifetime; UpdateGeometry empties and refills its
        /// children, and DefiningGeometry returns it.
        /// </summary>
        GeometryGroup WaveGeometryGroup = new GeometryGroup();
        SignalogramSumOperation SumOperation = new SignalogramSumOperation();

        public SignalogramItemsControl()
        {
            ClipToBounds = true;
            SnapsToDevicePixels = true;
            Loaded += OnLoaded;
            SizeChanged += OnSizeChanged;
        }

        /// <summary>
        /// Result of the sum operation; the geometry is built from this, not from Source directly.
        /// </summary>
        private System.Collections.Generic.IEnumerable<ISignalogramItemModel> Target { get; set; }

        #region Source 依存関係プロパティ

        /// <summary>
        /// Sourceを取得または設定します。
        /// </summary>

        public System.Collections.Generic.IEnumerable<ISignalogramItemModel> Source
        {
            get { return (System.Collections.Generic.IEnumerable<ISignalogramItemModel>)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = d as SignalogramItemsControl;
            if (item != null)
            {
                item.OnSourceChanged(e.OldValue as System.Collections.Generic.IEnumerable<ISignalogramItemModel>, e.NewValue as System.Collections.Generic.IEnumerable<ISignalogramItemModel>);
            }
        }

        #endregion


        #region TimeWidth
        /// <summary>
        /// 表示時間幅を取得または設定します。
        /// </summary>

        public TimeWidth TimeWidth
        {
            get { return (TimeWidth)GetValue(TimeWidthProperty); }
            set { SetValue(TimeWidthProperty, value); }
        }

        #endregion

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateGeometry(false);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            CreateChildren();
        }

        protected override Geometry DefiningGeometry
        {
            get
            {
                return WaveGeometryGroup;
            }
        }

        /// <summary>
        /// A null Source returns early, leaving Target and the current geometry as they are. Before
        /// loading, OnLoaded does the build.
        /// </summary>
        private void OnSourceChanged(
                    System.Collections.Generic.IEnumerable<ISignalogramItemModel> old
                    , System.Collections.Generic.IEnumerable<ISignalogramItemModel> source)
        {
            if (source == null)
            { return; }
            if (IsLoaded)
            {
                CreateChildren();
            }
        }

        /// <summary>
        /// 背景色を取得または設定します。
        /// </summary>
        public Brush Background
        {
            get { return (Brush)GetValue(BackgroundProperty); }
            set { SetValue(BackgroundProperty, value); }
        }
        private double LastWidth;
        private double LastHeight;

        /// <summary>
        /// Public so callers can force a rebuild with update set to true. Without it, a call at the
        /// size last used returns early. Items whose info has zero Pixels are skipped and add no
        /// geometry to the group.
        /// </summary>
        public void UpdateGeometry(bool update)
        {
            var ActualWidth = this.ActualWidth;
            var ActualHeight = this.ActualHeight;
            if (update == false && LastWidth == ActualWidth && LastHeight == ActualHeight)
            { return; }
            LastWidth = ActualWidth;
            LastHeight = ActualHeight;


            if (Target == null)
            { return; }

            var sc = 1.0;
            var rc = new Rect(0, 0, ActualWidth, ActualHeight);

            WaveGeometryGroup.Children.Clear();
            foreach (var item in Target)
            {
                var m = item.SignalogramInfo;
                if (m.Pixels == 0)
                { continue; }
                var g = SignalogramHelper.CreateGeometry(m, rc, sc);
                WaveGeometryGroup.Children.Add(g);
            }
            InvalidateVisual();
        }

        protected override System.Windows.Size MeasureOverride(System.Windows.Size availableSize)
        {
            return availableSize;
        }

        /// <summary>
        /// When started on the UI thread, the code after await resumes there, so UpdateGeometry
        /// touches the group on the UI thread. The forced rebuild runs even when the size is
        /// unchanged, since Target is new.
        /// </summary>
        async private void CreateChildren()
        {
            if (Source != null)
            {
                Target = await SumOperation.CreateSumAsync(Source, TimeWidth, ActualWidth);
                UpdateGeometry(true);
            }
        }
    }
}
