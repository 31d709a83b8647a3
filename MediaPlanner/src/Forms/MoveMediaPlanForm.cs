/*
 * Dialog that lets the user pick a new covenantee, network, schedule and date for an existing
 * media plan, then hands the picks back through read-only properties. The constructor seeds the
 * date from the plan's begin date and makes Cancel the default result. On Load, permissions are
 * applied, the covenantee and network lists are bound, and the plan's current values are
 * preselected. Changing the network reloads the schedule list, and the OK button's enabled state
 * is worked out along both paths, so Covenantee, Network, Schedule and Date are meant to be read
 * once the dialog returns OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MediaPlanner.ObjectModel;
using Solrovan.Sys;
using MediaPlanner.Properties;

namespace MediaPlanner.Forms
{
    public partial class MoveMediaPlanForm : Form
    {
        private readonly MediaPlannerControl component;
        private readonly MediaPlan mediaPlan;

        public MoveMediaPlanForm(MediaPlannerControl component, MediaPlan mediaPlan)
        {
            this.component = component;
            this.mediaPlan = mediaPlan;

            InitializeComponent();

            // This needs the controls built by InitializeComponent, since the setter writes
            // straight into the date picker.
            this.Date = mediaPlan.BeginDate;
            // Cancel is the default, so any close other than a successful OK leaves the result as
            // Cancel.
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Enables or disables the covenantee controls and the network/schedule controls according
        /// to the edit-properties right.
        /// </summary>
        private void UpdatePermissions()
        {
            if(component.CheckPermission(RIGHTS.ACC_MP_EDIT_PROPERTIES, true))
            {
                this.covenanteeComboBox.Enabled = true;
                this.covenanteeLabel.Enabled = true;
            }
            else
            {
                this.covenanteeComboBox.Enabled = false;
                this.covenanteeLabel.Enabled = false;
            }

            if (component.CheckPermission(RIGHTS.ACC_MP_EDIT_PROPERTIES, true))
            {
                this.channelsComboBox.Enabled = true;
                this.schedulesComboBox.Enabled = true;
                this.scheduleLabel.Enabled = true;
            }
            else
            {
                this.channelsComboBox.Enabled = false;
                this.schedulesComboBox.Enabled = false;
                this.scheduleLabel.Enabled = false;
            }
        }

        /// <summary>
        /// Only networks for which the plan's tariffication has a tariff scale are offered, sorted
        /// by name like the covenantees. Binding channelsComboBox can raise SelectedIndexChanged
        /// and so OnNetworkChanged, which reloads the schedules and sets okButton.Enabled before
        /// the check below.
        /// </summary>
        private void UpdateComboBoxes()
        {
            List<Network> allNetworks = new List<Network>();
            Tariffication mpTariffication = new Tariffication(component);
            mpTariffication.MediaPlan = this.mediaPlan;
            foreach (Network network in component.DataAccessor.GetNetworks())
            {
                if (mpTariffication.TariffScaleExists(network))
                {
                    allNetworks.Add(network);
                }
            }
            allNetworks.Sort(new Comparison<Network>((item1, item2)=>{return item1.Name.CompareTo(item2.Name);}));

            List<Covenantee> allCovenantees = component.DataAccessor.GetCovenantees();

            allCovenantees.Sort(new Comparison<Covenantee>((item1, item2) => { return item1.Name.CompareTo(item2.Name); }));

            this.covenanteeComboBox.DataSource = allCovenantees;
            this.channelsComboBox.DataSource = allNetworks;

            // ANDing with the current value keeps any disable already made, for example by
            // OnNetworkChanged finding no schedules, and also requires both lists to be non-empty.
            okButton.Enabled = okButton.Enabled && allNetworks != null && allNetworks.Count > 0 && allCovenantees != null && allCovenantees.Count > 0;

            // This stops before UpdateComboBoxValues, whose SelectedIndex = 0 fallback would throw
            // on an empty list.
            if (allNetworks.Count == 0 || allCovenantees.Count == 0)
            {
                return;
            }

            UpdateComboBoxValues();
        }

        /// <summary>
        /// Preselects the plan's own covenantee and network when they are in the bound lists, and
        /// otherwise the first entry. The network is set before the schedule because selecting it
        /// runs OnNetworkChanged, which replaces the schedule list.
        /// </summary>
        private void UpdateComboBoxValues()
        {
            if (this.covenanteeComboBox.Items.Contains(mediaPlan.Covenantee))
            {
                this.covenanteeComboBox.SelectedItem = mediaPlan.Covenantee;
            }
            else
            {
                this.covenanteeComboBox.SelectedIndex = 0;
            }
           
            if (this.channelsComboBox.Items.Contains(mediaPlan.Network))
            {
                this.channelsComboBox.SelectedItem = mediaPlan.Network;
            }
            else
            {
                this.channelsComboBox.SelectedIndex = 0;
            }

            // Schedules are preselected only for Local plans, and the count check avoids
            // SelectedIndex = 0 when the chosen network has no schedules.
            if (mediaPlan.PlanType == MediaPlanType.Local)
            {
                if (this.schedulesComboBox.Items.Contains(mediaPlan.Schedule))
                {
                    this.schedulesComboBox.SelectedItem = mediaPlan.Schedule;
                }
                else if (this.schedulesComboBox.Items.Count > 0)
                {
                    this.schedulesComboBox.SelectedIndex = 0;
                }
            }
        }

        private void MoveMediaPlanForm_Load(object sender, EventArgs e)
        {
            UpdatePermissions();
            UpdateComboBoxes();

            // This runs after UpdatePermissions, so for MultiLocal plans the disable wins over any
            // permission-based enable.
            if (mediaPlan.PlanType == MediaPlanType.MultiLocal)
            {
                this.channelsComboBox.Enabled = false;
                this.schedulesComboBox.Enabled = false;
            }
        }

        /// <summary>
        /// Returns null when nothing is selected, a case that okButton_Click rejects.
        /// </summary>
        public Covenantee Covenantee
        {
            get
            {
                return (Covenantee)this.covenanteeComboBox.SelectedItem;
            }
        }

        public Network Network
        {
            get
            {
                return (Network)this.channelsComboBox.SelectedItem;
            }
        }

        public Schedule Schedule
        {
            get
            {
                return (Schedule)this.schedulesComboBox.SelectedItem;
            }
        }

        /// <summary>
        /// The setter is private, and only the constructor uses it, seeding the picker from the
        /// plan's begin date.
        /// </summary>
        public DateTime Date
        {
            get
            {
                return this.MoveDateTimePicker.Value;
            }
            private set
            {
                this.MoveDateTimePicker.Value = value;
            }
        }

        /// <summary>
        /// A missing covenantee shows a warning and leaves the dialog open. Otherwise the OK result
        /// is set before closing so that ShowDialog reports it.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            if (this.Covenantee as BusinessEntity == null)
            {
                MessageBox.Show(Resources.Str_ContractorWasNotSelected, Resources.Str_Warning,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// The result is already Cancel, both from the constructor and from the button's own
        /// DialogResult.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Rebuilds the schedule list for the newly selected network, sorted by name. Unlike
        /// UpdateComboBoxes, this assigns okButton.Enabled outright, so picking a network with
        /// schedules turns OK on and one without schedules turns it off.
        /// </summary>
        private void OnNetworkChanged(object sender, EventArgs e)
        {
            List<Schedule> validSchedules = new List<Schedule>();
            foreach (Schedule schedule in component.DataAccessor.GetSchedulesByNetwork(Network))
            {
                validSchedules.Add(schedule);
            }

            validSchedules.Sort(new Comparison<Schedule>((item1, item2) => { return item1.Name.CompareTo(item2.Name); }));
            
            schedulesComboBox.DataSource = validSchedules;

            okButton.Enabled = validSchedules != null && validSchedules.Count > 0;
        }
    }
}
