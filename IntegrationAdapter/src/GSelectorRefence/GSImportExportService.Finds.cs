/*
 * Wraps a set of remote SOAP lookup operations as typed client calls, each sending a few integer
 * or string arguments and getting back one string reply. Each operation comes in three forms: a
 * blocking method, a pair of async overloads, and a private completion handler. The blocking
 * method hands its arguments to Invoke and returns element 0 of the result array. The async path
 * stores a callback in a per-operation field, passes it to InvokeAsync, and the handler raises the
 * matching event field with typed event args. All calls read the ConnectionHeaderValue member as a
 * SOAP header and use the base class settings such as Url. Warning 1591, missing XML documentation
 * on public members, is turned off for the file and restored at its end.
 */
#pragma warning disable 1591
namespace IntegrationAdapter.GSelectorRefence {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    public partial class GSImportExportService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/FindStationSongByID", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string FindStationSongByID(int stationID, int internalID) {
            // Invoke finds the SOAP description of the call by this name string, so the string
            // must match the method's own name; renaming one without the other makes the call
            // fail. The array entries become message parameters by position.
            // FindStationSongByID(7, 1200) sends stationID 7, then internalID 1200. The thread
            // blocks until the reply arrives. A SOAP fault comes back as SoapException and a
            // transport failure as WebException.
            object[] results = this.Invoke("FindStationSongByID", new object[] {
                        stationID,
                        internalID});
            // The wrapped literal reply carries only a return value and no out parameters, so
            // index 0 holds the string the server sent. Because the cast is from object to string,
            // a null entry gives null instead of throwing.
            return ((string)(results[0]));
        }

        /// <remarks/>
        public void FindStationSongByIDAsync(int stationID, int internalID) {
            // Passes a null state, so every completion started through this overload reports
            // UserState as null. Handlers then cannot tell overlapping calls apart by their state.
            this.FindStationSongByIDAsync(stationID, internalID, null);
        }

        /// <remarks/>
        public void FindStationSongByIDAsync(int stationID, int internalID, object userState) {
            // The SendOrPostCallback is built on the first async call and kept in this field.
            // Later calls reuse that one delegate instead of allocating a new one each time.
            if ((this.FindStationSongByIDOperationCompleted == null)) {
                this.FindStationSongByIDOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFindStationSongByIDOperationCompleted);
            }
            // InvokeAsync returns at once. When the exchange finishes, the library calls the
            // stored callback, on the synchronization context that was current here if there was
            // one, and passes an InvokeCompletedEventArgs. Faults and cancellation are reported
            // there instead of being thrown to this caller.
            this.InvokeAsync("FindStationSongByID", new object[] {
                        stationID,
                        internalID}, this.FindStationSongByIDOperationCompleted, userState);
        }

        /// <summary>
        /// The parameter is typed object only because SendOrPostCallback requires that signature.
        /// At run time it is the completion args built by the library for this operation.
        /// </summary>
        private void OnFindStationSongByIDOperationCompleted(object arg) {
            // If nothing subscribes to the event field, the completion is dropped without notice,
            // together with its result and any error it carries.
            if ((this.findStationSongByIDCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results, Error, Cancelled and UserState pass through unchanged, with this client
                // instance as the sender. Reading the typed string out of Results is left to the
                // event args class.
                this.findStationSongByIDCompleted(this, new FindStationSongByIDCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/FindStationSongByMediaID", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string FindStationSongByMediaID(int stationID, string mediaID) {
            // Same positional mapping as the internal-ID lookup, but the second entry is a string
            // media identifier. FindStationSongByMediaID(7, "A12") sends 7, then "A12". The name
            // string must stay equal to the method name so Invoke can find the attributes above.
            object[] results = this.Invoke("FindStationSongByMediaID", new object[] {
                        stationID,
                        mediaID});
            // A single-entry result array is expected, as in the other lookups. The reply string
            // is returned as sent, with no parsing here.
            return ((string)(results[0]));
        }

        /// <remarks/>
        public void FindStationSongByMediaIDAsync(int stationID, string mediaID) {
            // Forwards to the overload below with a null state. Use that overload directly when
            // concurrent media-ID lookups must be told apart in the completed event.
            this.FindStationSongByMediaIDAsync(stationID, mediaID, null);
        }

        /// <remarks/>
        public void FindStationSongByMediaIDAsync(int stationID, string mediaID, object userState) {
            // The check runs before every async call. Only the first call stores a delegate, and
            // that delegate points at the private handler below.
            if ((this.FindStationSongByMediaIDOperationCompleted == null)) {
                this.FindStationSongByMediaIDOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFindStationSongByMediaIDOperationCompleted);
            }
            // The arguments keep the same order as in the blocking call, because both paths are
            // described by the same method attributes, including the connection header.
            this.InvokeAsync("FindStationSongByMediaID", new object[] {
                        stationID,
                        mediaID}, this.FindStationSongByMediaIDOperationCompleted, userState);
        }

        /// <summary>
        /// Runs after the exchange ends, whether it succeeded, failed or was cancelled. The Error
        /// and Cancelled values say which.
        /// </summary>
        private void OnFindStationSongByMediaIDOperationCompleted(object arg) {
            if ((this.findStationSongByMediaIDCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the untyped completion data in the media-ID specific args, so subscribers
                // get a type bound to this operation only.
                this.findStationSongByMediaIDCompleted(this, new FindStationSongByMediaIDCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/FindStationSongByReference", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string FindStationSongByReference(int stationID, string reference, string automationSystemType) {
            // Three arguments go out in the order stationID, reference, automationSystemType.
            // Swapping the two strings in this array would still compile and still send a
            // well-formed request, but with each value under the other parameter's name.
            object[] results = this.Invoke("FindStationSongByReference", new object[] {
                        stationID,
                        reference,
                        automationSystemType});
            // Returns the reply as one string. Any structure inside it is for the caller to
            // interpret.
            return ((string)(results[0]));
        }

        /// <remarks/>
        public void FindStationSongByReferenceAsync(int stationID, string reference, string automationSystemType) {
            // The null state set here follows the call through to the completed event.
            this.FindStationSongByReferenceAsync(stationID, reference, automationSystemType, null);
        }

        /// <remarks/>
        public void FindStationSongByReferenceAsync(int stationID, string reference, string automationSystemType, object userState) {
            // The cache field is separate for each operation, so this callback never routes a
            // completion to another operation's event.
            if ((this.FindStationSongByReferenceOperationCompleted == null)) {
                this.FindStationSongByReferenceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFindStationSongByReferenceOperationCompleted);
            }
            // The argument order must match the blocking call above, since both are bound to the
            // same parameter list by position.
            this.InvokeAsync("FindStationSongByReference", new object[] {
                        stationID,
                        reference,
                        automationSystemType}, this.FindStationSongByReferenceOperationCompleted, userState);
        }

        /// <summary>
        /// Completion handler for the reference lookup. It only forwards the library's args to the
        /// event field and does nothing if that field is null.
        /// </summary>
        private void OnFindStationSongByReferenceOperationCompleted(object arg) {
            if ((this.findStationSongByReferenceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.findStationSongByReferenceCompleted(this, new FindStationSongByReferenceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/FindLink", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string FindLink(string title) {
            // The one-entry array matches the single title parameter. This is a lookup by title
            // with no station argument, so the request carries only that one value.
            object[] results = this.Invoke("FindLink", new object[] {
                        title});
            // Index 0 is the whole reply. Nothing here checks whether the title matched anything;
            // a match or no match both come back only in the string.
            return ((string)(results[0]));
        }

        /// <remarks/>
        public void FindLinkAsync(string title) {
            // Convenience overload that supplies a null user state.
            this.FindLinkAsync(title, null);
        }

        /// <remarks/>
        public void FindLinkAsync(string title, object userState) {
            // Lazily binds the completion delegate, as the other operations in this class do,
            // through a field of its own.
            if ((this.FindLinkOperationCompleted == null)) {
                this.FindLinkOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFindLinkOperationCompleted);
            }
            // The title string is sent as given. It is not trimmed or validated before it goes
            // out.
            this.InvokeAsync("FindLink", new object[] {
                        title}, this.FindLinkOperationCompleted, userState);
        }

        /// <summary>
        /// Called through the delegate cached above once the title lookup completes.
        /// </summary>
        private void OnFindLinkOperationCompleted(object arg) {
            if ((this.findLinkCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The event receives the raw completion data wrapped for this operation. A failed
                // call arrives with Error set, not as an exception.
                this.findLinkCompleted(this, new FindLinkCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/FindStationLink", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string FindStationLink(int stationID, string title) {
            // Adds a station scope to the title lookup. FindStationLink(3, "Intro") sends 3, then
            // "Intro", in that order.
            object[] results = this.Invoke("FindStationLink", new object[] {
                        stationID,
                        title});
            // The reply string is returned unchanged.
            return ((string)(results[0]));
        }

        /// <remarks/>
        public void FindStationLinkAsync(int stationID, string title) {
            // Supplies a null state, so completions started here share the same null UserState.
            this.FindStationLinkAsync(stationID, title, null);
        }

        /// <remarks/>
        public void FindStationLinkAsync(int stationID, string title, object userState) {
            // Creates the callback once and reuses it for every later station-link lookup.
            if ((this.FindStationLinkOperationCompleted == null)) {
                this.FindStationLinkOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFindStationLinkOperationCompleted);
            }
            // Station first, then title, matching the parameter order of the blocking method.
            this.InvokeAsync("FindStationLink", new object[] {
                        stationID,
                        title}, this.FindStationLinkOperationCompleted, userState);
        }

        /// <summary>
        /// Forwards the completion to the station-link event only when a handler is attached.
        /// </summary>
        private void OnFindStationLinkOperationCompleted(object arg) {
            if ((this.findStationLinkCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Sender is this client. The typed args carry the library's results array, error,
                // cancel flag and user state.
                this.findStationLinkCompleted(this, new FindStationLinkCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/FindLinkByID", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string FindLinkByID(int linkID) {
            // Looks up by a single integer identifier. FindLinkByID(42) sends a one-entry array
            // holding 42.
            object[] results = this.Invoke("FindLinkByID", new object[] {
                        linkID});
            // The integer goes out and one string comes back. The cast assumes the first result is
            // a string or null.
            return ((string)(results[0]));
        }

        /// <remarks/>
        public void FindLinkByIDAsync(int linkID) {
            // Delegates with a null state.
            this.FindLinkByIDAsync(linkID, null);
        }

        /// <remarks/>
        public void FindLinkByIDAsync(int linkID, object userState) {
            // The handler delegate for this lookup is created on first use and reused after that.
            if ((this.FindLinkByIDOperationCompleted == null)) {
                this.FindLinkByIDOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFindLinkByIDOperationCompleted);
            }
            // The single argument mirrors the blocking call's array.
            this.InvokeAsync("FindLinkByID", new object[] {
                        linkID}, this.FindLinkByIDOperationCompleted, userState);
        }

        /// <summary>
        /// Runs on the captured synchronization context, if there was one, when the ID lookup
        /// finishes.
        /// </summary>
        private void OnFindLinkByIDOperationCompleted(object arg) {
            if ((this.findLinkByIDCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Builds the ID-specific completed args from the untyped completion data.
                this.findLinkByIDCompleted(this, new FindLinkByIDCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/FindStationLinkByID", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string FindStationLinkByID(int stationID, int linkID) {
            // Two integers go out in the order stationID, linkID. FindStationLinkByID(3, 42) sends
            // 3, then 42. Because both are ints, swapping them here would not be caught at compile
            // time.
            object[] results = this.Invoke("FindStationLinkByID", new object[] {
                        stationID,
                        linkID});
            // Returns the server's string unchanged.
            return ((string)(results[0]));
        }

        /// <remarks/>
        public void FindStationLinkByIDAsync(int stationID, int linkID) {
            // Supplies a null state to the full overload.
            this.FindStationLinkByIDAsync(stationID, linkID, null);
        }

        /// <remarks/>
        public void FindStationLinkByIDAsync(int stationID, int linkID, object userState) {
            // The cached callback is created once per client instance.
            if ((this.FindStationLinkByIDOperationCompleted == null)) {
                this.FindStationLinkByIDOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFindStationLinkByIDOperationCompleted);
            }
            // Keeps the station-then-link order of the blocking form.
            this.InvokeAsync("FindStationLinkByID", new object[] {
                        stationID,
                        linkID}, this.FindStationLinkByIDOperationCompleted, userState);
        }

        /// <summary>
        /// Ignored when nothing is subscribed, so results of unobserved async calls are lost.
        /// </summary>
        private void OnFindStationLinkByIDOperationCompleted(object arg) {
            if ((this.findStationLinkByIDCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Passes the completion through in this operation's own event args type.
                this.findStationLinkByIDCompleted(this, new FindStationLinkByIDCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/FindLinkByMediaID", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string FindLinkByMediaID(string mediaID) {
            object[] results = this.Invoke("FindLinkByMediaID", new object[] {
                        mediaID});
            // The reply comes back as one string, like every other lookup in this class.
            return ((string)(results[0]));
        }

        /// <remarks/>
        public void FindLinkByMediaIDAsync(string mediaID) {
            // Uses a null user state.
            this.FindLinkByMediaIDAsync(mediaID, null);
        }

        /// <remarks/>
        public void FindLinkByMediaIDAsync(string mediaID, object userState) {
            // Binds the completion delegate the first time this async lookup runs.
            if ((this.FindLinkByMediaIDOperationCompleted == null)) {
                this.FindLinkByMediaIDOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFindLinkByMediaIDOperationCompleted);
            }
            // Sends mediaID alone, the same as the blocking call.
            this.InvokeAsync("FindLinkByMediaID", new object[] {
                        mediaID}, this.FindLinkByMediaIDOperationCompleted, userState);
        }

        /// <summary>
        /// Completion handler for the unscoped media-ID lookup.
        /// </summary>
        private void OnFindLinkByMediaIDOperationCompleted(object arg) {
            if ((this.findLinkByMediaIDCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps and raises with this client as the sender.
                this.findLinkByMediaIDCompleted(this, new FindLinkByMediaIDCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/FindLinksByRelatedSongAttribute", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string FindLinksByRelatedSongAttribute(int attributeID, string searchByValue) {
            // Sends an attribute number and a value to match. FindLinksByRelatedSongAttribute(5,
            // "Rock") sends 5, then "Rock". The signature returns one string whatever the server
            // finds, so splitting it into several results falls to the caller.
            object[] results = this.Invoke("FindLinksByRelatedSongAttribute", new object[] {
                        attributeID,
                        searchByValue});
            // A single reply string at index 0, not an array of links.
            return ((string)(results[0]));
        }

        /// <remarks/>
        public void FindLinksByRelatedSongAttributeAsync(int attributeID, string searchByValue) {
            // Forwards with a null state.
            this.FindLinksByRelatedSongAttributeAsync(attributeID, searchByValue, null);
        }

        /// <remarks/>
        public void FindLinksByRelatedSongAttributeAsync(int attributeID, string searchByValue, object userState) {
            // Creates and caches the callback for the attribute search.
            if ((this.FindLinksByRelatedSongAttributeOperationCompleted == null)) {
                this.FindLinksByRelatedSongAttributeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFindLinksByRelatedSongAttributeOperationCompleted);
            }
            // Attribute ID first, then the search value, the same order as the blocking call.
            this.InvokeAsync("FindLinksByRelatedSongAttribute", new object[] {
                        attributeID,
                        searchByValue}, this.FindLinksByRelatedSongAttributeOperationCompleted, userState);
        }

        /// <summary>
        /// Raises the attribute-search event only when a handler is attached.
        /// </summary>
        private void OnFindLinksByRelatedSongAttributeOperationCompleted(object arg) {
            if ((this.findLinksByRelatedSongAttributeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The args carry the completion data unchanged.
                this.findLinksByRelatedSongAttributeCompleted(this, new FindLinksByRelatedSongAttributeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/FindStationLinkByMediaID", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string FindStationLinkByMediaID(int stationID, string mediaID) {
            // Station-scoped media-ID lookup. FindStationLinkByMediaID(3, "A12") sends 3, then
            // "A12".
            object[] results = this.Invoke("FindStationLinkByMediaID", new object[] {
                        stationID,
                        mediaID});
            // Returns the single string reply.
            return ((string)(results[0]));
        }

        /// <remarks/>
        public void FindStationLinkByMediaIDAsync(int stationID, string mediaID) {
            // Supplies a null state.
            this.FindStationLinkByMediaIDAsync(stationID, mediaID, null);
        }

        /// <remarks/>
        public void FindStationLinkByMediaIDAsync(int stationID, string mediaID, object userState) {
            // The delegate is stored once and reused for every later call.
            if ((this.FindStationLinkByMediaIDOperationCompleted == null)) {
                this.FindStationLinkByMediaIDOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFindStationLinkByMediaIDOperationCompleted);
            }
            // The order must stay stationID, mediaID to line up with the declared parameters.
            this.InvokeAsync("FindStationLinkByMediaID", new object[] {
                        stationID,
                        mediaID}, this.FindStationLinkByMediaIDOperationCompleted, userState);
        }

        /// <summary>
        /// Runs once per completed call started through the async overloads.
        /// </summary>
        private void OnFindStationLinkByMediaIDOperationCompleted(object arg) {
            if ((this.findStationLinkByMediaIDCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Hands the library's completion data to the typed event.
                this.findStationLinkByMediaIDCompleted(this, new FindStationLinkByMediaIDCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/FindLinkByReference", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string FindLinkByReference(string reference, string automationSystemType) {
            // Two strings go out, reference then automationSystemType. Since both are strings,
            // swapping them in the array would compile and still be sent.
            object[] results = this.Invoke("FindLinkByReference", new object[] {
                        reference,
                        automationSystemType});
            // Returns the server's reply as is.
            return ((string)(results[0]));
        }

        /// <remarks/>
        public void FindLinkByReferenceAsync(string reference, string automationSystemType) {
            // Forwards with a null state.
            this.FindLinkByReferenceAsync(reference, automationSystemType, null);
        }

        /// <remarks/>
        public void FindLinkByReferenceAsync(string reference, string automationSystemType, object userState) {
            // Lazily creates the completion delegate for the reference lookup.
            if ((this.FindLinkByReferenceOperationCompleted == null)) {
                this.FindLinkByReferenceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFindLinkByReferenceOperationCompleted);
            }
            // Uses the same argument order as the blocking form.
            this.InvokeAsync("FindLinkByReference", new object[] {
                        reference,
                        automationSystemType}, this.FindLinkByReferenceOperationCompleted, userState);
        }

        /// <summary>
        /// Completion handler for the link reference lookup.
        /// </summary>
        private void OnFindLinkByReferenceOperationCompleted(object arg) {
            if ((this.findLinkByReferenceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Passes the completion data to the event with this client as the sender.
                this.findLinkByReferenceCompleted(this, new FindLinkByReferenceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/FindStationLinkByReference", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string FindStationLinkByReference(int stationID, string reference, string automationSystemType) {
            // Three arguments, station first: FindStationLinkByReference(3, "R9", "X") sends 3,
            // then "R9", then "X".
            object[] results = this.Invoke("FindStationLinkByReference", new object[] {
                        stationID,
                        reference,
                        automationSystemType});
            // The one string reply at index 0 is the result.
            return ((string)(results[0]));
        }

        /// <remarks/>
        public void FindStationLinkByReferenceAsync(int stationID, string reference, string automationSystemType) {
            // Uses a null user state.
            this.FindStationLinkByReferenceAsync(stationID, reference, automationSystemType, null);
        }

        /// <remarks/>
        public void FindStationLinkByReferenceAsync(int stationID, string reference, string automationSystemType, object userState) {
            // The callback is cached after the first async call.
            if ((this.FindStationLinkByReferenceOperationCompleted == null)) {
                this.FindStationLinkByReferenceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFindStationLinkByReferenceOperationCompleted);
            }
            // Keeps the three-argument order of the blocking call.
            this.InvokeAsync("FindStationLinkByReference", new object[] {
                        stationID,
                        reference,
                        automationSystemType}, this.FindStationLinkByReferenceOperationCompleted, userState);
        }

        /// <summary>
        /// Runs when the station reference lookup completes. Without a subscriber the result is
        /// dropped.
        /// </summary>
        private void OnFindStationLinkByReferenceOperationCompleted(object arg) {
            if ((this.findStationLinkByReferenceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the completion in the station-link-by-reference args.
                this.findStationLinkByReferenceCompleted(this, new FindStationLinkByReferenceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/FindStationBreak", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string FindStationBreak(int stationID, string title) {
            // Title lookup scoped to a station, with the same two-argument shape as the station
            // link lookup but sent under a different name string.
            object[] results = this.Invoke("FindStationBreak", new object[] {
                        stationID,
                        title});
            // Returns the reply string unchanged.
            return ((string)(results[0]));
        }

        /// <remarks/>
        public void FindStationBreakAsync(int stationID, string title) {
            // Delegates with a null state.
            this.FindStationBreakAsync(stationID, title, null);
        }

        /// <remarks/>
        public void FindStationBreakAsync(int stationID, string title, object userState) {
            // Stores the break-lookup callback on first use.
            if ((this.FindStationBreakOperationCompleted == null)) {
                this.FindStationBreakOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFindStationBreakOperationCompleted);
            }
            // Station first, then title.
            this.InvokeAsync("FindStationBreak", new object[] {
                        stationID,
                        title}, this.FindStationBreakOperationCompleted, userState);
        }

        /// <summary>
        /// Forwards the break lookup's completion to its event when one is attached.
        /// </summary>
        private void OnFindStationBreakOperationCompleted(object arg) {
            if ((this.findStationBreakCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The sender is this client, and the args keep the error and cancel flag for the
                // handler to check.
                this.findStationBreakCompleted(this, new FindStationBreakCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/FindStationBreakByID", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string FindStationBreakByID(int stationID, int breakID) {
            // Two integers go out in the order stationID, breakID. FindStationBreakByID(3, 8)
            // sends 3, then 8.
            object[] results = this.Invoke("FindStationBreakByID", new object[] {
                        stationID,
                        breakID});
            // Returns the string result.
            return ((string)(results[0]));
        }

        /// <remarks/>
        public void FindStationBreakByIDAsync(int stationID, int breakID) {
            // Supplies a null state.
            this.FindStationBreakByIDAsync(stationID, breakID, null);
        }

        /// <remarks/>
        public void FindStationBreakByIDAsync(int stationID, int breakID, object userState) {
            // The callback field is set only once.
            if ((this.FindStationBreakByIDOperationCompleted == null)) {
                this.FindStationBreakByIDOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFindStationBreakByIDOperationCompleted);
            }
            // Uses the same integer order as the blocking call.
            this.InvokeAsync("FindStationBreakByID", new object[] {
                        stationID,
                        breakID}, this.FindStationBreakByIDOperationCompleted, userState);
        }

        /// <summary>
        /// Completion handler for the break-by-ID lookup.
        /// </summary>
        private void OnFindStationBreakByIDOperationCompleted(object arg) {
            if ((this.findStationBreakByIDCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises the typed event with the data unchanged.
                this.findStationBreakByIDCompleted(this, new FindStationBreakByIDCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/FindStationBreakByReference", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string FindStationBreakByReference(int stationID, string reference, string automationSystemType) {
            // Three arguments in the order stationID, reference, automationSystemType, the same
            // shape as the link and song reference lookups.
            object[] results = this.Invoke("FindStationBreakByReference", new object[] {
                        stationID,
                        reference,
                        automationSystemType});
            // Returns the reply at index 0.
            return ((string)(results[0]));
        }

        /// <remarks/>
        public void FindStationBreakByReferenceAsync(int stationID, string reference, string automationSystemType) {
            // Forwards with a null state.
            this.FindStationBreakByReferenceAsync(stationID, reference, automationSystemType, null);
        }

        /// <remarks/>
        public void FindStationBreakByReferenceAsync(int stationID, string reference, string automationSystemType, object userState) {
            // Lazily creates and caches the completion callback.
            if ((this.FindStationBreakByReferenceOperationCompleted == null)) {
                this.FindStationBreakByReferenceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFindStationBreakByReferenceOperationCompleted);
            }
            // Keeps the three-argument order.
            this.InvokeAsync("FindStationBreakByReference", new object[] {
                        stationID,
                        reference,
                        automationSystemType}, this.FindStationBreakByReferenceOperationCompleted, userState);
        }

        /// <summary>
        /// Completion handler for the break reference lookup.
        /// </summary>
        private void OnFindStationBreakByReferenceOperationCompleted(object arg) {
            if ((this.findStationBreakByReferenceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the completion data in this operation's own args type.
                this.findStationBreakByReferenceCompleted(this, new FindStationBreakByReferenceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/FindStationControl", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string FindStationControl(int stationID, string title) {
            // Station-scoped title lookup, with station first, then title.
            object[] results = this.Invoke("FindStationControl", new object[] {
                        stationID,
                        title});
            // The single string reply is returned.
            return ((string)(results[0]));
        }

        /// <remarks/>
        public void FindStationControlAsync(int stationID, string title) {
            // Supplies a null state.
            this.FindStationControlAsync(stationID, title, null);
        }

        /// <remarks/>
        public void FindStationControlAsync(int stationID, string title, object userState) {
            // The callback is built on the first call and reused after that.
            if ((this.FindStationControlOperationCompleted == null)) {
                this.FindStationControlOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFindStationControlOperationCompleted);
            }
            // Arguments follow the blocking call's order.
            this.InvokeAsync("FindStationControl", new object[] {
                        stationID,
                        title}, this.FindStationControlOperationCompleted, userState);
        }

        /// <summary>
        /// Forwards the control lookup's completion when a handler is attached.
        /// </summary>
        private void OnFindStationControlOperationCompleted(object arg) {
            if ((this.findStationControlCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Sender is this client. The args carry the results, error, cancel flag and state.
                this.findStationControlCompleted(this, new FindStationControlCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("ConnectionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.rcsworks.com/webservices/gselector/FindStationControlByID", RequestNamespace="http://www.rcsworks.com/webservices/gselector/", ResponseNamespace="http://www.rcsworks.com/webservices/gselector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string FindStationControlByID(int stationID, int controlID) {
            // Two integers go out in the order stationID, controlID. FindStationControlByID(3, 11)
            // sends 3, then 11.
            object[] results = this.Invoke("FindStationControlByID", new object[] {
                        stationID,
                        controlID});
            // Returns the string at index 0.
            return ((string)(results[0]));
        }

        /// <remarks/>
        public void FindStationControlByIDAsync(int stationID, int controlID) {
            // Forwards to the overload taking a user state and passes null, so these completions
            // carry no distinguishing state.
            this.FindStationControlByIDAsync(stationID, controlID, null);
        }
    }
}

#pragma warning restore 1591
