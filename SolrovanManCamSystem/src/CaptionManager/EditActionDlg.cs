/*
 * Edits a TitrationAction: its name, a device name chosen from the keys of
 * CaptionSettings.DevicesMap, and its ordered list of SimpleTitrationAction steps. Steps are
 * added, edited through EditSimpleAction, deleted after confirmation or reordered by drag and
 * drop, and each change is applied to the passed action as it is made. UpdateAction writes the
 * name and device into the action both on Apply and before a check, which raises OnCheckAction
 * with action.Clone().
 */
using Solrovan.ManCamSystem.Objects;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Solrovan.ManCamSystem.Properties;
using System.Drawing;

namespace Solrovan.ManCamSystem.CaptionManager
{
    public partial class EditActionDlg : Form
    {
        TitrationAction             action;
        /// <summary>
        /// Supplies the device names for this dialog and for every EditSimpleAction opened from it.
        /// </summary>
        CaptionSettings             settings=null;
        public event CheckAction    OnCheckAction;

        public EditActionDlg(TitrationAction action,CaptionSettings settings)
        {
            InitializeComponent();
            this.action = action;
            this.settings = settings;

            ListData ();
        }

        private void ListData ()
        {

            foreach ( String s in settings.DevicesMap.Keys  )
            {
                this.DevicesComboBox.Items.Add(s);
            }

            // At least one device key is required, because an empty map makes this assignment
            // throw.
            this.DevicesComboBox.SelectedIndex=0;

            NameTextBox.Text = action.Name;

            DevicesComboBox.SelectedItem = action.DeviceName;
            UpdateActionsDataGridView();
        }

        private void UpdateActionsDataGridView()
        {
            List<SimpleTitrationAction> newList = new List<SimpleTitrationAction>();
            // A new list object is bound each time, so the grid shows a snapshot of the action's
            // steps. Any add, remove or reorder of action.SimpleActions needs another call here.
            newList.AddRange(action.SimpleActions);

            this.simpleActionsGridView.DataSource = newList;

            simpleActionsGridView.Invalidate();
        }

        private void ApplyButton_Click(object sender, EventArgs e)
        {
             if (!UpdateAction(action))
                 return;

            this.DialogResult=DialogResult.OK;
        }

        /// <summary>
        /// Returns false and changes nothing when the trimmed name is empty; for example "  " trims
        /// to "" and is rejected. Otherwise it sets both the name and the device.
        /// </summary>
        private bool UpdateAction(TitrationAction action_val)
        {
            String  name = NameTextBox.Text.Trim();
            if (String.IsNullOrEmpty(name))
            {
               MessageBox.Show(Resources.Str_NeetToFillField1,
                                Resources.Str_Warning,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                return false;
            }

            action_val.Name= name;
            action_val.DeviceName = DevicesComboBox.SelectedItem.ToString();

            return true;
        }

        private void CheckActionBtn_Click(object sender, EventArgs e)
        {
            if (!UpdateAction(action))
                return;

            // The name and device were already written into the action above, even though this is
            // only a check.
            TitrationAction item = (TitrationAction)action.Clone();
            if (OnCheckAction!=null)
                OnCheckAction(item);
        }

        private void addSimpleAction_Click(object sender, EventArgs e)
        {
            // A fresh Guid string becomes the new step's id. The step joins the action only if
            // EditSimpleAction is not cancelled; any other result counts as accepted.
            SimpleTitrationAction item = new SimpleTitrationAction(Guid.NewGuid().ToString());
            EditSimpleAction editSimple = new EditSimpleAction(item, settings);
            if (DialogResult.Cancel == editSimple.ShowDialog())
                return;

            action.SimpleActions.Add(item);
           UpdateActionsDataGridView();
        }

        private void editSimpleAction_Click(object sender, EventArgs e)
        {
            if (simpleActionsGridView.SelectedRows.Count == 0)
                return;

            SimpleTitrationAction item = (SimpleTitrationAction)simpleActionsGridView.SelectedRows[0].DataBoundItem;
            if (item == null)
                return;

            EditSimpleAction editSimple = new EditSimpleAction(item, settings);
            if (DialogResult.Cancel == editSimple.ShowDialog())
                return;

            // EditSimpleAction changes the bound object itself, so a repaint is enough and no
            // rebind is needed.
            simpleActionsGridView.Invalidate();
        }

        private void deleteSimpleAction_Click(object sender, EventArgs e)
        {
            if (simpleActionsGridView.SelectedRows.Count == 0)
                return;

            SimpleTitrationAction item = (SimpleTitrationAction)simpleActionsGridView.SelectedRows[0].DataBoundItem;
            if (item == null)
                return;

            if (DialogResult.Cancel == MessageBox.Show(Resources.Str_RemoveItemConfirmText,
                                                        Resources.Str_Warning,
                                                        MessageBoxButtons.OKCancel,
                                                        MessageBoxIcon.Question))
                return;

            action.SimpleActions.Remove(item);
            UpdateActionsDataGridView();
        }

        private void OnSimpleActionsDataGridSelectionChanged(object sender, EventArgs e)
        {
            UpdateSimpleActionsToolbar();
        }

        private void UpdateSimpleActionsToolbar()
        {
            // Both buttons stay disabled unless a row is selected.
            editSimpleAction.Enabled = deleteSimpleAction.Enabled = false;

            if (simpleActionsGridView.SelectedRows.Count == 0)
                return;

            editSimpleAction.Enabled = deleteSimpleAction.Enabled = true;
        }

        private void OnSimpleActionsGridMouseMove(object sender, MouseEventArgs e)
        {
            // Moving the mouse with the left button held starts dragging the selected step;
            // DoDragDrop does not return until the drop ends.
            if (e.Button != MouseButtons.Left)
                return;

            if (simpleActionsGridView.SelectedRows.Count == 0)
                return;

            SimpleTitrationAction item = (SimpleTitrationAction)simpleActionsGridView.SelectedRows[0].DataBoundItem;
            if (item == null)
                return;

            simpleActionsGridView.DoDragDrop(item, DragDropEffects.Move);
        }

        private void OnSimpleActionsDragOver(object sender, DragEventArgs e)
        {
            // A drop is offered only when the payload is a SimpleTitrationAction and a row is
            // selected.
            SimpleTitrationAction item = (SimpleTitrationAction)e.Data.GetData(typeof(SimpleTitrationAction));
            if (item == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            if (simpleActionsGridView.SelectedRows.Count == 0)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            e.Effect = DragDropEffects.Move;
        }

        private void OnSimpleActionsDragDrop(object sender, DragEventArgs e)
        {
            if (simpleActionsGridView.SelectedRows.Count == 0)
                return;

            SimpleTitrationAction item = (SimpleTitrationAction)e.Data.GetData(typeof(SimpleTitrationAction));
            if (action != null)
            {
                Point p = simpleActionsGridView.PointToClient(new Point(e.X, e.Y));
                DataGridView.HitTestInfo info = this.simpleActionsGridView.HitTest(p.X, p.Y);
                // Only drops onto a cell or row header of an existing row reorder the steps. Drops
                // on column headers or empty space do nothing.
                if(info.RowIndex>=0)
                    if( info.Type == DataGridViewHitTestType.RowHeader || info.Type == DataGridViewHitTestType.Cell)
                    {
                        // Remove, then insert at the target index: dragging A onto row 2 of
                        // [A,B,C] gives [B,C] and then [B,C,A]; dragging C onto row 0 gives
                        // [C,A,B].
                        action.SimpleActions.Remove(item);
                        action.SimpleActions.Insert(info.RowIndex, item);
                        UpdateActionsDataGridView();
                        // After the rebind, info.RowIndex holds the moved step, and that index is
                        // passed to the helper.
                        DataGridViewHelper.SelectRow(simpleActionsGridView, info.RowIndex, true);
                    }                             
            }
        }

    }

}
