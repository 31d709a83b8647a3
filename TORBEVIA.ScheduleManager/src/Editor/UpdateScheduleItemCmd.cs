/*
 * Defines the update, remove and move schedule item commands. Each command's ApplyChange passes
 * the command itself to the matching IMediaBlockEditor method and turns the block diff it gets
 * back into a schedule diff through WrapBlockDiff. The move command also carries the id and
 * revision of a block captured when the command is built, plus where to place the item.
 */
using TORBEVIA.Schedule.Types;
using System.Runtime.Serialization;
using TORBEVIA.Schedule.TypesFactory;

namespace TORBEVIA.ScheduleManager.Editor
{
	[DataContract(Namespace = "http://vendor.example")]
	public class UpdateScheduleItemCmd: EditScheduleItemCommand, IApplyEditChange
	{
		public UpdateScheduleItemCmd(ScheduleItem schedItem,
			                         EditOperationInfo operationInfo): base(schedItem, operationInfo, EditCommandType.UpdateElementCmd) { }

		public IMediaScheduleDif ApplyChange(IMediaBlockEditor blockEditor)
		{
			IMediaBlockDif blockDiff = blockEditor.UpdateScheduleItem(this);
			return WrapBlockDiff(blockDiff);
		}
	}

	[DataContract(Namespace = "http://vendor.example")]
	public class RemoveScheduleItemCmd: EditScheduleItemCommand, IApplyEditChange
	{
		public RemoveScheduleItemCmd(ScheduleItem schedItem,
									 EditOperationInfo operationInfo) : base(schedItem, operationInfo, EditCommandType.RemoveElementCmd) { }

		public IMediaScheduleDif ApplyChange(IMediaBlockEditor blockEditor)
		{
			IMediaBlockDif blockDiff = blockEditor.RemoveScheduleItem(this);
			return WrapBlockDiff(blockDiff);
		}
	}

	[DataContract(Namespace = "http://vendor.example")]
	public class MoveScheduleItemCmd: EditScheduleItemCommand, IApplyEditChange
	{
		/// <summary>
		/// The DataMember names are the serialized names, so renaming them breaks existing
		/// payloads, while renaming the fields does not.
		/// </summary>
		[DataMember(Name = "MediaBlockToMoveId")]
		string mediaBlockToMoveId;

		[DataMember(Name= "MediaBlockRevision")]
		uint mediaBlockToMoveRevision;

		/// <summary>
		/// The block's id and revision are copied into fields here, so later changes to the block
		/// object do not alter the command.
		/// </summary>
		public MoveScheduleItemCmd(ScheduleItem schedItem,
		                           MediaBlock blockToMove,
		                           EditOperationInfo operationInfo,
		                           uint? inBlockId,
		                           bool insertAfter): base(schedItem, operationInfo, EditCommandType.MoveElementCmd)
		{
			mediaBlockToMoveId = blockToMove.Id;
			mediaBlockToMoveRevision = blockToMove.Revision;

			InBlockId = inBlockId;
			InsertAfter = insertAfter;
		}

		public string MediaBlockToMoveId
		{
			get { return mediaBlockToMoveId; }
		}

		public uint MediaBlockToMoveRevision
		{
			get { return mediaBlockToMoveRevision; }
		}

		/// <summary>
		/// The private setters still let the data contract serializer fill these properties on
		/// deserialization.
		/// </summary>
		[DataMember]
		public uint? InBlockId
		{
			get; private set;
		}

		[DataMember]
		public bool InsertAfter
		{
			get; private set;
		}

		/// <summary>
		/// When MediaBlockToMoveId equals MediaBlockId, the move stays inside one block; otherwise
		/// the editor's block-to-block move is used.
		/// </summary>
		public IMediaScheduleDif ApplyChange(IMediaBlockEditor blockEditor)
		{
			if (MediaBlockToMoveId == MediaBlockId)
			{
				IMediaBlockDif blockDif = blockEditor.MoveScheduleItemInsideBlock(this);
				return WrapBlockDiff(blockDif);
			}

			var blockDiffs = blockEditor.MoveScheduleItemFromBlockToBlock(this);
			return WrapBlockDiff(blockDiffs);
		}
	}
}
