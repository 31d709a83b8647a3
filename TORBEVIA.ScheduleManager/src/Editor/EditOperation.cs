/*
 * Collects schedule edit commands into an operation with a GUID id and hands that operation to a
 * block store editor to commit. EditOperationBase is the data-contract copy that carries the id,
 * the info and the command list over WCF. The second EditOperation constructor rebuilds a live
 * operation from such a copy and keeps the same id. Commands are appended in the order the Add,
 * Remove, Update, Split, Insert and Move methods are called. Committing has two steps:
 * CommitOperation calls the editor's BeginCommitOperation and EndCommitOperation calls its
 * counterpart, while Dispose raises OnEditOperationDispose.
 */
using TORBEVIA.Core;
using TORBEVIA.Schedule.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using MediaBlockTypes = TORBEVIA.Schedule.TypesFactory;

namespace TORBEVIA.ScheduleManager.Editor
{
	[KnownType(typeof(EditOperation))]
	[DataContract]
	public class EditOperationBase: IEditOperationWcf
	{
		[DataMember]
		string operationId;

		[DataMember]
		EditOperationInfo operationInfo;

		[DataMember]
		IEditOperationItems operationItems;

		/// <summary>
		/// Keeps the source operation itself as the item list; this is null when the source does
		/// not implement IEditOperationItems.
		/// </summary>
		public EditOperationBase(IEditOperation editOperation)
		{
			this.operationId = editOperation.Id;
			this.operationInfo = editOperation.OperationInfo;
			this.operationItems = editOperation as IEditOperationItems;
		}

		public string Id
		{
			get { return operationId; }
		}

		public EditOperationInfo OperationInfo
		{
			get { return operationInfo; }
		}

		public IEditOperationItems OperationItems
		{
			get { return operationItems; }
		}
	}

	[DataContract]
	public class EditOperation : IEditOperation, IEditOperationItems, IEditOperationCommit, IEditOperationAsyncCommit, IEditCommitOperationResult, IDisposable
	{
		[DataMember]
		string operationId;

		[DataMember]
		List<EditCommandBase> editCommands = new List<EditCommandBase>();

		[DataMember]
		EditOperationInfo operationInfo;

		IMediaBlockStoreEditor blockStoreEditor;
		IMediaScheduleInterval scheduleInterval;

		public event OperationState OnCheckOperationState;

		public event EditOperationDispose OnEditOperationDispose;

		public EditOperation(IMediaScheduleInterval interval,
							 IMediaBlockStoreEditor storeEditor,
		                     EditOperationInfo info)
		{
			this.operationId = Guid.NewGuid().ToString();
			this.scheduleInterval = interval;
			this.blockStoreEditor = storeEditor;
			this.operationInfo = info;
		}

		/// <summary>
		/// operationWcf.OperationItems must be non-null, because AddItems reads its EditCommands.
		/// </summary>
		public EditOperation(IMediaScheduleInterval interval,
			IMediaBlockStoreEditor storeEditor,
			IEditOperationWcf operationWcf)
		{
			this.operationId = operationWcf.Id;
			this.scheduleInterval = interval;
			this.blockStoreEditor = storeEditor;
			this.operationInfo = operationWcf.OperationInfo;
			AddItems(operationWcf.OperationItems);
		}

		public string Id
		{
			get {return operationId; }
		}

		public IMediaScheduleInterval ScheduleInterval
		{
			get { return scheduleInterval; }
		}

		/// <summary>
		/// Returns a new list on every call, so adding to or clearing the returned list leaves the
		/// operation's own commands untouched.
		/// </summary>
		public List<IEditCommand> EditCommands
		{
			get { return editCommands.Cast<IEditCommand>().ToList(); }
		}

		public EditOperationInfo OperationInfo
		{
			get { return operationInfo; }
		}

		/// <summary>
		/// Every command must be an EditCommandBase. The Cast runs while AddRange enumerates, so
		/// any other type throws InvalidCastException.
		/// </summary>
		public void AddItems(IEditOperationItems items)
		{
			var convertedItems = items.EditCommands.Cast<EditCommandBase>();
			editCommands.AddRange(convertedItems);
		}

		/// <summary>
		/// Each command captures operationInfo. The block must be the TypesFactory MediaBlock type,
		/// or the cast throws InvalidCastException.
		/// </summary>
		public void AddBlock(IMediaBlock block)
		{
			editCommands.Add(new AddBlockCmd((MediaBlockTypes.MediaBlock)block, operationInfo));
		}

		public void RemoveBlock(IMediaBlock block)
		{
			editCommands.Add(new RemoveBlockCmd((MediaBlockTypes.MediaBlock)block, operationInfo));
		}

		public void UpdateBlock(IMediaBlock block)
		{
			editCommands.Add(new UpdateBlockCmd((MediaBlockTypes.MediaBlock)block, operationInfo));
		}

		public void SplitBlock(IMediaBlock block, uint splitElemId, DateTime blockPlanTime)
		{
			editCommands.Add(new SplitBlockCmd((MediaBlockTypes.MediaBlock)block, splitElemId, blockPlanTime, operationInfo));
		}

		public void InsertScheduleItem(IScheduleItem scheduleItem, uint? InBlockId = null, bool insertAfter = true)
		{
			editCommands.Add(new InsertScheduleItemCmd((MediaBlockTypes.ScheduleItem)scheduleItem,
													   operationInfo,
													   InBlockId,
													   insertAfter));
		}

		public void RemoveScheduleItem(IScheduleItem scheduleItem)
		{
			editCommands.Add(new RemoveScheduleItemCmd((MediaBlockTypes.ScheduleItem)scheduleItem,
													   operationInfo));
		}

		public void UpdateScheduleItem(IScheduleItem scheduleItem)
		{
			editCommands.Add(new UpdateScheduleItemCmd((MediaBlockTypes.ScheduleItem)scheduleItem, 
													   operationInfo));
		}

		public void MoveScheduleItem(IScheduleItem scheduleItem,
									 IMediaBlock dstBlock,
		                             uint? inBlockId = null,
		                             bool insertAfter = true)
		{
			editCommands.Add(new MoveScheduleItemCmd((MediaBlockTypes.ScheduleItem)scheduleItem,
													 (MediaBlockTypes.MediaBlock)dstBlock,
			                                         operationInfo,
			                                         inBlockId,
			                                         insertAfter));
		}

		/// <summary>
		/// Passes the item's current block, scheduleItem.Block, as the block for the command.
		/// </summary>
		public void MoveScheduleItem(IScheduleItem scheduleItem,
									 uint? inBlockId = null,
		                             bool insertAfter = true)
		{
			editCommands.Add(new MoveScheduleItemCmd((MediaBlockTypes.ScheduleItem)scheduleItem,
													 (MediaBlockTypes.MediaBlock)scheduleItem.Block,
			                                         operationInfo,
			                                         inBlockId,
			                                         insertAfter));
		}

		/// <summary>
		/// Returns the first command whose Id matches, or null when none matches.
		/// </summary>
		public IEditCommand Find(string cmdId)
		{
			return editCommands.Find(x => x.Id == cmdId);
		}

		/// <summary>
		/// Only starts the commit. EndCommitOperation completes it, and EditOperationQueueManager
		/// calls that method on its own thread.
		/// </summary>
		public void CommitOperation()
		{
            blockStoreEditor.BeginCommitOperation(this);
		}

		public void EndCommitOperation()
        {
	        blockStoreEditor.EndCommitOperation(this);
        }

        /// <summary>
        /// Discards the queued commands; nothing is sent to the editor.
        /// </summary>
        public void CancelOperation()
        {
            editCommands.Clear();
        }

        /// <summary>
        /// Forwards the commit state to OnCheckOperationState subscribers; with no subscribers the
        /// state is dropped.
        /// </summary>
        public void SendCommitOperationResult(EditOperationState state)
        {
	        if (OnCheckOperationState != null)
	        {
		        OnCheckOperationState(state);
	        }
        }

        bool _isDisposed;

		/// <summary>
		/// The _isDisposed flag makes OnEditOperationDispose fire once, even when Dispose is called
		/// again.
		/// </summary>
		public void Dispose()
		{
			if (_isDisposed)
			{
				return;
			}

			_isDisposed = true;
			if (OnEditOperationDispose != null)
			{
				OnEditOperationDispose(this);
			}
		}	
	}
}
