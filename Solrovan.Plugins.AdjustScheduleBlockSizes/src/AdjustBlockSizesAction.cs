/*
 * Resizes the commercial blocks of a main air schedule to the largest real sizes found at the same
 * start times in a batch of other schedules, for a date a set number of days ahead. The action
 * builds an AdjustCommercialBlkSizes command from an AdjustBlkSizesArgs object and runs it on the
 * calling thread, refusing new runs while one is active. The command resolves the batch and main
 * schedule folders, then collects per-start-time maximum sizes from each batch schedule. It then
 * walks the main schedule, padding or resizing matching commercial blocks and realigning the block
 * that follows. Progress runs from 0 to 1: a quarter for gathering, three quarters for the main
 * pass.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Solrovan;
using Solrovan.Actions;
using Solrovan.Sys;
using D3API.Common.ValueContainer;

namespace Solrovan.Plugins.AdjustScheduleBlockSizes
{
	internal class AdjustBlockSizesAction : IProgressiveAction, IActionWithArgs, IActionDescription
	{
		public AdjustBlockSizesAction()
		{
			_Title = Resource.ComponentTitle;
			_Description = Resource.ComponentDescription;
		}

		/// <summary>
		/// Fixed identifier for the action; the UID setter throws, so it cannot be changed at
		/// runtime.
		/// </summary>
		private static string _UID = "AdjustCommercialBlkSizes";

		public virtual string UID
		{
			get
			{
				return _UID;
			}

			set
			{
				throw new FentetorException("Do not set UID for actions");
			}
		}

		private static string _Title;
		public virtual string Title
		{
			get
			{
				return _Title;
			}
		}

		private static string _Description;
		public virtual string Description
		{
			get
			{
				return _Description;
			}
		}

		public virtual IActionDescription Info
		{
			get
			{
				return this;
			}
		}

		public virtual ICloneable CreateArgObject()
		{
			return new AdjustBlkSizesArgs();
		}

		/// <summary>
		/// Static, so CanDo returns false for every instance of the action while any one of them is
		/// running, including a re-entrant call made during a run.
		/// </summary>
		private static AdjustCommercialBlkSizes _CommandInProgress;
		public bool	CanDo(Object target, Object arguments)
		{
			return _CommandInProgress == null;
		}

		[Requirement("Thread", "Main")]
		public void	Do(Object target, Object arguments)
		{
			DoProgressive(target, arguments, null);
		}

		[Requirement("Thread", "Main")]
		public void	DoProgressive(Object target, Object arguments, IProgressCallback callback)
		{
			_CommandInProgress = new AdjustCommercialBlkSizes(target, arguments, callback);
			try
			{
				_CommandInProgress.	ExecuteSync();
			}
			finally
			{
				// Cleared in finally so that a run ending in an exception does not leave CanDo
				// false for good.
				_CommandInProgress = null;
			}
		}
	}

	[Editor(typeof(TunableEditor), typeof(UserControl))]
	internal class AdjustBlkSizesArgs : ICloneable, IVCSerializable, IVCDeserializable
	{
		public ScheduleBatch BatchArgs;
		/// <summary>
		/// Offset in days from today used to pick the schedule date; the default constructor sets
		/// 0, meaning today.
		/// </summary>
		public int DaysAhead;

		public AdjustBlkSizesArgs()
		{
			BatchArgs = new ScheduleBatch();
			DaysAhead = 0;
		}

		private AdjustBlkSizesArgs(AdjustBlkSizesArgs src)
		{
			// The batch goes through ScheduleBatch.Clone and is cast back with as, while DaysAhead
			// is a plain value copy.
			BatchArgs = src.BatchArgs.Clone() as ScheduleBatch;
			DaysAhead = src.DaysAhead;
		}

		public void LoadFrom(IValueContainer src)
		{
			BatchArgs = ScheduleBatchSerializer.LoadBatch(src);
			DaysAhead = VCLoader.Load(src, "DaysAhead", 1);
		}

		public void SaveTo(IValueContainer dst, ISerializeOptions options)
		{
			ScheduleBatchSerializer.SaveBatch(BatchArgs, dst);
			dst.SetValue("DaysAhead", DaysAhead);
		}

		public object Clone()
		{
			return new AdjustBlkSizesArgs(this);
		}
	}

	internal class AdjustCommercialBlkSizes
	{
		private delegate void BlockOperation(Solrovan.AirSchedule.IScheduleBlock block, Solrovan.AirSchedule.IScheduleBlockEditable block_ed, int block_size_param);

		private const string	_logID = "AdjustCommercialBlkSizes";
		private ScheduleBatch	_batch;
		private DateTime		_schDate;
		public  DateTime		ScheduleDate {
			get {
				return _schDate;
			}
		}
		public  ScheduleBatch	Batch {
			get {
				return _batch;
			}
		}
		private ProgressCallbackProxy	_prog;
		internal ProgressCallbackProxy	TaskProgress {
			get {
				return _prog;
			}
		}

		/// <summary>
		/// Builds a command for an explicit batch and date, without going through action arguments.
		/// </summary>
		public AdjustCommercialBlkSizes(ScheduleBatch batch, DateTime sch_date, IProgressCallback ipc)
		{
			_batch = batch;
			_schDate = sch_date;
			_prog = new ProgressCallbackProxy(ipc);
			_prog.Title = _batch.Name + String.Format(" [{0}]", _schDate.ToShortDateString());
		}

		public AdjustCommercialBlkSizes(Object target, Object args, IProgressCallback ipc)
		{
			AdjustBlkSizesArgs bsa = (AdjustBlkSizesArgs)args;

			_batch = bsa.BatchArgs;
			// The date is today's midnight plus the offset; for example, DaysAhead of 1 selects
			// tomorrow's schedule.
			_schDate = DateTime.Today.AddDays(bsa.DaysAhead);
			_prog = new ProgressCallbackProxy(ipc);
			_prog.Title = _batch.Name + String.Format(" [{0}]", _schDate.ToShortDateString());
		}
		
		public System.Threading.Tasks.Task	ExecuteAsync()
		{
			System.Threading.Tasks.Task	ret = DoExecuteAsync();
			// A null task means preparation failed or was cancelled before the main step started.
			if (ret == null || _prog.IsCancelled())
				DbgLog("Processing", "Execution was cancelled", EVT_LOG_TYPE.DL_TEXT);
			return ret;
		}

		public void	ExecuteSync()
		{
			// Any false result is logged as a cancellation, including the case where the setup
			// enables no adjusting method.
			if (!DoExecuteSync())
				DbgLog("Processing", "Execution was cancelled", EVT_LOG_TYPE.DL_TEXT);
		}

		private System.Threading.Tasks.Task	DoExecuteAsync()
		{
			// Preparation and the cancel check run on the caller's thread; only the main step goes
			// to a background task.
			if (!ExecutePreparationStep())
				return null;

			//cancelled?
			if (_prog.IsCancelled())
				return null;

			//execute main step on separate CPU
			return System.Threading.Tasks.Task.Factory.StartNew(() => {
				ExecuteMainStep();
			});
		}

		private bool	DoExecuteSync()
		{
			if (!ExecutePreparationStep())
				return false;

			//cancelled?
			if (_prog.IsCancelled())
				return false;

			return ExecuteMainStep();
		}
		
		private bool	ExecutePreparationStep()
		{
			// At least one of padding, plan-size change or zero-block deletion must be enabled,
			// otherwise the run stops with a warning.
			if (!_batch.ProcSetup.FillCommBlkWithItems.Enabled &&
				!_batch.ProcSetup.ModifyBlockPlanSizes &&
				!_batch.ProcSetup.DeleteZeroPlanedBlocks)
			{
				DbgLog("Processing issue", "Processing config does not allow either of the block adjusting methods, will not do anything", EVT_LOG_TYPE.DL_WARN);
				return false;
			}

			DbgLog("Processing", "Begin executing preparation step", EVT_LOG_TYPE.DL_TEXT);

			// Sets the full progress range; GatherStats and ProcessMainSchedule each add their
			// share from position 0.
			_prog.From		= 0;
			_prog.To		= 1;
			_prog.Position	= 0;

			return GatherScheduleFolders();
		}
		
		private bool	ExecuteMainStep()
		{
			//do the work
			DbgLog("Processing", "Begin executing main step", EVT_LOG_TYPE.DL_TEXT);

			if (!GatherStats(_schDate))
				return false;

			//cancelled?
			if (_prog.IsCancelled())
				return false;

			if (!ProcessMainSchedule(_schDate))
				return false;

			_prog.Position = _prog.To;

			DbgLog("Processing", "End execution", EVT_LOG_TYPE.DL_TEXT);
			return true;
		}

		private void	DbgLog(string subject, string comment, EVT_LOG_TYPE type)
		{
			Sys.DebugLog.DoDbgLog(_logID, subject, comment, type);
		}

		private	List<Solrovan.AirSchedule.IScheduleFolder>	_batchSchFolders;
		private	Solrovan.AirSchedule.IScheduleFolder		_mainSchFolder;
		private	bool	GatherScheduleFolders()
		{
			_prog.Text = "Initializing";
	
			_batchSchFolders = new List<Solrovan.AirSchedule.IScheduleFolder>();
			foreach (string	name in _batch.Schedules)
			{
				// The folder list is queried again for each name and the first folder with a
				// matching name is taken; a missing one throws instead of being skipped.
				var	folder = Solrovan.AirSchedule.ScheduleManager.GetScheduleFolders(true).FirstOrDefault<Solrovan.AirSchedule.IScheduleFolder>(x => { return x.Name == name; });
				if (folder == null)
					throw new FentetorException(String.Format("Cannot find batch schedule with name='{0}'", name));

				_batchSchFolders.Add(folder);
				if (_prog.IsCancelled())
					return false;
			}

			// The main schedule is the one that gets modified; batch schedules are only read for
			// sizes.
			_mainSchFolder = Solrovan.AirSchedule.ScheduleManager.GetScheduleFolders(true).FirstOrDefault<Solrovan.AirSchedule.IScheduleFolder>(x => { return x.Name == _batch.ProcSetup.MainSchedule; });
			if (_mainSchFolder == null)
				throw new FentetorException(String.Format("Cannot find main schedule with name='{0}''", _batch.ProcSetup.MainSchedule));

			return true;
		}

		private	Dictionary<int, int>	_commercialBlocks;
		private	bool	GatherStatsFromSchedule(Solrovan.AirSchedule.ISchedule sch)
		{
			// Only blocks of the commercial type count; other block types in batch schedules are
			// ignored.
			List<Solrovan.AirSchedule.IScheduleBlock>	comm_blks = sch.Blocks.Cast<Solrovan.AirSchedule.IScheduleBlock>().Where(x => { return x.Type == (int)Solrovan.AirSchedule.BlockType.BLK_TYPE_RECL; }).ToList();
			foreach (Solrovan.AirSchedule.IScheduleBlock blk in comm_blks)
			{
				int	siz;
				if (_commercialBlocks.TryGetValue(blk.Time, out siz))
				{
					// Keyed by start time, keeping the largest real size across all batch
					// schedules; for example, 120 in one schedule and 180 in another at the same
					// time gives 180.
					_commercialBlocks[blk.Time] = Math.Max(siz, blk.RealSize);
				}
				else
				{
					_commercialBlocks.Add(blk.Time, blk.RealSize);
				}

				if (_prog.IsCancelled())
					return false;
			}
			return true;
		}
		
		private	bool	GatherStats(DateTime date)
		{
			_prog.Text = "Analysing batch schedules";

			// Rebuilt on every run, so sizes from a previous run never carry over.
			_commercialBlocks = new Dictionary<int, int>();
			if (_batchSchFolders.Count == 0)
			{
				_prog.Position += 0.25;
				return true;
			}

			// Each batch schedule gets an equal slice of the quarter; with 4 schedules, each
			// advances progress by 0.0625.
			double	step = 0.25 / _batchSchFolders.Count;
			double	start_pos = _prog.Position;
			
			foreach (var folder in _batchSchFolders)
			{
				if (_prog.IsCancelled())
					return false;

				// The using block disposes the schedule even when cancellation returns early from
				// inside it.
				using (Solrovan.AirSchedule.ISchedule sch = folder.OpenScheduleExclusive(date))
				{
					if (sch == null)
						throw new FentetorException(String.Format("Cannot open exlusive schedule copy: name='{0}', path='{1}', date={2}", folder.Name, folder.Path, date.Date));
					if (!GatherStatsFromSchedule(sch))
						return false;
				}
				_prog.Position += step;
			}
			// Snapping to the exact end avoids rounding drift from the summed floating-point
			// steps.
			_prog.Position = start_pos + 0.25;
			return true;
		}

		private void	PerformBlockOperation(Solrovan.AirSchedule.IScheduleBlock block, Solrovan.AirSchedule.FileEditInfo edit_info, int block_size_param, BlockOperation op)
		{
			Solrovan.AirSchedule.IScheduleBlockEditable	block_ed = block as Solrovan.AirSchedule.IScheduleBlockEditable;
			if (block_ed == null)
				throw new FentetorException(String.Format("Block with name:{0} and type:{1} can`t be editable", block.FileName, block.Type));

			// Editing must be started before the operation runs; EndEdit is only reached if the
			// operation succeeds.
			if (!block_ed.BeginEdit(edit_info))
				throw new FentetorException(String.Format("Begin edit failed for block with name:{0} and type:{1}", block.FileName, block.Type));

			try
			{
				op(block, block_ed, block_size_param);

				block_ed.EndEdit();
			}
			catch (Exception ex)
			{
				// Any failure, including one from EndEdit, cancels an edit still open before the
				// exception is wrapped and rethrown.
				if (block_ed.IsEdit())
					block_ed.CancelEdit();

				throw new FentetorException(String.Format("Modify block failed for block with name:{0} and type:{1}", block.FileName, block.Type), ex);
			}
		}
		
		private void	AdjustCommercialBlock(Solrovan.AirSchedule.IScheduleBlock block, Solrovan.AirSchedule.IScheduleBlockEditable block_ed, int target_size)
		{
			// For example, a target of 180 against a real size of 120 gives 60, and a 60-unit
			// pause item is inserted at the first position.
			int size_diff = target_size - block.RealSize;

			if (_batch.ProcSetup.FillCommBlkWithItems.Enabled && size_diff > 0)
			{
				Solrovan.IMediaElem	item = Solrovan.SolrovanEnvironment.MdbEngineImpl.CreateNewMediaElem();
				item.Name		= "PAUSE (Adjust commercial block size)";
				item.PhonoType	= Solrovan.PhonoTypes.PTYPE_PAUSE;
				item.Type		= _batch.ProcSetup.FillCommBlkWithItems.MediaType;
				item.PlanSize	= size_diff;

				block_ed.InsertElement(item, 0, 0);
			}

			// The plan size is set to the target whether the block grows or shrinks, independently
			// of whether a pause was inserted.
			if (_batch.ProcSetup.ModifyBlockPlanSizes)
				block.Size = target_size;
		}

		private void	AdjustFollowUpBlock(Solrovan.AirSchedule.IScheduleBlock block, Solrovan.AirSchedule.IScheduleBlockEditable block_ed, int size_diff)
		{
			// Moves the start by the negated difference and grows the size by the same amount, so
			// the end time stays fixed; for example, start 1000, size 300 and difference -60 give
			// start 1060, size 240, end still 1300.
			block.Time = block.Time - size_diff;
			block.Size = block.Size + size_diff;
		}

		private void	ProcessSingleBlock(Solrovan.AirSchedule.IScheduleBlock block, Solrovan.AirSchedule.IScheduleBlock next_block, int target_size)
		{
			// Captured before editing because AdjustCommercialBlock may change Size.
			int	old_end_time = block.Time + block.Size;

			Solrovan.AirSchedule.FileEditInfo	edit_info = new Solrovan.AirSchedule.FileEditInfo();
			edit_info.Operation = _batch.ProcSetup.Desc;
			edit_info.Reason	= "System";
			edit_info.Comment	= "Add pause item to increase block's real duration";

			PerformBlockOperation(block, edit_info, target_size, AdjustCommercialBlock);

			//## start time shall be adjusted no matter what if modify plan sizes is allowed since block time redistibution must be performed
			//## in order to push log defined before the block being aligned at new time slot & cannot be changed during log consolidation
			if (next_block != null && _batch.ProcSetup.ModifyBlockPlanSizes)
			{
				// True when the block originally ended exactly where the next block starts, so the
				// two were back to back.
				bool	block_size_chenged = (old_end_time == next_block.Time);

				int		new_end_time	= block.Time + block.Size;
				// Positive when the block now ends before the next one starts, negative when it
				// now overlaps it.
				int		size_diff		= next_block.Time - new_end_time;

				// For example, a back-to-back block at 1000 with size 120 resized to 180 ends at
				// 1180, giving -60, so the next block moves from 1120 to 1180 and shrinks by 60; a
				// block that had a gap and still has one leaves the next block alone.
				if (block_size_chenged || size_diff < 0)
				{
					//## when doing re-schedule call only PlanSize may be adjusted without affecting block size since x.Size = x.RealSize all time
					//## in this case we only move the follow-up block's start time up or down with size = 0 & all rest properties unchanged
					//## needed due to log's nature: log is attached to the start time of the block, it`ll be moved up or down but no deleted accidentally

					edit_info = new Solrovan.AirSchedule.FileEditInfo();
					edit_info.Operation = _batch.ProcSetup.Desc;
					edit_info.Reason	= "System";
					edit_info.Comment	= "Adjust block's start time and plan size, keeping end time the same";

					PerformBlockOperation(next_block, edit_info, size_diff, AdjustFollowUpBlock);
				}
			}
		}

		private bool	ProcessMainSchedule(DateTime date)
		{
			using (Solrovan.AirSchedule.ISchedule sch = _mainSchFolder.OpenScheduleExclusive(date))
			{
				if (sch == null)
					throw new FentetorException(String.Format("Cannot open exlusive schedule copy: name='{0}', path='{1}', date={2}", _mainSchFolder.Name, _mainSchFolder.Path, date.Date));

				_prog.Text = "Processing main schedule";

				// Copying into a linked list gives a fixed snapshot that can be walked with Next;
				// deleting blocks through the schedule does not alter it.
				LinkedList<Solrovan.AirSchedule.IScheduleBlock>	blks = new LinkedList<Solrovan.AirSchedule.IScheduleBlock>(sch.Blocks.Cast<Solrovan.AirSchedule.IScheduleBlock>());

				if (!blks.Any())
				{
					_prog.Position += 0.75;
					return true;
				}

				// The three-quarter share is split evenly over all blocks, commercial or not.
				double	step		= 0.75 / blks.Count;
				double	start_pos	= _prog.Position;
				for (LinkedListNode<Solrovan.AirSchedule.IScheduleBlock> n_blk = blks.First; n_blk != null; n_blk = n_blk.Next)
				{
					if (_prog.IsCancelled())
						return false;

					Solrovan.AirSchedule.IScheduleBlock	blk = n_blk.Value;
					int old_blk_size = 0;
					// Only commercial blocks whose start time matches a commercial block in the
					// batch are adjusted, to the batch maximum for that time.
					if (blk.Type == (int)Solrovan.AirSchedule.BlockType.BLK_TYPE_RECL && _commercialBlocks.TryGetValue(blk.Time, out old_blk_size))
					{
						if (n_blk.Next != null && n_blk.Next.Value.Type == (int)Solrovan.AirSchedule.BlockType.BLK_TYPE_RECL)
						{
							//## block's realsize is still old_blk_size here since block is not repositioned yet
							//## so we cannot (must not!) deal it with RealSize when modifying next blocks, for this purpose we grab block size here

							ProcessSingleBlock(blk, null, old_blk_size);
						}
						else
						{
							// A following non-commercial block is passed so it can be realigned;
							// passing null for a commercial follower also keeps its start time
							// unchanged for its own lookup.
							ProcessSingleBlock(blk, n_blk.Next != null ? n_blk.Next.Value : null, old_blk_size);
						}
						
						// Size reflects the new plan size here, so a batch maximum of 0 together
						// with plan-size modification leads to the block's deletion.
						if (blk.Size == 0 && _batch.ProcSetup.DeleteZeroPlanedBlocks)
						{
							sch.DeleteBlock(blk.GlobalId, new Solrovan.AirSchedule.FileEditInfo {
								Operation   = _batch.ProcSetup.Desc,
								Reason		= "System",
								Comment		= "Delete zero planed size blocks"
							});
						}
					}
					_prog.Position += step;
				}
				
				// Snaps progress to the end of this step's share, removing any rounding drift.
				_prog.Position = start_pos + 0.75;
				return true;
			}
		}
	}
}
