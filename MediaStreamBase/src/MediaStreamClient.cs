/*
 * Client that calls the stream service through a single channel factory, built in the constructor
 * for streamed transfer and exported as one shared instance. Each public method checks the factory
 * and then runs one service call through SafeCallerHelper.SafeCallWCF, copying the result into a
 * local. The error callback only logs, so a failed call leaves the result null. CreateSignalogram
 * fetches the file stream and then its media item for the duration before handing both to the
 * media system. Dispose closes the factory once.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.ComponentModel.Composition;

using D3Services.Base;
using TORBEVIA.Core;
using TORBEVIA.Media;
using TORBEVIA.Schedule.Types;

namespace MediaStreamBase
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(MediaStreamClient))]
    public class MediaStreamClient : IDisposable
    {
        private readonly SettingsManager _settingsManager;
        private readonly IMediaSystem _mediaSystem;
        private readonly string _serviceUrl;
        private readonly IDebugLogStream _debugStream;

        /// <summary>
        /// Built once in the constructor and shared by every call; it is closed or aborted in
        /// Dispose.
        /// </summary>
        private readonly ChannelFactory<IStreamService> _mediaChannelFactory;
        /// <summary>
        /// Set on the first Dispose so later calls return at once.
        /// </summary>
        private bool _isDisposed;

        [ImportingConstructor]
        public MediaStreamClient(IDebugLog debug_log, SettingsManager manager, IMediaSystem media_system)
        {
            _settingsManager = manager;
            _mediaSystem = media_system;
            _debugStream = debug_log.GetStream(GetType().Name);

            // An empty URL is only logged; construction continues and the factory is still built
            // from it.
            _serviceUrl = _settingsManager.Services.GetDefaultServiceUrl("MediaStreamServiceHostControl");
            if (String.IsNullOrEmpty(_serviceUrl))
            {
                _debugStream.Write(LogLevelEnum.Error, "Media Stream Service url is empty!");
            }
            // Streamed transfer mode lets the Stream-typed operations pass content without
            // buffering whole messages.
            _mediaChannelFactory = ChannelsFactoryHelper.CreateFactory<IStreamService>(_serviceUrl, System.ServiceModel.TransferMode.Streamed);
        }

        public Stream GetWcfStream(IMediaItem media_item)
        {
            // The factory is readonly and set only in the constructor, so this fires only if the
            // helper returned null. In that case it throws rather than returning null like a
            // failed call.
            if (_mediaChannelFactory == null)
                throw new NotSupportedException("MediaStreamService: ChannelFactory<IStreamService> == null");

            // Assigned inside the callback; it stays null if the call fails before assigning it.
            Stream resultStream = null;
            SafeCallerHelper.SafeCallWCF<IStreamService>(_mediaChannelFactory, (service) =>
            {
                resultStream = service.GetStreamMedia(media_item);
            }, exception =>
            {
                _debugStream.WriteException(exception, null, "GetWcfStream");
            });

            return resultStream;
        }

        public IMediaItem CreateMediaItem(Stream src_stream, string file_name, int archive, int partition, int category)
        {
            if (_mediaChannelFactory == null)
                throw new NotSupportedException("MediaStreamService: ChannelFactory<IStreamService> == null");

            // The caller's stream becomes the message body and is not disposed here.
            D3UploadStream d3_upload_stream = new D3UploadStream(src_stream, file_name, archive, partition, category);
            IMediaItem media_item = null;

            SafeCallerHelper.SafeCallWCF<IStreamService>(_mediaChannelFactory,
                                                        //Выполнить:
                                                        (service) =>
                                                        {
                                                            D3UploadResponse upload_response = service.SendStream(d3_upload_stream);
                                                            media_item = upload_response.MediaItem;

                                                        },
                                                        //при ошибке:
                                                        exception =>
                                                        {
                                                            _debugStream.WriteException(exception, null, "CreateMediaItem");
                                                        });
            return media_item;
        }

        /// <summary>
        /// Sends only the path; no content is uploaded from this side.
        /// </summary>
        public IMediaItem CreateMediaItem(string file_path)
        {
            if (_mediaChannelFactory == null)
                throw new NotSupportedException("MediaStreamService: ChannelFactory<IStreamService> == null");

            IMediaItem media_item = null;
            SafeCallerHelper.SafeCallWCF<IStreamService>(_mediaChannelFactory, service =>
            {
                media_item = service.CreateMediaItem(file_path);
            }, exception =>
            {
                _debugStream.WriteException(exception, null, "CreateMediaItem");
            });
            return media_item;
        }

        public IMediaItem CreateMediaItem(Stream src_stream, string file_name)
        {
            if (_mediaChannelFactory == null)
                throw new NotSupportedException("MediaStreamService: ChannelFactory<IStreamService> == null");

            IMediaItem media_item = null;

            // The two-argument constructor marks this as a voice track, so Archive, Partition and
            // Category go out as 0.
            D3UploadStream d3_upload_stream = new D3UploadStream(src_stream, file_name);

            SafeCallerHelper.SafeCallWCF<IStreamService>(_mediaChannelFactory,
                                                        //Выполнить:
                                                        (service) =>
                                                        {
                                                            D3UploadResponse upload_response = service.SendStream(d3_upload_stream);
                                                            media_item = upload_response.MediaItem;

                                                        },
                                                        //при ошибке:
                                                        exception =>
                                                        {
                                                            _debugStream.WriteException(exception, null, "CreateMediaItem");
                                                        });
            return media_item;
        }

        public ISignalogramSource CreateSignalogram(string file_path)
        {
            if (_mediaChannelFactory == null)
                throw new NotSupportedException("MediaStreamService: ChannelFactory<IStreamService> == null");

            // Checked before any service call and outside SafeCallWCF, so a zero in either setting
            // reaches the caller as ArgumentException. For example, AudioRate 44100 with
            // AudioChannels 0 throws.
            if (_settingsManager.D2SettingsInstance.AudioRate == 0 || _settingsManager.HardcodedSettingsInstance.AudioChannels == 0)
                throw new ArgumentException(string.Format("AudioRate has default value {0} or AudioChannels has default value {1}",
                    _settingsManager.D2SettingsInstance.AudioRate,
                    _settingsManager.HardcodedSettingsInstance.AudioChannels));

            ISignalogramSource signalogram_source = null;
            SafeCallerHelper.SafeCallWCF<IStreamService>(_mediaChannelFactory, service =>
            {
                // Fetching the stream first means a missing file ends the call without a second
                // request.
                Stream source_stream = service.GetStreamFile(file_path);
                if (source_stream == null)
                    return;

                try
                {
                    // A second request on the same channel supplies the item whose Marks.Duration
                    // the signalogram needs.
                    IMediaItem media = service.CreateMediaItem(file_path);
                    if (media == null)
                    {
                        // Without a media item the open stream would be left behind, so it is
                        // disposed before returning null.
                        source_stream.Dispose();
                        return;
                    }

                    // On success the stream is not disposed here but is passed to the media system
                    // with the base directory and audio settings.
                    signalogram_source = _mediaSystem.CreateSignalogram(source_stream, media.Marks.Duration,
                        AppDomain.CurrentDomain.BaseDirectory,
                        _settingsManager.D2SettingsInstance.AudioRate, _settingsManager.HardcodedSettingsInstance.AudioChannels);
                }
                catch
                {
                    // Any failure closes the stream and then rethrows so the error callback still
                    // logs it.
                    source_stream.Dispose();
                    throw;
                }

            }, exception =>
            {
                _debugStream.WriteException(exception, null, "CreateSignalogram");
            });

            return signalogram_source;
        }

        #region IDisposable
        public void Dispose()
        {
            if (_isDisposed)
                return;

            // Set before closing so a Close that throws is not attempted again by a later Dispose.
            _isDisposed = true;

            if (_mediaChannelFactory == null)
                return;

            try
            {
                // Only an opened factory is closed; one in any other state is left as it is.
                if (_mediaChannelFactory.State == CommunicationState.Opened)
                    _mediaChannelFactory.Close();
            }
            catch (Exception exception)
            {
                _debugStream.WriteException(exception, null, "Dispose");
                // After Close has thrown, Abort tears the factory down without a graceful close.
                _mediaChannelFactory.Abort();
            }
        }
        #endregion
    }
}
