/*
 * Modal dialog that edits a PlugSettings object in place: the constructor copies its values into
 * the text boxes, and OK trims the text and writes it straight back before closing with
 * DialogResult.OK, while Cancel writes nothing.
 */
using System;
using System.Windows.Forms;

namespace Solrovan.Plugins.BackgroundPlayerControl
{
    public partial class Settings : Form
    {
        private PlugSettings plugSettings = null;
        public Settings(PlugSettings settings)
        {
            InitializeComponent();
            plugSettings = settings;
            LoadSettings();
        }

        private void LoadSettings()
        {
            MainPlayerTextBox.Text = plugSettings.MainPlayerAddr;
            BackgroundPlayerTextBox.Text = plugSettings.BgrPlayerAddr;
            BgrPlayerTimeActivateTextBox.Text = plugSettings.BgrPlayerEventTime.ToString();
        }

        private void SaveSettings()
        {
            plugSettings.MainPlayerAddr = MainPlayerTextBox.Text.Trim();
            plugSettings.BgrPlayerAddr = BackgroundPlayerTextBox.Text.Trim();

            try
            {
                // Text that is empty, not a number or outside int range makes Convert throw, and
                // the threshold falls back to 0.
                plugSettings.BgrPlayerEventTime = Convert.ToInt32(BgrPlayerTimeActivateTextBox.Text.Trim());
            }
            catch
            {
                plugSettings.BgrPlayerEventTime = 0;
            }
        }

        private void applyButton_Click(object sender, EventArgs e)
        {
            SaveSettings();
            DialogResult = DialogResult.OK;
        }
    }
}
