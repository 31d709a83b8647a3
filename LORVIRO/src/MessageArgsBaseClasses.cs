using System;
using System.Collections.Generic;
using SYLARIA;

using System.Runtime.Serialization;
using System.ServiceModel;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel.Security;
using LORVIRO.Utilities;

namespace LORVIRO
{
    #region Message Base Classes

    #region Booking Information

    /// <summary>
    /// KnownType lets the DataContractSerializer resolve these derived types when they arrive
    /// through a member typed as this base class. A new subclass that travels that way needs an
    /// entry here too, or deserialization fails.
    /// </summary>
    [DataContract(Namespace = "LORVIRO 1.0")]
    [KnownType(typeof(LORVIROBookingTransmissionArgs))]
    [KnownType(typeof(LORVIROMediaExchangeRequestArgs))]
    [KnownType(typeof(LORVIROMediaExchangeConfirmationArgs))]
    public abstract class LORVIROMessageBookingArgs : LORVIROMessageArgs
    {
        protected LORVIROMessageBookingArgs(Booking booking)
        {
            Booking = booking;
        }

        [DataMember]
        public Booking Booking { get; protected set; }
    }

    [DataContract(Namespace = "LORVIRO 1.0")]
    [KnownType(typeof(LORVIROBookingStatusTransmissionArgs))]
    public abstract class LORVIROMessageBookingStatusArgs : LORVIROMessageArgs
    {
        protected LORVIROMessageBookingStatusArgs(BookingStatus status)
        {
            Status = status;
        }

        [DataMember]
        public BookingStatus Status { get; protected set; }
    }
    #endregion


    #region Media Information

    [DataContract(Namespace = "LORVIRO 1.0")]
    [KnownType(typeof(LORVIROObjectStatusTransmissionArgs))]
    public abstract class LORVIROMessageObjectStatusArgs : LORVIROMessageArgs
    {
        protected LORVIROMessageObjectStatusArgs(ObjectStatus status)
        {
            Status = status;
        }

        [DataMember]
        public ObjectStatus Status { get; protected set; }
    }

    [DataContract(Namespace = "LORVIRO 1.0")]
    [KnownType(typeof(LORVIROOrderTransmissionArgs))]
    public abstract class LORVIROMessageOrderArgs : LORVIROMessageArgs
    {
        protected LORVIROMessageOrderArgs(Order order)
        {
            Order = order;
        }

        [DataMember]
        public Order Order { get; protected set; }
    }

    /// <summary>
    /// One subclass can be listed under several bases. The two exchange types are also registered
    /// on LORVIROMessageBookingArgs, because that is their actual base.
    /// </summary>
    [DataContract(Namespace = "LORVIRO 1.0")]
    [KnownType(typeof(LORVIROMediaAvailableArgs))]
    [KnownType(typeof(LORVIROMediaConfirmationArgs))]
    [KnownType(typeof(LORVIROMediaExchangeRequestArgs))]
    [KnownType(typeof(LORVIROMediaExchangeConfirmationArgs))]
    public abstract class LORVIROMessageMediaInfoArgs : LORVIROMessageArgs
    {
        /// <summary>
        /// Constructs a media message and brings the info into legacy-compatible form before it is
        /// stored.
        /// </summary>
        protected LORVIROMessageMediaInfoArgs(MediaInfo info)
        {
            // This runs before the assignment because the converter takes the info by ref and may
            // replace it. The DataContractSerializer calls no constructor, so received messages
            // skip this step.
            MediaInfoCompatibilityConverter.EnsureLegacyCompatibility(ref info);
            Info = info;
        }

        [DataMember]
        public MediaInfo Info { get; protected set; }
    }
    #endregion


    #region Polling
    /// <summary>
    /// Base for messages that carry a time window. The constructor does not check that From is at
    /// or before To.
    /// </summary>
    [DataContract(Namespace = "LORVIRO 1.0")]
    [KnownType(typeof(LORVIROUnconfirmedEventsFeedingRequestArgs))]
    public abstract class LORVIRODateRangeArgs : LORVIROMessageArgs
    {
        protected LORVIRODateRangeArgs(DateTime from, DateTime to)
        {
            From = from;
            To = to;
        }

        [DataMember]
        public DateTime From { get; protected set; }

        [DataMember]
        public DateTime To { get; protected set; }
    }
    #endregion 
    #endregion


    #region Message Classes

    #region Booking Information

    /// <summary>
    /// Used to transmit a theoretically complete booking and update MediaInfos
    /// </summary>
    [DataContract(Namespace = "LORVIRO 1.0")]
    public class LORVIROBookingTransmissionArgs : LORVIROMessageBookingArgs
    {
        public LORVIROBookingTransmissionArgs(Booking booking)
            : base(booking)
        {
        }
    }

    /// <summary>
    /// Used to tramsmit shortened archived events
    /// </summary>
    [DataContract(Namespace = "LORVIRO 1.0")]
    public class LORVIROBookingsTransmissionArgs : LORVIROMessageArgs
    {
        /// <summary>
        /// The DataContractSerializer skips field initializers, so this list is null after
        /// deserialization until the Bookings setter runs. AddBooking guards against that.
        /// </summary>
        protected List<Booking> _bookings = new List<Booking>();

        /// <summary>
        /// A null array gives an empty list, because the property setter handles null.
        /// </summary>
        public LORVIROBookingsTransmissionArgs(Booking[] bookings)
        {
            Bookings = bookings;
        }

        [DataMember]
        public Booking[] Bookings
        {
            // Returns a copy, so changing the array never changes the message. If the list is
            // still null because the member was missing on the wire, this returns an empty array.
            get { return _bookings == null ? new Booking[0] : _bookings.ToArray(); }
            set
            {
                // The list is replaced rather than cleared, so an array taken earlier from the
                // getter stays as it was.
                _bookings = new List<Booking>();
                if (value != null)
                    _bookings.AddRange(value);
            }
        }

        /// <summary>
        /// Appends one booking and creates the list if deserialization left it null. Duplicates are
        /// kept.
        /// </summary>
        public void AddBooking(Booking booking)
        {
            if (_bookings == null)
            {
                _bookings = new List<Booking>();
            }
            _bookings.Add(booking);
        }
    }

    /// <summary>
    /// Used to request deletion of a booking
    /// </summary>
    [DataContract(Namespace = "LORVIRO 1.0")]
    public class LORVIROBookingDeletionArgs : LORVIROMessagePublicIdArgs
    {
        public LORVIROBookingDeletionArgs(string publicId)
            : base(publicId)
        {
        }
    }

    /// <summary>
    /// Used to request deletion of a booking
    /// </summary>
    [DataContract(Namespace = "LORVIRO 1.0")]
    public class LORVIROBookingsDeletionArgs : LORVIROMessageArgs
    {
        /// <summary>
        /// Same pattern as the bookings list: the field initializer is skipped on deserialization,
        /// so the setter or AddBooking must create the list.
        /// </summary>
        protected List<string> _publicIds = new List<string>();

        public LORVIROBookingsDeletionArgs(string[] publicIds)
        {
            PublicIds = publicIds;
        }

        [DataMember]
        public string[] PublicIds
        {
            // Returns a copy of the ids. A null or empty input gives an empty array.
            get { return _publicIds.ToArray(); }
            set
            {
                _publicIds = new List<string>();
                if (value != null)
                    _publicIds.AddRange(value);
            }
        }

        /// <summary>
        /// Appends a single public id. Despite the name, it takes an id, not a booking.
        /// </summary>
        public void AddBooking(string publicId)
        {
            if (_publicIds == null)
            {
                _publicIds = new List<string>();
            }
            _publicIds.Add(publicId);
        }
    }

    /// <summary>
    /// Used to confirm the reception of the booking
    /// </summary>
    [DataContract(Namespace = "LORVIRO 1.0")]
    public class LORVIROBookingConfirmationArgs : LORVIROMessagePublicIdArgs
    {
        public LORVIROBookingConfirmationArgs(string publicId)
            : base(publicId)
        {
        }
    }

    /// <summary>
    /// Used to transmit the state of a booking or N/A to delete
    /// </summary>
    [DataContract(Namespace = "LORVIRO 1.0")]
    public class LORVIROBookingStatusTransmissionArgs : LORVIROMessageBookingStatusArgs
    {
        public LORVIROBookingStatusTransmissionArgs(BookingStatus status)
            : base(status)
        {
        }
    }
    #endregion


    #region Media Information

    /// <summary>
    /// Used to transmit the state of a media object or N/A to delete
    /// </summary>
    [DataContract(Namespace = "LORVIRO 1.0")]
    public class LORVIROObjectStatusTransmissionArgs : LORVIROMessageObjectStatusArgs
    {
        public LORVIROObjectStatusTransmissionArgs(ObjectStatus status)
            : base(status)
        {
        }
    }

    /// <summary>
    /// Used to transmit an order
    /// </summary>
    [DataContract(Namespace = "LORVIRO 1.0")]
    public class LORVIROOrderTransmissionArgs : LORVIROMessageOrderArgs
    {
        public LORVIROOrderTransmissionArgs(Order order)
            : base(order)
        {
        }
    }

    /// <summary>
    /// Used to request deletion of a media object
    /// </summary>
    [DataContract(Namespace = "LORVIRO 1.0")]
    public class LORVIROOrderDeletionArgs : LORVIROMessagePublicIdArgs
    {
        public LORVIROOrderDeletionArgs(string publicId)
            : base(publicId)
        {
        }
    }

    /// <summary>
    /// Used to confirm the reception of the media info
    /// </summary>
    [DataContract(Namespace = "LORVIRO 1.0")]
    public class LORVIROOrderConfirmationArgs : LORVIROMessagePublicIdArgs
    {
        public LORVIROOrderConfirmationArgs(string publicId)
            : base(publicId)
        {
        }
    }
    #endregion

    #region Broadcast Protocol

    /// <summary>
    /// Used to request the broadcast protocol by the corresponding booking
    /// </summary>
    [DataContract(Namespace = "LORVIRO 1.0")]
    public class LORVIROBroadcastingProtocolRequestArgs : LORVIROMessagePublicIdArgs
    {
        public LORVIROBroadcastingProtocolRequestArgs(string publicId)
            : base(publicId)
        {
        }
    }

    /// <summary>
    /// Used to transmit the broadcast advertisment protocol
    /// </summary>
    [DataContract(Namespace = "LORVIRO 1.0")]
    public class LORVIROBroadcastingProtocolArgs : LORVIROMessageArgs
    {
        public LORVIROBroadcastingProtocolArgs(BroadcastingProtocol protocol)
        {
            Protocol = protocol;
        }

        [DataMember]
        public BroadcastingProtocol Protocol { get; protected set; }
    }

    /// <summary>
    /// Used to request broadcasting protocol for one or more booking(s)
    /// </summary>
    [DataContract(Namespace = "LORVIRO 1.0")]
    public class LORVIROBroadcastingProtocolRequest2Args : LORVIROMessageArgs
    {
        protected List<Booking> _bookings = new List<Booking>();

        /// <summary>
        /// With the parameterless constructor, Bookings starts empty and is filled through
        /// AddBooking.
        /// </summary>
        public LORVIROBroadcastingProtocolRequest2Args()
        {
        }

        public LORVIROBroadcastingProtocolRequest2Args(Booking[] bookings)
        {
            Bookings = bookings;
        }

        [DataMember]
        public string PublicId { get; protected set; }

        [DataMember]
        public Booking[] Bookings
        {
            get { return _bookings == null ? new Booking[0] : _bookings.ToArray(); }
            set
            {
                // Null input gives an empty list, so the getter never returns null after the
                // setter has run.
                _bookings = new List<Booking>();
                if (value != null)
                    _bookings.AddRange(value);
            }
        }

        /// <summary>
        /// Recreates the list if deserialization left it null, then appends. Duplicates are not
        /// filtered.
        /// </summary>
        public void AddBooking(Booking booking)
        {
            if (_bookings == null)
            {
                _bookings = new List<Booking>();
            }
            _bookings.Add(booking);
        }
    }

    /// <summary>
    /// Used to transmit the broadcast advertisment protocol for multiple bookings
    /// </summary>
    [DataContract(Namespace = "LORVIRO 1.0")]
    internal class LORVIROBroadcastingProtocol2Args : LORVIROMessageArgs
    {
        public LORVIROBroadcastingProtocol2Args(BroadcastingProtocol2 protocol)
        {
            Protocol = protocol;
        }

        [DataMember]
        public BroadcastingProtocol2 Protocol { get; protected set; }
    }
    #endregion
    
    #region Exchange of Media

    /// <summary>
    /// Used to notify another station about media available for exchange
    /// </summary>
    [DataContract(Namespace = "LORVIRO 1.0")]
    public class LORVIROMediaAvailableArgs : LORVIROMessageMediaInfoArgs
    {
        public LORVIROMediaAvailableArgs(MediaInfo info)
            : base(info)
        {
        }
    }

    /// <summary>
    /// Used to confirm the available notification of a media object
    /// </summary>
    [DataContract(Namespace = "LORVIRO 1.0")]
    public class LORVIROMediaConfirmationArgs : LORVIROMessageMediaInfoArgs
    {
        public LORVIROMediaConfirmationArgs(MediaInfo info)
            : base(info)
        {
        }
    }
    #endregion


    #region Exchange of Booking

    /// <summary>
    /// Used to notify another station about booking available for exchange
    /// </summary>
    [DataContract(Namespace = "LORVIRO 1.0")]
    public class LORVIROMediaExchangeRequestArgs : LORVIROMessageBookingArgs
    {
        public LORVIROMediaExchangeRequestArgs(Booking booking)
            : base(booking)
        {
        }
    }

    /// <summary>
    /// Used to confirm the reception of the booking
    /// </summary>
    [DataContract(Namespace = "LORVIRO 1.0")]
    public class LORVIROMediaExchangeConfirmationArgs : LORVIROMessageBookingArgs
    {
        public LORVIROMediaExchangeConfirmationArgs(Booking booking)
            : base(booking)
        {
        }
    }
    #endregion


    #region Error Messages

    [DataContract(Namespace = "LORVIRO 1.0")]
    public class LORVIROScoringInformationArgs : LORVIROMessageArgs
    {
        public LORVIROScoringInformationArgs(ScoringInformation scoringInfo)
        {
            ScoringInformation = scoringInfo;
        }

        [DataMember]
        public ScoringInformation ScoringInformation { get; set; }
    }

    [DataContract(Namespace = "LORVIRO 1.0")]
    public class LORVIROErrorReportArgs : LORVIROMessageArgs
    {
        public LORVIROErrorReportArgs(ErrorReport report)
        {
            Report = report;
        }

        [DataMember]
        public ErrorReport Report { get; set; }
    }

    [DataContract(Namespace = "LORVIRO 1.0")]
    public class LORVIROConditionResultArgs : LORVIROMessageArgs
    {
        public LORVIROConditionResultArgs(ConditionResult result)
        {
            Result = result;
        }

        [DataMember]
        public ConditionResult Result { get; set; }
    }
    #endregion 


    #region Polling

    [DataContract(Namespace = "LORVIRO 1.0")]
    public class LORVIROUnconfirmedEventsFeedingRequestArgs : LORVIRODateRangeArgs
    {
        public LORVIROUnconfirmedEventsFeedingRequestArgs(DateTime from, DateTime to)
            : base(from, to)
        { }
    }

    [DataContract(Namespace = "LORVIRO 1.0")]
    public class LORVIROUnconfirmedEventsFeedingStartArgs : LORVIROMessageArgs
    {
        public LORVIROUnconfirmedEventsFeedingStartArgs() : base() { }
    }

    [DataContract(Namespace = "LORVIRO 1.0")]
    public class LORVIROUnconfirmedEventsFeedingEndArgs : LORVIROMessageArgs
    {
        public LORVIROUnconfirmedEventsFeedingEndArgs()
            : base()
        { }
    }

    /// <summary>
    /// [!] This does NOT confirm ALL unconfirmed events prior to the given time. It contains the id(s) of the message(s) acknowlaged and signals
    /// the logics such that it sets up, send and receive logics that the assumed message is confirmed and doesn't need a resend.
    /// </summary>
    [DataContract(Namespace = "LORVIRO 1.0")]
    public class LORVIROMessageConfirmationArgs : LORVIROMessageArgs
    {
        /// <summary>
        /// Acknowledges exactly one message by id. ConfirmedAt records when that acknowledgement
        /// happened.
        /// </summary>
        public LORVIROMessageConfirmationArgs(
            Guid messageId, DateTime confirmedAt)
            : base()
        {
            MessageId = messageId;
            ConfirmedAt = confirmedAt;
        }

        [DataMember]
        public Guid MessageId { get; set; }

        [DataMember]
        public DateTime ConfirmedAt { get; set; }
    }
    #endregion 
    #endregion
}
