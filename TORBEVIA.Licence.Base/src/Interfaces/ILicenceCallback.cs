/*
 * Defines the one-way Test callback the licence service may invoke on clients.
 */
using System.ServiceModel;

namespace TORBEVIA.Licence.Base.Interfaces
{
    [ServiceContract(Namespace = "http://solrovan.ru")]    
    public interface ILicenceCallback
    {
        [OperationContract(IsOneWay = true)]
        void Test();
    }
}
