/*
 * Gathers report parameters in a modal dialog and computes a report from them. Choosing a network
 * reloads the schedule list; the user then picks a schedule, a date and a version index, and
 * confirms. GetValue and GetTable both fetch the schedule's position attributes, look up their
 * base positions through one comma-joined id list, and keep only positions whose base date falls
 * on the picked day. GetValue caches its totals in fields until the accept button clears chashed,
 * while GetTable recomputes everything in locals and builds XML item rows.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using MediaPlanner.ObjectModel;
using MediaPlanner.Properties;
using System.Security;

namespace MediaPlanner.Reports
{
    public partial class TechnicalReportForm : Form, IDialogReportParams
    {
        private MediaPlannerControl component;
        /// <summary>
        /// When true, GetValue reuses the cached date, schedule and totals instead of querying
        /// again; it is cleared on accept and set after the first computation.
        /// </summary>
        private bool chashed;
        private int total_released;
        private int total_not_released;
        private DateTime nowDate;
        private Schedule selectedSchedule;

        public TechnicalReportForm(MediaPlannerControl component)
        {
            InitializeComponent();

            this.component = component;
            // The order of these items matters, because showVersions.SelectedIndex is passed to
            // GetPositions as the version argument, so the first item added is index 0.
            showVersions.Items.Add(Resources.Str_ManagerVersion);
            showVersions.Items.Add(Resources.Str_TrafficManagerVersion);
        }

        private void TechnicalReportForm_Load(object sender, EventArgs e)
        {
            List<Network> networks = component.DataAccessor.GetNetworks();
            networksСomboBox.DataSource = networks;
            networksСomboBox.ValueMember = "Id";
            networksСomboBox.DisplayMember = "Name";
            showVersions.SelectedIndex = 0;
            // Accept keeps any disabled state that OnNetworkChanged may already have set, and is
            // also disabled when there are no networks.
            acceptButton.Enabled = acceptButton.Enabled && networks != null && networks.Count > 0;
        }

        private void acceptButton_Click(object sender, EventArgs e)
        {
            // Clearing the flag makes the next GetValue call recompute from the values now in the
            // controls.
            chashed = false;
            DialogResult = DialogResult.OK;
        }

        #region IReportParams Members

        public bool IsDevided
        {
            get { return false; }
        }

        public void UpdateWindowParams(Report report)
        {
        }

        public string GetValue(string key)
        {
            if (!chashed)
            {
                selectedSchedule = (Schedule)schedulesComboBox.SelectedItem;
                nowDate = datePicker.Value;

                List<PositionAttribute> positions = component.DataAccessor.GetPositions(selectedSchedule.Id, showVersions.SelectedIndex);
                List<string> idList = new List<string>();
                foreach (PositionAttribute pos in positions)
                {
                    idList.Add(pos.PositionId.ToString());
                }
                // All lookups go in one call; for example, positions with ids 5 and 9 are sent as
                // "5,9".
                List<Position> basePositions = component.DataAccessor.GetBasePositions(String.Join(",", idList.ToArray()));
                total_released = 0;
                total_not_released = 0;
                foreach(PositionAttribute pos in positions)
                {
                    // A position whose base record was not returned is skipped and counts in
                    // neither total.
                    Position basePos = basePositions.Find(delegate (Position p1) { return p1.Id == pos.PositionId; });
                    if (basePos == null)
                        continue;

                    // Only day, month and year are compared, so time of day is ignored; a base
                    // date at 23:30 on the picked day still counts.
                    if(basePos.Date.Day == nowDate.Day &&
                        basePos.Date.Month == nowDate.Month &&
                        basePos.Date.Year == nowDate.Year)
                    {
                        // A null Released value counts in neither total.
                        if (pos.Released != null)
                        {
                            if (pos.Released.Value)
                                total_released++;
                            else
                                total_not_released++;
                        }
                    }
                }
                chashed = true;
            }

            // Unknown keys return null, and so does "schedule" when no schedule is selected,
            // because that case breaks out of the switch.
            switch (key)
            {
                case "analys-date":
                    return nowDate.ToShortDateString();

                case "schedule":
                    if (selectedSchedule != null)
                        return selectedSchedule.Name;
                    break;

                case "total-released":
                    return total_released.ToString();

                case "total-not-released":
                    return total_not_released.ToString();
            }

            return null;
        }

        public Dictionary<string, XmlDocument> GetTable()
        {
            // These locals shadow the fields, so GetTable leaves GetValue's cache untouched.
            DateTime nowDate = datePicker.Value;
            Schedule selectedSchedule = (Schedule)schedulesComboBox.SelectedItem;

            int total_released = 0;
            int total_not_released = 0;

            List<PositionAttribute> positions = component.DataAccessor.GetPositions(selectedSchedule.Id, showVersions.SelectedIndex);
            List<string> idList = new List<string>();
            foreach (PositionAttribute pos in positions)
            {
                idList.Add(pos.PositionId.ToString());
            }
            List<Position> basePositions = component.DataAccessor.GetBasePositions(String.Join(",", idList.ToArray()));

            // With no schedule selected, doc stays null and is returned as null under the empty
            // key.
            XmlDocument doc = null;
            if (selectedSchedule != null)
            {
                doc = new XmlDocument();
                XmlNode dataNode = doc.CreateNode(XmlNodeType.Element, "tractt:tract-data", "urn:www.tract.ru:solrovan2:report-template");
                doc.AppendChild(dataNode);

                XmlNode rowsNode = doc.CreateNode(XmlNodeType.Element, "tractt:report-data", string.Empty);
                dataNode.AppendChild(rowsNode);

                foreach (PositionAttribute pos in positions)
                {
                    Position basePos = basePositions.Find(delegate (Position p1) { return p1.Id == pos.PositionId; });
                    if (basePos == null)
                        continue;

                    if (basePos.Date.Day == nowDate.Day &&
                        basePos.Date.Month == nowDate.Month &&
                        basePos.Date.Year == nowDate.Year)
                    {
                        if (pos.Released != null)
                        {
                            if (pos.Released.Value)
                                total_released++;
                            else
                                total_not_released++;
                        }
                        XmlNode rowNode = doc.CreateNode(XmlNodeType.Element, "item", "urn:www.tract.ru:solrovan2:report-template");
                        // ReleaseDate is written as the short date, a space, then the short time,
                        // or as an empty string when it is null.
                        rowNode.AppendChild(ReportHelper.CreateColumn(doc, "date", pos.ReleaseDate == null ? string.Empty : pos.ReleaseDate.Value.ToShortDateString() + " " + pos.ReleaseDate.Value.ToShortTimeString()));

                        string roll = String.Empty;

                        // The first phonogram whose plan number matches supplies the text; a
                        // replacement spot for the selected schedule takes its place, and roll
                        // stays empty when no phonogram matches.
                        foreach (Phonogram phonogram in basePos.MediaPlan.Phonograms)
                        {
                            if(phonogram.PlanNumber == basePos.PlanNumber)
                            {
                                ReplacementSpot replSpot = phonogram.SubstSpots.Find(delegate(ReplacementSpot reSpot) { return reSpot.ScheduleId == selectedSchedule.Id; });
                                Phonogram spot = replSpot != null ? replSpot.Spot : phonogram;
                                roll = spot.Text;
                                break;
                            }
                        }

                        // Characters such as < and & are turned into XML entities before the text
                        // goes into the column.
                        rowNode.AppendChild(ReportHelper.CreateColumn(doc, "roll", System.Security.SecurityElement.Escape(roll)));
                        // A null Released value is written as the literal "null", and otherwise as
                        // the bool's text, "True" or "False".
                        rowNode.AppendChild(ReportHelper.CreateColumn(doc, "released", pos.Released == null ? "null" : pos.Released.ToString()));
                        rowNode.AppendChild(ReportHelper.CreateColumn(doc, "releasedDate", pos.ReleaseDate == null ? string.Empty : pos.ReleaseDate.Value.ToShortDateString() + " " + pos.ReleaseDate.Value.ToShortTimeString()));

                        rowsNode.AppendChild(rowNode);
                    }
                }
            }
            // The result holds a single table under the empty-string key.
            return new Dictionary<string, XmlDocument> { { string.Empty, doc } };
        }

        public string ReportName
        {
            // The report name is the dialog's caption.
            get { return this.Text; }
        }

        #endregion

        private void OnNetworkChanged(object sender, EventArgs e)
        {
            Network network = (Network)networksСomboBox.SelectedItem;
            // SelectedItem can be null while the list is being bound or when it is empty.
            if (network == null)
            {
                return;
            }

            List<Schedule> schedules = component.DataAccessor.GetSchedulesByNetwork(network);
            // With no schedules for the network, both the schedule list and Accept are disabled.
            acceptButton.Enabled = schedulesComboBox.Enabled = schedules.Count > 0;
            schedulesComboBox.DataSource = schedules;

            schedulesComboBox.ValueMember = "Id";
            schedulesComboBox.DisplayMember = "Name";
        }

        #region IDialogReportParams Members

        /// <summary>
        /// The explicit interface member forwards to the form's modal ShowDialog.
        /// </summary>
        DialogResult IDialogReportParams.ShowDialog()
        {
            return ShowDialog();
        }

        #endregion
    }
}
