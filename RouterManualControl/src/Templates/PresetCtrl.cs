/*
 * Lets the user pick a preset for a preset task action from the matrix control's preset manager,
 * and create or edit presets through a PresetEdit dialog. The constructor and each dialog closed
 * without Cancel fill the sorted drop-down from a snapshot of the manager's items. The selected
 * item is copied into the action only when TaskAction is read. Name checks run against the last
 * snapshot held in presetItems, and saves go through a modal AsyncRequestForm whose reply is
 * passed back to the editing dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MatrixTypes;
using RouterManualControl.CommonForms;
using D3API;
using D3API.Common.Generic;

namespace RouterManualControl.Templates
{
    public partial class PresetCtrl : UserControl, ITaskActionView
    {
        IPresetAction taskAction;
        IMatrixControl activeMatrixCtrl;
        List<ICustomItem> presetItems = new List<ICustomItem>();

        public PresetCtrl(IMatrixControl matrixCtrl, ITaskAction action)
        {
            this.InitializeComponent();
            this.activeMatrixCtrl = matrixCtrl;
            // If the given action is not an IPresetAction (for example null, or an action of
            // another kind), a new preset action with a fresh GUID id is used instead.
            this.taskAction = (action as IPresetAction) ?? new PresetAction(Guid.NewGuid().ToString());

            UpdatePresetsList(activeMatrixCtrl.PresetManager.Items);
        }

        void UpdatePresetsList(ThreadSafeList<ICustomItem> customItems)
        {
            // Copies the thread-safe list's contents so the combo box binds to a plain list;
            // presetItems keeps the same snapshot for name checks.
            List<ICustomItem> customItemsCollections = new List<ICustomItem>(customItems.Collections());
            this.presetItems = customItemsCollections;
            // The item whose Id matches the action's current preset is preselected. With no
            // preset, no match, or a match that is not a PresetItem, presetItem is null and
            // nothing is selected.
            PresetItem presetItem = customItemsCollections.Find(
				delegate(ICustomItem item) 
				{ 
					return (taskAction.Preset != null) && (item.Id == taskAction.Preset.Id); 
				}
			) as PresetItem;

            this.PresetsComboBox.DataSource = customItemsCollections;
            this.PresetsComboBox.DisplayMember = "UserName";
            this.PresetsComboBox.ValueMember = "Id";
            // This is set after DataSource so the selection applies to the bound list.
            this.PresetsComboBox.SelectedItem = presetItem;
            this.EditPresetButton.Enabled = (PresetsComboBox.SelectedItem != null);
        }

        #region ITaskActionView Implementation
        public ITaskAction TaskAction
        {
            get
            {
                // The selection is written into the action on every read, so the caller gets the
                // current choice; an empty selection stores a null preset.
                taskAction.Preset = (PresetItem)PresetsComboBox.SelectedItem;
                return this.taskAction;
            }
        }
        #endregion

        #region Controls event handlers
        private void OnSelectionIndexChanged(object sender, EventArgs e)
        {
            EditPresetButton.Enabled = (PresetsComboBox.SelectedItem != null);
        }

        private void CreatePresetButton_Click(object sender, System.EventArgs e)
        {
            // The new item gets its own GUID and the Creating state, which OnTryToSavePreset maps
            // to a save request.
            PresetItem newPresetItem = new PresetItem();
            newPresetItem.Id = Guid.NewGuid().ToString();
            newPresetItem.State = ItemState.Creating;

            PresetEdit presetEdit = new PresetEdit(activeMatrixCtrl, newPresetItem);
            presetEdit.OnCheckPresetName += OnPresetNameExists;
            presetEdit.OnTryToSavePreset += OnTryToSavePreset;

            // On Cancel the list is left as is; otherwise it is reloaded from the manager so new
            // or renamed presets appear.
            if (presetEdit.ShowDialog(this) == DialogResult.Cancel)
                return;

            UpdatePresetsList(activeMatrixCtrl.PresetManager.Items);
        }

		bool OnPresetNameExists(PresetItem presetItem)
        {
			// Returns true when another item in the last snapshot has the same UserName
			// (case-sensitive string equality). The item's own Id is excluded, so an edit that
			// keeps its name passes.
			return this.presetItems.Exists(
				delegate(ICustomItem item) 
				{ 
					return (item.UserName == presetItem.UserName) && (item.Id != presetItem.Id); 
				}
			);
        }

        void OnTryToSavePreset(Form ownerForm, PresetItem item, IAcyncResult asyncResult)
        {
            AsyncEventType asyncEvent = AsyncEventType.None;
            // Only Creating and Updating map to SaveData; any other state sends
            // AsyncEventType.None.
            switch (item.State)
            {
                case ItemState.Creating:
                case ItemState.Updating:
                    asyncEvent = AsyncEventType.SaveData;
                    break;
            }

            AsyncRequestForm asyncRequestForm = new AsyncRequestForm(this.activeMatrixCtrl.PresetManager, asyncEvent, item);
            // This blocks until the request form closes, then hands its reply to the caller's
            // result callback.
            asyncRequestForm.ShowDialog(ownerForm);

            asyncResult.ShowResult(asyncRequestForm.ReplyResult);
        }


        private void EditPresetButton_Click(object sender, System.EventArgs e)
        {
            PresetItem selItem = (PresetItem)PresetsComboBox.SelectedItem;

            if (selItem == null)
                return;

            // The state stays Updating even if the dialog is then cancelled.
            selItem.State = ItemState.Updating;
            PresetEdit presetEdit = new PresetEdit(activeMatrixCtrl, selItem);
            presetEdit.OnCheckPresetName += OnPresetNameExists;
            presetEdit.OnTryToSavePreset += OnTryToSavePreset;

            if (presetEdit.ShowDialog(this) == DialogResult.Cancel)
                return;

            UpdatePresetsList(activeMatrixCtrl.PresetManager.Items);
        }
        #endregion
    }
}
