/*
 * Each operation state holds an id, a state value and an ordered list of command states, and each
 * command state holds an id, a state value and an optional info object. The fields are private but
 * marked as data members, so the contract serializer reads and writes them directly. After
 * construction only State and the command list can change. Commands are added through
 * AddCommandState or directly on the list.
 */
namespace TORBEVIA.Schedule.Types
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using NetHelpers;

    [DataContract(Namespace="http://solrovan.ru")]
    public class EditOperationState : IEditOperationState
    {
        [DataMember]
        private string operationId;

        /// <summary>
        /// New operations start as Executed.
        /// </summary>
        [DataMember]
        private EditOperationStateType operationState = EditOperationStateType.Executed;

        [DataMember]
        private List<EditCommandState> commandStates = new List<EditCommandState>();

        /// <summary>
        /// The id is stored as given, with no null or empty check.
        /// </summary>
        public EditOperationState(string operationId)
        {
            this.operationId = operationId;
        }

        public EditOperationStateType State { get { return operationState; } set { operationState = value; } }
        public string OperationId { get { return operationId; } }
        /// <summary>
        /// Returns the live list, so changes made by callers alter the serialized state.
        /// </summary>
        public List<EditCommandState> EditCommandStates { get{ return commandStates; } }

        /// <summary>
        /// List.Add accepts null and duplicate entries and keeps insertion order.
        /// </summary>
        public void AddCommandState(EditCommandState cmdState)
        {
            commandStates.Add(cmdState);
        }
    }

    /// <summary>
    /// KnownType lets the info field carry the Ext subtype through serialization.
    /// </summary>
    [DataContract(Namespace = "http://solrovan.ru")]
    [KnownType(typeof(TORBEVIA.ScheduleManager.Editor.EditOperationInfoExt))]
    public class EditCommandState : IEditCommandState
    {
        /// <summary>
        /// With no info given, the command state serializes a null info field.
        /// </summary>
        public EditCommandState(string cmdId, EditCommandStateType state, TORBEVIA.ScheduleManager.Editor.EditOperationInfo info=null)
        {
            editCmdId = cmdId;
            cmdStateType = state;
            cmdOperationInfo = info;
        }

        [DataMember]
        private string editCmdId;

        [DataMember]
        private EditCommandStateType cmdStateType;
       
        [DataMember]
        private TORBEVIA.ScheduleManager.Editor.EditOperationInfo cmdOperationInfo;

        public string EditCmdId { get { return editCmdId; } }
        public EditCommandStateType CommandStateType { get { return cmdStateType; } }
        public TORBEVIA.ScheduleManager.Editor.EditOperationInfo CommandOperationInfo { get { return cmdOperationInfo; } }

	    public override string ToString()
	    {
		    return ObjectToStringExpander.Expand(this);
	    }
    }
}
