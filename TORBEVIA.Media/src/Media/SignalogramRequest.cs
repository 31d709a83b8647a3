/*
 * A signalogram request: the scale values of SignalogramScaleInfo plus flags for gain, fades and
 * gain list, and two sets of marks.
 */
using System;

namespace TORBEVIA.Media
{
  public class SignalogramRequest : SignalogramScaleInfo, IEquatable<SignalogramRequest>
  {
    public SignalogramRequest(long pixelSize) : base(pixelSize) { }

    public SignalogramRequest(long pixelSize, long fromPixel, long numPixels) : base(pixelSize, fromPixel, numPixels) {}

    public bool ApplyGain {get;set;}
    public bool ApplyFades { get; set; }
    public bool ApplyGainList { get; set; }
    public Schedule.Types.IMediaMarks Marks { get; set; }
    public Schedule.Types.IMediaMarks Marks2 { get; set; }

    /// <summary>
    /// Two requests are equal when their three scale values and three flags match. Marks and Marks2
    /// are not compared, so requests that differ only in marks count as equal.
    /// </summary>
    public bool Equals(SignalogramRequest other)
    {
      if (other == null) return false;

      if (PixelSize != other.PixelSize || FromPixel != other.FromPixel || NumPixels != other.NumPixels) return false;
      if (ApplyGain != other.ApplyGain || ApplyFades != other.ApplyFades || ApplyGainList != other.ApplyGainList) return false;

      return true;
    }
  }
}
