/*
 * Reports the status of an object of a given ObjectType, with an optional price and validity date.
 * The status is stored and serialized as a plain int, and Status is a typed view over it.
 */
using System;
using System.Runtime.Serialization;

namespace LORVIRO
{
    [DataContract(Namespace = "LORVIRO 1.0", IsReference = true)]
    public class ObjectStatus
    {
        /// <summary>
        /// Internal constructor for raw values. A number not defined in ObjectStatusType is
        /// replaced by Unspecified, so Status reads a named value. Example: 999, if undefined, is
        /// stored as (int)ObjectStatusType.Unspecified.
        /// </summary>
        internal ObjectStatus(string publicId, string publicObjectId, int statusIntValue, ObjectType objectType, DateTime? validUntil, decimal? price)
        {
            this.PublicId = publicId;
            this.PublicObjectId = publicObjectId;
            if (!Enum.IsDefined(typeof(ObjectStatusType), statusIntValue))
            {
                statusIntValue = (int)ObjectStatusType.Unspecified;
            }
            this.StatusIntValue = statusIntValue;
            this.ValidUntil = validUntil;
            this.ObjectType = objectType;
            this.Price = price;
        }

        public ObjectStatus(string publicId, string publicObjectId, ObjectStatusType status, ObjectType objectType, DateTime? validUntil, decimal? price)
        {
            this.PublicId = publicId;
            this.PublicObjectId = publicObjectId;
            this.Status = status;
            this.ValidUntil = validUntil;
            this.ObjectType = objectType;
            this.Price = price;
        }

        [DataMember]
        public string PublicId { get; protected set; }

        [DataMember]
        public string PublicObjectId { get; protected set; }

        /// <summary>
        /// Only this int goes into the serialized form. Status is not a DataMember, so a received
        /// number outside the enum comes back as that number cast to ObjectStatusType.
        /// </summary>
        [DataMember]
        private int StatusIntValue { get; set; }
        public ObjectStatusType Status
        {
            get { return (ObjectStatusType)StatusIntValue; }
            protected set
            {
                StatusIntValue = (int)value;
            }
        }

        [DataMember]
        public ObjectType ObjectType { get; protected set; }

        [DataMember]
        public decimal? Price { get; protected set; }

        [DataMember]
        public DateTime? ValidUntil { get; protected set; }
    }
}
