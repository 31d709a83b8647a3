using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LORVIRO
{
	/// <summary>
	/// Login data object
	/// </summary>
	[DataContractAttribute(Namespace = "LORVIRO 1.0", IsReference = true)]
	public class Login
	{
		/// <summary>
		/// Constructor - sets all fields
		/// </summary>
		public Login(LORVIROClientType clientType, String version, String userName, Char[] password, String macAddress, Boolean eventsEnabled = true)
		{
			ClientType = clientType;
			Version = version;
			UserName = userName;
			Password = password;
			MACAddress = macAddress;
			EventsEnabled = eventsEnabled;
		}

		
		/// <summary>
		/// Type of client starting the login
		/// </summary>
		[DataMemberAttribute]
		public LORVIROClientType ClientType { get; protected set; }

		
		/// <summary>
		/// Version string of LORVIROClient application
		/// </summary>
		[DataMemberAttribute]
		public String Version { get; protected set; }

		
		/// <summary>
		/// Username
		/// </summary>
		[DataMemberAttribute]
		public String UserName { get; protected set; }

		
		/// <summary>
		/// Password array (no string for security reasons)
		/// </summary>
		[DataMemberAttribute]
		public Char[] Password { get; protected set; }
					
		
		/// <summary>
		/// Indicates, if the client needs to be notified of events
		/// </summary>
		[DataMemberAttribute]
		public Boolean EventsEnabled { get; protected set; }

		
		/// <summary>
		/// Mac address of the applicaton 
		/// </summary>
		[DataMemberAttribute]
		public String MACAddress { get; protected set; }

		/// <summary>
		/// DataContractSerializer does not run constructors, so without this EventsEnabled would
		/// stay false whenever a message omits it. It runs before the members are read, so a value
		/// that is present still wins.
		/// </summary>
		[OnDeserializing()]
		private void setDefaultEventsEnabled(StreamingContext c) {
			EventsEnabled = true;
		}
	}

	/// <summary>
	/// Settings pushed to a client. It currently holds only the log level.
	/// </summary>
	[DataContractAttribute(Namespace = "LORVIRO 1.0")]
	public class Configuration
	{
		public Configuration(LORVIROLogLevel logLevel)
		{
			LogLevel = logLevel;
		}

		[DataMemberAttribute]
		public LORVIROLogLevel LogLevel { get; protected set; }
	}	

	/// <summary>
	/// Order
	/// </summary>
	[DataContractAttribute(Namespace = "LORVIRO 1.0")]
	public class Order
	{
		/// <summary>
		/// DataContractSerializer skips this initializer, so a deserialized Order gets its list
		/// only through the Bookings setter. That is why AddBooking checks for null.
		/// </summary>
		protected List<Booking> _bookings = new List<Booking>();
        
		/// <summary>
		/// Constructor - intended for creating receptions 
		/// </summary>
		internal Order(String publicId, String supplier, OrderType orderType, Int32 businessYear,
			DateTime date, String offerFormat, Product product, Agency purchasingAgency, Agency planningAgency,
			Decimal discount, DiscountType discountType, Decimal specialDiscount, Decimal fixedDiscount, Decimal grossValue, Decimal fixedGrossValue,
			Booking[] bookings, Int32 numberOfBookings, Int32 totalSeconds, Decimal stationGrossValue,
			Boolean hasRegionalBookings, Int32 counter, PriceInformation priceInfo, Campaign campaign, String comments)
			: this(publicId, supplier, orderType, businessYear, date, offerFormat, product, purchasingAgency, planningAgency,
			discount, discountType, specialDiscount, fixedDiscount, grossValue, fixedGrossValue,
			bookings, numberOfBookings, totalSeconds, stationGrossValue, hasRegionalBookings, counter)
		{
			// Internal overload adding the price, campaign and comment fields on top of the full
			// monetary constructor.
			PriceInfo = priceInfo;
			Campaign = campaign;
			Comments = comments;
		}
		
		/// <summary>
		/// Constructor - intended for creating receptions 
		/// </summary>
		public Order(String publicId, String supplier, OrderType orderType, Int32 businessYear,
			DateTime date, String offerFormat, Product product, Agency purchasingAgency, Agency planningAgency,
			Booking[] bookings, Int32 numberOfBookings, Int32 totalSeconds,
			Boolean hasRegionalBookings, Int32 counter, PriceInformation priceInfo, Campaign campaign, String comments)
			: this(publicId, supplier, orderType, businessYear, date, offerFormat, product, purchasingAgency, planningAgency,
			0.0M, DiscountType.Unspecified, 0.0M, 0.0M, 0.0M, 0.0M,
			bookings, numberOfBookings, totalSeconds, 0, hasRegionalBookings, counter)
		{
			// This public overload sets all monetary fields to 0 and DiscountType to Unspecified,
			// including stationGrossValue.
			PriceInfo = priceInfo;
			Campaign = campaign;
			Comments = comments;
		}
        
		/// <summary>
		/// Lower-level constructor - all parameters must be initialized
		/// </summary>
		public Order(String publicId, String supplier, OrderType orderType, Int32 businessYear,
			DateTime date, String offerFormat, Product product, Agency purchasingAgency, Agency planningAgency,
			Decimal discount, DiscountType discountType, Decimal specialDiscount, Decimal fixedDiscount, Decimal grossValue, Decimal fixedGrossValue,
			Booking[] bookings, Int32 numberOfBookings, Int32 totalSeconds, Decimal stationGrossValue,
			Boolean hasRegionalBookings, Int32 counter)
			: this(publicId, supplier, orderType, businessYear, date, offerFormat, product, counter)
		{
			PurchasingAgency = purchasingAgency;
			PlanningAgency = planningAgency;
			Discount = discount;
			DiscountType = discountType;
			SpecialDiscount = specialDiscount;
			FixedDiscount = fixedDiscount;
			GrossValue = grossValue;
			FixedGrossValue = fixedGrossValue;
			// The setter copies the array into the internal list, so changing the caller's array
			// later does not affect the order.
			Bookings = bookings;
			// NumberOfBookings and TotalSeconds are stored as given. They are never recomputed
			// from Bookings and can differ from it.
			NumberOfBookings = numberOfBookings;
			TotalSeconds = totalSeconds;
			StationGrossValue = stationGrossValue;
			HasRegionalBookings = hasRegionalBookings;
		}

		/// <summary>
		/// Lowest level constructor - sets the basic order data
		/// </summary>
		public Order(String publicId, String supplier, OrderType orderType, Int32 businessYear,
				DateTime date, String offerFormat, Product product, Int32 counter)
		{
			// Every other constructor ends up here, so these fields are set first.
			PublicId = publicId;
			Supplier = supplier;
			OrderType = orderType;
			BusinessYear = businessYear;
			Date = date;
			OfferFormat = offerFormat;
			Product = product;
			Counter = counter;
		}

		/// <summary>
		/// Adds a booking to the order
		/// </summary>
		/// <param name="booking">Booking that needs to be added</param>
		public void AddBooking(Booking booking)
		{
			// Guards against an order whose list was never created, which can happen after
			// deserialization.
			if (_bookings == null)
				_bookings = new List<Booking>();
			_bookings.Add(booking); 
		}

		
		/// <summary>
		/// Public id of the order
		/// </summary>
		[DataMemberAttribute]
		public String PublicId { get; protected set; }

		
		/// <summary>
		/// Supplier (typically AR_CODE)
		/// </summary>
		[DataMemberAttribute]
		public String Supplier { get; protected set; }

		
		/// <summary>
		/// Type of the order - one of [INITIAL,DELTA1,DELTA2,CANCELLED, REASSIGNMENT]
		/// </summary>
		[DataMemberAttribute]
		public OrderType OrderType { get; protected set; }

		/// <summary>
		/// Year the order is valid for
		/// </summary>
		[DataMemberAttribute]
		public Int32 BusinessYear { get; protected set; }

		/// <summary>
		/// Date the order was placed at
		/// </summary>
		[DataMemberAttribute]
		public DateTime Date { get; protected set; }

		/// <summary>
		/// Index identifying which media the order is valid for
		/// </summary>
		[DataMemberAttribute]
		public String OfferFormat { get; protected set; }

		/// <summary>
		/// Product the order is for
		/// </summary>
		[DataMemberAttribute]
		public Product Product { get; protected set; }

		/// <summary>
		/// Data about purchasing agency
		/// </summary>
		[DataMemberAttribute]
		public Agency PurchasingAgency { get; protected set; }

		/// <summary>
		/// Data about planning agency
		/// </summary>
		[DataMemberAttribute]
		public Agency PlanningAgency { get; protected set; }

		/// <summary>
		/// Discount for an order
		/// </summary>
		[DataMemberAttribute]
		public Decimal Discount { get; protected set; }

		/// <summary>
		/// Discount type
		/// </summary>
		[DataMemberAttribute]
		public DiscountType DiscountType { get; protected set; }

		/// <summary>
		/// Special discount for an order
		/// </summary>
		[DataMemberAttribute]
		public Decimal SpecialDiscount { get; protected set; }

		/// <summary>
		/// Fixed discount for an order
		/// </summary>
		[DataMemberAttribute]
		public Decimal FixedDiscount { get; protected set; }

		/// <summary>
		/// Gross value for an order
		/// </summary>
		[DataMemberAttribute]
		public Decimal GrossValue { get; protected set; }

		/// <summary>
		/// Fixed gross value for an order
		/// </summary>
		[DataMemberAttribute]
		public Decimal FixedGrossValue { get; protected set; }

		/// <summary>
		/// List of bookings in an order
		/// </summary>
		[DataMemberAttribute]
		public Booking[] Bookings
		{ 
			// Returns a new array on every call. Changing its contents or length does not change
			// the order; use AddBooking.
			get { return _bookings == null ? new Booking[0] : _bookings.ToArray(); }
			// Null leaves an empty list, so after this the getter returns an empty array rather
			// than null.
			set { 
                _bookings = new List<Booking>(); 
                if (value == null) 
                    return; 
                _bookings.AddRange(value);
            }
		}

		/// <summary>
		/// Number of bookings in an order
		/// </summary>
		[DataMemberAttribute]
		public Int32 NumberOfBookings { get; protected set; }

		/// <summary>
		/// Sum of the lengths of all bookings in seconds
		/// </summary>
		[DataMemberAttribute]
		public Int32 TotalSeconds { get; protected set; }

		/// <summary>
		/// Station gross value
		/// </summary>
		[DataMemberAttribute]
		public Decimal StationGrossValue { get; protected set; }

		/// <summary>
		/// Indicates if bookings are only on regional stations
		/// </summary>
		[DataMemberAttribute]
		public Boolean HasRegionalBookings { get; protected set; }

		/// <summary>
		/// Counter that file sender has produced for the order
		/// </summary>
		[DataMemberAttribute]
		public Int32 Counter { get; protected set; }

		/// <summary>
		/// Price information
		/// </summary>
		[DataMemberAttribute]
		public PriceInformation PriceInfo { get; protected set; }

		/// <summary>
		/// Campaign (Arbeitserklaerung)
		/// </summary>
		[DataMemberAttribute]
		public Campaign Campaign { get; protected set; }

		/// <summary>
		/// Comments
		/// </summary>
		[DataMemberAttribute]
		public String Comments { get; set; }

	}

	/// <summary>
	/// Campaign (Arbeitserklaerung) information
	/// </summary>
	[DataContractAttribute(Namespace = "LORVIRO 1.0", IsReference = true)]
	public class Campaign
	{
		/// <summary>
		/// Constructor - sets all fields
		/// </summary>
		public Campaign(String publicId, String name)
		{
			PublicId = publicId;
			Name = name;
		}

		/// <summary>
		/// Public id of the campaign
		/// </summary>
		[DataMemberAttribute]
		public String PublicId { get; protected set; }

		/// <summary>
		/// Name
		/// </summary>
		[DataMemberAttribute]
		public String Name { get; protected set; }
	}

	/// <summary>
	/// Price information
	/// </summary>
	[DataContractAttribute(Namespace = "LORVIRO 1.0", IsReference = true)]
	public class PriceInformation
	{
		/// <summary>
		/// Constructor - sets all fields
		/// </summary>
		public PriceInformation(String publicId, String type, PriceElement[] elements)
		{
			PublicId = publicId;
			Type = type;
			Elements = elements;
		}

		/// <summary>
		/// Public id of the price information
		/// </summary>
		[DataMemberAttribute]
		public String PublicId { get; protected set; }
        
		/// <summary>
		/// Type
		/// </summary>
		[DataMemberAttribute]
		public String Type { get; protected set; }

		/// <summary>
		/// Elements
		/// </summary>
		[DataMemberAttribute]
		public PriceElement[] Elements { get; protected set; }
	}

	/// <summary>
	/// IsReference = true makes shared instances serialize once and be referenced after that, which
	/// keeps object identity across the wire.
	/// </summary>
	[DataContractAttribute(Namespace = "LORVIRO 1.0", IsReference = true)]
	public class PriceElement
	{
		/// <summary>
		/// Constructor - sets all fields
		/// </summary>
		public PriceElement(String publicId, String publicPriceInfoId, String name, Decimal? value, String type)
		{
			PublicId = publicId;
			PublicPriceInfoId = publicPriceInfoId;
			Name = name;
			Value = value;
			Type = type;
		}

		/// <summary>
		/// Public id of the price element
		/// </summary>
		[DataMemberAttribute]
		public String PublicId { get; protected set; }
        
		/// <summary>
		/// Public id of the price information the element belongs to
		/// </summary>
		[DataMemberAttribute]
		public String PublicPriceInfoId { get; protected set; }

		/// <summary>
		/// Name
		/// </summary>
		[DataMemberAttribute]
		public String Name { get; protected set; }

		/// <summary>
		/// Value
		/// </summary>
		[DataMemberAttribute]
		public Decimal? Value { get; protected set; }

		/// <summary>
		/// Type
		/// </summary>
		[DataMemberAttribute]
		public String Type { get; protected set; }
	}

	/// <summary>
	/// Product
	/// </summary>
	[DataContractAttribute(Namespace = "LORVIRO 1.0", IsReference = true)]
	public class Product
	{
		/// <summary>
		/// Constructor - sets all fields
		/// </summary>
		public Product(String publicId, String name, Advertiser advertiser, String productGroupId)
		{
			PublicId = publicId;
			Name = name;
			Advertiser = advertiser;
			ProductGroupId = productGroupId;
		}

		/// <summary>
		/// Public id of the product
		/// </summary>
		[DataMemberAttribute]
		public String PublicId { get; protected set; }

		/// <summary>
		/// Name
		/// </summary>
		[DataMemberAttribute]
		public String Name { get; protected set; }

		/// <summary>
		/// Product's advertiser
		/// </summary>
		[DataMemberAttribute]
		public Advertiser Advertiser { get; protected set; }

		/// <summary>
		/// Product's product group
		/// </summary>
		[DataMemberAttribute]
		public String ProductGroupId { get; protected set; }

	}

	/// <summary>
	/// Advertiser
	/// </summary>
	[DataContractAttribute(Namespace = "LORVIRO 1.0", IsReference = true)]
	public class Advertiser
	{
		/// <summary>
		/// This overload also sets EnterpriseId; the shorter one leaves it null.
		/// </summary>
		public Advertiser(String publicId, String name, Address address, String enterpriseId)
			: this(publicId, name, address)
		{
			EnterpriseId = enterpriseId;
		}

		/// <summary>
		/// Constructor - sets all fields
		/// </summary>
		public Advertiser(String publicId, String name, Address address)
		{
			PublicId = publicId;
			Name = name;
			Address = address;
		}

		/// <summary>
		/// Public id of the advertiser
		/// </summary>
		[DataMemberAttribute]
		public String PublicId { get; protected set; }

		/// <summary>
		/// Name
		/// </summary>
		[DataMemberAttribute]
		public String Name { get; protected set; }

		/// <summary>
		/// Address
		/// </summary>
		[DataMemberAttribute]
		public Address Address { get; protected set; }

		/// <summary>
		/// Enterprise Id
		/// </summary>
		[DataMemberAttribute]
		public String EnterpriseId { get; protected set; }
	}

	/// <summary>
	/// Agency
	/// </summary>
	[DataContractAttribute(Namespace = "LORVIRO 1.0", IsReference = true)]
	public class Agency
	{

		/// <summary>
		/// This overload also sets ExternalReferenceId; the shorter one leaves it null.
		/// </summary>
		public Agency(String publicId, String name, Address address, String externalReferenceId)
			: this(publicId, name, address)
		{
			ExternalReferenceId = externalReferenceId;
		}

		/// <summary>
		/// Constructor - sets all fields
		/// </summary>
		public Agency(String publicId, String name, Address address)
		{
			PublicId = publicId;
			Name = name;
			Address = address;
		}

		/// <summary>
		/// Public id of the agency
		/// </summary>
		[DataMemberAttribute]
		public String PublicId { get; protected set; }

		/// <summary>
		/// Name
		/// </summary>
		[DataMemberAttribute]
		public String Name { get; protected set; }

		/// <summary>
		/// Address
		/// </summary>
		[DataMemberAttribute]
		public Address Address { get; protected set; }

		/// <summary>
		/// External Reference Id
		/// </summary>
		[DataMemberAttribute]
		public String ExternalReferenceId { get; protected set; }
	}

	/// <summary>
	/// Address
	/// </summary>
	[DataContractAttribute(Namespace = "LORVIRO 1.0", IsReference = true)]
	public class Address
	{
		/// <summary>
		/// The postbox fields and Fax are set only by this overload. pbBZip goes into PBZip.
		/// </summary>
		public Address(String zipCode, String street, String city, String pbBZip, String pbCity, String pbId, String phone, String fax, String countryCode)
			: this(zipCode, street, city, phone, countryCode)
		{
			PBZip = pbBZip;
			PBCity = pbCity;
			PBId = pbId;
			Fax = fax;
		}

		/// <summary>
		/// Constructor - sets all fields
		/// </summary>
		public Address(String zipCode, String street, String city, String phone, String countryCode)
		{
			ZipCode = zipCode;
			Street = street;
			City = city;
			Phone = phone;
			CountryCode = countryCode;
		}

		/// <summary>
		/// Zip code
		/// </summary>
		[DataMemberAttribute]
		public String ZipCode { get; protected set; }

		/// <summary>
		/// Street
		/// </summary>
		[DataMemberAttribute]
		public String Street { get; protected set; }

		/// <summary>
		/// City
		/// </summary>
		[DataMemberAttribute]
		public String City { get; protected set; }

		/// <summary>
		/// For postbox, the zip code
		/// </summary>
		[DataMemberAttribute]
		public String PBZip { get; protected set; }		

		/// <summary>
		/// For postbox, the city
		/// </summary>
		[DataMemberAttribute]
		public String PBCity { get; protected set; }

		/// <summary>
		/// For postbox, the id
		/// </summary>
		[DataMemberAttribute]
		public String PBId { get; protected set; }

		/// <summary>
		/// Phone number
		/// </summary>
		[DataMemberAttribute]
		public String Phone { get; protected set; }

		/// <summary>
		/// Fax number
		/// </summary>
		[DataMemberAttribute]
		public String Fax { get; protected set; }

		/// <summary>
		/// Country code as specified by ISO 3166-1 alpha-2
		/// </summary>
		[DataMemberAttribute]
		public String CountryCode { get; protected set; }
	}
}
