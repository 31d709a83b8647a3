/*
 * Attaches scoring key/value pairs to an object identified by public id and ObjectType.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LORVIRO
{
    [DataContract(Namespace = "LORVIRO 1.0", IsReference = true)]
    public class ScoringInformation
    {
        public ScoringInformation(string referencedPublicId, ObjectType referencedObjectType, IDictionary<string, string> elements)
        {
            ReferencedPublicId = referencedPublicId;
            ReferencedObjectType = referencedObjectType;
            ScoringElements = elements;
        }

        [DataMember]
        public string ReferencedPublicId { get; protected set; }

        /// <summary>
        /// ReferencedObjectType is serialized through this int, as in ObjectStatus, and the typed
        /// property itself is not a DataMember.
        /// </summary>
        [DataMember]
        private int ObjectTypeIntValue { get; set; }

        public ObjectType ReferencedObjectType { get => (ObjectType)ObjectTypeIntValue; protected set => ObjectTypeIntValue = (int)value; }

        /// <summary>
        /// The dictionary is stored as it is passed and can be replaced later through the public
        /// setter.
        /// </summary>
        [DataMember]
        public IDictionary<string, string> ScoringElements { get; set; }
    }
}
