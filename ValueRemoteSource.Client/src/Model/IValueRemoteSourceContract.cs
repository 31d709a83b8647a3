/*
 * WCF contract with a one-way push of changed tree nodes and a request-reply call that returns the
 * full node array.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace ValueRemoteSource.Client.Model
{
    [ServiceContract]
    public interface IValueRemoteSourceContract
    {
        [OperationContract(IsOneWay = true)]
        void ReceivedChanges(IEnumerable<PropertyTreeNodeContract> changedItems);

        [OperationContract]
        PropertyTreeNodeContract[] GetNodes();
    }
}
