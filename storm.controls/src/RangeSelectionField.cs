/*
 * A bordered panel lets the user type a decimal range into two text boxes, shown with OK and
 * Cancel buttons. The BeginGap and EndGap setters store a value and copy it into its text box, so
 * text and stored value start out matching. OK parses both boxes back into the stored values
 * before raising OkClick, and Cancel raises CancelClick without touching them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace storm.controls
{
	public class RangeSelectionField : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button CancelButton;
		private System.Windows.Forms.Button ApplyButton;

		public event EventHandler OkClick;
		public event EventHandler CancelClick;

		private decimal BeginValue = 0;
		private decimal EndValue = 0;
		private System.Windows.Forms.Label endDateLabel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox filterFrom;
		private System.Windows.Forms.TextBox filterTo;

		/// <summary>
		/// Reading returns the value stored at the last set or successful OK, not what is typed in
		/// the box now.
		/// </summary>
		public decimal BeginGap
		{
			get
			{
				return BeginValue;
			}
			set
			{
				BeginValue = value;
				filterFrom.Text = BeginValue.ToString();
			}
		}

		public decimal EndGap
		{
			get
			{
				return EndValue;
			}
			set
			{
				EndValue = value;
				filterTo.Text = EndValue.ToString();
			}
		}

		public RangeSelectionField()
		{
			InitializeComponent();
			filterFrom.Text = BeginValue.ToString();
			filterTo.Text = EndValue.ToString();
		}

		/// <summary>
		/// Convert.ToDecimal parses with the current culture. Text that is empty or not a number
		/// shows the error text in a message box and returns early, so OkClick is not raised.
		/// </summary>
		private void ApplyButton_Click(object sender, EventArgs e)
		{
			try
			{
				BeginValue = Convert.ToDecimal(filterFrom.Text);
				EndValue = Convert.ToDecimal(filterTo.Text);
			}
			catch (Exception err)
			{
				MessageBox.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// With no subscriber the click does nothing beyond updating the stored values.
			if (OkClick != null)
			{
				OkClick(this, EventArgs.Empty);
			}
		}

		private void CancelButton_Click(object sender, System.EventArgs e)
		{
			if (CancelClick != null)
			{
				CancelClick(this, EventArgs.Empty);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.CancelButton = new System.Windows.Forms.Button();
			this.ApplyButton = new System.Windows.Forms.Button();
			this.endDateLabel = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.filterFrom = new System.Windows.Forms.TextBox();
			this.filterTo = new System.Windows.Forms.TextBox();
			this.SuspendLayout();

			this.CancelButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.CancelButton.Location = new System.Drawing.Point(96, 127);
			this.CancelButton.Name = "CancelButton";
			this.CancelButton.Size = new System.Drawing.Size(75, 23);
			this.CancelButton.TabIndex = 7;
			this.CancelButton.Text = "Cancel";
			this.CancelButton.UseVisualStyleBackColor = true;
			this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);

			this.ApplyButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.ApplyButton.Location = new System.Drawing.Point(15, 127);
			this.ApplyButton.Name = "ApplyButton";
			this.ApplyButton.Size = new System.Drawing.Size(75, 23);
			this.ApplyButton.TabIndex = 6;
			this.ApplyButton.Text = "OK";
			this.ApplyButton.UseVisualStyleBackColor = true;
			this.ApplyButton.Click += new System.EventHandler(this.ApplyButton_Click);

			this.endDateLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.endDateLabel.Location = new System.Drawing.Point(4, 8);
			this.endDateLabel.Name = "endDateLabel";
			this.endDateLabel.Size = new System.Drawing.Size(100, 23);
			this.endDateLabel.TabIndex = 8;
			this.endDateLabel.Text = "Фильтровать с";

			this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label1.Location = new System.Drawing.Point(5, 64);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 21);
			this.label1.TabIndex = 11;
			this.label1.Text = "по";

			this.filterFrom.Location = new System.Drawing.Point(6, 33);
			this.filterFrom.Name = "filterFrom";
			this.filterFrom.Size = new System.Drawing.Size(165, 20);
			this.filterFrom.TabIndex = 12;

			this.filterTo.Location = new System.Drawing.Point(6, 86);
			this.filterTo.Name = "filterTo";
			this.filterTo.Size = new System.Drawing.Size(165, 20);
			this.filterTo.TabIndex = 13;

			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this.filterTo);
			this.Controls.Add(this.filterFrom);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.endDateLabel);
			this.Controls.Add(this.CancelButton);
			this.Controls.Add(this.ApplyButton);

			this.Name = "RangeSelectionField";
			this.Size = new System.Drawing.Size(183, 153);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
