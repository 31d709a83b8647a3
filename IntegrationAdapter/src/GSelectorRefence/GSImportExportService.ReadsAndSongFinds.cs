#pragma warning disable 1591

namespace IntegrationAdapter.GSelectorRefence {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    public partial class GSImportExportService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Reached through the SendOrPostCallback handed to InvokeAsync, which the framework posts
        /// to the synchronization context that was current when the call started, so in a forms app
        /// handlers run on the UI thread.
        /// </summary>
        private void OnGetSynchronizedStationLinksOperationCompleted(object arg) {
            // With no handler attached, the result and any error of the finished call are dropped
            // without notice; the test also avoids invoking a null delegate.
            if ((this.getSynchronizedStationLinksCompleted != null)) {
                // The cast holds because InvokeAsync passes an InvokeCompletedEventArgs to the
                // completion callback it was given.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results, Error, Cancelled and UserState pass through unchanged; the event fires
                // on failure and cancellation too, so handlers should check Error and Cancelled
                // before using the result.
                this.getSynchronizedStationLinksCompleted(this, new GetSynchronizedStationLinksCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Before writing each request, the framework serializes the value of the member named
        /// ConnectionHeaderValue into the SOAP header. The member is found by reflection from this
        /// string, so renaming it breaks every operation in the class. The next attribute fixes the
        /// SOAPAction value and the request and response namespaces. Literal use with Wrapped style
        /// sends one element named after the operation, with one child element per parameter named
        /// after that parameter, so renaming a parameter changes the message on the wire.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetModifiedLinks", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetModifiedLinks(string dateTimeFrom) {
            // Invoke finds this method's SOAP description by the name string, serializes the array
            // against its parameters by position, posts the request and blocks the calling thread
            // until a reply arrives or Timeout elapses. A SOAP fault or transport failure surfaces
            // here as an exception.
            object[] results = this.Invoke("GetModifiedLinks", new object[] {
                        dateTimeFrom});
            // Index 0 holds the operation's return value; any out parameters would follow it, and
            // this operation has none. Casting a null slot to string gives null rather than
            // throwing.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Passes a null user state, so the completion event cannot tell overlapping
        /// GetModifiedLinks calls apart; use the other overload when several may be in flight.
        /// </summary>
        public void GetModifiedLinksAsync(string dateTimeFrom) {
            this.GetModifiedLinksAsync(dateTimeFrom, null);
        }
        
        /// <summary>
        /// The userState object comes back unchanged in the event's UserState, which lets a caller
        /// match each completion to the call that started it.
        /// </summary>
        public void GetModifiedLinksAsync(string dateTimeFrom, object userState) {
            // The delegate is built only on the first asynchronous call; after that the field is
            // non-null and the same instance is reused.
            if ((this.GetModifiedLinksOperationCompleted == null)) {
                this.GetModifiedLinksOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetModifiedLinksOperationCompleted);
            }
            // Returns at once; the request runs in the background, and on success, fault or
            // cancellation the stored callback is posted with this call's user state.
            this.InvokeAsync("GetModifiedLinks", new object[] {
                        dateTimeFrom}, this.GetModifiedLinksOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises getModifiedLinksCompleted with the string result or the error, once for each
        /// GetModifiedLinksAsync call that reaches completion.
        /// </summary>
        private void OnGetModifiedLinksOperationCompleted(object arg) {
            if ((this.getModifiedLinksCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The handler receives this proxy as sender, so one handler can serve several
                // proxy instances.
                this.getModifiedLinksCompleted(this, new GetModifiedLinksCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Uses the same header member and the same binding settings as GetModifiedLinks; only the
        /// action and the extra stationID parameter differ.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetModifiedStationLinks", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetModifiedStationLinks(int stationID, string dateTimeFrom) {
            // Items are matched to parameters by position: GetModifiedStationLinks(7, "x") sends
            // stationID 7 first and dateTimeFrom "x" second. Swapping them would pass a string
            // where the int parameter is expected.
            object[] results = this.Invoke("GetModifiedStationLinks", new object[] {
                        stationID,
                        dateTimeFrom});
            // The date text is sent exactly as given; this method neither parses nor checks its
            // format, so any format rule is enforced by the service alone.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Delegates with a null user state; the result still arrives through the
        /// getModifiedStationLinksCompleted event.
        /// </summary>
        public void GetModifiedStationLinksAsync(int stationID, string dateTimeFrom) {
            this.GetModifiedStationLinksAsync(stationID, dateTimeFrom, null);
        }
        
        public void GetModifiedStationLinksAsync(int stationID, string dateTimeFrom, object userState) {
            // Creates this operation's own callback on first use; each operation has a separate
            // field, so completions of different operations never share a delegate.
            if ((this.GetModifiedStationLinksOperationCompleted == null)) {
                this.GetModifiedStationLinksOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetModifiedStationLinksOperationCompleted);
            }
            // The argument array mirrors the one in the blocking method, in the same order, so
            // both paths send identical requests.
            this.InvokeAsync("GetModifiedStationLinks", new object[] {
                        stationID,
                        dateTimeFrom}, this.GetModifiedStationLinksOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion for GetModifiedStationLinks; builds its typed args from the raw results and
        /// raises the event only when a handler is attached.
        /// </summary>
        private void OnGetModifiedStationLinksOperationCompleted(object arg) {
            if ((this.getModifiedStationLinksCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Error is non-null when the service faulted or the connection failed; in that
                // case Results cannot be relied on for the string.
                this.getModifiedStationLinksCompleted(this, new GetModifiedStationLinksCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes only a station ID; the reply is returned to callers as a single string and is not
        /// parsed in this class.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetStationBreaks", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetStationBreaks(int stationID) {
            // A single-item array: the stationID value becomes the only child of the wrapped
            // GetStationBreaks request element.
            object[] results = this.Invoke("GetStationBreaks", new object[] {
                        stationID});
            // Any structure inside the returned text is left for callers to parse; this method
            // only casts slot 0.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Starts GetStationBreaks without a user state; subscribe to getStationBreaksCompleted
        /// before calling, or the result will be lost.
        /// </summary>
        public void GetStationBreaksAsync(int stationID) {
            this.GetStationBreaksAsync(stationID, null);
        }
        
        public void GetStationBreaksAsync(int stationID, object userState) {
            // Lazy set-up of the GetStationBreaks callback, done once per proxy instance.
            if ((this.GetStationBreaksOperationCompleted == null)) {
                this.GetStationBreaksOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetStationBreaksOperationCompleted);
            }
            // The stationID is boxed into the array; the event reports the outcome later, on the
            // captured synchronization context.
            this.InvokeAsync("GetStationBreaks", new object[] {
                        stationID}, this.GetStationBreaksOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion for GetStationBreaks; raises getStationBreaksCompleted with the outcome.
        /// </summary>
        private void OnGetStationBreaksOperationCompleted(object arg) {
            if ((this.getStationBreaksCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the framework args in GetStationBreaksCompletedEventArgs so handlers
                // receive a type specific to this operation.
                this.getStationBreaksCompleted(this, new GetStationBreaksCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same single-parameter shape as GetStationBreaks but a separate action, so the service
        /// handles it as a distinct operation.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetSynchronizedStationBreaks", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetSynchronizedStationBreaks(int stationID) {
            // Serializes stationID into a wrapped GetSynchronizedStationBreaks element and waits
            // synchronously for the reply.
            object[] results = this.Invoke("GetSynchronizedStationBreaks", new object[] {
                        stationID});
            // Slot 0 is the only result; the method has no out parameters.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Null user state overload; results arrive on getSynchronizedStationBreaksCompleted.
        /// </summary>
        public void GetSynchronizedStationBreaksAsync(int stationID) {
            this.GetSynchronizedStationBreaksAsync(stationID, null);
        }
        
        public void GetSynchronizedStationBreaksAsync(int stationID, object userState) {
            // Builds the callback for this operation once and stores it for reuse.
            if ((this.GetSynchronizedStationBreaksOperationCompleted == null)) {
                this.GetSynchronizedStationBreaksOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSynchronizedStationBreaksOperationCompleted);
            }
            // Sends the same one-item array as the blocking version.
            this.InvokeAsync("GetSynchronizedStationBreaks", new object[] {
                        stationID}, this.GetSynchronizedStationBreaksOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion for GetSynchronizedStationBreaks; skips raising the event when no handler is
        /// attached.
        /// </summary>
        private void OnGetSynchronizedStationBreaksOperationCompleted(object arg) {
            if ((this.getSynchronizedStationBreaksCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getSynchronizedStationBreaksCompleted(this, new GetSynchronizedStationBreaksCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Another stationID-only read sharing the class-wide header and binding settings.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetStationControlEvents", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetStationControlEvents(int stationID) {
            // One-item argument array for GetStationControlEvents, matched by position to
            // stationID.
            object[] results = this.Invoke("GetStationControlEvents", new object[] {
                        stationID});
            // Returns the service's string unchanged, or null if slot 0 is null.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Starts the call with no user state.
        /// </summary>
        public void GetStationControlEventsAsync(int stationID) {
            this.GetStationControlEventsAsync(stationID, null);
        }
        
        public void GetStationControlEventsAsync(int stationID, object userState) {
            // The callback field starts out null; the first asynchronous call fills it in.
            if ((this.GetStationControlEventsOperationCompleted == null)) {
                this.GetStationControlEventsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetStationControlEventsOperationCompleted);
            }
            // Queues GetStationControlEvents; the caller's thread is not blocked.
            this.InvokeAsync("GetStationControlEvents", new object[] {
                        stationID}, this.GetStationControlEventsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion for GetStationControlEvents.
        /// </summary>
        private void OnGetStationControlEventsOperationCompleted(object arg) {
            if ((this.getStationControlEventsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Passes the four framework values unchanged into the typed args.
                this.getStationControlEventsCompleted(this, new GetStationControlEventsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Concatenating the empty string onto the action leaves its value unchanged; the action
        /// still names GetSynchronizedStationControlEvents under the same namespace as the others.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetSynchronizedStationControlEvents" +
            "", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetSynchronizedStationControlEvents(int stationID) {
            // Single stationID argument, serialized into the wrapped
            // GetSynchronizedStationControlEvents element.
            object[] results = this.Invoke("GetSynchronizedStationControlEvents", new object[] {
                        stationID});
            // Casts the first result to string.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Convenience overload that supplies a null user state.
        /// </summary>
        public void GetSynchronizedStationControlEventsAsync(int stationID) {
            this.GetSynchronizedStationControlEventsAsync(stationID, null);
        }
        
        public void GetSynchronizedStationControlEventsAsync(int stationID, object userState) {
            // One-time creation of the completion callback for this operation.
            if ((this.GetSynchronizedStationControlEventsOperationCompleted == null)) {
                this.GetSynchronizedStationControlEventsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSynchronizedStationControlEventsOperationCompleted);
            }
            // Starts GetSynchronizedStationControlEvents asynchronously with the same argument
            // array as the blocking method.
            this.InvokeAsync("GetSynchronizedStationControlEvents", new object[] {
                        stationID}, this.GetSynchronizedStationControlEventsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion for GetSynchronizedStationControlEvents; does nothing when no handler is
        /// attached.
        /// </summary>
        private void OnGetSynchronizedStationControlEventsOperationCompleted(object arg) {
            if ((this.getSynchronizedStationControlEventsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getSynchronizedStationControlEventsCompleted(this, new GetSynchronizedStationControlEventsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes six parameters; because Wrapped style names each child element after its
        /// parameter, stationID, schedID, strDateTimeFrom, strDateTimeTo, details and
        /// ignorePastSchedule all appear by name in the request.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetStationSchedule", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetStationSchedule(int stationID, int schedID, string strDateTimeFrom, string strDateTimeTo, bool details, bool ignorePastSchedule) {
            // Example: GetStationSchedule(3, 0, "a", "b", true, false) builds the six-item array
            // {3, 0, "a", "b", true, false}, matched position for position to the signature; the
            // two date strings are passed without any format check.
            object[] results = this.Invoke("GetStationSchedule", new object[] {
                        stationID,
                        schedID,
                        strDateTimeFrom,
                        strDateTimeTo,
                        details,
                        ignorePastSchedule});
            // The schedule comes back as one string in slot 0.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Forwards all six values plus a null user state to the full overload.
        /// </summary>
        public void GetStationScheduleAsync(int stationID, int schedID, string strDateTimeFrom, string strDateTimeTo, bool details, bool ignorePastSchedule) {
            this.GetStationScheduleAsync(stationID, schedID, strDateTimeFrom, strDateTimeTo, details, ignorePastSchedule, null);
        }
        
        public void GetStationScheduleAsync(int stationID, int schedID, string strDateTimeFrom, string strDateTimeTo, bool details, bool ignorePastSchedule, object userState) {
            // Creates the GetStationSchedule callback once per proxy instance.
            if ((this.GetStationScheduleOperationCompleted == null)) {
                this.GetStationScheduleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetStationScheduleOperationCompleted);
            }
            // Builds the same six-item array in the same order as the blocking call, so both paths
            // send the same message.
            this.InvokeAsync("GetStationSchedule", new object[] {
                        stationID,
                        schedID,
                        strDateTimeFrom,
                        strDateTimeTo,
                        details,
                        ignorePastSchedule}, this.GetStationScheduleOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion for GetStationSchedule; raises getStationScheduleCompleted.
        /// </summary>
        private void OnGetStationScheduleOperationCompleted(object arg) {
            if ((this.getStationScheduleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Packs the outcome into GetStationScheduleCompletedEventArgs for the handler.
                this.getStationScheduleCompleted(this, new GetStationScheduleCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same parameters as GetStationSchedule plus a trailing exportInternalIDs flag; the action
        /// string is split over two lines, and the empty string appended to it changes nothing.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetStationScheduleForDataExchange" +
            "", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetStationScheduleForDataExchange(int stationID, int schedID, string strDateTimeFrom, string strDateTimeTo, bool details, bool ignorePastSchedule, bool exportInternalIDs) {
            // Seven items in signature order; exportInternalIDs sits last, matching its place in
            // the method's parameter list.
            object[] results = this.Invoke("GetStationScheduleForDataExchange", new object[] {
                        stationID,
                        schedID,
                        strDateTimeFrom,
                        strDateTimeTo,
                        details,
                        ignorePastSchedule,
                        exportInternalIDs});
            // Returns slot 0 as a string.
            return ((string)(results[0]));
        }
        
        public void GetStationScheduleForDataExchangeAsync(int stationID, int schedID, string strDateTimeFrom, string strDateTimeTo, bool details, bool ignorePastSchedule, bool exportInternalIDs) {
            // Forwards the seven arguments with a null user state.
            this.GetStationScheduleForDataExchangeAsync(stationID, schedID, strDateTimeFrom, strDateTimeTo, details, ignorePastSchedule, exportInternalIDs, null);
        }
        
        public void GetStationScheduleForDataExchangeAsync(int stationID, int schedID, string strDateTimeFrom, string strDateTimeTo, bool details, bool ignorePastSchedule, bool exportInternalIDs, object userState) {
            // First asynchronous call creates the callback; later calls reuse it.
            if ((this.GetStationScheduleForDataExchangeOperationCompleted == null)) {
                this.GetStationScheduleForDataExchangeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetStationScheduleForDataExchangeOperationCompleted);
            }
            // Same seven-item array as the blocking version, with the callback and user state
            // appended as InvokeAsync's last two arguments.
            this.InvokeAsync("GetStationScheduleForDataExchange", new object[] {
                        stationID,
                        schedID,
                        strDateTimeFrom,
                        strDateTimeTo,
                        details,
                        ignorePastSchedule,
                        exportInternalIDs}, this.GetStationScheduleForDataExchangeOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion for GetStationScheduleForDataExchange; skipped silently when no handler is
        /// attached.
        /// </summary>
        private void OnGetStationScheduleForDataExchangeOperationCompleted(object arg) {
            if ((this.getStationScheduleForDataExchangeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getStationScheduleForDataExchangeCompleted(this, new GetStationScheduleForDataExchangeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes no parameters; only the connection header travels with the request.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetCurrentDateTime", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetCurrentDateTime() {
            // An empty array is still required, since Invoke always takes an argument array; the
            // wrapped GetCurrentDateTime element is sent with no children.
            object[] results = this.Invoke("GetCurrentDateTime", new object[0]);
            // The server's time is returned as text, not as a DateTime; callers convert it
            // themselves.
            return ((string)(results[0]));
        }
        
        public void GetCurrentDateTimeAsync() {
            // Null user state overload for GetCurrentDateTime.
            this.GetCurrentDateTimeAsync(null);
        }
        
        public void GetCurrentDateTimeAsync(object userState) {
            // Creates the callback once and keeps it in its field.
            if ((this.GetCurrentDateTimeOperationCompleted == null)) {
                this.GetCurrentDateTimeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetCurrentDateTimeOperationCompleted);
            }
            // Sends the parameterless request without blocking the caller.
            this.InvokeAsync("GetCurrentDateTime", new object[0], this.GetCurrentDateTimeOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion for GetCurrentDateTime; raises getCurrentDateTimeCompleted.
        /// </summary>
        private void OnGetCurrentDateTimeOperationCompleted(object arg) {
            if ((this.getCurrentDateTimeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getCurrentDateTimeCompleted(this, new GetCurrentDateTimeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Parameterless request, like GetCurrentDateTime, under the GetStations action.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetStations", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetStations() {
            // Blocks until the list of stations arrives or the call fails.
            object[] results = this.Invoke("GetStations", new object[0]);
            // The station list is returned as a single string in slot 0.
            return ((string)(results[0]));
        }
        
        public void GetStationsAsync() {
            this.GetStationsAsync(null);
        }
        
        /// <summary>
        /// Accepts a user state that is echoed back to the completion handler.
        /// </summary>
        public void GetStationsAsync(object userState) {
            // One-time creation of the GetStations callback.
            if ((this.GetStationsOperationCompleted == null)) {
                this.GetStationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetStationsOperationCompleted);
            }
            // Queues the request with an empty argument array.
            this.InvokeAsync("GetStations", new object[0], this.GetStationsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion for GetStations.
        /// </summary>
        private void OnGetStationsOperationCompleted(object arg) {
            if ((this.getStationsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getStationsCompleted(this, new GetStationsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Looks up stations by a song's integer ID; the ID is passed as given, with no range check
        /// here.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/GetStationsForSong", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetStationsForSong(int songID) {
            // The songID becomes the single child of the wrapped GetStationsForSong element.
            object[] results = this.Invoke("GetStationsForSong", new object[] {
                        songID});
            // Returns slot 0 as a string.
            return ((string)(results[0]));
        }
        
        public void GetStationsForSongAsync(int songID) {
            // Delegates with a null user state.
            this.GetStationsForSongAsync(songID, null);
        }
        
        public void GetStationsForSongAsync(int songID, object userState) {
            // Creates this operation's callback on first use.
            if ((this.GetStationsForSongOperationCompleted == null)) {
                this.GetStationsForSongOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetStationsForSongOperationCompleted);
            }
            // Starts GetStationsForSong in the background with the one-item array.
            this.InvokeAsync("GetStationsForSong", new object[] {
                        songID}, this.GetStationsForSongOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion for GetStationsForSong; raises its event only if a handler is attached.
        /// </summary>
        private void OnGetStationsForSongOperationCompleted(object arg) {
            if ((this.getStationsForSongCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getStationsForSongCompleted(this, new GetStationsForSongCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Song search by three strings; what counts as a match is up to the service, not this
        /// class.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/FindSong", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string FindSong(string title, string artist, string version) {
            // The order is title, artist, version; because items are matched by position, swapping
            // title and artist in this array would send each value under the other's element name.
            object[] results = this.Invoke("FindSong", new object[] {
                        title,
                        artist,
                        version});
            // Returns the search reply as a string.
            return ((string)(results[0]));
        }
        
        public void FindSongAsync(string title, string artist, string version) {
            // Null user state overload for FindSong.
            this.FindSongAsync(title, artist, version, null);
        }
        
        public void FindSongAsync(string title, string artist, string version, object userState) {
            // Builds the FindSong callback once per instance.
            if ((this.FindSongOperationCompleted == null)) {
                this.FindSongOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFindSongOperationCompleted);
            }
            // Sends the three strings in the same order as the blocking call.
            this.InvokeAsync("FindSong", new object[] {
                        title,
                        artist,
                        version}, this.FindSongOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion for FindSong; raises findSongCompleted when a handler exists.
        /// </summary>
        private void OnFindSongOperationCompleted(object arg) {
            if ((this.findSongCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.findSongCompleted(this, new FindSongCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Looks a song up by its integer internalID.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/FindSongByID", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string FindSongByID(int internalID) {
            // A one-item array with internalID, serialized into the wrapped FindSongByID element.
            object[] results = this.Invoke("FindSongByID", new object[] {
                        internalID});
            // Returns the lookup result from slot 0.
            return ((string)(results[0]));
        }
        
        public void FindSongByIDAsync(int internalID) {
            // Starts FindSongByID with a null user state.
            this.FindSongByIDAsync(internalID, null);
        }
        
        public void FindSongByIDAsync(int internalID, object userState) {
            // Lazily creates the FindSongByID callback.
            if ((this.FindSongByIDOperationCompleted == null)) {
                this.FindSongByIDOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFindSongByIDOperationCompleted);
            }
            // Queues the lookup; the caller's thread is not blocked.
            this.InvokeAsync("FindSongByID", new object[] {
                        internalID}, this.FindSongByIDOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion for FindSongByID.
        /// </summary>
        private void OnFindSongByIDOperationCompleted(object arg) {
            if ((this.findSongByIDCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.findSongByIDCompleted(this, new FindSongByIDCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Lookup by a media ID given as a string rather than an integer.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/FindSongByMediaID", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string FindSongByMediaID(string mediaID) {
            // The mediaID string is sent as the single child element, exactly as given.
            object[] results = this.Invoke("FindSongByMediaID", new object[] {
                        mediaID});
            // Casts the first result to string.
            return ((string)(results[0]));
        }
        
        public void FindSongByMediaIDAsync(string mediaID) {
            // Null user state overload for FindSongByMediaID.
            this.FindSongByMediaIDAsync(mediaID, null);
        }
        
        public void FindSongByMediaIDAsync(string mediaID, object userState) {
            // First-use creation of the callback for this operation.
            if ((this.FindSongByMediaIDOperationCompleted == null)) {
                this.FindSongByMediaIDOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFindSongByMediaIDOperationCompleted);
            }
            // Sends the same one-item array as the blocking version.
            this.InvokeAsync("FindSongByMediaID", new object[] {
                        mediaID}, this.FindSongByMediaIDOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion for FindSongByMediaID; wraps the outcome in
        /// FindSongByMediaIDCompletedEventArgs.
        /// </summary>
        private void OnFindSongByMediaIDOperationCompleted(object arg) {
            if ((this.findSongByMediaIDCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.findSongByMediaIDCompleted(this, new FindSongByMediaIDCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Lookup by a reference string together with a string naming the automation system type;
        /// both are passed through unchanged.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/FindSongByReference", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string FindSongByReference(string reference, string automationSystemType) {
            // Order is reference then automationSystemType, matching the signature by position.
            object[] results = this.Invoke("FindSongByReference", new object[] {
                        reference,
                        automationSystemType});
            // Returns slot 0 as the lookup reply.
            return ((string)(results[0]));
        }
        
        public void FindSongByReferenceAsync(string reference, string automationSystemType) {
            // Forwards both strings with a null user state.
            this.FindSongByReferenceAsync(reference, automationSystemType, null);
        }
        
        public void FindSongByReferenceAsync(string reference, string automationSystemType, object userState) {
            // Builds the FindSongByReference callback once and reuses it.
            if ((this.FindSongByReferenceOperationCompleted == null)) {
                this.FindSongByReferenceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFindSongByReferenceOperationCompleted);
            }
            // Starts the lookup asynchronously with the same two-item array.
            this.InvokeAsync("FindSongByReference", new object[] {
                        reference,
                        automationSystemType}, this.FindSongByReferenceOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion for FindSongByReference; raises findSongByReferenceCompleted.
        /// </summary>
        private void OnFindSongByReferenceOperationCompleted(object arg) {
            if ((this.findSongByReferenceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.findSongByReferenceCompleted(this, new FindSongByReferenceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Like FindSong but limited to one station: stationID comes first, followed by the same
        /// three strings.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/FindStationSong", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string FindStationSong(int stationID, string title, string artist, string version) {
            // Four items: stationID, title, artist, version, each matched by position to the
            // signature.
            object[] results = this.Invoke("FindStationSong", new object[] {
                        stationID,
                        title,
                        artist,
                        version});
            // Returns the reply from slot 0 as a string.
            return ((string)(results[0]));
        }
        
        public void FindStationSongAsync(int stationID, string title, string artist, string version) {
            // Delegates with a null user state.
            this.FindStationSongAsync(stationID, title, artist, version, null);
        }
        
        public void FindStationSongAsync(int stationID, string title, string artist, string version, object userState) {
            // Creates the FindStationSong callback on first use.
            if ((this.FindStationSongOperationCompleted == null)) {
                this.FindStationSongOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFindStationSongOperationCompleted);
            }
            // Same four-item array as the blocking call; the callback and user state follow as
            // InvokeAsync's last two arguments.
            this.InvokeAsync("FindStationSong", new object[] {
                        stationID,
                        title,
                        artist,
                        version}, this.FindStationSongOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion for FindStationSong: raises findStationSongCompleted with the result, error,
        /// cancel flag and user state.
        /// </summary>
        private void OnFindStationSongOperationCompleted(object arg) {
            if ((this.findStationSongCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The sender is this proxy, and the args carry this call's user state so the
                // handler can match it to its request.
                this.findStationSongCompleted(this, new FindStationSongCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}

#pragma warning restore 1591
