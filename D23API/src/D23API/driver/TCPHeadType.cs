namespace D23API.driver
{
    /// <summary>
    /// Kind of a frame of the event server's TCP protocol, written in the frame head after the size.
    /// </summary>
    public enum TCPHeadType : uint
    {
        MESSAGE = 1,
    }
}
