using System.Runtime.Serialization;

namespace LORVIRO
{
    /// <summary>
    /// Without IsReference, an instance shared by several media items is written out in full at
    /// each place and read back as separate objects.
    /// </summary>
    [DataContract(Namespace = "LORVIRO 1.0")]
    public class CopyrightCollectingSocietyInfo
    {

        public CopyrightCollectingSocietyInfo(CopyrightCollectingSociety copyrightCollectingSociety, decimal musicLength, string musicTitle, string composer, string publisher)
        {
            this.CopyrightCollectingSociety = copyrightCollectingSociety;
            this.MusicLength = musicLength;
            this.Composer = composer;
            this.MusicTitle = musicTitle;
            this.Publisher = publisher;
        }

        [DataMember]
        public CopyrightCollectingSociety CopyrightCollectingSociety { get; protected set; }

        [DataMember]
        public decimal MusicLength { get; protected set; }

        [DataMember]
        public string MusicTitle { get; protected set; }

        [DataMember]
        public string Composer { get; protected set; }

        [DataMember]
        public string Publisher { get; protected set; }

    }
}
