// What the GSelector web reference (GSImportExportService) names and no slice of it held: the fields behind its completion
// events (the events' accessors name them; the completion callbacks raise an event through its field), the call
// GetDatabases that the GSelector adapter makes, and the check of a local web service address that its constructor and
// Url make.
namespace IntegrationAdapter.GSelectorRefence {

    public partial class GSImportExportService {
        private ImportStationBreaksCompletedEventHandler importStationBreaksCompleted;
        private ImportStationControlEventsCompletedEventHandler importStationControlEventsCompleted;
        private ImportStationScheduleCompletedEventHandler importStationScheduleCompleted;
        private ImportStationScheduleAndBroadcastCompletedEventHandler importStationScheduleAndBroadcastCompleted;
        private ImportStationScheduleForReconciliationCompletedEventHandler importStationScheduleForReconciliationCompleted;
        private ImportStationScheduleRunSchedulerAndBroadcastCompletedEventHandler importStationScheduleRunSchedulerAndBroadcastCompleted;
        private GetSongsCompletedEventHandler getSongsCompleted;
        private GetSynchronizedSongsCompletedEventHandler getSynchronizedSongsCompleted;
        private GetModifiedSongsCompletedEventHandler getModifiedSongsCompleted;
        private GetStationSongsCompletedEventHandler getStationSongsCompleted;
        private GetSynchronizedStationSongsCompletedEventHandler getSynchronizedStationSongsCompleted;
        private GetModifiedStationSongsCompletedEventHandler getModifiedStationSongsCompleted;
        private GetLinksCompletedEventHandler getLinksCompleted;
        private GetStationLinksCompletedEventHandler getStationLinksCompleted;
        private GetSynchronizedLinksCompletedEventHandler getSynchronizedLinksCompleted;
        private GetSynchronizedStationLinksCompletedEventHandler getSynchronizedStationLinksCompleted;
        private GetModifiedLinksCompletedEventHandler getModifiedLinksCompleted;
        private GetModifiedStationLinksCompletedEventHandler getModifiedStationLinksCompleted;
        private GetStationBreaksCompletedEventHandler getStationBreaksCompleted;
        private GetSynchronizedStationBreaksCompletedEventHandler getSynchronizedStationBreaksCompleted;
        private GetStationControlEventsCompletedEventHandler getStationControlEventsCompleted;
        private GetSynchronizedStationControlEventsCompletedEventHandler getSynchronizedStationControlEventsCompleted;
        private GetStationScheduleCompletedEventHandler getStationScheduleCompleted;
        private GetStationScheduleForDataExchangeCompletedEventHandler getStationScheduleForDataExchangeCompleted;
        private GetCurrentDateTimeCompletedEventHandler getCurrentDateTimeCompleted;
        private GetStationsCompletedEventHandler getStationsCompleted;
        private GetStationsForSongCompletedEventHandler getStationsForSongCompleted;
        private FindSongCompletedEventHandler findSongCompleted;
        private FindSongByIDCompletedEventHandler findSongByIDCompleted;
        private FindSongByMediaIDCompletedEventHandler findSongByMediaIDCompleted;
        private FindSongByReferenceCompletedEventHandler findSongByReferenceCompleted;
        private FindStationSongCompletedEventHandler findStationSongCompleted;
        private FindStationSongByIDCompletedEventHandler findStationSongByIDCompleted;
        private FindStationSongByMediaIDCompletedEventHandler findStationSongByMediaIDCompleted;
        private FindStationSongByReferenceCompletedEventHandler findStationSongByReferenceCompleted;
        private FindLinkCompletedEventHandler findLinkCompleted;
        private FindStationLinkCompletedEventHandler findStationLinkCompleted;
        private FindLinkByIDCompletedEventHandler findLinkByIDCompleted;
        private FindStationLinkByIDCompletedEventHandler findStationLinkByIDCompleted;
        private FindLinkByMediaIDCompletedEventHandler findLinkByMediaIDCompleted;
        private FindLinksByRelatedSongAttributeCompletedEventHandler findLinksByRelatedSongAttributeCompleted;
        private FindStationLinkByMediaIDCompletedEventHandler findStationLinkByMediaIDCompleted;
        private FindLinkByReferenceCompletedEventHandler findLinkByReferenceCompleted;
        private FindStationLinkByReferenceCompletedEventHandler findStationLinkByReferenceCompleted;
        private FindStationBreakCompletedEventHandler findStationBreakCompleted;
        private FindStationBreakByIDCompletedEventHandler findStationBreakByIDCompleted;
        private FindStationBreakByReferenceCompletedEventHandler findStationBreakByReferenceCompleted;
        private FindStationControlCompletedEventHandler findStationControlCompleted;
        private FindStationControlByIDCompletedEventHandler findStationControlByIDCompleted;
        private FindStationControlByReferenceCompletedEventHandler findStationControlByReferenceCompleted;
        private CreateStationScheduleCompletedEventHandler createStationScheduleCompleted;
        private UnscheduleStationCompletedEventHandler unscheduleStationCompleted;
        private SetScheduleStatusCompletedEventHandler setScheduleStatusCompleted;
        private HoldSongsCompletedEventHandler holdSongsCompleted;
        private HoldStationLinksCompletedEventHandler holdStationLinksCompleted;
        private DeleteStationControlEventsCompletedEventHandler deleteStationControlEventsCompleted;
        private CloseConnectionCompletedEventHandler closeConnectionCompleted;
        private GetSynchronizedStationSongIDsCompletedEventHandler getSynchronizedStationSongIDsCompleted;
        private GetSynchronizedStationLinkIDsCompletedEventHandler getSynchronizedStationLinkIDsCompleted;
        private GetStationSongsByIDCompletedEventHandler getStationSongsByIDCompleted;
        private GetSongsByIDCompletedEventHandler getSongsByIDCompleted;
        private GetLinksByIDCompletedEventHandler getLinksByIDCompleted;
        private GetStationLinksByIDCompletedEventHandler getStationLinksByIDCompleted;
        private GetSystemInfoCompletedEventHandler getSystemInfoCompleted;
        private ImportPolicyCompletedEventHandler importPolicyCompleted;
        private GetPolicyCompletedEventHandler getPolicyCompleted;
        private GetSynchronizedPolicyCompletedEventHandler getSynchronizedPolicyCompleted;
        private GetSpecificPolicyCompletedEventHandler getSpecificPolicyCompleted;
        private GetSpecificSynchronizedPolicyCompletedEventHandler getSpecificSynchronizedPolicyCompleted;
        private AcknowledgeDeactivationSynchronizationCompletedEventHandler acknowledgeDeactivationSynchronizationCompleted;
        private GetGlobalSettingsCompletedEventHandler getGlobalSettingsCompleted;
        private SetGlobalSettingsCompletedEventHandler setGlobalSettingsCompleted;
        private GetSongsForDeactivationCompletedEventHandler getSongsForDeactivationCompleted;
        private GetLinksForDeactivationCompletedEventHandler getLinksForDeactivationCompleted;
        private DeactivateSongsCompletedEventHandler deactivateSongsCompleted;
        private DeactivateLinksCompletedEventHandler deactivateLinksCompleted;
        private GetStationBrowseListEntriesCompletedEventHandler getStationBrowseListEntriesCompleted;
        private GetStationBrowseListsCompletedEventHandler getStationBrowseListsCompleted;
        private ImportStationBrowseListEntriesCompletedEventHandler importStationBrowseListEntriesCompleted;
        private DoLicenseCompletedEventHandler doLicenseCompleted;
        private IsDMCAEnabledCompletedEventHandler isDMCAEnabledCompleted;
        private UpdateStationDmcaExemptRecordlabelsCompletedEventHandler updateStationDmcaExemptRecordlabelsCompleted;

        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetDatabases", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetDatabases() {
            object[] results = this.Invoke("GetDatabases", new object[0]);
            return ((string)(results[0]));
        }

        private bool IsLocalFileSystemWebService(string url) {
            if (string.IsNullOrEmpty(url)) {
                return false;
            }
            var ws_uri = new System.Uri(url);
            return ws_uri.Port >= 1024 && string.Compare(ws_uri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0;
        }
    }
}
