/*
 * Describes a serializable user record holding login, password, name, description and an optional
 * Disabled value, along with a collection of group links. The constructor sets that collection to
 * an empty HashSet, and because it lacks [DataMember] it is never part of the serialized form.
 */
namespace DBApi
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContractAttribute(Namespace = "http://solrovan.ru")]
    public class USERS
    {
        /// <summary>
        /// Without this assignment USER_GROUP would start as null and adding a link to a new user
        /// would throw.
        /// </summary>
        public USERS()
        {
            this.USER_GROUP = new HashSet<USER_GROUP>();
        }

        [DataMemberAttribute()]
        public int id { get; set; }
        [DataMemberAttribute()]
        public string Login { get; set; }
        [DataMemberAttribute()]
        public string password { get; set; }
        [DataMemberAttribute()]
        public string FullName { get; set; }
        [DataMemberAttribute()]
        public string Description { get; set; }
        /// <summary>
        /// Nullable, so null is distinct from 0 here.
        /// </summary>
        [DataMemberAttribute()]
        public Nullable<int> Disabled { get; set; }
    
        public virtual ICollection<USER_GROUP> USER_GROUP { get; set; }
    }
}
