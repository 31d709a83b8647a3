/*
 * User control with two date pickers and OK/Cancel buttons that raise OkClick and CancelClick. The
 * value-changed handlers keep the end date from falling before the begin date. SelectValueProcess
 * is true from a picker's drop-down until its close-up, and is exposed as IsSelectValueProcess.
 */
using System;
using System.Windows.Forms;

using Solrovan;

namespace storm.controls
{
	public partial class DateSelectionField : UserControl
	{
		public event EventHandler OkClick;
		public event EventHandler CancelClick;

		#region fields
		/// <summary>
		/// Set when either calendar drops down and cleared when it closes.
		/// </summary>
		private bool SelectValueProcess = false;
		#endregion

		#region properties

		public bool IsSelectValueProcess { get { return SelectValueProcess; } }

		public DateTime BeginSelectionDate
		{
			set
			{
				BeginDate.Value = value;
			}
			get
			{
				// Time of day is dropped, so the range starts at midnight.
				return BeginDate.Value.Date;
			}
		}

		public DateTime EndSelectionDate
		{
			set
			{
				EndDate.Value = value;
			}
			get
			{
				DateTime temp = EndDate.Value;
				// Extends the end to the last second of its day; an end at 09:30 becomes 23:59:59
				// of that day.
				DateTime dt = temp.Date.AddDays(1).AddSeconds(-1);
				// If the begin date lies after that moment, the begin date is returned, so the end
				// is never earlier than the begin.
				return BeginSelectionDate > dt ?
						BeginSelectionDate :
						dt;
			}
		}

		#endregion

		public DateSelectionField()
		{
			InitializeComponent();

			CancelButton.Focus();
		}

		private void ApplyButton_Click(object sender, EventArgs e)
		{
			if (OkClick != null)
				OkClick(this, EventArgs.Empty);
		}

		private void CancelButton_Click(object sender, EventArgs e)
		{
			if (CancelClick != null)
				CancelClick(this, EventArgs.Empty);
		}

		#region base maintance

		private void BeginDate_CloseUp(object sender, EventArgs e)
		{
			SelectValueProcess = false;
		}

		private void EndDate_CloseUp(object sender, EventArgs e)
		{
			BeginDate_CloseUp(sender, e);
		}

		private void BeginDate_ValueChanged(object sender, EventArgs e)
		{
			// Moving the begin date past the end date drags the end date with it. The resulting
			// EndDate change finds the condition false, so the handlers don't loop.
			if (EndDate.Value < BeginDate.Value)
			{
				EndDate.Value = BeginDate.Value;
			}
		}

		private void EndDate_ValueChanged(object sender, EventArgs e)
		{
			if (EndDate.Value < BeginDate.Value)
			{
				BeginDate.Value = EndDate.Value;
			}
		}

		private void BeginDate_DropDown(object sender, EventArgs e)
		{
			SelectValueProcess = true;
		}

		private void EndDate_DropDown(object sender, EventArgs e)
		{
			BeginDate_DropDown(sender, e);
		}

		#endregion
	}
}
