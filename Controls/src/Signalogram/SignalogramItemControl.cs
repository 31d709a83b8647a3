/*
 * Draws the waveform of one SignalogramInfo as a Shape whose geometry comes from
 * SignalogramHelper.CreateGeometry over the control's current size at scale 1. The geometry is
 * rebuilt on load, on a real size change, when the info is replaced and when it reports a "Data"
 * change; an "OffsetX" change moves the existing geometry horizontally instead. The control
 * listens to the info's PropertyChanged and unhooks the old instance when it is replaced.
 * Notifications raised on another thread run on the UI thread.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

using Controls.Signalogram.Models;

namespace Controls.Signalogram
{
    public class SignalogramItemControl : Shape
    {
        public static readonly DependencyProperty SignalogramInfoProperty = DependencyProperty.Register("SignalogramInfo", typeof(SignalogramInfo), typeof(SignalogramItemControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None, OnSignalogramInfoChanged));

        static SignalogramItemControl()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SignalogramItemControl), new FrameworkPropertyMetadata(typeof(SignalogramItemControl)));
        }

        /// <summary>
        /// Returned by DefiningGeometry, so replacing it and calling InvalidateVisual changes what
        /// is drawn.
        /// </summary>
        Geometry WaveGeometry = Geometry.Empty;

        public SignalogramItemControl()
        {
            ClipToBounds = true;
            SnapsToDevicePixels = true;
            RenderOptions.SetEdgeMode(this, EdgeMode.Aliased);
            Loaded += OnLoaded;
            SizeChanged += OnSizeChanged;
        }

        /// <summary>
        /// Size used for the last geometry build; calls that don't force a rebuild are skipped
        /// while the size is unchanged.
        /// </summary>
        private double LastWidth;
        private double LastHeight;
        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateGeometry(false);
        }
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            UpdateGeometry(false);
        }

        /// <summary>
        /// Claims all the space offered rather than sizing to the geometry.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            return availableSize;
        }

        protected override Geometry DefiningGeometry
        {
            get
            {
                return WaveGeometry;
            }
        }

        #region 計測情報

        /// <summary>
        /// 計測情報を取得または設定します。
        /// </summary>

        public SignalogramInfo SignalogramInfo
        {
            get { return (SignalogramInfo)GetValue(SignalogramInfoProperty); }
            set { SetValue(SignalogramInfoProperty, value); }
        }

        static void OnSignalogramInfoChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = d as SignalogramItemControl;
            if (item != null)
            {
                item.OnSignalogramInfoChanged((SignalogramInfo)e.OldValue, (SignalogramInfo)e.NewValue);
            }
        }

        void OnSignalogramInfoChanged(SignalogramInfo oldValue, SignalogramInfo newValue)
        {
            if (oldValue != null) { oldValue.PropertyChanged -= inpc_PropertyChanged; }
            if (newValue != null) { newValue.PropertyChanged += inpc_PropertyChanged; }
            UpdateGeometry(true);
        }


        #endregion
        /// <summary>
        /// Runs the action directly on the UI thread and otherwise waits for Dispatcher.Invoke to
        /// run it there, since geometry and rendering are touched only on that thread.
        /// </summary>
        private void DoSync(Action op)
        {
            if (CheckAccess())
            {
                op();
                return;
            }
            Dispatcher.Invoke(op);
        }

        void inpc_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            DoSync(() =>
             {

                 switch (e.PropertyName)
                 {
                     case "Data":
                         UpdateGeometry(true);
                         break;

                     case "OffsetX":
                         SetOffset();
                         break;
                 }

             });
        }


        /// <summary>
        /// The update flag forces a rebuild even at the same size. The size is recorded before the
        /// null check, so a size-only call at that size won't retry when info is absent; setting
        /// the info forces the rebuild. A null result becomes Geometry.Empty.
        /// </summary>
        void UpdateGeometry(bool update)
        {
            var ActualWidth = this.ActualWidth;
            var ActualHeight = this.ActualHeight;
            if (update == false && LastWidth == ActualWidth && LastHeight == ActualHeight)
            { return; }
            LastWidth = ActualWidth;
            LastHeight = ActualHeight;

            var m = SignalogramInfo;
            if (m == null)
            { return; }
            var rc = new Rect(0, 0, ActualWidth, ActualHeight);
            var sc = 1.0;

            var geo = SignalogramHelper.CreateGeometry(m, rc, sc);
            if (geo == null)
            {
                geo = Geometry.Empty;
            }
            WaveGeometry = geo;

            InvalidateVisual();

        }

        /// <summary>
        /// The current geometry is cloned because a frozen geometry's Transform can't be set. The
        /// new TranslateTransform replaces any earlier one, so OffsetX acts as an absolute offset
        /// and repeated changes don't add up.
        /// </summary>
        void SetOffset()
        {
            var geo = WaveGeometry.Clone();
            geo.Transform = new TranslateTransform(SignalogramInfo.OffsetX, 0);
            geo.Freeze();
            WaveGeometry = geo;
            InvalidateVisual();
        }
    }
}
