/*
 * Shows a dialog where the user picks a covenantee, then one of its organizations, then one of
 * their accounts, and serves that account to a report. GetValue returns it as single named values
 * and GetTable returns it as one XML document. Choosing a covenantee reloads the organizations,
 * and either choice reloads the accounts. Choosing an account stores it in the shared account
 * field and lists its media plans. When the account field is set, whether by a constructor or by
 * the last account choice, it takes precedence over the combo selections. GetTable builds tables
 * of organization attributes, per-plan spot costs with discount and VAT, and additional services.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Security;
using System.Windows.Forms;
using MediaPlanner.ObjectModel;
using System.Xml;

namespace MediaPlanner.Reports
{
    /// <summary>
    /// ShowDialog is exposed explicitly through IDialogReportParams, and GetValue, ReportName and
    /// GetTable make up the IReportParams side.
    /// </summary>
    public class RequestOnAccountReportForm : Form, IReportParams, IDialogReportParams
    {
        /// <summary>
        /// The account whose data the report reads. It is null until the Account constructor or
        /// OnAccountSelectionChanged sets it, and while non-null GetValue and GetTable ignore the
        /// organization and account combos.
        /// </summary>
        private Account account;
        private MediaPlannerControl component;
        /// <summary>
        /// Id of an account to preselect on Load, with -1 meaning none. GetTable also loads the
        /// account by this id for the services table when the account field is null.
        /// </summary>
        private int id;

        private IContainer components;
        private GroupBox covenanteeGroupBox;
        private ComboBox organizationComboBox;
        private Label organizationLabel;
        private ComboBox covenanteeComboBox;
        private Label covenanteeNameLabel;
        private GroupBox mediaPlanGroupBox;
        private GroupBox groupBox1;
        private ComboBox accountsComboBox;
        private Label label1;
        private Button acceptButton;
        private Button cancelBtn;
        private Label mediaplansLabel;

        /// <summary>
        /// Display and value members are set here, before Load assigns any DataSource, so the items
        /// show Name or Number from the start.
        /// </summary>
        public RequestOnAccountReportForm(MediaPlannerControl component)
        {
            InitializeComponent();
            this.component = component;
            covenanteeComboBox.DisplayMember = "Name";
            covenanteeComboBox.ValueMember = "Id";
            organizationComboBox.DisplayMember = "Name";
            organizationComboBox.ValueMember = "Id";
            accountsComboBox.DisplayMember = "Number";
            accountsComboBox.ValueMember = "Id";
            account = null;
            id = -1;
        }

        /// <summary>
        /// The given account supplies every report value, so the 1x1 size leaves almost nothing of
        /// the dialog visible. Load keeps this account even though filling the combos selects a
        /// different one.
        /// </summary>
        public RequestOnAccountReportForm(MediaPlannerControl component, Account ac)
            : this(component)
        {
            account = ac;
            this.Size = new Size(1, 1);
        }

        /// <summary>
        /// The id is only stored here; RequestOnAccountReportForm_Load performs the selection once
        /// the combos have data.
        /// </summary>
        public RequestOnAccountReportForm(MediaPlannerControl component, int id)
            : this(component)
        {
            this.id = id;
        }

        /// <summary>
        /// Setting DialogResult closes the modal dialog with OK. The cancel button gets its Cancel
        /// result in InitializeComponent.
        /// </summary>
        private void acceptButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Assigning the organization DataSource can change that selection and run RefreshAccounts
        /// once through its handler. The explicit call afterwards makes the account list match both
        /// current selections.
        /// </summary>
        private void covenanteeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            Covenantee covenantee = (Covenantee)covenanteeComboBox.SelectedItem;
            List<Organization> organizations = component.DataAccessor.GetOrganizations(covenantee);
            organizationComboBox.DataSource = organizations;
            RefreshAccounts();
        }

        private void organizationComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshAccounts();
        }

        #region Члены IReportParams

        public bool IsDevided
        {
            get { return false; }
        }

        public void UpdateWindowParams(Report report) {}

        /// <summary>
        /// The organization and account come from the combos unless the account field is set.
        /// Unknown keys return null. Every key except juridicalDetails, rollPrice and contractor
        /// reads selectedAccount directly, so an account must be available for those keys.
        /// </summary>
        public string GetValue(string key)
        {
            Organization organization = (Organization)organizationComboBox.SelectedItem;
            Account selectedAccount = (Account)accountsComboBox.SelectedItem;
            if (account != null)
            {
                organization = account.Organization;
                selectedAccount = account;
            }

            switch (key)
            {
                // An `is` test is false for null, so a missing organization falls through to break
                // and returns null. Attributes A=1 and B=2 give "A 1;B 2;".
                case "juridicalDetails":
                    if (organization is Organization)
                    {
                        List<OrganizationAttribute> attributes = component.DataAccessor.GetOrganizationAttributes(organization);
                        string retValue = "";
                        foreach (OrganizationAttribute attr in attributes)
                        {
                            retValue += attr.Name + " " + attr.Value + ";";
                        }
                        return retValue;
                    }
                    break;
                case "rollCount":
                    return (selectedAccount.SpotsCount ?? 0).ToString();
                // This is the average price per spot, and any missing or zero input yields "0" so
                // no division by zero occurs. For example, Price 1000 and SpotsCount 3 give
                // "333.33", formatted with the current culture's separators.
                case "rollPrice":
                    if (selectedAccount == null) return "0";
                    if (selectedAccount.Price == null) return "0";
                    if (selectedAccount.SpotsCount == null) return "0";
                    if (selectedAccount.SpotsCount == 0) return "0";
                    return (((decimal)selectedAccount.Price) / ((decimal)selectedAccount.SpotsCount)).ToString("N2");
                case "manager":
                    return selectedAccount.Covenantee.ResponsibleManager.FullName;
                case "contractor":
                    if (organization == null)
                        return string.Empty;
                    return organization.Name;
                case "billDate":
                    if (selectedAccount.Date == null)
                        return string.Empty;
                    return selectedAccount.Date.Value.ToShortDateString();
                case "TotalPrice":
                    decimal price = selectedAccount.Price ?? 0;
                    return price.ToString("N2");
                // VatCoeff is applied as a fraction: price 100 with VatCoeff 0.2 gives "120.00".
                case "TotalPriceWithVat":
                    decimal priceWithVat = (selectedAccount.Price ?? 0) * (1 + component.VatCoeff);
                    return priceWithVat.ToString("N2");
                case "billNumber":
                    return selectedAccount.Number;
            }
            return null;
        }

        /// <summary>
        /// The account field must be set here. An account with Id 5 and Number "X" gives "5_X".
        /// </summary>
        public string ReportName
        {
            get { return string.Format("{0}_{1}", account.Id, account.Number); }
        }

        /// <summary>
        /// The root element is in the ReportHelper.Urn namespace. It receives, in order,
        /// report-data tables for attrInfo, one spotsInfo per media plan, and additionServiceInfo.
        /// The single document is returned under the empty-string key.
        /// </summary>
        public Dictionary<string, XmlDocument> GetTable()
        {
            Organization organization = (Organization) organizationComboBox.SelectedItem;
            if (account != null)
                organization = account.Organization;
            
            XmlDocument xmlDocument = null;
            xmlDocument = new XmlDocument();

            #region organizationInfo

            XmlNode rootNode = xmlDocument.CreateNode(XmlNodeType.Element, "tractt:tract-data",
                                                      ReportHelper.Urn);
            xmlDocument.AppendChild(rootNode);

            // This first report-data node gets no tableName attribute and no children.
            XmlNode tableNode = xmlDocument.CreateNode(XmlNodeType.Element, "tractt:report-data", string.Empty);
            rootNode.AppendChild(tableNode);

            #endregion

            #region attr

            // tableNode and attribute are reused: each new table is created, named and appended to
            // the root before rows are added to it.
            tableNode = xmlDocument.CreateNode(XmlNodeType.Element, "tractt:report-data", string.Empty);
            XmlAttribute attribute = xmlDocument.CreateAttribute("tableName");
            attribute.Value = "attrInfo";
            tableNode.Attributes.Append(attribute);
            rootNode.AppendChild(tableNode);

            XmlNode node;

            if (organization != null)
            {
                List<OrganizationAttribute> attributes = component.DataAccessor.GetOrganizationAttributes(organization);
                foreach (OrganizationAttribute attr in attributes)
                {
                    node = xmlDocument.CreateNode(XmlNodeType.Element, "item", ReportHelper.Urn);
                    node.AppendChild(ReportHelper.CreateColumn(xmlDocument, "attrName", attr.Name));
                    node.AppendChild(ReportHelper.CreateColumn(xmlDocument, "attrValue", attr.Value));
                    tableNode.AppendChild(node);
                }
            }

            #endregion

            #region spots

            // Spot tables are produced only when the account field is set. With only an id, this
            // section adds nothing.
            if (account != null)
            {
                List<AccountMediaPlan> mediaplans = account.AccountMediaplans;
                foreach (AccountMediaPlan item in mediaplans)
                {
                    MediaPlan mediaplan = item.MediaPlan;
                    if (mediaplan == null) continue;
                    MediaGrid mediaGrid = component.GetMediaGrid(mediaplan.Network);
                    MediaGridView gridView = MediaGridView.Build(mediaGrid, mediaplan, null, mediaplan.BeginDate, mediaplan.EndDate);
                    gridView.MediaGridViewType = MediaGridView.MediaGridType.MediaplanGrid;

                    // Plans with a status later than Approved in enum order use version 1, and all
                    // others use version 0. The view is narrowed to that single version, so
                    // GetSpotCost matches only phonogram references of that version.
                    int versionNumber = mediaplan.Status > MediaPlanStatus.Approved ? 1 : 0;

                    gridView.SetVersionRange(versionNumber, versionNumber);
                    gridView.CurrentVersion = versionNumber;

                    // The tariffication is bound to this plan's schedule and grid view, and both
                    // GetDiscount and GetSpotCost read it.
                    Tariffication tariffication = new Tariffication(component);
                    tariffication.MediaPlan = mediaplan;
                    tariffication.Schedule = mediaplan.Schedule;
                    tariffication.MediaGridView = gridView;

                    // Phonograms missing from this dictionary get a bonus count of 0, because
                    // TryGetValue sets the out value to its default.
                    Dictionary<Phonogram, int> allBonuses = gridView.GetAllBonusCountForPhonograms();

                    tableNode = xmlDocument.CreateNode(XmlNodeType.Element, "tractt:report-data", string.Empty);
                    attribute = xmlDocument.CreateAttribute("tableName");
                    attribute.Value = "spotsInfo";
                    tableNode.Attributes.Append(attribute);
                    rootNode.AppendChild(tableNode);

                    node = xmlDocument.CreateNode(XmlNodeType.Element, "MediaPlan", ReportHelper.Urn);
                    node.AppendChild(ReportHelper.CreateColumn(xmlDocument, "Id", mediaplan.Id.ToString()));
                    node.AppendChild(ReportHelper.CreateColumn(xmlDocument, "BeginDate", mediaplan.BeginDate.ToShortDateString()));
                    node.AppendChild(ReportHelper.CreateColumn(xmlDocument, "EndDate", mediaplan.EndDate.ToShortDateString()));
                    node.AppendChild(ReportHelper.CreateColumn(xmlDocument, "Name", mediaplan.Name));
                    node.AppendChild(ReportHelper.CreateColumn(xmlDocument, "Network", mediaplan.Network.Name));
                    node.AppendChild(ReportHelper.CreateColumn(xmlDocument, "Schedule", mediaplan.Schedule.Name));
                    tableNode.AppendChild(node);

                    // The discount is summed once per plan and applied as a percentage to every
                    // spot of that plan.
                    decimal discount = GetDiscount(tariffication);

                    foreach (Phonogram phonogram in mediaplan.Phonograms)
                    {
                        node = xmlDocument.CreateNode(XmlNodeType.Element, "Spot", ReportHelper.Urn);
                        node.AppendChild(ReportHelper.CreateColumn(xmlDocument, "Id", phonogram.Id.ToString()));
                        node.AppendChild(ReportHelper.CreateColumn(xmlDocument, "DbId", phonogram.DDB_ID.ToString()));
                        node.AppendChild(ReportHelper.CreateColumn(xmlDocument, "PlanNumber", phonogram.PlanNumber.ToString()));
                        // SecurityElement.Escape replaces XML special characters in the text with
                        // entities.
                        node.AppendChild(ReportHelper.CreateColumn(xmlDocument, "Text",
                                                                   SecurityElement.Escape(phonogram.Text)));
                        node.AppendChild(ReportHelper.CreateColumn(xmlDocument, "Count", phonogram.SpotsCount.ToString()));
                        int bonusCount;
                        allBonuses.TryGetValue(phonogram, out bonusCount);
                        node.AppendChild(ReportHelper.CreateColumn(xmlDocument, "BonusCount", bonusCount.ToString()));

                        decimal cost = GetSpotCost(gridView, tariffication, phonogram.Id);

                        // Take cost 1000, discount 10 and VatCoeff 0.2: DiscountCost is 900,
                        // CostWithVat is 1200 and DiscountCostWithVat is 1080. With SpotsCount 4,
                        // MiddleOneSpotCost is 250.00. A SpotsCount of 0 writes "0" for both
                        // averages.
                        decimal discountCost = cost - cost * discount / 100;
                        decimal costWithVat = cost * (1 + component.VatCoeff);
                        decimal discountCostWithVat = discountCost * (1 + component.VatCoeff);

                        node.AppendChild(ReportHelper.CreateColumn(xmlDocument, "Cost", cost.ToString("N2")));
                        node.AppendChild(ReportHelper.CreateColumn(xmlDocument, "CostWithVat", costWithVat.ToString("N2")));
                        node.AppendChild(ReportHelper.CreateColumn(xmlDocument, "DiscountCost", discountCost.ToString("N2")));
                        node.AppendChild(ReportHelper.CreateColumn(xmlDocument, "DiscountCostWithVat", discountCostWithVat.ToString("N2")));
                        node.AppendChild(ReportHelper.CreateColumn(xmlDocument, "MiddleOneSpotCost", 
                            phonogram.SpotsCount > 0 ? (cost / phonogram.SpotsCount).ToString("N2") : "0"));
                        node.AppendChild(ReportHelper.CreateColumn(xmlDocument, "MiddleOneSpotDiscountCost", 
                            phonogram.SpotsCount > 0 ? (discountCost / phonogram.SpotsCount).ToString("N2") : "0"));
                        tableNode.AppendChild(node);
                    }
                }
            }

            #endregion

            #region services

            tableNode = xmlDocument.CreateNode(XmlNodeType.Element, "tractt:report-data", string.Empty);
            attribute = xmlDocument.CreateAttribute("tableName");
            attribute.Value = "additionServiceInfo";
            tableNode.Attributes.Append(attribute);
            rootNode.AppendChild(tableNode);

            // Services come from the account field, or from the account loaded by id when no
            // account is set.
            Account account1 = account ?? component.DataAccessor.GetAccount(id);
            List<AccountService> services = component.DataAccessor.GetAccountServices(account1);

            foreach (AccountService service in services)
            {
                node = xmlDocument.CreateNode(XmlNodeType.Element, "AccountService", ReportHelper.Urn);
                node.AppendChild(ReportHelper.CreateColumn(xmlDocument, "ServiceName", service.ServiceName));
                // A null ServiceCost is written as an empty column rather than as 0.
                node.AppendChild(ReportHelper.CreateColumn(xmlDocument, "ServiceCost", 
                    service.ServiceCost != null ? ((decimal)service.ServiceCost).ToString("N2")
                                                            : ""));
                tableNode.AppendChild(node);
            }

            #endregion

            return new Dictionary<string, XmlDocument>
                       {
                           {string.Empty, xmlDocument}
                       };
        }

        /// <summary>
        /// Every column-by-row cell of the view is checked. For each block present, the reference
        /// to phonogram phId at the view's current version is looked up, and its tariffed cost is
        /// added. With no matching reference anywhere, the result is 0.
        /// </summary>
        private decimal GetSpotCost(MediaGridView gridView, Tariffication tariffication, int phId)
        {
            decimal cost = 0.0M;

            for (int x = 0; x != gridView.ColumnsCount; x++ )
                for (int y = 0; y != gridView.RowsCount; y++)
                    if (gridView.HasBlock(x, y))
                    {
                        GridBlock gridBlock = gridView.GetBlock(x, y);
                        if (gridBlock == null) continue;
                        ReferenceSet<Phonogram> Phonograms = gridBlock.Phonograms;
                        ReferenceSet<Phonogram>.ReferenceItem phonogramReference = Phonograms.FindReference(phRef => phRef.Value.Id == phId && phRef.Version == gridView.CurrentVersion);
                        if (phonogramReference != null)
                        {
                            cost += tariffication.GetSpotCost(gridBlock, phonogramReference);
                        }
                    }

            return cost;
        }


        /// <summary>
        /// Discounts whose type is null or marked ShowInReport are summed, with Value converted
        /// through double to decimal. The caller treats the total as a percentage, so 5 and 3 give
        /// an 8 percent discount.
        /// </summary>
        private decimal GetDiscount(Tariffication tariffication)
        {
            decimal result = 0;
            foreach (UsedDiscount usedDiscount in tariffication.Discounts)
            {
                if (usedDiscount.Discount.Type == null || usedDiscount.Discount.Type.ShowInReport)
                {
                    result += (decimal)(double) usedDiscount.Value;
                }
            }

            return result;
        }

        #endregion

        /// <summary>
        /// Assigning the covenantee DataSource sets off the selection chain down to
        /// OnAccountSelectionChanged, which overwrites the account field. For that reason the
        /// constructor's account is saved first and put back afterwards.
        /// </summary>
        private void RequestOnAccountReportForm_Load(object sender, EventArgs e)
        {
            List<Covenantee> covenantees = component.DataAccessor.GetCovenantees();
            Account presetAccount = account;
            covenanteeComboBox.DataSource = covenantees;
            if (presetAccount != null)
                account = presetAccount;
            if (id != -1)
            {
                // Selections are made from the top down, because each SelectedItem change reloads
                // the list below it. The organization and account can only be found after that
                // reload.
                Account accountForSelect = component.DataAccessor.GetAccount(id);
                covenanteeComboBox.SelectedItem = accountForSelect.Covenantee;
                organizationComboBox.SelectedItem = accountForSelect.Organization;
                accountsComboBox.SelectedItem = accountForSelect;
            }
        }

        /// <summary>
        /// Accept stays disabled while the list is empty, so OK cannot be chosen without an
        /// account.
        /// </summary>
        private void RefreshAccounts()
        {
            Covenantee covenantee = (Covenantee) covenanteeComboBox.SelectedItem;
            Organization organization = (Organization) organizationComboBox.SelectedItem;
            accountsComboBox.DataSource = component.DataAccessor.GetAccounts(covenantee, organization);
            acceptButton.Enabled = (accountsComboBox.Items.Count == 0) ? false : true;
        }

        /// <summary>
        /// The chosen account becomes the shared field read by GetValue, GetTable and ReportName.
        /// An empty selection sets the field to null and leaves the label unchanged.
        /// </summary>
        private void OnAccountSelectionChanged(object sender, EventArgs e)
        {
            account = (Account) accountsComboBox.SelectedItem;
            if (account == null) return;
            string mediaplansString = string.Empty;
            foreach (AccountMediaPlan mediaplanId in account.AccountMediaplans)
            {
                if (mediaplanId.MediaPlan == null) continue;
                // Plan names are joined as "A; B; " with a trailing separator, and links without a
                // plan are skipped.
                mediaplansString += string.Format("{0}; ", mediaplanId.MediaPlan.Name);
            }
            mediaplansLabel.Text = mediaplansString;
        }

        /// <summary>
        /// This explicit implementation forwards to Form.ShowDialog, so the interface call shows
        /// the same modal dialog.
        /// </summary>
        DialogResult IDialogReportParams.ShowDialog()
        {
            return ShowDialog();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout and texts come from the form's resources. This method wires the Load, Click and
        /// three SelectedIndexChanged handlers that drive the selection chain, and it sets
        /// acceptButton and cancelBtn as the form's Enter and Escape buttons.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RequestOnAccountReportForm));
            this.covenanteeGroupBox = new GroupBox();
            this.organizationComboBox = new ComboBox();
            this.organizationLabel = new Label();
            this.covenanteeComboBox = new ComboBox();
            this.covenanteeNameLabel = new Label();
            this.mediaPlanGroupBox = new GroupBox();
            this.mediaplansLabel = new Label();
            this.groupBox1 = new GroupBox();
            this.accountsComboBox = new ComboBox();
            this.label1 = new Label();
            this.acceptButton = new Button();
            this.cancelBtn = new Button();
            this.covenanteeGroupBox.SuspendLayout();
            this.mediaPlanGroupBox.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // covenanteeGroupBox
            // 
            resources.ApplyResources(this.covenanteeGroupBox, "covenanteeGroupBox");
            this.covenanteeGroupBox.Controls.Add(this.organizationComboBox);
            this.covenanteeGroupBox.Controls.Add(this.organizationLabel);
            this.covenanteeGroupBox.Controls.Add(this.covenanteeComboBox);
            this.covenanteeGroupBox.Controls.Add(this.covenanteeNameLabel);
            this.covenanteeGroupBox.Name = "covenanteeGroupBox";
            this.covenanteeGroupBox.TabStop = false;
            // 
            // organizationComboBox
            // 
            resources.ApplyResources(this.organizationComboBox, "organizationComboBox");
            this.organizationComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.organizationComboBox.FormattingEnabled = true;
            this.organizationComboBox.Name = "organizationComboBox";
            this.organizationComboBox.SelectedIndexChanged += new EventHandler(this.organizationComboBox_SelectedIndexChanged);
            // 
            // organizationLabel
            // 
            resources.ApplyResources(this.organizationLabel, "organizationLabel");
            this.organizationLabel.Name = "organizationLabel";
            // 
            // covenanteeComboBox
            // 
            resources.ApplyResources(this.covenanteeComboBox, "covenanteeComboBox");
            this.covenanteeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.covenanteeComboBox.FormattingEnabled = true;
            this.covenanteeComboBox.Name = "covenanteeComboBox";
            this.covenanteeComboBox.SelectedIndexChanged += new EventHandler(this.covenanteeComboBox_SelectedIndexChanged);
            // 
            // covenanteeNameLabel
            // 
            resources.ApplyResources(this.covenanteeNameLabel, "covenanteeNameLabel");
            this.covenanteeNameLabel.Name = "covenanteeNameLabel";
            // 
            // mediaPlanGroupBox
            // 
            resources.ApplyResources(this.mediaPlanGroupBox, "mediaPlanGroupBox");
            this.mediaPlanGroupBox.Controls.Add(this.mediaplansLabel);
            this.mediaPlanGroupBox.Name = "mediaPlanGroupBox";
            this.mediaPlanGroupBox.TabStop = false;
            // 
            // mediaplansLabel
            // 
            resources.ApplyResources(this.mediaplansLabel, "mediaplansLabel");
            this.mediaplansLabel.Name = "mediaplansLabel";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.accountsComboBox);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // accountsComboBox
            // 
            resources.ApplyResources(this.accountsComboBox, "accountsComboBox");
            this.accountsComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.accountsComboBox.FormattingEnabled = true;
            this.accountsComboBox.Name = "accountsComboBox";
            this.accountsComboBox.SelectedIndexChanged += new EventHandler(this.OnAccountSelectionChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // acceptButton
            // 
            resources.ApplyResources(this.acceptButton, "acceptButton");
            this.acceptButton.Name = "acceptButton";
            this.acceptButton.UseVisualStyleBackColor = true;
            this.acceptButton.Click += new EventHandler(this.acceptButton_Click);
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.DialogResult = DialogResult.Cancel;
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.UseVisualStyleBackColor = true;
            // 
            // RequestOnAccountReportForm
            // 
            this.AcceptButton = this.acceptButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelBtn;
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.acceptButton);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.mediaPlanGroupBox);
            this.Controls.Add(this.covenanteeGroupBox);
            this.Name = "RequestOnAccountReportForm";
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.RequestOnAccountReportForm_Load);
            this.covenanteeGroupBox.ResumeLayout(false);
            this.covenanteeGroupBox.PerformLayout();
            this.mediaPlanGroupBox.ResumeLayout(false);
            this.mediaPlanGroupBox.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
