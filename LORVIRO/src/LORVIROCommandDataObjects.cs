/*
 * Defines the request and response argument objects for commands, all serialized under the
 * "LORVIRO 1.0" data-contract namespace. Most getter responses hand their payload to a base class
 * and add a GUId data member that is set in the constructor. The event classes carry a single
 * EventId or flag, and the table dump response carries client and condition-set arrays. The DTO
 * classes at the end have no contract attributes. Properties have protected setters, so after
 * construction only the class, a subclass or the serializer changes them. DataContractSerializer
 * does not run constructors, so deserialized instances skip any constructor logic.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LORVIRO
{

	#region getter commands

	/// <summary>
	/// Request for a count of unconfirmed events in a date range. It adds no members and passes an
	/// empty string as the base constructor's fourth argument.
	/// </summary>
	[DataContract (Namespace = "LORVIRO 1.0")]
	public class LORVIROUnconfirmedEventsCountByDateRequestArgs : LORVIROCommandDateRangeArgs
	{
		public LORVIROUnconfirmedEventsCountByDateRequestArgs(DateTime firstDate, DateTime lastDate, Guid guid)
			: base(firstDate, lastDate, guid, "")
		{
			
		}
	}
	[DataContract (Namespace = "LORVIRO 1.0")]
	public class LORVIROBookingByPublicIdResponseArgs : LORVIROCommandBookingArgs
	{
		/// <summary>
		/// The base constructor runs first with the booking, and the Guid is stored afterwards.
		/// Each response class below follows the same two-step pattern.
		/// </summary>
		public LORVIROBookingByPublicIdResponseArgs(Booking booking, Guid guid)
			: base(booking)
		{ 
			GUId = guid;
		}
		/// <summary>
		/// Without [DataMember], GUId would be left out of the serialized form, and the receiver
		/// would see Guid.Empty.
		/// </summary>
		[DataMember]
		public Guid GUId { get; protected set; }
	}
	[DataContract (Namespace = "LORVIRO 1.0")]
	public class LORVIROBookingsByBroadcastingDateResponseArgs : LORVIROCommandBookingArrayArgs
	{
		public LORVIROBookingsByBroadcastingDateResponseArgs(Booking[] bookings, Guid guid)
			: base(bookings) {
			GUId = guid;
		}
		[DataMember]
		public Guid GUId { get; protected set; }
	}
	[DataContract (Namespace = "LORVIRO 1.0")]
	public class LORVIROBookingsByTransmissionDateResponseArgs : LORVIROCommandBookingArrayArgs
	{
		public LORVIROBookingsByTransmissionDateResponseArgs(Booking[] bookings, Guid guid)
			: base(bookings)
		{
			GUId = guid;
		}
		[DataMember]
		public Guid GUId { get; protected set; }
	}
	[DataContract (Namespace = "LORVIRO 1.0")]
	public class LORVIROBookingStatusByPublicBookingIdResponseArgs : LORVIROCommandBookingStatusArgs
	{
		public LORVIROBookingStatusByPublicBookingIdResponseArgs(BookingStatus status, Guid guid)
			: base(status) { 
			GUId = guid;
		}
		[DataMember]
		public Guid GUId { get; protected set; }
	}
	[DataContract (Namespace = "LORVIRO 1.0")]
	public class LORVIROObjectStatusByPublicObjectIdResponseArgs : LORVIROCommandObjectStatusArgs
	{
		/// <summary>
		/// The status goes to the base class, and the Guid is kept here as it is passed, with no
		/// check for Guid.Empty.
		/// </summary>
		public LORVIROObjectStatusByPublicObjectIdResponseArgs(ObjectStatus status, Guid guid) :
			base(status) { 
			GUId = guid;
		}
		[DataMember]
		public Guid GUId { get; protected set; }
	}
	/// <summary>
	/// Derives straight from LORVIROCommandArgs, so this class declares the scoring payload itself
	/// instead of inheriting it.
	/// </summary>
	[DataContract (Namespace = "LORVIRO 1.0")]
	public class LORVIROScoringInformationByPublicIdResponseArgs : LORVIROCommandArgs
	{
		/// <summary>
		/// Both values are stored as given, and a null scoringInfo is accepted.
		/// </summary>
		public LORVIROScoringInformationByPublicIdResponseArgs(ScoringInformation scoringInfo, Guid guid) {
			GUId = guid;
			ScoringInformation = scoringInfo;
		}
		[DataMember]
		public ScoringInformation ScoringInformation { get; protected set; }
		[DataMember]
		public Guid GUId { get; protected set; }
	}
	[DataContract (Namespace = "LORVIRO 1.0")]
	public class LORVIROOrderByPublicIdResponseArgs : LORVIROCommandOrderArgs
	{
		/// <summary>
		/// BookingsIncluded is stored as given. Nothing here compares it with the bookings the
		/// order actually holds.
		/// </summary>
		public LORVIROOrderByPublicIdResponseArgs(Order order, bool bookingsIncluded, Guid guid)
			: base(order) {
			BookingsIncluded = bookingsIncluded;
			GUId = guid;
		}
		[DataMember]
		public bool BookingsIncluded { get; protected set; }
		[DataMember]
		public Guid GUId { get; protected set; }
	}
	[DataContract (Namespace = "LORVIRO 1.0")]
	public class LORVIROOrdersByOrderDateResponseArgs : LORVIROCommandOrderArrayArgs
	{
		public LORVIROOrdersByOrderDateResponseArgs(Order[] orders, Guid guid)
			: base(orders) {
			GUId = guid;
		}
		[DataMember]
		public Guid GUId { get; protected set; }
	}
	[DataContract (Namespace = "LORVIRO 1.0")]
	public class LORVIROProductByPublicIdResponseArgs : LORVIROCommandProductArgs
	{
		public LORVIROProductByPublicIdResponseArgs(Product product, Guid guid)
			: base(product) { 
			GUId = guid;
		}
		[DataMember]
		public Guid GUId { get; protected set; }
	}
	[DataContract (Namespace = "LORVIRO 1.0")]
	public class LORVIROAdvertiserByPublicIdResponseArgs : LORVIROCommandAdvertiserArgs
	{
		public LORVIROAdvertiserByPublicIdResponseArgs(Advertiser advertiser, Guid guid) :
			base(advertiser) {
			GUId = guid;
		}
		[DataMember]
		public Guid GUId { get; protected set; }
	}
	[DataContract (Namespace = "LORVIRO 1.0")]
	public class LORVIROAgencyByPublicIdResponseArgs : LORVIROCommandAgencyArgs
	{
		public LORVIROAgencyByPublicIdResponseArgs(Agency agency, Guid guid) :
			base(agency) { 
			GUId = guid;
		}
		[DataMember]
		public Guid GUId { get; protected set; }
	}
	[DataContract (Namespace = "LORVIRO 1.0")]
	public class LORVIROMediaInfoByPublicIdResponseArgs : LORVIROCommandMediaInfoArgs
	{
		public LORVIROMediaInfoByPublicIdResponseArgs(MediaInfo info, Guid guid) :
			base(info) {
			GUId = guid;
		}
		[DataMember]
		public Guid GUId { get; protected set; }
	}
	/// <summary>
	/// Carries the count for LORVIROUnconfirmedEventsCountByDateRequestArgs.
	/// </summary>
	[DataContract (Namespace = "LORVIRO 1.0")]
	public class LORVIROUnconfirmedEventsCountByDateResponseArgs : LORVIROCommandCountArgs
	{
		/// <summary>
		/// The count is passed to the base unchecked, so zero or a negative number is accepted
		/// here.
		/// </summary>
		public LORVIROUnconfirmedEventsCountByDateResponseArgs(int count, Guid guid)
			: base(count) {
			GUId = guid;
		}
		[DataMember]
		public Guid GUId { get; protected set; }
	}

	#endregion getter commands
	#region event confirmation/acceptance

	/// <summary>
	/// The Guid is stored as EventId rather than GUId, unlike the getter responses above.
	/// </summary>
	[DataContract (Namespace = "LORVIRO 1.0")]
	public class LORVIROEventConfirmationArgs : LORVIROCommandArgs
	{
		public LORVIROEventConfirmationArgs(Guid guid) {
			EventId = guid;
		}
		[DataMember]
		public Guid EventId { get; protected set; }
	}
	/// <summary>
	/// Same shape as LORVIROEventConfirmationArgs. Only the type tells confirmation and acceptance
	/// apart.
	/// </summary>
	[DataContract (Namespace = "LORVIRO 1.0")]
	public class LORVIROEventAcceptanceArgs : LORVIROCommandArgs
	{
		public LORVIROEventAcceptanceArgs(Guid guid) {
			EventId = guid;
		}
		[DataMember]
		public Guid EventId { get; protected set; }
	}

	#endregion event confirmation/acceptance
	#region misc

	/// <summary>
	/// The class has no data members, so the type alone carries the command.
	/// </summary>
	[DataContract (Namespace = "LORVIRO 1.0")]
	public class LORVIROEventRepetitionArgs : LORVIROCommandArgs
	{
		public LORVIROEventRepetitionArgs() { }
	}

	[DataContract (Namespace = "LORVIRO 1.0")]
	public class LORVIROEventEnablingArgs : LORVIROCommandArgs
	{
		/// <summary>
		/// A single flag, where true and false select the two cases of the same command type.
		/// </summary>
		public LORVIROEventEnablingArgs(bool enable) {
			Enable = enable;
		}
		[DataMember]
		public bool Enable { get; protected set; }
	}

	#endregion misc

	#region table dump

	/// <summary>
	/// Response to LORVIROTableDumpRequestArgs carrying the client and condition-set tables. Either
	/// array may be null, since nothing here checks them.
	/// </summary>
	[DataContract (Namespace = "LORVIRO 1.0")]
	public class LORVIROTableDumpResponseArgs : LORVIROCommandArgs
	{
		/// <summary>
		/// The arrays are kept by reference, not copied, so later changes the caller makes to them
		/// show up in this response.
		/// </summary>
		public LORVIROTableDumpResponseArgs(ClientDTO[] clients, ConditionSetDTO[] conditionSets, Guid guid)
		{
			Clients = clients;
			GUId = guid;
			ConditionSets = conditionSets;
		}
		[DataMember]
		public Guid GUId { get; protected set; }
		[DataMember]
		public ClientDTO[] Clients { get; protected set; }
		[DataMember]
		public ConditionSetDTO[] ConditionSets { get; protected set; }
	}
	[DataContract (Namespace = "LORVIRO 1.0")]
	public class LORVIROTableDumpRequestArgs : LORVIROGetterArgs
	{
		/// <summary>
		/// The Guid and owner go unchanged to the base; this request adds nothing of its own.
		/// </summary>
		public LORVIROTableDumpRequestArgs(Guid guid, String owner) : base(guid, owner)
		{
		}
	}

	/// <summary>
	/// Plain holder with no data-contract attributes. It is not serialized through the "LORVIRO 1.0"
	/// contract the way the argument classes are.
	/// </summary>
	public class TableDump {
		/// <summary>
		/// These are the same two arrays as in LORVIROTableDumpResponseArgs, but with public
		/// setters and no Guid.
		/// </summary>
		public ClientDTO[] Clients { get; set; }
		public ConditionSetDTO[] ConditionSets { get; set; }
	}

	public class ClientDTO {
		/// <summary>
		/// Id is Int64, the same type as ConditionSetDTO.ClientId and ConditionDTO.ConditionSetId.
		/// </summary>
		public Int64 Id { get; set; }
		public string Name { get; set; }
		public string LORVIROAddress { get; set; }
		public string Code { get; set; }
		public string CertificateNumber { get; set; }
		public string AltCertificateNumber { get; set; }
		public bool IsStation { get; set; }
	}

	public class ConditionSetDTO {
		public Int64 Id { get; set; }
		public string Name { get; set; }
		public string MessageType { get; set; }
		public Int64 ClientId { get; set; }
		public bool Active { get; set; }
		/// <summary>
		/// Nothing here initializes the list, so it is null until it is set. Being virtual, a
		/// subclass can override it.
		/// </summary>
		public virtual List<ConditionDTO> Conditions { get; set; }
		/// <summary>
		/// Actions is kept as one plain string, and this type does not parse it.
		/// </summary>
		public string Actions { get; set; }
		public bool Deleted { get; set; }
	}

	public class ConditionDTO {
		public Int64 Id { get; set; }
		public Int64 ConditionSetId { get; set; }
		public bool Active { get; set; }
		public string Name { get; set; }
		/// <summary>
		/// The nullable flags tell "not set" (null) apart from an explicit false.
		/// </summary>
		public bool? AllowSendToSASTConditionActivated { get; set; }
		public bool? DispoFreeTimeConditionActivated { get; set; }
		public string DispoFreeTimeCalendar { get; set; }
		public bool? LengthToleranceConditionActivated { get; set; }
		/// <summary>
		/// The tolerance is nullable and unchecked, so a negative value or a value without the
		/// matching activation flag is accepted.
		/// </summary>
		public decimal? LengthTolerance { get; set; }
		public bool? ProductLineChangeAllowed { get; set; }
		public bool? ShortTermConditionActivated { get; set; }
		/// <summary>
		/// Nothing here enforces that the minimum is at most the maximum, or that both are set
		/// together.
		/// </summary>
		public int? ShortTermConditionMinMinutes { get; set; }
		public int? ShortTermConditionMaxMinutes { get; set; }
		public bool? SpotCheckConditionActivated { get; set; }
	}

	#endregion table dump
}
