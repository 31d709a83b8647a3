/*
 * Exposes a server connection to a host program through IObbeVex. GetInterface hands out adapters
 * keyed by server URI. Each public call runs a private ...Internal method, either inline or on the
 * thread pool via Task.Run; that method checks the proxy, builds a LORVIROCommand or
 * LORVIROMessage, sends it and returns a LORVIROResult, which HandleResult turns into an exception
 * on failure. Incoming traffic arrives through the proxy's CommandReceived and MessageReceived
 * events: commands drive the keep-alive watchdog, the upload handshake and getter replies, while
 * messages become public .NET events and are then accepted on the server. Getters and uploads
 * share per-adapter state (one response slot and wait handle, one current uploader) guarded by
 * locks, so each adapter runs one getter and one upload at a time.
 */
using SYLARIA;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace LORVIRO
{
    /// <summary>
    /// One adapter owns one ClientProxy for one URI. Most public members come in pairs: a blocking
    /// method and an ...Async method that runs the same Internal method on the thread pool, so they
    /// behave alike apart from the calling thread. The receive side (CommandReceived and
    /// MessageReceived) reads and writes the same fields as the calling threads, namely the getter
    /// slot, the current uploader and the timer. Any new call that sends and then waits must fit
    /// into that sharing.
    /// </summary>
    public class ObbeVex : IObbeVex
    {
        #region Static
        /// <summary>
        /// Handed to Uploader.UploadMedia as its per-command wait of 20000 ms (20 s). It applies to
        /// each upload started by UploadMediaInternal and SendMediaInternal, both of which hold
        /// _uploadLock for the whole wait.
        /// </summary>
        private const int UploadCommandTimeout = 20000;
        /// <summary>
        /// Maximum wait in RetrieveResponseArgsForGetterCommand for a getter reply, 20000 ms.
        /// Because _getterLock is held during the wait, a second getter on the same adapter can sit
        /// up to 20 s for the lock and then up to 20 s for its own reply.
        /// </summary>
        private const int GetterResponseTimeout = 20000;
        /// <summary>
        /// The keep-alive watchdog runs for 11 minutes (1000 * 60 * 11 = 660000 ms). Every
        /// keep-alive from the server restarts it. If no keep-alive arrives within that window,
        /// ServerConnectionInterrupted is raised.
        /// </summary>
        private const int KeepAliveTimeout = 1000 * 60 * 11;

        /// <summary>
        /// Server addresses for the LORVIROEndpoint values.
        /// </summary>
        private static readonly IDictionary<LORVIROEndpoint, string> endpoints = new Dictionary<LORVIROEndpoint, string>
        {
            { LORVIROEndpoint.Production, "net.tcp://lorviro.example:24198/LORVIROService/" },
            { LORVIROEndpoint.Test, "net.tcp://lorviro-test.example:24198/LORVIROService/" },
            // The server of this site: its address is the program's setting "LORVIRO.ObbeVex" (appSettings).
            { LORVIROEndpoint.ObbeVex, System.Configuration.ConfigurationManager.AppSettings["LORVIRO.ObbeVex"] },
        };

        /// <summary>
        /// Keyed by the URI string, not by endpoint, so a URI passed directly and the same URI
        /// reached through an endpoint map to one entry. ConcurrentDictionary lets GetInterface run
        /// from several threads without an outer lock.
        /// </summary>
        private static readonly ConcurrentDictionary<string, IObbeVex> instances = new ConcurrentDictionary<string, IObbeVex>();

        /// <summary>
        /// endpoints[endpoint] throws KeyNotFoundException for a value not in the table. If the
        /// appSettings entry for the site server is absent, the looked-up URI is null, and
        /// ConcurrentDictionary rejects a null key with ArgumentNullException.
        /// </summary>
        public static IObbeVex GetInterface(LORVIROEndpoint endpoint, LORVIROInstantiationMode instantiationMode = LORVIROInstantiationMode.Singleton)
        {
            // Endpoint-based lookups share the URI-keyed instance table with GetInterface(string).
            // Passing the same URI string therefore returns the same singleton.
            return GetInterface(endpoints[endpoint], instantiationMode);
        }

        /// <summary>
        /// Returns an adapter for the URI and builds one when needed. Building runs the private
        /// constructor, which creates the proxy, so an unreachable or malformed URI surfaces here
        /// as ObbeVexInterfaceException rather than at Login.
        /// </summary>
        public static IObbeVex GetInterface(string uri, LORVIROInstantiationMode instantiationMode = LORVIROInstantiationMode.Singleton)
        {
            IObbeVex ret;

            // MTAInterface is handled exactly like Multi: both case labels share one branch.
            switch (instantiationMode)
            {
                case LORVIROInstantiationMode.Singleton:
                    // Singleton mode keeps one adapter per URI. Every caller asking for the same
                    // URI shares that instance, including its login state and event subscriptions.
                    ret = instances.GetOrAdd(uri, k => new ObbeVex(uri));
                    break;

                case LORVIROInstantiationMode.Multi:
                case LORVIROInstantiationMode.MTAInterface:
                    // Multi mode always builds a new adapter and replaces the stored one for that
                    // URI. Adapters already handed out stay alive and connected on their own.
                    ret = instances.AddOrUpdate(uri, k => new ObbeVex(uri), (k, i) => new ObbeVex(uri));
                    break;

                default:
                    // Reached only for an enum value outside the three modes listed above, for
                    // example a cast integer.
                    throw new ArgumentException("Unknown instantiation mode.");
            }

            return ret;
        }
        #endregion
        #region Options
        /// <summary>
        /// Option flags are read at the time of each received message or call, so changes take
        /// effect for the next one.
        /// </summary>
        public bool SplitBookingListToMultipleBookingReceivedEvents { get; set; } = true;

        /// <summary>
        /// When false, incoming orders are delivered as BookingsReceived with the order's bookings.
        /// </summary>
        public bool CanHandleOrders { get; set; } = false;

        /// <summary>
        /// Read in _clientProxy_MessageReceived for each MediaAvailable message. The files go to
        /// the folder given by MediaDownloadDirectory.
        /// </summary>
        public bool AutoMediaDownload { get; set; } = false;

        /// <summary>
        /// The adapter's view of the server's event setting. Login, EnableEvents and DisableEvents
        /// set it after a successful result. A channel fault, a logout and a password change put it
        /// back to true.
        /// </summary>
        public bool EventsEnabled { get; private set; } = true;

        /// <summary>
        /// With the default empty string, GetMediaDownloadPath combines "" with "." and the file
        /// name. GetFullPath then resolves both against the process's current directory, so
        /// automatic downloads land there.
        /// </summary>
        public string MediaDownloadDirectory { get; set; } = string.Empty;

        /// <summary>
        /// When true, the host must call AcceptEvent for each handled message. When false, the
        /// adapter accepts messages itself.
        /// </summary>
        public bool UseEventAcceptance { get; set; } = false;
        #endregion
        #region Private
        /// <summary>
        /// Filled by LoginInternal from GetConfigurationInternal. Only its LogLevel is used in this
        /// class, to set the log level.
        /// </summary>
        private Configuration _configuration;
        /// <summary>
        /// Replaced by CreateClientProxy after a channel fault. It is null only while a rebuild
        /// failed, and CheckClientProxy turns that into ObbeVexInterfaceException on the next call.
        /// </summary>
        private ClientProxy _clientProxy;
        /// <summary>
        /// Set only after a successful login. Used in log lines for logout, channel faults and the
        /// watchdog, so those lines show the last user that logged in successfully.
        /// </summary>
        private string _lastUserName;
        private SecureString _lastPassword;
        /// <summary>
        /// Held for the full upload in UploadMediaInternal and SendMediaInternal. The receive
        /// thread calls _currentUploader without taking this lock, so handshake replies can arrive
        /// while an upload waits.
        /// </summary>
        private Object _uploadLock = new object();
        /// <summary>
        /// Serialises RetrieveResponseArgsForGetterCommand. HandleGetterResponse does not take it,
        /// which lets a reply be stored and signalled while the requesting thread holds the lock
        /// and waits.
        /// </summary>
        private Object _getterLock = new Object();
        /// <summary>
        /// Set only inside _uploadLock. StartUpload and UploadConfirmation commands from the server
        /// are forwarded to whichever uploader this field holds at that moment.
        /// </summary>
        private Uploader _currentUploader;
        /// <summary>
        /// Released by HandleGetterResponse and awaited by RetrieveResponseArgsForGetterCommand.
        /// Both sides are guarded by the GUID in _currentGetterGUId.
        /// </summary>
        private ManualResetEvent _getterResponseEvent = new ManualResetEvent(false);
        /// <summary>
        /// Single response slot for getters. HandleGetterResponse writes it on the receive side,
        /// and the waiting getter reads it and then clears it back to null.
        /// </summary>
        private LORVIROCommandArgs _currentResponseArgs;
        /// <summary>
        /// The GUID of the getter request now waiting. A reply whose GUID differs is ignored by
        /// HandleGetterResponse.
        /// </summary>
        private Guid _currentGetterGUId;
        /// <summary>
        /// One-shot watchdog, configured in the constructor. Login and received keep-alives start
        /// it, and LogoutInternal stops it.
        /// </summary>
        private readonly SYLARIA.Time.Timer _keepAliveTimer = new SYLARIA.Time.Timer();
        /// <summary>
        /// Kept so that _clientProxy_InnerChannelFaulted can rebuild the proxy for the same server.
        /// </summary>
        private readonly string _uri;

        /// <summary>
        /// The constructor is private, so instances only come from GetInterface. Creating the proxy
        /// here means a failure surfaces as ObbeVexInterfaceException at lookup time.
        /// </summary>
        private ObbeVex(string uri)
        {
            _uri = uri;
            // The proxy is built before the timer and the exit handler are wired. If it throws,
            // the constructor aborts, and GetInterface stores nothing for that URI.
            CreateClientProxy(uri);

            _keepAliveTimer.Interval = KeepAliveTimeout;
            // The timer is one-shot. It is re-armed by each received keep-alive and by a
            // successful login, and stopped by logout.
            _keepAliveTimer.Periodic = false;
            // Elapsed only raises ServerConnectionInterrupted. The proxy and the login flag stay
            // as they are.
            _keepAliveTimer.Elapsed += _keepAliveTimer_Elapsed;

            // Logs out on WinForms application exit, so the server sees a logout when the host
            // closes normally.
            System.Windows.Forms.Application.ApplicationExit += Application_ApplicationExit;
        }

        /// <summary>
        /// Replaces the proxy. Handlers are detached from the old proxy first, so a dead proxy can
        /// no longer raise commands, messages or faults into this adapter.
        /// </summary>
        private void CreateClientProxy(string uri)
        {

            // Null on the first call from the constructor. On a rebuild after a fault, it still
            // points to the faulted proxy.
            if (_clientProxy != null)
            {
                _clientProxy.CommandReceived -= _clientProxy_CommandReceived;
                _clientProxy.MessageReceived -= _clientProxy_MessageReceived;
                _clientProxy.InnerChannelFaulted -= _clientProxy_InnerChannelFaulted;
            }
            // The field is set to null before the new proxy is built. If construction throws,
            // CheckClientProxy then rejects every later call instead of reusing the old proxy.
            _clientProxy = null;
            try
            {
                // All three handlers are attached only after construction succeeds. A proxy that
                // failed to build is never wired to this adapter.
                _clientProxy = new ClientProxy(uri);
                _clientProxy.CommandReceived += _clientProxy_CommandReceived;
                _clientProxy.MessageReceived += _clientProxy_MessageReceived;
                _clientProxy.InnerChannelFaulted += _clientProxy_InnerChannelFaulted;
            }
            catch (Exception e)
            {
                throw new ObbeVexInterfaceException("Failed to create client proxy. The IObbeVex interface is not valid.");
            }
        }

        private void CheckClientProxy()
        {
            if (_clientProxy == null)
            {
                throw new ObbeVexInterfaceException("No client proxy exists. The IObbeVex interface is not valid.");
            }
        }

        /// <summary>
        /// After a channel fault, a fresh proxy is built but not logged in. EventsEnabled goes back
        /// to its default of true, and the host is told via ServerConnectionInterrupted so it can
        /// log in again.
        /// </summary>
        private void _clientProxy_InnerChannelFaulted(object sender, EventArgs e)
        {
            Log.Error($"Connection to server lost for user {_lastUserName}: Inner channel faulted.");
            // The proxy is rebuilt before the host is notified. A handler of
            // ServerConnectionInterrupted that calls Login therefore finds a usable proxy. If the
            // rebuild throws, the event is not raised and the exception leaves this handler.
            CreateClientProxy(_uri);
            EventsEnabled = true;
            // Raised on the thread on which the proxy reported the fault.
            ServerConnectionInterrupted.Raise(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised when no server keep-alive arrived within KeepAliveTimeout. The proxy is left as
        /// it is here.
        /// </summary>
        private void _keepAliveTimer_Elapsed(object sender, EventArgs e)
        {
            Log.Error($"Connection to server lost for user {_lastUserName}: Keep alive timer elapsed.");
            ServerConnectionInterrupted.Raise(this, EventArgs.Empty);
        }

        /// <summary>
        /// Logs out only if a proxy exists. CheckClientProxy would otherwise throw during shutdown.
        /// </summary>
        private void Application_ApplicationExit(object sender, EventArgs e)
        {
            if (_clientProxy != null)
            {
                // Errors from the logout send are only logged inside LogoutInternal. No exception
                // is raised here because HandleResult is not called.
                LogoutInternal();
            }
        }

        /// <summary>
        /// Turns any non-success result into the matching LORVIROException. Every public method that
        /// reports a result goes through this.
        /// </summary>
        private void HandleResult(LORVIROResult result)
        {
            // Success is the only value that returns. Every other LORVIROResult, timeouts
            // included, becomes an exception.
            if (result == LORVIROResult.Success)
                return;

            throw LORVIROException.CreateFromResult(result);
        }

        /// <summary>
        /// Called from the command handler on the receiving side. It stores the response and
        /// releases the waiting getter only when the GUID matches the getter currently in flight.
        /// </summary>
        private void HandleGetterResponse(LORVIROCommandArgs args, Guid getterGUId)
        {
            // A stale or foreign GUID, such as the reply to a getter that already timed out, is
            // dropped. The slot and the wait handle are left untouched.
            if (getterGUId != _currentGetterGUId)
                return;

            // The slot is written before the event is set. The waiting thread wakes only after the
            // reply is in place, and reads it right after WaitOne returns.
            _currentResponseArgs = args;
            _getterResponseEvent.Set();
        }

        /// <summary>
        /// The reply is sent on the thread pool so the receive callback is not blocked by the
        /// outgoing call. Its result is not checked.
        /// </summary>
        private void SendKeepAliveResponse()
        {
            // The lambda reads _clientProxy when the task runs, so a proxy rebuilt in between
            // would carry the reply.
            Task.Run(() => { return _clientProxy.TrySendCommand(LORVIROCommand.CreateKeepAliveCommand()); });
        }

        private void _clientProxy_CommandReceived(object sender, LORVIROCommand command)
        {
            // Only three kinds of command act here: keep-alive, the two upload handshake commands
            // and getter replies. The request-type commands, Login, Logout, PasswordChange and
            // Unknown are ignored when they arrive from the server.
            switch (command.Type)
            {
                case (LORVIROCommandType.Unknown):
                    break;
                case (LORVIROCommandType.Login):
                    break;
                case (LORVIROCommandType.Logout):
                    break;
                case (LORVIROCommandType.PasswordChange):
                    break;
                case (LORVIROCommandType.KeepAlive):
                    // The reply goes out first and the watchdog is restarted afterwards. Since the
                    // reply runs on the thread pool, the restart does not wait for it.
                    SendKeepAliveResponse();
                    // Each server keep-alive restarts the 11-minute watchdog.
                    _keepAliveTimer.Start();
                    break;
                case (LORVIROCommandType.UploadRequest):
                    break;
                case (LORVIROCommandType.StartUpload):
                    // Upload handshake commands go to the uploader currently held under
                    // _uploadLock. Only one upload is in flight at a time.
                    _currentUploader.HandleStartUpload((LORVIROStartUploadArgs)command.Args);
                    break;
                case (LORVIROCommandType.UploadConfirmation):
                    // Like StartUpload, this reaches the uploader created by the most recent
                    // upload call.
                    _currentUploader.HandleUploadConfirmation((LORVIROUploadConfirmationArgs)command.Args);
                    break;
                case (LORVIROCommandType.BookingByPublicIdRequest):
                    break;
                case (LORVIROCommandType.BookingByPublicIdResponse):
                    // Each reply branch casts to its own response type to read the GUID. The full
                    // args object is then handed on, and the getter checks its exact type after it
                    // wakes.
                    HandleGetterResponse(command.Args, ((LORVIROBookingByPublicIdResponseArgs)command.Args).GUId);
                    break;
                case (LORVIROCommandType.BookingsByBroadcastingDateRequest):
                    break;
                case (LORVIROCommandType.BookingsByBroadcastingDateResponse):
                    HandleGetterResponse(command.Args, ((LORVIROBookingsByBroadcastingDateResponseArgs)command.Args).GUId);
                    break;
                case (LORVIROCommandType.BookingsByTransmissionDateRequest):
                    break;
                case (LORVIROCommandType.BookingsByTransmissionDateResponse):
                    HandleGetterResponse(command.Args, ((LORVIROBookingsByTransmissionDateResponseArgs)command.Args).GUId);
                    break;
                case (LORVIROCommandType.OrderByPublicIdRequest):
                    break;
                case (LORVIROCommandType.OrderByPublicIdResponse):
                    HandleGetterResponse(command.Args, ((LORVIROOrderByPublicIdResponseArgs)command.Args).GUId);
                    break;
                case (LORVIROCommandType.OrdersByOrderDateRequest):
                    break;
                case (LORVIROCommandType.OrdersByOrderDateResponse):
                    HandleGetterResponse(command.Args, ((LORVIROOrdersByOrderDateResponseArgs)command.Args).GUId);
                    break;
                case (LORVIROCommandType.ProductByPublicIdRequest):
                    break;
                case (LORVIROCommandType.ProductByPublicIdResponse):
                    HandleGetterResponse(command.Args, ((LORVIROProductByPublicIdResponseArgs)command.Args).GUId);
                    break;
                case (LORVIROCommandType.AdvertiserByPublicIdRequest):
                    break;
                case (LORVIROCommandType.AdvertiserByPublicIdResponse):
                    HandleGetterResponse(command.Args, ((LORVIROAdvertiserByPublicIdResponseArgs)command.Args).GUId);
                    break;
                case (LORVIROCommandType.AgencyByPublicIdRequest):
                    break;
                case (LORVIROCommandType.AgencyByPublicIdResponse):
                    HandleGetterResponse(command.Args, ((LORVIROAgencyByPublicIdResponseArgs)command.Args).GUId);
                    break;
                case (LORVIROCommandType.MediaInfoByPublicIdRequest):
                    break;
                case (LORVIROCommandType.MediaInfoByPublicIdResponse):
                    HandleGetterResponse(command.Args, ((LORVIROMediaInfoByPublicIdResponseArgs)command.Args).GUId);
                    break;
                case (LORVIROCommandType.BookingStatusByPublicBookingIdRequest):
                    break;
                case (LORVIROCommandType.BookingStatusByPublicBookingIdResponse):
                    HandleGetterResponse(command.Args, ((LORVIROBookingStatusByPublicBookingIdResponseArgs)command.Args).GUId);
                    break;
                case (LORVIROCommandType.ObjectStatusByPublicObjectIdRequest):
                    HandleGetterResponse(command.Args, ((LORVIROObjectStatusByPublicObjectIdRequestArgs)command.Args).GUId);
                    break;
                case (LORVIROCommandType.ObjectStatusByPublicObjectIdResponse):
                    HandleGetterResponse(command.Args, ((LORVIROObjectStatusByPublicObjectIdResponseArgs)command.Args).GUId);
                    break;
                case (LORVIROCommandType.UnconfirmedEventsCountByDateRequest):
                    break;
                case (LORVIROCommandType.UnconfirmedEventsCountByDateResponse):
                    HandleGetterResponse(command.Args, ((LORVIROUnconfirmedEventsCountByDateResponseArgs)command.Args).GUId);
                    break;
                case (LORVIROCommandType.ConfigurationRequest):
                    break;
                case (LORVIROCommandType.ConfigurationResponse):
                    HandleGetterResponse(command.Args, ((LORVIROConfigurationResponseArgs)command.Args).GUId);
                    break;
                case (LORVIROCommandType.TableDumpRequest):
                    break;
                case (LORVIROCommandType.TableDumpResponse):
                    HandleGetterResponse(command.Args, ((LORVIROTableDumpResponseArgs)command.Args).GUId);
                    break;
                case (LORVIROCommandType.ScoringInformationByPublicIdResponse):
                    HandleGetterResponse(command.Args, ((LORVIROScoringInformationByPublicIdResponseArgs)command.Args).GUId);
                    break;
            }
        }

        /// <summary>
        /// async void, so the caller does not wait for it. Awaits inside, such as the automatic
        /// media download, let later handler code run after the proxy's event call has returned.
        /// </summary>
        private async void _clientProxy_MessageReceived(object sender, LORVIROMessage message)
        {
            // Set only by the default branch. It makes the adapter accept message types it does
            // not recognise, whatever UseEventAcceptance is.
            bool unhandled = false;

            switch (message.Type)
            {
                case (LORVIROMessageType.BookingTransmission):
                    {
                        // Each branch casts message.Args to the type that belongs to message.Type.
                        // A mismatch would throw InvalidCastException before any event is raised.
                        LORVIROBookingTransmissionArgs args = (LORVIROBookingTransmissionArgs)message.Args;
                        // When the message has no GUID, handlers receive the empty Guid (all
                        // zeros) as the event id.
                        BookingReceived.Raise(this, new BookingReceivedEventArgs(message.Sender, args.Booking, message.GUId ?? new Guid(), message.Recipient));
                        break;
                    }
                case (LORVIROMessageType.BookingsTransmission):
                    {
                        LORVIROBookingsTransmissionArgs args = (LORVIROBookingsTransmissionArgs)message.Args;
                        // Receives the whole booking array in one event.
                        BookingsReceived.Raise(this, new BookingsReceivedEventArgs(message.Sender, args.Bookings, message.GUId ?? new Guid(), message.Recipient));
                        break;
                    }
                case (LORVIROMessageType.BookingDeletion):
                    {
                        LORVIROBookingDeletionArgs args = (LORVIROBookingDeletionArgs)message.Args;
                        BookingDeleted.Raise(this, new BookingDeletedEventArgs(message.Sender, args.PublicId, message.GUId ?? new Guid(), message.Recipient));
                        break;
                    }
                case (LORVIROMessageType.BookingsDeletion):
                    {
                        LORVIROBookingsDeletionArgs args = (LORVIROBookingsDeletionArgs)message.Args;
                        BookingsDeleted.Raise(this, new BookingsDeletedEventArgs(message.Sender, args.PublicIds, message.GUId ?? new Guid(), message.Recipient));
                        break;
                    }
                case (LORVIROMessageType.BookingConfirmation):
                    {
                        LORVIROBookingConfirmationArgs args = (LORVIROBookingConfirmationArgs)message.Args;
                        BookingConfirmed.Raise(this, new BookingConfirmedEventArgs(message.Sender, args.PublicId, message.GUId ?? new Guid(), message.Recipient));
                        break;
                    }
                case (LORVIROMessageType.OrderTransmission):
                    {
                        LORVIROOrderTransmissionArgs args = (LORVIROOrderTransmissionArgs)message.Args;
                        // Without CanHandleOrders, an incoming order is flattened: its bookings
                        // are raised as BookingsReceived, and the order object itself is not
                        // passed on.
                        if (CanHandleOrders)
                        {
                            OrderReceived.Raise(this, new OrderReceivedEventArgs(message.Sender, args.Order, message.GUId ?? new Guid(), message.Recipient));
                        }
                        else
                        {
                            // When orders are flattened, the recipient cannot tell an order from a
                            // plain bookings transmission. Both arrive with the same event type
                            // and message GUID handling.
                            BookingsReceived.Raise(this, new BookingsReceivedEventArgs(message.Sender, args.Order.Bookings, message.GUId ?? new Guid(), message.Recipient));
                        }
                        break;
                    }
                case (LORVIROMessageType.BookingStatusTransmission):
                    {
                        LORVIROBookingStatusTransmissionArgs args = (LORVIROBookingStatusTransmissionArgs)message.Args;
                        BookingStatusReceived.Raise(this, new BookingStatusReceivedEventArgs(message.Sender, args.Status, message.GUId ?? new Guid(), message.Recipient));
                        break;
                    }
                case (LORVIROMessageType.ObjectStatusTransmission):
                    {
                        LORVIROObjectStatusTransmissionArgs args = (LORVIROObjectStatusTransmissionArgs)message.Args;
                        ObjectStatusReceived.Raise(this, new ObjectStatusReceivedEventArgs(message.Sender, args.Status, message.GUId ?? new Guid(), message.Recipient));
                        break;
                    }
                case (LORVIROMessageType.OrderDeletion):
                    {
                        LORVIROOrderDeletionArgs args = (LORVIROOrderDeletionArgs)message.Args;
                        OrderDeleted.Raise(this, new OrderDeletedEventArgs(message.Sender, args.PublicId, message.GUId ?? new Guid(), message.Recipient));
                        break;
                    }
                case (LORVIROMessageType.OrderConfirmation):
                    {
                        LORVIROOrderConfirmationArgs args = (LORVIROOrderConfirmationArgs)message.Args;
                        OrderConfirmed.Raise(this, new OrderConfirmedEventArgs(message.Sender, args.PublicId, message.GUId ?? new Guid(), message.Recipient));
                        break;
                    }
                case (LORVIROMessageType.BroadcastingProtocolRequest2):
                    {
                        LORVIROBroadcastingProtocolRequest2Args args = (LORVIROBroadcastingProtocolRequest2Args)message.Args;
                        BroadcastingProtocolRequested.Raise(this, new BroadcastingProtocolRequestedEventArgs(message.Sender, args.Bookings, message.GUId ?? new Guid(), message.Recipient));
                        break;
                    }
                case (LORVIROMessageType.BroadcastingProtocol2):
                    {
                        LORVIROBroadcastingProtocol2Args args = (LORVIROBroadcastingProtocol2Args)message.Args;
                        // The wire type BroadcastingProtocol2 becomes the public
                        // BroadcastingProtocol built from the same PublicId and Bookings. This
                        // mirrors SendBroadcastingProtocolInternal.
                        BroadcastingProtocol protocol = new BroadcastingProtocol(args.Protocol.PublicId, args.Protocol.Bookings);
                        BroadcastingProtocolReceived.Raise(this, new BroadcastingProtocolReceivedEventArgs(message.Sender, protocol, message.GUId ?? new Guid(), message.Recipient));
                        break;
                    }
                case (LORVIROMessageType.MediaAvailable):
                    {
                        LORVIROMediaAvailableArgs args = (LORVIROMediaAvailableArgs)message.Args;
                        // With AutoMediaDownload, the file is saved under MediaDownloadDirectory
                        // as "<GUId><FileExtension>" before MediaAvailable is raised.
                        if (AutoMediaDownload)
                        {
                            try
                            {
                                // The download is awaited before File.Create runs. A failed or
                                // empty download throws a LORVIROTransportException from
                                // DownloadMediaAsync, and no file is created. A path that
                                // GetMediaDownloadPath rejects also throws, and it is logged by
                                // the catch below.
                                using (Stream remoteStream = await DownloadMediaAsync(args.Info))
                                using (FileStream fileStream = File.Create(GetMediaDownloadPath(args.Info)))
                                {
                                    // remoteStream is the MemoryStream buffered by
                                    // DownloadMediaInternal, positioned at 0, so the whole file is
                                    // copied.
                                    remoteStream.CopyTo(fileStream);
                                }
                            }
                            catch (Exception e)
                            {
                                Log.Error($"Automatic media download failed: {e.Message}");
                            }
                            finally
                            {
                                // MediaAvailable is raised in finally, so handlers are told about
                                // the media even when the download or the file write failed.
                                MediaAvailable.Raise(this, new MediaAvailableEventArgs(message.Sender, args.Info, message.GUId ?? new Guid(), message.Recipient));
                            }
                        }
                        else
                        {
                            MediaAvailable.Raise(this, new MediaAvailableEventArgs(message.Sender, args.Info, message.GUId ?? new Guid(), message.Recipient));
                        }
                        break;
                    }
                case (LORVIROMessageType.MediaConfirmation):
                    {
                        LORVIROMediaConfirmationArgs args = (LORVIROMediaConfirmationArgs)message.Args;
                        MediaConfirmed.Raise(this, new MediaConfirmedEventArgs(message.Sender, args.Info, message.GUId ?? new Guid(), message.Recipient));
                        break;
                    }
                case (LORVIROMessageType.MediaExchangeRequest):
                    {
                        LORVIROMediaExchangeRequestArgs args = (LORVIROMediaExchangeRequestArgs)message.Args;
                        MediaExchangeRequested.Raise(this, new MediaExchangeRequestedEventArgs(message.Sender, args.Booking, message.GUId ?? new Guid(), message.Recipient));
                        break;
                    }
                case (LORVIROMessageType.MediaExchangeConfirmation):
                    {
                        LORVIROMediaExchangeConfirmationArgs args = (LORVIROMediaExchangeConfirmationArgs)message.Args;
                        MediaExchangeConfirmed.Raise(this, new MediaExchangeConfirmedEventArgs(message.Sender, args.Booking, message.GUId ?? new Guid(), message.Recipient));
                        break;
                    }
                case (LORVIROMessageType.UnconfirmedEventsFeedingStart):
                    {
                        // Feeding start and end carry no args and no sender. Only the GUID and the
                        // recipient are passed on.
                        UnconfirmedEventsFeedingStart.Raise(this, new UnconfirmedEventsFeedingStartEventArgs(message.GUId ?? new Guid(), message.Recipient));
                        break;
                    }
                case (LORVIROMessageType.UnconfirmedEventsFeedingEnd):
                    {
                        UnconfirmedEventsFeedingEnd.Raise(this, new UnconfirmedEventsFeedingEndEventArgs(message.GUId ?? new Guid(), message.Recipient));
                        break;
                    }
                case (LORVIROMessageType.MessageConfirmation):
                    {
                        LORVIROMessageConfirmationArgs args = (LORVIROMessageConfirmationArgs)message.Args;
                        MessageConfirmed.Raise(this, new MessageConfirmedEventArgs(message.Sender, args.MessageId, message.GUId ?? new Guid(), message.Recipient));
                        break;
                    }
                case (LORVIROMessageType.ConditionResult):
                    {
                        LORVIROConditionResultArgs args = (LORVIROConditionResultArgs)message.Args;
                        // ConditionResultEventArgs is built without message.Sender, unlike most
                        // other events.
                        ConditionResultReceived.Raise(this, new ConditionResultEventArgs(args.Result, message.GUId ?? new Guid(), message.Recipient));
                        break;
                    }
                case (LORVIROMessageType.ScoringInformationTransmission):
                    {
                        LORVIROScoringInformationArgs args = (LORVIROScoringInformationArgs)message.Args;
                        ScoringInformationReceived.Raise(this, new ScoringInformationReceivedEventArgs(message.Sender, args.ScoringInformation, message.GUId ?? new Guid(), message.Recipient));
                        break;
                    }
                default:
                    // Unrecognised types raise no event and only flag the message for acceptance
                    // below.
                    unhandled = true;
                    break;
            }

            // Without event acceptance, the adapter accepts every message itself after the
            // handlers have run. Message types this switch does not recognise are always accepted,
            // whatever UseEventAcceptance is set to.
            if (!UseEventAcceptance || unhandled)
            {
                // Only messages that carry a GUID can be accepted. A failed acceptance is
                // swallowed, so nothing reaches the receive path.
                if (message.GUId != null)
                {
                    try
                    {
                        // The acceptance is sent on the thread pool and awaited. Its handling
                        // therefore runs after the handlers above and after the proxy's event call
                        // has already returned.
                        LORVIROResult result = await Task.Run(() => { return AcceptEventInternal(message.GUId.Value); });
                        // A non-success result throws here and is caught below. An exception from
                        // CheckClientProxy inside the task is caught the same way.
                        HandleResult(result);
                    }
                    catch (Exception e)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Builds the target path from the media GUID and extension, and rejects any result that
        /// does not sit directly in MediaDownloadDirectory. For example, the extension ".mp4" gives
        /// "&lt;dir&gt;\&lt;guid&gt;.mp4" and passes. An extension containing a separator or ".."
        /// resolves elsewhere and throws.
        /// </summary>
        private string GetMediaDownloadPath(MediaInfo info)
        {
            // Combining with "." and normalising makes the directory comparable with
            // Path.GetDirectoryName of the full file path. The comparison ignores case, in line
            // with Windows paths.
            string directory = Path.GetFullPath(Path.Combine(MediaDownloadDirectory, "."));
            // info.GUId is interpolated directly. If it is null, the interpolation yields an empty
            // string, and the file name is just the extension, for example "<dir>\.mp4", which
            // still passes the check below.
            string path = Path.GetFullPath(Path.Combine(MediaDownloadDirectory, $"{info.GUId}{info.FileExtension}"));
            // The file's parent folder must equal the normalised directory. For example,
            // "<dir>\sub" with the file in "<dir>\sub\x" would pass, but an extension such as
            // "\..\x" would fail.
            if (!string.Equals(Path.GetDirectoryName(path), directory, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Invalid media file extension.");
            }
            return path;
        }

        /// <summary>
        /// Logs in with the caller version, the first physical network address and the event flag.
        /// On success it stores the credentials, marks the proxy as logged in and arms the
        /// keep-alive watchdog.
        /// </summary>
        private LORVIROResult LoginInternal(string userName, SecureString password, bool eventsEnabled, string callerVersion = "")
        {
            // Fails before anything is logged or sent when the proxy could not be rebuilt.
            CheckClientProxy();
            // Sets the log file name on every login attempt, so all log lines written after this
            // go to that file.
            Log.LogFileName = "ObbeVex.log";
            Assembly callerAssembly = Assembly.GetCallingAssembly();
            string callerAssemblyName = callerAssembly.GetName().Version.ToString();
            // An empty callerVersion, including the empty string GetCallerVersion returns on
            // error, adds no suffix or underscore.
            if (callerVersion.Length > 0)
            {
                callerAssemblyName += ("_" + callerVersion);
            }

            // Takes the first interface that is up, is Ethernet or Wi-Fi, and whose description
            // has neither "Virtual" nor "Pseudo". With no such interface, the address sent is
            // null.
            string hardwareAddress = NetworkInterface.GetAllNetworkInterfaces()
                .Where
                (nic =>
                    nic.OperationalStatus == OperationalStatus.Up &&
                    (
                        nic.NetworkInterfaceType == NetworkInterfaceType.Ethernet ||
                        nic.NetworkInterfaceType == NetworkInterfaceType.Wireless80211
                    ) &&
                    !nic.Description.Contains("Virtual") &&
                    !nic.Description.Contains("Pseudo")
                )
                .Select(nic => nic.GetPhysicalAddress().ToString())
                .FirstOrDefault();

            // The password characters are sent inside the Login object. The hardware address may
            // be null, as described above.
            Login login = new Login(LORVIROClientType.ObbeVex,
                                    callerAssemblyName,
                                    userName,
                                    password.ToCharArray(),
                                    hardwareAddress,
                                    eventsEnabled);

            Log.Info($"Logging in as {userName}.");

            // The login command goes out through TrySendCommand. Its result is the value returned
            // to Login and LoginAsync, and they pass it to HandleResult.
            LORVIROResult result = _clientProxy.TrySendCommand(LORVIROCommand.CreateLoginCommand(login));
            if (result == LORVIROResult.Success)
            {
                _lastUserName = userName;
                _lastPassword = password;
                // Set only on success. GetConfigurationInternal below depends on this flag to
                // decide whether to ask the server.
                _clientProxy.IsAssumendToBeLoggedIn = true;
                _keepAliveTimer.Start();
                Log.Info($"Successfully logged in as {userName}.");
            }
            else
            {
                Log.Warning($"Login failed for {userName}.");
            }
            // Configuration is fetched even after a failed login. It then falls back to the Fatal
            // log level, because the logged-in flag is still false.
            _configuration = GetConfigurationInternal();
            // The numeric value of the configured level is cast to the local Log.LogLevel. After a
            // failed login this is the Fatal default.
            Log.CurrentLogLevel = (Log.LogLevel)_configuration.LogLevel;
            return result;
        }

        /// <summary>
        /// Logs out. The local logged-in flag, the watchdog and EventsEnabled are reset whether or
        /// not the server confirmed the logout.
        /// </summary>
        private LORVIROResult LogoutInternal()
        {
            CheckClientProxy();
            Log.Info($"Logging out as {_lastUserName}.");

            // The logout command is sent even if no login happened. The result is only logged here
            // and is returned to the caller.
            LORVIROResult result = _clientProxy.TrySendCommand(LORVIROCommand.CreateLogoutCommand());
            if (result == LORVIROResult.Success)
                Log.Info($"Successfully logged out as {_lastUserName}.");
            else
                Log.Warning($"Logout failed for {_lastUserName}.");

            // Local state is reset after the send whatever the result. A failed logout still
            // leaves the adapter treating itself as logged out, with the watchdog stopped.
            _clientProxy.IsAssumendToBeLoggedIn = false;
            _keepAliveTimer.Stop();
            EventsEnabled = true;
            return result;
        }

        /// <summary>
        /// After a password change, the adapter treats itself as logged out whatever the result.
        /// Getters that need the logged-in flag, such as the configuration request, stop working
        /// until the next Login.
        /// </summary>
        private LORVIROResult ChangePasswordInternal(SecureString oldPassword, SecureString newPassword)
        {
            CheckClientProxy();
            // Both passwords are converted to character arrays and sent in a single command.
            LORVIROResult result = _clientProxy.TrySendCommand(LORVIROCommand.CreatePasswordChangeCommand(oldPassword.ToCharArray(), newPassword.ToCharArray()));
            _clientProxy.IsAssumendToBeLoggedIn = false;
            EventsEnabled = true;
            return result;
        }

        /// <summary>
        /// Each Send*Internal method returns the send result and writes the message GUID into guid.
        /// With no GUID, that is the empty Guid. Callers use the GUID to correlate confirmations.
        /// </summary>
        private LORVIROResult SendBookingInternal(string recipient, string sender, Booking booking, ref Guid guid)
        {
            CheckClientProxy();
            // The message factory assigns the GUID. It is read back after sending, so the caller
            // gets the identifier the message actually carried.
            var message = LORVIROMessage.CreateBookingTransmissionMessage(recipient, sender, booking);
            var result = _clientProxy.TrySendMessage(message);
            // If the message has no GUID, the ref argument is overwritten with the empty Guid. The
            // caller cannot tell that from a real id except by that value.
            guid = message.GUId ?? new Guid();
            return result;
        }

        private LORVIROResult SendBookingsInternal(string recipient, string sender, Booking[] bookings, ref Guid guid)
        {
            CheckClientProxy();
            var message = LORVIROMessage.CreateBookingsTransmissionMessage(recipient, sender, bookings);
            var result = _clientProxy.TrySendMessage(message);
            guid = message.GUId ?? new Guid();
            return result;
        }

        private LORVIROResult SendBookingDeletionInternal(string recipient, string sender, string publicId, ref Guid guid)
        {
            CheckClientProxy();
            var message = LORVIROMessage.CreateBookingDeletionMessage(recipient, sender, publicId);
            var result = _clientProxy.TrySendMessage(message);
            guid = message.GUId ?? new Guid();
            return result;
        }

        /// <summary>
        /// Uses out instead of ref, unlike its siblings. The synchronous caller can therefore pass
        /// an unassigned variable.
        /// </summary>
        private LORVIROResult SendBookingsDeletionInternal(string recipient, string sender, string[] publicIds, out Guid guid)
        {
            CheckClientProxy();
            // Same steps as the other Send*Internal methods, except that the GUID is written
            // through out.
            var message = LORVIROMessage.CreateBookingsDeletionMessage(recipient, sender, publicIds);
            var result = _clientProxy.TrySendMessage(message);
            guid = message.GUId ?? new Guid();
            return result;
        }

        private LORVIROResult SendBookingConfirmationInternal(string recipient, string sender, string publicId, ref Guid guid)
        {
            CheckClientProxy();
            var message = LORVIROMessage.CreateBookingConfirmationMessage(recipient, sender, publicId);
            var result = _clientProxy.TrySendMessage(message);
            guid = message.GUId ?? new Guid();
            return result;
        }

        private LORVIROResult SendBookingStatusInternal(string recipient, string sender, BookingStatus status, ref Guid guid)
        {
            CheckClientProxy();
            var message = LORVIROMessage.CreateBookingStatusTransmissionMessage(recipient, sender, status);
            var result = _clientProxy.TrySendMessage(message);
            guid = message.GUId ?? new Guid();
            return result;
        }

        private LORVIROResult SendOrderInternal(string recipient, string sender, Order order, ref Guid guid)
        {
            CheckClientProxy();
            var message = LORVIROMessage.CreateOrderTransmissionMessage(recipient, sender, order);
            var result = _clientProxy.TrySendMessage(message);
            guid = message.GUId ?? new Guid();
            return result;
        }

        private LORVIROResult SendOrderDeletionInternal(string recipient, string sender, string publicId, ref Guid guid)
        {
            CheckClientProxy();
            var message = LORVIROMessage.CreateOrderDeletionMessage(recipient, sender, publicId);
            var result = _clientProxy.TrySendMessage(message);
            guid = message.GUId ?? new Guid();
            return result;
        }

        private LORVIROResult SendOrderConfirmationInternal(string recipient, string sender, string publicId, ref Guid guid)
        {
            CheckClientProxy();
            var message = LORVIROMessage.CreateOrderConfirmationMessage(recipient, sender, publicId);
            var result = _clientProxy.TrySendMessage(message);
            guid = message.GUId ?? new Guid();
            return result;
        }

        private LORVIROResult SendBroadcastingProtocolRequestInternal(string recipient, string sender, Booking[] bookings, ref Guid guid)
        {
            CheckClientProxy();
            var message = LORVIROMessage.CreateBroadcastingProtocolRequestMessage(recipient, sender, bookings);
            var result = _clientProxy.TrySendMessage(message);
            guid = message.GUId ?? new Guid();
            return result;
        }

        private LORVIROResult SendBroadcastingProtocolInternal(string recipient, string sender, BroadcastingProtocol protocol, ref Guid guid)
        {
            CheckClientProxy();
            // The public BroadcastingProtocol is converted to the BroadcastingProtocol2 wire type.
            // Incoming ones are converted back in the message handler.
            var p = new BroadcastingProtocol2(protocol.PublicId, protocol.Bookings);
            // Only PublicId and Bookings are copied into the wire object.
            var message = LORVIROMessage.CreateBroadcastingProtocolMessage(recipient, sender, p);
            var result = _clientProxy.TrySendMessage(message);
            guid = message.GUId ?? new Guid();
            return result;
        }

        private LORVIROResult SendObjectStatusInternal(string recipient, string sender, ObjectStatus status, ref Guid guid)
        {
            CheckClientProxy();
            var message = LORVIROMessage.CreateObjectStatusTransmissionMessage(recipient, sender, status);
            var result = _clientProxy.TrySendMessage(message);
            guid = message.GUId ?? new Guid();
            return result;
        }

        /// <summary>
        /// _uploadLock keeps a single upload running. Replacing _currentUploader while another
        /// upload waited for StartUpload would send its handshake commands to the wrong uploader.
        /// </summary>
        private LORVIROResult UploadMediaInternal(string path, MediaInfo info)
        {
            CheckClientProxy();
            LORVIROResult result;
            lock (_uploadLock)
            {
                // A new Uploader is made for each upload and bound to the current proxy. The
                // server's StartUpload and UploadConfirmation replies are routed to it by the
                // command handler.
                _currentUploader = new Uploader(_clientProxy);
                // Blocks inside the lock until the handshake finishes or UploadCommandTimeout
                // passes. During that time the receive thread feeds the uploader.
                result = _currentUploader.UploadMedia(path, info, UploadCommandTimeout);
                if (result != LORVIROResult.Success)
                {
                    // Returning from inside lock releases _uploadLock. The failed uploader stays
                    // in _currentUploader until the next upload replaces it.
                    return result;
                }
                else
                {
                    // UploadConfirmed is raised inside the lock, before the method returns, with
                    // the info the server confirmed.
                    UploadConfirmed.Raise(this, new UploadConfirmedEventArgs(_currentUploader.ConfirmationArgs.Info));
                }
            }
            return result;
        }

        /// <summary>
        /// Uploads first. Only after a confirmed upload does it announce MediaAvailable to the
        /// recipient, using the server-confirmed info rather than the caller's.
        /// </summary>
        private LORVIROResult SendMediaInternal(string recipient, string sender, string path, MediaInfo info, ref Guid guid)
        {
            CheckClientProxy();
            LORVIROResult result;
            lock (_uploadLock)
            {
                _currentUploader = new Uploader(_clientProxy);
                result = _currentUploader.UploadMedia(path, info, UploadCommandTimeout);
                if (result != LORVIROResult.Success)
                {
                    return result;
                }
                else
                {
                    UploadConfirmed.Raise(this, new UploadConfirmedEventArgs(_currentUploader.ConfirmationArgs.Info));
                    // The MediaAvailable message carries ConfirmationArgs.Info from the server
                    // rather than the info the caller passed in. The recipient therefore sees what
                    // the server stored.
                    var message = LORVIROMessage.CreateMediaAvailableMessage(recipient, sender, _currentUploader.ConfirmationArgs.Info);
                    // This send happens only after a confirmed upload. If it fails, the upload
                    // stays on the server, and UploadConfirmed has already been raised.
                    result = _clientProxy.TrySendMessage(message);
                    guid = message.GUId ?? new Guid();
                }
            }
            return result;
        }

        /// <summary>
        /// Buffers the whole media file in memory. Any failure, including a missing GUID (the empty
        /// Guid is asked for), yields an empty stream instead of an exception.
        /// </summary>
        private Stream DownloadMediaInternal(MediaInfo info)
        {
            CheckClientProxy();
            // A MediaInfo without a GUID asks the server for the empty Guid.
            Guid mediaId = info.GUId ?? new Guid();
            Stream remoteStream = null;

            // The caller receives and owns this MemoryStream. It is never stored in the adapter.
            MemoryStream localStream = new MemoryStream();
            try
            {
                // DownloadData's stream is read to the end into memory. The remote stream is
                // closed in finally whether or not the copy worked.
                remoteStream = _clientProxy.DownloadData(mediaId);
                remoteStream.CopyTo(localStream);
                // The stream is rewound so callers read from the start.
                localStream.Position = 0;
            }
            catch (Exception)
            {
                // Partial data from a copy that failed midway is discarded. Length 0 then signals
                // failure to DownloadMedia and to the file variant below.
                localStream.SetLength(0);
            }
            finally
            {
                remoteStream?.Dispose();
            }
            return localStream;
        }

        /// <summary>
        /// The target file is created or truncated before the copy. A failed download is reported
        /// as TransportError without writing a file, and a copy failure is reported as InvalidArguments.
        /// </summary>
        private LORVIROResult DownloadMediaInternal(MediaInfo info, string targetPath)
        {
            var ret = LORVIROResult.Success;
            using (Stream downloadStream = DownloadMediaInternal(info))
            using (var fileStream = downloadStream.Length == 0 ? null : new FileStream(targetPath, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                if (fileStream == null)
                {
                    // Leaving the using blocks here still disposes downloadStream.
                    return LORVIROResult.TransportError;
                }
                try
                {
                    downloadStream.CopyTo(fileStream);
                }
                catch (Exception)
                {
                    // A write error such as a full disk is reported as InvalidArguments. The file
                    // has already been created or truncated and may hold partial data.
                    ret = LORVIROResult.InvalidArguments;
                }
            }
            return ret;
        }

        private LORVIROResult SendMediaConfirmationInternal(string recipient, string sender, MediaInfo info, ref Guid guid)
        {
            CheckClientProxy();
            var message = LORVIROMessage.CreateMediaConfirmationMessage(recipient, sender, info);
            var result = _clientProxy.TrySendMessage(message);
            guid = message.GUId ?? new Guid();
            return result;
        }

        private LORVIROResult SendMediaExchangeRequestInternal(string recipient, string sender, Booking booking, ref Guid guid)
        {
            CheckClientProxy();
            var message = LORVIROMessage.CreateMediaExchangeRequestMessage(recipient, sender, booking);
            var result = _clientProxy.TrySendMessage(message);
            guid = message.GUId ?? new Guid();
            return result;
        }

        private LORVIROResult SendMediaExchangeConfirmationInternal(string recipient, string sender, Booking booking, ref Guid guid)
        {
            CheckClientProxy();
            var message = LORVIROMessage.CreateMediaExchangeConfirmationMessage(recipient, sender, booking);
            var result = _clientProxy.TrySendMessage(message);
            guid = message.GUId ?? new Guid();
            return result;
        }

        private LORVIROResult SendScoringInformationInternal(string recipient, string sender, ScoringInformation scoringInfo, ref Guid guid)
        {
            CheckClientProxy();
            var message = LORVIROMessage.CreateScoringInformationMessage(recipient, sender, scoringInfo);
            var result = _clientProxy.TrySendMessage(message);
            guid = message.GUId ?? new Guid();
            return result;
        }

        /// <summary>
        /// Asks the server for its configuration only when logged in. Otherwise, or when the server
        /// sends none, a default with log level Fatal is used.
        /// </summary>
        private Configuration GetConfigurationInternal()
        {
            Configuration configuration = null;
            // The flag is set only by a successful LoginInternal and cleared by logout and
            // password change. It is not checked against the server.
            if (_clientProxy.IsAssumendToBeLoggedIn)
            {
                var cmd = LORVIROCommand.CreateConfigurationRequestCommand();
                // Uses the shared getter path. A timeout or failed send throws out of this call,
                // and from there out of LoginInternal.
                var cmdArgs = RetrieveResponseArgsForGetterCommand<LORVIROConfigurationResponseArgs>(cmd);
                configuration = cmdArgs.Configuration;
            }
            return configuration ?? new Configuration(LORVIROLogLevel.Fatal);
        }

        private Booking GetBookingByPublicIdInternal(string publicId, string owner)
        {
            var cmd = LORVIROCommand.CreateBookingByPublicIdRequestCommand(publicId, owner);
            var cmdArgs = RetrieveResponseArgsForGetterCommand<LORVIROBookingByPublicIdResponseArgs>(cmd);
            // A reply of the wrong exact type comes back as null args, and ?. turns that into a
            // null booking rather than an exception.
            var booking = cmdArgs?.Booking;
            return booking;
        }

        private Booking[] GetBookingsByBroadcastingDateInternal(DateTime firstDate, DateTime lastDate, string owner)
        {
            var cmd = LORVIROCommand.CreateBookingsByBroadcastingDateRequestCommand(firstDate, lastDate, owner);
            var cmdArgs = RetrieveResponseArgsForGetterCommand<LORVIROBookingsByBroadcastingDateResponseArgs>(cmd);
            var bookings = cmdArgs?.Bookings;
            return bookings;
        }

        private Booking[] GetBookingsByTransmissionDateInternal(DateTime firstDate, DateTime lastDate, string owner)
        {
            var cmd = LORVIROCommand.CreateBookingsByTransmissionDateRequestCommand(firstDate, lastDate, owner);
            var cmdArgs = RetrieveResponseArgsForGetterCommand<LORVIROBookingsByTransmissionDateResponseArgs>(cmd);
            var bookings = cmdArgs?.Bookings;
            return bookings;
        }

        private BookingStatus GetBookingStatusByPublicBookingIdInternal(string publicBookingId, string owner)
        {
            var cmd = LORVIROCommand.CreateBookingStatusByPublicBookingIdRequestCommand(publicBookingId, owner);
            var cmdArgs = RetrieveResponseArgsForGetterCommand<LORVIROBookingStatusByPublicBookingIdResponseArgs>(cmd);
            var status = cmdArgs?.Status;
            return status;
        }

        private ObjectStatus GetObjectStatusByPublicObjectIdInternal(string publicObjectId, ObjectType objectStatus, string owner)
        {
            var cmd = LORVIROCommand.CreateObjectStatusByPublicObjectIdRequestCommand(publicObjectId, objectStatus, owner);
            var cmdArgs = RetrieveResponseArgsForGetterCommand<LORVIROObjectStatusByPublicObjectIdResponseArgs>(cmd);
            var status = cmdArgs?.Status;
            return status;
        }

        private Order GetOrderByPublicIdInternal(string publicId, bool includeBookings, string owner)
        {
            var cmd = LORVIROCommand.CreateOrderByPublicIdRequestCommand(publicId, includeBookings, owner);
            var cmdArgs = RetrieveResponseArgsForGetterCommand<LORVIROOrderByPublicIdResponseArgs>(cmd);
            var order = cmdArgs?.Order;
            return order;
        }

        private Order[] GetOrdersByOrderDateInternal(DateTime firstDate, DateTime lastDate, string owner)
        {
            var cmd = LORVIROCommand.CreateOrdersByOrderDateRequestCommand(firstDate, lastDate, owner);
            var cmdArgs = RetrieveResponseArgsForGetterCommand<LORVIROOrdersByOrderDateResponseArgs>(cmd);
            var orders = cmdArgs?.Orders;
            return orders;
        }

        private Product GetProductByPublicIdInternal(string publicId, string owner)
        {
            var cmd = LORVIROCommand.CreateProductByPublicIdRequestCommand(publicId, owner);
            var cmdArgs = RetrieveResponseArgsForGetterCommand<LORVIROProductByPublicIdResponseArgs>(cmd);
            var product = cmdArgs?.Product;
            return product;
        }

        private Advertiser GetAdvertiserByPublicIdInternal(string publicId, string owner)
        {
            var cmd = LORVIROCommand.CreateAdvertiserByPublicIdRequestCommand(publicId, owner);
            var cmdArgs = RetrieveResponseArgsForGetterCommand<LORVIROAdvertiserByPublicIdResponseArgs>(cmd);
            var advertiser = cmdArgs?.Advertiser;
            return advertiser;
        }

        private Agency GetAgencyByPublicIdInternal(string publicId, string owner)
        {
            var cmd = LORVIROCommand.CreateAgencyByPublicIdRequestCommand(publicId, owner);
            var cmdArgs = RetrieveResponseArgsForGetterCommand<LORVIROAgencyByPublicIdResponseArgs>(cmd);
            var agency = cmdArgs?.Agency;
            return agency;
        }

        private MediaInfo GetMediaInfoByPublicIdInternal(string publicId, string owner)
        {
            var cmd = LORVIROCommand.CreateMediaInfoByPublicIdRequestCommand(publicId, owner);
            var cmdArgs = RetrieveResponseArgsForGetterCommand<LORVIROMediaInfoByPublicIdResponseArgs>(cmd);
            var mediaInfo = cmdArgs?.Info;
            return mediaInfo;
        }

        private ScoringInformation GetScoringInformationByPublicIdInternal(string publicId, ObjectType objectType, string owner)
        {
            var cmd = LORVIROCommand.CreateScoringInformationByPublicIdRequestCommand(publicId, objectType, owner);
            var cmdArgs = RetrieveResponseArgsForGetterCommand<LORVIROScoringInformationByPublicIdResponseArgs>(cmd);
            var scoringInformation = cmdArgs?.ScoringInformation;
            return scoringInformation;
        }

        private int GetUnconfirmedEventsCountInternal(DateTime from, DateTime to)
        {
            var cmd = LORVIROCommand.CreateUnconfirmedEventsByDateRequestCommand(from, to);
            var response = RetrieveResponseArgsForGetterCommand<LORVIROUnconfirmedEventsCountByDateResponseArgs>(cmd);
            var count = response.Count;
            return count;
        }

        private LORVIROResult ReportErrorInternal(ObjectType objectType, string publicId, string message)
        {
            CheckClientProxy();
            // The report is sent as a message, not a command, with no recipient or sender given
            // here.
            var error = new ErrorReport(objectType, publicId, message);
            LORVIROResult result = _clientProxy.TrySendMessage(LORVIROMessage.CreateErrorReportMessage(error));
            return result;
        }

        private LORVIROResult ConfirmEventInternal(Guid eventId)
        {
            CheckClientProxy();
            // Confirmation and acceptance are two different commands. ConfirmEvent always sends.
            // Acceptance also runs automatically from the message handler when UseEventAcceptance
            // is off.
            LORVIROResult result = _clientProxy.TrySendCommand(LORVIROCommand.CreateEventConfirmationCommand(eventId));
            return result;
        }

        private LORVIROResult AcceptEventInternal(Guid eventId)
        {
            CheckClientProxy();
            LORVIROResult result = _clientProxy.TrySendCommand(LORVIROCommand.CreateEventAcceptanceCommand(eventId));
            return result;
        }

        private LORVIROResult RepeatLastEventInternal()
        {
            CheckClientProxy();
            LORVIROResult result = _clientProxy.TrySendCommand(LORVIROCommand.CreateEventRepetitionCommand());
            return result;
        }

        private LORVIROResult EnableEventsInternal(bool enable)
        {
            CheckClientProxy();
            // The same command carries both directions. EnableEvents passes true and DisableEvents
            // passes false.
            LORVIROResult result = _clientProxy.TrySendCommand(LORVIROCommand.CreateEventEnablingCommand(enable));
            return result;
        }

        private LORVIROResult FeedUnconfirmedEventsInternal(DateTime from, DateTime to)
        {
            CheckClientProxy();
            // Sent as a message. The server's reply, if any, arrives as
            // UnconfirmedEventsFeedingStart and End messages handled in
            // _clientProxy_MessageReceived.
            LORVIROResult result = _clientProxy.TrySendMessage(LORVIROMessage.CreateUnconfirmedEventsFeedingRequestMessage(from, to));
            return result;
        }

        private TableDump GetTableDumpInternal()
        {
            var cmd = LORVIROCommand.CreateTableDumpRequestCommand();
            var cmdArgs = RetrieveResponseArgsForGetterCommand<LORVIROTableDumpResponseArgs>(cmd);
            // A mismatched reply gives null args, and both fields then come back null.
            var clients = cmdArgs?.Clients;
            var conditionSets = cmdArgs?.ConditionSets;

            // A TableDump object is always returned. Callers must check its two fields rather than
            // the object itself.
            return new TableDump { Clients = clients, ConditionSets = conditionSets };
        }

        private LORVIROResult SendKeepAliveInternal()
        {
            CheckClientProxy();
            // Lets the host send a keep-alive itself. This does not restart the watchdog, which
            // only received keep-alives and Login start.
            LORVIROResult result = _clientProxy.TrySendCommand(LORVIROCommand.CreateKeepAliveCommand());
            return result;
        }

        /// <summary>
        /// Sends a getter command and blocks until the matching response arrives or
        /// GetterResponseTimeout (20 s) passes. _getterLock lets only one getter be outstanding per
        /// adapter, because there is a single response slot and a single wait handle.
        /// </summary>
        private T RetrieveResponseArgsForGetterCommand<T>(LORVIROCommand command) where T : LORVIROCommandArgs
        {
            CheckClientProxy();
            // Stays null unless the stored reply has exactly type T.
            T responseArgs = null;

            lock (_getterLock)
            {
                // The event is reset and the slot cleared before sending. Otherwise a Set left
                // over from an earlier, late response would release this wait at once.
                _getterResponseEvent.Reset();
                _currentResponseArgs = null;
                // Responses are matched by this GUID. HandleGetterResponse drops any response
                // whose GUID differs, such as a reply to an earlier getter that had already timed
                // out.
                _currentGetterGUId = (command.Args as LORVIROGetterArgs).GUId;

                // send command
                LORVIROResult result = _clientProxy.TrySendCommand(command);
                // A failed send throws here, before waiting, so the caller does not sit through
                // the full timeout.
                HandleResult(result);
                // On timeout, HandleResult throws a TransportError exception, so the code below
                // only runs after a response was stored.
                if (!_getterResponseEvent.WaitOne(GetterResponseTimeout))
                {
                    HandleResult(LORVIROResult.TransportError);
                }

                // The response must be exactly of type T, not a subtype. If it is not, null is
                // returned, and most getters pass it through with ?. as a null result.
                if (_currentResponseArgs.GetType() == typeof(T))
                {
                    responseArgs = _currentResponseArgs as T;
                }

                // Clearing the slot before the lock is released means the next getter never sees
                // this reply.
                _currentResponseArgs = null;
            }

            return responseArgs;
        }

        private string GetCallerVersion(Assembly assembly)
        {
            // Stays empty if reading the assembly name throws. LoginInternal then adds no suffix.
            string callerVersionString = string.Empty;

            try
            {
                AssemblyName callerAssemblyName = assembly.GetName();
                callerVersionString = $"{callerAssemblyName.Name} {callerAssemblyName.Version}";
                if (callerVersionString.Contains("NativeObbeVex"))
                {
                    callerVersionString = callerVersionString.Replace("NativeObbeVex", "NRA");
                }
                callerVersionString = callerVersionString.Replace(" ", "_");
                if (callerVersionString.Length > 20)
                {
                    callerVersionString = callerVersionString.Substring(0, 20);
                }
            }
            catch (Exception ex)
            { }

            return callerVersionString;
        }
        #endregion
        #region IObbeVex API
        #region General methods
        /// <summary>
        /// EventsEnabled is set only after HandleResult, so a failed login leaves the previous
        /// value.
        /// </summary>
        public void Login(string userName, SecureString password, bool eventsEnabled = true)
        {
            // The calling assembly has to be read here, in the public method, because inside
            // LoginInternal the caller would be this class.
            Assembly callerAssembly = Assembly.GetCallingAssembly();
            // Turns the calling host assembly into the short suffix that LoginInternal appends to
            // this library's version.
            string callerVersionString = GetCallerVersion(callerAssembly);
            LORVIROResult result = LoginInternal(userName, password, eventsEnabled, callerVersionString);
            // A failed login throws here after LoginInternal has already loaded the fallback
            // configuration and set the log level.
            HandleResult(result);
            EventsEnabled = eventsEnabled;
        }

        public async Task LoginAsync(string userName, SecureString password, bool eventsEnabled = true)
        {
            // Read before Task.Run. Inside the lambda the calling assembly would be this library.
            Assembly callerAssembly = Assembly.GetCallingAssembly();
            string callerVersionString = GetCallerVersion(callerAssembly);
            // The whole login, including the configuration getter with its up to 20 s wait, runs
            // on the thread pool.
            LORVIROResult result = await Task.Run(() => { return LoginInternal(userName, password, eventsEnabled, callerVersionString); });
            HandleResult(result);
            EventsEnabled = eventsEnabled;
        }

        public void Logout()
        {
            // The local login state is reset even when this then throws for a failed logout.
            LORVIROResult result = LogoutInternal();
            HandleResult(result);
        }

        public async Task LogoutAsync()
        {
            LORVIROResult result = await Task.Run(() => { return LogoutInternal(); });
            HandleResult(result);
        }

        public void ChangePassword(SecureString oldPassword, SecureString newPassword)
        {
            LORVIROResult result = ChangePasswordInternal(oldPassword, newPassword);
            HandleResult(result);
        }

        public async Task ChangePasswordAsync(SecureString oldPassword, SecureString newPassword)
        {
            LORVIROResult result = await Task.Run(() => { return ChangePasswordInternal(oldPassword, newPassword); });
            HandleResult(result);
        }

        #endregion
        #region Sending objects
        public Guid SendBooking(string recipient, Booking booking, string sender = "")
        {
            // Starts as the empty Guid and is overwritten by SendBookingInternal through ref.
            Guid guid = new Guid();
            LORVIROResult result = SendBookingInternal(recipient, sender, booking, ref guid);
            HandleResult(result);
            return guid;
        }

        public async Task<Guid> SendBookingAsync(string recipient, Booking booking, string sender = "")
        {
            Guid guid = new Guid();
            // guid is a captured local, so the ref inside the lambda updates it. It is read after
            // the await, once the send has finished.
            LORVIROResult result = await Task.Run(() => { return SendBookingInternal(recipient, sender, booking, ref guid); });
            HandleResult(result);
            return guid;
        }

        public Guid SendBookings(string recipient, Booking[] bookings, string sender = "")
        {
            Guid guid = new Guid();
            LORVIROResult result = SendBookingsInternal(recipient, sender, bookings, ref guid);
            HandleResult(result);
            return guid;
        }

        public async Task<Guid> SendBookingsAsync(string recipient, Booking[] bookings, string sender = "")
        {
            Guid guid = new Guid();
            LORVIROResult result = await Task.Run(() => { return SendBookingsInternal(recipient, sender, bookings, ref guid); });
            HandleResult(result);
            return guid;
        }

        public Guid SendBookingDeletion(string recipient, string publicId, string sender = "")
        {
            Guid guid = new Guid();
            LORVIROResult result = SendBookingDeletionInternal(recipient, sender, publicId, ref guid);
            HandleResult(result);
            return guid;
        }

        public async Task<Guid> SendBookingDeletionAsync(string recipient, string publicId, string sender = "")
        {
            Guid guid = new Guid();
            LORVIROResult result = await Task.Run(() => { return SendBookingDeletionInternal(recipient, sender, publicId, ref guid); });
            HandleResult(result);
            return guid;
        }

        /// <summary>
        /// guid needs no initialiser because the internal method uses out.
        /// </summary>
        public Guid SendBookingsDeletion(string recipient, string[] publicIds, string sender = "")
        {
            Guid guid;
            LORVIROResult result = SendBookingsDeletionInternal(recipient, sender, publicIds, out guid);
            HandleResult(result);
            return guid;
        }

        public async Task<Guid> SendBookingsDeletionAsync(string recipient, string[] publicIds, string sender = "")
        {
            Guid guid = new Guid();
            // The out write inside the lambda lands in the captured local, just like the ref
            // variants above.
            LORVIROResult result = await Task.Run(() => { return SendBookingsDeletionInternal(recipient, sender, publicIds, out guid); });
            HandleResult(result);
            return guid;
        }

        public Guid SendBookingConfirmation(string recipient, string publicId, string sender = "")
        {
            Guid guid = new Guid();
            LORVIROResult result = SendBookingConfirmationInternal(recipient, sender, publicId, ref guid);
            HandleResult(result);
            return guid;
        }

        public async Task<Guid> SendBookingConfirmationAsync(string recipient, string publicId, string sender = "")
        {
            Guid guid = new Guid();
            LORVIROResult result = await Task.Run(() => { return SendBookingConfirmationInternal(recipient, sender, publicId, ref guid); });
            HandleResult(result);
            return guid;
        }

        public Guid SendBookingStatus(string recipient, BookingStatus status, string sender = "")
        {
            Guid guid = new Guid();
            LORVIROResult result = SendBookingStatusInternal(recipient, sender, status, ref guid);
            HandleResult(result);
            return guid;
        }

        public async Task<Guid> SendBookingStatusAsync(string recipient, BookingStatus status, string sender = "")
        {
            Guid guid = new Guid();
            LORVIROResult result = await Task.Run(() => { return SendBookingStatusInternal(recipient, sender, status, ref guid); });
            HandleResult(result);
            return guid;
        }

        public Guid SendOrder(string recipient, Order order, string sender = "")
        {
            Guid guid = new Guid();
            LORVIROResult result = SendOrderInternal(recipient, sender, order, ref guid);
            HandleResult(result);
            return guid;
        }

        public async Task<Guid> SendOrderAsync(string recipient, Order order, string sender = "")
        {
            Guid guid = new Guid();
            LORVIROResult result = await Task.Run(() => { return SendOrderInternal(recipient, sender, order, ref guid); });
            HandleResult(result);
            return guid;
        }

        public Guid SendOrderDeletion(string recipient, string publicId, string sender = "")
        {
            Guid guid = new Guid();
            LORVIROResult result = SendOrderDeletionInternal(recipient, sender, publicId, ref guid);
            HandleResult(result);
            return guid;
        }

        public async Task<Guid> SendOrderDeletionAsync(string recipient, string publicId, string sender = "")
        {
            Guid guid = new Guid();
            LORVIROResult result = await Task.Run(() => { return SendOrderDeletionInternal(recipient, sender, publicId, ref guid); });
            HandleResult(result);
            return guid;
        }

        public Guid SendOrderConfirmation(string recipient, string publicId, string sender = "")
        {
            Guid guid = new Guid();
            LORVIROResult result = SendOrderConfirmationInternal(recipient, sender, publicId, ref guid);
            HandleResult(result);
            return guid;
        }

        public async Task<Guid> SendOrderConfirmationAsync(string recipient, string publicId, string sender = "")
        {
            Guid guid = new Guid();
            LORVIROResult result = await Task.Run(() => { return SendOrderConfirmationInternal(recipient, sender, publicId, ref guid); });
            HandleResult(result);
            return guid;
        }

        public Guid SendBroadcastingProtocolRequest(string recipient, Booking[] bookings, string sender = "")
        {
            Guid guid = new Guid();
            LORVIROResult result = SendBroadcastingProtocolRequestInternal(recipient, sender, bookings, ref guid);
            HandleResult(result);
            return guid;
        }

        public async Task<Guid> SendBroadcastingProtocolRequestAsync(string recipient, Booking[] bookings, string sender = "")
        {
            Guid guid = new Guid();
            LORVIROResult result = await Task.Run(() => { return SendBroadcastingProtocolRequestInternal(recipient, sender, bookings, ref guid); });
            HandleResult(result);
            return guid;
        }

        public Guid SendBroadcastingProtocol(string recipient, BroadcastingProtocol protocol, string sender = "")
        {
            Guid guid = new Guid();
            LORVIROResult result = SendBroadcastingProtocolInternal(recipient, sender, protocol, ref guid);
            HandleResult(result);
            return guid;
        }

        public async Task<Guid> SendBroadcastingProtocolAsync(string recipient, BroadcastingProtocol protocol, string sender = "")
        {
            Guid guid = new Guid();
            LORVIROResult result = await Task.Run(() => { return SendBroadcastingProtocolInternal(recipient, sender, protocol, ref guid); });
            HandleResult(result);
            return guid;
        }

        public Guid SendObjectStatus(string recipient, ObjectStatus status, string sender = "")
        {
            Guid guid = new Guid();
            LORVIROResult result = SendObjectStatusInternal(recipient, sender, status, ref guid);
            HandleResult(result);
            return guid;
        }

        public async Task<Guid> SendObjectStatusAsync(string recipient, ObjectStatus status, string sender = "")
        {
            Guid guid = new Guid();
            LORVIROResult result = await Task.Run(() => { return SendObjectStatusInternal(recipient, sender, status, ref guid); });
            HandleResult(result);
            return guid;
        }

        public Guid SendScoringInformation(string recipient, ScoringInformation scoringInfo, string sender = "")
        {
            Guid guid = new Guid();
            LORVIROResult result = SendScoringInformationInternal(recipient, sender, scoringInfo, ref guid);
            HandleResult(result);
            return guid;
        }

        public async Task<Guid> SendScoringInformationAsync(string recipient, ScoringInformation scoringInfo, string sender = "")
        {
            Guid guid = new Guid();
            LORVIROResult result = await Task.Run(() => { return SendScoringInformationInternal(recipient, sender, scoringInfo, ref guid); });
            HandleResult(result);
            return guid;
        }

        #endregion
        #region Media
        public void UploadMedia(string path, MediaInfo info)
        {
            // Raises UploadConfirmed from inside UploadMediaInternal before HandleResult checks
            // the result.
            LORVIROResult result = UploadMediaInternal(path, info);
            HandleResult(result);
        }

        public async Task UploadMediaAsync(string path, MediaInfo info)
        {
            LORVIROResult result = await Task.Run(() => { return UploadMediaInternal(path, info); });
            HandleResult(result);
        }

        public Guid SendMedia(string recipient, string path, MediaInfo info, string sender = "")
        {
            Guid guid = new Guid();
            // On success, the returned GUID is that of the MediaAvailable message, not of the
            // upload.
            LORVIROResult result = SendMediaInternal(recipient, sender, path, info, ref guid);
            HandleResult(result);
            return guid;
        }

        public async Task<Guid> SendMediaAsync(string recipient, string path, MediaInfo info, string sender = "")
        {
            Guid guid = new Guid();
            LORVIROResult result = await Task.Run(() => { return SendMediaInternal(recipient, sender, path, info, ref guid); });
            HandleResult(result);
            return guid;
        }

        /// <summary>
        /// An empty buffered stream counts as a failed download, so a zero-length media file is
        /// also reported as a TransportError.
        /// </summary>
        public Stream DownloadMedia(MediaInfo info)
        {
            // DownloadMediaInternal never throws for transport errors. This length check is what
            // turns an empty buffer into an exception.
            Stream localMediaStream = DownloadMediaInternal(info);
            if (localMediaStream.Length == 0)
            {
                throw new LORVIROTransportException(LORVIROResult.TransportError, "Failed to retrieve stream.");
            }
            return localMediaStream;
        }

        public async Task<Stream> DownloadMediaAsync(MediaInfo info)
        {
            // The buffering runs on the thread pool. The length check runs after the await.
            // _clientProxy_MessageReceived uses this method for automatic downloads.
            Stream localMediaStream = await Task.Run(() => { return DownloadMediaInternal(info); });
            if (localMediaStream.Length == 0)
            {
                throw new LORVIROTransportException(LORVIROResult.TransportError, "Failed to retrieve stream.");
            }
            return localMediaStream;
        }

        public void DownloadMedia(MediaInfo info, string targetPath)
        {
            // Reports failures only through the LORVIROResult codes set in
            // DownloadMediaInternal(info, targetPath), via HandleResult.
            var result = DownloadMediaInternal(info, targetPath);
            HandleResult(result);
        }

        public async Task DownloadMediaAsync(MediaInfo info, string targetPath)
        {
            LORVIROResult result = await Task.Run(() => { return DownloadMediaInternal(info, targetPath); });
            HandleResult(result);
        }

        public Guid SendMediaConfirmation(string recipient, MediaInfo info, string sender = "")
        {
            Guid guid = new Guid();
            LORVIROResult result = SendMediaConfirmationInternal(recipient, sender, info, ref guid);
            HandleResult(result);
            return guid;
        }

        public async Task<Guid> SendMediaConfirmationAsync(string recipient, MediaInfo info, string sender = "")
        {
            Guid guid = new Guid();
            LORVIROResult result = await Task.Run(() => { return SendMediaConfirmationInternal(recipient, sender, info, ref guid); });
            HandleResult(result);
            return guid;
        }

        public Guid SendMediaExchangeRequest(string recipient, Booking booking, string sender = "")
        {
            Guid guid = new Guid();
            LORVIROResult result = SendMediaExchangeRequestInternal(recipient, sender, booking, ref guid);
            HandleResult(result);
            return guid;
        }

        public async Task<Guid> SendMediaExchangeRequestAsync(string recipient, Booking booking, string sender = "")
        {
            Guid guid = new Guid();
            LORVIROResult result = await Task.Run(() => { return SendMediaExchangeRequestInternal(recipient, sender, booking, ref guid); });
            HandleResult(result);
            return guid;
        }

        public Guid SendMediaExchangeConfirmation(string recipient, Booking booking, string sender = "")
        {
            Guid guid = new Guid();
            LORVIROResult result = SendMediaExchangeConfirmationInternal(recipient, sender, booking, ref guid);
            HandleResult(result);
            return guid;
        }

        public async Task<Guid> SendMediaExchangeConfirmationAsync(string recipient, Booking booking, string sender = "")
        {
            Guid guid = new Guid();
            LORVIROResult result = await Task.Run(() => { return SendMediaExchangeConfirmationInternal(recipient, sender, booking, ref guid); });
            HandleResult(result);
            return guid;
        }
        #endregion
        #region Synchronous getters
        public Booking GetBookingByPublicId(string publicId, string owner = "")
        {
            // Getters do not call HandleResult themselves. A failed send or a timeout throws
            // inside RetrieveResponseArgsForGetterCommand, and a reply of another type returns
            // null.
            return GetBookingByPublicIdInternal(publicId, owner);
        }

        public async Task<Booking> GetBookingByPublicIdAsync(string publicId, string owner = "")
        {
            // Runs the blocking getter on the thread pool. Concurrent calls still wait on
            // _getterLock one after another.
            return await Task.Run(() => { return GetBookingByPublicIdInternal(publicId, owner); });
        }

        public Booking[] GetBookingsByBroadcastingDate(DateTime firstDate, DateTime lastDate, string owner = "")
        {
            return GetBookingsByBroadcastingDateInternal(firstDate, lastDate, owner);
        }

        public async Task<Booking[]> GetBookingsByBroadcastingDateAsync(DateTime firstDate, DateTime lastDate, string owner = "")
        {
            return await Task.Run(() => { return GetBookingsByBroadcastingDateInternal(firstDate, lastDate, owner); });
        }

        public Booking[] GetBookingsByTransmissionDate(DateTime firstDate, DateTime lastDate, string owner = "")
        {
            return GetBookingsByTransmissionDateInternal(firstDate, lastDate, owner);
        }

        public async Task<Booking[]> GetBookingsByTransmissionDateAsync(DateTime firstDate, DateTime lastDate, string owner = "")
        {
            return await Task.Run(() => { return GetBookingsByTransmissionDateInternal(firstDate, lastDate, owner); });
        }

        public BookingStatus GetBookingStatusByPublicBookingId(string publicBookingId, string owner = "")
        {
            return GetBookingStatusByPublicBookingIdInternal(publicBookingId, owner);
        }

        public async Task<BookingStatus> GetBookingStatusByPublicBookingIdAsync(string publicBookingId, string owner = "")
        {
            return await Task.Run(() => { return GetBookingStatusByPublicBookingIdInternal(publicBookingId, owner); });
        }

        public ObjectStatus GetObjectStatusByPublicObjectId(string publicObjectId, ObjectType objectType, string owner = "")
        {
            return GetObjectStatusByPublicObjectIdInternal(publicObjectId, objectType, owner);
        }

        public async Task<ObjectStatus> GetObjectStatusByPublicObjectIdAsync(string publicObjectId, ObjectType objectType, string owner = "")
        {
            return await Task.Run(() => { return GetObjectStatusByPublicObjectIdInternal(publicObjectId, objectType, owner); });
        }

        public Order GetOrderByPublicId(string publicId, bool includeBookings, string owner = "")
        {
            return GetOrderByPublicIdInternal(publicId, includeBookings, owner);
        }

        public async Task<Order> GetOrderByPublicIdAsync(string publicId, bool includeBookings, string owner = "")
        {
            return await Task.Run(() => { return GetOrderByPublicIdInternal(publicId, includeBookings, owner); });
        }

        public Order[] GetOrdersByOrderDate(DateTime firstDate, DateTime lastDate, string owner = "")
        {
            return GetOrdersByOrderDateInternal(firstDate, lastDate, owner);
        }

        public async Task<Order[]> GetOrdersByOrderDateAsync(DateTime firstDate, DateTime lastDate, string owner = "")
        {
            return await Task.Run(() => { return GetOrdersByOrderDateInternal(firstDate, lastDate, owner); });
        }

        public Product GetProductByPublicId(string publicId, string owner = "")
        {
            return GetProductByPublicIdInternal(publicId, owner);
        }

        public async Task<Product> GetProductByPublicIdAsync(string publicId, string owner = "")
        {
            return await Task.Run(() => { return GetProductByPublicIdInternal(publicId, owner); });
        }

        public Advertiser GetAdvertiserByPublicId(string publicId, string owner = "")
        {
            return GetAdvertiserByPublicIdInternal(publicId, owner);
        }

        public async Task<Advertiser> GetAdvertiserByPublicIdAsync(string publicId, string owner = "")
        {
            return await Task.Run(() => { return GetAdvertiserByPublicIdInternal(publicId, owner); });
        }

        public Agency GetAgencyByPublicId(string publicId, string owner = "")
        {
            return GetAgencyByPublicIdInternal(publicId, owner);
        }

        public async Task<Agency> GetAgencyByPublicIdAsync(string publicId, string owner = "")
        {
            return await Task.Run(() => { return GetAgencyByPublicIdInternal(publicId, owner); });
        }

        public MediaInfo GetMediaInfoByPublicId(string publicId, string owner = "")
        {
            return GetMediaInfoByPublicIdInternal(publicId, owner);
        }

        public async Task<MediaInfo> GetMediaInfoByPublicIdAsync(string publicId, string owner = "")
        {
            return await Task.Run(() => { return GetMediaInfoByPublicIdInternal(publicId, owner); });
        }

        public ScoringInformation GetScoringInformationByPublicId(string publicId, ObjectType objectType, string owner = "")
        {
            return GetScoringInformationByPublicIdInternal(publicId, objectType, owner);
        }

        public async Task<ScoringInformation> GetScoringInformationByPublicIdAsync(string publicId, ObjectType objectType, string owner = "")
        {
            return await Task.Run(() => { return GetScoringInformationByPublicIdInternal(publicId, objectType, owner); });
        }

        public int GetUnconfirmedEventsCount(DateTime from, DateTime to)
        {
            // Unlike the other getters, the count is read from the response without ?., so the int
            // result always comes from the stored reply.
            return GetUnconfirmedEventsCountInternal(from, to);
        }

        public async Task<int> GetUnconfirmedEventsCountAsync(DateTime from, DateTime to)
        {
            return await Task.Run(() => { return GetUnconfirmedEventsCountInternal(from, to); });
        }
        #endregion
        #region Others
        public void ReportError(ObjectType objectType, string publicId, string message)
        {
            LORVIROResult result = ReportErrorInternal(objectType, publicId, message);
            HandleResult(result);
        }

        public async Task ReportErrorAsync(ObjectType objectType, string publicId, string message)
        {
            LORVIROResult result = await Task.Run(() => { return ReportErrorInternal(objectType, publicId, message); });
            HandleResult(result);
        }

        public void ReportError(string message)
        {
            // Reports with ObjectType.Unspecified and a null public id.
            LORVIROResult result = ReportErrorInternal(ObjectType.Unspecified, null, message);
            HandleResult(result);
        }

        public async Task ReportErrorAsync(string message)
        {
            LORVIROResult result = await Task.Run(() => { return ReportErrorInternal(ObjectType.Unspecified, null, message); });
            HandleResult(result);
        }

        public void ConfirmEvent(Guid eventId)
        {
            LORVIROResult result = ConfirmEventInternal(eventId);
            HandleResult(result);
        }

        public async Task ConfirmEventAsync(Guid eventId)
        {
            LORVIROResult result = await Task.Run(() => { return ConfirmEventInternal(eventId); });
            HandleResult(result);
        }

        /// <summary>
        /// Without UseEventAcceptance this is a no-op, because the message handler already accepts
        /// each message itself.
        /// </summary>
        public void AcceptEvent(Guid eventId)
        {
            // When UseEventAcceptance is false, the call returns before CheckClientProxy, so it
            // succeeds even with no proxy.
            if (!UseEventAcceptance)
            {
                return;
            }
            LORVIROResult result = AcceptEventInternal(eventId);
            HandleResult(result);
        }

        public async Task AcceptEventAsync(Guid eventId)
        {
            if (!UseEventAcceptance)
            {
                return;
            }
            LORVIROResult result = await Task.Run(() => { return AcceptEventInternal(eventId); });
            HandleResult(result);
        }

        /// <summary>
        /// Repetition is only requested when event acceptance is in use. Otherwise the call returns
        /// without contacting the server.
        /// </summary>
        public void RepeatLastEvent()
        {
            if (!UseEventAcceptance)
            {
                return;
            }
            LORVIROResult result = RepeatLastEventInternal();
            HandleResult(result);
        }

        public async Task RepeatLastEventAsync()
        {
            if (!UseEventAcceptance)
            {
                return;
            }
            LORVIROResult result = await Task.Run(() => { return RepeatLastEventInternal(); });
            HandleResult(result);
        }

        /// <summary>
        /// EnableEvents and DisableEvents change EventsEnabled only after the server accepted the
        /// command, because HandleResult throws first.
        /// </summary>
        public void EnableEvents()
        {
            LORVIROResult result = EnableEventsInternal(true);
            HandleResult(result);
            // The flag changes only if HandleResult did not throw. A failed enable leaves the
            // earlier value.
            EventsEnabled = true;
        }

        public async Task EnableEventsAsync()
        {
            LORVIROResult result = await Task.Run(() => { return EnableEventsInternal(true); });
            HandleResult(result);
            EventsEnabled = true;
        }

        public void DisableEvents()
        {
            LORVIROResult result = EnableEventsInternal(false);
            HandleResult(result);
            EventsEnabled = false;
        }

        public async Task DisableEventsAsync()
        {
            LORVIROResult result = await Task.Run(() => { return EnableEventsInternal(false); });
            HandleResult(result);
            EventsEnabled = false;
        }

        public void FeedUnconfirmedEvents(DateTime from, DateTime to)
        {
            // The result only says whether the request was sent. Events fed back by the server
            // arrive later through the message handler.
            LORVIROResult result = FeedUnconfirmedEventsInternal(from, to);
            HandleResult(result);
        }

        public async Task FeedUnconfirmedEventsAsync(DateTime from, DateTime to)
        {
            LORVIROResult result = await Task.Run(() => { return FeedUnconfirmedEventsInternal(from, to); });
            HandleResult(result);
        }

        public TableDump GetTableDump()
        {
            // Goes through the same getter lock and 20 s wait as the other getters.
            return GetTableDumpInternal();
        }

        public async Task<TableDump> GetTableDumpAsync()
        {
            return await Task.Run(() => { return GetTableDumpInternal(); });
        }

        /// <summary>
        /// There is no blocking counterpart. A failed send throws through HandleResult after the
        /// await.
        /// </summary>
        public async Task SendKeepAliveAsync()
        {
            LORVIROResult result = await Task.Run(() => { return SendKeepAliveInternal(); });
            HandleResult(result);
        }

        #endregion
        #region Events
        /// <summary>
        /// The message-driven events here are raised from _clientProxy_MessageReceived, each after
        /// the message args have been cast to the type that matches the message type.
        /// </summary>
        public event EventHandler<BookingReceivedEventArgs> BookingReceived;
        public event EventHandler<BookingsReceivedEventArgs> BookingsReceived;
        public event EventHandler<BookingConfirmedEventArgs> BookingConfirmed;
        public event EventHandler<BookingDeletedEventArgs> BookingDeleted;
        public event EventHandler<BookingsDeletedEventArgs> BookingsDeleted;
        public event EventHandler<BookingStatusReceivedEventArgs> BookingStatusReceived;
        public event EventHandler<ObjectStatusReceivedEventArgs> ObjectStatusReceived;
        /// <summary>
        /// Raised only when CanHandleOrders is true. Otherwise incoming orders arrive as
        /// BookingsReceived.
        /// </summary>
        public event EventHandler<OrderReceivedEventArgs> OrderReceived;
        public event EventHandler<OrderDeletedEventArgs> OrderDeleted;
        public event EventHandler<OrderConfirmedEventArgs> OrderConfirmed;
        public event EventHandler<BroadcastingProtocolRequestedEventArgs> BroadcastingProtocolRequested;
        public event EventHandler<BroadcastingProtocolReceivedEventArgs> BroadcastingProtocolReceived;
        /// <summary>
        /// With AutoMediaDownload, raised after the download attempt, whether or not the file was
        /// written.
        /// </summary>
        public event EventHandler<MediaAvailableEventArgs> MediaAvailable;
        /// <summary>
        /// Raised from UploadMediaInternal and SendMediaInternal while _uploadLock is held.
        /// </summary>
        public event EventHandler<UploadConfirmedEventArgs> UploadConfirmed;
        public event EventHandler<MediaConfirmedEventArgs> MediaConfirmed;
        public event EventHandler<MediaExchangeRequestedEventArgs> MediaExchangeRequested;
        public event EventHandler<MediaExchangeConfirmedEventArgs> MediaExchangeConfirmed;
        public event EventHandler<UnconfirmedEventsFeedingStartEventArgs> UnconfirmedEventsFeedingStart;
        public event EventHandler<UnconfirmedEventsFeedingEndEventArgs> UnconfirmedEventsFeedingEnd;
        public event EventHandler<MessageConfirmedEventArgs> MessageConfirmed;
        public event EventHandler<ScoringInformationReceivedEventArgs> ScoringInformationReceived;
        public event EventHandler<ConditionResultEventArgs> ConditionResultReceived;
        /// <summary>
        /// Raised by two paths: a proxy channel fault, which also rebuilds the proxy, and the
        /// keep-alive watchdog running out, which leaves the proxy in place.
        /// </summary>
        public event EventHandler ServerConnectionInterrupted;
        #endregion API
        #endregion
    }
}
