/*
 * A sink that pairs one source with a position on a timeline. GetMediaSample pulls from the source
 * with a null context, or gives MediaSample.InvalidValue while no source is set. Disposing empties
 * SamplesQueue, disposing each sample, and then disposes the source.
 */
using System;
using System.Collections.Concurrent;
using TORBEVIA.Core;

namespace TORBEVIA.Media
{
  public class MediaTimelineSink : IMediaTimelineSink
  {
    private IMediaSource _source;

    public MediaTimelineSink(string id, MediaTime pos, ICreatingParams prms = null)
    {
      Id = id;
      PosOnTimeline = pos;
      Name = prms != null ? prms.RuntimeId : string.Empty;
    }

    public MediaSample GetMediaSample()
    {
      return _source == null ? MediaSample.InvalidValue : _source.GetMediaSample(null);
    }

    public string Id { get; private set; }
    public MediaTime PosOnTimeline { get; private set; }

    /// <summary>
    /// Unlike the public SetMediaSource, this also replaces the timeline position. Neither checks
    /// for an earlier or null source, and this one always returns true.
    /// </summary>
    bool IMediaTimelineSink.SetMediaSource(IMediaSource source, MediaTime timeline_pos)
    {
      _source = source;
      PosOnTimeline = timeline_pos;
      return true;
    }

    public readonly ConcurrentQueue<MediaSample> SamplesQueue = new ConcurrentQueue<MediaSample>();

    #region IMediaSink specific implementation

    public void SetMediaSource(IMediaSource source)
    {
      _source = source;
    }

    public IMediaSource GetMediaSource()
    {
      return _source;
    }

    #endregion

    public void Reset()
    {
      // This sink has no reset; every call throws NotSupportedException.
      throw new NotSupportedException();
    }

    #region IName implementation

    public string Name { get; private set; }
    private string _toStringVal;
    public override string ToString()
    {
      return string.IsNullOrEmpty(_toStringVal)
        ? (_toStringVal = string.Format("{0}.{1}", GetType().Name, Name).TrimEnd('.'))
        : _toStringVal;
    }

    #endregion
    private bool _isDisposed;
    public void Dispose()
    {
      // The guard keeps a second call from disposing queued samples or the source twice.
      if (_isDisposed) return;
      _isDisposed = true;

      MediaSample mediaSampe;
      while (SamplesQueue.TryDequeue(out mediaSampe))
      {
        mediaSampe.Dispose();
      }

      if (_source != null)
        _source.Dispose();
    }
  }
}
