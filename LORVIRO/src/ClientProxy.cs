/*
 * Connects to the server over a certificate-secured duplex WCF TCP channel and defines the event
 * argument types that carry received data. The constructor sets the server identity and transport
 * security, then looks for a client certificate in the CurrentUser store, then the LocalMachine
 * store, then a Client.pfx file, and finally creates the channel. Outgoing calls (commands,
 * messages, uploads and downloads) take the _calls lock one at a time. Channel-level failures on
 * those calls raise InnerChannelFaulted so the owner can react. The server calls back through
 * ReceiveCommand and ReceiveMessage, which pass the payload on through CommandReceived or
 * MessageReceived and answer Success.
 */
using System;
using System.ServiceModel;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel.Security;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using SYLARIA;

namespace LORVIRO
{
    /// <summary>
    /// Proxy for the ObbeVex client
    /// </summary>
    [CallbackBehavior(UseSynchronizationContext = false, ConcurrencyMode = ConcurrencyMode.Reentrant)]
    public class ClientProxy : IRASServiceCallback
    {
        /// <summary>
        /// Used twice: as the DNS identity the server's certificate must present, and to drop any
        /// store certificate whose subject contains this name from the client certificate
        /// candidates.
        /// </summary>
        private const string DNSIdentityName = "LORVIROServer";
        /// <summary>
        /// File name looked up first in the application startup folder, then in the folder of the
        /// executing assembly.
        /// </summary>
        private const string CertificateName = "Client.pfx";
        /// <summary>
        /// Store lookups match this issuer name as a substring and keep only certificates that pass
        /// validation.
        /// </summary>
        private const string SigningCAName = "selsator GmbH Signing CA";

        /// <summary>
        /// Channel proxy created at the end of the constructor; every outgoing call goes through it
        /// while holding _calls.
        /// </summary>
        private readonly IRASService _client;
        /// <summary>
        /// The calls on the channel take turns: Mono's WCF hands a call the reply of another that runs at the same time
        /// on the channel (a download answered with a command's reply while the message handler accepts an event).
        /// </summary>
        private readonly object _calls = new object();
        /// <summary>
        /// Built with an InstanceContext around this object, so the server's callbacks land on
        /// ReceiveCommand and ReceiveMessage of the same instance that makes the calls.
        /// </summary>
        private readonly DuplexChannelFactory<IRASService> _channelFactory;

        public ClientProxy(string uri)
        {
            // A malformed address throws UriFormatException here, before any channel exists.
            Uri baseAddress = new Uri(uri);
            // The client accepts the connection only if the server's certificate presents this DNS
            // name.
            EndpointIdentity identity = EndpointIdentity.CreateDnsIdentity(DNSIdentityName);

            // prepare transport binding with certificate version
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.Transport);
            // The server authenticates the client by certificate, so one of the branches below
            // must set ClientCertificate. If none is found, only an error is logged and the
            // channel is still created.
            binding.Security.Transport.ClientCredentialType = TcpClientCredentialType.Certificate;
            // Incoming messages larger than 32,000,000 bytes (about 30.5 MiB) are rejected by the
            // binding, which also limits DownloadData replies.
            binding.MaxReceivedMessageSize = 32000000;

            EndpointAddress endpointAddress = new EndpointAddress(baseAddress, identity);
            
            // create channel
            _channelFactory = new DuplexChannelFactory<IRASService>(new InstanceContext(this), binding, endpointAddress);
            // These handlers have empty bodies, so a fault on the factory itself does not raise
            // InnerChannelFaulted.
            _channelFactory.Faulted += new EventHandler(_channelFactory_Faulted);
            _channelFactory.Closing += new EventHandler(_channelFactory_Closing);
            _channelFactory.Closed += new EventHandler(_channelFactory_Closed);

            // search for client certificate
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            // ReadOnly rather than OpenExistingOnly: Windows always has the "My" stores, Mono has none until one is opened.
            store.Open(OpenFlags.ReadOnly);
            // The last argument, true, keeps only certificates that validate. An expired
            // certificate from the right issuer is therefore skipped here.
            X509Certificate2Collection CertCollection = store.Certificates.Find(X509FindType.FindByIssuerName, SigningCAName, true);    
            // Example: a store that holds a client certificate and a server certificate from the
            // same issuer keeps only the client one after this removal, because the server
            // certificate's subject contains LORVIROServer.
            CertCollection.RemoveRange(CertCollection.Find(X509FindType.FindBySubjectName, DNSIdentityName, false));
            // Lookup order: CurrentUser store, then LocalMachine store, then the Client.pfx file.
            // The first source with a match wins, and later sources are not consulted.
            if (CertCollection.Count > 0)
            {
                // With several matches, the first in the store's enumeration order is used. The
                // warning below is only logged.
                _channelFactory.Credentials.ClientCertificate.Certificate = CertCollection[0]; // get first matching certificate from store

                // prepare server certificate verification
                _channelFactory.Credentials.ServiceCertificate.Authentication.CertificateValidationMode = X509CertificateValidationMode.ChainTrust;
                // The server certificate must chain to a trusted root. Revocation lists are not
                // consulted, so the connection does not depend on reaching a revocation server.
                _channelFactory.Credentials.ServiceCertificate.Authentication.RevocationMode = X509RevocationMode.NoCheck;

                // warning: multiple matching certificates
                if (CertCollection.Count > 1) SYLARIA.Log.Warning("Multiple valid client certificates found in certificate store.(Store:CurrentUser)");
            }
            else
            {
                // Reached only when the CurrentUser store had no matching certificate. The same
                // issuer filter and subject exclusion apply here.
                X509Store storeLocal = new X509Store(StoreName.My, StoreLocation.LocalMachine);
                storeLocal.Open(OpenFlags.ReadOnly);
                X509Certificate2Collection CertCollectionLocal = storeLocal.Certificates.Find(X509FindType.FindByIssuerName, SigningCAName, true);
                CertCollectionLocal.RemoveRange(CertCollectionLocal.Find(X509FindType.FindBySubjectName, DNSIdentityName, false));
                if (CertCollectionLocal.Count > 0)
                {
                    _channelFactory.Credentials.ClientCertificate.Certificate = CertCollectionLocal[0]; // get first matching certificate from store

                    // prepare server certificate verification
                    _channelFactory.Credentials.ServiceCertificate.Authentication.CertificateValidationMode = X509CertificateValidationMode.ChainTrust;
                    _channelFactory.Credentials.ServiceCertificate.Authentication.RevocationMode = X509RevocationMode.NoCheck;

                    // warning: multiple matching certificates
                    if (CertCollectionLocal.Count > 1) SYLARIA.Log.Warning("Multiple valid client certificates found in certificate store.(Store:LocalMachine");
                }

                else
                {
                    // use locally found certificate file
                    string localCertPath = Path.Combine(Application.StartupPath, CertificateName);
                    // The startup folder and the assembly folder differ when this library is
                    // loaded by an executable located elsewhere.
                    if (!File.Exists(localCertPath)) localCertPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), CertificateName);
                    if (File.Exists(localCertPath))
                    {
                        // Loaded without a password and without the issuer and validity filters
                        // used for the stores. A file that needs a password makes this constructor
                        // throw a CryptographicException.
                        X509Certificate2 localCert = new X509Certificate2(localCertPath);
                        _channelFactory.Credentials.ClientCertificate.Certificate = localCert; 

                        // prepare server certificate verification
                        _channelFactory.Credentials.ServiceCertificate.Authentication.CertificateValidationMode = X509CertificateValidationMode.ChainTrust;
                        _channelFactory.Credentials.ServiceCertificate.Authentication.RevocationMode = X509RevocationMode.NoCheck;

                    }
                    else
                    {
                        // Construction still finishes. Later calls then fail at the transport and
                        // come back as TransportError or as rethrown exceptions.
                        SYLARIA.Log.Error("No valid certificate in the stores or local Client.pfx could be found.");
                    }
                }

            }

            // CreateChannel does not connect; WCF opens the channel implicitly on the first call
            // through _client.
            _client = _channelFactory.CreateChannel();
        }


        /// <summary>
        /// Never throws. It returns the server's result, or TransportError for any exception, so
        /// callers only check the returned value.
        /// </summary>
        public LORVIROResult TrySendCommand(LORVIROCommand command)
        {
            LORVIROResult result = LORVIROResult.UnspecifiedError;
            try
            {
                // The lock sits inside the try, so it is already released when a catch block runs.
                // Handlers of InnerChannelFaulted can then call back into this proxy without
                // waiting on _calls.
                lock (_calls)
                    result = _client.SendCommand(command);
            }
            catch(ProtocolException exception)
            {
                // These three exception types are treated as a broken channel: they are logged,
                // InnerChannelFaulted is raised and TransportError is returned.
                SYLARIA.Log.Exception(exception);
                InnerChannel_Faulted(this, EventArgs.Empty);
                result = LORVIROResult.TransportError;
            }
            catch (CommunicationObjectFaultedException exception2)
            {
                SYLARIA.Log.Exception(exception2);
                InnerChannel_Faulted(this, EventArgs.Empty);
                result = LORVIROResult.TransportError;
            }
            catch (EndpointNotFoundException exception2)
            {
                SYLARIA.Log.Exception(exception2);
                InnerChannel_Faulted(this, EventArgs.Empty);
                result = LORVIROResult.TransportError;
            }
            catch(Exception ex)
            {
                // Other failures, such as a TimeoutException or a FaultException sent by the
                // server, are logged and mapped to TransportError without raising
                // InnerChannelFaulted.
                SYLARIA.Log.Exception(ex);
                result = LORVIROResult.TransportError;
            }
            return result;
        }

        /// <summary>
        /// Same error handling as TrySendCommand, applied to messages: it never throws and returns
        /// TransportError on any exception.
        /// </summary>
        public LORVIROResult TrySendMessage(LORVIROMessage message)
        {
            LORVIROResult result = LORVIROResult.UnspecifiedError;
            try
            {
                lock (_calls)
                    result = _client.SendMessage(message);
            }
            catch (ProtocolException exception)
            {
                SYLARIA.Log.Exception(exception);
                InnerChannel_Faulted(this, EventArgs.Empty);

                result = LORVIROResult.TransportError;
            }
            catch (CommunicationObjectFaultedException exception2)
            {
                SYLARIA.Log.Exception(exception2);
                InnerChannel_Faulted(this, EventArgs.Empty);

                result = LORVIROResult.TransportError;
            }
            catch (EndpointNotFoundException exception2)
            {
                SYLARIA.Log.Exception(exception2);
                InnerChannel_Faulted(this, EventArgs.Empty);

                result = LORVIROResult.TransportError;
            }
            catch (Exception ex)
            {
                SYLARIA.Log.Exception(ex);
                result = LORVIROResult.TransportError;
            }
            return result;
        }

        /// <summary>
        /// Unlike the Try methods, this lets exceptions reach the caller. The three channel-level
        /// types also raise InnerChannelFaulted before being rethrown, and any other exception
        /// propagates without the event. The stream is not disposed here.
        /// </summary>
        public void UploadData(Stream stream)
        {
            try
            {
                lock (_calls)
                    _client.UploadData(stream);
            }
            catch (ProtocolException exception)
            {
                InnerChannel_Faulted(this, EventArgs.Empty);
                throw exception;
            }
            catch (CommunicationObjectFaultedException exception2)
            {
                InnerChannel_Faulted(this, EventArgs.Empty);
                throw exception2;
            }
            catch (EndpointNotFoundException exception2)
            {
                InnerChannel_Faulted(this, EventArgs.Empty);
                throw exception2;
            }
        }

        /// <summary>
        /// Also catches CommunicationException, so a server fault raises InnerChannelFaulted here,
        /// whereas the Try methods do not raise it for one. That catch comes after its derived
        /// types because C# rejects a general catch placed before a more specific one.
        /// </summary>
        public Stream DownloadData(Guid guid)
        {
            Stream result = null;
            try
            {
                lock (_calls)
                    result = _client.DownloadData(guid);
            }
            catch (ProtocolException exception)
            {
                InnerChannel_Faulted(this, EventArgs.Empty);
                throw exception;
            }
            catch (CommunicationObjectFaultedException exception2)
            {
                InnerChannel_Faulted(this, EventArgs.Empty);
                throw exception2;
            }
            catch (EndpointNotFoundException exception2)
            {
                InnerChannel_Faulted(this, EventArgs.Empty);
                throw exception2;
            }
            catch (CommunicationException exception3)
            {
                InnerChannel_Faulted(this, EventArgs.Empty);
                throw exception3;
            }

            // The stream is returned after the lock is released, so the caller's reads of it are
            // not serialized with other calls.
            return result;
        }

        public bool IsAssumendToBeLoggedIn { get; set; }


        public event EventHandler<LORVIROCommand> CommandReceived;
        public event EventHandler<LORVIROMessage> MessageReceived;
        /// <summary>
        /// Raised by the catch blocks of the four outgoing call methods; the channel factory's own
        /// events do not raise it.
        /// </summary>
        public event EventHandler InnerChannelFaulted;

        private void InnerDuplexChannel_Faulted(object sender, EventArgs e)
        {
            InnerChannelFaulted.Raise(this, EventArgs.Empty);
        }

        /// <summary>
        /// Shared by all catch blocks. The sender argument is ignored, and the event is always
        /// raised with this proxy as sender.
        /// </summary>
        private void InnerChannel_Faulted(object sender, EventArgs e)
        {
            InnerChannelFaulted.Raise(this, EventArgs.Empty);
        }

        private void _channelFactory_Faulted(object sender, EventArgs e)
        {
        }

        private void _channelFactory_Closing(object sender, EventArgs e)
        {
        }

        private void _channelFactory_Closed(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Called by the server through the callback contract. UseSynchronizationContext = false
        /// means handlers run on a WCF thread rather than the UI thread, and Reentrant lets this
        /// arrive while an outgoing call from this proxy is waiting for its reply. Success is
        /// returned whatever the handlers do, unless one of them throws.
        /// </summary>
        public LORVIROResult ReceiveCommand(LORVIROCommand command)
        {
            CommandReceived.Raise(this, command);
            return LORVIROResult.Success;
        }

        /// <summary>
        /// Same path as ReceiveCommand, for messages: handlers run on a WCF thread and the server
        /// gets Success back.
        /// </summary>
        public LORVIROResult ReceiveMessage(LORVIROMessage message)
        {
            MessageReceived.Raise(this, message);
            return LORVIROResult.Success;
        }
    }

    #region Argument Classes

    /// <summary>
    /// Common base of most argument types below: each carries an event id and a recipient, and most
    /// derived types add a sender and a payload.
    /// </summary>
    public abstract class ObbeVexEventArgs : EventArgs
    {
        public ObbeVexEventArgs(Guid eventId, string recipient)
        {
            EventId = eventId;
            Recipient = recipient;
        }

        /// <summary>
        /// The setter is protected, so the id stays fixed after construction unless a subclass
        /// changes it.
        /// </summary>
        public Guid EventId { get; protected set; }

        /// <summary>
        /// Not all events have a recipient. This information becomes only
        /// relevant when the transport protocol is able to receive events
        /// that are meant for other stations. 
        /// </summary>
        public string Recipient { get; protected set; }
    }

    #region Booking

    /// <summary>
    /// Base for events whose payload is a single Booking. The concrete subclasses only forward
    /// their arguments to this constructor.
    /// </summary>
    public abstract class BookingEventArgs : ObbeVexEventArgs
    {
        public BookingEventArgs(string sender, Booking booking, Guid eventId, string recipient)
            : base(eventId, recipient)
        {
            Sender = sender;
            Booking = booking;
        }

        public string Sender { get; protected set; }

        public Booking Booking { get; protected set; }
    }

    public class BookingReceivedEventArgs : BookingEventArgs
    {
        /// <summary>
        /// The recipient defaults to an empty string, so Recipient is "" rather than null when a
        /// caller omits it. The same default is used by the other concrete argument types.
        /// </summary>
        public BookingReceivedEventArgs(string sender, Booking Booking, Guid eventId, string recipient = "")
            : base(sender, Booking, eventId, recipient)
        {
        }
    }

    /// <summary>
    /// Same shape as BookingEventArgs but with an array. The array is stored as given, so later
    /// changes to it by the caller are visible through Bookings.
    /// </summary>
    public abstract class BookingsEventArgs : ObbeVexEventArgs
    {
        public BookingsEventArgs(string sender, Booking[] bookings, Guid eventId, string recipient)
            : base(eventId, recipient)
        {
            Sender = sender;
            Bookings = bookings;
        }

        public string Sender { get; protected set; }

        public Booking[] Bookings { get; protected set; }
    }

    public class BookingsReceivedEventArgs : BookingsEventArgs
    {
        public BookingsReceivedEventArgs(string sender, Booking[] bookings, Guid eventId, string recipient = "")
            : base(sender, bookings, eventId, recipient)
        {
        }
    }

    /// <summary>
    /// Carries only the public id of a booking instead of the booking itself; the deleted and
    /// confirmed events below share this shape.
    /// </summary>
    public abstract class BookingReferenceEventArgs : ObbeVexEventArgs
    {
        public BookingReferenceEventArgs(string sender, string publicId, Guid eventId, string recipient)
            : base(eventId, recipient)
        {
            Sender = sender;
            PublicId = publicId;
        }

        public string Sender { get; protected set; }

        public string PublicId { get; protected set; }
    }

    public class BookingDeletedEventArgs : BookingReferenceEventArgs
    {
        public BookingDeletedEventArgs(string sender, string publicId, Guid eventId, string recipient = "")
            : base(sender, publicId, eventId, recipient)
        {
        }
    }

    public class BookingConfirmedEventArgs : BookingReferenceEventArgs
    {
        public BookingConfirmedEventArgs(string sender, string publicId, Guid eventId, string recipient = "")
            : base(sender, publicId, eventId, recipient)
        {
        }
    }

    /// <summary>
    /// Array form of BookingReferenceEventArgs, used for deleting several bookings in one event.
    /// </summary>
    public abstract class BookingsReferenceEventArgs : ObbeVexEventArgs
    {
        public BookingsReferenceEventArgs(string sender, string[] publicIds, Guid eventId, string recipient)
            : base(eventId, recipient)
        {
            Sender = sender;
            PublicIds = publicIds;
        }

        public string Sender { get; protected set; }

        public string[] PublicIds { get; protected set; }
    }

    public class BookingsDeletedEventArgs : BookingsReferenceEventArgs
    {
        public BookingsDeletedEventArgs(string sender, string[] publicIds, Guid eventId, string recipient = "")
            : base(sender, publicIds, eventId, recipient)
        {
        }
    }

    public abstract class BookingStatusEventArgs : ObbeVexEventArgs
    {
        public BookingStatusEventArgs(string sender, BookingStatus status, Guid eventId, string recipient)
            : base(eventId, recipient)
        {
            Sender = sender;
            Status = status;
        }

        public string Sender { get; protected set; }

        public BookingStatus Status { get; protected set; }
    }

    public class BookingStatusReceivedEventArgs : BookingStatusEventArgs
    {
        public BookingStatusReceivedEventArgs(string sender, BookingStatus status, Guid eventId, string recipient = "")
            : base(sender, status, eventId, recipient)
        {
        }
    }
    #endregion


    #region Media

    /// <summary>
    /// Declared before its abstract base ObjectStatusEventArgs; declaration order has no effect in
    /// C#.
    /// </summary>
    public class ObjectStatusReceivedEventArgs : ObjectStatusEventArgs
    {
        public ObjectStatusReceivedEventArgs(string sender, ObjectStatus status, Guid eventId, string recipient = "")
            : base(sender, status, eventId, recipient)
        {
        }
    }

    public abstract class ObjectStatusEventArgs : ObbeVexEventArgs
    {
        public ObjectStatusEventArgs(string sender, ObjectStatus status, Guid eventId, string recipient)
            : base(eventId, recipient)
        {
            Sender = sender;
            Status = status;
        }

        public string Sender { get; protected set; }

        public ObjectStatus Status { get; protected set; }
    }

    public abstract class OrderEventArgs : ObbeVexEventArgs
    {
        public OrderEventArgs(string sender, Order order, Guid eventId, string recipient)
            : base(eventId, recipient)
        {
            Sender = sender;
            Order = order;
        }

        public string Sender { get; protected set; }

        public Order Order { get; protected set; }
    }

    public class OrderReceivedEventArgs : OrderEventArgs
    {
        public OrderReceivedEventArgs(string sender, Order order, Guid eventId, string recipient = "")
            : base(sender, order, eventId, recipient)
        {
        }
    }

    /// <summary>
    /// Order counterpart of BookingReferenceEventArgs: sender plus the order's public id.
    /// </summary>
    public abstract class OrderReferenceEventArgs : ObbeVexEventArgs
    {
        public OrderReferenceEventArgs(string sender, string publicId, Guid eventId, string recipient)
            : base(eventId, recipient)
        {
            Sender = sender;
            PublicId = publicId;
        }

        public string Sender { get; protected set; }

        public string PublicId { get; protected set; }
    }

    public class OrderDeletedEventArgs : OrderReferenceEventArgs
    {
        public OrderDeletedEventArgs(string sender, string publicId, Guid eventId, string recipient = "")
            : base(sender, publicId, eventId, recipient)
        {
        }
    }

    public class OrderConfirmedEventArgs : OrderReferenceEventArgs
    {
        public OrderConfirmedEventArgs(string sender, string publicId, Guid eventId, string recipient = "")
            : base(sender, publicId, eventId, recipient)
        {
        }
    }
    #endregion


    #region Broadcasting Protocols

    public class BroadcastingProtocolRequestedEventArgs : ObbeVexEventArgs
    {
        /// <summary>
        /// Derives directly from ObbeVexEventArgs rather than BookingsEventArgs, although it stores
        /// the same sender and booking array.
        /// </summary>
        public BroadcastingProtocolRequestedEventArgs(string sender, Booking[] bookings, Guid eventId, string recipient="") :
            base(eventId, recipient)
        {
            Sender = sender;
            Bookings = bookings;
        }

        public string Sender { get; protected set; }

        public Booking[] Bookings { get; protected set; }
    }

    public class BroadcastingProtocolReceivedEventArgs : ObbeVexEventArgs
    {
        public BroadcastingProtocolReceivedEventArgs(string sender, BroadcastingProtocol protocol, Guid eventId, string recipient = "")
            : base(eventId, recipient)
        {
            Sender = sender;
            Protocol = protocol;
        }

        public string Sender { get; protected set; }

        public BroadcastingProtocol Protocol { get; protected set; }
    }
    #endregion


    #region Exchange of Media

    /// <summary>
    /// Holds only the MediaInfo. The sender is added one level down in MediaInfoSenderEventArgs.
    /// </summary>
    public abstract class MediaInfoEventArgs : ObbeVexEventArgs
    {
        public MediaInfoEventArgs(MediaInfo info, Guid eventId, string recipient)
            : base(eventId, recipient)
        {
            Info = info;
        }

        public MediaInfo Info { get; protected set; }
    }

    public abstract class MediaInfoSenderEventArgs : MediaInfoEventArgs
    {
        public MediaInfoSenderEventArgs(string sender, MediaInfo info, Guid eventId, string recipient)
            : base(info, eventId, recipient)
        {
            Sender = sender;
        }

        public string Sender { get; protected set; }
    }

    public class MediaAvailableEventArgs : MediaInfoSenderEventArgs
    {
        public MediaAvailableEventArgs(string sender, MediaInfo info, Guid eventId, string recipient = "")
            : base(sender, info, eventId, recipient)
        {
        }
    }

    /// <summary>
    /// Derives from EventArgs, not ObbeVexEventArgs, so it has no EventId, Recipient or Sender; it
    /// carries only the MediaInfo.
    /// </summary>
    public class UploadConfirmedEventArgs : EventArgs 
    {
        public UploadConfirmedEventArgs(MediaInfo info)
        {
            Info = info;
        }

        public MediaInfo Info { get; protected set; }
    }

    public class MediaConfirmedEventArgs : MediaInfoSenderEventArgs
    {
        public MediaConfirmedEventArgs(string sender, MediaInfo info, Guid eventId, string recipient = "")
            : base(sender, info, eventId, recipient)
        {
        }
    }
    #endregion 


    #region Exchange of Bookings

    /// <summary>
    /// Despite the media name, the payload is a Booking, inherited from BookingEventArgs.
    /// </summary>
    public class MediaExchangeRequestedEventArgs : BookingEventArgs
    {
        public MediaExchangeRequestedEventArgs(string sender, Booking booking, Guid eventId, string recipient="")
            : base(sender, booking, eventId, recipient)
        {
        }
    }

    public class MediaExchangeConfirmedEventArgs : BookingEventArgs
    {
        public MediaExchangeConfirmedEventArgs(string sender, Booking booking, Guid eventId, string recipient="")
            : base(sender, booking, eventId, recipient)
        {
        }
    }
    #endregion


    #region Unconfirmed Event Polling

    /// <summary>
    /// [!] This does NOT confirm ALL unconfirmed events prior to the given time. It contains the id(s) of the message(s) acknowlaged and signals
    /// the logics such that it sets up, send and receive logics that the assumed message is confirmed and doesn't need a resend.
    /// </summary>
    public class MessageConfirmedEventArgs : ObbeVexEventArgs
    {
        /// <summary>
        /// This overload leaves Sender null. Use the next constructor when the confirming station
        /// is known.
        /// </summary>
        public MessageConfirmedEventArgs(Guid messageId, Guid eventId, string recipient="")
                 : base(eventId, recipient)
        {
            MessageId = messageId;
        }

        public MessageConfirmedEventArgs(string sender, Guid messageId, Guid eventId, string recipient="")
                 : base(eventId, recipient)
        {
            MessageId = messageId;
            Sender = sender;
        }

        /// <summary>
        /// Id of the one acknowledged message; other messages are unaffected.
        /// </summary>
        public Guid MessageId { get; protected set; }

        public string Sender { get; protected set; }
    }

    public class UnconfirmedEventsFeedingStartEventArgs : ObbeVexEventArgs
    {
        /// <summary>
        /// Carries nothing beyond the event id and recipient from the base class.
        /// </summary>
        public UnconfirmedEventsFeedingStartEventArgs(Guid eventId, string recipient = "") 
            : base(eventId, recipient)
        {   
        }
    }

    #endregion 
    #endregion
}
