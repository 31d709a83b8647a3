/*
 * Plays an audio file through a user-selected render and exposes open, play, pause and stop
 * commands, plus a position polled from the render. Opening a file releases any previous render
 * and reader, creates a new reader and resets Position and Duration. Play creates the render bound
 * to that reader when none exists and starts a 40 ms timer that copies the render's playback
 * position. Render state changes drive RendersEnabled, and the End state releases both render and
 * reader. Command availability depends on render state, so after each transport action the other
 * commands re-query CanExecute.
 */
using TORBEVIA.Core;
using TORBEVIA.Media;
using Infrastructure.Prism;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;

namespace MediaSystemDemo.ViewModels
{
    internal class PlayBackViewModel : NotificationObjectEx, IName, IDisposable
    {
        #region Locals

        object _lockObject = new object();

        IDebugLogStream _debugLogStream;

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so Position is updated off
        /// the UI thread.
        /// </summary>
        Timer _positionTimer;
        IMediaReader _mediaFile;
        IMediaRender _mediaRender;
        IMediaSystem _mediaSystem;

        /// <summary>
        /// True allows the user to change the render; set false whenever the render leaves the
        /// Ready or End state.
        /// </summary>
        bool _rendersEnabled = true;
        DelegateCommand _openFileCommand;
        DelegateCommand _playCommand;
        DelegateCommand _pauseCommand;
        DelegateCommand _stopCommand;
        /// <summary>
        /// Cached array of the three transport commands, used to refresh their availability
        /// together.
        /// </summary>
        DelegateCommand[] _playerCommands;
        IMediaRenderInfo _selectedRender;
        MediaTime _position = MediaTime.CreateFromSecondsInTicks(0);
        MediaTime _duration = MediaTime.CreateFromSecondsInTicks(0);

        string _filePath;

        internal const string SupportedExts = "*.wav;*.aiff;*.mp3;*.aac";
        /// <summary>
        /// {0} is filled twice, once in the description text and once as the filter pattern.
        /// </summary>
        internal const string SupportedExtsMask = "All supported media extensions ({0})|{0}";

        /// <summary>
        /// Guards Dispose against running twice.
        /// </summary>
        bool _isDisposed;

        #endregion

        #region  Constructors

        /// <summary>
        /// Leaves the services, Renders and the timer null; only the other constructor prepares the
        /// object.
        /// </summary>
        public PlayBackViewModel() { }

        public PlayBackViewModel(IDebugLog debugLog, IMediaSystem mediaSystem)
        {
            if ((debugLog == null) || ((_mediaSystem = mediaSystem) == null))
                throw new ArgumentNullException();

            _debugLogStream = debugLog.GetStream(GetType().Name);

            Renders = _mediaSystem.GetItemsInfo<IMediaRenderInfo>().ToDictionary(i => i, i => i.Name);
            // Sets the field directly, so construction raises no notification and does not refresh
            // PlayCommand; null if no renders exist.
            _selectedRender = Renders.Keys.FirstOrDefault();

            // A 40 ms interval gives about 25 position updates per second; the timer runs only
            // between Play and Pause, Stop or End.
            _positionTimer = new Timer(40);
            _positionTimer.Elapsed += (sender, ea) =>
            {
                // Stop and End null the render, so a tick that arrives afterwards is skipped.
                if (_mediaRender == null)
                    return;
                Position = _mediaRender.PlaybackPosition;
            };
        }

        #endregion

        #region Public members

        public string Name { get { return "Audio File Playback"; } }

        public DelegateCommand OpenFileCommand
        {
            get
            {
                if (_openFileCommand == null)
                    _openFileCommand = new DelegateCommand(() =>
                    {
                        var openFileDialog = new Microsoft.Win32.OpenFileDialog
                        {
                            Filter = string.Format(SupportedExtsMask, SupportedExts),
                        };

                        if (openFileDialog.ShowDialog() != true)
                            return;

                        // Must be set before TryCreateMediaFile, which opens FilePath.
                        FilePath = openFileDialog.FileName;

                        // Releases the old render and reader first, so no render stays bound to
                        // the previous file.
                        RemoveGarbage();

                        // On failure the error is already logged and _mediaFile stays null, which
                        // keeps Play disabled.
                        if (!TryCreateMediaFile(ref _mediaFile))
                            return;

                        Position = MediaTime.CreateFromSecondsInTicks(0);
                        Duration = _mediaFile.Duration;
                        // All three commands refresh because a reader now exists.
                        foreach (var cmd in PlayerCommands)
                            cmd.RaiseCanExecuteChanged();
                    });
                return _openFileCommand;
            }
        }

        public DelegateCommand PlayCommand
        {
            get
            {
                if (_playCommand == null)
                {
                    // Enabled with a reader and either no render yet (for example after Stop
                    // disposed it) or a render in Ready or Paused.
                    _playCommand = new DelegateCommand(
                        () =>
                        {
                            // After End the reader has been released, so Play reopens FilePath
                            // here.
                            if ((_mediaFile == null) && !TryCreateMediaFile(ref _mediaFile))
                                return;
                            // One render per playback session; Stop and End dispose it, so the
                            // next Play builds a new one using the current SelectedRender.
                            if (_mediaRender == null)
                                CreateRender(ref _mediaRender);

                            _positionTimer.Start();
                            _mediaRender.Start();

                            // Pause and Stop depend on the render state that Play changes; Play
                            // itself is not refreshed here.
                            foreach (var cmd in PlayerCommands
                                .Where(cmd => cmd != PlayCommand))
                                cmd.RaiseCanExecuteChanged();
                        },
                        () => (_mediaFile != null)
                            ? ((_mediaRender != null)
                                ? (_mediaRender.State == MediaTransportState.Ready || _mediaRender.State == MediaTransportState.Paused)
                                : true)
                            : false);
                }
                return _playCommand;
            }
        }

        /// <summary>
        /// On an exception, mFile is left unchanged and false is returned; the error is logged
        /// under "TryCreateMediaFile".
        /// </summary>
        private bool TryCreateMediaFile(ref IMediaReader mFile)
        {
            try
            {
                mFile = _mediaSystem.CreateMediaReader(FilePath, MediaReaderType.FileReader, null, null);
            }
            catch (Exception ex)
            {
                _debugLogStream.WriteException(ex, null, "TryCreateMediaFile");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Subscribes before attaching the source, so any state change raised while the source is
        /// attached reaches the handler.
        /// </summary>
        private void CreateRender(ref IMediaRender mRender)
        {
            mRender = _mediaSystem.CreateItem<IMediaRenderInfo, IMediaRender>(SelectedRender);
            mRender.StateChanged += RenderStateChangeHandler;
            mRender.SetMediaSource(_mediaFile);
        }

        /// <summary>
        /// Undoes CreateRender in reverse order, then nulls the caller's field through ref, so the
        /// render is no longer reachable from it.
        /// </summary>
        private void DisposeRender(ref IMediaRender mRender)
        {
            mRender.SetMediaSource(null);
            mRender.StateChanged -= RenderStateChangeHandler;
            mRender.Dispose();
            mRender = null;
        }

        public DelegateCommand PauseCommand
        {
            get
            {
                if (_pauseCommand == null)
                {
                    _pauseCommand = new DelegateCommand(
                        () =>
                        {
                            _mediaRender.Pause();
                            // Stopping the timer freezes Position at the paused value.
                            _positionTimer.Stop();

                            foreach (var cmd in PlayerCommands
                                .Where(cmd => cmd != PauseCommand))
                                cmd.RaiseCanExecuteChanged();
                        },
                        () => _mediaRender != null ?  _mediaRender.State == MediaTransportState.Playing: false );
                }
                return _pauseCommand;
            }
        }

        public DelegateCommand StopCommand
        {
            get
            {
                if (_stopCommand == null)
                {
                    _stopCommand = new DelegateCommand(
                        () =>
                        {
                            _mediaRender.Stop();
                            _positionTimer.Stop();
                            // The reader is rewound so the next Play starts from zero, and the
                            // displayed position is reset to match.
                            _mediaFile.Position = MediaTime.CreateFromSecondsInTicks(0);
                            Position = MediaTime.CreateFromSecondsInTicks(0);

                            foreach (var cmd in PlayerCommands
                                .Where(cmd => cmd != StopCommand))
                                cmd.RaiseCanExecuteChanged();

                            // Disposed after the refresh, so the next Play creates a new render.
                            DisposeRender(ref _mediaRender);
                        },
                        () => (_mediaRender != null) ? (_mediaRender.State == MediaTransportState.Playing ||   _mediaRender.State == MediaTransportState.Paused) : false);
                }
                return _stopCommand;
            }
        }

        public DelegateCommand[] PlayerCommands
        {
            get
            {
                // Built on first access; reading each property creates its command if it does not
                // exist yet.
                if (_playerCommands == null)
                    _playerCommands = new[] { PlayCommand, StopCommand, PauseCommand };
                return _playerCommands;
            }
        }

        public bool RendersEnabled
        {
            get { return _rendersEnabled; }
            set { SetProperty(ref _rendersEnabled, value); }
        }

        /// <summary>
        /// Ready enables render selection; Paused and any unlisted state, such as Playing, disable
        /// it.
        /// </summary>
        private void RenderStateChangeHandler(object sender, MediaTransportState ea)
        {
            switch (ea)
            {
                case MediaTransportState.Ready:
                    {
                        RendersEnabled = true;
                        break;
                    }
                case MediaTransportState.Paused:
                    {
                        RendersEnabled = false;
                        break;
                    }
                case MediaTransportState.End:
                    {
                        // This disposes the render that raised the event, unsubscribing this
                        // handler, and releases the reader.
                        RemoveGarbage();
                        _positionTimer.Stop();
                        // Play is left out of the refresh, so it keeps its last reported
                        // availability; its action reopens the reader when next invoked.
                        foreach (var cmd in PlayerCommands
                            .Where(cmd => cmd != PlayCommand))
                            cmd.RaiseCanExecuteChanged();
                        RendersEnabled = true;
                        break;
                    }
                default:
                    RendersEnabled = false;
                    break;
            }
        }

        public Dictionary<IMediaRenderInfo, string> Renders { get; private set; }

        public IMediaRenderInfo SelectedRender
        {
            get { return _selectedRender; }
            set
            {
                if (!SetProperty(ref _selectedRender, value))
                    return;
                // The new render takes effect only when the next render is created.
                PlayCommand.RaiseCanExecuteChanged();
            }
        }

        public MediaTime Position
        {
            get { return _position; }
            set { SetProperty(ref _position, value); }
        }

        public MediaTime Duration
        {
            get { return _duration; }
            set { SetProperty(ref _duration, value); }
        }

        public string FilePath
        {
            get { return _filePath; }
            set { SetProperty(ref _filePath, value); }
        }

        /// <summary>
        /// Disposes the render before the reader it plays from; calling this again when both are
        /// null only reassigns null.
        /// </summary>
        private void RemoveGarbage()
        {
            if (_mediaRender != null)
                DisposeRender(ref _mediaRender);
            _mediaFile?.Dispose();
            _mediaFile = null;

        }

        public void Dispose()
        {
            if (_isDisposed)
                return;
            // The flag is set before cleanup, so a second call returns even if cleanup throws.
            _isDisposed = true;

            RemoveGarbage();
            // The timer is disposed after the render is released, so no later tick reads a live
            // render.
            _positionTimer.Dispose();
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
