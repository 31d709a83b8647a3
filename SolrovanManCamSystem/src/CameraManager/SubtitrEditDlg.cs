/*
 * Lets the user choose one video device from a scene's device map and edit a list of caption
 * strings for a TitrationItem. The constructor fills the device combo and the grid from the item.
 * Apply checks the chosen device against the scene's other titration items, then writes the device
 * id and the non-empty grid rows back into the same item object and closes with OK. Cancel writes
 * nothing back.
 */
using Solrovan.ManCamSystem.Objects;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Solrovan.ManCamSystem.CameraManager
{
    public partial class SubtitrEditDlg : Form
    {
        TitrationItem   titrationItem;
        ISceneItem      sceneItem;

        public SubtitrEditDlg(TitrationItem item,ISceneItem scItem)
        {
            InitializeComponent();
            titrationItem   = item;
            sceneItem       =scItem;

            List<ICustomItem> names = new List<ICustomItem>();
            foreach (DeviceMap mItem in sceneItem.DeviceMapItems)
            {
                VideoDevice vItem = mItem.VirtualDevice as VideoDevice;
                // Player devices are left out, and so are map entries whose virtual device is not
                // a VideoDevice.
                if (vItem != null && vItem.DeviceType!= VideoDeviceType.Player)
                    names.Add(vItem);
            }

            DevicesComboBox.DisplayMember=("Name");
            // With ValueMember set to Id, SelectedValue later yields the chosen device's Id.
            DevicesComboBox.ValueMember = "Id";
            DevicesComboBox.DataSource=(names);

            // An empty DeviceId leaves the combo on whatever selection the data binding gave it.
            if (!String.IsNullOrEmpty (item.DeviceId))
                DevicesComboBox.SelectedValue =  item.DeviceId ;

            foreach (String s in item.CaptionItems)
                CaptionItemsDataGridView.Rows.Add(s);
         }

        private void ApplyBtn_Click(object sender, EventArgs e)
        {

            String devId = DevicesComboBox.SelectedValue as String;
            // Rejects a device already used by another titration item of the scene. Keeping the
            // item's own current device passes, because the ids are equal.
            if (titrationItem.DeviceId != devId && sceneItem.TitrationItems.Exists(x => x.DeviceId == devId))
            {
                MessageBox.Show(Properties.Resources.Str_CaptionDeviceUse,
                                Properties.Resources.Str_Warning,
                                MessageBoxButtons.OK,
                               MessageBoxIcon.Warning);
                return;
            }

            if (String.IsNullOrEmpty(devId))
            {
                MessageBox.Show(Properties.Resources.Str_SelectCaptionDevice,
                                Properties.Resources.Str_Warning,
                                MessageBoxButtons.OK,
                               MessageBoxIcon.Warning);
                return;
            }
            // From here the item is changed in place, and its previous caption list is thrown
            // away.
            titrationItem.DeviceId = devId;
            titrationItem.CaptionItems.Clear();

            foreach (DataGridViewRow row in CaptionItemsDataGridView.Rows)
            {
                String val = row.Cells[0].Value as String;
                // Empty or null cells are dropped, including the grid's blank new-row at the
                // bottom.
                if (! String.IsNullOrEmpty (val))
                    titrationItem.CaptionItems.Add(val);
            }
            this.DialogResult = DialogResult.OK;
        }
    }
}
