using System;
using System.Runtime.Serialization;

namespace LORVIRO
{
    /// <summary>
    /// KnownType lets a member typed MediaInfo, such as Booking.MediaInfo, carry an
    /// InterchangeableMediaInfo and read it back as one.
    /// </summary>
    [DataContract(Namespace = "LORVIRO 1.0", IsReference = true)]
    [KnownType(typeof(InterchangeableMediaInfo))]
    public class MediaInfo
    {

        public MediaInfo(string publicId, Guid? guid, string name, string fileExtension, Product product, decimal realLength, DateTime? removalDate,
    DateTime? deactivationDate, CopyrightCollectingSocietyInfo copyrightCollectingSocietyInfo) : this(publicId, guid, name, fileExtension, product, realLength, removalDate, deactivationDate)
        {
            this.CopyrightCollectingSocietyInfo = copyrightCollectingSocietyInfo;
        }

        public MediaInfo(string publicId, Guid? guid, string name, string fileExtension, Product product, decimal realLength, DateTime? removalDate,
            DateTime? deactivationDate) : this(publicId, name, product, realLength)
        {
            this.GUId = guid;
            this.FileExtension = fileExtension;
            this.RemovalDate = removalDate;
            this.DeactivationDate = deactivationDate;
        }

        public MediaInfo(string publicId, string name, Product product, decimal realLength)
        {
            this.PublicId = publicId;
            this.Name = name;
            this.Product = product;
            this.RealLength = realLength;
        }

        [DataMember]
        public string PublicId { get; protected set; }

        [DataMember]
        public Guid? GUId { get; protected set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string FileExtension { get; set; }

        [DataMember]
        public Product Product { get; set; }

        [DataMember]
        public decimal RealLength { get; protected set; }

        [DataMember]
        public DateTime? RemovalDate { get; protected set; }

        [DataMember]
        public DateTime? DeactivationDate { get; protected set; }

        [DataMember]
        public CopyrightCollectingSocietyInfo CopyrightCollectingSocietyInfo { get; protected set; }

    }
}
