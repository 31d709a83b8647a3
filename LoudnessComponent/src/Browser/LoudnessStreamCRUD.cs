/*
 * Dialog that lists the logger streams from Provider in a grid bound through a BindingSource over
 * a BindingList. From it the user can add or edit a stream through the CrUStream dialog, delete
 * the selected stream, and toggle a stream's control state by clicking its first column. Row-added
 * and row-removed handlers keep the edit and delete buttons in step with the row count and move
 * the selection. Each action checks the row count first and returns when the grid is empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LoudnessComponent.Models;
using LoudnessComponent.Properties;
using Solrovan;
using Solrovan.Sys;

namespace LoudnessComponent.Browser
{
	public partial class LoudnessStreamCRUD : Form
	{
		/// <summary>
		/// Every read and write of stream data in this form goes through this provider.
		/// </summary>
		internal Provider Provider { get; private set; }

		/// <summary>
		/// The same object becomes the grid's DataSource, which addBtn_Click later casts back to
		/// add rows.
		/// </summary>
		private BindingSource _source;

		public LoudnessStreamCRUD(Provider provider)
		{
			Provider = provider;

			InitializeComponent();
		}

		/// <summary>
		/// Returns false when any bound row other than the stream whose Id equals ignored has
		/// exactly this name, using case-sensitive equality; with the default -1, only a stream
		/// whose Id is -1 would be skipped. Example: with streams 5 "A" and 6 "B", CheckNames("A",
		/// 5) is true and CheckNames("B", 5) is false.
		/// </summary>
		public bool CheckNames(string name, int ignored = -1)
		{
			foreach (DataGridViewRow grid_view_row in streamsGridView.Rows)
			{
				var stream = grid_view_row.DataBoundItem as LogerStream;

				if (stream == null) continue;

				if (stream.Id != ignored && stream.Name == name) return false;
			}

			return true;
		}

		private void LoudnessStreamCRUD_Load(object sender, EventArgs e)
		{
			FillForm();
			FillDataGridView();
		}

		private void StreamsGridViewOnRowsRemoved(object sender, DataGridViewRowsRemovedEventArgs data_grid_view_rows_removed_event_args)
		{
			// DisableBtn returns true and turns the buttons off when the last row is gone;
			// otherwise the first remaining row is selected.
			if (DisableBtn())
				return;
			streamsGridView.Rows[0].Selected = true;
		}


		private void StreamsGridViewOnRowsAdded(object sender, DataGridViewRowsAddedEventArgs data_grid_view_rows_added_event_args)
		{
			// Runs for rows added after binding, such as a new stream: it turns the buttons on and
			// selects the new row.
			if (!EnableBtn())
				return;
			streamsGridView.Rows[data_grid_view_rows_added_event_args.RowIndex].Selected = true;
		}

		private void streamsGridView_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			if (DisableBtn())
				return;

			// Only the first column toggles control state; a RowIndex of -1 is the header row.
			if (e.ColumnIndex != 0 || e.RowIndex == -1)
				return;

			DataGridViewRow row = streamsGridView.Rows[e.RowIndex];
			LogerStream stream = row.DataBoundItem as LogerStream;

			if (stream == null)
				return;

			// The question shown depends on the current state: it offers to switch control off
			// when it is on, and on when it is off.
			DialogResult result = MessageBox.Show(this, stream.ControlEnable ? Resources.streamCaptionStateMsgOff : Resources.streamCaptionStateMsgOn, Resources.ControlEnable, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

			if (result == DialogResult.No)
				return;

			stream.ControlEnable = !stream.ControlEnable;

			try
			{
				// The provider takes the state as an integer, 1 for enabled and 0 for disabled.
				Provider.SetStreamControlState(stream.Id, stream.ControlEnable ? 1 : 0);
				DebugLog.DoDbgLog(Constants.LOUDNESS_COMPONENTS_PROP, "Enable/Disable stream control", $"{stream.Id}-{stream.Name}: set control state to {(stream.ControlEnable ? "Enable" : "Disable")}");
			}
			catch (Exception exception)
			{
				FentetorException.AssertAndLog("Couldn't set control state to stream", exception);
			}
		}

		private void deleteBtn_Click(object sender, EventArgs e)
		{
			if (DisableBtn())
				return;

			if (streamsGridView.SelectedRows.Count == 0)
				return;

			DataGridViewRow selected_row = streamsGridView.SelectedRows[0];
			LogerStream stream = selected_row.DataBoundItem as LogerStream;

			if (stream == null)
				return;

			DialogResult result = MessageBox.Show(this, string.Format(Resources.streamDeleteDialogMsg, stream.Name), Resources.streamDeleteDialogCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);

			if (result != DialogResult.OK)
				return;

			try
			{
				var deleted = Provider.DeleteStream(stream.Id);

				// The grid row is removed only when the provider reports a deletion; removing it
				// fires RowsRemoved, which reselects or disables the buttons.
				if (deleted)
				{
					streamsGridView.Rows.Remove(selected_row);
					DebugLog.DoDbgLog(Constants.LOUDNESS_COMPONENTS_PROP, "Delete stream", $"{stream.Id}-{stream.Name}: stream has been deleted");
				}
			}
			catch (Exception exception)
			{
				FentetorException.AssertAndLog("Couldn't delete stream", exception);
			}
		}

		private void addBtn_Click(object sender, EventArgs e)
		{
			try
			{
				// This path has no empty-grid check, because adding is the only action that makes
				// sense on an empty list.
				using (var crup = new CrUStream(this))
				{
					DialogResult result = crup.ShowDialog(this);

					if (result != DialogResult.OK)
						return;

					if (crup.CrUpStream == null)
						return;

					var binding_source = (BindingSource)streamsGridView.DataSource;
					// Adding to the binding source creates a grid row and raises RowsAdded, which
					// enables the buttons and selects the new row.
					binding_source.Add(crup.CrUpStream);
					DebugLog.DoDbgLog(Constants.LOUDNESS_COMPONENTS_PROP, "Add stream", $"{crup.CrUpStream.Id}-{crup.CrUpStream.Name}: stream has been added");
				}
			}
			catch (Exception exception)
			{
				FentetorException.AssertAndLog("Couldn't add stream", exception);
			}
		}

		private void editBtn_Click(object sender, EventArgs e)
		{
			if (DisableBtn())
				return;

			if (streamsGridView.SelectedRows.Count == 0)
				return;

			DataGridViewRow selected_row = streamsGridView.SelectedRows[0];
			LogerStream stream = selected_row.DataBoundItem as LogerStream;

			if (stream == null)
				return;

			try
			{
				using (var crup = new CrUStream(this, stream))
				{
					DialogResult result = crup.ShowDialog(this);

					if (result != DialogResult.OK)
						return;

					if (crup.CrUpStream == null)
						return;

					// The bound list is not changed here; the grid is only repainted so the row
					// shows the stream object's current values.
					streamsGridView.Update();
					streamsGridView.Refresh();

					DebugLog.DoDbgLog(Constants.LOUDNESS_COMPONENTS_PROP, "Update stream", $"{crup.CrUpStream.Id}-{crup.CrUpStream.Name}: stream has been updated");
				}
			}
			catch (Exception exception)
			{
				FentetorException.AssertAndLog("Couldn't add stream", exception);
			}
		}

		private void FillForm()
		{
			streamsGridView.AllowUserToResizeRows = false;
			streamsGridView.RowHeadersVisible = false;
			streamsGridView.BackgroundColor = Color.White;
			streamsGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
		}

		private void FillDataGridView()
		{
			List<LogerStream> log_streams = null;

			try
			{
				log_streams = Provider.GetLogerStreams();
			}
			catch (Exception exception)
			{
				FentetorException.AssertAndLog("Couldn't get loger streams", exception);
				// When loading fails, the buttons panel and the grid are both disabled, leaving
				// the form inert.
				tableLayoutPanel1.Enabled = false;
				streamsGridView.Enabled = false;
				return;
			}

			var binding_list = new BindingList<LogerStream>(log_streams);

			_source = new BindingSource(binding_list, null);

			// The handlers are detached while DataSource is set, so the rows the binding creates
			// do not run the selection logic; removing them first also prevents a double
			// subscription.
			streamsGridView.RowsAdded -= StreamsGridViewOnRowsAdded;
			streamsGridView.RowsRemoved -= StreamsGridViewOnRowsRemoved;
			streamsGridView.DataSource = _source;
			streamsGridView.RowsAdded += StreamsGridViewOnRowsAdded;
			streamsGridView.RowsRemoved += StreamsGridViewOnRowsRemoved;

			// This column sizes to its content while the others fill the rest of the width.
			DataGridViewColumn pathToLogColumn = streamsGridView.Columns["PathToLog"];

			if (pathToLogColumn != null)
				pathToLogColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;

			DisableBtn();
		}

		/// <summary>
		/// Returns true and disables edit and delete when the grid is empty; callers treat true as
		/// "nothing to act on".
		/// </summary>
		private bool DisableBtn()
		{
			if (streamsGridView.RowCount > 0)
				return false;

			deleteBtn.Enabled = editBtn.Enabled = false;
			return true;
		}
		/// <summary>
		/// Returns false on an empty grid; otherwise it enables both buttons and returns true.
		/// </summary>
		private bool EnableBtn()
		{
			if (streamsGridView.RowCount == 0)
				return false;

			if (!deleteBtn.Enabled)
				deleteBtn.Enabled = true;

			if (!editBtn.Enabled)
				editBtn.Enabled = true;

			return true;
		}
	}
}
