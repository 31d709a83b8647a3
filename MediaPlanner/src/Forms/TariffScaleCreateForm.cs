/*
 * A modal dialog collects a name, a network, a begin date and an optional end date for a new
 * tariff scale. The constructors fill the network combo box from the data accessor and can prefill
 * the fields. okButton_Click validates the input, copies trimmed, date-only values into the
 * privately set properties and sets DialogResult to OK, so the caller reads those properties after
 * the dialog closes. Validation rejects an empty name, asks OnScaleWithNameExists subscribers
 * whether the name is taken, then compares the dates unless the unlimited box is checked.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MediaPlanner.ObjectModel;
using MediaPlanner.Properties;

namespace MediaPlanner.Forms
{
    public delegate bool ScaleWithNameExists(string name);

    public class TariffScaleCreateForm : Form
    {
        #region Delegates
        /// <summary>
        /// With no subscriber the duplicate-name check is skipped. With several subscribers, only
        /// the last handler's return value counts, as for any multicast delegate.
        /// </summary>
        public event ScaleWithNameExists OnScaleWithNameExists;
        #endregion

        #region Controls
        private System.ComponentModel.IContainer components;
        private Button okButton;
        private Button cancelButton;
        private Label scheduleLabel;
        private ComboBox scheduleComboBox;
        private DateTimePicker beginDateTimePicker;
        private Label beginDateLabel;
        private ErrorProvider errorProvider;
        private DateTimePicker endDateTimePicker;
        private Label label1;
        private Label label2;
        private TextBox scaleNameTextBox;
        private CheckBox unlimitedTariffScaleCheckBox;
        #endregion

        #region Properties
        private string _selectedName;
        public string SelectedName
        {
            get { return _selectedName; }
            private set { _selectedName = value; }
        }
        private Network _selectedNetwork;
        public Network SelectedNetwork
        {
            get { return _selectedNetwork; }
            private set { _selectedNetwork = value; }
        }
        private DateTime _selectedBeginDate;
        public DateTime SelectedBeginDate
        {
            get { return _selectedBeginDate; }
            private set { _selectedBeginDate = value; }
        }
        /// <summary>
        /// Null means the scale has no end date, i.e. the unlimited box was checked.
        /// </summary>
        private DateTime? _selectedEndDate;
        public DateTime? SelectedEndDate
        {
            get { return _selectedEndDate; }
            private set { _selectedEndDate = value; }
        }
        #endregion

        #region Constructor
        public TariffScaleCreateForm(MediaPlannerControl component)
            : this(null, component)
        {
        }
        /// <summary>
        /// Because ValueMember is "Id", setting SelectedValue to init_networs.Id selects the
        /// network whose Id matches. When init_networs is null, the combo box keeps whatever
        /// selection the binding gives it.
        /// </summary>
        public TariffScaleCreateForm(Network init_networs, MediaPlannerControl component)
        {
            InitializeComponent();
            List<Network> networks = component.DataAccessor.GetNetworks();
            scheduleComboBox.DataSource = networks;
            scheduleComboBox.DisplayMember = "Name";
            scheduleComboBox.ValueMember = "Id";
            if (init_networs != null)
            {
                scheduleComboBox.SelectedValue = init_networs.Id;
            }
        }
        /// <summary>
        /// ValidateForm runs here so an invalid prefill, such as an empty name or reversed dates,
        /// shows its error icon at once. No one can have subscribed to OnScaleWithNameExists yet,
        /// so the duplicate-name check cannot fire during construction.
        /// </summary>
        public TariffScaleCreateForm(Network init_networs, MediaPlannerControl component, string name, DateTime begin_date, DateTime? end_date)
            : this(init_networs, component)
        {
            scaleNameTextBox.Text = name;
            beginDateTimePicker.Value = begin_date;
            if (end_date.HasValue)
            {
                endDateTimePicker.Value = end_date.Value;
            }
            unlimitedTariffScaleCheckBox.Checked = !end_date.HasValue;
            ValidateForm();
        }
        #endregion

        #region Methods
        /// <summary>
        /// This handler runs only on user-committed changes, so OK is enabled exactly when a
        /// network is chosen.
        /// </summary>
        private void scheduleComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            okButton.Enabled = (scheduleComboBox.SelectedItem != null);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // On failure the dialog stays open and the Selected properties keep their old values.
            if (!ValidateForm()) return;
            SelectedName = scaleNameTextBox.Text.Trim();
            SelectedNetwork = (Network)scheduleComboBox.SelectedItem;
            // .Date drops the time of day, e.g. 5 March 14:30 becomes 5 March 00:00.
            SelectedBeginDate = beginDateTimePicker.Value.Date;
            SelectedEndDate = (unlimitedTariffScaleCheckBox.Checked) ? null : (DateTime?)endDateTimePicker.Value.Date;
            // Assigning DialogResult on a modal form closes it.
            DialogResult = DialogResult.OK;
        }

        private void beginDateTimePicker_ValueChanged(object sender, EventArgs e)
        {
            errorProvider.Clear();
        }

        private void endDateTimePicker_ValueChanged(object sender, EventArgs e)
        {
            errorProvider.Clear();
        }

        /// <summary>
        /// Clearing first leaves an icon only for the failure found in this pass.
        /// </summary>
        private bool ValidateForm()
        {
            errorProvider.Clear();
            return ValidateBeginDate();
        }

        /// <summary>
        /// The checks run in order and stop at the first failure. For example, begin 10 March with
        /// end 5 March puts the error on the begin picker, with 5 March appended to the message.
        /// </summary>
        private bool ValidateBeginDate()
        {
            string scale_name = scaleNameTextBox.Text.Trim();
            if (string.IsNullOrEmpty(scale_name))
            {
                // A negative padding draws the icon 20 pixels into the text box's area instead of
                // beside it.
                errorProvider.SetIconPadding(scaleNameTextBox, -20);
                errorProvider.SetError(scaleNameTextBox, Resources.Str_TariffScaleNameEmpty);
                return false;
            }
            if (OnScaleWithNameExists != null && OnScaleWithNameExists(scale_name))
            {
                errorProvider.SetIconPadding(scaleNameTextBox, -20);
                errorProvider.SetError(scaleNameTextBox, Resources.Str_TariffScaleWithNameExists);
                return false;
            }
            // An unlimited scale has no end date, so there are no dates to compare.
            if (unlimitedTariffScaleCheckBox.Checked) return true;
            // Only the dates are compared, so a scale that begins and ends on the same day passes.
            if (beginDateTimePicker.Value.Date > endDateTimePicker.Value.Date)
            {
                errorProvider.SetIconPadding(beginDateTimePicker, -40);
                errorProvider.SetError(beginDateTimePicker, Resources.Str_InvalidTariffScaleBeginDate + " " + endDateTimePicker.Value.Date.ToShortDateString());
                return false;
            }
            if (endDateTimePicker.Value.Date < beginDateTimePicker.Value.Date)
            {
                errorProvider.SetIconPadding(endDateTimePicker, -40);
                errorProvider.SetError(endDateTimePicker, Resources.Str_InvalidTariffScaleEndDate + " " + beginDateTimePicker.Value.Date.ToShortDateString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// This is wired to Click. It disables the end picker while the scale is unlimited.
        /// </summary>
        private void OnCheckUnlimitedTariffScale(object sender, EventArgs e)
        {
            endDateTimePicker.Enabled = !unlimitedTariffScaleCheckBox.Checked;
        }
        #endregion

        #region Designer
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // The container owns errorProvider, so disposing it releases the provider too.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TariffScaleCreateForm));
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.scheduleLabel = new Label();
            this.scheduleComboBox = new ComboBox();
            this.beginDateLabel = new Label();
            this.beginDateTimePicker = new DateTimePicker();
            this.errorProvider = new ErrorProvider(this.components);
            this.endDateTimePicker = new DateTimePicker();
            this.label1 = new Label();
            this.scaleNameTextBox = new TextBox();
            this.label2 = new Label();
            this.unlimitedTariffScaleCheckBox = new CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            // 
            // scheduleLabel
            // 
            resources.ApplyResources(this.scheduleLabel, "scheduleLabel");
            this.scheduleLabel.Name = "scheduleLabel";
            // 
            // scheduleComboBox
            // 
            resources.ApplyResources(this.scheduleComboBox, "scheduleComboBox");
            this.scheduleComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.scheduleComboBox.Name = "scheduleComboBox";
            this.scheduleComboBox.SelectionChangeCommitted += new EventHandler(this.scheduleComboBox_SelectionChangeCommitted);
            // 
            // beginDateLabel
            // 
            resources.ApplyResources(this.beginDateLabel, "beginDateLabel");
            this.beginDateLabel.Name = "beginDateLabel";
            // 
            // beginDateTimePicker
            // 
            resources.ApplyResources(this.beginDateTimePicker, "beginDateTimePicker");
            this.beginDateTimePicker.Name = "beginDateTimePicker";
            this.beginDateTimePicker.ValueChanged += new EventHandler(this.beginDateTimePicker_ValueChanged);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // endDateTimePicker
            // 
            resources.ApplyResources(this.endDateTimePicker, "endDateTimePicker");
            this.endDateTimePicker.Name = "endDateTimePicker";
            this.endDateTimePicker.ValueChanged += new EventHandler(this.endDateTimePicker_ValueChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // scaleNameTextBox
            // 
            resources.ApplyResources(this.scaleNameTextBox, "scaleNameTextBox");
            this.scaleNameTextBox.Name = "scaleNameTextBox";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // unlimitedTariffScaleCheckBox
            // 
            resources.ApplyResources(this.unlimitedTariffScaleCheckBox, "unlimitedTariffScaleCheckBox");
            this.unlimitedTariffScaleCheckBox.Name = "unlimitedTariffScaleCheckBox";
            this.unlimitedTariffScaleCheckBox.UseVisualStyleBackColor = true;
            this.unlimitedTariffScaleCheckBox.Click += new EventHandler(this.OnCheckUnlimitedTariffScale);
            // 
            // TariffScaleCreateForm
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.unlimitedTariffScaleCheckBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.scaleNameTextBox);
            this.Controls.Add(this.endDateTimePicker);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.beginDateTimePicker);
            this.Controls.Add(this.beginDateLabel);
            this.Controls.Add(this.scheduleComboBox);
            this.Controls.Add(this.scheduleLabel);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TariffScaleCreateForm";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

    }
}
