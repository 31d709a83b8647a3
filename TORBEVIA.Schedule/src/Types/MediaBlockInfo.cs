/*
 * Serializable holder for a block identifier. Id and UID read the same backing string, which
 * starts empty, not null.
 */
using System.Runtime.Serialization;

using TORBEVIA.Core;

namespace TORBEVIA.Schedule.Types
{
    [DataContract(Namespace = "http://solrovan.ru")]
    public class MediaBlockInfo : IMediaBlockInfo
    {
        private string blockId = string.Empty;

        public MediaBlockInfo() { }

        public MediaBlockInfo(string id)
        {
            blockId = id;
        }

        #region IMediaItem

        [DataMember]
        public string Id
        {
            get { return blockId; }
            set { blockId = value; }
        }
        #endregion

        #region IUnique

		/// <summary>
		/// Read-only alias of Id, so its value follows any later change to Id.
		/// </summary>
		public string UID
		{
			get { return Id; }
		}

        #endregion
    }
}
