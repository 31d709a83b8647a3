namespace IntegrationAdapter.GSelectorRefence {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(_ConnectionHeader))]
    public partial class GSImportExportService : System.Web.Services.Protocols.SoapHttpClientProtocol {

        /// <remarks/>
        public void ImportPolicyAsync(int stationID, string policyXML, object userState) {
            if ((this.ImportPolicyOperationCompleted == null)) {
                this.ImportPolicyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnImportPolicyOperationCompleted);
            }
            this.InvokeAsync("ImportPolicy", new object[] {
                        stationID,
                        policyXML}, this.ImportPolicyOperationCompleted, userState);
        }
        
        private void OnImportPolicyOperationCompleted(object arg) {
            if ((this.importPolicyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.importPolicyCompleted(this, new ImportPolicyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetPolicy", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetPolicy(int stationID) {
            object[] results = this.Invoke("GetPolicy", new object[] {
                        stationID});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetPolicyAsync(int stationID) {
            this.GetPolicyAsync(stationID, null);
        }
        
        /// <remarks/>
        public void GetPolicyAsync(int stationID, object userState) {
            if ((this.GetPolicyOperationCompleted == null)) {
                this.GetPolicyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetPolicyOperationCompleted);
            }
            this.InvokeAsync("GetPolicy", new object[] {
                        stationID}, this.GetPolicyOperationCompleted, userState);
        }
        
        private void OnGetPolicyOperationCompleted(object arg) {
            if ((this.getPolicyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getPolicyCompleted(this, new GetPolicyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetSynchronizedPolicy", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        public string GetSynchronizedPolicy(int stationID, int automationSystemType) {
            object[] results = this.Invoke("GetSynchronizedPolicy", new object[] {
                        stationID,
                        automationSystemType});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetSynchronizedPolicyAsync(int stationID, int automationSystemType) {
            this.GetSynchronizedPolicyAsync(stationID, automationSystemType, null);
        }
        
        /// <remarks/>
        public void GetSynchronizedPolicyAsync(int stationID, int automationSystemType, object userState) {
            if ((this.GetSynchronizedPolicyOperationCompleted == null)) {
                this.GetSynchronizedPolicyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSynchronizedPolicyOperationCompleted);
            }
            this.InvokeAsync("GetSynchronizedPolicy", new object[] {
                        stationID,
                        automationSystemType}, this.GetSynchronizedPolicyOperationCompleted, userState);
        }
        
        private void OnGetSynchronizedPolicyOperationCompleted(object arg) {
            if ((this.getSynchronizedPolicyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getSynchronizedPolicyCompleted(this, new GetSynchronizedPolicyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetSpecificPolicy", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        public string GetSpecificPolicy(int stationID, int policyType) {
            object[] results = this.Invoke("GetSpecificPolicy", new object[] {
                        stationID,
                        policyType});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetSpecificPolicyAsync(int stationID, int policyType) {
            this.GetSpecificPolicyAsync(stationID, policyType, null);
        }
        
        /// <remarks/>
        public void GetSpecificPolicyAsync(int stationID, int policyType, object userState) {
            if ((this.GetSpecificPolicyOperationCompleted == null)) {
                this.GetSpecificPolicyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSpecificPolicyOperationCompleted);
            }
            this.InvokeAsync("GetSpecificPolicy", new object[] {
                        stationID,
                        policyType}, this.GetSpecificPolicyOperationCompleted, userState);
        }
        
        private void OnGetSpecificPolicyOperationCompleted(object arg) {
            if ((this.getSpecificPolicyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getSpecificPolicyCompleted(this, new GetSpecificPolicyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetSpecificSynchronizedPolicy", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        public string GetSpecificSynchronizedPolicy(int stationID, int policyType, int automationSystemType) {
            object[] results = this.Invoke("GetSpecificSynchronizedPolicy", new object[] {
                        stationID,
                        policyType,
                        automationSystemType});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetSpecificSynchronizedPolicyAsync(int stationID, int policyType, int automationSystemType) {
            this.GetSpecificSynchronizedPolicyAsync(stationID, policyType, automationSystemType, null);
        }
        
        /// <remarks/>
        public void GetSpecificSynchronizedPolicyAsync(int stationID, int policyType, int automationSystemType, object userState) {
            if ((this.GetSpecificSynchronizedPolicyOperationCompleted == null)) {
                this.GetSpecificSynchronizedPolicyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSpecificSynchronizedPolicyOperationCompleted);
            }
            this.InvokeAsync("GetSpecificSynchronizedPolicy", new object[] {
                        stationID,
                        policyType,
                        automationSystemType}, this.GetSpecificSynchronizedPolicyOperationCompleted, userState);
        }
        
        private void OnGetSpecificSynchronizedPolicyOperationCompleted(object arg) {
            if ((this.getSpecificSynchronizedPolicyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getSpecificSynchronizedPolicyCompleted(this, new GetSpecificSynchronizedPolicyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/AcknowledgeDeactivationSynchr" +
            "onization", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AcknowledgeDeactivationSynchronization(int stationID, int automationSystemType, int policyType) {
            this.Invoke("AcknowledgeDeactivationSynchronization", new object[] {
                        stationID,
                        automationSystemType,
                        policyType});
        }
        
        /// <remarks/>
        public void AcknowledgeDeactivationSynchronizationAsync(int stationID, int automationSystemType, int policyType) {
            this.AcknowledgeDeactivationSynchronizationAsync(stationID, automationSystemType, policyType, null);
        }
        
        /// <remarks/>
        public void AcknowledgeDeactivationSynchronizationAsync(int stationID, int automationSystemType, int policyType, object userState) {
            if ((this.AcknowledgeDeactivationSynchronizationOperationCompleted == null)) {
                this.AcknowledgeDeactivationSynchronizationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAcknowledgeDeactivationSynchronizationOperationCompleted);
            }
            this.InvokeAsync("AcknowledgeDeactivationSynchronization", new object[] {
                        stationID,
                        automationSystemType,
                        policyType}, this.AcknowledgeDeactivationSynchronizationOperationCompleted, userState);
        }
        
        private void OnAcknowledgeDeactivationSynchronizationOperationCompleted(object arg) {
            if ((this.acknowledgeDeactivationSynchronizationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.acknowledgeDeactivationSynchronizationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetGlobalSettings", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetGlobalSettings() {
            object[] results = this.Invoke("GetGlobalSettings", new object[0]);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetGlobalSettingsAsync() {
            this.GetGlobalSettingsAsync(null);
        }
        
        /// <remarks/>
        public void GetGlobalSettingsAsync(object userState) {
            if ((this.GetGlobalSettingsOperationCompleted == null)) {
                this.GetGlobalSettingsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetGlobalSettingsOperationCompleted);
            }
            this.InvokeAsync("GetGlobalSettings", new object[0], this.GetGlobalSettingsOperationCompleted, userState);
        }
        
        private void OnGetGlobalSettingsOperationCompleted(object arg) {
            if ((this.getGlobalSettingsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getGlobalSettingsCompleted(this, new GetGlobalSettingsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/SetGlobalSettings", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        public string SetGlobalSettings(string xmlIn) {
            object[] results = this.Invoke("SetGlobalSettings", new object[] {
                        xmlIn});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void SetGlobalSettingsAsync(string xmlIn) {
            this.SetGlobalSettingsAsync(xmlIn, null);
        }
        
        /// <remarks/>
        public void SetGlobalSettingsAsync(string xmlIn, object userState) {
            if ((this.SetGlobalSettingsOperationCompleted == null)) {
                this.SetGlobalSettingsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetGlobalSettingsOperationCompleted);
            }
            this.InvokeAsync("SetGlobalSettings", new object[] {
                        xmlIn}, this.SetGlobalSettingsOperationCompleted, userState);
        }
        
        private void OnSetGlobalSettingsOperationCompleted(object arg) {
            if ((this.setGlobalSettingsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setGlobalSettingsCompleted(this, new SetGlobalSettingsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetSongsForDeactivation", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetSongsForDeactivation(int stationID, int automationSystemType) {
            object[] results = this.Invoke("GetSongsForDeactivation", new object[] {
                        stationID,
                        automationSystemType});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetSongsForDeactivationAsync(int stationID, int automationSystemType) {
            this.GetSongsForDeactivationAsync(stationID, automationSystemType, null);
        }
        
        /// <remarks/>
        public void GetSongsForDeactivationAsync(int stationID, int automationSystemType, object userState) {
            if ((this.GetSongsForDeactivationOperationCompleted == null)) {
                this.GetSongsForDeactivationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSongsForDeactivationOperationCompleted);
            }
            this.InvokeAsync("GetSongsForDeactivation", new object[] {
                        stationID,
                        automationSystemType}, this.GetSongsForDeactivationOperationCompleted, userState);
        }
        
        private void OnGetSongsForDeactivationOperationCompleted(object arg) {
            if ((this.getSongsForDeactivationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getSongsForDeactivationCompleted(this, new GetSongsForDeactivationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetLinksForDeactivation", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        public string GetLinksForDeactivation(int stationID, int automationSystemType) {
            object[] results = this.Invoke("GetLinksForDeactivation", new object[] {
                        stationID,
                        automationSystemType});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetLinksForDeactivationAsync(int stationID, int automationSystemType) {
            this.GetLinksForDeactivationAsync(stationID, automationSystemType, null);
        }
        
        /// <remarks/>
        public void GetLinksForDeactivationAsync(int stationID, int automationSystemType, object userState) {
            if ((this.GetLinksForDeactivationOperationCompleted == null)) {
                this.GetLinksForDeactivationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLinksForDeactivationOperationCompleted);
            }
            this.InvokeAsync("GetLinksForDeactivation", new object[] {
                        stationID,
                        automationSystemType}, this.GetLinksForDeactivationOperationCompleted, userState);
        }
        
        private void OnGetLinksForDeactivationOperationCompleted(object arg) {
            if ((this.getLinksForDeactivationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getLinksForDeactivationCompleted(this, new GetLinksForDeactivationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/DeactivateSongs", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string DeactivateSongs(int stationID, string xmlIn) {
            object[] results = this.Invoke("DeactivateSongs", new object[] {
                        stationID,
                        xmlIn});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void DeactivateSongsAsync(int stationID, string xmlIn) {
            this.DeactivateSongsAsync(stationID, xmlIn, null);
        }
        
        /// <remarks/>
        public void DeactivateSongsAsync(int stationID, string xmlIn, object userState) {
            if ((this.DeactivateSongsOperationCompleted == null)) {
                this.DeactivateSongsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeactivateSongsOperationCompleted);
            }
            this.InvokeAsync("DeactivateSongs", new object[] {
                        stationID,
                        xmlIn}, this.DeactivateSongsOperationCompleted, userState);
        }
        
        private void OnDeactivateSongsOperationCompleted(object arg) {
            if ((this.deactivateSongsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.deactivateSongsCompleted(this, new DeactivateSongsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/DeactivateLinks", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        public string DeactivateLinks(int stationID, string xmlIn) {
            object[] results = this.Invoke("DeactivateLinks", new object[] {
                        stationID,
                        xmlIn});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void DeactivateLinksAsync(int stationID, string xmlIn) {
            this.DeactivateLinksAsync(stationID, xmlIn, null);
        }
        
        /// <remarks/>
        public void DeactivateLinksAsync(int stationID, string xmlIn, object userState) {
            if ((this.DeactivateLinksOperationCompleted == null)) {
                this.DeactivateLinksOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeactivateLinksOperationCompleted);
            }
            this.InvokeAsync("DeactivateLinks", new object[] {
                        stationID,
                        xmlIn}, this.DeactivateLinksOperationCompleted, userState);
        }
        
        private void OnDeactivateLinksOperationCompleted(object arg) {
            if ((this.deactivateLinksCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.deactivateLinksCompleted(this, new DeactivateLinksCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetStationBrowseListEntries", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        public string GetStationBrowseListEntries(int stationID, int listID) {
            object[] results = this.Invoke("GetStationBrowseListEntries", new object[] {
                        stationID,
                        listID});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetStationBrowseListEntriesAsync(int stationID, int listID) {
            this.GetStationBrowseListEntriesAsync(stationID, listID, null);
        }
        
        /// <remarks/>
        public void GetStationBrowseListEntriesAsync(int stationID, int listID, object userState) {
            if ((this.GetStationBrowseListEntriesOperationCompleted == null)) {
                this.GetStationBrowseListEntriesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetStationBrowseListEntriesOperationCompleted);
            }
            this.InvokeAsync("GetStationBrowseListEntries", new object[] {
                        stationID,
                        listID}, this.GetStationBrowseListEntriesOperationCompleted, userState);
        }
        
        private void OnGetStationBrowseListEntriesOperationCompleted(object arg) {
            if ((this.getStationBrowseListEntriesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getStationBrowseListEntriesCompleted(this, new GetStationBrowseListEntriesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetStationBrowseLists", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        public string GetStationBrowseLists(int stationID, int entryTypeID) {
            object[] results = this.Invoke("GetStationBrowseLists", new object[] {
                        stationID,
                        entryTypeID});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetStationBrowseListsAsync(int stationID, int entryTypeID) {
            this.GetStationBrowseListsAsync(stationID, entryTypeID, null);
        }
        
        /// <remarks/>
        public void GetStationBrowseListsAsync(int stationID, int entryTypeID, object userState) {
            if ((this.GetStationBrowseListsOperationCompleted == null)) {
                this.GetStationBrowseListsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetStationBrowseListsOperationCompleted);
            }
            this.InvokeAsync("GetStationBrowseLists", new object[] {
                        stationID,
                        entryTypeID}, this.GetStationBrowseListsOperationCompleted, userState);
        }
        
        private void OnGetStationBrowseListsOperationCompleted(object arg) {
            if ((this.getStationBrowseListsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getStationBrowseListsCompleted(this, new GetStationBrowseListsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/ImportStationBrowseListEntries", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        public string ImportStationBrowseListEntries(string xmlIn, int stationID, int entryTypeID, string browseListName, int bookmark, int wrapMode, int schedOrder, int countDir) {
            object[] results = this.Invoke("ImportStationBrowseListEntries", new object[] {
                        xmlIn,
                        stationID,
                        entryTypeID,
                        browseListName,
                        bookmark,
                        wrapMode,
                        schedOrder,
                        countDir});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void ImportStationBrowseListEntriesAsync(string xmlIn, int stationID, int entryTypeID, string browseListName, int bookmark, int wrapMode, int schedOrder, int countDir) {
            this.ImportStationBrowseListEntriesAsync(xmlIn, stationID, entryTypeID, browseListName, bookmark, wrapMode, schedOrder, countDir, null);
        }
        
        /// <remarks/>
        public void ImportStationBrowseListEntriesAsync(string xmlIn, int stationID, int entryTypeID, string browseListName, int bookmark, int wrapMode, int schedOrder, int countDir, object userState) {
            if ((this.ImportStationBrowseListEntriesOperationCompleted == null)) {
                this.ImportStationBrowseListEntriesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnImportStationBrowseListEntriesOperationCompleted);
            }
            this.InvokeAsync("ImportStationBrowseListEntries", new object[] {
                        xmlIn,
                        stationID,
                        entryTypeID,
                        browseListName,
                        bookmark,
                        wrapMode,
                        schedOrder,
                        countDir}, this.ImportStationBrowseListEntriesOperationCompleted, userState);
        }
        
        private void OnImportStationBrowseListEntriesOperationCompleted(object arg) {
            if ((this.importStationBrowseListEntriesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.importStationBrowseListEntriesCompleted(this, new ImportStationBrowseListEntriesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/DoLicense", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string DoLicense(string userName, string password) {
            object[] results = this.Invoke("DoLicense", new object[] {
                        userName,
                        password});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void DoLicenseAsync(string userName, string password) {
            this.DoLicenseAsync(userName, password, null);
        }
        
        /// <remarks/>
        public void DoLicenseAsync(string userName, string password, object userState) {
            if ((this.DoLicenseOperationCompleted == null)) {
                this.DoLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDoLicenseOperationCompleted);
            }
            this.InvokeAsync("DoLicense", new object[] {
                        userName,
                        password}, this.DoLicenseOperationCompleted, userState);
        }
        
        private void OnDoLicenseOperationCompleted(object arg) {
            if ((this.doLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.doLicenseCompleted(this, new DoLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/IsDMCAEnabled", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsDMCAEnabled() {
            object[] results = this.Invoke("IsDMCAEnabled", new object[0]);
            return ((bool)(results[0]));
        }
    }
}
