namespace TORBEVIA.Media
{
    /// <summary> Kind of a media format. FormatsSize counts the kinds; a sample of that kind carries no media. </summary>
    public enum EMediaFormatType
    {
        Audio,
        Video,
        FormatsSize
    }

    public enum EAudioFormatType
    {
        Undefined,
        PcmFixedPoint,
        PcmFloatPoint,
        Compressed
    }

    public enum EVideoFormatType
    {
        Undefined,
        YUV,
        RGB,
        Compressed
    }

    public enum EByteOrder
    {
        LittleEndian,
        BigEndian
    }

    public enum EPixelRepresentation
    {
        Unknown,
        YUYV422,
        UYVY422,
        YUVJ444P,
        YUV422P,
        YUVJ422P,
        YUVJ420P,
        RGB24,
        BGR24,
        RGBA,
        RGBX,
        RGB565LE,
        RGB48BE,
        RGBPAL8
    }

    /// <summary>
    /// Which reader the media system opens a file with. FileReader and File are the reader of the file factories (NAudio);
    /// FileOrUrl (a file or a stream's address) and OnlyAudio (the audio of a file) let the media system choose, as Auto.
    /// </summary>
    public enum MediaReaderType
    {
        Auto,
        FFMpeg,
        NAudio,
        FileReader = NAudio,
        File = NAudio,
        FileOrUrl = Auto,
        OnlyAudio = Auto
    }

    public enum MediaDecoderType
    {
        Auto,
        FFMpeg,
        NAudio
    }

    /// <summary> Channels of a stereo signal, numbered from 1; Right is also their count. </summary>
    public enum AudioChannel
    {
        Left = 1,
        Right = 2
    }

    /// <summary> What the PFL source mixes: nothing, the recorded (In), the played (Out) or both. </summary>
    public enum MixType
    {
        None,
        In,
        Out,
        Full
    }

    /// <summary> State of a render, capture, writer or channel; the parts name some states in more than one way. </summary>
    public enum MediaTransportState
    {
        None,
        Idle = None,
        Initialized,
        Started,
        Start = Started,
        Playing = Started,
        Paused,
        Pause = Paused,
        Stopped,
        Stop = Stopped,
        Ready = Stopped,
        Completed,
        End = Completed,
        Ended = Completed,
        EndOfStream = Completed,
        Error,
        Failed = Error,
        Invalid
    }

    public enum StreamProcessorState
    {
        Normal,
        Pass,
        Flush
    }

    /// <summary> Whether an RTP stream arrives at a UDP capture. </summary>
    public enum RtpStreamStateType
    {
        Closed,
        Undefined,
        Absent,
        Present
    }

    /// <summary> Sample format of a signalogram cache file. </summary>
    public enum SignalogramCacheFormat
    {
        Float,
        Short
    }
}
