using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Solrovan.ManCamSystem.Objects;

namespace Solrovan.ManCamSystem.CameraManager
{
    /// <summary>
    /// The detectors the scenes choose cameras by: each has a name, the id of its input (the
    /// audio channel or player it listens to) and a type (microphone or player). The detector
    /// list changes only on OK.
    /// </summary>
    public class DetectorsDlg : Form
    {
        private readonly DetectorManager detectorManager;
        private readonly DataGridView DetectorsGridView = new DataGridView();

        public DetectorsDlg(DetectorManager manager)
        {
            detectorManager = manager;

            Text = "Detectors";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(520, 300);
            ShowInTaskbar = false;

            DetectorsGridView.Dock = DockStyle.Fill;
            DetectorsGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            DetectorsGridView.Columns.Add(new DataGridViewTextBoxColumn { Name = "DetectorName", HeaderText = "Name" });
            DetectorsGridView.Columns.Add(new DataGridViewTextBoxColumn { Name = "DetectorId", HeaderText = "Input" });
            var typeColumn = new DataGridViewComboBoxColumn { Name = "DetectorType", HeaderText = "Type", ValueType = typeof(DetectorType) };
            typeColumn.DataSource = Enum.GetValues(typeof(DetectorType));
            DetectorsGridView.Columns.Add(typeColumn);
            foreach (DeviceDetector detector in detectorManager.Detectors.OfType<DeviceDetector>())
                DetectorsGridView.Rows[DetectorsGridView.Rows.Add(detector.Name, detector.DetectorId, detector.DetectorType)].Tag = detector;

            var okBtn = new Button { Text = "OK" };
            okBtn.Click += OkBtn_Click;
            var cancelBtn = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { cancelBtn, okBtn });

            Controls.Add(DetectorsGridView);
            Controls.Add(buttons);
            CancelButton = cancelBtn;
        }

        /// <summary>
        /// Rows keep their detector (and its id); new rows are new detectors; removed rows are
        /// removed detectors. A row without a name is left out.
        /// </summary>
        private void OkBtn_Click(object sender, EventArgs e)
        {
            DetectorsGridView.EndEdit();
            var kept = DetectorsGridView.Rows.Cast<DataGridViewRow>().Where(row => !row.IsNewRow && !string.IsNullOrEmpty(Convert.ToString(row.Cells["DetectorName"].Value))).ToList();
            foreach (ICustomItem removed in detectorManager.Detectors.Where(d => !kept.Any(row => row.Tag == d)).ToList())
                detectorManager.RemoveDetector(removed);
            foreach (DataGridViewRow row in kept)
            {
                var detector = row.Tag as DeviceDetector;
                if (detector == null)
                {
                    detector = new DeviceDetector();
                    detectorManager.AddDetector(detector);
                }
                detector.Name = Convert.ToString(row.Cells["DetectorName"].Value);
                detector.DetectorId = Convert.ToString(row.Cells["DetectorId"].Value) ?? string.Empty;
                detector.DetectorType = row.Cells["DetectorType"].Value is DetectorType ? (DetectorType)row.Cells["DetectorType"].Value : DetectorType.Microphone;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
