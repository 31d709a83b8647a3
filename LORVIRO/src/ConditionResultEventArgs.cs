using System;

namespace LORVIRO
{
    /// <summary>
    /// EventArgs - belongs to ConditionResultArrived event
    /// </summary>
    public class ConditionResultEventArgs : ObbeVexEventArgs
    {
        /// <summary>
        /// Condition result
        /// </summary>
        public ConditionResult Result { get; protected set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="result">Condition result</param>
        /// <param name="eventId">Event unique ID</param>
        /// <param name="recipient">Message recipient (CR)</param>
        public ConditionResultEventArgs(ConditionResult result, Guid eventId, string recipient = "")
            : base(eventId, recipient)
        {
            // The result is stored as passed, with no null check, so handlers of
            // ConditionResultArrived must allow for a null Result. The setter is protected, so
            // only derived classes can replace it.
            Result = result;
        }
    }
}
