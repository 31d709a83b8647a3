/*
 * Supports part of an options dialog: it toggles a scale control, inserts placeholder tokens into
 * the media plan name template at the caret, edits the stored name template counter, and picks an
 * XSLT or external report processor for the current report template's active application. Menu
 * items carry their token in Tag, and the click handler reads it from there. Changing the
 * processor type writes ProcessorType, then UpdateReportProcessorArias reapplies the combo index,
 * visibility and button states from that stored value. The external list is synced only after
 * InitAvailableProcessors has set the combo's DataSource to a List<string>.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MediaPlanner.ObjectModel;
using MediaPlanner.ReportProcessors;
using MediaPlanner.ReportProcessors.Managers;

namespace MediaPlanner.Forms
{
    public partial class OptionsForm : Form
    {
        private void FillingProgressEnabled_CheckedChanged(object sender, EventArgs e)
        {
            FillingProgressScale.Enabled = FillingProgressEnabled.Checked;
        }

        private void MpNameTemplateButton_Click(object sender, EventArgs e)
        {
            Button sender_button = (Button)sender;
            // Takes the button's top-right corner and converts it to screen coordinates so the
            // menu opens beside the button; a 24-pixel-wide button gives client point (24, 0).
            Point point = new Point(sender_button.Width, 0);
            point = sender_button.PointToScreen(point);
            MpNameTemplateContextMenuStrip.Show(point);
        }

        private void InitializeMenuItems()
        {
            // Each Tag holds the token that TemplateNameMenuItem_Click inserts, so an item without
            // a string Tag inserts nothing.
            this.userTextToolStripMenuItem.Tag = "<USER_TEXT>";
            this.counterToolStripMenuItem.Tag = "<COUNTER>";
            this.counter2DigitalToolStripMenuItem.Tag = "<COUNTER2>";
            this.counter3DigitalToolStripMenuItem.Tag = "<COUNTER3>";
            this.counter4DigitalToolStripMenuItem.Tag = "<COUNTER4>";
            this.covenanteeNameToolStripMenuItem.Tag = "<COV_NAME>";
            this.trariffScaleToolStripMenuItem.Tag = "<TS_NAME>";
            this.networkToolStripMenuItem.Tag = "<NETWORK>";
            this.dayToolStripMenuItem.Tag = "<DD>";
            this.monthDigitalToolStripMenuItem.Tag = "<MM>";
            this.monthNameToolStripMenuItem.Tag = "<MM_NAME>";
            this.year2ToolStripMenuItem.Tag = "<YY>";
            this.year4ToolStripMenuItem.Tag = "<YYYY>";
        }

        private void TemplateNameMenuItem_Click(object sender, EventArgs e)
        {
            var sender_menuItem = sender as ToolStripMenuItem;
            if (sender_menuItem == null) return;

            IntertMpNameTemplate(sender_menuItem.Tag as string);
        }

        private void IntertMpNameTemplate(string insert)
        {
            // Null or empty tokens leave the text box unchanged.
            if (string.IsNullOrEmpty(insert)) return;

            string text = MpNameTemplateTextBox.Text ?? string.Empty;
            int curIndex = MpNameTemplateTextBox.SelectionStart;
            int curlength = MpNameTemplateTextBox.SelectionLength;

            // remove selected text
            if (curlength != 0)
            {
                // Removing the selection first makes the token replace it: with "ABCDEF", start 2
                // and length 2, the text becomes "ABEF", and inserting "<DD>" at 2 gives
                // "AB<DD>EF".
                text = text.Remove(curIndex, curlength);
            }

            // insert new text
            MpNameTemplateTextBox.Text = text.Insert(curIndex, insert);
            // The caret goes after the token (6 in the example above), so repeated menu clicks add
            // tokens in order; Focus returns keyboard input to the text box after the menu closes.
            MpNameTemplateTextBox.SelectionStart = curIndex + insert.Length;
            MpNameTemplateTextBox.SelectionLength = 0;
            MpNameTemplateTextBox.Focus();
        }

        private void ChangeMpTemplateCounterButton_Click(object sender, EventArgs e)
        {
            int curr_counter = component.Settings.GetMediaPlanNameTemplateCounter(component.DataAccessor);
            // The parser is created on first use and kept in the field for later dialogs.
            if (counterParser == null) counterParser = new ParseValue<int>(TryParseCounter);
            var form = new EditGenericItemForm<int>(counterParser, curr_counter.ToString(), null, null);
            if (form.ShowDialog(this) != DialogResult.OK)
            {
                // On cancel nothing is saved, and the text box shows the stored counter again.
                this.MpTemplateCounterTextBox.Text = curr_counter.ToString();
                return;
            }

            component.Settings.SaveMediaPlanNameTemplateCounter(component.DataAccessor, form.Value);
            this.MpTemplateCounterTextBox.Text = form.Value.ToString();
        }

        private void InitAvailableProcessors()
        {
            // A leading empty entry gives a blank choice, so no external processor needs to be
            // selected.
            List<string> processors = new List<string>{string.Empty};
            processors.AddRange(ReportProcessorManager.Instance.GetAvailableProcessors());

            this.selectedExternalProcessorComboBox.DataSource = processors;
        }

        private void ReportProcessorTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (curReportTemplate == null) return;
            
            var cur_app = curReportTemplate.ActiveApplication;

            var selectedIndex = reportProcessorTypeComboBox.SelectedIndex;
            // The cast assumes item order matches the enum's numeric values, as
            // UpdateReportProcessorArias does with index 0 for Xslt and 1 for External.
            if(Enum.IsDefined(typeof(ReportProcessorType), selectedIndex))
            {
                cur_app.ProcessorType = (ReportProcessorType)selectedIndex;
            }

            // Runs even when the index was not a defined value, so the controls are reset from the
            // stored type.
            UpdateReportProcessorArias();
        }

        private void UpdateReportProcessorArias()
        {
            if (curReportTemplate == null) return;

            var cur_app = curReportTemplate.ActiveApplication;
            switch (cur_app.ProcessorType)
            {
                case ReportProcessorType.Xslt:
                    // Writing the index that was just selected causes no further change, so the
                    // two handlers do not loop.
                    reportProcessorTypeComboBox.SelectedIndex = 0;
                    xsltTemplateGroupBox.Visible = true;
                    externalReportProcessorGroupBox.Visible = false;
                    pasteClipboardButton.Enabled = true;
                    pasteFileButton.Enabled = true;
                    break;
                case ReportProcessorType.External:
                    reportProcessorTypeComboBox.SelectedIndex = 1;
                    xsltTemplateGroupBox.Visible = false;
                    externalReportProcessorGroupBox.Visible = true;
                    // The paste buttons are enabled only in Xslt mode; any other type leaves all
                    // these controls as they were.
                    pasteClipboardButton.Enabled = false;
                    pasteFileButton.Enabled = false;
                    break;
            }
            
            // Синхронизация списка доступных внешних режимов 
            List<string> processors = selectedExternalProcessorComboBox.DataSource as List<string>;
            if (processors != null)
            {
                // The match is exact and case-sensitive; an unknown or null stored name gives
                // null, and the value-changed handler then ignores the empty selection, so the
                // stored name is kept.
                selectedExternalProcessorComboBox.SelectedItem = processors.FirstOrDefault(x => x.Equals(cur_app.ExternalReportProcessor));
            }
        }

        private void selectedExternalProcessorComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            if (curReportTemplate == null) return;

            var selectedItem = this.selectedExternalProcessorComboBox.SelectedItem;
            if (selectedItem == null) return;

            // Picking the blank entry stores an empty string.
            curReportTemplate.ActiveApplication.ExternalReportProcessor = selectedItem.ToString();
        }

        private ReportProcessorType GetCurrentReportProcessorType()
        {
            // With no template loaded the type falls back to Xslt.
            if (curReportTemplate == null) return ReportProcessorType.Xslt;

            var cur_app = curReportTemplate.ActiveApplication;
            return cur_app.ProcessorType;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container is released only on explicit disposal, not during
            // finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
