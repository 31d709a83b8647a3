/*
 * Wraps a set of remote SOAP operations for station schedules, held songs and links, station
 * control events and song and link lookups, on top of SoapHttpClientProtocol. Every operation
 * follows one path: the blocking method packs its arguments into an object array in declared
 * order, calls Invoke with the operation name, and casts the returned slots back to typed values.
 * The Async overloads create one SendOrPostCallback per operation on first use and hand it to
 * InvokeAsync. The matching private handler then unwraps InvokeCompletedEventArgs and raises that
 * operation's completion delegate, if one is attached. Whatever the ConnectionHeaderValue member
 * holds when a call starts is sent as a SOAP header with each of these requests.
 */
namespace IntegrationAdapter.GSelectorRefence {
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    public partial class GSImportExportService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        /// <summary>
        /// Starts FindStationControlByID without blocking. The outcome comes back later through
        /// OnFindStationControlByIDOperationCompleted, and userState is handed back unchanged in
        /// the event args, so a caller running several lookups at once can tell which one finished.
        /// </summary>
        public void FindStationControlByIDAsync(int stationID, int controlID, object userState) {
            // The callback field is null only until the first async call on this proxy instance.
            // It is built once here and reused by every later call of this operation.
            if ((this.FindStationControlByIDOperationCompleted == null)) {
                this.FindStationControlByIDOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFindStationControlByIDOperationCompleted);
            }
            // The array order must match the web method's parameter order, because the wrapped
            // literal style writes each value as a child element of a request element named after
            // the operation.
            this.InvokeAsync("FindStationControlByID", new object[] {
                        stationID,
                        controlID}, this.FindStationControlByIDOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs when InvokeAsync finishes. arg is expected to be an InvokeCompletedEventArgs, which
        /// carries the result slots, any error, the cancel flag and the caller's userState.
        /// </summary>
        private void OnFindStationControlByIDOperationCompleted(object arg) {
            // With no subscriber the completion is dropped, and so is any error it carries.
            // Callers of the Async form therefore need to subscribe before starting the call.
            if ((this.findStationControlByIDCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The whole Results array, the error, the cancel flag and userState are copied
                // into the operation-specific event args. Subscribers receive this proxy as the
                // sender.
                this.findStationControlByIDCompleted(this, new FindStationControlByIDCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// SoapHeaderAttribute names the member whose value is serialized into the request header.
        /// The SOAPAction and the request and response namespaces must match the service contract
        /// for the server to route the call to this operation.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/FindStationControlByReference", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string FindStationControlByReference(int stationID, string reference, string automationSystemType) {
            // Invoke blocks until the response is parsed. A SOAP fault from the server surfaces
            // here as a SoapException, and a transport failure as a WebException, so nothing is
            // returned in either case.
            object[] results = this.Invoke("FindStationControlByReference", new object[] {
                        stationID,
                        reference,
                        automationSystemType});
            // Slot 0 holds the operation's return value. The explicit cast fails only if the
            // response deserialized to something other than a string, and a nil result yields
            // null.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState. Several such calls in flight at once cannot be told apart by
        /// UserState in their completion args.
        /// </summary>
        public void FindStationControlByReferenceAsync(int stationID, string reference, string automationSystemType) {
            this.FindStationControlByReferenceAsync(stationID, reference, automationSystemType, null);
        }
        
        public void FindStationControlByReferenceAsync(int stationID, string reference, string automationSystemType, object userState) {
            // Same lazy creation as the other operations. The field is separate per operation, so
            // a completion of one operation never reaches another operation's handler.
            if ((this.FindStationControlByReferenceOperationCompleted == null)) {
                this.FindStationControlByReferenceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFindStationControlByReferenceOperationCompleted);
            }
            // The three values are sent in declared order: station ID, reference, then automation
            // system type. Reordering them here would bind them to the wrong request elements on
            // the server.
            this.InvokeAsync("FindStationControlByReference", new object[] {
                        stationID,
                        reference,
                        automationSystemType}, this.FindStationControlByReferenceOperationCompleted, userState);
        }
        
        /// <summary>
        /// Converts the protocol's untyped completion into FindStationControlByReferenceCompleted
        /// for subscribers.
        /// </summary>
        private void OnFindStationControlByReferenceOperationCompleted(object arg) {
            // Reads the event's backing delegate directly, so the check and the raise both act on
            // this proxy's current subscriber list.
            if ((this.findStationControlByReferenceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.findStationControlByReferenceCompleted(this, new FindStationControlByReferenceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// CreateStationSchedule sends its date range as two strings. Any date format or parsing
        /// rule belongs to the server, because this method passes the text through untouched.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/CreateStationSchedule", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string CreateStationSchedule(int stationID, int schedID, string dateFromStr, string dateToStr, bool ignorePastSchedule) {
            // Five arguments go in declared order: station, schedule, start text, end text, then
            // the ignorePastSchedule flag. For example, (12, 4, from, to, true) becomes the array
            // {12, 4, from, to, true}.
            object[] results = this.Invoke("CreateStationSchedule", new object[] {
                        stationID,
                        schedID,
                        dateFromStr,
                        dateToStr,
                        ignorePastSchedule});
            // The reply is a single string in slot 0. Whatever status or message text it holds is
            // left for the caller to interpret.
            return ((string)(results[0]));
        }
        
        public void CreateStationScheduleAsync(int stationID, int schedID, string dateFromStr, string dateToStr, bool ignorePastSchedule) {
            this.CreateStationScheduleAsync(stationID, schedID, dateFromStr, dateToStr, ignorePastSchedule, null);
        }
        
        /// <summary>
        /// Shares its argument list with the blocking CreateStationSchedule, so the same five
        /// values reach the server. The only difference is that the result arrives through
        /// createStationScheduleCompleted.
        /// </summary>
        public void CreateStationScheduleAsync(int stationID, int schedID, string dateFromStr, string dateToStr, bool ignorePastSchedule, object userState) {
            if ((this.CreateStationScheduleOperationCompleted == null)) {
                this.CreateStationScheduleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateStationScheduleOperationCompleted);
            }
            this.InvokeAsync("CreateStationSchedule", new object[] {
                        stationID,
                        schedID,
                        dateFromStr,
                        dateToStr,
                        ignorePastSchedule}, this.CreateStationScheduleOperationCompleted, userState);
        }
        
        /// <summary>
        /// Handler for CreateStationSchedule completions. It does nothing unless
        /// createStationScheduleCompleted has a subscriber.
        /// </summary>
        private void OnCreateStationScheduleOperationCompleted(object arg) {
            if ((this.createStationScheduleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.createStationScheduleCompleted(this, new CreateStationScheduleCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Attribute order has no effect here. UnscheduleStation carries the same header and
        /// binding style as the operations around it.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/UnscheduleStation", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        public string UnscheduleStation(int stationID, int schedID, string dateFromStr, string dateToStr, bool ignorePastSchedule) {
            // UnscheduleStation takes the same five parameters as CreateStationSchedule. Only the
            // operation name string decides which remote action runs, so that string must stay
            // exact.
            object[] results = this.Invoke("UnscheduleStation", new object[] {
                        stationID,
                        schedID,
                        dateFromStr,
                        dateToStr,
                        ignorePastSchedule});
            // Like the other string operations, slot 0 is the whole reply, and no parsing happens
            // in the proxy.
            return ((string)(results[0]));
        }
        
        public void UnscheduleStationAsync(int stationID, int schedID, string dateFromStr, string dateToStr, bool ignorePastSchedule) {
            this.UnscheduleStationAsync(stationID, schedID, dateFromStr, dateToStr, ignorePastSchedule, null);
        }
        
        /// <summary>
        /// Reuses UnscheduleStationOperationCompleted after the first call, so later calls avoid
        /// building a new delegate.
        /// </summary>
        public void UnscheduleStationAsync(int stationID, int schedID, string dateFromStr, string dateToStr, bool ignorePastSchedule, object userState) {
            if ((this.UnscheduleStationOperationCompleted == null)) {
                this.UnscheduleStationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUnscheduleStationOperationCompleted);
            }
            this.InvokeAsync("UnscheduleStation", new object[] {
                        stationID,
                        schedID,
                        dateFromStr,
                        dateToStr,
                        ignorePastSchedule}, this.UnscheduleStationOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises unscheduleStationCompleted with typed args built from the raw completion. If the
        /// call failed, the error is in the args' Error and is not thrown.
        /// </summary>
        private void OnUnscheduleStationOperationCompleted(object arg) {
            if ((this.unscheduleStationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unscheduleStationCompleted(this, new UnscheduleStationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// SetScheduleStatus replaces the boolean of the schedule operations with a status string
        /// as its last parameter. The proxy does not check which status values are accepted.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/SetScheduleStatus", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        public string SetScheduleStatus(int stationID, int schedID, string dateFromStr, string dateToStr, string status) {
            // Station, schedule, date-range text and status are sent in that order.
            object[] results = this.Invoke("SetScheduleStatus", new object[] {
                        stationID,
                        schedID,
                        dateFromStr,
                        dateToStr,
                        status});
            return ((string)(results[0]));
        }
        
        public void SetScheduleStatusAsync(int stationID, int schedID, string dateFromStr, string dateToStr, string status) {
            this.SetScheduleStatusAsync(stationID, schedID, dateFromStr, dateToStr, status, null);
        }
        
        /// <summary>
        /// The status string travels inside the async argument array just as in the blocking form.
        /// userState only identifies the call and is never sent to the server.
        /// </summary>
        public void SetScheduleStatusAsync(int stationID, int schedID, string dateFromStr, string dateToStr, string status, object userState) {
            if ((this.SetScheduleStatusOperationCompleted == null)) {
                this.SetScheduleStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetScheduleStatusOperationCompleted);
            }
            this.InvokeAsync("SetScheduleStatus", new object[] {
                        stationID,
                        schedID,
                        dateFromStr,
                        dateToStr,
                        status}, this.SetScheduleStatusOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion path for SetScheduleStatus. Subscribers read the reply string from
        /// SetScheduleStatusCompletedEventArgs.
        /// </summary>
        private void OnSetScheduleStatusOperationCompleted(object arg) {
            if ((this.setScheduleStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setScheduleStatusCompleted(this, new SetScheduleStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// HoldSongs takes one XML document as plain text. The serializer escapes it as string
        /// content, so it reaches the server as a text value and not as nested elements.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/HoldSongs", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string HoldSongs(string xmlIn) {
            // The array has one element, the XML text. A null xmlIn is passed through without a
            // check here.
            object[] results = this.Invoke("HoldSongs", new object[] {
                        xmlIn});
            return ((string)(results[0]));
        }
        
        public void HoldSongsAsync(string xmlIn) {
            this.HoldSongsAsync(xmlIn, null);
        }
        
        /// <summary>
        /// Async form of HoldSongs. The XML string is captured in the argument array when the call
        /// starts.
        /// </summary>
        public void HoldSongsAsync(string xmlIn, object userState) {
            if ((this.HoldSongsOperationCompleted == null)) {
                this.HoldSongsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHoldSongsOperationCompleted);
            }
            this.InvokeAsync("HoldSongs", new object[] {
                        xmlIn}, this.HoldSongsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Delivers the HoldSongs reply through holdSongsCompleted.
        /// </summary>
        private void OnHoldSongsOperationCompleted(object arg) {
            if ((this.holdSongsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.holdSongsCompleted(this, new HoldSongsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// HoldStationLinks pairs a station ID with XML text. The proxy does not read the XML's
        /// content; it only sends it and returns the reply.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/HoldStationLinks", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string HoldStationLinks(int stationID, string xmlIn) {
            // The station ID goes first and the XML second. For example, (7, doc) is sent as {7,
            // doc}.
            object[] results = this.Invoke("HoldStationLinks", new object[] {
                        stationID,
                        xmlIn});
            return ((string)(results[0]));
        }
        
        public void HoldStationLinksAsync(int stationID, string xmlIn) {
            this.HoldStationLinksAsync(stationID, xmlIn, null);
        }
        
        /// <summary>
        /// Lazily binds the HoldStationLinks callback, then starts the request with the two values
        /// in declared order.
        /// </summary>
        public void HoldStationLinksAsync(int stationID, string xmlIn, object userState) {
            if ((this.HoldStationLinksOperationCompleted == null)) {
                this.HoldStationLinksOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHoldStationLinksOperationCompleted);
            }
            this.InvokeAsync("HoldStationLinks", new object[] {
                        stationID,
                        xmlIn}, this.HoldStationLinksOperationCompleted, userState);
        }
        
        /// <summary>
        /// Handler that turns a HoldStationLinks completion into a holdStationLinksCompleted event.
        /// </summary>
        private void OnHoldStationLinksOperationCompleted(object arg) {
            if ((this.holdStationLinksCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.holdStationLinksCompleted(this, new HoldStationLinksCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// DeleteStationControlEvents has the same shape as HoldStationLinks: a station ID plus XML
        /// text. Only the operation name and action URI differ, so those strings decide the effect
        /// on the server.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/DeleteStationControlEvents", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string DeleteStationControlEvents(int stationID, string xmlIn) {
            // Sends the station ID and the XML listing in that order. The reply string in slot 0
            // is returned unchanged.
            object[] results = this.Invoke("DeleteStationControlEvents", new object[] {
                        stationID,
                        xmlIn});
            return ((string)(results[0]));
        }
        
        public void DeleteStationControlEventsAsync(int stationID, string xmlIn) {
            this.DeleteStationControlEventsAsync(stationID, xmlIn, null);
        }
        
        /// <summary>
        /// Starts the delete without blocking. Cancellation or failure shows up only in the
        /// completion args, not as an exception from this call.
        /// </summary>
        public void DeleteStationControlEventsAsync(int stationID, string xmlIn, object userState) {
            if ((this.DeleteStationControlEventsOperationCompleted == null)) {
                this.DeleteStationControlEventsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteStationControlEventsOperationCompleted);
            }
            this.InvokeAsync("DeleteStationControlEvents", new object[] {
                        stationID,
                        xmlIn}, this.DeleteStationControlEventsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises deleteStationControlEventsCompleted. A subscriber should check Error and
        /// Cancelled before using the result.
        /// </summary>
        private void OnDeleteStationControlEventsOperationCompleted(object arg) {
            if ((this.deleteStationControlEventsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.deleteStationControlEventsCompleted(this, new DeleteStationControlEventsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// CloseConnection returns nothing, so Invoke's result array is ignored. Only a fault or
        /// transport error can make this call report anything, and it does so by throwing.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/CloseConnection", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        public void CloseConnection() {
            // An empty argument array because the operation takes no parameters. The connection
            // header is still attached through SoapHeaderAttribute.
            this.Invoke("CloseConnection", new object[0]);
        }
        
        public void CloseConnectionAsync() {
            this.CloseConnectionAsync(null);
        }
        
        /// <summary>
        /// The callback is created once, as for the other operations. An empty argument array goes
        /// to InvokeAsync.
        /// </summary>
        public void CloseConnectionAsync(object userState) {
            if ((this.CloseConnectionOperationCompleted == null)) {
                this.CloseConnectionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCloseConnectionOperationCompleted);
            }
            this.InvokeAsync("CloseConnection", new object[0], this.CloseConnectionOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for CloseConnection. It has no result to carry, so it uses the plain
        /// AsyncCompletedEventArgs.
        /// </summary>
        private void OnCloseConnectionOperationCompleted(object arg) {
            if ((this.closeConnectionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Only the error, the cancel flag and userState are forwarded. Results is left out
                // because the operation returns no value.
                this.closeConnectionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// GetSynchronizedStationSongIDs returns an ID array and also yields an error message
        /// through an out parameter, so the response holds two values.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetSynchronizedStationSongIDs", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int[] GetSynchronizedStationSongIDs(int stationID, string sAutomationSystemType, out string errMsg) {
            // Only the two inputs are sent. errMsg is not part of the request because it is an out
            // parameter and is read only from the response.
            object[] results = this.Invoke("GetSynchronizedStationSongIDs", new object[] {
                        stationID,
                        sAutomationSystemType});
            // Invoke puts the return value in slot 0 and out parameters after it, in declared
            // order, so slot 1 is errMsg. For example, a response with IDs 3 and 7 gives results =
            // {int[]{3, 7}, message}.
            errMsg = ((string)(results[1]));
            // The cast yields the ID array, or null if the response carried none. errMsg is
            // assigned first, so both are set whenever the method returns normally.
            return ((int[])(results[0]));
        }
        
        public void GetSynchronizedStationSongIDsAsync(int stationID, string sAutomationSystemType) {
            this.GetSynchronizedStationSongIDsAsync(stationID, sAutomationSystemType, null);
        }
        
        /// <summary>
        /// Async form: the returned IDs and errMsg both arrive inside
        /// GetSynchronizedStationSongIDsCompletedEventArgs, built from the full Results array.
        /// </summary>
        public void GetSynchronizedStationSongIDsAsync(int stationID, string sAutomationSystemType, object userState) {
            if ((this.GetSynchronizedStationSongIDsOperationCompleted == null)) {
                this.GetSynchronizedStationSongIDsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSynchronizedStationSongIDsOperationCompleted);
            }
            this.InvokeAsync("GetSynchronizedStationSongIDs", new object[] {
                        stationID,
                        sAutomationSystemType}, this.GetSynchronizedStationSongIDsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises getSynchronizedStationSongIDsCompleted with both result slots passed through.
        /// </summary>
        private void OnGetSynchronizedStationSongIDsOperationCompleted(object arg) {
            if ((this.getSynchronizedStationSongIDsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getSynchronizedStationSongIDsCompleted(this, new GetSynchronizedStationSongIDsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same layout as the song-ID operation, but for link IDs: slot 0 holds the array and slot
        /// 1 the error message.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetSynchronizedStationLinkIDs", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        public int[] GetSynchronizedStationLinkIDs(int stationID, string sAutomationSystemType, out string errMsg) {
            object[] results = this.Invoke("GetSynchronizedStationLinkIDs", new object[] {
                        stationID,
                        sAutomationSystemType});
            // Reads the out value from slot 1 before the return value, which mirrors the song-ID
            // method exactly.
            errMsg = ((string)(results[1]));
            return ((int[])(results[0]));
        }
        
        public void GetSynchronizedStationLinkIDsAsync(int stationID, string sAutomationSystemType) {
            this.GetSynchronizedStationLinkIDsAsync(stationID, sAutomationSystemType, null);
        }
        
        /// <summary>
        /// Starts the link-ID request. The two result slots reach subscribers through the typed
        /// args.
        /// </summary>
        public void GetSynchronizedStationLinkIDsAsync(int stationID, string sAutomationSystemType, object userState) {
            if ((this.GetSynchronizedStationLinkIDsOperationCompleted == null)) {
                this.GetSynchronizedStationLinkIDsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSynchronizedStationLinkIDsOperationCompleted);
            }
            this.InvokeAsync("GetSynchronizedStationLinkIDs", new object[] {
                        stationID,
                        sAutomationSystemType}, this.GetSynchronizedStationLinkIDsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion path for the link-ID request. Nothing happens unless
        /// getSynchronizedStationLinkIDsCompleted has a subscriber.
        /// </summary>
        private void OnGetSynchronizedStationLinkIDsOperationCompleted(object arg) {
            if ((this.getSynchronizedStationLinkIDsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getSynchronizedStationLinkIDsCompleted(this, new GetSynchronizedStationLinkIDsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// GetStationSongsByID sends a station ID and an integer array. The array is serialized as
        /// repeated child elements inside the request.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetStationSongsByID", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetStationSongsByID(int stationID, int[] arrSongID) {
            // The ID array is passed by reference into the argument list. Changing it from another
            // thread before Invoke serializes it would change what is sent.
            object[] results = this.Invoke("GetStationSongsByID", new object[] {
                        stationID,
                        arrSongID});
            return ((string)(results[0]));
        }
        
        public void GetStationSongsByIDAsync(int stationID, int[] arrSongID) {
            this.GetStationSongsByIDAsync(stationID, arrSongID, null);
        }
        
        /// <summary>
        /// Async form. Serialization happens after this call starts, so the caller should not
        /// change arrSongID until completion.
        /// </summary>
        public void GetStationSongsByIDAsync(int stationID, int[] arrSongID, object userState) {
            if ((this.GetStationSongsByIDOperationCompleted == null)) {
                this.GetStationSongsByIDOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetStationSongsByIDOperationCompleted);
            }
            this.InvokeAsync("GetStationSongsByID", new object[] {
                        stationID,
                        arrSongID}, this.GetStationSongsByIDOperationCompleted, userState);
        }
        
        /// <summary>
        /// Delivers the song details reply string to getStationSongsByIDCompleted.
        /// </summary>
        private void OnGetStationSongsByIDOperationCompleted(object arg) {
            if ((this.getStationSongsByIDCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getStationSongsByIDCompleted(this, new GetStationSongsByIDCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// GetSongsByID has no station parameter; only the ID array is sent.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetSongsByID", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        public string GetSongsByID(int[] arrSongID) {
            // A single-element argument array whose one element is the int array itself, not its
            // items spread out.
            object[] results = this.Invoke("GetSongsByID", new object[] {
                        arrSongID});
            return ((string)(results[0]));
        }
        
        public void GetSongsByIDAsync(int[] arrSongID) {
            this.GetSongsByIDAsync(arrSongID, null);
        }
        
        /// <summary>
        /// Starts the lookup. The reply string reaches subscribers via
        /// GetSongsByIDCompletedEventArgs.
        /// </summary>
        public void GetSongsByIDAsync(int[] arrSongID, object userState) {
            if ((this.GetSongsByIDOperationCompleted == null)) {
                this.GetSongsByIDOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSongsByIDOperationCompleted);
            }
            this.InvokeAsync("GetSongsByID", new object[] {
                        arrSongID}, this.GetSongsByIDOperationCompleted, userState);
        }
        
        /// <summary>
        /// Handler that forwards the raw completion to getSongsByIDCompleted.
        /// </summary>
        private void OnGetSongsByIDOperationCompleted(object arg) {
            if ((this.getSongsByIDCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getSongsByIDCompleted(this, new GetSongsByIDCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// GetLinksByID mirrors GetSongsByID for link IDs: one int array in, one string out.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetLinksByID", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetLinksByID(int[] arrLinkID) {
            // The single-element array carries the link ID array as one value.
            object[] results = this.Invoke("GetLinksByID", new object[] {
                        arrLinkID});
            return ((string)(results[0]));
        }
        
        public void GetLinksByIDAsync(int[] arrLinkID) {
            this.GetLinksByIDAsync(arrLinkID, null);
        }
        
        /// <summary>
        /// Starts the link lookup with the shared lazily created callback for this operation.
        /// </summary>
        public void GetLinksByIDAsync(int[] arrLinkID, object userState) {
            if ((this.GetLinksByIDOperationCompleted == null)) {
                this.GetLinksByIDOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLinksByIDOperationCompleted);
            }
            this.InvokeAsync("GetLinksByID", new object[] {
                        arrLinkID}, this.GetLinksByIDOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises getLinksByIDCompleted after unwrapping the protocol's completion object.
        /// </summary>
        private void OnGetLinksByIDOperationCompleted(object arg) {
            if ((this.getLinksByIDCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getLinksByIDCompleted(this, new GetLinksByIDCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// GetStationLinksByID adds a leading station ID to the link ID array, matching how
        /// GetStationSongsByID extends GetSongsByID.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetStationLinksByID", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        public string GetStationLinksByID(int stationID, int[] arrLinkID) {
            // The station ID goes first and the array second. The order must match the service's
            // parameter order.
            object[] results = this.Invoke("GetStationLinksByID", new object[] {
                        stationID,
                        arrLinkID});
            return ((string)(results[0]));
        }
        
        public void GetStationLinksByIDAsync(int stationID, int[] arrLinkID) {
            this.GetStationLinksByIDAsync(stationID, arrLinkID, null);
        }
        
        /// <summary>
        /// Async form of the station-scoped link lookup.
        /// </summary>
        public void GetStationLinksByIDAsync(int stationID, int[] arrLinkID, object userState) {
            if ((this.GetStationLinksByIDOperationCompleted == null)) {
                this.GetStationLinksByIDOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetStationLinksByIDOperationCompleted);
            }
            this.InvokeAsync("GetStationLinksByID", new object[] {
                        stationID,
                        arrLinkID}, this.GetStationLinksByIDOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for GetStationLinksByID.
        /// </summary>
        private void OnGetStationLinksByIDOperationCompleted(object arg) {
            if ((this.getStationLinksByIDCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getStationLinksByIDCompleted(this, new GetStationLinksByIDCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// GetSystemInfo takes only a station ID and returns the server's reply as a single string.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetSystemInfo", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetSystemInfo(int stationID) {
            // One-element argument array holding the station ID.
            object[] results = this.Invoke("GetSystemInfo", new object[] {
                        stationID});
            return ((string)(results[0]));
        }
        
        public void GetSystemInfoAsync(int stationID) {
            this.GetSystemInfoAsync(stationID, null);
        }
        
        /// <summary>
        /// Creates the GetSystemInfo callback on first use and then starts the call.
        /// </summary>
        public void GetSystemInfoAsync(int stationID, object userState) {
            if ((this.GetSystemInfoOperationCompleted == null)) {
                this.GetSystemInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSystemInfoOperationCompleted);
            }
            this.InvokeAsync("GetSystemInfo", new object[] {
                        stationID}, this.GetSystemInfoOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises getSystemInfoCompleted with the reply string carried in
        /// GetSystemInfoCompletedEventArgs.
        /// </summary>
        private void OnGetSystemInfoOperationCompleted(object arg) {
            if ((this.getSystemInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getSystemInfoCompleted(this, new GetSystemInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// ImportPolicy sends a station ID with policy XML as text. The string is passed through
        /// without validation in the proxy.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/ImportPolicy", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ImportPolicy(int stationID, string policyXML) {
            // The station ID comes first and the policy XML second. The reply in slot 0 is
            // returned as the call's result.
            object[] results = this.Invoke("ImportPolicy", new object[] {
                        stationID,
                        policyXML});
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Calls the userState overload with null, so the completion cannot be matched to this call
        /// by UserState.
        /// </summary>
        public void ImportPolicyAsync(int stationID, string policyXML) {
            this.ImportPolicyAsync(stationID, policyXML, null);
        }
        
    }
}
