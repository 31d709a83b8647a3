using System;
using System.Linq;
using System.Runtime.Serialization;

namespace LORVIRO
{
	/// <summary>
	/// This message to be send from the client on demand of adding conditions for link or unlink operations
	/// </summary>
	[DataContract(Namespace = "LORVIRO 1.0", IsReference = true)]
    public class ConditionResult
    {
		[DataMember]
		public ConditionResultReason Reason { get; protected set; }

		/// <summary>
		/// The guid matching the guid send with the conditionOption message, related to the link or unlink broadcast action
		/// </summary>
		[DataMember]
		public Guid? MessageGUId { get; protected set; }

		[DataMember]
		public string Comment { get; protected set; }

		[DataMember]
		public ConditionRefusalReason? RefusalReason { get; protected set; }

		[DataMember]
		public ConditionInteractionType? InteractionType { get; protected set; }

		/// <summary>
		/// Conditional interaction: sets InteractionType and leaves RefusalReason null.
		/// </summary>
		public ConditionResult(ConditionInteractionType interactionType, Guid? messageGUId, string comment = "") 
		{
			InteractionType = interactionType;
			Reason = ConditionResultReason.ConditionalInteraction;
			MessageGUId = messageGUId;
			Comment = comment;
        }

		/// <summary>
		/// Refusal: sets RefusalReason and leaves InteractionType null. Exactly one of the two is
		/// set, and Reason tells which.
		/// </summary>
		public ConditionResult(ConditionRefusalReason refusalReason, Guid? messageGUId, string comment = "") 
		{
			RefusalReason = refusalReason;
			Reason = ConditionResultReason.ConditionalRefusal;
			MessageGUId = messageGUId;
			Comment = comment;
        }

		/// <summary>
		/// No reason given, so a non-blank comment is the only content. A null, empty or whitespace
		/// comment throws.
		/// </summary>
		public ConditionResult (Guid? messageGUId, string comment) {
			if (String.IsNullOrWhiteSpace(comment))
				throw new ArgumentNullException("comment", "Please provide a comment.");

			Reason = ConditionResultReason.Unspecified;
			MessageGUId = messageGUId;
			Comment = comment;
		}
	}
}
