/*
 * Extends MediaInfo with an IsSelectedForBroadcast flag, so a booking can hold several candidate
 * media and mark the one its MediaInfo is taken from. The constructors mirror the MediaInfo ones
 * plus the flag, one of them copying an existing MediaInfo. ToMediaInfo turns an entry back into a
 * plain MediaInfo.
 */
using System;
using System.Runtime.Serialization;

namespace LORVIRO
{
    [DataContract(Namespace = "LORVIRO 1.0", IsReference = true)]
    public class InterchangeableMediaInfo : MediaInfo
    {
        /// <summary>
        /// Copies every MediaInfo value into a new object, and the flag starts false. A null
        /// mediaInfo throws NullReferenceException when its members are read.
        /// </summary>
        public InterchangeableMediaInfo(MediaInfo mediaInfo)
            : base(mediaInfo.PublicId, mediaInfo.GUId, mediaInfo.Name, mediaInfo.FileExtension, mediaInfo.Product, mediaInfo.RealLength, mediaInfo.RemovalDate,
            mediaInfo.DeactivationDate, mediaInfo.CopyrightCollectingSocietyInfo)
        {
        }

        public InterchangeableMediaInfo(string publicId, Guid? guid, string name, string fileExtension, Product product, decimal realLength, DateTime? removalDate,
            DateTime? deactivationDate, CopyrightCollectingSocietyInfo copyrightCollectingSocietyInfo, bool isSelectedForBroadcast)
            : base(publicId, guid, name, fileExtension, product, realLength, removalDate, deactivationDate, copyrightCollectingSocietyInfo)
        {
            this.IsSelectedForBroadcast = isSelectedForBroadcast;
        }

        public InterchangeableMediaInfo(string publicId, Guid? guid, string name, string fileExtension, Product product, decimal realLength, DateTime? removalDate,
            DateTime? deactivationDate, bool isSelectedForBroadcast)
            : base(publicId, guid, name, fileExtension, product, realLength, removalDate, deactivationDate)
        {
            this.IsSelectedForBroadcast = isSelectedForBroadcast;
        }

        public InterchangeableMediaInfo(string publicId, string name, Product product, decimal realLength, bool isSelectedForBroadcast)
            : base(publicId, name, product, realLength)
        {
            this.IsSelectedForBroadcast = isSelectedForBroadcast;
        }

        /// <summary>
        /// Returns a new base-class object with the same values and without the flag, so a
        /// booking's MediaInfo built from it is not the list entry itself.
        /// </summary>
        public MediaInfo ToMediaInfo()
        {
            return new MediaInfo(PublicId, GUId, Name, FileExtension, Product, RealLength, RemovalDate, DeactivationDate, CopyrightCollectingSocietyInfo);
        }

        [DataMember]
        public bool IsSelectedForBroadcast { get; set; }
    }
}
