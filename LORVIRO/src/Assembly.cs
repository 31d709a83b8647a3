using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Security.Principal;
using System.ServiceModel;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using LORVIRO.Utilities;



using System.Threading.Tasks;
using System.Security;
namespace LORVIRO
{
    /// <summary>
    /// The values are character codes in the serialized contract. Changing a number changes the
    /// data exchanged with the server.
    /// </summary>
    [DataContract(Namespace = LORVIROConstants.LORVIRONamespace_1_0)]
    public enum BookingPositionType
    {
        [EnumMember] Numeric = 0,
        [EnumMember] AngleRequested = 49,    //0x31 = 49 = '1'
        [EnumMember] EdgeRequested = 50,    //0x32 = 50 = '2'
        [EnumMember] FirstRequested = 51,    //0x33 = 51 = '3'
        [EnumMember] LastRequested = 59,    //0x3b = 59
        [EnumMember] UpperEdgeMandatory = 60,    //0x3c = 60
        [EnumMember] AngleMandatory = 61,    //0x3d = 61
        [EnumMember] EdgeMandatory = 62,    //0x3e = 62
        [EnumMember] LowerEdgeMandatory = 63,    //0x3f = 63
        [EnumMember] Single = 70,    //0x46 = 70 = 'F'
        [EnumMember] SingleToNews = 71,    //0x47 = 71 = 'G'
        [EnumMember] SecondToLastMandatory = 98,    //0x62 = 98 = 'b'
        [EnumMember] LastMandatory = 99     //0x63 = 99 = 'c'
    };

    [DataContract(Namespace = LORVIROConstants.LORVIRONamespace_1_0)]
    public enum BookingSplitType
    {
        /// <summary>
        /// Zero means no split type was given. The other values are character codes.
        /// </summary>
        [EnumMember] Unspecified = 0,
        [EnumMember] Split = 83,    //0x53 =   83 = 'S'
        [EnumMember] Incomplete = 85,    //0x55 =   85 = 'U'
        [EnumMember] Identical = 78     //0x4e =   78 = 'N'
    };

    [DataContract(
        Namespace = LORVIROConstants.LORVIRONamespace_1_0
        )]
    public enum BookingStatusType
    {
        /// <summary>
        /// These numbers differ from ObjectStatusType, where Rejected is 2, so the two enums are
        /// not interchangeable by value.
        /// </summary>
        [EnumMember] Unspecified = 0,
        [EnumMember] Rejected = 1,
        [EnumMember] Confirmed = 2,
        [EnumMember] Waitlist = 3,
        [EnumMember] Reserved = 4,
        [EnumMember] Deleted = 5
    }

    [DataContract(
        Namespace = LORVIROConstants.LORVIRONamespace_1_0
        )]
    public enum ConditionInteractionType
    {
        [EnumMember] ManualCheckingByCustomer = 0,
        [EnumMember] ManualCheckingBySelsator = 1,
    }

    [DataContract(
        Namespace = LORVIROConstants.LORVIRONamespace_1_0
        )]
    public enum ConditionRefusalReason
    {
        [EnumMember] AllowSendToSastIsNotAllowed = 0,
        [EnumMember] LengthToleranceNotSatisfied = 1, // tolerance voraussichtlich nicht mehr ausreichend
        [EnumMember] ProductLineChangeNotAllowed = 2, // ziel-stream nicht zulässig
        [EnumMember] IsNotShortTerm = 3,
        [EnumMember] SpotDeniedAfterManualCheck = 4,  // Veröffentlichung nicht möglich
    }

    [DataContract(
        Namespace = LORVIROConstants.LORVIRONamespace_1_0
        )]
    public enum ConditionResultReason
    {
        [EnumMember] Unspecified = 0,
        [EnumMember] ConditionalRefusal = 1,
        [EnumMember] ConditionalInteraction = 2,
    }

    [DataContract(Namespace = LORVIROConstants.LORVIRONamespace_1_0)]
    public enum CopyrightCollectingSociety
    {
        [EnumMember] Gema = 0
    }

    [DataContract(Namespace = LORVIROConstants.LORVIRONamespace_1_0)]
    public enum DiscountType
    {
        /// <summary>
        /// The With/Without-seconds pairs differ only in letter case, e.g. 'J' (74) and 'j' (106).
        /// </summary>
        [EnumMember] Unspecified = 0,
        [EnumMember] FixedWithSeconds = 74,     //0x4a = 74 = 'J'
        [EnumMember] FixedWithoutSeconds = 106,    //0x6a = 106 = 'j'
        [EnumMember] OrdinaryWithSeconds = 78,     //0x4e = 78 = 'N'
        [EnumMember] OrdinaryWithoutSeconds = 110     //0x6e = 110 = 'n'
    }

    /// <summary>
    /// Service surface that client applications program against. The synchronous and Task-based
    /// members come in pairs with the same parameters.
    /// </summary>
    public interface IObbeVex
    {
        /// <summary>
        /// Logs on to the server and opens a new session.
        /// </summary>
        /// <param name="userName">The user name (defined by broadcasters).</param>
        /// <param name="password">The password (defined by broadcasters).</param>
        /// <param name="eventsEnabled">Enables event messages. If not specified events are enabled.</param>
        void Login(string userName, SecureString password, bool eventsEnabled = true);

        /// <summary>
        /// Asynchronous version of <see cref="Login"/>
        /// </summary>
        Task LoginAsync(string userName, SecureString password, bool eventsEnabled = true);

        /// <summary>
        /// Logs out from the server and closes the session.
        /// </summary>
        void Logout();

        /// <summary>
        /// Asynchronous version of <see cref="Logout"/>
        /// </summary>
        Task LogoutAsync();

        /// <summary>
        /// Changes the user password.
        /// </summary>
        /// <param name="oldPassword">Old password.</param>
        /// <param name="newPassword">New password.</param>
        /// <remarks>
        /// The new password must comply to the password policy 
        /// defined by broadcasters.
        /// </remarks>
        void ChangePassword(SecureString oldPassword, SecureString newPassword);

        /// <summary>
        /// Asynchronous version of <see cref="ChangePassword"/>
        /// </summary>
        Task ChangePasswordAsync(SecureString oldPassword, SecureString newPassword);

        /// <summary>
        /// Sends a new booking.
        /// </summary>
        /// <param name="recipient">The recipient.</param>
        /// <param name="booking">The booking.</param>
        /// <param name="sender">The sender.</param>
        /// <returns>Unique event ID</returns>
        Guid SendBooking(string recipient, Booking booking, string sender = "");

        /// <summary>
        /// Asynchronous version of <see cref="SendBooking"/>
        /// </summary>
        Task<Guid> SendBookingAsync(string recipient, Booking booking, string sender = "");

        /// <summary>
        /// Fires when a booking has been received.
        /// </summary>
        /// <remarks>
        /// The caller has to implement the event handler and set the AcceptChanges flag accordingly.
        /// </remarks>
        event EventHandler<BookingReceivedEventArgs> BookingReceived;

        /// <summary>
        /// Sends multiple bookings in a single operation.
        /// </summary>
        /// <param name="recipient">The recipient.</param>
        /// <param name="bookings">The bookings.</param>
        /// <param name="sender">The sender.</param>
        /// <returns>Unique event ID</returns>
        Guid SendBookings(string recipient, Booking[] bookings, string sender = "");

        /// <summary>
        /// Asynchronous version of <see cref="SendBookings"/>
        /// </summary>
        Task<Guid> SendBookingsAsync(string recipient, Booking[] bookings, string sender = "");

        /// <summary>
        /// Fires when bookings have been received.
        /// </summary>
        /// <remarks>
        /// The caller has to implement the event handler and set the AcceptChanges flag accordingly.
        /// </remarks>
        event EventHandler<BookingsReceivedEventArgs> BookingsReceived;

        /// <summary>
        /// Send bookings deletion.
        /// </summary>
        /// <param name="recipient">The recipient.</param>
        /// <param name="publicId">The booking public Id.</param>
        /// <param name="sender">The sender.</param>
        /// <returns>Unique event ID</returns>
        Guid SendBookingDeletion(string recipient, string publicId, string sender = "");

        /// <summary>
        /// Asynchronous version of <see cref="SendBookingDeletion"/>
        /// </summary>
        Task<Guid> SendBookingDeletionAsync(string recipient, string publicId, string sender = "");

        /// <summary>
        /// Fires when bookings have been received.
        /// </summary>
        /// <remarks>
        /// The caller has to implement the event handler and set the AcceptChanges flag accordingly.
        /// </remarks>
        event EventHandler<BookingDeletedEventArgs> BookingDeleted;

        /// <summary>
        /// Send bookings deletion of multiple bookings in a single operation.
        /// </summary>
        /// <param name="recipient">The recipient.</param>
        /// <param name="publicIds">The booking public Ids.</param>
        /// <param name="sender">The sender.</param>
        /// <returns>Unique event ID</returns>
        Guid SendBookingsDeletion(string recipient, string[] publicIds, string sender = "");

        /// <summary>
        /// Asynchronous version of <see cref="SendBookingsDeletion"/>
        /// </summary>
        Task<Guid> SendBookingsDeletionAsync(string recipient, string[] publicIds, string sender = "");

        /// <summary>
        /// Fires when bookings have been received.
        /// </summary>
        /// <remarks>
        /// The caller has to implement the event handler and set the AcceptChanges flag accordingly.
        /// </remarks>
        event EventHandler<BookingsDeletedEventArgs> BookingsDeleted;

        /// <summary>
        /// Sends a booking confirmation.
        /// </summary>
        /// <param name="recipient">The recipient.</param>
        /// <param name="publicId">The booking public Id.</param>
        /// <param name="sender">The sender.</param>
        /// <returns>Unique event ID</returns>
        [Obsolete("This method is obsolete. Use ConfirmEvent() instead.")]
        Guid SendBookingConfirmation(string recipient, string publicId, string sender = "");

        /// <summary>
        /// Asynchronous version of <see cref="SendBookingConfirmation"/>
        /// </summary>
        [Obsolete("This method is obsolete. Use ConfirmEvent() instead.")]
        Task<Guid> SendBookingConfirmationAsync(string recipient, string publicId, string sender = "");

        /// <summary>
        /// Fires when a booking confirmation has been received.
        /// </summary>
        /// <remarks>
        /// The caller has to implement the event handler and set the AcceptChanges flag accordingly.
        /// </remarks>
        event EventHandler<BookingConfirmedEventArgs> BookingConfirmed;

        /// <summary>
        /// Sends a booking status.
        /// </summary>
        /// <param name="recipient">The recipient.</param>
        /// <param name="status">The booking status to send.</param>
        /// <param name="sender">The sender.</param>
        [Obsolete("This method is deprecated. Use SenbObjectStatus() instead.")]
        Guid SendBookingStatus(string recipient, BookingStatus status, string sender = "");

        /// <summary>
        /// Asynchronous version of <see cref="SendBookingStatus"/> 
        /// </summary>
        [Obsolete("This method is deprecated. Use SenbObjectStatusAsync() instead.")]
        Task<Guid> SendBookingStatusAsync(string recipient, BookingStatus status, string sender = "");

        /// <summary>
        /// Fires when a booking status has been received.
        /// </summary>
        /// <remarks>
        /// The caller has to implement the event handler and set the AcceptChanges flag accordingly.
        /// </remarks>
        event EventHandler<BookingStatusReceivedEventArgs> BookingStatusReceived;

        /// <summary>
        /// Sends an order.
        /// </summary>
        /// <param name="recipient">The recipient.</param>
        /// <param name="order">The order to send.</param>
        /// <param name="sender">The sender.</param>
        /// <returns>Unique event ID</returns>
        Guid SendOrder(string recipient, Order order, string sender = "");

        /// <summary>
        /// Asynchronous version of <see cref="SendOrder"/>
        /// </summary>
        Task<Guid> SendOrderAsync(string recipient, Order order, string sender = "");

        /// <summary>
        /// Fires when an order has been received.
        /// </summary>
        /// <remarks>
        /// The caller has to implement the event handler and set the AcceptChanges flag accordingly.
        /// </remarks>
        event EventHandler<OrderReceivedEventArgs> OrderReceived;

        /// <summary>
        /// Send order deletion.
        /// </summary>
        /// <param name="recipient">The recipient.</param>
        /// <param name="publicId">The order public Id.</param>
        /// <param name="sender">The sender.</param>
        /// <returns>Unique event ID</returns>
        Guid SendOrderDeletion(string recipient, string publicId, string sender = "");

        /// <summary>
        /// Asynchronous version of <see cref="SendOrderDeletion"/>
        /// </summary>
        Task<Guid> SendOrderDeletionAsync(string recipient, string publicId, string sender = "");

        /// <summary>
        /// Fires when a order deletion has been received.
        /// </summary>
        /// <remarks>
        /// The caller has to implement the event handler and set the AcceptChanges flag accordingly.
        /// </remarks>
        event EventHandler<OrderDeletedEventArgs> OrderDeleted;

        /// <summary>
        /// Sends an order confirmation.
        /// </summary>
        /// <param name="recipient">The recipient.</param>
        /// <param name="publicId">The order public Id.</param>
        /// <param name="sender">The sender.</param>
        /// <returns>Unique event ID</returns>
        [Obsolete("This method is obsolete. Use ConfirmEvent() instead.")]
        Guid SendOrderConfirmation(string recipient, string publicId, string sender = "");

        /// <summary>
        /// Asynchronous version of <see cref="SendOrderConfirmation"/>
        /// </summary>
        [Obsolete("This method is obsolete. Use ConfirmEvent() instead.")]
        Task<Guid> SendOrderConfirmationAsync(string recipient, string publicId, string sender = "");

        /// <summary>
        /// Fires when an order confirmation has been received.
        /// </summary>
        /// <remarks>
        /// The caller has to implement the event handler and set the AcceptChanges flag accordingly.
        /// </remarks>
        event EventHandler<OrderConfirmedEventArgs> OrderConfirmed;

        /// <summary>
        /// Broadcasting protocol request.
        /// </summary>
        /// <param name="recipient">The recipient.</param>
        /// <param name="bookings">The bookings.</param>
        /// <param name="sender">The sender.</param>
        /// <returns>Unique event ID</returns>
        /// <remarks>
        /// Both the recipient and the bookings must be identical.
        /// </remarks>
        Guid SendBroadcastingProtocolRequest(string recipient, Booking[] bookings, string sender = "");

        /// <summary>
        /// Asynchronous version of <see cref="SendBroadcastingProtocolRequest"/>
        /// </summary>
        Task<Guid> SendBroadcastingProtocolRequestAsync(string recipient, Booking[] bookings, string sender = "");

        /// <summary>
        /// Handles an incoming broadcasting protocol request.
        /// </summary>
        /// <remarks>
        /// Fires when a broadcasting protocol request has been received.
        /// The caller has to implement the event handler and respond with a broadcasting protocol.
        /// </remarks>
        event EventHandler<BroadcastingProtocolRequestedEventArgs> BroadcastingProtocolRequested;

        /// <summary>
        /// Sends a broadcasting protocol.
        /// </summary>
        /// <param name="recipient">The recipient.</param>
        /// <param name="protocol">The broadcasting protocol item.</param>
        /// <param name="sender">The sender.</param>
        Guid SendBroadcastingProtocol(string recipient, BroadcastingProtocol protocol, string sender = "");

        /// <summary>
        /// Asynchronous version of <see cref="SendBroadcastingProtocol"/>
        /// </summary>
        Task<Guid> SendBroadcastingProtocolAsync(string recipient, BroadcastingProtocol protocol, string sender = "");

        /// <summary>
        /// This event fires when a broadcasting protocol has been received.
        /// </summary>
        /// <remarks>
        /// Fires when a broadcasting protocol has been received.
        /// The caller has to implement the event handler.
        /// </remarks>
        event EventHandler<BroadcastingProtocolReceivedEventArgs> BroadcastingProtocolReceived;

        /// <summary>
        /// Uploads media file synchronously.
        /// </summary>
        /// <param name="path">The path to the media file.</param>
        /// <param name="info">The media information.</param>
        /// <remarks>
        /// Uploads a media file to the broadcaster's server.
        /// The path should be a local file in a shared folder.
        /// The media information should be given by the unique file name (Selsator ID) and its version.
        /// This operation may take a while before the server response has arrived.
        /// </remarks>
        void UploadMedia(string path, MediaInfo info);

        /// <summary>
        /// Asynchronous version of UploadMedia() as a task.
        /// </summary>
        Task UploadMediaAsync(string path, MediaInfo info);

        /// <summary>
        /// Sends a media availability.
        /// </summary>
        /// <param name="recipient">The recipient.</param>
        /// <param name="path">The path to the media file.</param>
        /// <param name="info">The media information.</param>
        /// <param name="sender">The sender.</param>
        /// <returns>Unique event ID</returns>
        /// <remarks>
        /// Sends a media availability event to the receiver.
        /// The media is transferred through UploadMedia() before.
        /// </remarks>
        Guid SendMedia(string recipient, string path, MediaInfo info, string sender = "");

        /// <summary>
        /// Asynchronous version of SendMedia() as a task.
        /// </summary>
        Task<Guid> SendMediaAsync(string recipient, string path, MediaInfo info, string sender = "");

        /// <summary>
        /// Fires when a media availability has been received.
        /// </summary>
        /// <remarks>
        /// The media version is 'FR' if the media has been transferred through the adapter.
        /// Otherwise the media have to be retrieved through FTP using the media information.
        /// </remarks>
        event EventHandler<MediaAvailableEventArgs> MediaAvailable;

        /// <summary>
        /// Fires when an upload has been received.
        /// </summary>
        /// <remarks>
        /// Fires when an upload from the client has been received.
        /// </remarks>
        event EventHandler<UploadConfirmedEventArgs> UploadConfirmed;

        /// <summary>
        /// Downloads a media file synchronously.
        /// </summary>
        /// <param name="info">The media information.</param>
        /// <returns>The media stream.</returns>
        /// <remarks>
        /// Downloads a media file through the adapter's connection to an external
        /// stream and returns that stream.
        /// </remarks>
        Stream DownloadMedia(MediaInfo info);

        /// <summary>
        /// Asynchronous version DownloadMedia() as a task.
        /// </summary>
        Task<Stream> DownloadMediaAsync(MediaInfo info);

        /// <summary>
        /// Downloads a media file synchronously and writes it to a specified path.
        /// </summary>
        /// <param name="info">The media information.</param>
        /// <param name="targetPath">File to write</param>
        /// <returns>The media stream.</returns>
        /// <remarks>
        /// Downloads a media file through the adapter's connection to an external
        /// stream and writes it to a specified path.
        /// </remarks>
        void DownloadMedia(MediaInfo info, string targetPath);

        /// <summary>
        /// Asynchronous version DownloadMedia() as a task.
        /// </summary>
        Task DownloadMediaAsync(MediaInfo info, string targetPath);

        /// <summary>
        /// Sends a media confirmation.
        /// </summary>
        /// <param name="recipient">The recipient.</param>
        /// <param name="info">The media information.</param>
        /// <param name="sender">The sender.</param>
        /// <returns>Unique event ID</returns>
        [Obsolete("This method is obsolete. Use ConfirmEvent() instead.")]
        Guid SendMediaConfirmation(string recipient, MediaInfo info, string sender = "");

        /// <summary>
        /// Asynchronous version of SendMediaConfirmation().
        /// </summary>
        [Obsolete("This method is obsolete. Use ConfirmEvent() instead.")]
        Task<Guid> SendMediaConfirmationAsync(string recipient, MediaInfo info, string sender = "");

        /// <summary>
        /// Fires when a media confirmation has been received.
        /// </summary>
        /// <remarks>
        /// The caller has to implement the event handler.
        /// </remarks>
        event EventHandler<MediaConfirmedEventArgs> MediaConfirmed;

        /// <summary>
        /// Sends a media exchange request.
        /// </summary>
        /// <param name="recipient">The recipient.</param>
        /// <param name="booking">The booking information.</param>
        /// <param name="sender">The sender.</param>
        /// <returns>Unique event ID</returns>
        Guid SendMediaExchangeRequest(string recipient, Booking booking, string sender = "");

        /// <summary>
        /// Asynchronous version of SendMediaExchangeRequest().
        /// </summary>
        Task<Guid> SendMediaExchangeRequestAsync(string recipient, Booking booking, string sender = "");

        /// <summary>
        /// Fires when a media exchange request has been received.
        /// </summary>
        /// <remarks>
        /// The caller has to implement the event handler.
        /// </remarks>
        event EventHandler<MediaExchangeRequestedEventArgs> MediaExchangeRequested;

        /// <summary>
        /// Sends a media exchange confirmation.
        /// </summary>
        /// <param name="recipient">The recipient.</param>
        /// <param name="booking">The booking information.</param>
        /// <param name="sender">The sender.</param>
        /// <returns>Unique event ID</returns>
        [Obsolete("This method is obsolete. Use ConfirmEvent() instead.")]
        Guid SendMediaExchangeConfirmation(string recipient, Booking booking, string sender = "");

        /// <summary>
        /// Asynchronous version of SendMediaExchangeConfirmation().
        /// </summary>
        [Obsolete("This method is obsolete. Use ConfirmEvent() instead.")]
        Task<Guid> SendMediaExchangeConfirmationAsync(string recipient, Booking booking, string sender = "");

        /// <summary>
        /// Fires when a media exchange confirmation has been received.
        /// </summary>
        /// <remarks>
        /// The caller has to implement the event handler.
        /// </remarks>
        event EventHandler<MediaExchangeConfirmedEventArgs> MediaExchangeConfirmed;

        /// <summary>
        /// Sends a booking status.
        /// </summary>
        /// <param name="recipient">The recipient.</param>
        /// <param name="status">The booking status to send.</param>
        /// <param name="sender">The sender.</param>
        Guid SendObjectStatus(string recipient, ObjectStatus status, string sender = "");

        /// <summary>
        /// Asynchronous version of <see cref="SendObjectStatus"/> 
        /// </summary>
        Task<Guid> SendObjectStatusAsync(string recipient, ObjectStatus status, string sender = "");

        /// <summary>
        /// Fires when a booking status has been received.
        /// </summary>
        /// <remarks>
        /// The caller has to implement the event handler and set the AcceptChanges flag accordingly.
        /// </remarks>
        event EventHandler<ObjectStatusReceivedEventArgs> ObjectStatusReceived;

        /// <summary>
        /// Sends scoring information.
        /// </summary>
        /// <param name="recipient">The recipient.</param>
        /// <param name="scoringInfo">The scoring information.</param>
        /// <param name="sender">The sender.</param>
        /// <returns>Unique event ID</returns>
        Guid SendScoringInformation(string recipient, ScoringInformation scoringInfo, string sender = "");

        /// <summary>
        /// Asynchronous version of <see cref="SendScoringInformation"/>
        /// </summary>
        Task<Guid> SendScoringInformationAsync(string recipient, ScoringInformation scoringInfo, string sender = "");

        /// <summary>
        /// Fires when scoring information has been received.
        /// </summary>
        /// <remarks>
        /// The caller has to implement the event handler and set the AcceptChanges flag accordingly.
        /// </remarks>
        event EventHandler<ScoringInformationReceivedEventArgs> ScoringInformationReceived;

        /// <summary>
        /// Gets a booking by public ID.
        /// </summary>
        /// <param name="publicId">The booking's public ID.</param>
        /// <param name="owner">The owner of the booking.</param>
        /// <returns>The booking or <c>null</c> if not available.</returns>
        Booking GetBookingByPublicId(string publicId, string owner = "");

        /// <summary>
        /// Task-based asynchronous pattern (TAP) version of <see cref="GetBookingByPublicId"/>
        /// </summary>
        /// <remarks>
        /// The associated async task provides a duplex output.
        /// </remarks>
        Task<Booking> GetBookingByPublicIdAsync(string publicId, string owner = "");

        /// <summary>
        /// Gets a single booking or a list of bookings by broadcasting date.
        /// </summary>
        /// <param name="firstDate">The planned broadcasting date of the first booking.</param>
        /// <param name="lastDate">The planned broadcasting date of the last booking.</param>
        /// <param name="owner">The owner of the booking.</param>
        /// <returns>One or multiple bookings or <c>null</c> if no booking is available.</returns>
        [Obsolete("This method is deprecated.")]
        Booking[] GetBookingsByBroadcastingDate(DateTime firstDate, DateTime lastDate, string owner = "");

        /// <summary>
        /// Task-based asynchronous pattern (TAP) version of <see cref="GetBookingsByBroadcastingDate"/>
        /// </summary>
        [Obsolete("This method is deprecated.")]
        Task<Booking[]> GetBookingsByBroadcastingDateAsync(DateTime firstDate, DateTime lastDate, string owner = "");

        /// <summary>
        /// Gets a single booking or a list of bookings by transmission date.
        /// </summary>
        /// <param name="firstDate">The planned transmission date of the first booking.</param>
        /// <param name="lastDate">The planned transmission date of the last booking.</param>
        /// <param name="owner">The owner of the booking.</param>
        /// <returns>One or multiple bookings or <c>null</c> if no booking is available.</returns>
        [Obsolete("This method is deprecated.")]
        Booking[] GetBookingsByTransmissionDate(DateTime firstDate, DateTime lastDate, string owner = "");

        /// <summary>
        /// Task-based asynchronous pattern (TAP) version of <see cref="GetBookingsByTransmissionDate"/>
        /// </summary>
        [Obsolete("This method is deprecated.")]
        Task<Booking[]> GetBookingsByTransmissionDateAsync(DateTime firstDate, DateTime lastDate, string owner = "");

        /// <summary>
        /// Gets the current status of a booking by its public ID.
        /// </summary>
        /// <param name="publicBookingId">The booking's public ID.</param>
        /// <param name="owner">The owner of the booking.</param>
        /// <returns>The booking status or <c>null</c> if the booking is not available.</returns>
        [Obsolete("This method is deprecated. Use GetObjectStatusByPublicId() instead.")]
        BookingStatus GetBookingStatusByPublicBookingId(string publicBookingId, string owner = "");

        /// <summary>
        /// Task-based asynchronous pattern (TAP) version of <see cref="GetBookingStatusByPublicBookingId"/>
        /// </summary>
        /// <remarks>
        /// The associated async task provides a duplex output.
        /// </remarks>
        [Obsolete("This method is deprecated. Use GetObjectStatusByPublicIdAsync() instead.")]
        Task<BookingStatus> GetBookingStatusByPublicBookingIdAsync(string publicBookingId, string owner = "");

        /// <summary>
        /// Gets the current status of an object by its public ID.
        /// </summary>
        /// <param name="publicObjectId">The object's public ID.</param>
        /// <param name="objectType">The specified object's type.</param>
        /// <param name="owner">The owner of the booking or <c>null</c> if the object is not available.</param>
        /// <returns>The object status.</returns>
        ObjectStatus GetObjectStatusByPublicObjectId(string publicObjectId, ObjectType objectType, string owner = "");

        /// <summary>
        /// Task-based asynchronous pattern (TAP) version of <see cref="GetObjectStatusByPublicObjectId"/>
        /// </summary>
        /// <remarks>
        /// The associated async task provides a duplex output.
        /// </remarks>
        Task<ObjectStatus> GetObjectStatusByPublicObjectIdAsync(string publicObjectId, ObjectType objectType, string owner = "");

        /// <summary>
        /// Gets an order by public ID.
        /// </summary>
        /// <param name="publicId">The order's public ID.</param>
        /// <param name="includeBookings">An optional switch to return bookings or not.</param>
        /// <param name="owner">The owner of the order.</param>
        /// <returns>The order or <c>null</c> if not available.</returns>
        Order GetOrderByPublicId(string publicId, bool includeBookings, string owner = "");

        /// <summary>
        /// Task-based asynchronous pattern (TAP) version of <see cref="GetOrderByPublicId"/>
        /// </summary>
        Task<Order> GetOrderByPublicIdAsync(string publicId, bool includeBookings, string owner = "");

        /// <summary>
        /// Gets a single order or a list of orders by transmission date.
        /// </summary>
        /// <param name="firstDate">The order date of the first order.</param>
        /// <param name="lastDate">The order date of the last order.</param>
        /// <param name="owner">The owner of the orders.</param>
        /// <returns>One or multiple orders or <c>null</c> if no order is available.</returns>
        [Obsolete("This method is deprecated.")]
        Order[] GetOrdersByOrderDate(DateTime firstDate, DateTime lastDate, string owner = "");

        /// <summary>
        /// Task-based asynchronous pattern (TAP) version of <see cref="GetOrdersByOrderDate"/>
        /// </summary>
        [Obsolete("This method is deprecated.")]
        Task<Order[]> GetOrdersByOrderDateAsync(DateTime firstDate, DateTime lastDate, string owner = "");

        /// <summary>
        /// Gets a product by public ID.
        /// </summary>
        /// <param name="publicId">The product's public ID.</param>
        /// <param name="owner">The owner of the product.</param>
        Product GetProductByPublicId(string publicId, string owner = "");

        /// <summary>
        /// Task-based asynchronous pattern (TAP) version of <see cref="GetProductByPublicId"/>
        /// </summary>
        Task<Product> GetProductByPublicIdAsync(string publicId, string owner = "");

        /// <summary>
        /// Gets an advertiser by public ID.
        /// </summary>
        /// <param name="publicId">The advertiser's public ID.</param>
        /// <param name="owner">The owner of the advertiser.</param>
        Advertiser GetAdvertiserByPublicId(string publicId, string owner = "");

        /// <summary>
        /// Task-based asynchronous pattern (TAP) version of <see cref="GetAdvertiserByPublicId"/>
        /// </summary>
        Task<Advertiser> GetAdvertiserByPublicIdAsync(string publicId, string owner = "");

        /// <summary>
        /// Gets an agency by public ID.
        /// </summary>
        /// <param name="publicId">The agency's public ID.</param>
        /// <param name="owner">The owner of the agency.</param>
        Agency GetAgencyByPublicId(string publicId, string owner = "");

        /// <summary>
        /// Task-based asynchronous pattern (TAP) version of <see cref="GetAgencyByPublicId"/>
        /// </summary>
        Task<Agency> GetAgencyByPublicIdAsync(string publicId, string owner = "");

        /// <summary>
        /// Gets a media information by public ID.
        /// </summary>
        /// <param name="publicId">The media information's public ID.</param>
        /// <param name="owner">The owner of the media information.</param>
        MediaInfo GetMediaInfoByPublicId(string publicId, string owner = "");

        /// <summary>
        /// Task-based asynchronous pattern (TAP) version of <see cref="GetMediaInfoByPublicId"/>
        /// </summary>
        Task<MediaInfo> GetMediaInfoByPublicIdAsync(string publicId, string owner = "");

        /// <summary>
        /// Gets a scoringInformation information by public ID.
        /// </summary>
        /// <param name="publicId">The scoringInfo public ID.</param>
        /// <param name="objectType">The type of the scoringInfo object.</param>
        /// <param name="owner">The owner of the scoringInfo object.</param>
        ScoringInformation GetScoringInformationByPublicId(string publicId, ObjectType objectType, string owner = "");

        /// <summary>
        /// Task-based asynchronous pattern (TAP) version of <see cref="GetScoringInformationByPublicId"/>
        /// </summary>
        Task<ScoringInformation> GetScoringInformationByPublicIdAsync(string publicId, ObjectType objectType, string owner = "");

        /// <summary>
        /// Gets the number of unconfirmed events by date.
        /// </summary>
        /// <param name="from">From date.</param>
        /// <param name="to">To date.</param>
        int GetUnconfirmedEventsCount(DateTime from, DateTime to);

        /// <summary>
        /// Task-based asynchronous pattern (TAP) version of <see cref="GetUnconfirmedEventsCount"/>
        /// </summary>
        Task<int> GetUnconfirmedEventsCountAsync(DateTime from, DateTime to);

        /// <summary>
        /// Confirms a booking event.
        /// </summary>
        /// <param name="eventId">The event id, returned by send bookings.</param>
        void ConfirmEvent(Guid eventId);

        /// <summary>
        /// Task-based asynchronous pattern (TAP) version of <see cref="ConfirmEvent"/>
        /// </summary>
        Task ConfirmEventAsync(Guid eventId);

        /// <summary>
        /// An unspecific event for all LORVIRO messages.
        /// </summary>
        event EventHandler<MessageConfirmedEventArgs> MessageConfirmed;

        /// <summary>
        /// Handles an event.
        /// </summary>
        /// <param name="eventId">The event id.</param>
        void AcceptEvent(Guid eventId);

        /// <summary>
        /// Task-based asynchronous pattern (TAP) version of <see cref="AcceptEvent"/>
        /// </summary>
        Task AcceptEventAsync(Guid eventId);

        /// <summary>
        /// Repeats the last event, sent by either party (sender or receiver)
        /// </summary>
        void RepeatLastEvent();

        /// <summary>
        /// Task-based asynchronous pattern (TAP) version of <see cref="RepeatLastEvent"/>
        /// </summary>
        Task RepeatLastEventAsync();

        /// <summary>
        /// Fires when a condition result has been received.
        /// </summary>
        /// <remarks>
        /// The caller has to implement the event handler and set the AcceptChanges flag accordingly.
        /// </remarks>
        event EventHandler<ConditionResultEventArgs> ConditionResultReceived;

        /// <summary>
        /// Enables events.
        /// </summary>
        void EnableEvents();

        /// <summary>
        /// Task-based asynchronous pattern (TAP) version of <see cref="EnableEvents"/>
        /// </summary>
        Task EnableEventsAsync();

        /// <summary>
        /// Disables events.
        /// </summary>
        void DisableEvents();

        /// <summary>
        /// Task-based asynchronous pattern (TAP) version of <see cref="DisableEvents"/>
        /// </summary>
        Task DisableEventsAsync();

        /// <summary>
        /// Feeds unconfirmed events. 
        /// </summary>
        /// <param name="from">Events from date.</param>
        /// <param name="to">Events to date.</param>
        void FeedUnconfirmedEvents(DateTime from, DateTime to);

        /// <summary>
        /// Task-based asynchronous pattern (TAP) version of <see cref="FeedUnconfirmedEvents"/>
        /// </summary>
        Task FeedUnconfirmedEventsAsync(DateTime from, DateTime to);

        /// <summary>
        /// Fires when the unconfirmed events feeding process starts.
        /// </summary>
        event EventHandler<UnconfirmedEventsFeedingStartEventArgs> UnconfirmedEventsFeedingStart;

        /// <summary>
        /// Fires when the unconfirmed events feeding process ends.
        /// </summary>
        event EventHandler<UnconfirmedEventsFeedingEndEventArgs> UnconfirmedEventsFeedingEnd;

        /// <summary>
        /// Sends error report.
        /// </summary>
        /// <param name="objectType">The object's type.</param>
        /// <param name="publicId">The object's public Id.</param>
        /// <param name="message">The error message.</param>
        void ReportError(ObjectType objectType, string publicId, string message);

        /// <summary>
        /// Task-based asynchronous pattern (TAP) version of <see cref="ReportError"/>
        /// </summary>
        Task ReportErrorAsync(ObjectType objectType, string publicId, string message);

        /// <summary>
        /// Sends error report.
        /// </summary>
        /// <param name="message">The error message.</param>
        void ReportError(string message);

        /// <summary>
        /// Task-based asynchronous pattern (TAP) version of <see cref="ReportError"/>
        /// </summary>
        Task ReportErrorAsync(string message);

        #region Adapter Options

        /// <summary>
        /// [OBSOLETE] Split booking or order lists into separate BookingReceived or OrderReceived events.
        /// </summary>
        [Obsolete("This property is obsolete. Use CanHandleOrders instead.", true)]
        bool SplitBookingListToMultipleBookingReceivedEvents { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance can handle orders.
        /// </summary>
        bool CanHandleOrders { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether 
        /// an incoming media availability triggers an automatic media download.
        /// </summary>
        bool AutoMediaDownload { get; set; }

        /// <summary>
        /// Gets or sets the media download directory.
        /// </summary>
        /// <remarks>
        /// If no download directory is specified the default temp directory will be used.
        /// The downloaded files will be deleted when the adpater will be finalized which
        /// happens when the process ends.
        /// </remarks>
        string MediaDownloadDirectory { get; set; }

        /// <summary>
        /// Gets a value indicating whether events are enabled.
        /// </summary>
        bool EventsEnabled { get; }

        /// <summary>
        /// Gets or sets a value indicating whether events are acknowledged explicitly or implicitly.
        /// </summary>
        bool UseEventAcceptance { get; set; }

        #endregion

        #region Table Dump

        /// <summary>
        /// Gets a dump of all database tables.
        /// </summary>
        TableDump GetTableDump();

        /// <summary>
        /// Task-based asynchronous pattern (TAP) version of <see cref="GetTableDump"/>
        /// </summary>
        Task<TableDump> GetTableDumpAsync();

        /// <summary>
        /// Communication events.
        /// </summary>
        event EventHandler ServerConnectionInterrupted;

        /// <summary>
        /// Sends Keep Alive request.
        /// </summary>
        Task SendKeepAliveAsync();

        #endregion
    }

    /// <summary>
    /// Duplex contract. The server answers through IRASServiceCallback on the same session, which
    /// is how the start-upload and confirmation commands reach Uploader.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IRASServiceCallback))]
    public interface IRASService
    {
        /// <summary>
        /// Sends a LORVIRO command to the server and returns the server response.
        /// </summary>
        /// <param name="command">The LORVIRO command to send.</param>
        /// <returns>The server response.</returns>
        [OperationContract]
        LORVIROResult SendCommand(LORVIROCommand command);

        /// <summary>
        /// Sends a LORVIRO message to the server and returns the server response.
        /// </summary>
        /// <param name="message">The LORVIRO message to send.</param>
        /// <returns>The server response.</returns>
        [OperationContract]
        LORVIROResult SendMessage(LORVIROMessage message);

        /// <summary>
        /// Uploads a stream of data to the server.
        /// </summary>
        /// <param name="stream">A data stream.</param>
        /// <remarks>
        /// A data stream consists of a media guid, as part of a LORVIRO:StartUploadArgs instance, combined
        /// with an actual media.
        /// </remarks>
        [OperationContract]
        void UploadData(Stream stream);

        /// <summary>
        /// Creates a stream for a given media guid.
        /// </summary>
        /// <param name="guid">The media guid used for downloading.</param>
        /// <returns>The data stream of the specified media.</returns>
        [OperationContract]
        Stream DownloadData(Guid guid);
    }

    /// <summary>
    /// Implemented by the client. The server calls it to push commands and messages.
    /// </summary>
    [ServiceContract]
    public interface IRASServiceCallback
    {
        /// <summary>
        /// Sends a LORVIRO command to the client and returns the client response.
        /// </summary>
        /// <param name="command">The LORVIRO command to send.</param>
        /// <returns>The client response.</returns>
        [OperationContract]
        LORVIROResult ReceiveCommand(LORVIROCommand command);

        /// <summary>
        /// Sends a LORVIRO message to the client and returns the client response.
        /// </summary>
        /// <param name="message">The LORVIRO message to send.</param>
        /// <returns>The client response.</returns>
        [OperationContract]
        LORVIROResult ReceiveMessage(LORVIROMessage message);
    }

    /// <summary>
    /// Numbering is shifted by one against BookingStatusType because Unknown takes the value 1.
    /// </summary>
    [DataContract(Namespace = LORVIROConstants.LORVIRONamespace_1_0)]
    public enum ObjectStatusType
    {
        [EnumMember]
        Unspecified = 0,
        [EnumMember]
        Unknown = 1,
        [EnumMember]
        Rejected = 2,
        [EnumMember]
        Confirmed = 3,
        [EnumMember]
        Waitlist = 4,
        [EnumMember]
        Reserved = 5,
        [EnumMember]
        Deleted = 6,
        [EnumMember]
        Completed = 7,
    }

    [DataContract(Namespace = LORVIROConstants.LORVIRONamespace_1_0)]
    public enum ObjectType
    {
        [EnumMember]
        Unspecified = 0,
        [EnumMember]
        Booking = 1,
        [EnumMember]
        Order = 2,
        [EnumMember]
        MediaInfo = 3,
        [EnumMember]
        Product = 4,
        [EnumMember]
        Advertiser = 5,
        [EnumMember]
        Agency = 6
    }

    [DataContract(
        Namespace = LORVIROConstants.LORVIRONamespace_1_0
        )]
    public enum OrderType
    {
        [EnumMember] Unspecified = 0,
        [EnumMember] Offer = 86,    //0x56 =  86 = 'V'
        [EnumMember] Order = 65,    //0x41 =  65 = 'A'
        [EnumMember] AdditionalOffer = 90,    //0x5a =  90 = 'Z'
        /// <summary>
        /// Values above 255 cannot be single character codes, unlike the other members of this
        /// enum.
        /// </summary>
        [EnumMember] Request = 256,   //0x100 = 256
        [EnumMember] Reservation = 257    //0x101 = 257
    }

    [DataContract(Name = "LORVIROClientType", Namespace = LORVIROConstants.LORVIRONamespace_1_0)]
    public enum LORVIROClientType
    {
        [EnumMember] Unknown = 0,
        [EnumMember] ObbeVex = 1,
    }

    /// <summary>
    /// Values are grouped by their high byte: 0x01 session, 0x02 keep-alive, 0x03 upload, 0x04
    /// queries, 0x06 events, 0x07 table dump. Requests and responses sit next to each other.
    /// </summary>
    [DataContract(Name = "LORVIROCommandType", Namespace = LORVIROConstants.LORVIRONamespace_1_0)]
    public enum LORVIROCommandType
    {
        [EnumMember] Unknown = 0,        // 0x0000 = 0000
        [EnumMember] Login = 256,      // 0x0100 = 0256
        [EnumMember] Logout = 257,      // 0x0101 = 0257
        [EnumMember] PasswordChange = 258,      // 0x0102 = 0258
        [EnumMember] ConfigurationRequest = 259,      // 0x0103 = 0259
        [EnumMember] ConfigurationResponse = 260,      // 0x0104 = 0260

        [EnumMember] KeepAlive = 512,

        /// <summary>
        /// Upload handshake in order: client request, server start command, server confirmation.
        /// </summary>
        [EnumMember] UploadRequest = 768,
        [EnumMember] StartUpload = 769,
        [EnumMember] UploadConfirmation = 770,
        

        [EnumMember] BookingByPublicIdRequest = 1024,     // 0x0400 = 1024
        [EnumMember] BookingByPublicIdResponse = 1025,     // 0x0401 = 1025
        [EnumMember] BookingsByBroadcastingDateRequest = 1026,     // 0x0402 = 1026
        [EnumMember] BookingsByBroadcastingDateResponse = 1027,     // 0x0403 = 1027
        [EnumMember] BookingsByTransmissionDateRequest = 1028,     // 0x0404 = 1028
        [EnumMember] BookingsByTransmissionDateResponse = 1029,     // 0x0405 = 1029
        [EnumMember] OrderByPublicIdRequest = 1030,     // 0x0406 = 1030
        [EnumMember] OrderByPublicIdResponse = 1031,     // 0x0407 = 1031
        [EnumMember] OrdersByOrderDateRequest = 1032,     // 0x0408 = 1032
        [EnumMember] OrdersByOrderDateResponse = 1033,     // 0x0409 = 1033
        [EnumMember] ProductByPublicIdRequest = 1034,     // 0x040a = 1034
        [EnumMember] ProductByPublicIdResponse = 1035,     // 0x040b = 1035
        [EnumMember] AdvertiserByPublicIdRequest = 1036,     // 0x040c = 1036
        [EnumMember] AdvertiserByPublicIdResponse = 1037,     // 0x040d = 1037
        [EnumMember] AgencyByPublicIdRequest = 1038,     // 0x040e = 1038
        [EnumMember] AgencyByPublicIdResponse = 1039,     // 0x040f = 1039
        [EnumMember] MediaInfoByPublicIdRequest = 1040,     // 0x0410 = 1040
        [EnumMember] MediaInfoByPublicIdResponse = 1041,     // 0x0411 = 1041
        [EnumMember] BookingStatusByPublicBookingIdRequest = 1042,     // 0x0412 = 1042
        [EnumMember] BookingStatusByPublicBookingIdResponse = 1043,     // 0x0413 = 1043
        [EnumMember] UnconfirmedEventsCountByDateRequest = 1044,     // 0x0414 = 1044
        [EnumMember] UnconfirmedEventsCountByDateResponse = 1045,     // 0x0415 = 1045
        [EnumMember] ObjectStatusByPublicObjectIdRequest = 1046,     // 0x0416 = 1046
        [EnumMember] ObjectStatusByPublicObjectIdResponse = 1047,     // 0x0417 = 1047
        [EnumMember] ScoringInformationByPublicIdRequest = 1048,     // 0x0418 = 1048
        [EnumMember] ScoringInformationByPublicIdResponse = 1049,     // 0x0419 = 1049

        [EnumMember] EventConfirmation = 1536,     // 0x0600 = 1536
        [EnumMember] EventEnabling = 1537,     // 0x0601 = 1537
        [EnumMember] EventAcceptance = 1538,     // 0x0602 = 1538
        [EnumMember] EventRepetition = 1539,     // 0x0603 = 1539

        [EnumMember] TableDumpRequest = 1792,     // 0x0700 = 1792
        [EnumMember] TableDumpResponse = 1793,     // 0x0701 = 1793
    }

    public static class LORVIROConstants
    {
        /// <summary>
        /// Used as the DataContract namespace. Changing it breaks serialization compatibility with
        /// the server.
        /// </summary>
        public const string LORVIRONamespace_1_0            = "LORVIRO 1.0";    
        
        /// <summary>
        /// Length limits for string fields, counted in characters.
        /// </summary>
        public const int    ShortStringLength           = 20;
        public const int    StandardStringLength        = 80;
        public const int    LongStringLength            = 256;
        public const int    ExtraLongStringLength       = 512;
        public const int    HashStringLength            = 32;
    }
    public enum LORVIROEndpoint
    {
        Production,
        Test,
        ObbeVex
    }

    public enum LORVIROInstantiationMode
    {
        Singleton = 0,
        Multi = 1,
        /// <summary> An adapter of its own for each caller (one a LORVIRO account), as Multi gives. </summary>
        MTAInterface = 2,
    }

    [DataContract(
        Namespace = LORVIROConstants.LORVIRONamespace_1_0
        )]
    public enum LORVIROLogLevel
    {
        [EnumMember] Fatal = 0,
        [EnumMember] Error = 1,
        [EnumMember] Warning = 2,
        [EnumMember] Info = 3,
        [EnumMember] Debug = 4
    }

    [DataContract(
        Namespace = LORVIROConstants.LORVIRONamespace_1_0
        )]
    public enum LORVIROMessageType
    {
        /// <summary>
        /// Grouped by the high bits: 0x100 bookings, 0x200 orders, 0x300 protocols, 0x400 media,
        /// 0x500 object data, 0x1000 control messages.
        /// </summary>
        [EnumMember] Unknown = 0,

        [EnumMember] BookingTransmission = 256,
        [EnumMember] BookingDeletion = 257,
        [EnumMember] BookingConfirmation = 258,
        [EnumMember] BookingsTransmission = 259,
        [EnumMember] BookingsDeletion = 260,
        [EnumMember] BookingStatusTransmission = 384,

        [EnumMember] OrderTransmission = 512,
        [EnumMember] OrderDeletion = 513,
        [EnumMember] OrderConfirmation = 514,

        [EnumMember] BroadcastingProtocolRequest = 768,
        [EnumMember] BroadcastingProtocol = 769,
        [EnumMember] BroadcastingProtocolRequest2 = 770,
        [EnumMember] BroadcastingProtocol2 = 771,

        [EnumMember] MediaAvailable = 1024,
        [EnumMember] MediaConfirmation = 1025,
        [EnumMember] MediaExchangeRequest = 1026,
        [EnumMember] MediaExchangeConfirmation = 1027,

        [EnumMember] ObjectStatusTransmission = 1280,
        [EnumMember] ScoringInformationTransmission = 1281,

        [EnumMember] ErrorReport = 4096,
        [EnumMember] UnconfirmedEventsFeedingRequest = 4097,
        [EnumMember] UnconfirmedEventsFeedingStart = 4098,
        [EnumMember] UnconfirmedEventsFeedingEnd = 4099,
        [EnumMember] MessageConfirmation = 4100,

        [EnumMember] ConditionResult = 4101
    };
}
