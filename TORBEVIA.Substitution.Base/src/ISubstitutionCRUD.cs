/*
 * Defines the session-bound WCF contract for listing, reading, creating, editing, deleting and
 * enabling substitution types, and for looking up their schedules, categories and current states.
 * Faults declared with ConnectionException reach clients as FaultException<ConnectionException>.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using D3Services.Base;
using DBApi;

namespace TORBEVIA.Substitution.Base
{
    /// <summary>
    /// SessionMode.Required needs a binding that supports sessions, so calls from one client proxy
    /// share a single service session.
    /// </summary>
    [ServiceContract(Namespace = "http://broadcast.example", SessionMode = SessionMode.Required)]
    public interface ISubstitutionCRUD : IDisposable
    {
        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        bool CheckComponent(int ver);

        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        List<SUBSTITUTION_TYPES> GetItems();

        /// <summary>
        /// Returns one state container per int key; this is the only operation here that declares
        /// no ConnectionException fault.
        /// </summary>
        [OperationContract]
        Dictionary<int, SubstitutionStateContainer> GetItemsState();

        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        List<SUBSTITUTION_TO_SCHEDULES> GetItemsToSchedule(List<int> typeIds);
        
        /// <summary>
        /// Maps each requested schedule id to a string.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        Dictionary<int, string> GetSchedules(List<int> scheduleIds);

        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        Dictionary<int, string> GetCategories(List<int> categoriesId);

        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        SUBSTITUTION_TYPES GetItem(int typeId);

        /// <summary>
        /// The schedule names travel beside the type object rather than inside it, both here and in
        /// Edit.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ConnectionException))]
        bool Create(SUBSTITUTION_TYPES subType, List<string> scheduleNames);

        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        bool Edit(SUBSTITUTION_TYPES subType, List<string> scheduleNames);

        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        bool Delete(int id);

        [OperationContract]
        [FaultContract(typeof(ConnectionException))]
        bool SwitchState(int typeId, bool enable);
    }
}
