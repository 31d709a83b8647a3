/*
 * Wraps a web service in which each call takes plain station, schedule or item IDs and returns its
 * response as one string. Imports send XML text the same way, and dates travel as strings whose
 * format is left to the implementation.
 */
namespace IntegrationAdapter
{
    /// <summary>
    /// Interfaz del WebService Nexus
    /// </summary>
    public interface IServiceWraper
    {
        string GetConsiderationElements(int stationID, int schedID, string categoryGroup, string dateAndHour, int position, int topNElements, int mode, int entryTypeID);
        string GetModifiedStationLinks(int stationID, string dateTimeFrom);
        string GetModifiedStationSongs(int stationID, string dateTimeFrom);
        string GetStationSongs(int stationID);
        string GetSpecificPolicy(int stationID, int policyType);
        string GetStationLinks(int stationID);
        /// <summary>
        /// Takes an array of link IDs so that several links come back in one call, and
        /// GetStationSongsByID does the same for songs.
        /// </summary>
        string GetStationLinksByID(int stationID, int[] arrLinkID);
        string GetStations();
        string GetStationSchedule(int stationID, int schedID, string strDateTimeFrom, string strDateTimeTo, bool details, bool ignorePastSchedule);
        string GetStationSongsByID(int stationID, int[] arrSongID);
        string ImportStationLinks(string xmlIn, int stationID);
        /// <summary>
        /// The three flags are passed along with the station, the schedule and the XML text.
        /// </summary>
        string ImportStationScheduleForReconciliation(int stationID, int schedID, string xmlIn, bool createEvents, bool activateEvents, bool notify);
        string ImportStationSongs(string xmlIn, int stationID);
        string GetStationBreaks(int stationID);
        string FindStationSongByMediaID(int stationID, string mediaID);
        string FindStationLinkByMediaID(int stationID, string mediaID);
    }
}
