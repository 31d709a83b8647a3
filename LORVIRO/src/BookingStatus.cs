/*
 * Holds the status reported for one booking, referenced by PublicBookingId, with an optional price
 * and reservation deadline.
 */
using System;
using System.Runtime.Serialization;

namespace LORVIRO
{
    [DataContract(Namespace = "LORVIRO 1.0", IsReference = true)]
    public class BookingStatus
    {
        public BookingStatus(string publicId, string publicBookingId, BookingStatusType status, decimal? price, DateTime? reservedUntil)
            : this(publicId, publicBookingId, status)
        {
            this.Price = price;
            this.ReservedUntil = reservedUntil;
        }

        /// <summary>
        /// Price and ReservedUntil stay null when this shorter constructor is used. The longer one
        /// chains here before setting them.
        /// </summary>
        public BookingStatus(string publicId, string publicBookingId, BookingStatusType status)
        {
            this.PublicId = publicId;
            this.PublicBookingId = publicBookingId;
            this.Status = status;
        }

        [DataMember]
        public string PublicId { get; protected set; }

        [DataMember]
        public string PublicBookingId { get; protected set; }

        [DataMember]
        public BookingStatusType Status { get; protected set; }

        [DataMember]
        public decimal? Price { get; protected set; }

        [DataMember]
        public DateTime? ReservedUntil { get; protected set; }
    }
}
