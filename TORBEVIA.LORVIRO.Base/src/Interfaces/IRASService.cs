/*
 * Declares a session-based duplex service contract and the one-way callback contract the service
 * can call. Its operations read settings and combined state data, and change, clear or act on one
 * schedule's entry, which is chosen by its schedule key string.
 */
using System.Collections.Generic;
using System.ServiceModel;
using TORBEVIA.Core;
using D3Services.Base.Interfaces;

namespace TORBEVIA.LORVIRO.Base.Interfaces
{
    /// <summary>
    /// SessionMode.Required means any binding used with this contract must support sessions, which
    /// a duplex callback contract also needs.
    /// </summary>
    [ServiceContract(
        Namespace = "http://solrovan.example",
        CallbackContract = typeof(IRASServiceCallback),
        SessionMode = SessionMode.Required)]
    public interface IRASService : IServiceBase
    {
        [OperationContract]
        ICollection<LORVIROSettingItem> GetSettings();

        [OperationContract]
        LORVIROSettingItem GetSetting(string scheduleKey);
         
        [OperationContract]
        LORVIROData[] GetData();

        [OperationContract]
        ServiceResponseBase ChangeServiceState(string scheduleKey, bool isEnabled);

        [OperationContract]
        ServiceResponseBase ClearLastError(string scheduleKey);

        /// <summary>
        /// The action, the schedule key and a full setting item are all sent in one call.
        /// </summary>
        [OperationContract]
        ServiceResponseBase ExecuteAction(D3Services.ServiceAction act, string scheduleKey, LORVIROSettingItem item);
    }
    
    [ServiceContract(Namespace = "http://solrovan.example")]
    public interface IRASServiceCallback
    {
        /// <summary>
        /// One-way, so the service does not wait for a reply when it calls Test.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void Test();
    }
}
