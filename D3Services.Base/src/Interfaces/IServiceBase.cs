/*
 * Contract for duplex services: one-way Subscribe and Unsubscribe, plus a request-reply Ping, so a
 * dead connection throws at the caller.
 */
using System.ServiceModel;

namespace D3Services.Base.Interfaces
{
    [ServiceContract(Namespace = "http://solrovan.ru")]
    public interface IServiceBase
    {
        [OperationContract(IsOneWay = true)]
        void Subscribe();

        [OperationContract(IsOneWay = true)]
        void Unsubscribe();

        [OperationContract(IsOneWay = false)]
        void Ping();
    }
}
