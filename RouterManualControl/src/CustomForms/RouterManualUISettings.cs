/*
 * Dialog that edits the main panel's view direction in a MatrixUISettings object. The radio
 * buttons start from the object's value, and Save writes the choice back into that same object and
 * returns OK.
 */
using System;
using System.Windows.Forms;

namespace RouterManualControl.CustomForms
{
    public partial class RouterManualUISettings : Form
    {
        private MatrixUISettings uiSettings;

        public RouterManualUISettings(MatrixUISettings settings)
        {
            InitializeComponent();

            uiSettings = settings;

            ApplySettings();
        }

        private void ApplySettings()
        {            
            directViewCheckBtn.Checked = uiSettings.ViewDirection == MainPanelViewDirection.Direct;
            backViewCheckBtn.Checked = uiSettings.ViewDirection == MainPanelViewDirection.Back;
        }

        private void SaveBtn_Click(object sender, EventArgs e)
        {

            // Any state other than Direct being checked is saved as Back.
            uiSettings.ViewDirection = directViewCheckBtn.Checked
                                        ? MainPanelViewDirection.Direct
                                        : MainPanelViewDirection.Back;

            DialogResult = DialogResult.OK;
        }
    }
}
