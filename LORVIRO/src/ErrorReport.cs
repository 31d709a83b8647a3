/*
 * Describes an error about one object, identified by its ObjectType and public id, with a message
 * text. All values are fixed at construction.
 */
using System.Runtime.Serialization;

namespace LORVIRO
{
    [DataContract(Namespace = "LORVIRO 1.0", IsReference = true)]
    public class ErrorReport
    {
        public ErrorReport(ObjectType objectType, string publicId, string message)
        {
            ObjectType = objectType;
            PublicId = publicId;
            Message = message;
        }

        [DataMember]
        public ObjectType ObjectType { get; protected set; }

        [DataMember]
        public string PublicId { get; protected set; }

        [DataMember]
        public string Message { get; protected set; }
    }
}
