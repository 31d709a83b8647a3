/*
 * Pairs one state snapshot with its setting item as a single serializable result.
 */
using System.Runtime.Serialization;

namespace TORBEVIA.LORVIRO.Base
{
    [DataContract(Namespace = "http://solrovan.example")]
    public class LORVIROData
    {
        [DataMember]
        public ObbeVexStateEx State;

        [DataMember]
        public LORVIROSettingItem Setting;

        /// <summary>
        /// DataContractSerializer does not run this constructor when it deserializes.
        /// </summary>
        public LORVIROData(ObbeVexStateEx state, LORVIROSettingItem setting)
        {
            State = state;
            Setting = setting;
        }
    }
}
