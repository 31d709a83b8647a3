/*
 * Edits the notification events of one plugin. Each grid row stands for one entry in Items, and
 * the hidden IdColumn holds the dictionary key that links the row to its NsEvent. SetSettings must
 * run first, because it stores the plugin UID that both loading and SaveSettings pass to
 * NsSettingsHelper. Picking a row calls SelectItem, which fills the detail panel; the Type, Sender
 * and Receiver boxes then write straight into the selected event. Edits to Parameters are held
 * back by RtbUpdateTimer, and the tick stores the text, recolors the XML tags and marks whether it
 * is valid. Handler exceptions go to NsCommon.Error instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Solrovan.ServicePlugins.NotifySender.Controls
{
    internal partial class MainNsControl : UserControl
    {
        /// <summary>
        /// Off-screen copy used by SetRtbTextColor. All coloring happens here, and the visible box
        /// receives the result in one Rtf assignment.
        /// </summary>
        private RichTextBox InvisibleRtb;
        /// <summary>
        /// When true, CheckEmptyText returns false without recoloring anything.
        /// </summary>
        private bool IsEdit;
        /// <summary>
        /// Events keyed by Id. Every grid row's IdColumn value must be a key here, or the Items
        /// lookup in RefreshDgvColorsAndInfo throws.
        /// </summary>
        private Dictionary<string, NsEvent> Items;
        private string PluginUID;
        /// <summary>
        /// Id of the event shown in the detail panel. Null or empty means nothing is selected, and
        /// the edit handlers then do nothing.
        /// </summary>
        private string SelectedId;
        /// <summary>
        /// Set by Parameters edits and cleared by the timer tick. While it is set, SelectItem and
        /// SaveSettings first copy the box text into the selected event.
        /// </summary>
        private bool RtbTextChanged;

        public MainNsControl()
        {
            InitializeComponent();

            Items = new Dictionary<string, NsEvent>();
            InvisibleRtb = new RichTextBox();
        }

        /// <summary>
        /// Stores the UID and reloads at once, so calling this again discards unsaved edits.
        /// </summary>
        public void SetSettings(string pluginUID)
        {
            PluginUID = pluginUID;
            LoadSettings();
        }

        /// <summary>
        /// Replaces Items completely. A duplicate Id from the loader makes Dictionary.Add throw
        /// outside the try, so that error reaches the caller rather than NsCommon.Error.
        /// </summary>
        private void LoadSettings()
        {
            Items = new Dictionary<string, NsEvent>();
            NsSettingsHelper.LoadSettings(PluginUID).ForEach(x =>
            {
                Items.Add(x.Id, x);
            });

            try
            {
                // Rows are rebuilt in dictionary order. The object array must follow the column
                // order: Id, Send button caption, Name, Values.
                MainDgv.Rows.Clear();

                foreach (KeyValuePair<string, NsEvent> pair in Items)
                {
                    MainDgv.Rows.Add(new object[] {
                        pair.Key,
                        "Send",
                        pair.Value.Name,
                        pair.Value.InfoStr
                    });
                }

                RefreshDgvColorsAndInfo();
                EventInfoPanel.Visible = false;

                // Selecting the first row fills the panel after a load. With zero rows the panel
                // stays hidden.
                if (MainDgv.Rows.Count > 0)
                {
                    MainDgv.Rows[0].Selected = true;
                    SelectItem(MainDgv.Rows[0].Cells["IdColumn"].Value.ToString());
                }

            }
            catch (Exception ex)
            {
                NsCommon.Error(PluginUID, ex);
            }
        }

        /// <summary>
        /// The debounce timer may not have fired yet, so text still pending in ParametersRtb is
        /// pushed into the selected event before everything is persisted.
        /// </summary>
        public void SaveSettings()
        {
            if (this.RtbTextChanged && !string.IsNullOrEmpty(this.SelectedId))
            {
                this.Items[this.SelectedId].Parameters = this.ParametersRtb.Text;
                this.Items[this.SelectedId].CheckParameters();
            }
            NsSettingsHelper.SaveSettings(Items.Values.ToList(), PluginUID);
        }

        /// <summary>
        /// The row and the dictionary entry share the new event's Id and start with an empty name.
        /// The new row is not selected, so the panel keeps showing the previous event.
        /// </summary>
        private void AddEvent()
        {
            NsEvent nsEvent = new NsEvent();

            MainDgv.Rows.Add(new object[] { nsEvent.Id, "Send", "", nsEvent.InfoStr });
            Items.Add(nsEvent.Id, nsEvent);

            RefreshDgvColorsAndInfo();
        }

        /// <summary>
        /// Rows are collected first and removed after the loop, because removing them inside it
        /// would shift the SelectedRows indexes being iterated.
        /// </summary>
        private void RemEvent()
        {
            List<DataGridViewRow> remRows = new List<DataGridViewRow>();

            for (int i = 0; i < MainDgv.SelectedRows.Count; i++)
            {
                remRows.Add(MainDgv.SelectedRows[i]);

                string rowId = MainDgv.SelectedRows[i].Cells["IdColumn"].Value.ToString();
                if (Items.ContainsKey(rowId)) Items.Remove(rowId);
            }

            remRows.ForEach(x =>
            {
                MainDgv.Rows.Remove(x);
            });

            // Hides the panel and clears SelectedId so that later box edits cannot write into an
            // event that has been removed.
            EventInfoPanel.Visible = false;

            this.SelectedId = null;
        }

        /// <summary>
        /// The old selection must be flushed before SelectedId is overwritten; otherwise pending
        /// Parameters text would be lost or written into the new event.
        /// </summary>
        private void SelectItem(string id)
        {
            if (this.RtbTextChanged && !string.IsNullOrEmpty(this.SelectedId))
            {
                this.Items[this.SelectedId].Parameters = this.ParametersRtb.Text;
                this.Items[this.SelectedId].CheckParameters();
            }

            RefreshDgvColorsAndInfo();

            this.SelectedId = id;
            // A null or empty id just hides the panel, after the flush and refresh have run.
            if (string.IsNullOrEmpty(this.SelectedId))
            {
                EventInfoPanel.Visible = false;
                return;
            }

            NsEvent nsEvent = this.Items[this.SelectedId];
            // Setting these texts fires their TextChanged handlers, which write the same values
            // back into the now-selected event. ParametersRtb's handler also starts the timer, so
            // about a second after selecting a row the text is stored and checked again.
            TypeTb.Text = nsEvent.Type;
            SenderTb.Text = nsEvent.Sender;
            ReseiverTb.Text = nsEvent.Receiver;
            ParametersRtb.Text = nsEvent.Parameters;
            // The color comes from the stored ParametersIsChecked flag, without running
            // CheckParameters again.
            ParametersRtb.BackColor = Items[SelectedId].ParametersIsChecked ? SystemColors.Window : Color.LightPink;

            EventInfoPanel.Visible = true;

            SetXmlColors();
        }

        /// <summary>
        /// For each row, looks up the event by its hidden id. The Name and Values cells turn pink
        /// when IsChecked is false, and Values shows the current InfoStr; each is written only when
        /// it differs.
        /// </summary>
        private void RefreshDgvColorsAndInfo()
        {
            for (int i = 0; i < MainDgv.Rows.Count; i++)
            {
                string id = MainDgv.Rows[i].Cells["IdColumn"].Value.ToString();
                NsEvent myEvent = Items[id];

                Color chColor = myEvent.IsChecked ? SystemColors.Window : Color.LightPink;

                if (MainDgv.Rows[i].Cells["NameColumn"].Style.BackColor != chColor)
                {
                    MainDgv.Rows[i].Cells["NameColumn"].Style.BackColor = chColor;
                    MainDgv.Rows[i].Cells["ValuesColumn"].Style.BackColor = chColor;
                }

                if (MainDgv.Rows[i].Cells["ValuesColumn"].Value.ToString() != myEvent.InfoStr)
                {
                    MainDgv.Rows[i].Cells["ValuesColumn"].Value = myEvent.InfoStr;
                }
            }
        }

        /// <summary>
        /// Returns false and leaves the color unchanged when IsEdit is set or no known event is
        /// selected. Otherwise it paints the control pink when its text is empty and returns
        /// whether the text is non-empty.
        /// </summary>
        private bool CheckEmptyText(object controlObj)
        {

            try
            {

                if (this.IsEdit || string.IsNullOrEmpty(this.SelectedId) || !this.Items.ContainsKey(this.SelectedId))
                {
                    return false;
                }

                Control control = (Control)controlObj;
                bool res = !string.IsNullOrEmpty(control.Text);

                if (res)
                {
                    control.BackColor = SystemColors.Window;
                }
                else
                {
                    control.BackColor = Color.LightPink;
                }

                return res;
            }
            catch (Exception ex)
            {
                NsCommon.Error(PluginUID, ex);
            }

            return false;
        }

        /// <summary>
        /// The box is read-only while it is recolored. The caret and selection are saved first and
        /// restored afterwards, because replacing the Rtf moves them.
        /// </summary>
        private void SetXmlColors()
        {
            this.ParametersRtb.ReadOnly = true;
            int selectionStart = ParametersRtb.SelectionStart;
            int selectionLength = ParametersRtb.SelectionLength;

            try
            {
                SetRtbTextColor();
            }
            catch (Exception ex)
            {
                NsCommon.Error(PluginUID, ex);
            }

            this.ParametersRtb.SelectionStart = selectionStart;
            this.ParametersRtb.SelectionLength = selectionLength;
            this.ParametersRtb.ReadOnly = false;
        }

        /// <summary>
        /// Colors each bracket pair: brackets and "&lt;/" blue, the tag name brown. Example
        /// "&lt;a&gt;x&lt;/a&gt;": '&lt;' at 0 and '&gt;' at 2 give blue '&lt;', brown "a", blue
        /// '&gt;'. The next search from 1 finds '&lt;' at 4 and '&gt;' at 7, giving a blue "&lt;/",
        /// brown "a" and blue '&gt;'. For "&lt;a&lt;b&gt;", the span after the first '&lt;'
        /// contains another '&lt;', so that pair is skipped and only "&lt;b&gt;" is colored.
        /// </summary>
        private void SetRtbTextColor()
        {
            this.InvisibleRtb.Rtf = this.ParametersRtb.Rtf;
            int openBracketIndex = -1, closeBracketIndex = -1;

            // Everything is reset to black first, so colors left from deleted tags do not linger.
            InvisibleRtb.SelectAll();
            InvisibleRtb.SelectionColor = Color.Black;

            // The loop ends as soon as a '<' has no later '>'.
            while ((openBracketIndex = InvisibleRtb.Find("<", openBracketIndex + 1, RichTextBoxFinds.MatchCase)) > -1 && (closeBracketIndex = InvisibleRtb.Find(">", openBracketIndex + 1, RichTextBoxFinds.MatchCase)) > -1)
            {
                InvisibleRtb.SelectionStart = openBracketIndex + 1;
                InvisibleRtb.SelectionLength = closeBracketIndex - openBracketIndex;

                if (!InvisibleRtb.SelectedText.Contains("<"))
                {
                    InvisibleRtb.SelectionStart = openBracketIndex;
                    InvisibleRtb.SelectionLength = 2;

                    if (InvisibleRtb.SelectedText != "</")
                    {
                        InvisibleRtb.SelectionLength = 1;
                    }
                    InvisibleRtb.SelectionColor = Color.Blue;

                    InvisibleRtb.SelectionStart = openBracketIndex + InvisibleRtb.SelectionLength;
                    InvisibleRtb.SelectionLength = closeBracketIndex - InvisibleRtb.SelectionStart;
                    InvisibleRtb.SelectionColor = Color.Brown;

                    InvisibleRtb.SelectionStart = closeBracketIndex;
                    InvisibleRtb.SelectionLength = 1;
                    InvisibleRtb.SelectionColor = Color.Blue;
                    InvisibleRtb.Select(0, 0);
                }
            }

            // The recolored text is copied back in a single assignment.
            this.ParametersRtb.Rtf = this.InvisibleRtb.Rtf;
        }


        /// <summary>
        /// Also wired to the Add item of the context menu.
        /// </summary>
        private void AddBtn_Click(object sender, EventArgs e)
        {
            try
            {
                AddEvent();
            }
            catch (Exception ex)
            {
                NsCommon.Error(PluginUID, ex);

            }
        }

        /// <summary>
        /// Also wired to the Remove item of the context menu.
        /// </summary>
        private void RemBtn_Click(object sender, EventArgs e)
        {
            try
            {
                RemEvent();
            }
            catch (Exception ex)
            {
                NsCommon.Error(PluginUID, ex);

            }
        }

        /// <summary>
        /// Writes the text into the selected event and refreshes every grid row's InfoStr and
        /// color. It then paints the box pink if it is now empty.
        /// </summary>
        private void TypeTb_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(this.SelectedId))
                {
                    this.Items[this.SelectedId].Type = this.TypeTb.Text;

                    RefreshDgvColorsAndInfo();
                    CheckEmptyText(sender);
                }
            }
            catch (Exception ex)
            {
                NsCommon.Error(PluginUID, ex);

            }
        }

        /// <summary>
        /// Same pattern as TypeTb_TextChanged, for Sender.
        /// </summary>
        private void SenderTb_TextChanged(object sender, EventArgs e)
        {
            try
            {

                if (!string.IsNullOrEmpty(this.SelectedId))
                {
                    this.Items[this.SelectedId].Sender = this.SenderTb.Text;

                    RefreshDgvColorsAndInfo();
                    CheckEmptyText(sender);
                }
            }
            catch (Exception ex)
            {
                NsCommon.Error(PluginUID, ex);

            }
        }

        /// <summary>
        /// Same pattern, for Receiver.
        /// </summary>
        private void ReseiverTb_TextChanged(object sender, EventArgs e)
        {
            try
            {

                if (!string.IsNullOrEmpty(this.SelectedId))
                {
                    this.Items[this.SelectedId].Receiver = this.ReseiverTb.Text;

                    RefreshDgvColorsAndInfo();
                    CheckEmptyText(sender);
                }
            }
            catch (Exception ex)
            {
                NsCommon.Error(PluginUID, ex);

            }
        }

        /// <summary>
        /// Only marks the text as changed and starts the 1000 ms timer. A running timer is not
        /// restarted, so the tick comes one second after the first keystroke of a burst. Example:
        /// with edits at 0 and 700 ms, the tick fires near 1000 ms.
        /// </summary>
        private void ParametersRtb_TextChanged(object sender, EventArgs e)
        {
            try
            {
                this.RtbTextChanged = true;
                if (!RtbUpdateTimer.Enabled)
                {
                    RtbUpdateTimer.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                NsCommon.Error(PluginUID, ex);
            }
        }

        /// <summary>
        /// Stores the pending text, recolors it, and uses the result of CheckParameters to choose
        /// the background color.
        /// </summary>
        private void RtbUpdateTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(this.SelectedId))
                {
                    if (this.RtbTextChanged)
                    {
                        this.Items[SelectedId].Parameters = this.ParametersRtb.Text;
                    }

                    SetXmlColors();


                    if (this.Items[this.SelectedId].CheckParameters())
                    {
                        this.ParametersRtb.BackColor = SystemColors.Window;
                    }
                    else
                    {
                        this.ParametersRtb.BackColor = Color.LightPink;
                    }
                }

                // Stops the timer and clears the flag even when nothing is selected, so a tick
                // with no selection does not repeat.
                RtbUpdateTimer.Enabled = false;
                this.RtbTextChanged = false;
            }
            catch (Exception ex)
            {
                NsCommon.Error(PluginUID, ex);
            }
        }


        /// <summary>
        /// Reacts only to the Name column. It copies the committed cell value into the event with
        /// that row's id.
        /// </summary>
        private void MainDgv_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.RowIndex < 0 || e.ColumnIndex != this.MainDgv.Columns["NameColumn"].Index)
                {
                    return;
                }

                string id = this.MainDgv.Rows[e.RowIndex].Cells["IdColumn"].Value.ToString();
                string newName = this.MainDgv.Rows[e.RowIndex].Cells["NameColumn"].Value.ToString();

                if (this.Items.ContainsKey(id))
                {
                    this.Items[id].Name = newName;
                }

            }
            catch (Exception ex)
            {
                NsCommon.Error(PluginUID, ex);
            }
        }

        /// <summary>
        /// Rejects an empty name or one already used by another event. Matching by key lets a row
        /// keep its own name. Example: with A "x" and B "y", renaming B to "x" is cancelled and the
        /// editor turns pink; "y" passes.
        /// </summary>
        private void MainDgv_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            try
            {
                // Validation runs only while an editing control is open, so moving focus through
                // cells without editing them is never blocked.
                if (e.RowIndex < 0 || e.ColumnIndex != this.MainDgv.Columns["NameColumn"].Index || MainDgv.EditingControl == null)
                {
                    return;
                }
                string id = this.MainDgv.Rows[e.RowIndex].Cells["IdColumn"].Value.ToString();
                e.Cancel = string.IsNullOrEmpty(e.FormattedValue.ToString()) || this.Items.ToList().Exists(x => (x.Value.Name == e.FormattedValue.ToString() && x.Key != id));

                if (e.Cancel)
                {
                    MainDgv.EditingControl.BackColor = Color.LightPink;
                }
                else
                {
                    MainDgv.EditingControl.BackColor = SystemColors.Window;
                }
            }
            catch (Exception ex)
            {
                NsCommon.Error(PluginUID, ex);
                // If the check throws, the edit is allowed rather than leaving the cell stuck in
                // edit mode.
                e.Cancel = false;
            }
        }

        private void SaveBtn_Click(object sender, EventArgs e)
        {
            SaveSettings();
        }

        /// <summary>
        /// Clicking a cell selects only that row and calls SelectItem. Remove item is enabled only
        /// when a cell was hit. A right click opens the context menu, and a left click on the Send
        /// column sends the selected event.
        /// </summary>
        private void MainDgv_MouseClick(object sender, MouseEventArgs e)
        {
            bool isSendClicked = false;

            try
            {
                string id = "";
                DataGridView.HitTestInfo hitTestInfo = MainDgv.HitTest(e.Location.X, e.Location.Y);
                bool isCell = hitTestInfo.Type == DataGridViewHitTestType.Cell;
                this.RemoveMenuItem.Enabled = isCell;

                if (isCell && hitTestInfo.RowIndex >= 0)
                {
                    id = MainDgv.Rows[hitTestInfo.RowIndex].Cells["IdColumn"].Value.ToString();
                }

                if (!string.IsNullOrEmpty(id))
                {
                    foreach (DataGridViewRow row in MainDgv.Rows)
                    {
                        row.Selected = false;
                    }

                    MainDgv.Rows[hitTestInfo.RowIndex].Selected = true;
                    SelectItem(id);
                }


                if (e.Button == MouseButtons.Right)
                {
                    // Control.MousePosition gives screen coordinates, which
                    // ContextMenuStrip.Show(int, int) takes.
                    Point point = Control.MousePosition;
                    ElementsMenu.Show(point.X, point.Y);
                }
                else if (e.Button == MouseButtons.Left)
                {
                    if (isCell && !string.IsNullOrEmpty(this.SelectedId) && hitTestInfo.ColumnIndex == this.MainDgv.Columns["SendBtnColumn"].Index)
                    {
                        // The flag is set just before SendEvent, so the message box appears only
                        // for exceptions raised by sending.
                        isSendClicked = true;
                        this.Items[this.SelectedId].SendEvent();
                    }
                }

            }
            catch (Exception ex)
            {
                NsCommon.Error(PluginUID, ex);

                if (isSendClicked)
                {
                    MessageBox.Show("Sending is faild : " + ex.Message);
                }
            }
        }

        /// <summary>
        /// The Delete key removes the selected rows through the same RemEvent path as the Remove
        /// button.
        /// </summary>
        private void MainDgv_KeyDown(object sender, KeyEventArgs e)
        {

            try
            {
                if (this.MainDgv.SelectedRows.Count > 0 && e.KeyCode == Keys.Delete)
                {
                    RemEvent();
                }

            }
            catch (Exception ex)
            {
                NsCommon.Error(PluginUID, ex);
            }
        }

    }
}
