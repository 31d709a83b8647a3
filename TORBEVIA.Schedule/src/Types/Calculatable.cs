/*
 * Serializable holder for one PlayerInfo, set at construction and exposed read-only; the private
 * field is what gets serialized.
 */
using System.Runtime.Serialization;

namespace TORBEVIA.Schedule.Types
{
    [DataContract(Namespace="http://solrovan.ru")]
    public class Calculatable : ICalculatable
    {
        [DataMember]
        private PlayerInfo playerInfo;

        public Calculatable(PlayerInfo info)
        {           
            playerInfo = info;
        }

        public PlayerInfo PlayerInfo { get { return playerInfo; } }
    }
}
