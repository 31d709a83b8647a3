namespace TORBEVIA.Media
{
    /// <summary> Where an UDP capture receives its RTP stream (and its reserve stream), and in what format. </summary>
    public struct UdpCaptureEndpoints
    {
        public string IPString;
        public int Port;
        public string IpStringReserve;
        public int PortReserve;
        public IMediaFormat Format;
        public int SamplesPerPacket;
    }
}
