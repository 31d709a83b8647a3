/*
 * Data-contract implementation of the IOperationTypes interface: a numeric Id paired with a Name.
 */
using Datas = TORBEVIA.Schedule.Types.Interfaces;
using System.Runtime.Serialization;

namespace DBApi
{
    [DataContract(Namespace = "http://media-studio.example")]
    
    public class OperationTypes : Datas.IOperationTypes
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string Name { get; set; }
    }
}
