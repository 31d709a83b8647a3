/*
 * Exposes remote SOAP operations as methods of a web service client proxy: station schedule and
 * data imports, and reads of song and link lists. Every call returns the service's string reply.
 * Each operation has a blocking method that passes the operation name and a positional argument
 * array to Invoke. It also has two Async overloads: the short one forwards a null user state to
 * the full one, which creates a SendOrPostCallback on first use, caches it and starts InvokeAsync.
 * When such a call ends, the private On...OperationCompleted handler wraps the generic completion
 * arguments in an operation-specific type and raises the matching event. The connection header
 * member named in SoapHeaderAttribute is shared proxy state, and whatever it holds when a call
 * starts is sent with that call.
 */
namespace IntegrationAdapter.GSelectorRefence {
    public partial class GSImportExportService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        /// <summary>
        /// Runs when an asynchronous ImportStationLinksMetaData call finishes, with arg being the
        /// InvokeCompletedEventArgs that InvokeAsync posts to the registered callback. If no
        /// handler is attached, the results and any error from the call are discarded without being
        /// raised anywhere.
        /// </summary>
        private void OnImportStationLinksMetaDataOperationCompleted(object arg) {
            if ((this.ImportStationLinksMetaDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results, Error, Cancelled and UserState pass through unchanged, and the proxy
                // itself is the sender, so one handler attached to several proxies can tell which
                // one finished.
                this.ImportStationLinksMetaDataCompleted(this, new ImportStationLinksMetaDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Names the proxy member whose current value is serialized into the SOAP header of this
        /// request. The document attribute sets literal, wrapped encoding, so parameters travel as
        /// child elements of one element named after the operation.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/ImportStationBreaks", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ImportStationBreaks(string xmlIn, int stationID) {
            // Invoke matches array items to this method's parameters by position, so the array
            // must keep the signature order: xmlIn, then stationID. It blocks until the reply
            // arrives and throws instead of returning when the service sends an error response or
            // the transport fails.
            object[] results = this.Invoke("ImportStationBreaks", new object[] {
                        xmlIn,
                        stationID});
            // The single return value sits at index 0. Neither xmlIn nor the reply is inspected
            // here; the string goes back exactly as deserialized, null included.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Starts the call with a null user state. Concurrent calls started this way all report the
        /// same null UserState, so their completion events cannot be told apart by state.
        /// </summary>
        public void ImportStationBreaksAsync(string xmlIn, int stationID) {
            this.ImportStationBreaksAsync(xmlIn, stationID, null);
        }
        
        /// <summary>
        /// The full overload, which the short one forwards to. userState is handed back unchanged
        /// in the completion event arguments, so callers can match each completion to the call that
        /// started it.
        /// </summary>
        public void ImportStationBreaksAsync(string xmlIn, int stationID, object userState) {
            // The callback delegate is built on the first asynchronous call and cached in the
            // field, so later calls reuse one instance instead of allocating a new one each time.
            if ((this.ImportStationBreaksOperationCompleted == null)) {
                this.ImportStationBreaksOperationCompleted = new System.Threading.SendOrPostCallback(this.OnImportStationBreaksOperationCompleted);
            }
            // Returns at once. When the request ends, the cached callback is posted through the
            // synchronization context captured when this call began, so a call started on a UI
            // thread raises its completion event back on that thread.
            this.InvokeAsync("ImportStationBreaks", new object[] {
                        xmlIn,
                        stationID}, this.ImportStationBreaksOperationCompleted, userState);
        }
        
        /// <summary>
        /// Turns the generic completion into ImportStationBreaksCompletedEventArgs. While the
        /// completion field is null, results are dropped, and an exception from the call never
        /// reaches the caller because it is only carried in the arguments.
        /// </summary>
        private void OnImportStationBreaksOperationCompleted(object arg) {
            if ((this.importStationBreaksCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.importStationBreaksCompleted(this, new ImportStationBreaksCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Same encoding and header handling as the other operations here; only the action and the
        /// operation name differ.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/ImportStationControlEvents", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        public string ImportStationControlEvents(string xmlIn, int stationID) {
            // The array is typed object, so reordering xmlIn and stationID would still compile;
            // the order must be kept in step with the signature by hand.
            object[] results = this.Invoke("ImportStationControlEvents", new object[] {
                        xmlIn,
                        stationID});
            // Like the other import calls, the string reply is returned as received, without
            // checking its content.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null user state, as the other short Async overloads do.
        /// </summary>
        public void ImportStationControlEventsAsync(string xmlIn, int stationID) {
            this.ImportStationControlEventsAsync(xmlIn, stationID, null);
        }
        
        /// <summary>
        /// Both arguments and userState go to InvokeAsync in the same positional layout as the
        /// blocking method.
        /// </summary>
        public void ImportStationControlEventsAsync(string xmlIn, int stationID, object userState) {
            // Created once and then reused for every later asynchronous ImportStationControlEvents
            // call on this proxy instance.
            if ((this.ImportStationControlEventsOperationCompleted == null)) {
                this.ImportStationControlEventsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnImportStationControlEventsOperationCompleted);
            }
            // The operation name must match the one in the blocking method, because InvokeAsync
            // uses it to find this method's SOAP metadata.
            this.InvokeAsync("ImportStationControlEvents", new object[] {
                        xmlIn,
                        stationID}, this.ImportStationControlEventsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises the control-events completion event only when a handler is attached; otherwise
        /// the outcome, including any error, is lost.
        /// </summary>
        private void OnImportStationControlEventsOperationCompleted(object arg) {
            if ((this.importStationControlEventsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.importStationControlEventsCompleted(this, new ImportStationControlEventsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Adds a schedule identifier to the station identifier, so this request carries three
        /// parameter elements instead of two.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/ImportStationSchedule", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ImportStationSchedule(string xmlIn, int stationID, int schedID) {
            // Three positional values in signature order: xmlIn, stationID, schedID.
            object[] results = this.Invoke("ImportStationSchedule", new object[] {
                        xmlIn,
                        stationID,
                        schedID});
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Short form with no user state, forwarding all three arguments unchanged.
        /// </summary>
        public void ImportStationScheduleAsync(string xmlIn, int stationID, int schedID) {
            this.ImportStationScheduleAsync(xmlIn, stationID, schedID, null);
        }
        
        /// <summary>
        /// Keeps the three arguments in the same order as the blocking call so both paths send
        /// identical requests.
        /// </summary>
        public void ImportStationScheduleAsync(string xmlIn, int stationID, int schedID, object userState) {
            if ((this.ImportStationScheduleOperationCompleted == null)) {
                this.ImportStationScheduleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnImportStationScheduleOperationCompleted);
            }
            // The cached delegate is passed as the completion callback, and it invokes
            // OnImportStationScheduleOperationCompleted when the request ends.
            this.InvokeAsync("ImportStationSchedule", new object[] {
                        xmlIn,
                        stationID,
                        schedID}, this.ImportStationScheduleOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the results in ImportStationScheduleCompletedEventArgs, whose construction reuses
        /// the four values taken from the generic completion arguments.
        /// </summary>
        private void OnImportStationScheduleOperationCompleted(object arg) {
            if ((this.importStationScheduleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.importStationScheduleCompleted(this, new ImportStationScheduleCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Takes the same parameters as ImportStationSchedule, but a separate action and operation
        /// name make the service treat it as a different request.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/ImportStationScheduleAndBroadcast", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        public string ImportStationScheduleAndBroadcast(string xmlIn, int stationID, int schedID) {
            // Same positional layout as ImportStationSchedule: xmlIn, stationID, schedID.
            object[] results = this.Invoke("ImportStationScheduleAndBroadcast", new object[] {
                        xmlIn,
                        stationID,
                        schedID});
            // The reply string at index 0 is passed back as received.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null user state.
        /// </summary>
        public void ImportStationScheduleAndBroadcastAsync(string xmlIn, int stationID, int schedID) {
            this.ImportStationScheduleAndBroadcastAsync(xmlIn, stationID, schedID, null);
        }
        
        /// <summary>
        /// Uses its own cached delegate field, separate from the plain schedule import, so each
        /// operation's completions go to its own handler.
        /// </summary>
        public void ImportStationScheduleAndBroadcastAsync(string xmlIn, int stationID, int schedID, object userState) {
            if ((this.ImportStationScheduleAndBroadcastOperationCompleted == null)) {
                this.ImportStationScheduleAndBroadcastOperationCompleted = new System.Threading.SendOrPostCallback(this.OnImportStationScheduleAndBroadcastOperationCompleted);
            }
            // Starts the request without blocking; the outcome arrives only through the completion
            // event.
            this.InvokeAsync("ImportStationScheduleAndBroadcast", new object[] {
                        xmlIn,
                        stationID,
                        schedID}, this.ImportStationScheduleAndBroadcastOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises the schedule-and-broadcast completion event when subscribed; the result is
        /// dropped otherwise.
        /// </summary>
        private void OnImportStationScheduleAndBroadcastOperationCompleted(object arg) {
            if ((this.importStationScheduleAndBroadcastCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.importStationScheduleAndBroadcastCompleted(this, new ImportStationScheduleAndBroadcastCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// The only operation here whose signature puts the identifiers before xmlIn; it also takes
        /// three flags sent as boolean elements.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/ImportStationScheduleForReconciliation", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ImportStationScheduleForReconciliation(int stationID, int schedID, string xmlIn, bool createEvents, bool activateEvents, bool notify) {
            // The array follows this signature's order, stationID, schedID, xmlIn, then the three
            // flags. Copying the xmlIn-first layout of the other imports would misplace every
            // value.
            object[] results = this.Invoke("ImportStationScheduleForReconciliation", new object[] {
                        stationID,
                        schedID,
                        xmlIn,
                        createEvents,
                        activateEvents,
                        notify});
            // The reply at index 0 is returned as a string, as with the other imports.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Forwards all six arguments in order with a null user state.
        /// </summary>
        public void ImportStationScheduleForReconciliationAsync(int stationID, int schedID, string xmlIn, bool createEvents, bool activateEvents, bool notify) {
            this.ImportStationScheduleForReconciliationAsync(stationID, schedID, xmlIn, createEvents, activateEvents, notify, null);
        }
        
        /// <summary>
        /// Six arguments plus userState; the flags are passed through without interpretation on
        /// this side.
        /// </summary>
        public void ImportStationScheduleForReconciliationAsync(int stationID, int schedID, string xmlIn, bool createEvents, bool activateEvents, bool notify, object userState) {
            if ((this.ImportStationScheduleForReconciliationOperationCompleted == null)) {
                this.ImportStationScheduleForReconciliationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnImportStationScheduleForReconciliationOperationCompleted);
            }
            // The argument array must match the blocking method's order exactly, or the
            // asynchronous path would send a request different from the synchronous one.
            this.InvokeAsync("ImportStationScheduleForReconciliation", new object[] {
                        stationID,
                        schedID,
                        xmlIn,
                        createEvents,
                        activateEvents,
                        notify}, this.ImportStationScheduleForReconciliationOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the reconciliation outcome in its dedicated event arguments, and only when a
        /// handler is attached.
        /// </summary>
        private void OnImportStationScheduleForReconciliationOperationCompleted(object arg) {
            if ((this.importStationScheduleForReconciliationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.importStationScheduleForReconciliationCompleted(this, new ImportStationScheduleForReconciliationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The action URI is split over two string literals joined with +. The compiler folds them
        /// into one constant, so the attribute sees the complete action name.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/ImportStationScheduleRunSchedulerAndBroadc" +
            "ast", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ImportStationScheduleRunSchedulerAndBroadcast(string xmlIn, int stationID, int schedID) {
            // Three positional values, xmlIn, stationID, schedID, the same layout as the other
            // schedule imports.
            object[] results = this.Invoke("ImportStationScheduleRunSchedulerAndBroadcast", new object[] {
                        xmlIn,
                        stationID,
                        schedID});
            // Returns the reply string unchanged.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null user state.
        /// </summary>
        public void ImportStationScheduleRunSchedulerAndBroadcastAsync(string xmlIn, int stationID, int schedID) {
            this.ImportStationScheduleRunSchedulerAndBroadcastAsync(xmlIn, stationID, schedID, null);
        }
        
        /// <summary>
        /// Caches the delegate for this operation on first use.
        /// </summary>
        public void ImportStationScheduleRunSchedulerAndBroadcastAsync(string xmlIn, int stationID, int schedID, object userState) {
            if ((this.ImportStationScheduleRunSchedulerAndBroadcastOperationCompleted == null)) {
                this.ImportStationScheduleRunSchedulerAndBroadcastOperationCompleted = new System.Threading.SendOrPostCallback(this.OnImportStationScheduleRunSchedulerAndBroadcastOperationCompleted);
            }
            // Starts the request; the cached callback fires when it ends.
            this.InvokeAsync("ImportStationScheduleRunSchedulerAndBroadcast", new object[] {
                        xmlIn,
                        stationID,
                        schedID}, this.ImportStationScheduleRunSchedulerAndBroadcastOperationCompleted, userState);
        }
        
        /// <summary>
        /// Builds ImportStationScheduleRunSchedulerAndBroadcastCompletedEventArgs from the generic
        /// arguments, so subscribers read the reply without casting results.
        /// </summary>
        private void OnImportStationScheduleRunSchedulerAndBroadcastOperationCompleted(object arg) {
            if ((this.importStationScheduleRunSchedulerAndBroadcastCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.importStationScheduleRunSchedulerAndBroadcastCompleted(this, new ImportStationScheduleRunSchedulerAndBroadcastCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// A read operation with no parameters, so the wrapped request body is just an empty
        /// element named after the operation.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetSongs", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetSongs() {
            // An empty array is passed because the signature takes no arguments; passing null
            // instead of the empty array is not done anywhere in this class.
            object[] results = this.Invoke("GetSongs", new object[0]);
            // The whole song list comes back as one string at index 0, and no parsing happens
            // here.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// No arguments to forward, so only the null user state is passed on.
        /// </summary>
        public void GetSongsAsync() {
            this.GetSongsAsync(null);
        }
        
        /// <summary>
        /// Even without parameters, userState is still the only way to match overlapping GetSongs
        /// calls to their completions.
        /// </summary>
        public void GetSongsAsync(object userState) {
            if ((this.GetSongsOperationCompleted == null)) {
                this.GetSongsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSongsOperationCompleted);
            }
            // Passes an empty argument array, matching the blocking form.
            this.InvokeAsync("GetSongs", new object[0], this.GetSongsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises the GetSongs completion event with this proxy as sender.
        /// </summary>
        private void OnGetSongsOperationCompleted(object arg) {
            if ((this.getSongsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getSongsCompleted(this, new GetSongsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Parameterless like GetSongs, but sent under its own action and operation name.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetSynchronizedSongs", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetSynchronizedSongs() {
            // Empty argument array because the operation takes no parameters.
            object[] results = this.Invoke("GetSynchronizedSongs", new object[0]);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null user state.
        /// </summary>
        public void GetSynchronizedSongsAsync() {
            this.GetSynchronizedSongsAsync(null);
        }
        
        /// <summary>
        /// Lazily creates and caches the completion delegate for this read.
        /// </summary>
        public void GetSynchronizedSongsAsync(object userState) {
            if ((this.GetSynchronizedSongsOperationCompleted == null)) {
                this.GetSynchronizedSongsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSynchronizedSongsOperationCompleted);
            }
            this.InvokeAsync("GetSynchronizedSongs", new object[0], this.GetSynchronizedSongsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Drops the outcome when no handler is attached; otherwise wraps it in
        /// GetSynchronizedSongsCompletedEventArgs.
        /// </summary>
        private void OnGetSynchronizedSongsOperationCompleted(object arg) {
            if ((this.getSynchronizedSongsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getSynchronizedSongsCompleted(this, new GetSynchronizedSongsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Filters by a point in time that is passed as text rather than as a DateTime.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetModifiedSongs", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetModifiedSongs(string dateTimeFrom) {
            // dateTimeFrom is sent exactly as given, with no parsing or formatting, so the caller
            // decides its textual format.
            object[] results = this.Invoke("GetModifiedSongs", new object[] {
                        dateTimeFrom});
            return ((string)(results[0]));
        }
        
        public void GetModifiedSongsAsync(string dateTimeFrom) {
            this.GetModifiedSongsAsync(dateTimeFrom, null);
        }
        
        /// <summary>
        /// The timestamp string reaches InvokeAsync untouched, the same as on the blocking path.
        /// </summary>
        public void GetModifiedSongsAsync(string dateTimeFrom, object userState) {
            if ((this.GetModifiedSongsOperationCompleted == null)) {
                this.GetModifiedSongsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetModifiedSongsOperationCompleted);
            }
            this.InvokeAsync("GetModifiedSongs", new object[] {
                        dateTimeFrom}, this.GetModifiedSongsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the modified-songs reply for subscribers of the completion event.
        /// </summary>
        private void OnGetModifiedSongsOperationCompleted(object arg) {
            if ((this.getModifiedSongsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getModifiedSongsCompleted(this, new GetModifiedSongsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Limits the song read to one station through a single integer parameter.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetStationSongs", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetStationSongs(int stationID) {
            // One positional value, stationID.
            object[] results = this.Invoke("GetStationSongs", new object[] {
                        stationID});
            return ((string)(results[0]));
        }
        
        public void GetStationSongsAsync(int stationID) {
            this.GetStationSongsAsync(stationID, null);
        }
        
        /// <summary>
        /// Caches the delegate on first use, then starts the request with the station identifier.
        /// </summary>
        public void GetStationSongsAsync(int stationID, object userState) {
            if ((this.GetStationSongsOperationCompleted == null)) {
                this.GetStationSongsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetStationSongsOperationCompleted);
            }
            this.InvokeAsync("GetStationSongs", new object[] {
                        stationID}, this.GetStationSongsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises the station-songs completion event when a handler exists.
        /// </summary>
        private void OnGetStationSongsOperationCompleted(object arg) {
            if ((this.getStationSongsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getStationSongsCompleted(this, new GetStationSongsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// The station-scoped counterpart of GetSynchronizedSongs, taking the station identifier as
        /// its only parameter.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetSynchronizedStationSongs", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetSynchronizedStationSongs(int stationID) {
            // One positional value, stationID.
            object[] results = this.Invoke("GetSynchronizedStationSongs", new object[] {
                        stationID});
            return ((string)(results[0]));
        }
        
        public void GetSynchronizedStationSongsAsync(int stationID) {
            this.GetSynchronizedStationSongsAsync(stationID, null);
        }
        
        /// <summary>
        /// Forwards stationID and userState to InvokeAsync after making sure the callback exists.
        /// </summary>
        public void GetSynchronizedStationSongsAsync(int stationID, object userState) {
            if ((this.GetSynchronizedStationSongsOperationCompleted == null)) {
                this.GetSynchronizedStationSongsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSynchronizedStationSongsOperationCompleted);
            }
            this.InvokeAsync("GetSynchronizedStationSongs", new object[] {
                        stationID}, this.GetSynchronizedStationSongsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Drops the outcome when unsubscribed; otherwise wraps it in
        /// GetSynchronizedStationSongsCompletedEventArgs.
        /// </summary>
        private void OnGetSynchronizedStationSongsOperationCompleted(object arg) {
            if ((this.getSynchronizedStationSongsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getSynchronizedStationSongsCompleted(this, new GetSynchronizedStationSongsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Combines the station filter with the text timestamp used by GetModifiedSongs.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetModifiedStationSongs", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetModifiedStationSongs(int stationID, string dateTimeFrom) {
            // Two positional values in signature order: stationID first, then dateTimeFrom, passed
            // as the caller's string.
            object[] results = this.Invoke("GetModifiedStationSongs", new object[] {
                        stationID,
                        dateTimeFrom});
            return ((string)(results[0]));
        }
        
        public void GetModifiedStationSongsAsync(int stationID, string dateTimeFrom) {
            this.GetModifiedStationSongsAsync(stationID, dateTimeFrom, null);
        }
        
        /// <summary>
        /// Sends the same two values in the same order as the blocking form.
        /// </summary>
        public void GetModifiedStationSongsAsync(int stationID, string dateTimeFrom, object userState) {
            if ((this.GetModifiedStationSongsOperationCompleted == null)) {
                this.GetModifiedStationSongsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetModifiedStationSongsOperationCompleted);
            }
            this.InvokeAsync("GetModifiedStationSongs", new object[] {
                        stationID,
                        dateTimeFrom}, this.GetModifiedStationSongsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises the modified-station-songs completion event with the four generic values copied
        /// over.
        /// </summary>
        private void OnGetModifiedStationSongsOperationCompleted(object arg) {
            if ((this.getModifiedStationSongsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getModifiedStationSongsCompleted(this, new GetModifiedStationSongsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Parameterless read of links, shaped like GetSongs.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetLinks", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetLinks() {
            // Empty argument array, since the operation takes no parameters.
            object[] results = this.Invoke("GetLinks", new object[0]);
            return ((string)(results[0]));
        }
        
        public void GetLinksAsync() {
            this.GetLinksAsync(null);
        }
        
        /// <summary>
        /// Creates the delegate on first use and starts the parameterless request.
        /// </summary>
        public void GetLinksAsync(object userState) {
            if ((this.GetLinksOperationCompleted == null)) {
                this.GetLinksOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLinksOperationCompleted);
            }
            this.InvokeAsync("GetLinks", new object[0], this.GetLinksOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the links reply in GetLinksCompletedEventArgs when a handler is attached.
        /// </summary>
        private void OnGetLinksOperationCompleted(object arg) {
            if ((this.getLinksCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getLinksCompleted(this, new GetLinksCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Station-scoped link read, with the station identifier as its only parameter.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetStationLinks", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetStationLinks(int stationID) {
            // One positional value, stationID.
            object[] results = this.Invoke("GetStationLinks", new object[] {
                        stationID});
            return ((string)(results[0]));
        }
        
        public void GetStationLinksAsync(int stationID) {
            this.GetStationLinksAsync(stationID, null);
        }
        
        /// <summary>
        /// Caches the completion delegate and passes stationID as the only argument.
        /// </summary>
        public void GetStationLinksAsync(int stationID, object userState) {
            if ((this.GetStationLinksOperationCompleted == null)) {
                this.GetStationLinksOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetStationLinksOperationCompleted);
            }
            this.InvokeAsync("GetStationLinks", new object[] {
                        stationID}, this.GetStationLinksOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises the station-links completion event when subscribed; the reply is discarded
        /// otherwise.
        /// </summary>
        private void OnGetStationLinksOperationCompleted(object arg) {
            if ((this.getStationLinksCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getStationLinksCompleted(this, new GetStationLinksCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Parameterless read under its own action and operation name.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetSynchronizedLinks", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetSynchronizedLinks() {
            // Empty argument array.
            object[] results = this.Invoke("GetSynchronizedLinks", new object[0]);
            return ((string)(results[0]));
        }
        
        public void GetSynchronizedLinksAsync() {
            this.GetSynchronizedLinksAsync(null);
        }
        
        /// <summary>
        /// Lazily creates the callback, then starts the request with no arguments.
        /// </summary>
        public void GetSynchronizedLinksAsync(object userState) {
            if ((this.GetSynchronizedLinksOperationCompleted == null)) {
                this.GetSynchronizedLinksOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSynchronizedLinksOperationCompleted);
            }
            this.InvokeAsync("GetSynchronizedLinks", new object[0], this.GetSynchronizedLinksOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the synchronized-links outcome for subscribers.
        /// </summary>
        private void OnGetSynchronizedLinksOperationCompleted(object arg) {
            if ((this.getSynchronizedLinksCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getSynchronizedLinksCompleted(this, new GetSynchronizedLinksCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Station-scoped form of GetSynchronizedLinks.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetSynchronizedStationLinks", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetSynchronizedStationLinks(int stationID) {
            // One positional value, stationID, returning the reply string from index 0.
            object[] results = this.Invoke("GetSynchronizedStationLinks", new object[] {
                        stationID});
            return ((string)(results[0]));
        }
        
        public void GetSynchronizedStationLinksAsync(int stationID) {
            this.GetSynchronizedStationLinksAsync(stationID, null);
        }
        
        /// <summary>
        /// Full asynchronous form; the delegate cached in the field is bound to
        /// OnGetSynchronizedStationLinksOperationCompleted on first use.
        /// </summary>
        public void GetSynchronizedStationLinksAsync(int stationID, object userState) {
            if ((this.GetSynchronizedStationLinksOperationCompleted == null)) {
                this.GetSynchronizedStationLinksOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSynchronizedStationLinksOperationCompleted);
            }
            // Starts the request and returns; stationID and userState travel as in the other
            // station-scoped reads.
            this.InvokeAsync("GetSynchronizedStationLinks", new object[] {
                        stationID}, this.GetSynchronizedStationLinksOperationCompleted, userState);
        }
    }
}
