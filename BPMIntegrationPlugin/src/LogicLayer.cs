/*
 * Runs one synchronization pass between the local database and the remote service. Users are sent
 * first. Remote covenantees and their legal persons are then merged into the database, and
 * mediaplans are actualized, filtered by modify date and sent. Report files prepared from the sent
 * mediaplans are uploaded last. BuildInstance wires a DataLayer, the remote client and a
 * ReportsPreparator that share one log stream and progress callback, and DoIntegration runs the
 * stages in an order each later stage depends on.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using BPMIntegrationPlugin.Models;
using D3API.Common.Helpers;
using Solrovan.Actions;
using Solrovan.Sys;
using MediaPlanner.ObjectModel;

namespace BPMIntegrationPlugin
{
    /// <summary>
    /// Instances come only from BuildInstance, because the constructor is private and the client
    /// needs an awaited Init.
    /// </summary>
    internal class LogicLayer
    {
        private readonly DataLayer _dataLayer;
        private readonly ReportsPreparator _reportsPreparator;
        private readonly BPMOnlineClient _client;
        private readonly D2LogStream _logStream;
        private readonly IProgressCallback _callback;
        private readonly IntegrationSettings _integrationSettings;

        /// <summary>
        /// The client's Init is awaited before any DataLayer is created, so a failed remote
        /// initialization opens no database. The preparator gets the factory delegate rather than
        /// the instance, so it can open its own DataLayer.
        /// </summary>
        public static async Task<LogicLayer> BuildInstance(IProgressCallback callback, IntegrationSettings integration_settings, string db_connection_string)
        {
            var log_stream = new D2LogStream(DebugLog.Implementation, MethodBase.GetCurrentMethod().DeclaringType?.Namespace);
            log_stream.Info("Sync", "Sync preparing");

            Func<DataLayer> data_layer_initializer = () => // Hack for Export for D2BackEnd (sqlite not support multithreading)
            {
                return new DataLayer(log_stream, callback, integration_settings).Init(db_connection_string);
            };

            var client = await (new BPMOnlineClient(log_stream, integration_settings).Init());
            var data_layer = data_layer_initializer();
            var reports_preparator = new ReportsPreparator(data_layer_initializer, log_stream, callback);

            return new LogicLayer(data_layer, reports_preparator, client, log_stream, callback, integration_settings);
        }

        private LogicLayer(DataLayer data_layer, ReportsPreparator reports_preparator, BPMOnlineClient client, D2LogStream log_stream, IProgressCallback callback, IntegrationSettings integration_settings)
        {
            _dataLayer = data_layer;
            _reportsPreparator = reports_preparator;
            _client = client;
            _logStream = log_stream;
            _callback = callback;
            _integrationSettings = integration_settings;
        }

        /// <summary>
        /// Starts true and is only ever set to false by a caught exception or a failed report;
        /// nothing here resets it.
        /// </summary>
        public bool State = true;

        /// <summary>
        /// Users are synced in their own try block, so a user failure still lets the remaining
        /// stages run. The later stages share one try block, so a throw in any of them skips the
        /// rest, including the timestamp update, and the stored sync date stays as it was.
        /// </summary>
        public async Task DoIntegration()
        {
            _logStream.Info("Sync", "Sync started");

            try
            {
                await SyncUsers();
            }
            catch (Exception exception)
            {
                State = false;
                _logStream.Log("Error", "Error {0}", exception.GetExpandedException());
                _logStream.Error("Sync users failed", "Sync users failed. For more details - see log");
            }

            try
            {
                await SyncCovenanties();
                var ready_for_send_mediaplans = await SyncMediaplans();
                await SyncReports(ready_for_send_mediaplans.Count);

                // Runs after SyncReports has drained the preparator, so FailedReports is complete
                // when the new sync date is chosen.
                UpdateTimestamp(ready_for_send_mediaplans);

                _logStream.Info("Sync", _callback.IsCancelled() ? "Sync canceled" : "Sync ended");
            }
            catch (Exception exception)
            {
                State = false;
                _logStream.Log("Error", "Error {0}", exception.GetExpandedException());
                _logStream.Error("Sync aborted", "Sync aborted. See log for more details/");

            }

            // Reached after both try blocks whether or not a stage threw, so the report preparator
            // is always stopped and joined.
            _reportsPreparator.CancelAndJoin(_dataLayer);
        }

        private async Task SyncUsers()
        {
            if (_callback.IsCancelled())
                return;

            var sw = Stopwatch.StartNew();
            _logStream.Info("Sync", "Sync users");

            await _client.SendUsers(_dataLayer.GetUsers());

            _logStream.Log("Sync users", $"Time {sw.Elapsed}");
        }

        /// <summary>
        /// Merges remote covenantees into the database. Matches are by Id against ID_number, and
        /// anything unmatched becomes a new object. Every matched covenantee is passed to
        /// UpdateCovenanties, whether or not it changed.
        /// </summary>
        private async Task SyncCovenanties()
        {
            if (_callback.IsCancelled())
                return;

            var sw = Stopwatch.StartNew();
            _logStream.Info("Sync", "Sync covenanties");

            var internal_covenanties = _dataLayer.GetCovenanties();
            var internal_organizations = _dataLayer.GetOrganizatios();

            var remote_covenanties = await _client.GetCovenanties();

            var remote_organizations = remote_covenanties.SelectMany(x => x.LegalPersons).ToList();
            // The covenantee map must exist before organizations are resolved, so a new
            // organization can point at the very Covenantee object (possibly unsaved) that
            // AddCovenanties will store.
            var covenantee_map = remote_covenanties.Select(covenantee => new Tuple<ImportCovenantee, Covenantee>(covenantee, FindCovenantee(internal_covenanties, covenantee))).ToList();

            var internal_organizations_map = remote_organizations
                .Select(organization => new Tuple<LegalPerson, Organization>(organization, FindOrganization(internal_organizations, covenantee_map, organization))).ToList();

            var new_covenanties = covenantee_map.Select(x => x.Item2).Where(x => x.IsNew()).ToList();
            var updated_covenanties = covenantee_map.Select(x => x.Item2).Where(x => !x.IsNew()).ToList();
            var new_organizations = internal_organizations_map.Select(x => x.Item2).Where(x => x.IsNew()).ToList();

            // Covenantees are added before organizations because new organizations reference them.
            _dataLayer.AddCovenanties(new_covenanties);
            _dataLayer.UpdateCovenanties(updated_covenanties);
            _dataLayer.AddOrganizations(new_organizations);

            _logStream.Log("Sync covenanties", $"Time {sw.Elapsed}");
        }


        /// <summary>
        /// Matches by case-insensitive name against the database. A new organization takes its
        /// covenantee from the first remote covenantee whose legal persons contain the same name,
        /// compared case-sensitively.
        /// </summary>
        private static Organization FindOrganization(List<Organization> internal_organizations, List<Tuple<ImportCovenantee, Covenantee>> map, LegalPerson organization)
        {
            var actual_organization = internal_organizations.FirstOrDefault(org => org.Name.Equals(organization.Name, StringComparison.InvariantCultureIgnoreCase));

            if (actual_organization == null)
            {
                actual_organization = new Organization
                {
                    Name = organization.Name,
                    LastSync = organization.LastSync,
                    Covenantee = map.Find(x => x.Item1.LegalPersons.Exists(y => y.Name.Equals(organization.Name))).Item2
                };
            }
            return actual_organization;
        }

        private static Covenantee FindCovenantee(List<Covenantee> internal_covenanties, ImportCovenantee covenantee)
        {
            // Database covenantees with a null ID_number can never match, so their remote
            // counterparts are created as new ones.
            var actual_covenantee = internal_covenanties.FirstOrDefault(cov => cov.ID_number != null && cov.ID_number.Equals(covenantee.Id, StringComparison.InvariantCultureIgnoreCase));

            if (actual_covenantee == null)
            {
                actual_covenantee = new Covenantee
                {
                    Name = covenantee.Name,
                    ID_number = covenantee.Id,
                    ResponsibleManager = new User(covenantee.ResponsibleManagerId)
                };
            }
            return actual_covenantee;
        }

        /// <summary>
        /// Returns an empty list on cancellation at any checkpoint, so SyncReports is told zero
        /// reports and UpdateTimestamp, which also checks cancellation, stores nothing.
        /// </summary>
        private async Task<List<ExportMediaPlan>> SyncMediaplans()
        {
            if (_callback.IsCancelled())
                return new List<ExportMediaPlan>();

            _logStream.Info("Sync mediaplans", "Sync mediaplans. It may take long time.");

            var swmp = Stopwatch.StartNew();

            var mediaplans_without_spots = GetSyncMediaplans();

            // All mediaplans are actualized remotely, before the modify-date filter narrows what
            // is sent.
            await _client.ActualizeMediaplans(mediaplans_without_spots);

            if (_callback.IsCancelled())
                return new List<ExportMediaPlan>();

            var mediaplans_for_upload = FilterForSend(mediaplans_without_spots);

            // The preparator receives the same list that is exported, and SyncReports later drains
            // its results.
            _reportsPreparator.PrepareReports(mediaplans_for_upload);

            await ExportMediaplans(mediaplans_for_upload);

            if (_callback.IsCancelled())
                return new List<ExportMediaPlan>();

            _logStream.Log("Sync mediaplans", $"Time {swmp.Elapsed}");

            return mediaplans_for_upload;
        }

        private List<ExportMediaPlan> GetSyncMediaplans()
        {
            var covenanties = _dataLayer.GetCovenanties();
            var mediaplans_without_spots = _dataLayer.GetMediaplansWithoutSpots(covenanties);

            return mediaplans_without_spots;
        }

        private List<ExportMediaPlan> FilterForSend(List<ExportMediaPlan> mediaplans)
        {
            // With incremental integration off, the cutoff is DateTime.MinValue, so under the
            // strict comparison every mediaplan with a later ModifyDate is sent.
            var modify_date = _integrationSettings.IncrementalIntegration ? _dataLayer.GetSynchronizedModifyDate() : DateTime.MinValue;

            var mediaplans_for_send = mediaplans.Where(x => x.ModifyDate > modify_date).ToList();
            return mediaplans_for_send;
        }

        private async Task ExportMediaplans(List<ExportMediaPlan> send_mediaplans)
        {
            // Mediaplans go out two at a time, and spots are filled only for the current chunk
            // just before it is sent.
            var chunked_send_mediaplans = LogicLayer.Partition(send_mediaplans, 2);

            foreach (var mediaplans in chunked_send_mediaplans)
            {
                if (_callback.IsCancelled())
                    return;

                _dataLayer.FillSpots(mediaplans);
                await _client.SendMediaplans(mediaplans);
            }
        }

        public static IEnumerable<List<T>> Partition<T>(IList<T> source, int size)
        {
            // The loop runs Ceiling(Count / size) times. For example, 5 items with size 2 give
            // 2.5, rounded up to 3 chunks, taken at Skip(0), Skip(2) and Skip(4) with sizes 2, 2
            // and 1. An empty source yields nothing, and size must be positive.
            for (int i = 0; i < Math.Ceiling((double)source.Count / size); i++)
                yield return new List<T>(source.Skip(size * i).Take(size));
        }

        private async Task SyncReports(int reports_count)
        {
            if (_callback.IsCancelled())
                return;

            var sw = Stopwatch.StartNew();
            _logStream.Info("Sync reports", "Sync reports. It may take long time.");
            _logStream.Log("Sync reports", $"{reports_count} reports will send");

            Tuple<ExportMediaPlan, string> report;
            // GetReportBlocking waits for the next prepared report and returns null when there are
            // no more, which ends the loop.
            while ((report = _reportsPreparator.GetReportBlocking()) != null)
            {
                if (_callback.IsCancelled())
                    return;

                try
                {
                    // The whole file is read into memory and Base64-encoded for the request body.
                    var file_data = Convert.ToBase64String(File.ReadAllBytes(report.Item2));

                    await _client.SendMediaplanFile(new ExportMediaplanFileData
                    {
                        File = file_data, 
                        Name = Path.GetFileName(report.Item2), 
                        MdbId = report.Item1.MdbId
                    });
                }
                catch (Exception exception)
                {
                    State = false;
                    // Recording the mediaplan lets UpdateTimestamp move the sync date back so the
                    // mediaplan is sent again next time.
                    _reportsPreparator.AddFailedReport(report.Item1);
                    _logStream.Log("Error", "Error {0}", exception.GetExpandedException());
                    _logStream.Error("Sync reports", "Sync reports. Report {0} sending failed", report.Item1);
                }
                // The report file is deleted whether sending succeeded or failed.
                _dataLayer.DeleteReportFile(report);
            }

            _logStream.Log("Sync reports", $"Time {sw.Elapsed}");
        }

        /// <summary>
        /// A failed report sets the stored date to 5 seconds before the oldest failed ModifyDate.
        /// For example, a failure at 10:00:00 stores 09:59:55, and FilterForSend's strict
        /// comparison then picks the mediaplan up again. With no failures, the latest sent
        /// ModifyDate is stored. If nothing was sent, the date is left unchanged.
        /// </summary>
        private void UpdateTimestamp(List<ExportMediaPlan> sended_mediaplans)
        {
            if (_callback.IsCancelled())
                return;

            if (_reportsPreparator.FailedReports.Any())
            {
                State = false;
                _dataLayer.SetSynchronizedModifyDate(_reportsPreparator.FailedReports.Min(x => x.ModifyDate).AddSeconds(-5));
            }
            else if (sended_mediaplans.Any())
            {
                _dataLayer.SetSynchronizedModifyDate(sended_mediaplans.Max(x => x.ModifyDate));
            }
        }
    }
}
