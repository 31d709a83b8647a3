/*
 * Holds the client and service names as shared read-only strings.
 */
namespace ValueRemoteSource.Client
{
    public static class Constants
    {
        public static readonly string ValueRemoteSourceClient = "ValueRemoteSource.Client";
        public static readonly string ValueRemoteSourceService = "ValueRemoteSource.Service";
    }
}
