/*
 * Operation state with a string id, a settable outcome, a getter-only command-state list and an
 * AddCommandState method.
 */
using System.Collections.Generic;

namespace TORBEVIA.Schedule.Types
{
    public interface IEditOperationState
    {
      string OperationId { get; }
      EditOperationStateType State { get; set; }


      List<EditCommandState> EditCommandStates { get; }
      void AddCommandState(EditCommandState cmdState);
    }
}
