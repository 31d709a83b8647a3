// What the GSelector web reference (GSImportExportService) names and no slice of it held: the fields behind its completion
// events (the events' accessors name them; the completion callbacks raise an event through its field), the call
// GetDatabases that the GSelector adapter makes, and the check of a local web service address that its constructor and
// Url make.
namespace IntegrationAdapter.GSelectorRefence {

    public partial class GSImportExportService {
        private ImportStationBreaksCompletedEventHandler hd;
        private ImportStationControlEventsCompletedEventHandler he;
        private ImportStationScheduleCompletedEventHandler hf;
        private ImportStationScheduleAndBroadcastCompletedEventHandler hg;
        private ImportStationScheduleForReconciliationCompletedEventHandler hh;
        private ImportStationScheduleRunSchedulerAndBroadcastCompletedEventHandler hi;
        private GetSongsCompletedEventHandler hj;
        private GetSynchronizedSongsCompletedEventHandler hk;
        private GetModifiedSongsCompletedEventHandler hl;
        private GetStationSongsCompletedEventHandler hm;
        private GetSynchronizedStationSongsCompletedEventHandler hn;
        private GetModifiedStationSongsCompletedEventHandler ho;
        private GetLinksCompletedEventHandler hp;
        private GetStationLinksCompletedEventHandler hq;
        private GetSynchronizedLinksCompletedEventHandler hr;
        private GetSynchronizedStationLinksCompletedEventHandler hs;
        private GetModifiedLinksCompletedEventHandler ht;
        private GetModifiedStationLinksCompletedEventHandler hu;
        private GetStationBreaksCompletedEventHandler hv;
        private GetSynchronizedStationBreaksCompletedEventHandler hw;
        private GetStationControlEventsCompletedEventHandler hx;
        private GetSynchronizedStationControlEventsCompletedEventHandler hy;
        private GetStationScheduleCompletedEventHandler hz;
        private GetStationScheduleForDataExchangeCompletedEventHandler ia;
        private GetCurrentDateTimeCompletedEventHandler ib;
        private GetStationsCompletedEventHandler ic;
        private GetStationsForSongCompletedEventHandler ie;
        private FindSongCompletedEventHandler ig;
        private FindSongByIDCompletedEventHandler ih;
        private FindSongByMediaIDCompletedEventHandler ii;
        private FindSongByReferenceCompletedEventHandler ij;
        private FindStationSongCompletedEventHandler ik;
        private FindStationSongByIDCompletedEventHandler il;
        private FindStationSongByMediaIDCompletedEventHandler im;
        private FindStationSongByReferenceCompletedEventHandler io;
        private FindLinkCompletedEventHandler ip;
        private FindStationLinkCompletedEventHandler iq;
        private FindLinkByIDCompletedEventHandler ir;
        private FindStationLinkByIDCompletedEventHandler it;
        private FindLinkByMediaIDCompletedEventHandler iu;
        private FindLinksByRelatedSongAttributeCompletedEventHandler iv;
        private FindStationLinkByMediaIDCompletedEventHandler iw;
        private FindLinkByReferenceCompletedEventHandler ix;
        private FindStationLinkByReferenceCompletedEventHandler iy;
        private FindStationBreakCompletedEventHandler iz;
        private FindStationBreakByIDCompletedEventHandler ja;
        private FindStationBreakByReferenceCompletedEventHandler jb;
        private FindStationControlCompletedEventHandler jc;
        private FindStationControlByIDCompletedEventHandler jd;
        private FindStationControlByReferenceCompletedEventHandler je;
        private CreateStationScheduleCompletedEventHandler jf;
        private UnscheduleStationCompletedEventHandler jg;
        private SetScheduleStatusCompletedEventHandler jh;
        private HoldSongsCompletedEventHandler ji;
        private HoldStationLinksCompletedEventHandler jj;
        private DeleteStationControlEventsCompletedEventHandler jk;
        private CloseConnectionCompletedEventHandler jl;
        private GetSynchronizedStationSongIDsCompletedEventHandler jm;
        private GetSynchronizedStationLinkIDsCompletedEventHandler jn;
        private GetStationSongsByIDCompletedEventHandler jo;
        private GetSongsByIDCompletedEventHandler jp;
        private GetLinksByIDCompletedEventHandler jq;
        private GetStationLinksByIDCompletedEventHandler jr;
        private GetSystemInfoCompletedEventHandler js;
        private ImportPolicyCompletedEventHandler jt;
        private GetPolicyCompletedEventHandler ju;
        private GetSynchronizedPolicyCompletedEventHandler jv;
        private GetSpecificPolicyCompletedEventHandler jw;
        private GetSpecificSynchronizedPolicyCompletedEventHandler jx;
        private AcknowledgeDeactivationSynchronizationCompletedEventHandler jy;
        private GetGlobalSettingsCompletedEventHandler jz;
        private SetGlobalSettingsCompletedEventHandler ka;
        private GetSongsForDeactivationCompletedEventHandler kb;
        private GetLinksForDeactivationCompletedEventHandler kc;
        private DeactivateSongsCompletedEventHandler kd;
        private DeactivateLinksCompletedEventHandler ke;
        private GetStationBrowseListEntriesCompletedEventHandler kf;
        private GetStationBrowseListsCompletedEventHandler kg;
        private ImportStationBrowseListEntriesCompletedEventHandler kh;
        private DoLicenseCompletedEventHandler ki;
        private IsDMCAEnabledCompletedEventHandler kj;
        private UpdateStationDmcaExemptRecordlabelsCompletedEventHandler kk;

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
