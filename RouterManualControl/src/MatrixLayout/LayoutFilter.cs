/*
 * Lets the user edit a matrix layout: its name, which input and output pins are visible, and the
 * pins' order. The constructor first brings the layout's stored pins in line with the matrix's
 * current pin config. It then fills two checkbox list views with cloned pins, so edits stay on the
 * clones until Save. Save checks the name through OnCheckLayoutName, writes the checked states and
 * list order back into the layout, and raises OnTryToSaveLayout. The form closes only when the
 * shared async result later reports a SuccessResult.
 */
namespace RouterManualControl.MatrixLayout
{
	#region Using Directives

	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;
	using MatrixTypes;
	using RouterManualControl.Properties;

	#endregion

	public class LayoutFilter : Form
	{
		#region Events

		/// <summary>
		/// Handlers return true when another layout already uses the clone's name, which blocks the
		/// save.
		/// </summary>
		public event CheckLayoutName OnCheckLayoutName;
		public event TryToSaveLayout OnTryToSaveLayout;

		#endregion

		#region Fields

		/// <summary>
		/// Passed to every OnTryToSaveLayout call; its result event decides whether the form
		/// closes.
		/// </summary>
		private readonly IAcyncResult asyncResult = new AcyncResult();
		private IMatrixLayoutItem layoutItem;

		private IMatrixControl matrixCtrl;

		/// <summary>
		/// Drag start anchor, shared by both list views; 0 means no anchor has been recorded yet.
		/// </summary>
		private int lastOutputListMousePosY; 

		#endregion

		#region Constructor

		public LayoutFilter(IMatrixControl matrix, IMatrixLayoutItem item)
		{
			InitializeComponent();
			matrixCtrl = matrix;
			layoutItem = item;
			FilterNameTextBox.Text = layoutItem.UserName;

			// SyncPins changes layoutItem.VisiblePins in place before it is split into outputs and
			// inputs.
			List<MatrixPin> allPins = matrix.GetMatrixConfig();
			SyncPins(layoutItem.VisiblePins, allPins);

			InputListView.Items.Clear();
			OutputListView.Items.Clear();

			List<VisibleMatrixPin> outputPins = layoutItem.VisiblePins.FindAll(pin => pin.InputType == InputType.Output);
			List<VisibleMatrixPin> inputPins = layoutItem.VisiblePins.FindAll(pin => pin.InputType == InputType.Input);

			SetAvailablePinsList(OutputListView, outputPins);
			SetAvailablePinsList(InputListView, inputPins);

			asyncResult.OnAcyncResultEvent += OnAcyncResultEvent;
		}

		/// <summary>
		/// Keeps each stored pin's Visible flag, refreshes its other data from config, drops pins
		/// gone from config and appends new ones. Example: stored ids 1,2,3 and config ids 2,3,4
		/// give 2,3 refreshed, 1 removed and 4 appended at the end.
		/// </summary>
		private void SyncPins(List<VisibleMatrixPin> pins, List<MatrixPin> allPins)
		{

			#region Clear up if data config was changed asynchronously and all pins was removed (foe example if you lost connection to DATA23 when wizz was changeed)

			List<MatrixPin> addedPins = new List<MatrixPin>();
			for (int i = 0; i < pins.Count; i++)
			{
				MatrixPin matrixPin = allPins.Find((pin) => { return pin.Id == pins[i].Id; });
				if (matrixPin == null)
				{
					addedPins.Add(pins[i]);
					continue;
				}

				bool visibleState = pins[i].Visible;
				// The stored pin is rebuilt from the config pin, so only Visible survives from the
				// old object.
				pins[i] = new VisibleMatrixPin(matrixPin);
				pins[i].Visible = visibleState;
			}

			// Removal runs in a second pass, after the indexed loop, so removing entries does not
			// shift the indexes that loop uses.
			foreach (MatrixPin pin in addedPins)
			{
				pins.RemoveAll(x => x.Id == pin.Id);

			}

			#endregion

			#region 2.5.4 Added pins

			foreach (MatrixPin pin in allPins)
			{
				if (pins.Exists((x) => x.Id == pin.Id)) continue;
				VisibleMatrixPin addedPin = new VisibleMatrixPin(pin);
				pins.Add(addedPin);
			}

			#endregion
		}

		/// <summary>
		/// True when any pin in the list shares needPin's Id.
		/// </summary>
		private bool PinExists(MatrixPin needPin, List<MatrixPin> pins)
		{
			return pins.Exists(pin => pin.Id == needPin.Id);
		}

		private void SetAvailablePinsList(ListView listView, List<VisibleMatrixPin> availablePins)
		{
			ListViewItem newItem;

			foreach (VisibleMatrixPin pin in availablePins)
			{
				newItem = listView.Items.Add(pin.UserName);
				newItem.Checked = pin.Visible;
				// The Tag holds a clone, so checkbox edits don't reach layoutItem until
				// GetVisiblePins runs on save.
				newItem.Tag = pin.Clone();
			}
		}

		/// <summary>
		/// Returns the Tag clones in current row order, so a drag reorder becomes the saved order.
		/// Each clone's Visible is set from its checkbox.
		/// </summary>
		private List<VisibleMatrixPin> GetVisiblePins(ListView listView)
		{
			List<VisibleMatrixPin> pins = new List<VisibleMatrixPin>();
			
			VisibleMatrixPin newPin;

			foreach (ListViewItem item in listView.Items)
			{
				newPin = item.Tag as VisibleMatrixPin;
				newPin.Visible = item.Checked;
				pins.Add(newPin);
			}

			return pins;
		}

		#endregion

		private void SaveButton_Click(object sender, EventArgs e)
		{
			string filterName = FilterNameTextBox.Text.Trim();
			if (String.IsNullOrEmpty(filterName))
			{
				MessageBox.Show(Resources.RequestToSpecifyFilterName, Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// Only the clone carries the new name while handlers check it, so a rejected name
			// leaves layoutItem unchanged.
			IMatrixLayoutItem itemToCheck = (IMatrixLayoutItem) ((ICloneable) layoutItem).Clone();
			itemToCheck.UserName = filterName;

			if (OnCheckLayoutName != null && OnCheckLayoutName(itemToCheck))
			{
				MessageBox.Show(Resources.FilterWithNameExists, Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// From here layoutItem is changed in place, before the save handler reports any
			// result.
			layoutItem.UserName = filterName;

			List<VisibleMatrixPin> inputPins = GetVisiblePins(InputListView);
			List<VisibleMatrixPin> outputPins = GetVisiblePins(OutputListView);

			// Inputs go first, then outputs, each in on-screen order.
			layoutItem.VisiblePins.Clear();
			layoutItem.VisiblePins.AddRange(inputPins);
			layoutItem.VisiblePins.AddRange(outputPins);

			if (OnTryToSaveLayout != null) OnTryToSaveLayout(this, layoutItem, asyncResult);
		}

		/// <summary>
		/// Any result other than SuccessResult leaves the dialog open for another try.
		/// </summary>
		private void OnAcyncResultEvent(object result)
		{
			if (result is SuccessResult)
				CloseForm();
		}

		private void CloseForm()
		{
			// Setting DialogResult on a modal form closes it.
			DialogResult = DialogResult.OK;
		}

		#region Drag And Drop

		public void RemovePinFromList(ListView listView, MatrixPin pin)
		{
			for (int i = 0; i < listView.Items.Count; i++)
			{
				// Tags hold VisibleMatrixPin clones; rows without a MatrixPin tag are skipped.
				// Only the first row with a matching Id is removed.
				MatrixPin savedPin = listView.Items[i].Tag as MatrixPin;
				if (savedPin == null) continue;

				if (savedPin.Id != pin.Id) continue;

				listView.Items.RemoveAt(i);
				break;
			}
		}

		#region Event handlers

		private void OnListDragDrop(object sender, DragEventArgs e)
		{
			ListView objectListView = sender as ListView;
			if (objectListView == null) return;

			ListViewItem dragItem = e.Data.GetData(typeof (ListViewItem)) as ListViewItem;
			if (dragItem == null) return;

			Point point = new Point(e.X, e.Y);
			Point clientPoint = objectListView.PointToClient(point);

			ListViewHitTestInfo info = objectListView.HitTest(clientPoint.X, clientPoint.Y);
			if (info == null) return;

			if (info.Item == null) return;
			// The index is read before the dragged row is removed, then a clone is inserted there.
			int pos = info.Item.Index;

			// Rows only reorder within their own list; a row from the other list is not taken.
			if (dragItem.ListView != objectListView) return;

			objectListView.Items.Remove(dragItem);
			objectListView.Items.Insert(pos, (ListViewItem) dragItem.Clone());
		}

		private void OnListDragEnter(object sender, DragEventArgs e)
		{
			e.Effect = e.AllowedEffect;
		}

		private void OnListDragOver(object sender, DragEventArgs e)
		{
			Point point = new Point(e.X, e.Y);
			ListView objectListView = sender as ListView;
			if (objectListView == null)
			{
				e.Effect = DragDropEffects.None;
				return;
			}

			Point clientPoint = objectListView.PointToClient(point);
			ListViewHitTestInfo info = objectListView.HitTest(clientPoint.X, clientPoint.Y);
			if (info == null)
			{
				e.Effect = DragDropEffects.None;
				return;
			}

			e.Effect = DragDropEffects.Move;
		}

		/// <summary>
		/// A left-button drag starts once the pointer has moved at least 5 px vertically from the
		/// first recorded Y. Example: anchor 100, a move to 104 does nothing, a move to 105 starts
		/// the drag. Releasing the button resets the anchor.
		/// </summary>
		private void OnListMouseMove(object sender, MouseEventArgs e)
		{
			ListView objectListView = sender as ListView;
			if (objectListView == null) return;

			if (e.Button != MouseButtons.Left)
			{
				lastOutputListMousePosY = 0;
				return;
			}

			if (objectListView.SelectedItems.Count == 0)
			{
				// No selection means nothing to drag, so drops on this list are turned off.
				objectListView.AllowDrop = false;
				return;
			}

			if (lastOutputListMousePosY == 0)
			{
				lastOutputListMousePosY = e.Y;
				return;
			}

			if (Math.Abs(e.Y - lastOutputListMousePosY) < 5) return;

			objectListView.AllowDrop = true;
			objectListView.DoDragDrop(objectListView.SelectedItems[0], DragDropEffects.Move);
		} 
		#endregion

		#endregion

		#region Windows Form Designer generated code

		#region Components

		private Button CanceButton;
		private ColumnHeader columnHeader1;
		private System.ComponentModel.IContainer components;
		private TextBox FilterNameTextBox;
		private Label helpLabel;
		private Label helpLabel2;
		private ListView InputListView;
		private Label label1;
		private GroupBox groupBox1;
		private GroupBox groupBox2;
		private ListView OutputListView;
		private ColumnHeader OutputPinName;
		private Button SaveButton;
		private SplitContainer splitContainer1;

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Both list views share the same drag and mouse handlers. The cancel button closes the
		/// form through its DialogResult, with no save.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof (LayoutFilter));
			this.SaveButton = new System.Windows.Forms.Button();
			this.CanceButton = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.FilterNameTextBox = new System.Windows.Forms.TextBox();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.InputListView = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.OutputListView = new System.Windows.Forms.ListView();
			this.OutputPinName = new System.Windows.Forms.ColumnHeader();
			this.helpLabel = new System.Windows.Forms.Label();
			this.helpLabel2 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize) (this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			resources.ApplyResources(this.SaveButton, "SaveButton");
			this.SaveButton.Name = "SaveButton";
			this.SaveButton.UseVisualStyleBackColor = true;
			this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
			resources.ApplyResources(this.CanceButton, "CanceButton");
			this.CanceButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CanceButton.Name = "CanceButton";
			this.CanceButton.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			resources.ApplyResources(this.FilterNameTextBox, "FilterNameTextBox");
			this.FilterNameTextBox.Name = "FilterNameTextBox";
			resources.ApplyResources(this.splitContainer1, "splitContainer1");
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.groupBox2);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.groupBox1);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.InputListView);
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// InputListView
			// 
			this.InputListView.AllowDrop = true;
			resources.ApplyResources(this.InputListView, "InputListView");
			this.InputListView.CheckBoxes = true;
			this.InputListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
			this.InputListView.FullRowSelect = true;
			this.InputListView.GridLines = true;
			this.InputListView.MultiSelect = false;
			this.InputListView.Name = "InputListView";
			this.InputListView.UseCompatibleStateImageBehavior = false;
			this.InputListView.View = System.Windows.Forms.View.Details;
			this.InputListView.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnListDragDrop);
			this.InputListView.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnListDragEnter);
			this.InputListView.DragOver += new System.Windows.Forms.DragEventHandler(this.OnListDragOver);
			this.InputListView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnListMouseMove);
			// 
			// columnHeader1
			// 
			resources.ApplyResources(this.columnHeader1, "columnHeader1");
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.OutputListView);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// OutputListView
			// 
			this.OutputListView.AllowDrop = true;
			resources.ApplyResources(this.OutputListView, "OutputListView");
			this.OutputListView.CheckBoxes = true;
			this.OutputListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.OutputPinName});
			this.OutputListView.FullRowSelect = true;
			this.OutputListView.GridLines = true;
			this.OutputListView.MultiSelect = false;
			this.OutputListView.Name = "OutputListView";
			this.OutputListView.UseCompatibleStateImageBehavior = false;
			this.OutputListView.View = System.Windows.Forms.View.Details;
			this.OutputListView.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnListDragDrop);
			this.OutputListView.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnListDragEnter);
			this.OutputListView.DragOver += new System.Windows.Forms.DragEventHandler(this.OnListDragOver);
			this.OutputListView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnListMouseMove);
			// 
			// OutputPinName
			// 
			resources.ApplyResources(this.OutputPinName, "OutputPinName");
			// 
			// helpLabel
			// 
			resources.ApplyResources(this.helpLabel, "helpLabel");
			this.helpLabel.Name = "helpLabel";
			// 
			// helpLabel2
			// 
			resources.ApplyResources(this.helpLabel2, "helpLabel2");
			this.helpLabel2.Name = "helpLabel2";
			// 
			// LayoutFilter
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.helpLabel2);
			this.Controls.Add(this.helpLabel);
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.FilterNameTextBox);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.CanceButton);
			this.Controls.Add(this.SaveButton);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LayoutFilter";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize) (this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
