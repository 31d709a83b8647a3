/*
 * Lets the user pick a source media file and a WAV destination, then converts the source's first
 * stream through the chosen encoder into the destination on a background task. The encoder choices
 * are read from the media system at construction, and the first one is preselected. Setting either
 * path makes EncodeCommand re-query its availability, which needs both paths to be non-empty.
 * While converting, the busy indicator is published true at the start and false once the work
 * finishes or fails. Progress is recomputed for each written sample as a percentage of the source
 * duration.
 */
using TORBEVIA.Core;
using TORBEVIA.Media;
using Infrastructure.Events;
using Infrastructure.Prism;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MediaSystemDemo.ViewModels
{
    internal class FormatConversionViewModel : NotificationObjectEx, IName
    {
        #region Fields

        IMediaSystem _mediaSystem;
        IDebugLogStream _debugLogStream;
        /// <summary>
        /// Event handle taken once from the aggregator; publishing true or false toggles the shared
        /// busy indicator around a conversion.
        /// </summary>
        BusyIndicatorEvent _busyIndicatorEvent;

        string _sourcePath;
        string _destPath;

        DelegateCommand _setSourceCommand;
        DelegateCommand _setDestinationCommand;

        IMediaEncoderInfo _selectedEncoder;
        double _progress;
        DelegateCommand _encodeCommand;

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves the services and MediaEncoders null; only the other constructor prepares the
        /// object for encoding.
        /// </summary>
        public FormatConversionViewModel() { }

        public FormatConversionViewModel(IDebugLog debugLog, IMediaSystem mediaSystem, IEventAggregator evtAgr)
        {
            // The assignment inside the condition stores mediaSystem before it is tested, so
            // _mediaSystem is already set when the check passes.
            if ((debugLog == null) || ((_mediaSystem = mediaSystem) == null))
                throw new ArgumentNullException();

            // The stream is named after the runtime type, here "FormatConversionViewModel".
            _debugLogStream = debugLog.GetStream(GetType().Name);
            _busyIndicatorEvent = evtAgr.GetEvent<BusyIndicatorEvent>();

            // Keyed by the encoder info object, with its Name as the displayed value; ToDictionary
            // throws ArgumentException if the same info object is listed twice.
            MediaEncoders = _mediaSystem.GetItemsInfo<IMediaEncoderInfo>().ToDictionary(i => i, i => i.Name);
            // Null when the media system reports no encoders.
            SelectedEncoder = MediaEncoders.Keys.FirstOrDefault();
        }

        #endregion

        #region Public properties

        public string Name { get { return "Format Conversion"; } }

        public string SourcePath
        {
            get { return _sourcePath; }
            set
            {
                // SetProperty returns false for an unchanged value, which skips the needless
                // CanExecute refresh.
                if (!SetProperty(ref _sourcePath, value))
                    return;
                EncodeCommand.RaiseCanExecuteChanged();
            }
        }

        public string DestPath
        {
            get { return _destPath; }
            set
            {
                if (!SetProperty(ref _destPath, value))
                    return;
                EncodeCommand.RaiseCanExecuteChanged();
            }
        }

        public DelegateCommand SetSourceCommand
        {
            get
            {
                if (_setSourceCommand == null)
                {
                    _setSourceCommand = new DelegateCommand(() =>
                    {
                        // Reuses the playback filter, which formats to "All supported media
                        // extensions (*.wav;*.aiff;*.mp3;*.aac)|*.wav;*.aiff;*.mp3;*.aac".
                        var openFileDialog = new OpenFileDialog
                        {
                            Filter = string.Format(PlayBackViewModel.SupportedExtsMask, PlayBackViewModel.SupportedExts),
                        };

                        // ShowDialog returns bool?, so "!= true" treats both cancel (false) and
                        // null as no selection.
                        if (openFileDialog.ShowDialog() != true)
                            return;

                        SourcePath = openFileDialog.FileName;
                    });
                }
                return _setSourceCommand;
            }
        }

        public DelegateCommand SetDestinationCommand
        {
            get
            {
                if (_setDestinationCommand == null)
                {
                    _setDestinationCommand = new DelegateCommand(() =>
                    {
                        var saveFileDialog = new SaveFileDialog
                        {
                            Filter = "WAV file (*.wav)|*.wav",
                        };

                        if (saveFileDialog.ShowDialog() != true)
                            return;

                        DestPath = saveFileDialog.FileName;
                    });
                }
                return _setDestinationCommand;
            }
        }

        public IMediaEncoderInfo SelectedEncoder
        {
            get { return _selectedEncoder; }
            set { SetProperty(ref _selectedEncoder, value); }
        }

        public Dictionary<IMediaEncoderInfo, string> MediaEncoders { get; private set; }

        public double Progress
        {
            get { return _progress; }
            set { SetProperty(ref _progress, value); }
        }

        public DelegateCommand EncodeCommand
        {
            get
            {
                if (_encodeCommand == null)
                {
                    // The second lambda enables the command only when both paths are non-empty; it
                    // does not check that the files exist.
                    _encodeCommand = new DelegateCommand(
                        () =>
                        {
                            // The work runs on the thread pool and is not awaited, so the command
                            // returns at once and every exception has to be caught inside.
                            Task.Run(() =>
                            {
                                _busyIndicatorEvent.Publish(true);
                                IMediaReader mediaFile;
                                try
                                {
                                    // If the reader cannot be created, the error is logged and
                                    // busy is cleared here, because the later finally does not
                                    // cover this block.
                                    mediaFile =
                                        _mediaSystem.CreateMediaReader(_sourcePath, MediaReaderType.FileReader, null, null);
                                }
                                catch (Exception ex)
                                {
                                    _debugLogStream.WriteException(ex, null, "EncodeCommand");
                                    _busyIndicatorEvent.Publish(false);
                                    return;
                                }

                                try
                                {
                                    // Only the first stream is encoded; First throws on an empty
                                    // stream list, and the catch below logs it.
                                    var sourceStream = mediaFile.Streams.First();
                                    var encoder = _mediaSystem.CreateItem<IMediaEncoderInfo, IMediaEncoder>(_selectedEncoder);
                                    // The chain is reader -> encoder node (output in the media
                                    // system's default audio format) -> file writer, which pulls
                                    // samples through it.
                                    var encoderNode = _mediaSystem.CreateEncoderNode(encoder, _mediaSystem.DefaultAudioFormat);
                                    encoderNode.SetMediaSource(mediaFile);
                                    encoderNode.InStream = sourceStream;
                                    var fileWriter = _mediaSystem.CreateMediaFileWriterNode();
                                    try
                                    {
                                        fileWriter.SetMediaSource(encoderNode);
                                        // The writer must be initialised with the destination path
                                        // before Start.
                                        fileWriter.Init(_destPath);
                                        fileWriter.Start();

                                        var duration = mediaFile.Duration;
                                        // Samples are pulled until an invalid one marks the end;
                                        // each sample is disposed once its timestamp has been
                                        // read.
                                        for (MediaSample mSample; (mSample = fileWriter.GetMediaSample()).IsValid();)
                                        {
                                            // For example, a sample at position 22050 of a
                                            // duration of 88200 gives 100 * 22050 / 88200 = 25.
                                            // Progress is set from the background thread.
                                            Progress = 100d * mSample.TimeStamp.SamplePosition / duration.SamplePosition;
                                            mSample.Dispose();
                                        }
                                        // Forced to 100 because the last sample's timestamp can
                                        // fall short of the duration.
                                        Progress = 100;
                                    }
                                    finally
                                    {
                                        // The writer is stopped and disposed even when encoding
                                        // throws.
                                        fileWriter.Stop();
                                        fileWriter.Dispose();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Failures after the reader is opened are logged under the
                                    // "EncodeCommand" tag and are not rethrown.
                                    _debugLogStream.WriteException(ex, null, "EncodeCommand");
                                }
                                finally
                                {
                                    // Busy is cleared after both success and failure.
                                    _busyIndicatorEvent.Publish(false);
                                }
                            });
                        },
                        () => !string.IsNullOrEmpty(_sourcePath) && !string.IsNullOrEmpty(_destPath));
                }
                return _encodeCommand;
            }
        }

        #endregion
    }
}
