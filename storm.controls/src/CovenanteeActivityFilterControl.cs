/*
 * Shows a bordered panel with start and end date pickers, apply and cancel buttons and labels.
 * Their layout and text come from the control's resources. The pickers and buttons are exposed for
 * a host to read dates and handle the buttons, which carry the OK and Cancel dialog results.
 */
using System;
using System.Windows.Forms;

namespace storm.controls
{
	public class CovenanteeActivityFilterControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		private Label label1;
		private Label endDateLabel;
		private Button _cancelButton;
		private Button _applyButton;
		private Label TitleLabel;
		private DateTimePicker _startDateTimePicker;
		private DateTimePicker _endDateTimePicker;
		public event System.EventHandler OkClick;
		public event System.EventHandler CancelClick;
		public DateTimePicker StartDatePicker
		{
			get
			{
				return this._startDateTimePicker;
			}
		}
		public DateTimePicker EndDatePicker
		{
			get
			{
				return this._endDateTimePicker;
			}
		}
		public Button AcceptButton
		{
			get
			{
				return this._applyButton;
			}
		}
		public Button CancelButton
		{
			get
			{
				return this._cancelButton;
			}
		}
		public CovenanteeActivityFilterControl()
		{
			this.InitializeComponent();
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Each control's properties are applied from resources keyed by the names passed to
		/// ApplyResources, so those keys must match the resource entries.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(storm.controls.CovenanteeActivityFilterControl));
			this.label1 = new System.Windows.Forms.Label();
			this.endDateLabel = new System.Windows.Forms.Label();
			this._cancelButton = new System.Windows.Forms.Button();
			this._applyButton = new System.Windows.Forms.Button();
			this.TitleLabel = new System.Windows.Forms.Label();
			this._startDateTimePicker = new System.Windows.Forms.DateTimePicker();
			this._endDateTimePicker = new System.Windows.Forms.DateTimePicker();
			base.SuspendLayout();
			componentResourceManager.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			componentResourceManager.ApplyResources(this.endDateLabel, "endDateLabel");
			this.endDateLabel.Name = "endDateLabel";
			this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			componentResourceManager.ApplyResources(this._cancelButton, "_cancelButton");
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.UseVisualStyleBackColor = true;
			this._applyButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			componentResourceManager.ApplyResources(this._applyButton, "_applyButton");
			this._applyButton.Name = "_applyButton";
			this._applyButton.UseVisualStyleBackColor = true;
			componentResourceManager.ApplyResources(this.TitleLabel, "TitleLabel");
			this.TitleLabel.Name = "TitleLabel";
			componentResourceManager.ApplyResources(this._startDateTimePicker, "_startDateTimePicker");
			this._startDateTimePicker.Name = "_startDateTimePicker";
			componentResourceManager.ApplyResources(this._endDateTimePicker, "_endDateTimePicker");
			this._endDateTimePicker.Name = "_endDateTimePicker";
			componentResourceManager.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			base.Controls.Add(this._endDateTimePicker);
			base.Controls.Add(this._startDateTimePicker);
			base.Controls.Add(this.TitleLabel);
			base.Controls.Add(this.label1);
			base.Controls.Add(this.endDateLabel);
			base.Controls.Add(this._cancelButton);
			base.Controls.Add(this._applyButton);
			base.Name = "CovenanteeActivityFilterControl";
			base.ResumeLayout(false);
		}
	}
}
