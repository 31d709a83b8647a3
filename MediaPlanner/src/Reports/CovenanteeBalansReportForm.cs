/*
 * A modal dialog that lets the user pick one covenantee from a drop-down list and turns that
 * choice into XML data for a balance report. The list is filled in the Load handler from the
 * component's DataAccessor, so the combo box has no items until the dialog has been shown. After
 * that, GetValue, ReportName and GetTable all read the current selection each time they are
 * called. GetTable loads that covenantee's invoices, sorts them by legal entity and writes one XML
 * item per invoice, with its media plans, date, number, amount, payments and balance.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Xml;
using System.ComponentModel;
using System.Security;

namespace MediaPlanner.Reports
{
    /// <summary>
    /// Acts as both the report parameter source and the dialog that collects those parameters.
    /// </summary>
    public class CovenanteeBalansReportForm : Form, IReportParams, IDialogReportParams
    {
        #region Public members
        /// <summary>
        /// This report is never split.
        /// </summary>
        public bool IsDevided { get { return false; } }
        /// <summary>
        /// Does nothing, and the report argument is ignored.
        /// </summary>
        public void UpdateWindowParams(Report report) { }

        public string GetValue(string key)
        {
            // Only the "covenantee" key is recognized, and its value follows whatever is selected
            // at the time of the call.
            var covenantee = (ObjectModel.Covenantee)covenanteeComboBox.SelectedItem;
            switch (key)
            {
                case "covenantee":
                    if (covenantee != null)
                    {
                        return covenantee.Name;
                    }
                    break;
                default:
                    break;
            }
            // Returns null for an unknown key or when no client is selected.
            return null;
        }

        public string ReportName
        {
            get
            {
                var covenantee = (ObjectModel.Covenantee)covenanteeComboBox.SelectedItem;
                // The report name is the dialog caption plus the client name, or only the caption
                // when none is selected.
                if (covenantee != null)
                    return string.Format("{0}_{1}", Text, covenantee.Name);
                else
                    return Text;
            }
        }
        #endregion

        #region Private fields
        /// <summary>
        /// Provides the DataAccessor that fills the list in Load and that GetTable uses to read
        /// invoices and payments.
        /// </summary>
        private MediaPlannerControl component;
        private System.ComponentModel.IContainer components = null;
        private Button acceptButton;
        private Label covenanteeNameLabel;
        private ComboBox covenanteeComboBox;
        private GroupBox covenanteeGroupBox;
        private Button CancelBtn;
        #endregion

        #region Ctor
        public CovenanteeBalansReportForm(MediaPlannerControl component)
        {
            this.InitializeComponent();
            this.component = component;

            // Display and value members are set here; the data source is bound later, in Load.
            covenanteeComboBox.DisplayMember = "Name";
            covenanteeComboBox.ValueMember = "Id";
        }
        #endregion

        #region Event handlers
        private void acceptButton_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it, and ShowDialog returns OK.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Builds one document whose root element, in the report-template namespace, holds a
        /// report-data element with one item per invoice.
        /// </summary>
        public Dictionary<string, XmlDocument> GetTable()
        {
            XmlDocument xmlDoc = null;

            var covenantee = (ObjectModel.Covenantee)covenanteeComboBox.SelectedItem;
            if (covenantee != null)
            {
                xmlDoc = new XmlDocument();
                XmlNode root = xmlDoc.CreateNode(XmlNodeType.Element, @"tractt:tract-data", "urn:www.tract.ru:solrovan2:report-template");
                xmlDoc.AppendChild(root);

                // The returned list is sorted in place below, so the item order in the XML follows
                // the comparison that comes next.
                List<ObjectModel.Account> accounts = component.DataAccessor.GetAccounts(covenantee, null);                

                // Invoices without a legal entity go last and compare equal to each other; the
                // rest are ordered by legal entity name. List.Sort is not stable, so the order
                // within one entity is not guaranteed.
                accounts.Sort((Comparison<ObjectModel.Account>)((ObjectModel.Account a1, ObjectModel.Account a2) =>
                {
                    if (a1.Organization == null)
                        return a2.Organization == null ? 0 : 1;
                    if (a2.Organization == null)
                        return -1;
                    // String.CompareTo compares by the current culture, so the order of entity
                    // names can differ between cultures.
                    return  a1.Organization.Name.CompareTo(a2.Organization.Name);
                }));
                    
                XmlNode data = xmlDoc.CreateNode(XmlNodeType.Element, @"tractt:report-data", string.Empty);
                root.AppendChild(data);

                foreach (var account in accounts)
                {
                    XmlNode dataRow = xmlDoc.CreateNode(XmlNodeType.Element, "item", "urn:www.tract.ru:solrovan2:report-template");

                    XmlNode mpList = xmlDoc.CreateNode(XmlNodeType.Element, "mediaplans", string.Empty);
                    foreach(var mp in account.AccountMediaplans)
                    {
                        // Links with no media plan are skipped, so the mediaplans element can be
                        // empty.
                        if (mp.MediaPlan == null)
                            continue;
                        XmlNode mpItem = xmlDoc.CreateNode(XmlNodeType.Element, "mp_item", "urn:www.tract.ru:solrovan2:report-template");
                        // Escape replaces XML special characters in the media plan name, for
                        // example "&" becomes "&amp;".
                        mpItem.AppendChild(ReportHelper.CreateColumn(xmlDoc, "mediaPlan", SecurityElement.Escape(mp.MediaPlan.Name)));
                        mpList.AppendChild(mpItem);
                    }                   
                    dataRow.AppendChild(mpList);
                    dataRow.AppendChild(ReportHelper.CreateColumn(xmlDoc, "juridicalPerson", (account.Organization == null) ? "" : account.Organization.Name));

                    dataRow.AppendChild(ReportHelper.CreateColumn(xmlDoc, "accountDate",
                        account.Date == null ? Properties.Resources.Str_Unspecified : ((DateTime)account.Date).ToShortDateString()));

                    dataRow.AppendChild(ReportHelper.CreateColumn(xmlDoc, "accountNumber", account.Number));

                    // A missing invoice amount is shown as 0.00; N2 formats with the current
                    // culture.
                    dataRow.AppendChild(ReportHelper.CreateColumn(xmlDoc, "accountSum", (account.Sum == null ? 0 : (decimal)account.Sum).ToString("N2")));      
                    // Payments are formatted with N2 like the invoice amount; in an en-US culture
                    // a payment total of 400 is written as "400.00".
                    dataRow.AppendChild(ReportHelper.CreateColumn(xmlDoc, "paymentsSum", account.PaymentsSum(component.DataAccessor).ToString("N2")));
                    // Balance is payments minus the invoice amount, so a debt shows as negative:
                    // an invoice of 1000 with 400 paid gives -600.00. A missing invoice amount
                    // counts as zero.
                    dataRow.AppendChild(ReportHelper.CreateColumn(xmlDoc, "balanceSum", (account.PaymentsSum(component.DataAccessor) - (account.Sum == null ? 0 : (decimal)account.Sum)).ToString("N2")));

                    data.AppendChild(dataRow);
                }
            }

            // With no client selected the single entry, under an empty key, holds a null document.
            return new Dictionary<string, XmlDocument>() { { string.Empty, xmlDoc } };
        }

        /// <summary>
        /// Runs while ShowDialog opens the form, so the data source is set just before the user can
        /// pick; until then GetValue, ReportName and GetTable see no selection.
        /// </summary>
        private void CovenanteeBalansReportForm_Load(object sender, EventArgs e)
        {
            var covenantees = component.DataAccessor.GetCovenantees();
            covenanteeComboBox.DataSource = covenantees;
        }
        #endregion                

        #region Protected, private methods
        /// <summary>
        /// Disposes the designer container when disposing is true, then lets the base Form release
        /// its controls and handle.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout code: text, size and position come from the form's resources through
        /// ApplyResources. AcceptButton and CancelButton let Enter and Esc act as OK and Cancel,
        /// and the Cancel button closes the dialog through its DialogResult.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CovenanteeBalansReportForm));
            this.acceptButton = new System.Windows.Forms.Button();
            this.covenanteeNameLabel = new System.Windows.Forms.Label();
            this.covenanteeComboBox = new System.Windows.Forms.ComboBox();
            this.covenanteeGroupBox = new System.Windows.Forms.GroupBox();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.covenanteeGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // acceptButton
            // 
            resources.ApplyResources(this.acceptButton, "acceptButton");
            this.acceptButton.Name = "acceptButton";
            this.acceptButton.UseVisualStyleBackColor = true;
            this.acceptButton.Click += new System.EventHandler(this.acceptButton_Click);
            // 
            // covenanteeNameLabel
            // 
            resources.ApplyResources(this.covenanteeNameLabel, "covenanteeNameLabel");
            this.covenanteeNameLabel.Name = "covenanteeNameLabel";
            // 
            // covenanteeComboBox
            // 
            resources.ApplyResources(this.covenanteeComboBox, "covenanteeComboBox");
            this.covenanteeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.covenanteeComboBox.FormattingEnabled = true;
            this.covenanteeComboBox.Name = "covenanteeComboBox";
            // 
            // covenanteeGroupBox
            // 
            resources.ApplyResources(this.covenanteeGroupBox, "covenanteeGroupBox");
            this.covenanteeGroupBox.Controls.Add(this.covenanteeComboBox);
            this.covenanteeGroupBox.Controls.Add(this.covenanteeNameLabel);
            this.covenanteeGroupBox.Name = "covenanteeGroupBox";
            this.covenanteeGroupBox.TabStop = false;
            // 
            // CancelBtn
            // 
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = true;
            // 
            // CovenanteeBalansReportForm
            // 
            this.AcceptButton = this.acceptButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelBtn;
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.acceptButton);
            this.Controls.Add(this.covenanteeGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CovenanteeBalansReportForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.CovenanteeBalansReportForm_Load);
            this.covenanteeGroupBox.ResumeLayout(false);
            this.covenanteeGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion


        /// <summary>
        /// Explicit implementation, so callers holding only IDialogReportParams can open the form
        /// modally and check the result before they read the parameters.
        /// </summary>
        System.Windows.Forms.DialogResult IDialogReportParams.ShowDialog()
        {
            return this.ShowDialog();
        }
    }
}
