using System;
using TORBEVIA.Core;

namespace TORBEVIA.Media
{
  /// <summary>
  /// Sink that records each position set on it in _setPosition; it owns a buffer cache that it
  /// disposes.
  /// </summary>
  public class MediaSeekCorrectorNode : MediaSinkBase, IMediaSeekCorrectorNode
  {
    private IMediaSystem _mediaSystem;
    private IMediaBufferCache _mediaBufferCache;

    private MediaTime? _setPosition;

    public MediaSeekCorrectorNode(IMediaSystem meSys, IDebugLog debugLog, ICreatingParams prms) : base(debugLog, prms)
    {
      if (meSys == null)
        throw new ArgumentNullException();

      _mediaSystem = meSys;
      _mediaBufferCache = _mediaSystem.CreateMediaBufferCache(GetType().Name);
    }

    #region overrided from MediaSink base 
    public override MediaTime Position
    {
      get { return base.Position; }

      set
      {
        base.Position = value;
        _setPosition = value;
      }
    }

#endregion

    /// <summary> Passes the samples of its source on; after a seek it drops what the source gives from before
    /// the position set and cuts the sample that spans it, so that output starts at that position. </summary>
    public MediaSample GetMediaSample(IMediaSampleContext context)
    {
      if (_mediaSource == null)
        throw new Exception(_mediaSeekException);
      while (true)
      {
        var sample = _mediaSource.GetMediaSample(context);
        if (!sample.IsValid() || !_setPosition.HasValue)
          return sample;
        var format = sample.Stream.Format as IAudioFormat;
        if (format == null || !format.IsPcmFormat())
          return sample;

        var position = _setPosition.Value;
        position.ChangeSampleDuration(sample.TimeStamp.SamplingPeriod);
        var end = sample.TimeStamp + sample.Duration;
        if (end <= position)
        {
          sample.Dispose();
          continue;
        }
        _setPosition = null;
        if (sample.TimeStamp >= position)
          return sample;

        // The head of the sample lies before the position: the rest goes out in a new sample.
        var skip = (position - sample.TimeStamp).SamplePosition;
        var blockAlign = (int)format.BlockAlign();
        var size = sample.Buffer.DataSize - (int)skip * blockAlign;
        var result = new MediaSample(sample.Stream, _mediaBufferCache.ObtainMediaBuffer(size), position, end - position);
        result.Buffer.CopyFrom(IntPtr.Add(sample.Buffer.Data, (int)skip * blockAlign), size);
        sample.Dispose();
        return result;
      }
    }

    /// <summary>
    /// The base is disposed first, then the buffer cache; nulling it makes a repeated Dispose skip
    /// it.
    /// </summary>
    public override void Dispose()
    {
 	    base.Dispose();

       if (_mediaBufferCache != null)
      {
        _mediaBufferCache.Dispose();
        _mediaBufferCache = null;
      }
    }
  }
}
