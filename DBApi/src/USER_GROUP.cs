/*
 * Describes a serializable link row holding a group id and a user id. Only the three ids are in
 * the data contract, so a serialized row carries neither the GROUPS nor the USERS object.
 */
namespace DBApi
{
    using System.Runtime.Serialization;

    [DataContractAttribute(Namespace = "http://solrovan.ru")]
    public class USER_GROUP
    {
        [DataMemberAttribute()]
        public int id { get; set; }
        [DataMemberAttribute()]
        public int group_id { get; set; }
        [DataMemberAttribute()]
        public int user_id { get; set; }
    
        /// <summary>
        /// Virtual and not marked [DataMember], so these references can be overridden in a derived
        /// type but are dropped on serialization.
        /// </summary>
        public virtual GROUPS GROUPS { get; set; }
        public virtual USERS USERS { get; set; }
    }
}
