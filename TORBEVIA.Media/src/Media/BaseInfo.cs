/*
 * Abstract base for serializable descriptors that carry an id, a name and a description; derived
 * info classes pass these up through the constructor and can change them only through the
 * protected setters.
 */
using System;
using System.Runtime.Serialization;

namespace TORBEVIA.Media
{
    [DataContract(Namespace = Constants.NAME_SPACE)]
    public abstract class BaseInfo : IInfo
    {
        protected BaseInfo(string id, string name, string description)
        {
            // Id is assigned before the check, so a null or empty id is stored and then rejected
            // with an exception that names no parameter; name and description may be null.
            if (string.IsNullOrEmpty(Id = id))
            {
                throw new ArgumentNullException();
            }

            Name = name;
            Description = description;
        }

        #region IInfo

        [DataMember]
        public string Id { get; protected set; }

        [DataMember]
        public string Name { get; protected set; }

        [DataMember]
        public string Description { get; protected set; }

        #endregion // IInfo

        #region object overrides
        public override string ToString()
        {
            return string.Format("Id = {0}, Name = {1}, Description = {2}", Id, Name, Description);
        }
        #endregion // object overrides
    }
}
