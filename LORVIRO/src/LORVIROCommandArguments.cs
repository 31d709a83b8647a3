/*
 * Defines the data-contract message types of a command protocol. A LORVIROCommand pairs a
 * LORVIROCommandType value with an args object, and its static factories build each valid pairing;
 * request factories also give each request a fresh GUID. The args classes are grouped by payload
 * shape under abstract bases: a single entity, an array of entities, a lookup by public id or date
 * range, or a count. Each base registers its subclasses as known types so DataContractSerializer
 * can resolve the polymorphic Args member. Every data member has a protected setter, filled either
 * by a constructor or by the serializer. BroadcastingProtocol separately holds a public id and a
 * mutable list of bookings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;

using SYLARIA;
using LORVIRO.Utilities;

namespace LORVIRO
{
    /// <summary>
    /// With IsReference = true the serializer writes each BroadcastingProtocol instance once and
    /// refers back to it by id wherever it appears again. An object graph that reaches the same
    /// protocol twice therefore deserializes to one shared instance, not two copies.
    /// </summary>
    [DataContractAttribute(Namespace = "LORVIRO 1.0", IsReference = true)]
    public class BroadcastingProtocol
    {
        /// <summary>
        /// Chains to the single-argument constructor for PublicId, then goes through the Bookings
        /// setter. The setter copies the array's elements into a new list, so later changes to the
        /// passed array do not reach this object. A null array gives an empty list.
        /// </summary>
        public BroadcastingProtocol(string publicId, Booking[] bookings)
            : this(publicId)
        {
            Bookings = bookings;
        }

        /// <summary>
        /// The initializer runs only on normal construction. DataContractSerializer creates
        /// instances without running constructors or field initializers, so after deserialization
        /// this field is null until the Bookings setter runs. If the payload has no Bookings
        /// member, it stays null; the null checks in AddBooking and the getter cover that case.
        /// </summary>
        protected List<Booking> _bookings = new List<Booking>();


        public BroadcastingProtocol(string publicId)
        {
            PublicId = publicId;
        }

        /// <summary>
        /// Appends without checking for null or duplicates. Adding the same booking twice makes the
        /// Bookings getter return an array of length 2 that holds the same reference twice.
        /// </summary>
        public void AddBooking(Booking booking)
        {
            if (_bookings == null)
                _bookings = new List<Booking>();

            _bookings.Add(booking);
        }

        /// <summary>
        /// No validation is done, so PublicId may be null or empty.
        /// </summary>
        [DataMember]
        public string PublicId { get; protected set; }

        [DataMember]
        public Booking[] Bookings
        {
            get
            {
                // Builds a new array on every call, so changing the returned array does not change
                // the stored bookings; use AddBooking or the setter for that. A null list yields
                // an empty array, so callers never get null here.
                return _bookings == null ? new Booking[0] : _bookings.ToArray();
            }

            set
            {
                // Replaces the list instead of adding to it. For example, after AddBooking(a) and
                // then Bookings = new[] { b }, the getter returns only [b]. On deserialization the
                // serializer fills the bookings by calling this setter.
                _bookings = new List<Booking>();

                if (value != null)
                    _bookings.AddRange(value);
            }
        }
    }

    /// <summary>
    /// The namespace "LORVIRO 1.0" is part of the wire contract on every type here. Changing it on one
    /// side breaks deserialization against peers that keep the old one.
    /// </summary>
    [DataContractAttribute(Namespace = "LORVIRO 1.0")]
    public class LORVIROCommand
    {
        /// <summary>
        /// The constructor does not check that args is the class that matches type. The static
        /// factories below are the code that keeps each pairing consistent.
        /// </summary>
        public LORVIROCommand(LORVIROCommandType type, LORVIROCommandArgs args)
        {
            Type = type;
            Args = args;
        }

        public override string ToString()
        {
            return Debug.ObjectToStringDump(this);
        }

        #region properties
        /// <summary>
        /// Type travels beside Args, so a receiver can pick a branch from Type without inspecting
        /// the runtime class of Args.
        /// </summary>
        [DataMember]
        public LORVIROCommandType Type { get; protected set; }

        /// <summary>
        /// Declared as the abstract base. The serializer writes the concrete subclass together with
        /// its contract name and can only read it back if that subclass is reachable through the
        /// known-type lists on LORVIROCommandArgs or its intermediate bases. A subclass that is not
        /// reachable makes serialization fail.
        /// </summary>
        [DataMember]
        public LORVIROCommandArgs Args { get; protected set; }
        #endregion

        #region static methods
        /// <summary>
        /// Each factory below pairs exactly one LORVIROCommandType with its args class. Adding a
        /// command means adding both an enum value and a factory that uses them together.
        /// </summary>
        static public LORVIROCommand CreateLoginCommand(Login login)
        {
            return new LORVIROCommand(LORVIROCommandType.Login, new LORVIROLoginArgs(login));
        }

        static public LORVIROCommand CreateLogoutCommand()
        {
            return new LORVIROCommand(LORVIROCommandType.Logout, new LORVIROLogoutArgs());
        }

        /// <summary>
        /// The char arrays are stored by reference, not copied. Clearing them after this call and
        /// before serialization would also clear what the command sends.
        /// </summary>
        static public LORVIROCommand CreatePasswordChangeCommand(Char[] oldPassword, Char[] newPassword)
        {
            return new LORVIROCommand(LORVIROCommandType.PasswordChange, new LORVIROPasswordChangeArgs(oldPassword, newPassword));
        }

        static public LORVIROCommand CreateKeepAliveCommand()
        {
            return new LORVIROCommand(LORVIROCommandType.KeepAlive, new LORVIROKeepAliveArgs());
        }

        /// <summary>
        /// The MediaInfo goes through the LORVIROCommandMediaInfoArgs constructor, so the
        /// legacy-compatibility conversion runs on it before it is stored. The file name is stored
        /// exactly as passed.
        /// </summary>
        static public LORVIROCommand CreateUploadRequestCommand(MediaInfo info, string originalFileName)
        {
            return new LORVIROCommand(LORVIROCommandType.UploadRequest, new LORVIROUploadRequestArgs(info, originalFileName));
        }

        /// <summary>
        /// The caller supplies the GUID here; nothing is generated. The args carry no Owner because
        /// LORVIROStartUploadArgs is not a LORVIROGetterArgs.
        /// </summary>
        static public LORVIROCommand CreateStartUploadCommand(Guid guid)
        {
            return new LORVIROCommand(LORVIROCommandType.StartUpload, new LORVIROStartUploadArgs(guid));
        }

        static public LORVIROCommand CreateUploadConfirmationCommand(bool successful, MediaInfo info)
        {
            return new LORVIROCommand(LORVIROCommandType.UploadConfirmation, new LORVIROUploadConfirmationArgs(successful, info));
        }

        /// <summary>
        /// Gets a fresh GUID like the other requests but always sends an empty owner, because this
        /// factory takes no owner parameter.
        /// </summary>
        static public LORVIROCommand CreateConfigurationRequestCommand()
        {
            return new LORVIROCommand(LORVIROCommandType.ConfigurationRequest, new LORVIROConfigurationRequestArgs(Guid.NewGuid(), ""));
        }

        /// <summary>
        /// Query request factories call Guid.NewGuid on every call, so two requests built with the
        /// same arguments still carry different GUId values.
        /// </summary>
        static public LORVIROCommand CreateBookingByPublicIdRequestCommand(string publicId, string owner)
        {
            return new LORVIROCommand(LORVIROCommandType.BookingByPublicIdRequest, new LORVIROBookingByPublicIdRequestArgs(publicId, Guid.NewGuid(), owner));
        }

        /// <summary>
        /// Response factories take the guid from the caller instead of generating one, so the
        /// caller chooses which id the response carries, for example the GUId read from the request
        /// it answers.
        /// </summary>
        static public LORVIROCommand CreateBookingByPublicIdResponseCommand(Booking booking, Guid guid)
        {
            return new LORVIROCommand(LORVIROCommandType.BookingByPublicIdResponse, new LORVIROBookingByPublicIdResponseArgs(booking, guid));
        }

        /// <summary>
        /// The dates are forwarded unchanged. Nothing checks their order, so a firstDate later than
        /// lastDate is sent as is.
        /// </summary>
        static public LORVIROCommand CreateBookingsByBroadcastingDateRequestCommand(DateTime firstDate, DateTime lastDate, string owner)
        {
            return new LORVIROCommand(LORVIROCommandType.BookingsByBroadcastingDateRequest, new LORVIROBookingsByBroadcastingDateRequestArgs(firstDate, lastDate, Guid.NewGuid(), owner));
        }

        static public LORVIROCommand CreateBookingsByBroadcastingDateResponseCommand(Booking[] bookings, Guid guid)
        {
            return new LORVIROCommand(LORVIROCommandType.BookingsByBroadcastingDateResponse, new LORVIROBookingsByBroadcastingDateResponseArgs(bookings, guid));
        }

        static public LORVIROCommand CreateBookingsByTransmissionDateRequestCommand(DateTime firstDate, DateTime lastDate, string owner)
        {
            return new LORVIROCommand(LORVIROCommandType.BookingsByTransmissionDateRequest, new LORVIROBookingsByTransmissionDateRequestArgs(firstDate, lastDate, Guid.NewGuid(), owner));
        }

        static public LORVIROCommand CreateBookingsByTransmissionDateResponseCommand(Booking[] bookings, Guid guid)
        {
            return new LORVIROCommand(LORVIROCommandType.BookingsByTransmissionDateResponse, new LORVIROBookingsByTransmissionDateResponseArgs(bookings, guid));
        }

        /// <summary>
        /// includeBookings asks for bookings. The matching response factory takes its own
        /// bookingsIncluded flag, so the responder states separately whether the bookings were
        /// actually included.
        /// </summary>
        static public LORVIROCommand CreateOrderByPublicIdRequestCommand(string publicId, Boolean includeBookings, string owner)
        {
            return new LORVIROCommand(LORVIROCommandType.OrderByPublicIdRequest, new LORVIROOrderByPublicIdRequestArgs(publicId, includeBookings, Guid.NewGuid(), owner));
        }

        static public LORVIROCommand CreateOrderByPublicIdResponseCommand(Order order, bool bookingsIncluded, Guid guid)
        {
            return new LORVIROCommand(LORVIROCommandType.OrderByPublicIdResponse, new LORVIROOrderByPublicIdResponseArgs(order, bookingsIncluded, guid));
        }

        static public LORVIROCommand CreateOrdersByOrderDateRequestCommand(DateTime firstDate, DateTime lastDate, string owner)
        {
            return new LORVIROCommand(LORVIROCommandType.OrdersByOrderDateRequest, new LORVIROOrdersByOrderDateRequestArgs(firstDate, lastDate, Guid.NewGuid(), owner));
        }

        static public LORVIROCommand CreateOrdersByOrderDateResponseCommand(Order[] orders, Guid guid)
        {
            return new LORVIROCommand(LORVIROCommandType.OrdersByOrderDateResponse, new LORVIROOrdersByOrderDateResponseArgs(orders, guid));
        }

        static public LORVIROCommand CreateProductByPublicIdRequestCommand(string publicId, string owner)
        {
            return new LORVIROCommand(LORVIROCommandType.ProductByPublicIdRequest, new LORVIROProductByPublicIdRequestArgs(publicId, Guid.NewGuid(), owner));
        }

        static public LORVIROCommand CreateProductByPublicIdResponseCommand(Product product, Guid guid)
        {
            return new LORVIROCommand(LORVIROCommandType.ProductByPublicIdResponse, new LORVIROProductByPublicIdResponseArgs(product, guid));
        }

        static public LORVIROCommand CreateAdvertiserByPublicIdRequestCommand(string publicId, string owner)
        {
            return new LORVIROCommand(LORVIROCommandType.AdvertiserByPublicIdRequest, new LORVIROAdvertiserByPublicIdRequestArgs(publicId, Guid.NewGuid(), owner));
        }

        static public LORVIROCommand CreateAdvertiserByPublicIdResponseCommand(Advertiser advertiser, Guid guid)
        {
            return new LORVIROCommand(LORVIROCommandType.AdvertiserByPublicIdResponse, new LORVIROAdvertiserByPublicIdResponseArgs(advertiser, guid));
        }

        static public LORVIROCommand CreateAgencyByPublicIdRequestCommand(string publicId, string owner)
        {
            return new LORVIROCommand(LORVIROCommandType.AgencyByPublicIdRequest, new LORVIROAgencyByPublicIdRequestArgs(publicId, Guid.NewGuid(), owner));
        }

        static public LORVIROCommand CreateAgencyByPublicIdResponseCommand(Agency agency, Guid guid)
        {
            return new LORVIROCommand(LORVIROCommandType.AgencyByPublicIdResponse, new LORVIROAgencyByPublicIdResponseArgs(agency, guid));
        }

        static public LORVIROCommand CreateMediaInfoByPublicIdRequestCommand(string publicId, string owner)
        {
            return new LORVIROCommand(LORVIROCommandType.MediaInfoByPublicIdRequest, new LORVIROMediaInfoByPublicIdRequestArgs(publicId, Guid.NewGuid(), owner));
        }

        /// <summary>
        /// Unlike the other public-id lookups, this request also sends an ObjectType, stored in
        /// LORVIROScoringInformationByPublicIdRequestArgs next to the inherited PublicId.
        /// </summary>
        static public LORVIROCommand CreateScoringInformationByPublicIdRequestCommand(string publicId, ObjectType objectType, string owner)
        {
            return new LORVIROCommand(LORVIROCommandType.ScoringInformationByPublicIdRequest, new LORVIROScoringInformationByPublicIdRequestArgs(publicId, objectType, Guid.NewGuid(), owner));
        }
        static public LORVIROCommand CreateScoringInformationByPublicIdResponseCommand(ScoringInformation scoringInfo, Guid guid)
        {
            return new LORVIROCommand(LORVIROCommandType.ScoringInformationByPublicIdResponse, new LORVIROScoringInformationByPublicIdResponseArgs(scoringInfo, guid));
        }

        static public LORVIROCommand CreateMediaInfoByPublicIdResponseCommand(MediaInfo info, Guid guid)
        {
            return new LORVIROCommand(LORVIROCommandType.MediaInfoByPublicIdResponse, new LORVIROMediaInfoByPublicIdResponseArgs(info, guid));
        }

        static public LORVIROCommand CreateBookingStatusByPublicBookingIdRequestCommand(string publicBookingId, string owner)
        {
            return new LORVIROCommand(LORVIROCommandType.BookingStatusByPublicBookingIdRequest, new LORVIROBookingStatusByPublicBookingIdRequestArgs(publicBookingId, Guid.NewGuid(), owner));
        }

        static public LORVIROCommand CreateBookingStatusByPublicBookingIdResponseCommand(BookingStatus status, Guid guid)
        {
            return new LORVIROCommand(LORVIROCommandType.BookingStatusByPublicBookingIdResponse, new LORVIROBookingStatusByPublicBookingIdResponseArgs(status, guid));
        }

        /// <summary>
        /// Sends an id together with an ObjectType. The id lands in PublicObjectId, not PublicId,
        /// because these args derive from LORVIROGetterArgs directly.
        /// </summary>
        static public LORVIROCommand CreateObjectStatusByPublicObjectIdRequestCommand(string publicObjectId, ObjectType objectType, string owner)
        {
            return new LORVIROCommand(LORVIROCommandType.ObjectStatusByPublicObjectIdRequest, new LORVIROObjectStatusByPublicObjectIdRequestArgs(publicObjectId, objectType, Guid.NewGuid(), owner));
        }

        static public LORVIROCommand CreateObjectStatusByPublicObjectIdResponseCommand(ObjectStatus status, Guid guid)
        {
            return new LORVIROCommand(LORVIROCommandType.ObjectStatusByPublicObjectIdResponse, new LORVIROObjectStatusByPublicObjectIdResponseArgs(status, guid));
        }

        /// <summary>
        /// The owner is not passed. It falls back to the empty-string default in
        /// LORVIROCommandDateRangeArgs. The type name says Count, so the response carries only a
        /// number, not the events.
        /// </summary>
        static public LORVIROCommand CreateUnconfirmedEventsByDateRequestCommand(DateTime firstDate, DateTime lastDate)
        {
            return new LORVIROCommand(LORVIROCommandType.UnconfirmedEventsCountByDateRequest, new LORVIROUnconfirmedEventsCountByDateRequestArgs(firstDate, lastDate, Guid.NewGuid()));
        }

        /// <summary>
        /// The count is forwarded as given, with no range check.
        /// </summary>
        static public LORVIROCommand CreateUnconfirmedEventsByDateResponseCommand(int count, Guid guid)
        {
            return new LORVIROCommand(LORVIROCommandType.UnconfirmedEventsCountByDateResponse, new LORVIROUnconfirmedEventsCountByDateResponseArgs(count, guid));
        }

        static public LORVIROCommand CreateEventConfirmationCommand(Guid eventId)
        {
            return new LORVIROCommand(LORVIROCommandType.EventConfirmation, new LORVIROEventConfirmationArgs(eventId));
        }

        static public LORVIROCommand CreateEventAcceptanceCommand(Guid eventId)
        {
            return new LORVIROCommand(LORVIROCommandType.EventAcceptance, new LORVIROEventAcceptanceArgs(eventId));
        }

        static public LORVIROCommand CreateEventRepetitionCommand()
        {
            return new LORVIROCommand(LORVIROCommandType.EventRepetition, new LORVIROEventRepetitionArgs());
        }

        static public LORVIROCommand CreateEventEnablingCommand(Boolean enable)
        {
            return new LORVIROCommand(LORVIROCommandType.EventEnabling, new LORVIROEventEnablingArgs(enable));
        }

        /// <summary>
        /// Unlike the other requests, this uses Guid.Empty rather than a new GUID, so every
        /// table-dump request carries the same GUId. The owner is empty.
        /// </summary>
        static public LORVIROCommand CreateTableDumpRequestCommand()
        {
            return new LORVIROCommand(LORVIROCommandType.TableDumpRequest, new LORVIROTableDumpRequestArgs(Guid.Empty, ""));
        }
        #endregion
    }

    // This root list names both abstract intermediate bases and some concrete classes directly.
    // Removing an entry can make commands fail to serialize, both for that type and for any
    // subclass that is reachable only through it.
    [DataContractAttribute(Namespace = "LORVIRO 1.0")]
    [KnownType(typeof(LORVIROLoginArgs))]
    [KnownType(typeof(LORVIROLogoutArgs))]
    [KnownType(typeof(LORVIROPasswordChangeArgs))]
    [KnownType(typeof(LORVIROKeepAliveArgs))]
    [KnownType(typeof(LORVIROStartUploadArgs))]
    [KnownType(typeof(LORVIROCommandPublicIdArgs))]
    [KnownType(typeof(LORVIROCommandDateRangeArgs))]
    [KnownType(typeof(LORVIROCommandBookingArgs))]
    [KnownType(typeof(LORVIROCommandOrderArgs))]
    [KnownType(typeof(LORVIROCommandBookingArrayArgs))]
    [KnownType(typeof(LORVIROCommandOrderArrayArgs))]
    [KnownType(typeof(LORVIROCommandProductArgs))]
    [KnownType(typeof(LORVIROCommandAdvertiserArgs))]
    [KnownType(typeof(LORVIROCommandAgencyArgs))]
    [KnownType(typeof(LORVIROCommandMediaInfoArgs))]
    [KnownType(typeof(LORVIROCommandBookingStatusArgs))]
    [KnownType(typeof(LORVIROGetterArgs))]
    [KnownType(typeof(LORVIROEventConfirmationArgs))]
    [KnownType(typeof(LORVIROEventAcceptanceArgs))]
    [KnownType(typeof(LORVIROEventRepetitionArgs))]
    [KnownType(typeof(LORVIROEventEnablingArgs))]
    [KnownType(typeof(LORVIROCommandCountArgs))]
    [KnownType(typeof(LORVIROConfigurationResponseArgs))]
    [KnownType(typeof(LORVIROTableDumpRequestArgs))]
    [KnownType(typeof(LORVIROTableDumpResponseArgs))]
    [KnownType(typeof(LORVIROObjectStatusByPublicObjectIdRequestArgs))]
    [KnownType(typeof(LORVIROObjectStatusByPublicObjectIdResponseArgs))]
    [KnownType(typeof(LORVIROScoringInformationByPublicIdResponseArgs))]
    [KnownType(typeof(LORVIROScoringInformationByPublicIdRequestArgs))]
    public abstract class LORVIROCommandArgs
    {
        // Every args subclass inherits this dump-based ToString, and LORVIROCommand.ToString uses
        // the same helper.
        public override string ToString()
        {
            return Debug.ObjectToStringDump(this);
        }
    }

    /// <summary>
    /// Each intermediate base lists its own concrete subclasses as known types, extending the list
    /// on LORVIROCommandArgs. A new subclass needs an entry on its base or here.
    /// </summary>
    [DataContractAttribute(Namespace = "LORVIRO 1.0")]
    [KnownType(typeof(LORVIROBookingByPublicIdResponseArgs))]
    public abstract class LORVIROCommandBookingArgs : LORVIROCommandArgs
    {
        /// <summary>
        /// Like the other single-payload bases below, the constructor is protected and stores its
        /// argument without a null check. A response built with a null entity serializes that
        /// member as null.
        /// </summary>
        protected LORVIROCommandBookingArgs(Booking booking)
        {
            Booking = booking;
        }

        [DataMember]
        public Booking Booking { get; protected set; }
    }

    /// <summary>
    /// Holds a BookingStatus. LORVIROCommandObjectStatusArgs below has the same shape and the same
    /// member name Status, but for ObjectStatus.
    /// </summary>
    [DataContractAttribute(Namespace = "LORVIRO 1.0")]
    [KnownType(typeof(LORVIROBookingStatusByPublicBookingIdResponseArgs))]
    public abstract class LORVIROCommandBookingStatusArgs : LORVIROCommandArgs
    {
        protected LORVIROCommandBookingStatusArgs(BookingStatus status)
        {
            Status = status;
        }

        [DataMember]
        public BookingStatus Status { get; protected set; }
    }

    [DataContractAttribute(Namespace = "LORVIRO 1.0")]
    [KnownType(typeof(LORVIROObjectStatusByPublicObjectIdResponseArgs))]
    public abstract class LORVIROCommandObjectStatusArgs : LORVIROCommandArgs
    {
        protected LORVIROCommandObjectStatusArgs(ObjectStatus status)
        {
            Status = status;
        }

        [DataMember]
        public ObjectStatus Status { get; protected set; }
    }

    [DataContractAttribute(Namespace = "LORVIRO 1.0")]
    [KnownType(typeof(LORVIROOrderByPublicIdResponseArgs))]
    public abstract class LORVIROCommandOrderArgs : LORVIROCommandArgs
    {
        protected LORVIROCommandOrderArgs(Order order)
        {
            Order = order;
        }

        [DataMember]
        public Order Order { get; protected set; }
    }

    [DataContractAttribute(Namespace = "LORVIRO 1.0")]
    [KnownType(typeof(LORVIROBookingsByBroadcastingDateResponseArgs))]
    [KnownType(typeof(LORVIROBookingsByTransmissionDateResponseArgs))]
    public abstract class LORVIROCommandBookingArrayArgs : LORVIROCommandArgs
    {
        /// <summary>
        /// The array is stored by reference and may be null. Unlike BroadcastingProtocol.Bookings,
        /// nothing here turns null into an empty array, so receivers must handle null.
        /// </summary>
        protected LORVIROCommandBookingArrayArgs(Booking[] bookings)
        {
            Bookings = bookings;
        }
        
        [DataMember]
        public Booking[] Bookings { get; protected set; }
    }

    [DataContractAttribute(Namespace = "LORVIRO 1.0")]
    [KnownType(typeof(LORVIROOrdersByOrderDateResponseArgs))]
    public abstract class LORVIROCommandOrderArrayArgs : LORVIROCommandArgs
    {
        /// <summary>
        /// Same shape as the booking-array base: the array is kept as passed, with no copy and no
        /// null replacement.
        /// </summary>
        protected LORVIROCommandOrderArrayArgs(Order[] orders)
        {
            Orders = orders;
        }
        
        [DataMember]
        public Order[] Orders { get; protected set; }
    }

    [DataContractAttribute(Namespace = "LORVIRO 1.0")]
    [KnownType(typeof(LORVIROProductByPublicIdResponseArgs))]
    public abstract class LORVIROCommandProductArgs : LORVIROCommandArgs
    {
        protected LORVIROCommandProductArgs(Product product)
        {
            Product = product;
        }

        [DataMember]
        public Product Product { get; protected set; }
    }

    [DataContractAttribute(Namespace = "LORVIRO 1.0")]
    [KnownType(typeof(LORVIROAdvertiserByPublicIdResponseArgs))]
    public abstract class LORVIROCommandAdvertiserArgs : LORVIROCommandArgs
    {
        protected LORVIROCommandAdvertiserArgs(Advertiser advertiser)
        {
            Advertiser = advertiser;
        }

        [DataMember]
        public Advertiser Advertiser { get; protected set; }
    }

    [DataContractAttribute(Namespace = "LORVIRO 1.0")]
    [KnownType(typeof(LORVIROAgencyByPublicIdResponseArgs))]
    public abstract class LORVIROCommandAgencyArgs : LORVIROCommandArgs
    {
        protected LORVIROCommandAgencyArgs(Agency agency)
        {
            Agency = agency;
        }

        [DataMember]
        public Agency Agency { get; protected set; }
    }

    [DataContractAttribute(Namespace = "LORVIRO 1.0")]
    [KnownType(typeof(LORVIROUploadRequestArgs))]
    [KnownType(typeof(LORVIROUploadConfirmationArgs))]
    [KnownType(typeof(LORVIROMediaInfoByPublicIdResponseArgs))]
    public abstract class LORVIROCommandMediaInfoArgs : LORVIROCommandArgs
    {
        /// <summary>
        /// Runs only on construction. Deserialization skips constructors, so received args keep
        /// whatever MediaInfo the sender wrote.
        /// </summary>
        protected LORVIROCommandMediaInfoArgs(MediaInfo info)
        {
            // info is passed by ref, so the converter may replace the reference. Info stores
            // whatever value it leaves, which may differ from the object the caller passed.
            MediaInfoCompatibilityConverter.EnsureLegacyCompatibility(ref info);
            Info = info;
        }

        [DataMember]
        public MediaInfo Info { get; protected set; }
    }

    /// <summary>
    /// This is the common base of the query requests. Each one carries a GUId and an Owner, and it
    /// lists its direct subclasses and intermediate bases as known types.
    /// </summary>
    [DataContractAttribute(Namespace = "LORVIRO 1.0")]
    [KnownType(typeof(LORVIROCommandPublicIdArgs))]
    [KnownType(typeof(LORVIROCommandDateRangeArgs))]
    [KnownType(typeof(LORVIROBookingStatusByPublicBookingIdRequestArgs))]
    [KnownType(typeof(LORVIROConfigurationRequestArgs))]
    public abstract class LORVIROGetterArgs : LORVIROCommandArgs
    {
        /// <summary>
        /// When the owner argument is omitted it defaults to an empty string, but an explicit null
        /// is stored as null.
        /// </summary>
        protected LORVIROGetterArgs(Guid guid, string owner = "")
        {
            GUId = guid;
            Owner = owner;
        }

        #region Properties
        [DataMember]
        public Guid GUId { get; protected set; }

        [DataMember]
        public string Owner { get; protected set; }
        #endregion
    }

    /// <summary>
    /// LORVIROScoringInformationByPublicIdRequestArgs also derives from this base but is registered
    /// on the root LORVIROCommandArgs list instead of here.
    /// </summary>
    [DataContractAttribute(Namespace = "LORVIRO 1.0")]
    [KnownType(typeof(LORVIROBookingByPublicIdRequestArgs))]
    [KnownType(typeof(LORVIROOrderByPublicIdRequestArgs))]
    [KnownType(typeof(LORVIROProductByPublicIdRequestArgs))]
    [KnownType(typeof(LORVIROAdvertiserByPublicIdRequestArgs))]
    [KnownType(typeof(LORVIROAgencyByPublicIdRequestArgs))]
    [KnownType(typeof(LORVIROMediaInfoByPublicIdRequestArgs))]
    public abstract class LORVIROCommandPublicIdArgs : LORVIROGetterArgs
    {
        /// <summary>
        /// publicId is stored without validation. The guid and owner go through LORVIROGetterArgs
        /// first.
        /// </summary>
        protected LORVIROCommandPublicIdArgs(string publicId, Guid guid, string owner)
            : base(guid, owner)
        {
            PublicId = publicId;
        }

        [DataMember]
        public string PublicId { get; protected set; }
    }

    [DataContractAttribute(Namespace = "LORVIRO 1.0")]
    [KnownType(typeof(LORVIROBookingsByBroadcastingDateRequestArgs))]
    [KnownType(typeof(LORVIROBookingsByTransmissionDateRequestArgs))]
    [KnownType(typeof(LORVIROOrdersByOrderDateRequestArgs))]
    [KnownType(typeof(LORVIROUnconfirmedEventsCountByDateRequestArgs))]
    public abstract class LORVIROCommandDateRangeArgs : LORVIROGetterArgs
    {
        /// <summary>
        /// The owner defaults to empty, which is the default
        /// CreateUnconfirmedEventsByDateRequestCommand relies on. Each other date-range factory
        /// passes its own owner.
        /// </summary>
        protected LORVIROCommandDateRangeArgs(DateTime firstDate, DateTime lastDate, Guid guid, string owner = "")
            : base(guid, owner)
        {
            FirstDate = firstDate;
            LastDate = lastDate;
        }

        [DataMember]
        public DateTime FirstDate { get; protected set; }

        [DataMember]
        public DateTime LastDate { get; protected set; }
    }

    [DataContractAttribute(Namespace = "LORVIRO 1.0")]
    [KnownType(typeof(LORVIROUnconfirmedEventsCountByDateResponseArgs))]
    public abstract class LORVIROCommandCountArgs : LORVIROCommandArgs
    {
        /// <summary>
        /// Stores the count as given; it may be zero or negative.
        /// </summary>
        protected LORVIROCommandCountArgs(int count)
        {
            Count = count;
        }

        [DataMember]
        public int Count { get; protected set; }
    }

    [DataContractAttribute(Namespace = "LORVIRO 1.0")]
    public class LORVIROConfigurationRequestArgs : LORVIROGetterArgs
    {
        /// <summary>
        /// Adds no members. Only the GUId and Owner from LORVIROGetterArgs are sent.
        /// </summary>
        public LORVIROConfigurationRequestArgs(Guid guid, string owner) : base(guid, owner) { }
    }

    /// <summary>
    /// This response keeps its own GUId member instead of deriving from LORVIROGetterArgs, so it sends
    /// no Owner.
    /// </summary>
    [DataContractAttribute(Namespace = "LORVIRO 1.0")]
    public class LORVIROConfigurationResponseArgs : LORVIROCommandArgs
    {
        /// <summary>
        /// The guid comes from the caller, as with the other responses. The configuration is stored
        /// without a null check.
        /// </summary>
        public LORVIROConfigurationResponseArgs(Configuration configuration, Guid guid)
        {
            Configuration = configuration;
            GUId = guid;
        }

        [DataMember]
        public Configuration Configuration { get; protected set; }

        [DataMember]
        public Guid GUId { get; protected set; }
    }

    [DataContractAttribute(Namespace = "LORVIRO 1.0")]
    public class LORVIROLoginArgs : LORVIROCommandArgs
    {
        /// <summary>
        /// Stores the Login object as passed; no fields of it are checked here.
        /// </summary>
        public LORVIROLoginArgs(Login login)
        {
            Login = login;
        }

        [DataMember]
        public Login Login { get; protected set; }
    }

    [DataContractAttribute(Namespace = "LORVIRO 1.0")]
    public class LORVIROLogoutArgs : LORVIROCommandArgs
    {
        public LORVIROLogoutArgs() { }
    }

    [DataContractAttribute(Namespace = "LORVIRO 1.0")]
    public class LORVIROPasswordChangeArgs : LORVIROCommandArgs
    {
        /// <summary>
        /// Both arrays are kept by reference, as created in CreatePasswordChangeCommand, and are
        /// written out as ordinary data members.
        /// </summary>
        public LORVIROPasswordChangeArgs(Char[] oldPassword, Char[] newPassword)
        {
            OldPassword = oldPassword;
            NewPassword = newPassword;
        }

        [DataMember]
        public Char[] OldPassword { get; protected set; }

        [DataMember]
        public Char[] NewPassword { get; protected set; }
    }

    [DataContractAttribute(Namespace = "LORVIRO 1.0")]
    public class LORVIROKeepAliveArgs : LORVIROCommandArgs
    {
        public LORVIROKeepAliveArgs() { }
    }

    [DataContractAttribute(Namespace = "LORVIRO 1.0")]
    public class LORVIROUploadRequestArgs : LORVIROCommandMediaInfoArgs
    {
        /// <summary>
        /// The base constructor runs the MediaInfo conversion before OriginalFileName is set.
        /// </summary>
        public LORVIROUploadRequestArgs(MediaInfo info, string originalFileName)
            : base(info)
        {
            OriginalFileName = originalFileName;
        }

        [DataMember]
        public string OriginalFileName { get; protected set; }
    }

    [DataContractAttribute(Namespace = "LORVIRO 1.0")]
    public class LORVIROUploadConfirmationArgs : LORVIROCommandMediaInfoArgs
    {
        /// <summary>
        /// Successful is set after the base has already converted and stored Info.
        /// </summary>
        public LORVIROUploadConfirmationArgs(Boolean successful, MediaInfo info)
            : base(info)
        {
            Successful = successful;
        }

        [DataMember]
        public Boolean Successful { get; protected set; }
    }

    [DataContractAttribute(Namespace = "LORVIRO 1.0")]
    public class LORVIROStartUploadArgs : LORVIROCommandArgs
    {
        /// <summary>
        /// A standalone GUID with no Owner. This is not a getter, so it is not listed among the
        /// LORVIROGetterArgs known types.
        /// </summary>
        public LORVIROStartUploadArgs(Guid guid)
        {
            GUId = guid;
        }

        [DataMember]
        public Guid GUId { get; protected set; }
    }

    [DataContractAttribute(Namespace = "LORVIRO 1.0")]
    public class LORVIROBookingByPublicIdRequestArgs : LORVIROCommandPublicIdArgs
    {
        public LORVIROBookingByPublicIdRequestArgs(string publicId, Guid guid, string owner)
            : base(publicId, guid, owner) { }
    }

    [DataContractAttribute(Namespace = "LORVIRO 1.0")]
    public class LORVIROBookingsByBroadcastingDateRequestArgs : LORVIROCommandDateRangeArgs
    {
        public LORVIROBookingsByBroadcastingDateRequestArgs(DateTime firstDate, DateTime lastDate, Guid guid, string owner) 
            : base(firstDate, lastDate, guid, owner) { }
    }

    [DataContractAttribute(Namespace = "LORVIRO 1.0")]
    public class LORVIROBookingsByTransmissionDateRequestArgs : LORVIROCommandDateRangeArgs
    {
        public LORVIROBookingsByTransmissionDateRequestArgs(DateTime firstDate, DateTime lastDate, Guid guid, string owner)
            : base(firstDate, lastDate, guid, owner) { }
    }

    [DataContractAttribute(Namespace = "LORVIRO 1.0")]
    public class LORVIROOrderByPublicIdRequestArgs : LORVIROCommandPublicIdArgs
    {
        /// <summary>
        /// IncludeBookings is the only member added on top of PublicId, GUId and Owner.
        /// </summary>
        public LORVIROOrderByPublicIdRequestArgs(string publicId, Boolean includeBookings, Guid guid, string owner)
            : base(publicId, guid, owner)
        {
            IncludeBookings = includeBookings;
        }

        [DataMember]
        public Boolean IncludeBookings { get; protected set; }
    }

    /// <summary>
    /// This derives from LORVIROGetterArgs directly, not from LORVIROCommandPublicIdArgs. Its id member is
    /// therefore PublicBookingId, not PublicId, and code reading PublicId will not find it.
    /// </summary>
    [DataContractAttribute(Namespace = "LORVIRO 1.0")]
    public class LORVIROBookingStatusByPublicBookingIdRequestArgs : LORVIROGetterArgs
    {
        public LORVIROBookingStatusByPublicBookingIdRequestArgs(string publicBookingId, Guid guid, string owner)
            : base(guid, owner)
        {
            PublicBookingId = publicBookingId;
        }

        [DataMember]
        public string PublicBookingId { get; protected set; }
    }

    [DataContractAttribute(Namespace = "LORVIRO 1.0")]
    public class LORVIROObjectStatusByPublicObjectIdRequestArgs : LORVIROGetterArgs
    {
        /// <summary>
        /// Carries both the id and its ObjectType. The id is stored in PublicObjectId, not
        /// PublicId, so code that reads PublicIdArgs will not see it.
        /// </summary>
        public LORVIROObjectStatusByPublicObjectIdRequestArgs(string publicObjectId, ObjectType objectType, Guid guid, string owner)
            : base(guid, owner)
        {
            PublicObjectId = publicObjectId;
            ObjectType = objectType;
        }

        [DataMember]
        public string PublicObjectId { get; protected set; }

        [DataMember]
        public ObjectType ObjectType { get; protected set; }
    }

    [DataContractAttribute(Namespace = "LORVIRO 1.0")]
    public class LORVIROOrdersByOrderDateRequestArgs : LORVIROCommandDateRangeArgs
    {
        public LORVIROOrdersByOrderDateRequestArgs(DateTime firstDate, DateTime lastDate, Guid guid, string owner) 
            : base(firstDate, lastDate, guid, owner) { }
    }

    [DataContractAttribute(Namespace = "LORVIRO 1.0")]
    public class LORVIROProductByPublicIdRequestArgs : LORVIROCommandPublicIdArgs
    {
        public LORVIROProductByPublicIdRequestArgs(string publicId, Guid guid, string owner)
            : base(publicId, guid, owner) { }
    }

    [DataContractAttribute(Namespace = "LORVIRO 1.0")]
    public class LORVIROAdvertiserByPublicIdRequestArgs : LORVIROCommandPublicIdArgs
    {
        public LORVIROAdvertiserByPublicIdRequestArgs(string publicId, Guid guid, string owner)
            : base(publicId, guid, owner) { }
    }

    [DataContractAttribute(Namespace = "LORVIRO 1.0")]
    public class LORVIROAgencyByPublicIdRequestArgs : LORVIROCommandPublicIdArgs
    {
        public LORVIROAgencyByPublicIdRequestArgs(string publicId, Guid guid, string owner)
            : base(publicId, guid, owner) { }
    }

    [DataContractAttribute(Namespace = "LORVIRO 1.0")]
    public class LORVIROScoringInformationByPublicIdRequestArgs : LORVIROCommandPublicIdArgs
    {
        /// <summary>
        /// The base stores publicId, guid and owner first, then ObjectType is added as an extra
        /// data member.
        /// </summary>
        public LORVIROScoringInformationByPublicIdRequestArgs(string publicId, ObjectType objectType, Guid guid, string owner)
            : base(publicId, guid, owner) 
        {
            ObjectType = objectType;
        }

        [DataMember]
        public ObjectType ObjectType { get; protected set; }
    }

    /// <summary>
    /// Adds nothing to LORVIROCommandPublicIdArgs. The class exists so the receiver can tell this
    /// lookup apart by its contract type.
    /// </summary>
    [DataContractAttribute(Namespace = "LORVIRO 1.0")]
    public class LORVIROMediaInfoByPublicIdRequestArgs : LORVIROCommandPublicIdArgs
    {
        public LORVIROMediaInfoByPublicIdRequestArgs(string publicId, Guid guid, string owner)
            : base(publicId, guid, owner) { }
    }
}
