/*
 * Backs a fixed dialog that edits one internet device and its list of streams, all held in native
 * memory reached through ConnectInfoData. The stream vector sits at byte offset 8 of that block,
 * and each stream's name is a CString at byte offset 16 of its StreamConnectInfo. Both
 * FillStreamsList and the mount-name edit read names through these two offsets. Changes to the
 * device type or server type go through UpdateFieldStates, which decides which fields are enabled
 * or visible. Moving between streams saves the on-screen fields before the next stream is loaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Windows.Forms;


namespace IDevConfig
{
    public partial class InternetDeviceConfig : System.Windows.Forms.Form
    {
        /// <summary>
        /// FillStreamsList enables the device type combo only when this is true and exactly one
        /// stream exists.
        /// </summary>
        private bool IsNewDevice = false;
        /// <summary>
        /// A null pointer makes FillStreamsList return early and keeps the remove button disabled
        /// in UpdateFieldStates.
        /// </summary>
        private unsafe ConnectInfo *ConnectInfoData;
        private int CurrentStreamIndex = -1;
        private List<AsioItem> devItems = new List<AsioItem>(0);
        /// <summary>
        /// Linear search of devItems that returns the first item with a matching Id, so a duplicate
        /// Id after it is never found; returns null when nothing matches or the list is empty.
        /// </summary>
        public AsioItem FindAsioItem(int itemId)
        {
            foreach(AsioItem it in devItems)
            {
                if(it.Id == itemId)
                {
                    return it;
                }
            }
            return null;
        }
        private void OnDeviceTypeChanged(object sender, EventArgs e)
        {
            this.UpdateFieldStates();
            // This runs after UpdateFieldStates because EnableAllEditFields(true) there would
            // otherwise turn the two meta source boxes back on.
            if(EngineGlobals.IsDjinLite() != 0)
            {
                this.MetaSource1TextBox.Text = "121";
                this.MetaSource1TextBox.Enabled = false;
                this.MetaSource2TextBox.Enabled = false;
            }
        }

        private void OnServerTypeChanged(object sender, EventArgs e)
        {
            this.UpdateFieldStates();
        }

        private unsafe void OnStreamSelectionChanged(object sender, EventArgs e)
        {
            // SelectedIndexChanged also fires when the old row is deselected, leaving nothing
            // selected; that call is ignored.
            if(this.StreamsListView.SelectedIndices.Count == 0)
            {
                return;
            }
            // Saving comes before SetSelectedStreamParams, so the values shown for the previous
            // stream are handed off before the new stream replaces them.
            this.SaveSelectedStreamParams();
            ListView.SelectedIndexCollection colidx = this.StreamsListView.SelectedIndices;
            int index = colidx[0];
            // The row index maps directly to the vector position; selecting the third row fetches
            // the stream at 2.
            StreamConnectInfo *connect_info = EngineGlobals.GetStreamAt((std.StreamConnectInfoVector*)(((byte*)this.ConnectInfoData) + 8), (uint)index);
            this.SetSelectedStreamParams(connect_info);
        }

        private void OnStreamSelectionDoubleClick(object sender, EventArgs e)
        {
            this.OnMountNameEdit();
        }

        private void EditStreamButton_Click(object sender, EventArgs e)
        {
            this.OnMountNameEdit();
        }

        /// <summary>
        /// Address, port, server type, device type and the buffer fields are not touched here;
        /// callers manage those separately.
        /// </summary>
        private void EnableAllEditFields(bool edit_state)
        {
            this.UserName.Enabled = edit_state;
            this.Password.Enabled = edit_state;
            this.Radio.Enabled = edit_state;
            this.Genre.Enabled = edit_state;
            this.Description.Enabled = edit_state;
            this.ServerUrl.Enabled = edit_state;
            this.PublishCheck.Enabled = edit_state;
            this.MetaSource1TextBox.Enabled = edit_state;
            this.MetaSource2TextBox.Enabled = edit_state;
            this.CommercialsCheck.Enabled = edit_state;
            this.JinglesCheck.Enabled = edit_state;
            this.MusicCheck.Enabled = edit_state;
            this.BroadcastsCheck.Enabled = edit_state;
            this.NewsCheck.Enabled = edit_state;
            this.EnCmdCheckBox.Enabled = edit_state;
            this.CmdSource1TextBox.Enabled = edit_state;
            this.CmdSource2TextBox.Enabled = edit_state;
            this.CmdDestinationTextBox.Enabled = edit_state;
            this.Mp3Btn.Enabled = edit_state;
        }

        private unsafe void UpdateFieldStates()
        {
            bool is_ice;
            bool show_recording;
            AsioItem asio_item = null;
            asio_item = (AsioItem) this.InternetDeviceTypes.SelectedItem;
            // Only the item with Id 0 counts as is_ice; Id 1 and every other Id take the non-ice
            // path.
            switch(asio_item.Id)
            {
            case 0:
                {
                    is_ice = true;
                    break;
                }
            case 1:
            default:
                {
                    is_ice = false;
                    break;
                }
            }
            show_recording = false;
            this.AddStreamButton.Enabled = is_ice;
            this.EditStreamButton.Enabled = true;
            // Removal needs at least two streams, so the button can never remove the last one.
            this.RemoveStreamButton.Enabled = ((this.ConnectInfoData != null)
                                               && (EngineGlobals.GetStreamCount((std.StreamConnectInfoVector*)(((byte*)this.ConnectInfoData) + 8)) > 1U));
            this.Mp3Btn.Visible = is_ice;
            this.AudioFormatLabel.Visible = is_ice;
            this.AudioFormat.Visible = is_ice;
            InternetServerType internet_server_type = (InternetServerType) this.InternetServerTypes.SelectedIndex;
            // Recording options show only for the None or Icecast2 server types on a non-ice
            // device. With ShoutCast they stay hidden.
            switch(internet_server_type)
            {
            case InternetServerType.isNone:
            case InternetServerType.isIcecast2:
                {
                    show_recording = !is_ice;
                    break;
                }
            case InternetServerType.isShoutCast:
            default:
                {
                    break;
                }
            }
            switch(internet_server_type)
            {
            case InternetServerType.isNone:
            case InternetServerType.isIcecast2:
                {
                    if(is_ice)
                    {
                        this.EnableAllEditFields(true);
                    }
                    else
                    {
                        this.EnableAllEditFields(false);
                        // On a non-ice device with None or Icecast2, the user name and password
                        // are the only edit fields left enabled.
                        this.UserName.Enabled = true;
                        this.Password.Enabled = true;
                    }
                    break;
                }
            default:
                {
                    break;
                }
            case InternetServerType.isShoutCast:
                {
                    if(is_ice)
                    {
                        // Changing SelectedIndex raises SelectedIndexChanged, so
                        // OnDeviceTypeChanged reruns this method for the item at index 1.
                        this.InternetDeviceTypes.SelectedIndex = 1;
                    }
                    else
                    {
                        this.EnableAllEditFields(false);
                    }
                    break;
                }
            }
            this.DoRebuffering.Visible = show_recording;
            this.BufSizeLabel.Visible = show_recording;
            this.FreqFromMetadata.Visible = show_recording;
            this.TextBoxBufferSizeMs.Visible = show_recording;
        }

        /// <summary>
        /// Rebuilds every row from the native vector. If selected_item_index is out of range, no
        /// row is marked.
        /// </summary>
        private unsafe void FillStreamsList(int selected_item_index)
        {
            uint i;
            ListViewItem item = null;
            if(this.ConnectInfoData == null)
            {
                return;
            }
            this.StreamsListView.Items.Clear();
            for(i = 0U; i < EngineGlobals.GetStreamCount((std.StreamConnectInfoVector*)(((byte*)this.ConnectInfoData) + 8)); ++i)
            {
                item = new ListViewItem();
                // Each row's text is copied from the stream's CString at byte offset 16 into a new
                // managed string.
                item.Text = new string(EngineGlobals.GetStringBuffer((ATL.CString*)(((byte*)EngineGlobals.GetStreamAt((std.StreamConnectInfoVector*)(((byte*)this.ConnectInfoData) + 8), i)) + 16)));
                if(selected_item_index == (int)i)
                {
                    item.Selected = true;
                    // The LightGray back color lets GetSelectedStreamIndex recover this row after
                    // the real selection is lost, for example when the list loses focus.
                    item.BackColor = Color.LightGray;
                }
                this.StreamsListView.Items.Add(item);
            }
            this.StreamsListView.Select();
            this.RemoveStreamButton.Enabled = (EngineGlobals.GetStreamCount((std.StreamConnectInfoVector*)(((byte*)this.ConnectInfoData) + 8)) > 1U);
            // The device type stays locked once the device has more than one stream or is not new.
            this.InternetDeviceTypes.Enabled = ((EngineGlobals.GetStreamCount((std.StreamConnectInfoVector*)(((byte*)this.ConnectInfoData) + 8)) == 1U)
                                                && this.IsNewDevice);
        }

        int GetSelectedStreamIndex()
        {
            int i;
            // MultiSelect is off, so there is at most one selected index.
            if(this.StreamsListView.SelectedIndices.Count != 0)
            {
                return this.StreamsListView.SelectedIndices[0];
            }
            // This is the fallback when nothing is selected. The first row whose BackColor is
            // LightGray is treated as the selected one, and -1 is returned if there is none.
            for(i = 0; i < this.StreamsListView.Items.Count; ++i)
            {
                if(this.StreamsListView.Items[i].BackColor == Color.LightGray)
                {
                    return i;
                }
            }
            return -1;
        }
        private unsafe void OnMountNameEdit()
        {
            StreamConnectInfo *connect_info;
            int index;
            MountNameEdit dlg = null;
            // Uses the LightGray fallback, so editing still works when the list shows no active
            // selection; with no stream at all nothing happens.
            index = GetSelectedStreamIndex();
            if(index < 0)
            {
                return;
            }
            // Saving first keeps edits made in the fields when the dialog opens for the same
            // stream pointer.
            this.SaveSelectedStreamParams();
            connect_info = EngineGlobals.GetStreamAt((std.StreamConnectInfoVector*)(((byte*)this.ConnectInfoData) + 8), (uint)index);
            dlg = new MountNameEdit(connect_info);
            if(DialogResult.OK == dlg.ShowDialog())
            {
                // After OK, the name is read back from the same native stream, updating both the
                // label and the row without rebuilding the list. Cancel leaves both as they were.
                this.StreamNameDescriptionLabel.Text = new string(EngineGlobals.GetStringBuffer((ATL.CString*)(((byte*)connect_info) + 16)));
                this.StreamsListView.Items[index].Text = new string(EngineGlobals.GetStringBuffer((ATL.CString*)(((byte*)connect_info) + 16)));
            }
        }
    }
}
