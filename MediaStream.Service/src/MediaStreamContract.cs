/*
 * Serves audio over WCF: it opens playback streams for media items or files and stores uploaded
 * streams as new media items. Its services are filled in by the shared composition container when
 * it is built, and it writes to its own log stream. For playback, an audio source is built at the
 * configured rate and channel count, then handed to a new stream render whose output stream goes
 * back to the caller. For uploads, the stream is saved to voice-track or archive storage, the call
 * is logged, and a media item is built from the saved path.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using TORBEVIA.Core;
using TORBEVIA.Media;
using TORBEVIA.Schedule.Types;
using Configurator;
using MediaStreamBase;
using System.ServiceModel;

namespace MediaStream.Service
{
  /// <summary>
  /// One instance handles every call, and calls may run on it at the same time, so its only state
  /// is the imported services and the readonly log stream.
  /// </summary>
  [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single,
                   ConcurrencyMode = ConcurrencyMode.Multiple)]
  public class MediaStreamContract : IStreamService
  {
    [Import(RequiredCreationPolicy = CreationPolicy.Shared)]
    private IMediaSystem MediaSystem { get; set; }

    [Import(RequiredCreationPolicy = CreationPolicy.Shared)]
    private IDebugLog DebugLog { get; set; }

    [Import(RequiredCreationPolicy = CreationPolicy.Shared)]
    private SettingsManager SettingsManager { get; set; }

    [Import(RequiredCreationPolicy = CreationPolicy.Shared)]
    private IScheduleTypesFactory ScheduleTypesFactory { get; set; }

    private readonly IDebugLogStream _debugLogStream;

    public MediaStreamContract()
    {
      // Imports must be filled before the next line runs, since DebugLog is null until the
      // container sets these private properties.
      AppComposer.Current.Container.SatisfyImportsOnce(this);
      _debugLogStream = DebugLog.GetStream(GetType().Name);
    }

    /// <summary>
    /// The source must be set before Start; the render object itself is not kept, and only its
    /// StreamSource goes back to the caller.
    /// </summary>
    private Stream GetStream(IMediaSource source, ICreatingParams par)
    {
      var stream_render = MediaSystem.CreateStreamRender(par);
      stream_render.SetMediaSource(source);
      stream_render.Start();
      return stream_render.StreamSource;
    }

    public Stream GetStreamMedia(IMediaItem media_item)
    {
      // The rate comes from the D2 settings and the channel count from the hardcoded settings, the
      // same pair GetStreamFile uses for its decode format.
      var source = MediaSystem.CreateCompleteSource(media_item, SettingsManager.D2SettingsInstance.AudioRate,
                                                    SettingsManager.HardcodedSettingsInstance.AudioChannels);
      return GetStream(source, new CreatingParams("WCF media stream: " + media_item.File.File));
    }

    public Stream GetStreamFile(string file_path)
    {
      // The file is decoded to 32-bit little-endian float PCM at the configured rate and channel
      // count.
      var fmt = new AudioFormat(SettingsManager.D2SettingsInstance.AudioRate,
                                        SettingsManager.HardcodedSettingsInstance.AudioChannels,
                                        "pcm.float.le", 32, 0);
      var source = MediaSystem.CreateMediaReaderWithDecoder(file_path, MediaReaderType.FileOrUrl, fmt, null);
      return GetStream(source, new CreatingParams("WCF media stream: " + file_path));
    }

    public D3UploadResponse SendStream(D3UploadStream to_server)
    {
      string path;

      // Voice tracks go under D2Root, and the archive, partition and category fields are not used
      // for them.
      if (to_server.IsVoiceTrack)
      {
        var vt_dir = SettingsManager.HardcodedSettingsInstance.D2Root;
        path = MediaSystem.PutVoiceTrackToStorage(to_server.FileName, vt_dir, to_server.MediaStream);
      }
      else
      {
        // Other uploads go to the storage picked by archive, partition and category.
        var storage = SettingsManager.D2SettingsInstance.GetStorage(to_server.Archive, to_server.Partition,
                                                                    to_server.Category);
        path = MediaSystem.PutSrcToStorage(to_server.FileName, storage, to_server.MediaStream);
      }
      _debugLogStream.Write(LogLevelEnum.Info, string.Format("Put file {0} to storage {1}",
                                                             to_server.FileName, path), "SendStream");
      // The item is built from the path the storage call returned, not from the uploaded FileName.
      var mediaItem = CreateMediaItem(path);

      _debugLogStream.Write(LogLevelEnum.Info, string.Format("Create IMediaItem {0}",
                                                             mediaItem), "SendStream");

      return new D3UploadResponse { MediaItem = mediaItem };
    }

    public IMediaItem CreateMediaItem(string file_path)
    {
      return ScheduleTypesFactory.CreateMediaItemFromFile(file_path);
    }
  }
}
