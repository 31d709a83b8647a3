using System;
using System.Drawing;
using System.Windows.Forms;

namespace storm.controls
{
	/// <summary>
	/// A text mask for a column filter ('*' stands for any text), with OK and Cancel buttons.
	/// An empty mask or "*" selects all.
	/// </summary>
	public class MaskSelectionField : UserControl
	{
		private readonly TextBox maskBox;
		private readonly Button okButton;
		private readonly Button cancelButton;

		public event EventHandler OkClick;
		public event EventHandler CancelClick;
		public event EventHandler TextChangedEvent;

		public MaskSelectionField()
		{
			maskBox = new TextBox();
			maskBox.Location = new Point(4, 6);
			maskBox.Size = new Size(175, 20);
			maskBox.TextChanged += delegate { if (TextChangedEvent != null) TextChangedEvent(this, EventArgs.Empty); };
			maskBox.KeyDown += new KeyEventHandler(maskBox_KeyDown);

			okButton = new Button();
			okButton.Text = "OK";
			okButton.Location = new Point(23, 36);
			okButton.Size = new Size(75, 23);
			okButton.Click += delegate { OnOk(); };
			cancelButton = new Button();
			cancelButton.Text = "Cancel";
			cancelButton.Location = new Point(104, 36);
			cancelButton.Size = new Size(75, 23);
			cancelButton.Click += delegate { if (CancelClick != null) CancelClick(this, EventArgs.Empty); };

			Controls.Add(maskBox);
			Controls.Add(okButton);
			Controls.Add(cancelButton);
			Size = new Size(183, 70);
		}

		public string MaskString
		{
			get { return maskBox.Text; }
			set { maskBox.Text = value; }
		}

		public bool IsSelectAll
		{
			get { return MaskString.Trim().Length == 0 || MaskString.Trim() == "*"; }
		}

		private void maskBox_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
				OnOk();
		}

		private void OnOk()
		{
			if (OkClick != null)
				OkClick(this, EventArgs.Empty);
		}
	}
}
