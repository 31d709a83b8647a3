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
        public event UpdateDmcaExemptRecordlabelsCompletedEventHandler UpdateDmcaExemptRecordlabelsCompleted;
        
        /// <remarks/>
        public event GetDatabasesCompletedEventHandler GetDatabasesCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetElementsForFill", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        public string GetElementsForFill(int stationID, int schedID, string categoryGroup, string dateAndHour, int position, int entryTypeID, int minRangeInSeconds, int maxRangeInSeconds, int scoreThreshold) {
            object[] results = this.Invoke("GetElementsForFill", new object[] {
                        stationID,
                        schedID,
                        categoryGroup,
                        dateAndHour,
                        position,
                        entryTypeID,
                        minRangeInSeconds,
                        maxRangeInSeconds,
                        scoreThreshold});
            return ((string)(results[0]));
        }

	public void GetElementsForFillAsync(int stationID, int schedID, string categoryGroup, string dateAndHour, int position, int entryTypeID, int minRangeInSeconds, int maxRangeInSeconds, int scoreThreshold) {
            this.GetElementsForFillAsync(stationID, schedID, categoryGroup, dateAndHour, position, entryTypeID, minRangeInSeconds, maxRangeInSeconds, scoreThreshold, null);
        }

        public void GetElementsForFillAsync(int stationID, int schedID, string categoryGroup, string dateAndHour, int position, int entryTypeID, int minRangeInSeconds, int maxRangeInSeconds, int scoreThreshold, object userState) {
            if ((this.GetElementsForFillOperationCompleted == null)) {
                this.GetElementsForFillOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetElementsForFillOperationCompleted);
            }
            this.InvokeAsync("GetElementsForFill", new object[] {
                        stationID,
                        schedID,
                        categoryGroup,
                        dateAndHour,
                        position,
                        entryTypeID,
                        minRangeInSeconds,
                        maxRangeInSeconds,
                        scoreThreshold}, this.GetElementsForFillOperationCompleted, userState);
        }
        
        private void OnGetElementsForFillOperationCompleted(object arg) {
            if ((this.GetElementsForFillCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetElementsForFillCompleted(this, new GetElementsForFillCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetConsiderationElements", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        public string GetConsiderationElements(int stationID, int schedID, string categoryGroup, string dateAndHour, int position, int topNElements, int mode, int entryTypeID) {
            object[] results = this.Invoke("GetConsiderationElements", new object[] {
                        stationID,
                        schedID,
                        categoryGroup,
                        dateAndHour,
                        position,
                        topNElements,
                        mode,
                        entryTypeID});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetConsiderationElementsAsync(int stationID, int schedID, string categoryGroup, string dateAndHour, int position, int topNElements, int mode, int entryTypeID) {
            this.GetConsiderationElementsAsync(stationID, schedID, categoryGroup, dateAndHour, position, topNElements, mode, entryTypeID, null);
        }

        /// <remarks/>
        public void GetConsiderationElementsAsync(int stationID, int schedID, string categoryGroup, string dateAndHour, int position, int topNElements, int mode, int entryTypeID, object userState) {
            if ((this.GetConsiderationElementsOperationCompleted == null)) {
                this.GetConsiderationElementsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetConsiderationElementsOperationCompleted);
            }
            this.InvokeAsync("GetConsiderationElements", new object[] {
                        stationID,
                        schedID,
                        categoryGroup,
                        dateAndHour,
                        position,
                        topNElements,
                        mode,
                        entryTypeID}, this.GetConsiderationElementsOperationCompleted, userState);
        }
        
        private void OnGetConsiderationElementsOperationCompleted(object arg) {
            if ((this.GetConsiderationElementsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetConsiderationElementsCompleted(this, new GetConsiderationElementsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/RetestPosition", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        public string RetestPosition(int stationID, int schedID, string dateAndHour, int position, int entryTypeID, string xmlIn) {
            object[] results = this.Invoke("RetestPosition", new object[] {
                        stationID,
                        schedID,
                        dateAndHour,
                        position,
                        entryTypeID,
                        xmlIn});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void RetestPositionAsync(int stationID, int schedID, string dateAndHour, int position, int entryTypeID, string xmlIn) {
            this.RetestPositionAsync(stationID, schedID, dateAndHour, position, entryTypeID, xmlIn, null);
        }

        /// <remarks/>
        public void RetestPositionAsync(int stationID, int schedID, string dateAndHour, int position, int entryTypeID, string xmlIn, object userState) {
            if ((this.RetestPositionOperationCompleted == null)) {
                this.RetestPositionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetestPositionOperationCompleted);
            }
            this.InvokeAsync("RetestPosition", new object[] {
                        stationID,
                        schedID,
                        dateAndHour,
                        position,
                        entryTypeID,
                        xmlIn}, this.RetestPositionOperationCompleted, userState);
        }
        
        private void OnRetestPositionOperationCompleted(object arg) {
            if ((this.RetestPositionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetestPositionCompleted(this, new RetestPositionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/RetestCurrentPosition", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        public string RetestCurrentPosition(int stationID, int schedID, string dateAndHour, int position) {
            object[] results = this.Invoke("RetestCurrentPosition", new object[] {
                        stationID,
                        schedID,
                        dateAndHour,
                        position});
            return ((string)(results[0]));
        }

	/// <remarks/>
        public void RetestCurrentPositionAsync(int stationID, int schedID, string dateAndHour, int position) {
            this.RetestCurrentPositionAsync(stationID, schedID, dateAndHour, position, null);
        }

        /// <remarks/>
        public void RetestCurrentPositionAsync(int stationID, int schedID, string dateAndHour, int position, object userState) {
            if ((this.RetestCurrentPositionOperationCompleted == null)) {
                this.RetestCurrentPositionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetestCurrentPositionOperationCompleted);
            }
            this.InvokeAsync("RetestCurrentPosition", new object[] {
                        stationID,
                        schedID,
                        dateAndHour,
                        position}, this.RetestCurrentPositionOperationCompleted, userState);
        }
        
        private void OnRetestCurrentPositionOperationCompleted(object arg) {
            if ((this.RetestCurrentPositionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetestCurrentPositionCompleted(this, new RetestCurrentPositionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetHistory", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        public string[] GetHistory(int stationID, int schedID, string dateTimeFrom, string dateTimeTo, int attributeID, int entryTypeID, string xmlIn) {
            object[] results = this.Invoke("GetHistory", new object[] {
                        stationID,
                        schedID,
                        dateTimeFrom,
                        dateTimeTo,
                        attributeID,
                        entryTypeID,
                        xmlIn});
            return ((string[])(results[0]));
        }
        
        /// <remarks/>
        public void GetHistoryAsync(int stationID, int schedID, string dateTimeFrom, string dateTimeTo, int attributeID, int entryTypeID, string xmlIn) {
            this.GetHistoryAsync(stationID, schedID, dateTimeFrom, dateTimeTo, attributeID, entryTypeID, xmlIn, null);
        }

        /// <remarks/>
        public void GetHistoryAsync(int stationID, int schedID, string dateTimeFrom, string dateTimeTo, int attributeID, int entryTypeID, string xmlIn, object userState) {
            if ((this.GetHistoryOperationCompleted == null)) {
                this.GetHistoryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetHistoryOperationCompleted);
            }
            this.InvokeAsync("GetHistory", new object[] {
                        stationID,
                        schedID,
                        dateTimeFrom,
                        dateTimeTo,
                        attributeID,
                        entryTypeID,
                        xmlIn}, this.GetHistoryOperationCompleted, userState);
        }
        
        private void OnGetHistoryOperationCompleted(object arg) {
            if ((this.GetHistoryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetHistoryCompleted(this, new GetHistoryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/ImportConsiderationChanges", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        public string ImportConsiderationChanges(string xmlIn, int stationID, int schedID) {
            object[] results = this.Invoke("ImportConsiderationChanges", new object[] {
                        xmlIn,
                        stationID,
                        schedID});
            return ((string)(results[0]));
        }

	/// <remarks/>
        public void ImportConsiderationChangesAsync(string xmlIn, int stationID, int schedID) {
            this.ImportConsiderationChangesAsync(xmlIn, stationID, schedID, null);
        }

        /// <remarks/>
        public void ImportConsiderationChangesAsync(string xmlIn, int stationID, int schedID, object userState) {
            if ((this.ImportConsiderationChangesOperationCompleted == null)) {
                this.ImportConsiderationChangesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnImportConsiderationChangesOperationCompleted);
            }
            this.InvokeAsync("ImportConsiderationChanges", new object[] {
                        xmlIn,
                        stationID,
                        schedID}, this.ImportConsiderationChangesOperationCompleted, userState);
        }
        
        private void OnImportConsiderationChangesOperationCompleted(object arg) {
            if ((this.ImportConsiderationChangesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ImportConsiderationChangesCompleted(this, new ImportConsiderationChangesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetAssetsByGuid", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        public string GetAssetsByGuid(int assetTypeID, string[] arrAssetGuids) {
            object[] results = this.Invoke("GetAssetsByGuid", new object[] {
                        assetTypeID,
                        arrAssetGuids});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetAssetsByGuidAsync(int assetTypeID, string[] arrAssetGuids) {
            this.GetAssetsByGuidAsync(assetTypeID, arrAssetGuids, null);
        }

        /// <remarks/>
        public void GetAssetsByGuidAsync(int assetTypeID, string[] arrAssetGuids, object userState) {
            if ((this.GetAssetsByGuidOperationCompleted == null)) {
                this.GetAssetsByGuidOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAssetsByGuidOperationCompleted);
            }
            this.InvokeAsync("GetAssetsByGuid", new object[] {
                        assetTypeID,
                        arrAssetGuids}, this.GetAssetsByGuidOperationCompleted, userState);
        }
        
        private void OnGetAssetsByGuidOperationCompleted(object arg) {
            if ((this.GetAssetsByGuidCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAssetsByGuidCompleted(this, new GetAssetsByGuidCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetStationAssetsByGuid", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        public string GetStationAssetsByGuid(int stationID, int assetTypeID, string[] arrAssetGuids) {
            object[] results = this.Invoke("GetStationAssetsByGuid", new object[] {
                        stationID,
                        assetTypeID,
                        arrAssetGuids});
            return ((string)(results[0]));
        }

	/// <remarks/>
        public void GetStationAssetsByGuidAsync(int stationID, int assetTypeID, string[] arrAssetGuids) {
            this.GetStationAssetsByGuidAsync(stationID, assetTypeID, arrAssetGuids, null);
        }

        /// <remarks/>
        public void GetStationAssetsByGuidAsync(int stationID, int assetTypeID, string[] arrAssetGuids, object userState) {
            if ((this.GetStationAssetsByGuidOperationCompleted == null)) {
                this.GetStationAssetsByGuidOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetStationAssetsByGuidOperationCompleted);
            }
            this.InvokeAsync("GetStationAssetsByGuid", new object[] {
                        stationID,
                        assetTypeID,
                        arrAssetGuids}, this.GetStationAssetsByGuidOperationCompleted, userState);
        }
        
        private void OnGetStationAssetsByGuidOperationCompleted(object arg) {
            if ((this.GetStationAssetsByGuidCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetStationAssetsByGuidCompleted(this, new GetStationAssetsByGuidCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/ImportSongs", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        public string ImportSongs(string xmlIn) {
            object[] results = this.Invoke("ImportSongs", new object[] {
                        xmlIn});
            return ((string)(results[0]));
        }

	/// <remarks/>
        public void ImportSongsAsync(string xmlIn) {
            this.ImportSongsAsync(xmlIn, null);
        }

        /// <remarks/>
        public void ImportSongsAsync(string xmlIn, object userState) {
            if ((this.ImportSongsOperationCompleted == null)) {
                this.ImportSongsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnImportSongsOperationCompleted);
            }
            this.InvokeAsync("ImportSongs", new object[] {
                        xmlIn}, this.ImportSongsOperationCompleted, userState);
        }
        
        private void OnImportSongsOperationCompleted(object arg) {
            if ((this.ImportSongsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ImportSongsCompleted(this, new ImportSongsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/ImportStationSongs", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        public string ImportStationSongs(string xmlIn, int stationID) {
            object[] results = this.Invoke("ImportStationSongs", new object[] {
                        xmlIn,
                        stationID});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void ImportStationSongsAsync(string xmlIn, int stationID) {
            this.ImportStationSongsAsync(xmlIn, stationID, null);
        }

        /// <remarks/>
        public void ImportStationSongsAsync(string xmlIn, int stationID, object userState) {
            if ((this.ImportStationSongsOperationCompleted == null)) {
                this.ImportStationSongsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnImportStationSongsOperationCompleted);
            }
            this.InvokeAsync("ImportStationSongs", new object[] {
                        xmlIn,
                        stationID}, this.ImportStationSongsOperationCompleted, userState);
        }
        
        private void OnImportStationSongsOperationCompleted(object arg) {
            if ((this.ImportStationSongsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ImportStationSongsCompleted(this, new ImportStationSongsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/ImportStationSongsMetaData", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        public string ImportStationSongsMetaData(string xmlIn, int stationID) {
            object[] results = this.Invoke("ImportStationSongsMetaData", new object[] {
                        xmlIn,
                        stationID});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void ImportStationSongsMetaDataAsync(string xmlIn, int stationID) {
            this.ImportStationSongsMetaDataAsync(xmlIn, stationID, null);
        }

        /// <remarks/>
        public void ImportStationSongsMetaDataAsync(string xmlIn, int stationID, object userState) {
            if ((this.ImportStationSongsMetaDataOperationCompleted == null)) {
                this.ImportStationSongsMetaDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnImportStationSongsMetaDataOperationCompleted);
            }
            this.InvokeAsync("ImportStationSongsMetaData", new object[] {
                        xmlIn,
                        stationID}, this.ImportStationSongsMetaDataOperationCompleted, userState);
        }
        
        private void OnImportStationSongsMetaDataOperationCompleted(object arg) {
            if ((this.ImportStationSongsMetaDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ImportStationSongsMetaDataCompleted(this, new ImportStationSongsMetaDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/ImportLinks", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        public string ImportLinks(string xmlIn) {
            object[] results = this.Invoke("ImportLinks", new object[] {
                        xmlIn});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void ImportLinksAsync(string xmlIn) {
            this.ImportLinksAsync(xmlIn, null);
        }

        /// <remarks/>
        public void ImportLinksAsync(string xmlIn, object userState) {
            if ((this.ImportLinksOperationCompleted == null)) {
                this.ImportLinksOperationCompleted = new System.Threading.SendOrPostCallback(this.OnImportLinksOperationCompleted);
            }
            this.InvokeAsync("ImportLinks", new object[] {
                        xmlIn}, this.ImportLinksOperationCompleted, userState);
        }
        
        private void OnImportLinksOperationCompleted(object arg) {
            if ((this.ImportLinksCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ImportLinksCompleted(this, new ImportLinksCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/ImportStationLinks", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        public string ImportStationLinks(string xmlIn, int stationID) {
            object[] results = this.Invoke("ImportStationLinks", new object[] {
                        xmlIn,
                        stationID});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void ImportStationLinksAsync(string xmlIn, int stationID) {
            this.ImportStationLinksAsync(xmlIn, stationID, null);
        }

        /// <remarks/>
        public void ImportStationLinksAsync(string xmlIn, int stationID, object userState) {
            if ((this.ImportStationLinksOperationCompleted == null)) {
                this.ImportStationLinksOperationCompleted = new System.Threading.SendOrPostCallback(this.OnImportStationLinksOperationCompleted);
            }
            this.InvokeAsync("ImportStationLinks", new object[] {
                        xmlIn,
                        stationID}, this.ImportStationLinksOperationCompleted, userState);
        }
        
        private void OnImportStationLinksOperationCompleted(object arg) {
            if ((this.ImportStationLinksCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ImportStationLinksCompleted(this, new ImportStationLinksCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/ImportStationLinksMetaData", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        public string ImportStationLinksMetaData(string xmlIn, int stationID) {
            object[] results = this.Invoke("ImportStationLinksMetaData", new object[] {
                        xmlIn,
                        stationID});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void ImportStationLinksMetaDataAsync(string xmlIn, int stationID) {
            this.ImportStationLinksMetaDataAsync(xmlIn, stationID, null);
        }

        /// <remarks/>
        public void ImportStationLinksMetaDataAsync(string xmlIn, int stationID, object userState) {
            if ((this.ImportStationLinksMetaDataOperationCompleted == null)) {
                this.ImportStationLinksMetaDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnImportStationLinksMetaDataOperationCompleted);
            }
            this.InvokeAsync("ImportStationLinksMetaData", new object[] {
                        xmlIn,
                        stationID}, this.ImportStationLinksMetaDataOperationCompleted, userState);
        }
    }
}
