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
