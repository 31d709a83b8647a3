namespace TORBEVIA.Media
{
    public static class MediaTransportExtension
    {
        /// <summary> Resumes a paused transport; one that runs already is left as it is. </summary>
        public static bool Continue(this IMediaTransport transport)
        {
            return transport.State == MediaTransportState.Paused && transport.Start();
        }
    }
}
