/*
 * Defines serializable edit commands that are applied to a media block editor. Each concrete
 * command's ApplyChange passes itself to the editor method for its kind and wraps the returned
 * block diff in a schedule diff. Block commands carry a whole MediaBlock. Schedule item commands
 * carry a cloned item plus the edited block's id and revision, with the item's block link cleared.
 * KnownType attributes let the data contract serializer round-trip each subclass where a base type
 * is declared.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using TORBEVIA.Core;
using LogLevelEnum = TORBEVIA.Core.LogLevelEnum;

using TORBEVIA.Schedule.Types;
using TORBEVIA.Schedule.TypesFactory;

namespace TORBEVIA.ScheduleManager.Editor
{
	/// <summary>
	/// Base for all commands, holding the command id, kind and operation info. MediaBlock throws
	/// here, and MediaBlockId and MediaBlockRevision read through it, so a subclass must override
	/// whichever block accessors get called.
	/// </summary>
	[DataContract(Namespace = "http://mediaschedule.example")]
	[KnownType(typeof(EditScheduleItemCommand))]
	[KnownType(typeof(EditBlockCommand))]
	public class EditCommandBase : IEditCommand
	{
		/// <summary>
		/// Each constructed command gets a new GUID; as a data member it survives serialization, so
		/// both sides see the same Id.
		/// </summary>
		[DataMember]
		private string _cmdId;
		[DataMember]
		private EditCommandType _commandType;
		[DataMember]
		protected EditOperationInfo _editOperationInfo;

		/// <summary>
		/// operationInfo is required; cmdType defaults to UndefinedCmd.
		/// </summary>
		public EditCommandBase(EditOperationInfo operationInfo, EditCommandType cmdType = EditCommandType.UndefinedCmd)
		{
			if (operationInfo == null)
				throw new ArgumentNullException();

			_editOperationInfo = operationInfo;
			_commandType = cmdType;
			_cmdId = Guid.NewGuid().ToString();
		}

		#region IEditOperation

		public string Id
		{
			get
			{
				return _cmdId;
			}
		}

		public virtual IMediaBlock MediaBlock
		{
			get
			{
				throw new NotImplementedException();
			}
		}

		public virtual string MediaBlockId
		{
			get
			{
				return MediaBlock.Id;
			}
		}

		public virtual uint MediaBlockRevision
		{
			get
			{
				return MediaBlock.Revision;
			}
		}

		public EditCommandType CommandType
		{
			get
			{
				return _commandType;
			}
		}

		#endregion 

		public EditOperationInfo OperationInfo
		{
			get { return _editOperationInfo; }
		}

		#region Help
		/// <summary>
		/// A null block diff still yields an empty schedule diff, never null.
		/// </summary>
		protected IMediaScheduleDif WrapBlockDiff(IMediaBlockDif blockDiff)
		{
			var diff = new MediaScheduleDif();
			if (blockDiff != null)
				diff.AddDiffItem(blockDiff);
			return diff;
		}

		/// <summary>
		/// A null list yields an empty diff; otherwise entries go to AddDiffItem in list order.
		/// </summary>
		protected IMediaScheduleDif WrapBlockDiff(List<IMediaBlockDif> blockDiffs)
		{
			var diff = new MediaScheduleDif();
			if (blockDiffs == null)
				return diff;
			foreach (var item in blockDiffs)
			{
				diff.AddDiffItem(item);
			}
			return diff;
		}
		#endregion
	}

	//EditBlockCommand
	[DataContract(Namespace = "http://mediaschedule.example")]
	[KnownType(typeof(AddBlockCmd))]
	[KnownType(typeof(UpdateBlockCmd))]
	[KnownType(typeof(RemoveBlockCmd))]
	[KnownType(typeof(SplitBlockCmd))]
	public class EditBlockCommand : EditCommandBase
	{
		/// <summary>
		/// Serialized as the concrete MediaBlock type; the constructor rejects null.
		/// </summary>
		[DataMember]
		protected MediaBlock mediaBlock;

		public EditBlockCommand(MediaBlock block, EditOperationInfo operationInfo, EditCommandType cmdType) :
			base(operationInfo, cmdType)
		{
			if (block == null)
				throw new ArgumentNullException();

			mediaBlock = block;
		}

		public override IMediaBlock MediaBlock
		{
			get { return mediaBlock; }
		}
	}

	//AddBlockCmd
	[DataContract(Namespace = "http://mediaschedule.example")]
	public class AddBlockCmd : EditBlockCommand, IApplyEditChange
	{
		public AddBlockCmd(MediaBlock block, EditOperationInfo operationInfo) : base(block, operationInfo, EditCommandType.AddBlockCmd)
		{
		}

		/// <summary>
		/// Passes this command to the editor, so the editor reads the block and operation info from
		/// it.
		/// </summary>
		public IMediaScheduleDif ApplyChange(IMediaBlockEditor blockEditor)
		{
			IMediaBlockDif blocDif = blockEditor.AddBlock(this);
			return WrapBlockDiff(blocDif);
		}
	}

	//UpdateBlockCmd
	[DataContract(Namespace = "http://mediaschedule.example")]
	public class UpdateBlockCmd : EditBlockCommand, IApplyEditChange
	{
		public UpdateBlockCmd(MediaBlock block, EditOperationInfo operationInfo) : base(block, operationInfo, EditCommandType.UpdateBlockCmd)
		{
		}

		public IMediaScheduleDif ApplyChange(IMediaBlockEditor blockEditor)
		{
			var blockDif = blockEditor.UpdateBlock(this);
			return WrapBlockDiff(blockDif);
		}
	}

	//RemoveBlockCmd
	[DataContract(Namespace = "http://mediaschedule.example")]
	public class RemoveBlockCmd : EditBlockCommand, IApplyEditChange
	{
		public RemoveBlockCmd(MediaBlock block, EditOperationInfo operationInfo) : base(block, operationInfo, EditCommandType.RemoveBlockCmd)
		{
		}

		public IMediaScheduleDif ApplyChange(IMediaBlockEditor blockEditor)
		{
			var blockDif = blockEditor.RemoveBlock(this);
			return WrapBlockDiff(blockDif);
		}
	}

	//SplitBlockCmd
	[DataContract(Namespace = "http://mediaschedule.example")]
	public class SplitBlockCmd : EditBlockCommand, IApplyEditChange
	{
		/// <summary>
		/// Besides the block, a split carries an element id and a plan time, both serialized for
		/// the editor's SplitBlock.
		/// </summary>
		public SplitBlockCmd(MediaBlock block, uint elemId, DateTime blockPlanTime, EditOperationInfo operationInfo) :
			base(block, operationInfo, EditCommandType.SplitBlockCmd)
		{
			SplitElemId = elemId;
			BlockPlanTime = blockPlanTime;
		}

		[DataMember]
		public uint SplitElemId { get; private set; }

		[DataMember]
		public DateTime BlockPlanTime { get; private set; }

		public IMediaScheduleDif ApplyChange(IMediaBlockEditor blockEditor)
		{
			var blockDiff = blockEditor.SplitBlock(this);
			return WrapBlockDiff(blockDiff);
		}
	}

	//EditScheduleItemCommand
	[DataContract(Namespace = "http://mediaschedule.example")]
	[KnownType(typeof(InsertScheduleItemCmd))]
	[KnownType(typeof(RemoveScheduleItemCmd))]
	[KnownType(typeof(UpdateScheduleItemCmd))]
	[KnownType(typeof(MoveScheduleItemCmd))]
	public class EditScheduleItemCommand : EditCommandBase
	{
		/// <summary>
		/// Explicit data member names keep the serialized names fixed whatever the fields are
		/// called.
		/// </summary>
		[DataMember(Name = "ScheduleItem")]
		protected ScheduleItem _schItem;
		[DataMember(Name = "MediaBlockId")]
		private string _mediaBlockId = null;
		[DataMember(Name = "MediaBlockRevision")]
		private uint _mediaBlockRevision = 0;

		public EditScheduleItemCommand(ScheduleItem schedItem, EditOperationInfo operationInfo, EditCommandType cmdType) : base(operationInfo, cmdType)
		{
			// schedItem must contain data required to reconstruct a correct ScheduleItem at the server
			if (schedItem == null)
				throw new System.ArgumentNullException();
			// Block id and revision are read from the clone before its Block is cleared below, and
			// afterwards these fields are their only source. The clone's Block must be non-null
			// here.
			_schItem = (ScheduleItem)schedItem.Clone();

			_mediaBlockId = _schItem.Block.Id;
			_mediaBlockRevision = _schItem.Block.Revision;
			// ScheduleItem for block editor always contains a reference to a block that is being edited. Because the reference is sent to the client
			// we must strip the block when ScheduleItem is used as item of an ordinary schedule to prevent cycling serialization
			_schItem.Block = null;
		}

		/// <summary>
		/// Returns the stored clone, whose Block is null.
		/// </summary>
		public IScheduleItem ScheduleItem
		{
			get
			{
				return this._schItem;
			}
		}

		/// <summary>
		/// Id and revision come from the captured fields; MediaBlock itself is not overridden and
		/// still throws for these commands.
		/// </summary>
		public override string MediaBlockId
		{
			get
			{
				return this._mediaBlockId;
			}
		}

		public override uint MediaBlockRevision
		{
			get
			{
				return this._mediaBlockRevision;
			}
		}
	}

	//InsertScheduleItemCmd
	[DataContract(Namespace = "http://mediaschedule.example")]
	public class InsertScheduleItemCmd : EditScheduleItemCommand, IApplyEditChange
	{
		/// <summary>
		/// inBlockId and insertAfter are serialized for the editor's InsertScheduleItem; the
		/// command kind recorded is AddElementCmd.
		/// </summary>
		public InsertScheduleItemCmd(ScheduleItem schedItem, EditOperationInfo operationInfo, uint? inBlockId, bool insertAfter) :
			base(schedItem, operationInfo, EditCommandType.AddElementCmd)
		{
			InBlockId = inBlockId;
			InsertAfter = insertAfter;
		}

		[DataMember]
		public bool InsertAfter { get; private set; }

		[DataMember]
		public uint? InBlockId { get; private set; }

		/// <summary>
		/// Follows the block commands: the editor's InsertScheduleItem result is wrapped into a
		/// schedule diff.
		/// </summary>
		public IMediaScheduleDif ApplyChange(IMediaBlockEditor blockEditor)
		{
			var blockDif = blockEditor.InsertScheduleItem(this);
			return WrapBlockDiff(blockDif);
		}
	}
}
