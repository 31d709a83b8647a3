using System;
using System.Collections.Generic;

namespace TORBEVIA.Media
{
  /// <summary>
  /// Stream description. Its identity is the stream ID plus the format; the timeline position is
  /// mutable and is not part of equality.
  /// </summary>
  public class MediaStream : IMediaStream
  {
    #region props

    private MediaTime timelinePos;
    private readonly string _streamID;
    private readonly IMediaFormat _format;

    #endregion

    #region .ctor

    /// <summary>
    /// Both the ID and the format are required. The timeline starts at zero in the format's
    /// sampling period.
    /// </summary>
    public MediaStream(string streamID, IMediaFormat format)
    {
      if (string.IsNullOrEmpty(_streamID = streamID))
        throw new ArgumentNullException();

      if ((_format = format) == null)
        throw new ArgumentNullException();

      timelinePos = new MediaTime(0, _format.SamplingPeriod);
    }

    #endregion

    public MediaTime TimelinePos { get { return timelinePos; } set { timelinePos = value; } }
    public string StreamId { get { return _streamID; } }
    public IMediaFormat Format { get { return _format; } }

    #region IEquatable implementation functions

    public bool Equals(IMediaStream other)
    {
      return InternalEquals(this, other);
    }

    /// <summary>
    /// The same identity for object.Equals, which the stream processors compare a sample's stream with: a source
    /// that makes its stream again (a capture that restarts) keeps the stream of its processors.
    /// </summary>
    public override bool Equals(object obj)
    {
      return InternalEquals(this, obj as IMediaStream);
    }

    public override int GetHashCode()
    {
      return _streamID.GetHashCode();
    }

    /// <summary>
    /// Two nulls are equal. TimelinePos is ignored, so streams at different positions compare
    /// equal.
    /// </summary>
    public static bool InternalEquals(IMediaStream t, IMediaStream o)
    {
      if (t == null) return o == null;
      if (o == null) return false;

      if (ReferenceEquals(t, o)) return true;
      if (t.StreamId != o.StreamId) return false;

      return EqualityComparer<IMediaFormat>.Default.Equals(t.Format, o.Format);
    }
    #endregion
  }
}
