/*
 * Message texts for exceptions raised by the media nodes. MediaFileWriterNode throws
 * MediaSourceException when no source is set, and SetMediaSource throws the texts for an already
 * installed source and a null source.
 */
namespace TORBEVIA.Media
{
  public class MediaSystemConstants
  {
    public const string MediaSourceCanNotNull = "Source can not be a null";
    public const string MediaSourceAlreadyInstalled = "Media Source is already installed";
    public const string MediaSourceException = "IMediaSource can not be a null. Please set media source";
    /// <summary>
    /// The remaining texts state input requirements: a single audio stream with one channel at
    /// 16000, 16-bit fixed little-endian, while MediaSourceNotSupportedFormat also admits float
    /// little-endian.
    /// </summary>
    public const string MediaSourceCountException = "Could't handle multiple streams. Please set only one media stream";
    public const string MediaSourceFormatFormatException = "Accepted format of stream is audio. Please set only audio media stream";
    public const string MediaSourceFormatFormatFloatException = "Accepted format of stream is PCM_Fixed_LE. Please convert to PCM_Fixed_LE";
    public const string MediaSourceFormatFormatChannelsException = "Accepted format of stream contains only one Chanels. Please set only one chanels";
    public const string MediaSourceFormatFormatFreqException = "Accepted format of stream freq is 16000. Please convert to 16000";
    public const string MediaSourceFormatFormatBitPerSampleException = "Accepted format of stream BitPerSample is 16 bit. Please convert to 16 bit";
    public const string MediaSampleBufferException = "MediaSample buffer must equals to packet buffer";
    public const string MediaSourceNotSupportedFormat = "Media Source must be Fixed Le or Float LE";
  }
}
