/*
 * Models the envelope exchanged between parties: a LORVIROMessage carries sender, recipient, a
 * LORVIROMessageType, a payload derived from LORVIROMessageArgs and a Guid. The static Create
 * methods pair each message type with its args class, so callers pick a method instead of matching
 * type and payload by hand. Args is declared with the abstract base type, so
 * DataContractSerializer can only read payloads whose concrete classes are reachable through the
 * KnownType lists on the args bases. The args bases also share a debug ToString.
 */
using System;
using System.Runtime.Serialization;

namespace LORVIRO
{
    /// <summary>
    /// Every concrete args class sent in Args has to be reachable from this list, either directly
    /// or through the KnownType lists of a listed type, which the serializer also follows.
    /// Otherwise, reading a message with that payload fails.
    /// </summary>
    [DataContract(Namespace = "LORVIRO 1.0")]
    [KnownType(typeof(LORVIROMessagePublicIdArgs))]
    [KnownType(typeof(LORVIROMessageBookingArgs))]
    [KnownType(typeof(LORVIROMessageOrderArgs))]
    [KnownType(typeof(LORVIROMessageConfirmationArgs))]
    [KnownType(typeof(LORVIROMessageObjectStatusArgs))]
    [KnownType(typeof(LORVIROBroadcastingProtocolArgs))]
    [KnownType(typeof(LORVIROBroadcastingProtocolRequest2Args))]
    [KnownType(typeof(LORVIROBroadcastingProtocol2Args))]
    [KnownType(typeof(LORVIROScoringInformationArgs))]
    [KnownType(typeof(LORVIROMessageMediaInfoArgs))]
    [KnownType(typeof(LORVIROMessageBookingStatusArgs))]
    [KnownType(typeof(LORVIROErrorReportArgs))]
    [KnownType(typeof(LORVIROConditionResultArgs))]
    [KnownType(typeof(LORVIROBookingsTransmissionArgs))]
    [KnownType(typeof(LORVIROBookingsDeletionArgs))]
    [KnownType(typeof(LORVIRODateRangeArgs))]
    [KnownType(typeof(LORVIROUnconfirmedEventsFeedingStartArgs))]
    [KnownType(typeof(LORVIROUnconfirmedEventsFeedingEndArgs))]
    public abstract class LORVIROMessageArgs
    {
        /// <summary>
        /// Overriding here gives every args subclass the SYLARIA.Debug.ObjectToStringDump text
        /// unless the subclass overrides ToString itself.
        /// </summary>
        public override string ToString()
        {
            return SYLARIA.Debug.ObjectToStringDump(this);
        }
    }

    /// <summary>
    /// Known types listed on this base extend the set reachable from LORVIROMessageArgs, since this
    /// base is itself listed there.
    /// </summary>
    [DataContract(Namespace = "LORVIRO 1.0")]
    [KnownType(typeof(LORVIROBookingDeletionArgs))]
    [KnownType(typeof(LORVIROBookingConfirmationArgs))]
    [KnownType(typeof(LORVIROOrderDeletionArgs))]
    [KnownType(typeof(LORVIROOrderConfirmationArgs))]
    [KnownType(typeof(LORVIROBroadcastingProtocolRequestArgs))]
    public abstract class LORVIROMessagePublicIdArgs : LORVIROMessageArgs
    {
        /// <summary>
        /// Because this constructor is protected, only derived args classes can create an instance,
        /// each supplying one public id.
        /// </summary>
        protected LORVIROMessagePublicIdArgs(string publicId)
        {
            PublicId = publicId;
        }

        [DataMember]
        public string PublicId { get; protected set; }
    }

    [DataContract(Namespace = "LORVIRO 1.0")]
    [KnownType(typeof(LORVIROBookingsDeletionArgs))]
    public abstract class RASMEssagePublicIdsArgs : LORVIROMessageArgs
    {
        /// <summary>
        /// Counterpart of LORVIROMessagePublicIdArgs for payloads carrying several ids. The array
        /// is stored as it is passed.
        /// </summary>
        protected RASMEssagePublicIdsArgs(string[] publicIds)
        {
            PublicIds = publicIds;
        }

        [DataMember]
        public string[] PublicIds { get; protected set; }
    }

    [DataContract(Namespace = "LORVIRO 1.0")]
    public class LORVIROMessage
    {
        /// <summary>
        /// Uses the given id as it is, null included. The other constructors always generate a new
        /// one.
        /// </summary>
        public LORVIROMessage(string sender, string recipient, LORVIROMessageType type, LORVIROMessageArgs args, Guid? guid)
        {
            Sender = sender;
            Recipient = recipient;
            Type = type;
            Args = args;
            GUId = guid;
        }

        /// <summary>
        /// Each call draws a fresh Guid, so two messages built from the same args still have
        /// different ids.
        /// </summary>
        public LORVIROMessage(string sender, string recipient, LORVIROMessageType type, LORVIROMessageArgs args)
        {
            Sender = sender;
            Recipient = recipient;
            Type = type;
            Args = args;
            GUId = Guid.NewGuid();
        }

        public LORVIROMessage(string recipient, LORVIROMessageType type, LORVIROMessageArgs args)
            : this(null, recipient, type, args) { }

        /// <summary>
        /// Leaves Sender and Recipient null. CreateErrorReportMessage and
        /// CreateUnconfirmedEventsFeedingRequestMessage build their messages this way.
        /// </summary>
        public LORVIROMessage(LORVIROMessageType type, LORVIROMessageArgs args)
            : this(null, null, type, args) { }

        [DataMember]
        public string Sender { get; protected set; }

        [DataMember]
        public string Recipient { get; protected set; }

        [DataMember]
        public LORVIROMessageType Type { get; protected set; }

        [DataMember]
        public LORVIROMessageArgs Args { get; protected set; }

        /// <summary>
        /// Serialized as a nullable value, and messages built with the explicit-id constructor can
        /// carry null here.
        /// </summary>
        [DataMember]
        public Guid? GUId { get; protected set; }

        public override string ToString()
        {
            return SYLARIA.Debug.ObjectToStringDump(this);
        }

        /// <summary>
        /// Each factory takes recipient before sender, while the constructor takes sender first, so
        /// the arguments are swapped here and callers must pass them in factory order. Example:
        /// CreateBookingTransmissionMessage("B", "A", booking) gives Sender A and Recipient B.
        /// </summary>
        public static LORVIROMessage CreateBookingTransmissionMessage(string recipient, string sender, Booking booking)
        {
            return new LORVIROMessage(sender, recipient, LORVIROMessageType.BookingTransmission, new LORVIROBookingTransmissionArgs(booking));
        }

        /// <summary>
        /// Sends the whole array in one BookingsTransmission message, unlike the single-booking
        /// variant above.
        /// </summary>
        public static LORVIROMessage CreateBookingsTransmissionMessage(string recipient, string sender, Booking[] bookings)
        {
            return new LORVIROMessage(sender, recipient, LORVIROMessageType.BookingsTransmission, new LORVIROBookingsTransmissionArgs(bookings));
        }

        public static LORVIROMessage CreateBookingDeletionMessage(string recipient, string sender, string publicId)
        {
            return new LORVIROMessage(sender, recipient, LORVIROMessageType.BookingDeletion, new LORVIROBookingDeletionArgs(publicId));
        }

        public static LORVIROMessage CreateBookingsDeletionMessage(string recipient, string sender, string[] publicIds)
        {
            return new LORVIROMessage(sender, recipient, LORVIROMessageType.BookingsDeletion, new LORVIROBookingsDeletionArgs(publicIds));
        }

        public static LORVIROMessage CreateBookingConfirmationMessage(string recipient, string sender, string publicId)
        {
            return new LORVIROMessage(sender, recipient, LORVIROMessageType.BookingConfirmation, new LORVIROBookingConfirmationArgs(publicId));
        }

        public static LORVIROMessage CreateObjectStatusTransmissionMessage(string recipient, string sender, ObjectStatus status)
        {
            return new LORVIROMessage(sender, recipient, LORVIROMessageType.ObjectStatusTransmission, new LORVIROObjectStatusTransmissionArgs(status));
        }

        public static LORVIROMessage CreateBookingStatusTransmissionMessage(string recipient, string sender, BookingStatus status)
        {
            return new LORVIROMessage(sender, recipient, LORVIROMessageType.BookingStatusTransmission, new LORVIROBookingStatusTransmissionArgs(status));
        }

		public static LORVIROMessage CreateOrderTransmissionMessage(string recipient, string sender, Order order)
		{
			return new LORVIROMessage(sender, recipient, LORVIROMessageType.OrderTransmission, new LORVIROOrderTransmissionArgs(order));
		}

		public static LORVIROMessage CreateOrderDeletionMessage(string recipient, string sender, string publicId)
        {
            return new LORVIROMessage(sender, recipient, LORVIROMessageType.OrderDeletion, new LORVIROOrderDeletionArgs(publicId));
        }

		public static LORVIROMessage CreateOrderConfirmationMessage(string recipient, string sender, string publicId)
		{
			return new LORVIROMessage(sender, recipient, LORVIROMessageType.OrderConfirmation, new LORVIROOrderConfirmationArgs(publicId));
        }

        /// <summary>
        /// Builds the BroadcastingProtocolRequest2 type with
        /// LORVIROBroadcastingProtocolRequest2Args. None of these factories produces the
        /// BroadcastingProtocolRequest type.
        /// </summary>
        public static LORVIROMessage CreateBroadcastingProtocolRequestMessage(string recipient, string sender, Booking[] bookings)
        {
            return new LORVIROMessage(sender, recipient, LORVIROMessageType.BroadcastingProtocolRequest2, new LORVIROBroadcastingProtocolRequest2Args(bookings));
        }

        /// <summary>
        /// Internal because BroadcastingProtocol2 is declared without an access modifier and so is
        /// internal. A public method exposing it would not compile.
        /// </summary>
        internal static LORVIROMessage CreateBroadcastingProtocolMessage(string recipient, string sender, BroadcastingProtocol2 protocol)
        {
            return new LORVIROMessage(sender, recipient, LORVIROMessageType.BroadcastingProtocol2, new LORVIROBroadcastingProtocol2Args(protocol));
        }

        public static LORVIROMessage CreateMediaAvailableMessage(string recipient, string sender, MediaInfo info)
        {
            return new LORVIROMessage(sender, recipient, LORVIROMessageType.MediaAvailable, new LORVIROMediaAvailableArgs(info));
        }

        public static LORVIROMessage CreateMediaConfirmationMessage(string recipient, string sender, MediaInfo info)
        {
            return new LORVIROMessage(sender, recipient, LORVIROMessageType.MediaConfirmation, new LORVIROMediaConfirmationArgs(info));
        }

        public static LORVIROMessage CreateMediaExchangeRequestMessage(string recipient, string sender, Booking booking)
        {
            return new LORVIROMessage(sender, recipient, LORVIROMessageType.MediaExchangeRequest, new LORVIROMediaExchangeRequestArgs(booking));
        }

        public static LORVIROMessage CreateMediaExchangeConfirmationMessage(string recipient, string sender, Booking booking)
        {
            return new LORVIROMessage(sender, recipient, LORVIROMessageType.MediaExchangeConfirmation, new LORVIROMediaExchangeConfirmationArgs(booking));
        }

        public static LORVIROMessage CreateScoringInformationMessage(string recipient, string sender, ScoringInformation scoringInfo)
        {
            return new LORVIROMessage(sender, recipient, LORVIROMessageType.ScoringInformationTransmission, new LORVIROScoringInformationArgs(scoringInfo));
        }

        public static LORVIROMessage CreateConditionResultMessage(string recipient, string sender, ConditionResult error)
        {
            return new LORVIROMessage(sender, recipient, LORVIROMessageType.ConditionResult, new LORVIROConditionResultArgs(error));
        }

        /// <summary>
        /// Like CreateUnconfirmedEventsFeedingRequestMessage below, it takes no sender or
        /// recipient, so both stay null.
        /// </summary>
        public static LORVIROMessage CreateErrorReportMessage(ErrorReport report)
        {
            return new LORVIROMessage(LORVIROMessageType.ErrorReport, new LORVIROErrorReportArgs(report));
        }

        public static LORVIROMessage CreateUnconfirmedEventsFeedingRequestMessage(DateTime from, DateTime to)
        {
            return new LORVIROMessage(LORVIROMessageType.UnconfirmedEventsFeedingRequest, new LORVIROUnconfirmedEventsFeedingRequestArgs(from, to));
        }
    }
}
