/*
 * WCF contract for the licence service. Every operation takes a licence token string, sessions are
 * required, and ILicenceCallback is the duplex callback contract.
 */
using System.ServiceModel;
using TORBEVIA.Core;
using D3Services.Base.Interfaces;

namespace TORBEVIA.Licence.Base.Interfaces
{
    [ServiceContract(Namespace = "http://solrovan.ru", CallbackContract = typeof(ILicenceCallback), SessionMode = SessionMode.Required)]
    public interface ILicenceService : IServiceBase
    {
        [OperationContract]
        LicenceInfo GetLicenceInfo(string licence_token);

        [OperationContract]
        bool Increment(string licence_token);

        [OperationContract]
        bool Decrement(string licence_token);
    }
}
