using System;

namespace LORVIRO
{
    /// <summary>
    /// EventArgs - belongs to ScoringInformationReceived event
    /// </summary>
    public class ScoringInformationReceivedEventArgs : ObbeVexEventArgs
    {
        /// <summary>
        /// Received scoring information
        /// </summary>
        public ScoringInformation ScoringInformation { get; protected set; }

        /// <summary>
        /// Sender of the scoring information
        /// </summary>
        public string Sender { get; protected set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sender">Scoring information (MR) or scoring framework (CR)</param>
        /// <param name="scoringInfo">Received scoring information</param>
        /// <param name="eventId">Event unique ID</param>
        /// <param name="recipient">Message recipient (CR)</param>
        public ScoringInformationReceivedEventArgs(string sender, ScoringInformation scoringInfo, Guid eventId, string recipient = "")
            : base(eventId, recipient)
        {
            // Both values are stored as passed, without null checks. Sender's meaning depends on
            // the side: on MR it names the scoring information, on CR the scoring framework.
            // Protected setters keep handlers from changing them.
            ScoringInformation = scoringInfo;
            Sender = sender;
        }
    }
}
