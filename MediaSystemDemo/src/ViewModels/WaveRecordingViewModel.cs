/*
 * Records audio from a chosen capture device into a WAV file. RecordCommand builds a chain in
 * which the capture feeds a file writer, which feeds a fake render, and then starts them;
 * StopCommand disposes the render and the capture and resets Position. A non-null _mRender is the
 * shared state that marks a recording in progress, and both commands' CanExecute checks read it.
 * While recording, a 40 ms timer copies the capture position into Position. SaveFileCommand only
 * changes FilePath, which the next recording reads.
 */
using TORBEVIA.Core;
using TORBEVIA.Media;
using Infrastructure.Prism;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;

namespace MediaSystemDemo.ViewModels
{
    /// <summary>
    /// Records from the selected capture device into a WAV file at FilePath, showing the capture
    /// position every 40 ms.
    /// </summary>
    internal class WaveRecordingViewModel : NotificationObjectEx, IName
    {
        #region Locals

        /// <summary>
        /// Creates every item in the recording chain; only the parameterized constructor sets it,
        /// and the parameterless one leaves it null.
        /// </summary>
        IMediaSystem _mSystem;
        IMediaCapture _mCapture;
        /// <summary>
        /// Non-null only between a RecordCommand run and the following StopCommand run.
        /// </summary>
        IMediaRender _mRender;

        Timer _posTimer;

        DelegateCommand _recordCommand;
        DelegateCommand _stopCommand;
        DelegateCommand _saveFileCommand;

        IMediaCaptureInfo _selectedCapture;
        MediaTime _position = MediaTime.CreateFromSecondsInTicks(0);
        /// <summary>
        /// Default target used when no file was chosen through SaveFileCommand.
        /// </summary>
        string _filePath = @"D:\1.wav";

        #endregion

        #region Constructors

        public WaveRecordingViewModel() {}

        public WaveRecordingViewModel(IMediaSystem mediaSystem)
        {
            if ((_mSystem = mediaSystem) == null)
                throw new ArgumentNullException();

            // With no capture devices, SelectedCapture ends up null and RecordCommand stays
            // disabled, because its CanExecute needs a selection.
            Captures = _mSystem.GetItemsInfo<IMediaCaptureInfo>().ToDictionary(i => i, i => i.Name);
            // Assigning through the property raises RecordCommand's CanExecuteChanged, which also
            // creates that command on first use.
            SelectedCapture = Captures.Keys.FirstOrDefault();

            _posTimer = new Timer(40);
            _posTimer.Elapsed += PositionElapsed;
        }

        #endregion

        public string Name { get { return "Wave Recording"; } }

        public DelegateCommand RecordCommand
        {
            get
            {
                if (_recordCommand == null)
                    _recordCommand = new DelegateCommand(() =>
                    {
                        // A fake render pulls samples through the file writer, which is what makes
                        // the capture data get written.
                        _mCapture = _mSystem.CreateItem<IMediaCaptureInfo, IMediaCapture>(SelectedCapture);
                        var fWriter = _mSystem.CreateMediaFileWriterNode();
                        fWriter.SetMediaSource(_mCapture);
                        // The writer takes FilePath's value at this moment, so a path chosen while
                        // recording applies only to the next recording.
                        fWriter.Init(_filePath);
                        fWriter.Start();

                        _mRender = _mSystem.CreateFakeRender();
                        _mRender.SetMediaSource(fWriter);

                        // The chain is fully connected before capture and pulling start, so no
                        // early samples miss the writer.
                        _mCapture.Start();
                        _mRender.Start();

                        _posTimer.Start();

                        // With _mRender now set, Record becomes disabled and Stop becomes enabled.
                        CommandChangeState();
                    },
                        () => (SelectedCapture != null) && (_mRender == null));

                return _recordCommand;
            }
        }

        public DelegateCommand StopCommand
        {
            get
            {
                if (_stopCommand == null)
                    _stopCommand = new DelegateCommand(
                        () =>
                        {
                            // The render and the capture are disposed here; the position timer is
                            // stopped before releasing the capture and resetting Position.
                            if (_mRender != null)
                                _mRender.Dispose();
                            _mRender = null;
                            _posTimer.Stop();
                            // The field is cleared before Dispose, so a PositionElapsed tick that
                            // still runs returns at its null check. The capture is disposed only
                            // if its type implements IDisposable.
                            var capture = _mCapture as IDisposable;
                            _mCapture = null;
                            if (capture != null)
                                capture.Dispose();
                            Position = MediaTime.CreateFromSecondsInTicks(0);
                            CommandChangeState();
                        },
                        () => _mRender != null);
                return _stopCommand;
            }
        }

        /// <summary>
        /// Both commands' CanExecute depend on _mRender, so every change to that field must be
        /// followed by this call to refresh the buttons.
        /// </summary>
        private void CommandChangeState()
        {
            RecordCommand.RaiseCanExecuteChanged();
            StopCommand.RaiseCanExecuteChanged();
        }

        public DelegateCommand SaveFileCommand
        {
            get
            {
                if (_saveFileCommand == null)
                    _saveFileCommand = new DelegateCommand(() =>
                    {
                        var dialog = new SaveFileDialog
                        {
                            Filter = "WAV file (*.wav)|*.wav",
                        };

                        if (dialog.ShowDialog() != true)
                            return;

                        // Changing the path here does not affect a recording that is already in
                        // progress.
                        FilePath = dialog.FileName;
                    });
                return _saveFileCommand;
            }
        }

        public Dictionary<IMediaCaptureInfo, string> Captures { get; private set; }

        public IMediaCaptureInfo SelectedCapture
        {
            get { return _selectedCapture; }
            set
            {
                if (!SetProperty(ref _selectedCapture, value))
                    return;
                RecordCommand.RaiseCanExecuteChanged();
            }
        }

        public MediaTime Position
        {
            get { return _position; }
            set { SetProperty(ref _position, value); }
        }

        private void PositionElapsed(object sender, ElapsedEventArgs e)
        {
            // Ticks that arrive before recording starts, or after StopCommand cleared the capture,
            // leave Position unchanged.
            if (_mCapture == null)
                return;

            // The timer fires on a thread-pool thread, so Position changes arrive off the UI
            // thread.
            Position = _mCapture.CapturePosition;
        }

        public string FilePath
        {
            get { return _filePath; }
            set { SetProperty(ref _filePath, value); }
        }
    }
}
