/*
 * Wraps a GSImportExportService proxy behind IServiceWraper, forwarding each call with its
 * arguments unchanged and returning the service's string result as is. The constructor can copy
 * server, instance, database and database GUID from a GSelectorDatabase into a ConnectionHeader on
 * the proxy, so later calls through that proxy carry those values. The song and link import
 * methods also write their method name and the XML they send to the console before forwarding.
 */
using System;
using IntegrationAdapter.GSelectorRefence;

namespace IntegrationAdapter
{

    /// <summary>
    /// Connection target values as plain public fields; none of them is checked before being copied
    /// into the header.
    /// </summary>
    public class GSelectorDatabase
    {
        public String Server;

        public String Instance;

        public String Database;

        public String DbGuid;
    }
    public class GsServiceWrapper : IServiceWraper
    {
        /// <summary>
        /// The constructor sets the header on this same proxy instance, so the caller's proxy
        /// carries that header afterwards too.
        /// </summary>
        private readonly GSImportExportService _exportService;
        
        public GsServiceWrapper(GSImportExportService export_service, GSelectorDatabase dbase = null)
        {
            _exportService = export_service;
            // With a null dbase no header is assigned, and whatever header the proxy already has
            // stays in effect.
            if (dbase != null)
            {
                var c = new ConnectionHeader();
                c.ServerName = dbase.Server;
                c.InstanceName = dbase.Instance;
                c.DatabaseName = dbase.Database;
                c.DatabaseGuid = dbase.DbGuid;
                // The header is assigned before any call is made, so every request through this
                // proxy includes these four values.
                _exportService.ConnectionHeaderValue = c;
            }
        }

        public string GetStations()
        {
            return _exportService.GetStations();
        }

        public string GetSpecificPolicy(int station_id, int policy_type)
        {
            return _exportService.GetSpecificPolicy(station_id, policy_type);
        }

        /// <summary>
        /// date_time_from is passed on as a string without parsing, so its format is left to the
        /// service to accept or reject.
        /// </summary>
        public string GetModifiedStationSongs(int station_id, string date_time_from)
        {
            return _exportService.GetModifiedStationSongs(station_id, date_time_from);
        }

        public string GetModifiedStationLinks(int station_id, string date_time_from)
        {
            return _exportService.GetModifiedStationLinks(station_id, date_time_from);
        }

        /// <summary>
        /// All eight arguments are forwarded in the same order; none is range-checked here.
        /// </summary>
        public string GetConsiderationElements(int stationID, int schedID, string categoryGroup, string dateAndHour,
            int position, int topNElements, int mode, int entryTypeID)
        {
            return _exportService.GetConsiderationElements(stationID, schedID, categoryGroup, dateAndHour,
                    position, topNElements, mode, entryTypeID);
        }

        public string GetStationLinks(int stationID)
        {
            return _exportService.GetStationLinks(stationID);
        }

        public string GetStationLinksByID(int stationID, int[] arrLinkID)
        {
            return _exportService.GetStationLinksByID(stationID, arrLinkID);
        }

        public string GetStationSchedule(int stationID, int schedID, string strDateTimeFrom, string strDateTimeTo, bool details, bool ignorePastSchedule)
        {
            return _exportService.GetStationSchedule(stationID, schedID, strDateTimeFrom, strDateTimeTo, details, ignorePastSchedule);
        }

        public string GetStationSongs(int stationID)
        {
            return _exportService.GetStationSongs(stationID);
        }

        public string GetStationSongsByID(int stationID, int[] arrSongID)
        {
            return _exportService.GetStationSongsByID(stationID, arrSongID);
        }

        public string ImportStationLinks(string xmlIn, int stationID)
        {
            // The whole xmlIn payload is printed before the import, so large batches produce
            // equally large console output.
            Console.WriteLine("ImportStationLinks");
            Console.WriteLine(xmlIn);
            return _exportService.ImportStationLinks(xmlIn, stationID);
        }

        public string ImportStationScheduleForReconciliation(int stationID, int schedID, string xmlIn, bool createEvents, bool activateEvents, bool notify)
        {
            return _exportService.ImportStationScheduleForReconciliation(stationID, schedID, xmlIn, createEvents, activateEvents, notify);
        }

        public string ImportStationSongs(string xmlIn, int stationID)
        {
            // Same console echo as the link import, followed by the song import call.
            Console.WriteLine("ImportStationSongs");
            Console.WriteLine(xmlIn);
            return _exportService.ImportStationSongs(xmlIn, stationID);
        }

        public string GetStationBreaks(int stationID)
        {
            return _exportService.GetStationBreaks(stationID);
        }

        public string FindStationSongByMediaID(int stationID, string mediaID)
        {
            return _exportService.FindStationSongByMediaID(stationID, mediaID);
        }

        public string FindStationLinkByMediaID(int stationID, string mediaID)
        {
            return _exportService.FindStationLinkByMediaID(stationID, mediaID);
        }
    }
}
