namespace IntegrationAdapter.GSelectorRefence {
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1099.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="GSImportExportServiceSoap", Namespace="http://www.rcsworks.com/webservices/gselector/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(_ConnectionHeader))]
    public partial class GSImportExportService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private ConnectionHeader connectionHeaderValueField;
        
        private System.Threading.SendOrPostCallback GetElementsForFillOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetConsiderationElementsOperationCompleted;
        
        private System.Threading.SendOrPostCallback RetestPositionOperationCompleted;
        
        private System.Threading.SendOrPostCallback RetestCurrentPositionOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetHistoryOperationCompleted;
        
        private System.Threading.SendOrPostCallback ImportConsiderationChangesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAssetsByGuidOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetStationAssetsByGuidOperationCompleted;
        
        private System.Threading.SendOrPostCallback ImportSongsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ImportStationSongsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ImportStationSongsMetaDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback ImportLinksOperationCompleted;
        
        private System.Threading.SendOrPostCallback ImportStationLinksOperationCompleted;
        
        private System.Threading.SendOrPostCallback ImportStationLinksMetaDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback ImportStationBreaksOperationCompleted;
        
        private System.Threading.SendOrPostCallback ImportStationControlEventsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ImportStationScheduleOperationCompleted;
        
        private System.Threading.SendOrPostCallback ImportStationScheduleAndBroadcastOperationCompleted;
        
        private System.Threading.SendOrPostCallback ImportStationScheduleForReconciliationOperationCompleted;
        
        private System.Threading.SendOrPostCallback ImportStationScheduleRunSchedulerAndBroadcastOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSongsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSynchronizedSongsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetModifiedSongsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetStationSongsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSynchronizedStationSongsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetModifiedStationSongsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLinksOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetStationLinksOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSynchronizedLinksOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSynchronizedStationLinksOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetModifiedLinksOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetModifiedStationLinksOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetStationBreaksOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSynchronizedStationBreaksOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetStationControlEventsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSynchronizedStationControlEventsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetStationScheduleOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetStationScheduleForDataExchangeOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCurrentDateTimeOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetStationsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetStationsForSongOperationCompleted;
        
        private System.Threading.SendOrPostCallback FindSongOperationCompleted;
        
        private System.Threading.SendOrPostCallback FindSongByIDOperationCompleted;
        
        private System.Threading.SendOrPostCallback FindSongByMediaIDOperationCompleted;
        
        private System.Threading.SendOrPostCallback FindSongByReferenceOperationCompleted;
        
        private System.Threading.SendOrPostCallback FindStationSongOperationCompleted;
        
        private System.Threading.SendOrPostCallback FindStationSongByIDOperationCompleted;
        
        private System.Threading.SendOrPostCallback FindStationSongByMediaIDOperationCompleted;
        
        private System.Threading.SendOrPostCallback FindStationSongByReferenceOperationCompleted;
        
        private System.Threading.SendOrPostCallback FindLinkOperationCompleted;
        
        private System.Threading.SendOrPostCallback FindStationLinkOperationCompleted;
        
        private System.Threading.SendOrPostCallback FindLinkByIDOperationCompleted;
        
        private System.Threading.SendOrPostCallback FindStationLinkByIDOperationCompleted;
        
        private System.Threading.SendOrPostCallback FindLinkByMediaIDOperationCompleted;
        
        private System.Threading.SendOrPostCallback FindLinksByRelatedSongAttributeOperationCompleted;
        
        private System.Threading.SendOrPostCallback FindStationLinkByMediaIDOperationCompleted;
        
        private System.Threading.SendOrPostCallback FindLinkByReferenceOperationCompleted;
        
        private System.Threading.SendOrPostCallback FindStationLinkByReferenceOperationCompleted;
        
        private System.Threading.SendOrPostCallback FindStationBreakOperationCompleted;
        
        private System.Threading.SendOrPostCallback FindStationBreakByIDOperationCompleted;
        
        private System.Threading.SendOrPostCallback FindStationBreakByReferenceOperationCompleted;
        
        private System.Threading.SendOrPostCallback FindStationControlOperationCompleted;
        
        private System.Threading.SendOrPostCallback FindStationControlByIDOperationCompleted;
        
        private System.Threading.SendOrPostCallback FindStationControlByReferenceOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateStationScheduleOperationCompleted;
        
        private System.Threading.SendOrPostCallback UnscheduleStationOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetScheduleStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback HoldSongsOperationCompleted;
        
        private System.Threading.SendOrPostCallback HoldStationLinksOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteStationControlEventsOperationCompleted;
        
        private System.Threading.SendOrPostCallback CloseConnectionOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSynchronizedStationSongIDsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSynchronizedStationLinkIDsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetStationSongsByIDOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSongsByIDOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLinksByIDOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetStationLinksByIDOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSystemInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback ImportPolicyOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetPolicyOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSynchronizedPolicyOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSpecificPolicyOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSpecificSynchronizedPolicyOperationCompleted;
        
        private System.Threading.SendOrPostCallback AcknowledgeDeactivationSynchronizationOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetGlobalSettingsOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetGlobalSettingsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSongsForDeactivationOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLinksForDeactivationOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeactivateSongsOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeactivateLinksOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetStationBrowseListEntriesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetStationBrowseListsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ImportStationBrowseListEntriesOperationCompleted;
        
        private System.Threading.SendOrPostCallback DoLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsDMCAEnabledOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateStationDmcaExemptRecordlabelsOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateDmcaExemptRecordlabelsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDatabasesOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public GSImportExportService() {
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public ConnectionHeader ConnectionHeaderValue {
            get {
                return this.connectionHeaderValueField;
            }
            set {
                this.connectionHeaderValueField = value;
            }
        }
        
        /// <remarks/>
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        /// <remarks/>
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }

        /// <remarks/>
        public event GetElementsForFillCompletedEventHandler GetElementsForFillCompleted;
        
        /// <remarks/>
        public event GetConsiderationElementsCompletedEventHandler GetConsiderationElementsCompleted;
        
        /// <remarks/>
        public event RetestPositionCompletedEventHandler RetestPositionCompleted;
        
        /// <remarks/>
        public event RetestCurrentPositionCompletedEventHandler RetestCurrentPositionCompleted;
        
        /// <remarks/>
        public event GetHistoryCompletedEventHandler GetHistoryCompleted;
        
        /// <remarks/>
        public event ImportConsiderationChangesCompletedEventHandler ImportConsiderationChangesCompleted;
        
        /// <remarks/>
        public event GetAssetsByGuidCompletedEventHandler GetAssetsByGuidCompleted;
        
        /// <remarks/>
        public event GetStationAssetsByGuidCompletedEventHandler GetStationAssetsByGuidCompleted;
        
        /// <remarks/>
        public event ImportSongsCompletedEventHandler ImportSongsCompleted;
        
        /// <remarks/>
        public event ImportStationSongsCompletedEventHandler ImportStationSongsCompleted;
        
        /// <remarks/>
        public event ImportStationSongsMetaDataCompletedEventHandler ImportStationSongsMetaDataCompleted;
        
        /// <remarks/>
        public event ImportLinksCompletedEventHandler ImportLinksCompleted;
        
        /// <remarks/>
        public event ImportStationLinksCompletedEventHandler ImportStationLinksCompleted;
        
        /// <remarks/>
        public event ImportStationLinksMetaDataCompletedEventHandler ImportStationLinksMetaDataCompleted;
    }
}
