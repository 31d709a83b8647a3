namespace Solrovan.Plugins
{
    /// <summary>
    /// The audio log editor (Track2) as a service of the station's service provider: it opens a
    /// project over a stream's audio log. Times are UTC file times.
    /// </summary>
    public interface ITrack2Service
    {
        void OpenTrack2(Track2ServiceParams track_params);
    }

    public class Track2ServiceParams
    {
        public string ScheduleName { get; set; }
        public string StreamName { get; set; }
        /// <summary>The folder of the stream's audio log.</summary>
        public string Path { get; set; }
        public long ProjectBegin { get; set; }
        public long ZoneStart { get; set; }
        public long BlockBegin { get; set; }
        public long BlockEnd { get; set; }
        public long ZoneEnd { get; set; }
        public long ProjectEnd { get; set; }
    }
}
