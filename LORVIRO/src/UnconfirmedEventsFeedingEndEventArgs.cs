using System;

namespace LORVIRO
{
    /// <summary>
    /// EventArgs - belongs to UnconfirmedEventsFeedingEnd event
    /// </summary>
    public class UnconfirmedEventsFeedingEndEventArgs : ObbeVexEventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eventId">Event unique ID</param>
        /// <param name="recipient">Message recipient (CR)</param>

        public UnconfirmedEventsFeedingEndEventArgs(Guid eventId, string recipient = "") : base(eventId, recipient) { }
    }
}
