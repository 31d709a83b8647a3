/*
 * A serializable property identified only by a string Id: the parameterless constructor assigns a
 * fresh GUID string, and Clone copies the existing Id unchanged.
 */
using TORBEVIA.Schedule.Types;
using System;
using System.Runtime.Serialization;

namespace PlayerContract
{
    [DataContract(Namespace = Constants.Namespace)]
    public class DefaultPropertyImpl : IProperty
    {
        public DefaultPropertyImpl() { Id = Guid.NewGuid().ToString(); }
        public DefaultPropertyImpl(string id) { Id = id; }

        [DataMember]
        public string Id { get; set; }

        public object Clone() { return new DefaultPropertyImpl() { Id = this.Id }; }

    }
}
