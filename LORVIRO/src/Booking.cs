/*
 * Defines the serializable booking record: a spot placed by date, hour, block and position, with
 * sold length, prices and its media. Four constructors chain down to the thirteen-argument one,
 * each layer adding fields, so every constructor also runs the root assignments and the list
 * initializer. Media is held twice. MediaInfo is the single item for broadcast. The private list
 * behind InterchangeableMediaInfos holds the alternatives, with one flagged
 * IsSelectedForBroadcast. The constructors keep the two in step, but DataContractSerializer
 * restores each one separately and skips constructors.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace LORVIRO
{
    /// <summary>
    /// IsReference = true makes the serializer write each Booking once and refer back to it by id,
    /// so a booking reachable from several places stays one shared object after deserialization.
    /// </summary>
    [DataContract(Namespace = "LORVIRO 1.0", IsReference = true)]
    public class Booking
    {
        /// <summary>
        /// Builds a booking from a set of alternative media. The chained call passes a null
        /// MediaInfo, so the list is left empty there and filled here instead. MediaInfo then
        /// becomes a plain MediaInfo copy of the first entry flagged IsSelectedForBroadcast.
        /// Example: entries A (false), B (true), C (true) give a copy of B, and with no flagged
        /// entry MediaInfo stays null. A null mediaInfos array makes FirstOrDefault throw
        /// ArgumentNullException.
        /// </summary>
        public Booking(string publicId, string publicOrderId, DateTime date, int hour, int block, int position, BookingPositionType positionType, OrderType orderType,
            string offerFormat, string adType, decimal soldLength, decimal pricePerSecond, decimal stationPricePerSecond, decimal realLength, InterchangeableMediaInfo[] mediaInfos,
            BookingSplitType splitType, string parentId, string predecessorId, string originId, DateTime? broadcastTime, PriceInformation priceInfo, long? actualBlockId, long? optimizerParameterId)
            : this(publicId, publicOrderId, date, hour, block, position, positionType, orderType, offerFormat, adType, soldLength, pricePerSecond, stationPricePerSecond, realLength, (MediaInfo)null, splitType, parentId, predecessorId, originId)
        {
            BroadcastTime = broadcastTime;
            PriceInfo = priceInfo;
            ActualBlockId = actualBlockId;
            OptimizerParameterId = optimizerParameterId;
            InterchangeableMediaInfos = mediaInfos;
            InterchangeableMediaInfo selectedMediaInfo = mediaInfos.FirstOrDefault(mi => mi.IsSelectedForBroadcast);
            if (selectedMediaInfo != null)
                MediaInfo = selectedMediaInfo.ToMediaInfo();
        }

        /// <summary>
        /// Same as the previous constructor but takes one MediaInfo, which the chained constructor
        /// wraps as the only, selected alternative.
        /// </summary>
        public Booking(string publicId, string publicOrderId, DateTime date, int hour, int block, int position, BookingPositionType positionType, OrderType orderType,
            string offerFormat, string adType, decimal soldLength, decimal pricePerSecond, decimal stationPricePerSecond, decimal realLength, MediaInfo mediaInfo,
            BookingSplitType splitType, string parentId, string predecessorId, string originId, DateTime? broadcastTime, PriceInformation priceInfo, long? actualBlockId, long? optimizerParameterId)
            : this(publicId, publicOrderId, date, hour, block, position, positionType, orderType, offerFormat, adType, soldLength, pricePerSecond, stationPricePerSecond, realLength, mediaInfo, splitType, parentId, predecessorId, originId)
        {
            BroadcastTime = broadcastTime;
            PriceInfo = priceInfo;
            ActualBlockId = actualBlockId;
            OptimizerParameterId = optimizerParameterId;
        }

        public Booking(string publicId, string publicOrderId, DateTime date, int hour, int block, int position, BookingPositionType positionType, OrderType orderType,
        string offerFormat, string adType, decimal soldLength, decimal pricePerSecond, decimal stationPricePerSecond, decimal realLength, MediaInfo mediaInfo, BookingSplitType splitType,
        string parentId, string predecessorId, string originId)
            : this(publicId, publicOrderId, date, hour, block, position, positionType, orderType, offerFormat, adType, soldLength, pricePerSecond, stationPricePerSecond)
        {
            RealLength = realLength;
            SplitType = splitType;
            ParentId = parentId;
            PredecessorId = predecessorId;
            OriginId = originId;
            // With a media item, the booking gets a one-entry list holding a new
            // InterchangeableMediaInfo copy of it marked selected. With null, MediaInfo stays null
            // and the list stays the empty one from the field initializer.
            if (mediaInfo != null)
            {
                MediaInfo = mediaInfo;
                InterchangeableMediaInfo intMediaInfo = new InterchangeableMediaInfo(mediaInfo)
                {
                    IsSelectedForBroadcast = true,
                };
                InterchangeableMediaInfos = new InterchangeableMediaInfo[] { intMediaInfo };
            }

        }

        /// <summary>
        /// Backing store for InterchangeableMediaInfos. The initializer runs on construction only.
        /// After DataContractSerializer deserialization without that member the field is null,
        /// which the getter and AddInterchangeableMediaInfos allow for.
        /// </summary>
        protected List<InterchangeableMediaInfo> _interchangeableMediaInfos = new List<InterchangeableMediaInfo>();
        public Booking(string publicId, string publicOrderId, DateTime date, int hour, int block, int position, BookingPositionType positionType, OrderType orderType,
            string offerFormat, string adType, decimal soldLength, decimal pricePerSecond, decimal stationPricePerSecond) {
            this.PublicId = publicId;
            this.PublicOrderId = publicOrderId;
            this.Date = date;
            this.Hour = hour;
            this.Block = block;
            this.Position = position;
            this.OrderType = orderType;
            this.OfferFormat = offerFormat;
            this.PositionType = positionType;
            this.AdType = adType;
            this.SoldLength = soldLength;
            this.PricePerSecond = pricePerSecond;
            this.StationPricePerSecond = stationPricePerSecond;
        }

        [DataMember]
        public string PublicId { get; protected set; }

        [DataMember]
        public string PublicOrderId { get; protected set; }

        [DataMember]
        public DateTime Date { get; protected set; }

        [DataMember]
        public int Hour { get; protected set; }

        [DataMember]
        public int Block { get; protected set; }

        [DataMember]
        public int Position { get; protected set; }

        [DataMember]
        public BookingPositionType PositionType { get; protected set; }

        [DataMember]
        public OrderType OrderType { get; protected set; }

        [DataMember]
        public string OfferFormat { get; protected set; }

        [DataMember]
        public string AdType { get; protected set; }

        [DataMember]
        public decimal SoldLength { get; protected set; }

        [DataMember]
        public decimal PricePerSecond { get; protected set; }

        [DataMember]
        public decimal StationPricePerSecond { get; protected set; }

        [DataMember]
        public decimal RealLength { get; protected set; }

        [DataMember]
        public MediaInfo MediaInfo { get; set; }

        /// <summary>
        /// Order = 2 places this member after all unordered Booking members in the serialized form.
        /// The getter hands out a fresh array, so editing it leaves the booking unchanged, and it
        /// returns null when the list is null.
        /// </summary>
        [DataMember(Order = 2)]
        public InterchangeableMediaInfo[] InterchangeableMediaInfos {
			get { return _interchangeableMediaInfos?.ToArray(); }
			// Replaces the whole list with a copy of the given entries, and null clears it to
			// empty. MediaInfo is not touched here.
			set {
				_interchangeableMediaInfos = new List<InterchangeableMediaInfo>();
				if (value == null) {
					return;
				}

				_interchangeableMediaInfos.AddRange(value);
			}
		}

		/// <summary>
		/// Appends one entry as it is, with no check for duplicates or a second selected item, and
		/// leaves MediaInfo alone.
		/// </summary>
		public void AddInterchangeableMediaInfos(InterchangeableMediaInfo interchangeableMediaInfos){
            if (_interchangeableMediaInfos == null)
                _interchangeableMediaInfos = new List<InterchangeableMediaInfo>();
            _interchangeableMediaInfos.Add(interchangeableMediaInfos);
        }
        [DataMember]
        public BookingSplitType SplitType { get; protected set; }

        [DataMember]
        public string ParentId { get; protected set; }

        [DataMember]
        public string PredecessorId { get; protected set; }

        [DataMember]
        public string OriginId { get; protected set; }

        [DataMember]
        public DateTime? BroadcastTime { get; protected set; }

        [DataMember]
        public PriceInformation PriceInfo { get; protected set; }

        [DataMember]
        public long? ActualBlockId { get; protected set; }

        [DataMember]
        public long? OptimizerParameterId { get; protected set; }


    }
}
