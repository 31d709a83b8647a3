/*
 * Plays one media file at a time through a single render taken from the media system when the
 * player is built. Open disposes any earlier reader, decodes the new file to 44.1 kHz stereo float
 * samples and attaches it to the render. Play, Stop and Pause act only while a file is open, and
 * Close detaches and clears everything.
 */
using System;

using System.ComponentModel.Composition;

using TORBEVIA.Core;
using TORBEVIA.Media.Contracts;

namespace TORBEVIA.Media {
  /// <summary>
  /// Because of the NonShared policy, each import gets its own player, render and reader.
  /// </summary>
  [Export(typeof(ISimpleMediaPlayer))]
  [PartCreationPolicy(CreationPolicy.NonShared)]
  class SimpleMediaPlayer : ISimpleMediaPlayer {
    private readonly IMediaSystem MediaSystem;

    private IMediaRender MediaRender;

    private IMediaReader MediaFile;

    [ImportingConstructor]
    public SimpleMediaPlayer(IMediaSystem _MediaSystem, ICreatingParams prms) {
      if (_MediaSystem == null) { throw new ArgumentNullException("MediaSystem"); }

      this.MediaSystem = _MediaSystem;
      
      // With null info, CreateItem takes the first render info offered by the first matching
      // render factory.
      MediaRender = MediaSystem.CreateItem<IMediaRenderInfo, IMediaRender>(null, prms);
    }

    public void Open(string fileName) {
      if (MediaFile != null) { MediaFile.Dispose(); }
      var storedFormat = new AudioFormat(44100, 2, "pcm.float.le", 32);

      MediaFile = MediaSystem.CreateMediaReaderWithDecoder(fileName, MediaReaderType.FFMpeg, storedFormat);
      MediaRender.SetMediaSource(MediaFile);
      Duration = TimeSpan.FromSeconds(MediaFile.Duration.Seconds);
      Source = fileName;
    }

    public void Close() {
      if (MediaFile != null) { MediaFile.Dispose(); }

      MediaFile = null;
      MediaRender.SetMediaSource(null);
      Duration = TimeSpan.Zero;
      Source = null;
    }

    public void Play() {
      // Source is set only by Open, so this does nothing before a file is opened or after Close.
      if (Source != null) {
        MediaRender.Start();
      }
    }

    public void Stop() {
      if (Source != null) {
        MediaRender.Stop();
      }
    }

    public void Pause() {
      if (Source != null) {
        MediaRender.Pause();
      }
    }

    public TimeSpan Position {
      get {
        if (MediaFile == null) {
          return TimeSpan.Zero;
        }
        return TimeSpan.FromSeconds(MediaFile.Position.Seconds);
      }
      set {
        // The new position keeps the reader's current sampling period and replaces only its
        // seconds.
        var pos = new MediaTime(0, MediaFile.Position.SamplingPeriod);
        pos.Seconds = value.TotalSeconds;
        MediaFile.Position = pos;
      }
    }

    public TimeSpan Duration { get; protected set; }
    public string Source { get; protected set; }
  }
}
