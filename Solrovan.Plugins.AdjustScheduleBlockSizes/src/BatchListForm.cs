/*
 * Keeps a list of schedule batches in BatchesView, with each item's Tag holding its ScheduleBatch.
 * The list is loaded from the "Batches" configuration node when the form loads and written back
 * when it closes. Add and Edit open a modal EditBatchForm that receives the names of the other
 * batches. Execute asks for a date range and stores it under "ExecParams". It then runs
 * AdjustCommercialBlkSizes once per selected batch per day, one after another, and shows each
 * run's status in a progress window.
 */
using D3API;
using D3API.Common.ValueContainer;
using D3API.Common.Generic;
using D3API.Common;
using Solrovan.Actions;
using Solrovan.Sys;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TaskProgress;
using TaskProgressIndication.Helpers;


namespace Solrovan.Plugins.AdjustScheduleBlockSizes
{
	public partial class BatchListForm : Form
	{
		public BatchListForm(IValueContainer vc)
		{
			InitializeComponent();
			_config = vc;
		}

		/// <summary>
		/// Subitems are cleared before the text and the Processing column are set, so re-binding an
		/// item after an edit does not append extra columns.
		/// </summary>
		void AttachBatchToViewItem(ListViewItem item, ScheduleBatch batch)
		{
			item.Tag = batch;
			item.SubItems.Clear();

			item.Text = batch.Name;
			item.SubItems.Add(batch.ProcSetup.Name);
		}

		/// <summary>
		/// Returns the existing batch names without the one, except 
		/// </summary>
		/// <param name="except">Batch name to omit</param>
		/// <returns>Batch names</returns>
		HashSet<String> GetExistingBatchNames(String except = null)
		{
			// Names come from the item text; removing `except` lets an edited batch keep its own
			// name, and with the default null nothing matching is removed.
			var names = new HashSet<String>();
			foreach (ListViewItem item in BatchesView.Items)
				names.Add(item.Text);
			names.Remove(except);
			return names;
		}

		/// <summary>
		/// Uses modal dialog to edit batch and saves the result
		/// </summary>
		void AddBatchUseDialog()
		{
			using (EditBatchForm frm = new EditBatchForm(GetExistingBatchNames()))
				if (frm.ShowDialog() == DialogResult.OK)
					AddBatch(frm.Batch);
		}

		/// <summary>
		/// Adds batch to the batch list
		/// </summary>
		/// <param name="batch">The batch to add</param>
		void AddBatch(ScheduleBatch batch)
		{
			var item = new ListViewItem();
			AttachBatchToViewItem(item, batch);
			BatchesView.Items.Add(item);
			UpdateControls();
		}

		/// <summary>
		/// Clears the batch list
		/// </summary>
		void ClearBatches()
		{
			BatchesView.Items.Clear();
			UpdateControls();
		}

		/// <summary>
		///  Edits the batch using modal dialog and updates
		/// </summary>
		/// <param name="item">ListViewItem to update</param>
		void EditBatch(ListViewItem item)
		{
			// On OK the same ListViewItem is re-bound to the dialog's batch, so the item keeps its
			// position in the list.
			using (EditBatchForm frm = new EditBatchForm(item.Tag as ScheduleBatch, GetExistingBatchNames(item.Text)))
				if (frm.ShowDialog() == DialogResult.OK)
				{
					AttachBatchToViewItem(item, frm.Batch);
					UpdateControls();
				}
		}

		/// <summary>
		/// Typed as ITaskBatch so the progress window can observe the per-day tasks as they are
		/// added.
		/// </summary>
		class TaskBatchImpl : ThreadSafeObservableCollection<ITaskProgress>, ITaskBatch { }

		/// <summary>
		/// True for the whole run, so UpdateControls keeps Execute disabled even when the selection
		/// changes mid-run.
		/// </summary>
		bool _executing;

		/// <summary>
		/// Executes batch of processes
		/// </summary>
		/// <param name="batch_list">Batch list to process</param>
		/// <param name="exec_params">Parameters of batch processing</param>
		async void ExecuteBatches(List<ScheduleBatch> batch_list, ExecutionParams exec_params)
		{
			// All processors are built before any runs, batch by batch and then day by day. From
			// 1st 15:00 to 3rd 09:00 compares dates only, giving 3 days; with 2 batches that makes
			// 6 processors. If To is before From, none are built.
			_executing = true;
			ExecuteBtn.Enabled = false;
			var tasks = new TaskBatchImpl();
			TaskProgressHelper.ShowProgressWindow(tasks, _config.CreateNode("ProgressWindow"));
			var proc_list = new List<AdjustCommercialBlkSizes>();
			foreach (var batch in batch_list)
				for (DateTime date = exec_params.From.Date; date <= exec_params.To.Date; date = date.AddDays(1))
				{
					var progress = new TaskProgressImpl() { Cancellable = new CancellableImpl() };
					tasks.Add(progress);
					var proc = new AdjustCommercialBlkSizes(batch, date, progress);
					proc_list.Add(proc);
				}

			int fails = 0;

			// Each processor is awaited before the next one starts, so runs never overlap.
			foreach (var processor in proc_list)
			{
				try
				{
					var task = processor.ExecuteAsync();
					if (task != null)
					{
						processor.TaskProgress.Status = "In Progress";
						await task;
					}
					// A null task is counted as cancelled, the same as a run the user cancelled
					// through its progress.
					if (task == null || processor.TaskProgress.IsCancelled())
						processor.TaskProgress.Status = "Cancelled";
					else
						processor.TaskProgress.Status = "Completed";

				}
				catch (Exception ex)
				{
					// A failure is logged and marked "Error", and the loop moves on to the
					// remaining processors.
					DebugLog.DoDbgLog("AdjustScheduleBlockSizes", 
									  "Batch execution error", 
									  String.Format("Processing: {0} [{1}]; Error: {2}", 
													processor.Batch.Name, processor.ScheduleDate, ex.Message), 
									  EVT_LOG_TYPE.DL_ERROR);

					processor.TaskProgress.Status = "Error";
					fails++;
				}
			}
			// The window stays open after any failure so that the "Error" statuses remain visible.
			if (fails == 0)
				TaskProgressHelper.CloseProgressWindow();

			_executing = false;
			ExecuteBtn.Enabled = true;
		}

		/// <summary>
		/// Loads the batches from the configuration node Batches
		/// </summary>
		void LoadBatches()
		{
			ClearBatches();
			var batches_node = _config.FindNode("Batches");
			if (batches_node != null)
			{
				foreach (IValueContainer batch in batches_node)
					if (batch != null)
						AddBatch(ScheduleBatchSerializer.LoadBatch(batch));
			}
		}

		/// <summary>
		/// Saves the batches to the configuration node Batches
		/// </summary>
		void SaveBatches()
		{
			// Existing child nodes are deleted first, so batches removed from the list do not come
			// back on the next load.
			var batches_node = _config.CreateNode("Batches");
			if (batches_node is IValueContainerEditable)
				(batches_node as IValueContainerEditable).DeleteAllNodes();

			foreach (ListViewItem item in BatchesView.Items)
				if (item.Tag is ScheduleBatch)
				{
					var batch = item.Tag as ScheduleBatch;
					var batch_node = batches_node.CreateNode(batch.Name);
					ScheduleBatchSerializer.SaveBatch(batch, batch_node);
				}
		}

		/// <summary>
		/// Loads the processing options from the configuration node ExecParams
		/// </summary>
		ExecutionParams LoadExecParams()
		{
			var res = new ExecutionParams();
			var exec_node = _config.FindNode("ExecParams");
			if (exec_node != null)
			{
				// DateTime.Now is the fallback for each missing value; when the node itself is
				// missing, the fields keep their ExecutionParams defaults.
				res.From = VCLoader.Load(exec_node, "DateTimeRange.From", DateTime.Now);
				res.To = VCLoader.Load(exec_node, "DateTimeRange.To", DateTime.Now);
			}

			return res;
		}

		/// <summary>
		/// Saves the processing options to the configuration node ExecParams
		/// </summary>
		void SaveExecParams(ExecutionParams par)
		{
			var exec_node = _config.CreateNode("ExecParams");
			if (exec_node != null)
			{
				// Dates are written as their Ticks values.
				exec_node.SetValue("DateTimeRange.From", par.From.Ticks);
				exec_node.SetValue("DateTimeRange.To", par.To.Ticks);
			}
		}


		/// <summary>
		/// Updates the buttons state according to the selection
		/// </summary>
		void UpdateControls()
		{
			AddBatchBtn.Enabled = true;
			// Editing needs exactly one selected item, while Delete and Execute accept any
			// non-empty selection.
			EditBatchBtn.Enabled = BatchesView.SelectedItems.Count == 1;
			DeleteBatchBtn.Enabled = BatchesView.SelectedItems.Count > 0;
			ExecuteBtn.Enabled = !_executing && BatchesView.SelectedItems.Count > 0;
		}

		private void AddBatchBtn_Click(object sender, EventArgs e)
		{
			AddBatchUseDialog();
		}

		private void EditBatchBtn_Click(object sender, EventArgs e)
		{
			EditBatch(BatchesView.SelectedItems[0]);
		}

		void DeleteBatchBtn_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show("Do you really want to delete selected batch?", "Delete Batch", MessageBoxButtons.OKCancel) == DialogResult.OK)
				while (BatchesView.SelectedItems.Count > 0)
					BatchesView.Items.Remove(BatchesView.SelectedItems[0]);
		}

		private void ExecuteAllBtn_Click(object sender, EventArgs e)
		{
			var exec_params = LoadExecParams();
			var frm = new ExecParamsForm(exec_params);
			// Cancelling the dialog saves nothing and runs nothing.
			if (frm.ShowDialog() != System.Windows.Forms.DialogResult.OK)
				return;

			// The same exec_params instance given to the dialog is saved and then used for the
			// run.
			SaveExecParams(exec_params);

			var selected = new List<ScheduleBatch>();
			foreach (ListViewItem item in BatchesView.SelectedItems)
				selected.Add((item.Tag as ScheduleBatch).Clone() as ScheduleBatch);

			// Not awaited: ExecuteBatches returns at its first await, and the UI stays responsive
			// while the runs continue.
			ExecuteBatches(selected, exec_params);
		}

		private void BatchListForm_Load(object sender, EventArgs e)
		{
			LoadBatches();
			UpdateControls();
		}

		private void BatchListForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Batches are saved on every close, whatever the close reason.
			SaveBatches();
		}

		private void BatchesView_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateControls();
		}

		private void BatchesView_MouseDoubleClick(object sender, MouseEventArgs e)
		{

			if (BatchesView.SelectedItems.Count > 0)
				EditBatch(BatchesView.SelectedItems[0]);

		}
	}
}
