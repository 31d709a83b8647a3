/*
 * Shows audio files as waveform (signalogram) strips on a scrollable, zoomable timeline of ten
 * minutes with a ten-second margin at each end. The shared state is the window start (BeginTime)
 * and width (WindowTime). The scroll setter and the mouse-wheel handler change them,
 * UpdateCurrentTimeWidth turns them into CurrentTimeWidth, and CorrectScroll re-derives the
 * scrollbar values. UpdateContent then asks UpdateModel, for each item of each track, to clip the
 * item to the window and start a calculation of just the visible pixels. It awaits those
 * calculations and copies the results into each model's SignalogramInfo. Sources are shared per
 * URL through a cache with a removal timeout, and are disposed in its removal callback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

using Controls.Cache;
using Controls.Signalogram.Models;

using TORBEVIA.Core;
using TORBEVIA.Media;
using TORBEVIA.Schedule.Types;

using Infrastructure.Plugin;
using Microsoft.Practices.Prism.Commands;
using TimeWidth = Controls.Signalogram.Models.TimeWidth;


namespace CrossFades.ViewModels
{
    /// <summary>
    /// A new instance is created for each import, and it is also exported as a plugin under
    /// ContractName; the view receives it through its constructor.
    /// </summary>
    [PartCreationPolicy( CreationPolicy.NonShared ), Export]
    [PluginExport( CrossFadesViewModel.ContractName )]
    public class CrossFadesViewModel : PluginBase, IDisposable
    {
        public const string ContractName = "CrossFades";

        /// <summary>
        /// Scrolling may go _EdgeTimeLength past each end of this length, so the reachable timeline
        /// runs from -10 s to 610 s.
        /// </summary>
        private readonly TimeSpan _TotalTimeLength = TimeSpan.FromMinutes( 10 );
        private readonly TimeSpan _EdgeTimeLength = TimeSpan.FromSeconds( 10 );
        private readonly TimeSpan _MinWindowTime = TimeSpan.FromSeconds( 0.05 );

        /// <summary>
        /// Each wheel step multiplies or divides the window by 1.2; for example, 180 s becomes 216
        /// s or 150 s.
        /// </summary>
        private const double ScaleKoef = 1.2;
        private readonly IMediaSystem MediaSystem;
        private IScheduleTypesFactory ScheduleTypesFactory;
        private readonly SettingsManager _settingsManager;

        /// <summary>
        /// Holds one source per URL for CreateModels and UpdateModel; OnCreateSignalogramSource
        /// builds entries and OnRemoveSignalogramSource disposes them.
        /// </summary>
        private readonly CacheManager<string, ISignalogramSource> Cache;
        private readonly TimeSpan CacheRemoveTimeout = TimeSpan.FromMinutes( 10 );

        private readonly DelegateCommand<MouseWheelEventArgs> _MouseWheelCommand;

        private TimeWidth _CurrentTimeWidth;

        /// <summary>
        /// LeftTime and RightTime bound ScrollValue, that is, the smallest and largest BeginTime
        /// the scrollbar offers.
        /// </summary>
        private TimeSpan _WindowTime;
        private double _LeftTime;
        private double _RightTime;

        private double _ScrollViewportSize;
        private double _ScrollValue;
        private double _ScrollSmallChange;
        private double _ScrollLargeChange;

        /// <summary>
        /// Start of the visible window in seconds from zero; it can be negative, down to LeftTime.
        /// </summary>
        private TimeSpan BeginTime;

        /// <summary>
        /// A value of 0 means there is no pixel scale yet, and UpdateContent skips every track
        /// while it is 0.
        /// </summary>
        private double _WindowPixelWidth;
        public bool IsDisposed;

        /// <summary>
        /// Order matters here. Cache must exist before CreateContent asks it for sources. Tracks is
        /// assigned after ScrollValue, so the UpdateContent that the ScrollValue setter triggers
        /// returns at its Tracks == null check.
        /// </summary>
        [ImportingConstructor]
        public CrossFadesViewModel( IMediaSystem mediaSystem, IScheduleTypesFactory scheduleTypesFactory, SettingsManager settingsManager )
            : base( ContractName, null )
        {
            if ( mediaSystem == null )
            {
                throw new ArgumentNullException( "IMediaSystem is null" );
            }
            if ( scheduleTypesFactory == null )
            {
                throw new ArgumentNullException( "IScheduleTypesFactory is null" );
            }

            MediaSystem = mediaSystem;
            ScheduleTypesFactory = scheduleTypesFactory;
            _settingsManager = settingsManager;

            _MouseWheelCommand = new DelegateCommand<MouseWheelEventArgs>( OnMouseWheelCommand );
            Cache = new CacheManager<string, ISignalogramSource>( CacheRemoveTimeout, OnCreateSignalogramSource, OnRemoveSignalogramSource );

            // With a 180 s window, LeftTime = -10 and RightTime = 600 - 180 + 10 = 430, so the
            // window end can reach 610 s.
            WindowTime = TimeSpan.FromMinutes( 3 );
            LeftTime = - _EdgeTimeLength.TotalSeconds;
            RightTime = _TotalTimeLength.TotalSeconds - WindowTime.TotalSeconds + _EdgeTimeLength.TotalSeconds;

            // The backing field starts at 0, so assigning -10 runs the setter, which sets
            // BeginTime and derives CurrentTimeWidth and the scroll sizes.
            ScrollValue = LeftTime;
            Tracks = new ObservableCollection<Track>();
            UpdateCurrentTimeWidth();

            // Adds one track per path, each holding a single item that covers the whole file.
            CreateContent(
                @"\\media-server.example\roots\D3_ROOT\SND\MUSIC\14 - Dizzy Miss Lizzie.mp3",
                @"\\media-server.example\roots\D3_ROOT\SND\MUSIC\14 - Dizzy Miss Lizzie.mp3"
                );
        }

        /// <summary>
        /// Aligns the scrollbar with BeginTime and WindowTime. When the wheel has moved BeginTime,
        /// writing ScrollValue re-enters UpdateCurrentTimeWidth; the setter keeps both values
        /// equal, so the nested call stops at this check.
        /// </summary>
        private void CorrectScroll()
        {
            if ( ScrollValue != BeginTime.TotalSeconds )
            {
                ScrollValue = BeginTime.TotalSeconds;
            }

            ScrollViewportSize = WindowTime.TotalSeconds;
            // One page equals one window, and a small step is 10% of it, for example 18 s for 180
            // s. RightTime shrinks as the window grows, so scrolling fully right puts the window
            // end at 610 s.
            ScrollLargeChange = ScrollViewportSize;
            ScrollSmallChange = ScrollViewportSize * 0.1;
            RightTime = _TotalTimeLength.TotalSeconds - WindowTime.TotalSeconds + _EdgeTimeLength.TotalSeconds;
        }

        private ISignalogramSource OnCreateSignalogramSource( string url )
        {
            // Builds the source for a URL using the root, audio rate and channel count taken from
            // settings.
            var result = MediaSystem.CreateSignalogram( url, _settingsManager.HardcodedSettingsInstance.D3Root, _settingsManager.D2SettingsInstance.AudioRate, _settingsManager.HardcodedSettingsInstance.AudioChannels, null );

            return result;
        }

        private void OnRemoveSignalogramSource( string url, ISignalogramSource source )
        {
            // Once the cache drops a source, it is disposed here and must not be used again.
            source.Dispose();
        }

        private void OnMouseWheelCommand( MouseWheelEventArgs e )
        {
            Point point = e.GetPosition( e.Source as IInputElement );
            // Current pixels per second; for example, 1000 px over 180 s is about 5.6.
            double pixelToTimeKoef = WindowPixelWidth / ( CurrentTimeWidth.Tk.TotalSeconds - CurrentTimeWidth.T0.TotalSeconds );
            double mouseRelativePos = point.X / WindowPixelWidth;

            TimeSpan newWindowTime = WindowTime;
            TimeSpan oldWindowTime = WindowTime;
            // A negative Delta widens the window, showing more time, capped at the timeline plus
            // both edges (620 s). A positive Delta narrows it, with _MinWindowTime as the floor.
            bool zoomIn = e.Delta < 0;

            if ( zoomIn )
            {
                newWindowTime = TimeSpan.FromSeconds( newWindowTime.TotalSeconds * ScaleKoef );
                var total = _TotalTimeLength + _EdgeTimeLength + _EdgeTimeLength;
                if ( newWindowTime > total )
                {
                    newWindowTime = total;
                }
            }
            else
            {
                // Narrowing stops once a single second already spans more than 1000 pixels.
                if ( pixelToTimeKoef > 1000 )
                {
                    return;
                }

                newWindowTime = TimeSpan.FromSeconds( newWindowTime.TotalSeconds / ScaleKoef );

                if ( newWindowTime < _MinWindowTime )
                {
                    newWindowTime = _MinWindowTime;
                }
            }

            // Nothing changes when the cap or the floor left the size as it was.
            if ( WindowTime == newWindowTime )
            {
                return;
            }
            WindowTime = newWindowTime;

            // Keeps the time under the cursor fixed. With the cursor at mid-window and 180 s
            // narrowing to 150 s, BeginTime moves forward by (180 - 150) × 0.5 = 15 s.
            BeginTime = BeginTime + TimeSpan.FromSeconds( ( oldWindowTime.TotalSeconds - WindowTime.TotalSeconds ) *
                                                            mouseRelativePos );

            double beginTimeValue = BeginTime.TotalSeconds;
            // Keeps the start at or after LeftTime (-10 s).
            if ( beginTimeValue < LeftTime )
            {
                BeginTime = TimeSpan.FromSeconds( LeftTime );
            }

            // Updates CurrentTimeWidth and, through CorrectScroll, the scrollbar before the
            // waveforms are redrawn.
            UpdateCurrentTimeWidth();
            UpdateContent();
        }

        public ICommand MouseWheelCommand
        {
            get { return _MouseWheelCommand; }
        }

        public TimeWidth CurrentTimeWidth
        {
            get
            {
                return _CurrentTimeWidth;
            }
            set
            {
                // Equals suppresses the notification when the interval is identical.
                if ( value.Equals( _CurrentTimeWidth ) )
                {
                    return;
                }

                _CurrentTimeWidth = value;
                RaisePropertyChanged( "CurrentTimeWidth" );
            }
        }

        public TimeSpan WindowTime
        {
            get { return _WindowTime; }
            private set
            {
                // This setter and the scroll setters below raise PropertyChanged only when the
                // value actually differs.
                if ( _WindowTime == value )
                {
                    return;
                }
                _WindowTime = value;
                RaisePropertyChanged( "WindowTime" );
            }
        }

        public double LeftTime
        {
            get { return _LeftTime; }
            private set
            {
                if ( _LeftTime == value )
                {
                    return;
                }
                _LeftTime = value;
                RaisePropertyChanged( "LeftTime" );
            }
        }

        public double RightTime
        {
            get { return _RightTime; }
            private set
            {
                if ( _RightTime == value )
                {
                    return;
                }
                _RightTime = value;
                RaisePropertyChanged( "RightTime" );
            }
        }

        public double ScrollViewportSize
        {
            get { return _ScrollViewportSize; }
            private set
            {
                if ( _ScrollViewportSize == value )
                {
                    return;
                }
                _ScrollViewportSize = value;
                RaisePropertyChanged( "ScrollViewportSize" );
            }
        }

        public double ScrollValue
        {
            get { return _ScrollValue; }
            private set
            {
                if ( _ScrollValue == value )
                {
                    return;
                }
                _ScrollValue = value;
                // Re-reads the value from BeginTime so both agree after TimeSpan rounding;
                // otherwise CorrectScroll's comparison would write ScrollValue again.
                BeginTime = TimeSpan.FromSeconds( value );
                _ScrollValue = BeginTime.TotalSeconds;
                RaisePropertyChanged( "ScrollValue" );
                UpdateCurrentTimeWidth();
                UpdateContent();
            }
        }

        public double ScrollSmallChange
        {
            get { return _ScrollSmallChange; }
            private set
            {
                if ( _ScrollSmallChange == value )
                {
                    return;
                }
                _ScrollSmallChange = value;
                RaisePropertyChanged( "ScrollSmallChange" );
            }
        }

        public double ScrollLargeChange
        {
            get { return _ScrollLargeChange; }
            private set
            {
                if ( _ScrollLargeChange == value )
                {
                    return;
                }
                _ScrollLargeChange = value;
                RaisePropertyChanged( "ScrollLargeChange" );
            }
        }

        public ObservableCollection<Track> Tracks { get; protected set; }

        private void UpdateCurrentTimeWidth()
        {
            var beginTime = BeginTime;
            // The window runs from BeginTime for WindowTime; at start-up that is -10 s to 170 s.
            CurrentTimeWidth = new TimeWidth()
            {
                T0 = beginTime,
                Tk = beginTime + WindowTime
            };

            CorrectScroll();
        }

        public double WindowPixelWidth
        {
            get
            {
                return _WindowPixelWidth;
            }
            set
            {
                if ( _WindowPixelWidth == value )
                {
                    return;
                }

                // A new width changes pixels per second, so every item's pixel request is
                // recomputed.
                _WindowPixelWidth = value;
                UpdateContent();
            }
        }

        /// <summary>
        /// This is async void, so callers continue at once and passes can overlap. A result is
        /// applied only if its model still points at that task.
        /// </summary>
        private async void UpdateContent()
        {
            if ( Tracks == null )
            {
                return;
            }

            var items = new List<Tuple<Task, ISignalogramItemModel>>();
            foreach ( var track in Tracks )
            {
                if ( WindowPixelWidth == 0 || track.Items == null )
                {
                    continue;
                }

                // The foreach casts each item explicitly, so an item that is not an
                // ISignalogramItemModel throws InvalidCastException.
                foreach ( ISignalogramItemModel item in track.Items )
                {
                    var task = UpdateModel( item );
                    // A null result means the item is hidden or its request is unchanged, so there
                    // is no result to copy.
                    if ( task != null )
                    {
                        items.Add( Tuple.Create( task, item ) );
                    }
                }
            }

            var tasks = items.Select( t => t.Item1 ).ToArray();
            if ( !tasks.Any() )
            {
                return;
            }

            // Waits, without blocking the calling thread, until every waveform calculation has
            // finished. A newer request may cancel one of them meanwhile; its model is skipped below.
            try
            {
                await Task.WhenAll( tasks );
            }
            catch ( OperationCanceledException )
            {
            }

            foreach ( var pair in items )
            {
                var model = pair.Item2;
                // A later UpdateModel replaced this calculation, so this result is stale.
                if ( model.Task != pair.Item1 )
                {
                    continue;
                }
                var data = model.SignalogramData;

                // Pixels receives the count of filled pixels; then the data is handed over and
                // DataChanged is raised.
                model.SignalogramInfo.Pixels = data.FilledPixels;
                ChangeSignalogramInfo( model.SignalogramInfo, data.Data );
            }
        }

        private Task UpdateModel( ISignalogramItemModel model )
        {
            // Turns the item's time span into a pixel request for only its visible part. Nothing
            // is calculated when the request matches the previous one.
            var pixelToTimeKoef = WindowPixelWidth / ( CurrentTimeWidth.Tk - CurrentTimeWidth.T0 ).TotalSeconds;
            var t1 = model.T0;
            var t2 = model.Tk;

            // то, что будет видно
            var w = (int)( ( t2 - t1 ).TotalSeconds * pixelToTimeKoef );
            // w is the whole item in pixels at the current scale. An item entirely outside the
            // window has its data cleared.
            if ( t1 > CurrentTimeWidth.Tk || t2 < CurrentTimeWidth.T0 )
            {
                ChangeSignalogramInfo( model.SignalogramInfo, null );
                return null;
            }

            if ( t1 < CurrentTimeWidth.T0 )
            {
                t1 = CurrentTimeWidth.T0;
            }

            if ( t2 > CurrentTimeWidth.Tk )
            {
                t2 = CurrentTimeWidth.Tk;
            }
            // виден сигналограмма целиком или частично
            var offsetFromLeft = (int)( ( t1 - model.T0 ).TotalSeconds * pixelToTimeKoef );
            // Example: a window of 50–150 s over 1000 px gives 10 px/s. For an item of 0–300 s, w
            // = 3000, offsetFromLeft = 500, widthModel = 1000 and offsetX = 0.
            var widthModel = (int)( ( t2 - t1 ).TotalSeconds * pixelToTimeKoef );
            // элемент может выходит как влево так и вправо
            var totalLeft = offsetFromLeft + widthModel;

            // Integer truncation can push offset plus width past w, so the width is trimmed to
            // fit.
            if ( totalLeft > w )
            {
                widthModel = w - offsetFromLeft;
            }
            // A visible part narrower than one pixel has its data cleared.
            if ( widthModel <= 0 )
            {
                ChangeSignalogramInfo( model.SignalogramInfo, null );
                return null;
            }

            // для сигналограммы
            var updateOffsetOnly = false;
            // offsetX is where the visible part starts on screen. It is stored before the
            // comparison below, and updateOffsetOnly records whether it moved.
            var offsetX = (int)( ( t1 - CurrentTimeWidth.T0 ).TotalSeconds * pixelToTimeKoef );
            updateOffsetOnly = ( model.SignalogramInfo.OffsetX != offsetX );

            model.SignalogramInfo.OffsetX = offsetX;

            var request = new SignalogramRequest( w, offsetFromLeft, widthModel );

            var marks = ScheduleTypesFactory.CreateMediaMarks( null );
            request.Marks2 = marks;

            // When the request equals the last one, the existing data is kept and only a moved
            // offset is announced.
            if ( model.Request != null && model.Request.Equals( request ) )
            {
                if ( updateOffsetOnly )
                {
                    model.SignalogramInfo.RaiseOffsetXChanged();
                }
                return null; // уже вычислили
            }

            model.Request = request;
            var source = Cache.Get( model.Url );

            var signalogram = source.GetSignalogram( request, MediaSystem );

            EventHandler requestOnUpdated = ( sender, e ) =>
            {
                var data = model.SignalogramData;
                if ( data != signalogram )
                {
                    return;
                }
            };

            // The previous calculation is cancelled and unhooked before being replaced; its task
            // may then end cancelled, which UpdateContent catches.
            if ( model.SignalogramData != null )
            {
                var data = model.SignalogramData;
                data.Cancel();
                data.Updated -= requestOnUpdated;
            }

            model.SignalogramData = signalogram;
            signalogram.Updated += requestOnUpdated;

            // model.Task marks the current calculation; UpdateContent compares against it to
            // discard superseded results.
            model.Task = signalogram.Calc();

            return model.Task;
        }

        private void ChangeSignalogramInfo( SignalogramInfo info, float[] data )
        {
            // Null clears the waveform; DataChanged is raised in either case.
            info.Data = data;
            info.RaiseDataChanged();
        }

        /// <summary>
        /// Each track is added and drawn at once, and the Tracks notification is raised once at the
        /// end.
        /// </summary>
        private void CreateContent( params string[] urls )
        {
            foreach ( var url in urls )
            {
                var items = CreateModels( url );
                var track = new Track
                {
                    Items = items
                };
                Tracks.Add( track );
                UpdateContent();
            }

            RaisePropertyChanged( "Tracks" );
        }

        private ObservableCollection<IBaseItemModel> CreateModels( string url )
        {
            // Builds one item spanning 0 to the file's duration with the source's channel count; a
            // null source throws NullReferenceException.
            var source = Cache.Get( url );

            if ( source == null )
            {
                throw new NullReferenceException();
            }
            // MediaTime.Seconds is the whole duration in seconds.
            var duration = TimeSpan.FromSeconds( source.Duration.Seconds );
            var channels = (int) source.Channels;

            var beginTime = TimeSpan.Zero;
            var endTime = beginTime + duration;
            var items = new ObservableCollection<IBaseItemModel>();

            // first item and model
            var model1 = new SignalogramItemModel
            {
                T0 = beginTime,
                Tk = endTime,
                SignalogramInfo = new SignalogramInfo
                {
                    Channels = channels,
                },
                Url = url
            };
            // Changes to the item's times redraw the content.
            model1.PropertyChanged += SignalogramItemModel_PropertyChanged;
            items.Add( model1 );

            return items;
        }

        private void SignalogramItemModel_PropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            // Only these time properties trigger a redraw, and any other change is ignored.
            string[] props = { "Time", "T0", "Tk" };
            if ( props.Contains( e.PropertyName ) )
            {
                UpdateContent();
            }
        }

        public void Dispose()
        {
            // Only the first call clears the cache; repeated calls return here.
            if ( IsDisposed )
            {
                return;
            }
            IsDisposed = true;

            Cache.Clear();
        }
    }

    /// <summary>
    /// One row of timeline items.
    /// </summary>
    public class Track
    {
        public Track()
        {
        }

        public ObservableCollection<IBaseItemModel> Items { get; set; }
    }
}
