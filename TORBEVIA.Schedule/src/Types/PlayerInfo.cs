/*
 * Serializable list of PlayerItemInfo entries. Items can only be appended, through AddItem, and
 * PlayerItems returns the same list object that is serialized as the private data member.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using TORBEVIA.Media;

namespace TORBEVIA.Schedule.Types
{
    [DataContract(Namespace="http://solrovan.ru")]
    public class PlayerInfo : IPlayerInfo
    {
        public PlayerInfo() : base()
        {            
        }

        public IEnumerable<PlayerItemInfo> PlayerItems
        {
            get
            {
                return this.infoItems;
            }
            
        }

        public void AddItem(PlayerItemInfo itemInfo)
        {
            infoItems.Add(itemInfo);
        }

        [DataMember]
        private List<PlayerItemInfo> infoItems = new List<PlayerItemInfo>();

    }
}
