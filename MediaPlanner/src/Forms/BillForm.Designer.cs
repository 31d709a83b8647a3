using System;
using System.Collections.Generic;
using System.Text;
using MediaPlanner.ObjectModel;

namespace MediaPlanner.Forms
{
    partial class BillForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BillForm));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.createButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.eP = new System.Windows.Forms.ErrorProvider(this.components);
            this.RequestOnAccountBtn = new System.Windows.Forms.Button();
            this.billTabControl = new System.Windows.Forms.TabControl();
            this.costTabPage = new System.Windows.Forms.TabPage();
            this.paymentGrid = new System.Windows.Forms.DataGridView();
            this.addPaymentBtn = new System.Windows.Forms.Button();
            this.removePaymentBtn = new System.Windows.Forms.Button();
            this.changePaymentBtn = new System.Windows.Forms.Button();
            this.mediaPlanGroupBox = new System.Windows.Forms.GroupBox();
            this.mediaPlanComboBox = new storm.controls.CheckedComboBox();
            this.mediaPlanLabel = new System.Windows.Forms.Label();
            this.rentGroupBox = new System.Windows.Forms.GroupBox();
            this.autoAmountCheckBox = new System.Windows.Forms.CheckBox();
            this.midlePriceWithVatTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.rentAmountWithVatTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.barterCheckBox = new System.Windows.Forms.CheckBox();
            this.midlePricetextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.currencyLabel = new System.Windows.Forms.Label();
            this.rentAmountTextBox = new System.Windows.Forms.TextBox();
            this.rentAmountLabel = new System.Windows.Forms.Label();
            this.rentCountTextBox = new System.Windows.Forms.TextBox();
            this.rentCountLabel = new System.Windows.Forms.Label();
            this.covenanteeGroupBox = new System.Windows.Forms.GroupBox();
            this.organizationComboBox = new System.Windows.Forms.ComboBox();
            this.organizationLabel = new System.Windows.Forms.Label();
            this.covenanteeComboBox = new System.Windows.Forms.ComboBox();
            this.covenanteeNameLabel = new System.Windows.Forms.Label();
            this.billDatePicker = new System.Windows.Forms.DateTimePicker();
            this.billDateLabel = new System.Windows.Forms.Label();
            this.billNumberTextBox = new System.Windows.Forms.TextBox();
            this.billNumberLabel = new System.Windows.Forms.Label();
            this.servicesTabPage = new System.Windows.Forms.TabPage();
            this.servicesToolStrip = new System.Windows.Forms.ToolStrip();
            this.addServiceButton = new System.Windows.Forms.ToolStripButton();
            this.editServiceButton = new System.Windows.Forms.ToolStripButton();
            this.removeServiceButton = new System.Windows.Forms.ToolStripButton();
            this.accountServicesDataGridView = new System.Windows.Forms.DataGridView();
            this.Id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ServiceName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ServiceCost = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label4 = new System.Windows.Forms.Label();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.paymentIdColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.account_numberColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.payment_date = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.price = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.order_number = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.eP)).BeginInit();
            this.billTabControl.SuspendLayout();
            this.costTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.paymentGrid)).BeginInit();
            this.mediaPlanGroupBox.SuspendLayout();
            this.rentGroupBox.SuspendLayout();
            this.covenanteeGroupBox.SuspendLayout();
            this.servicesTabPage.SuspendLayout();
            this.servicesToolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.accountServicesDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // createButton
            // 
            resources.ApplyResources(this.createButton, "createButton");
            this.eP.SetError(this.createButton, resources.GetString("createButton.Error"));
            this.eP.SetIconAlignment(this.createButton, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("createButton.IconAlignment"))));
            this.eP.SetIconPadding(this.createButton, ((int)(resources.GetObject("createButton.IconPadding"))));
            this.createButton.Name = "createButton";
            this.createButton.UseVisualStyleBackColor = true;
            this.createButton.Click += new System.EventHandler(this.createButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.eP.SetError(this.cancelButton, resources.GetString("cancelButton.Error"));
            this.eP.SetIconAlignment(this.cancelButton, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cancelButton.IconAlignment"))));
            this.eP.SetIconPadding(this.cancelButton, ((int)(resources.GetObject("cancelButton.IconPadding"))));
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // eP
            // 
            this.eP.ContainerControl = this;
            resources.ApplyResources(this.eP, "eP");
            // 
            // RequestOnAccountBtn
            // 
            resources.ApplyResources(this.RequestOnAccountBtn, "RequestOnAccountBtn");
            this.eP.SetError(this.RequestOnAccountBtn, resources.GetString("RequestOnAccountBtn.Error"));
            this.eP.SetIconAlignment(this.RequestOnAccountBtn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("RequestOnAccountBtn.IconAlignment"))));
            this.eP.SetIconPadding(this.RequestOnAccountBtn, ((int)(resources.GetObject("RequestOnAccountBtn.IconPadding"))));
            this.RequestOnAccountBtn.Name = "RequestOnAccountBtn";
            this.RequestOnAccountBtn.UseVisualStyleBackColor = true;
            this.RequestOnAccountBtn.Click += new System.EventHandler(this.RequestOnAccountBtn_Click);
            // 
            // billTabControl
            // 
            resources.ApplyResources(this.billTabControl, "billTabControl");
            this.billTabControl.Controls.Add(this.costTabPage);
            this.billTabControl.Controls.Add(this.servicesTabPage);
            this.eP.SetError(this.billTabControl, resources.GetString("billTabControl.Error"));
            this.eP.SetIconAlignment(this.billTabControl, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("billTabControl.IconAlignment"))));
            this.eP.SetIconPadding(this.billTabControl, ((int)(resources.GetObject("billTabControl.IconPadding"))));
            this.billTabControl.Name = "billTabControl";
            this.billTabControl.SelectedIndex = 0;
            // 
            // costTabPage
            // 
            resources.ApplyResources(this.costTabPage, "costTabPage");
            this.costTabPage.Controls.Add(this.paymentGrid);
            this.costTabPage.Controls.Add(this.addPaymentBtn);
            this.costTabPage.Controls.Add(this.removePaymentBtn);
            this.costTabPage.Controls.Add(this.changePaymentBtn);
            this.costTabPage.Controls.Add(this.mediaPlanGroupBox);
            this.costTabPage.Controls.Add(this.rentGroupBox);
            this.costTabPage.Controls.Add(this.covenanteeGroupBox);
            this.costTabPage.Controls.Add(this.billDatePicker);
            this.costTabPage.Controls.Add(this.billDateLabel);
            this.costTabPage.Controls.Add(this.billNumberTextBox);
            this.costTabPage.Controls.Add(this.billNumberLabel);
            this.eP.SetError(this.costTabPage, resources.GetString("costTabPage.Error"));
            this.eP.SetIconAlignment(this.costTabPage, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("costTabPage.IconAlignment"))));
            this.eP.SetIconPadding(this.costTabPage, ((int)(resources.GetObject("costTabPage.IconPadding"))));
            this.costTabPage.Name = "costTabPage";
            this.costTabPage.UseVisualStyleBackColor = true;
            // 
            // paymentGrid
            // 
            resources.ApplyResources(this.paymentGrid, "paymentGrid");
            this.paymentGrid.AllowUserToAddRows = false;
            this.paymentGrid.AllowUserToDeleteRows = false;
            this.paymentGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.paymentGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.paymentGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.paymentIdColumn,
            this.account_numberColumn,
            this.payment_date,
            this.price,
            this.order_number});
            this.eP.SetError(this.paymentGrid, resources.GetString("paymentGrid.Error"));
            this.eP.SetIconAlignment(this.paymentGrid, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("paymentGrid.IconAlignment"))));
            this.eP.SetIconPadding(this.paymentGrid, ((int)(resources.GetObject("paymentGrid.IconPadding"))));
            this.paymentGrid.MultiSelect = false;
            this.paymentGrid.Name = "paymentGrid";
            this.paymentGrid.ReadOnly = true;
            this.paymentGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // addPaymentBtn
            // 
            resources.ApplyResources(this.addPaymentBtn, "addPaymentBtn");
            this.eP.SetError(this.addPaymentBtn, resources.GetString("addPaymentBtn.Error"));
            this.eP.SetIconAlignment(this.addPaymentBtn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("addPaymentBtn.IconAlignment"))));
            this.eP.SetIconPadding(this.addPaymentBtn, ((int)(resources.GetObject("addPaymentBtn.IconPadding"))));
            this.addPaymentBtn.Image = global::MediaPlanner.Properties.Resources.add_payment;
            this.addPaymentBtn.Name = "addPaymentBtn";
            this.addPaymentBtn.UseVisualStyleBackColor = true;
            this.addPaymentBtn.Click += new System.EventHandler(this.addPaymentBtn_Click);
            // 
            // removePaymentBtn
            // 
            resources.ApplyResources(this.removePaymentBtn, "removePaymentBtn");
            this.eP.SetError(this.removePaymentBtn, resources.GetString("removePaymentBtn.Error"));
            this.eP.SetIconAlignment(this.removePaymentBtn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("removePaymentBtn.IconAlignment"))));
            this.eP.SetIconPadding(this.removePaymentBtn, ((int)(resources.GetObject("removePaymentBtn.IconPadding"))));
            this.removePaymentBtn.Image = global::MediaPlanner.Properties.Resources.remove_payment;
            this.removePaymentBtn.Name = "removePaymentBtn";
            this.removePaymentBtn.UseVisualStyleBackColor = true;
            this.removePaymentBtn.Click += new System.EventHandler(this.removePaymentBtn_Click);
            // 
            // changePaymentBtn
            // 
            resources.ApplyResources(this.changePaymentBtn, "changePaymentBtn");
            this.eP.SetError(this.changePaymentBtn, resources.GetString("changePaymentBtn.Error"));
            this.eP.SetIconAlignment(this.changePaymentBtn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("changePaymentBtn.IconAlignment"))));
            this.eP.SetIconPadding(this.changePaymentBtn, ((int)(resources.GetObject("changePaymentBtn.IconPadding"))));
            this.changePaymentBtn.Image = global::MediaPlanner.Properties.Resources.edit_payment;
            this.changePaymentBtn.Name = "changePaymentBtn";
            this.changePaymentBtn.UseVisualStyleBackColor = true;
            this.changePaymentBtn.Click += new System.EventHandler(this.changePaymentBtn_Click);
            // 
            // mediaPlanGroupBox
            // 
            resources.ApplyResources(this.mediaPlanGroupBox, "mediaPlanGroupBox");
            this.mediaPlanGroupBox.Controls.Add(this.mediaPlanComboBox);
            this.mediaPlanGroupBox.Controls.Add(this.mediaPlanLabel);
            this.eP.SetError(this.mediaPlanGroupBox, resources.GetString("mediaPlanGroupBox.Error"));
            this.eP.SetIconAlignment(this.mediaPlanGroupBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("mediaPlanGroupBox.IconAlignment"))));
            this.eP.SetIconPadding(this.mediaPlanGroupBox, ((int)(resources.GetObject("mediaPlanGroupBox.IconPadding"))));
            this.mediaPlanGroupBox.Name = "mediaPlanGroupBox";
            this.mediaPlanGroupBox.TabStop = false;
            // 
            // mediaPlanComboBox
            // 
            resources.ApplyResources(this.mediaPlanComboBox, "mediaPlanComboBox");
            this.mediaPlanComboBox.CheckOnClick = true;
            this.mediaPlanComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.mediaPlanComboBox.DropDownHeight = 1;
            this.eP.SetError(this.mediaPlanComboBox, resources.GetString("mediaPlanComboBox.Error"));
            this.mediaPlanComboBox.FormattingEnabled = true;
            this.eP.SetIconAlignment(this.mediaPlanComboBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("mediaPlanComboBox.IconAlignment"))));
            this.eP.SetIconPadding(this.mediaPlanComboBox, ((int)(resources.GetObject("mediaPlanComboBox.IconPadding"))));
            this.mediaPlanComboBox.Name = "mediaPlanComboBox";
            this.mediaPlanComboBox.Sorted = true;
            this.mediaPlanComboBox.ValueSeparator = ", ";
            this.mediaPlanComboBox.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.mediaPlanComboBox_ItemCheck);
            this.mediaPlanComboBox.DropDownClosed += new System.EventHandler(this.mediaPlanComboBox_DropDownClosed);
            // 
            // mediaPlanLabel
            // 
            resources.ApplyResources(this.mediaPlanLabel, "mediaPlanLabel");
            this.eP.SetError(this.mediaPlanLabel, resources.GetString("mediaPlanLabel.Error"));
            this.eP.SetIconAlignment(this.mediaPlanLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("mediaPlanLabel.IconAlignment"))));
            this.eP.SetIconPadding(this.mediaPlanLabel, ((int)(resources.GetObject("mediaPlanLabel.IconPadding"))));
            this.mediaPlanLabel.Name = "mediaPlanLabel";
            // 
            // rentGroupBox
            // 
            resources.ApplyResources(this.rentGroupBox, "rentGroupBox");
            this.rentGroupBox.Controls.Add(this.autoAmountCheckBox);
            this.rentGroupBox.Controls.Add(this.midlePriceWithVatTextBox);
            this.rentGroupBox.Controls.Add(this.label3);
            this.rentGroupBox.Controls.Add(this.rentAmountWithVatTextBox);
            this.rentGroupBox.Controls.Add(this.label2);
            this.rentGroupBox.Controls.Add(this.barterCheckBox);
            this.rentGroupBox.Controls.Add(this.midlePricetextBox);
            this.rentGroupBox.Controls.Add(this.label1);
            this.rentGroupBox.Controls.Add(this.currencyLabel);
            this.rentGroupBox.Controls.Add(this.rentAmountTextBox);
            this.rentGroupBox.Controls.Add(this.rentAmountLabel);
            this.rentGroupBox.Controls.Add(this.rentCountTextBox);
            this.rentGroupBox.Controls.Add(this.rentCountLabel);
            this.eP.SetError(this.rentGroupBox, resources.GetString("rentGroupBox.Error"));
            this.eP.SetIconAlignment(this.rentGroupBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("rentGroupBox.IconAlignment"))));
            this.eP.SetIconPadding(this.rentGroupBox, ((int)(resources.GetObject("rentGroupBox.IconPadding"))));
            this.rentGroupBox.Name = "rentGroupBox";
            this.rentGroupBox.TabStop = false;
            // 
            // autoAmountCheckBox
            // 
            resources.ApplyResources(this.autoAmountCheckBox, "autoAmountCheckBox");
            this.eP.SetError(this.autoAmountCheckBox, resources.GetString("autoAmountCheckBox.Error"));
            this.eP.SetIconAlignment(this.autoAmountCheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("autoAmountCheckBox.IconAlignment"))));
            this.eP.SetIconPadding(this.autoAmountCheckBox, ((int)(resources.GetObject("autoAmountCheckBox.IconPadding"))));
            this.autoAmountCheckBox.Name = "autoAmountCheckBox";
            this.autoAmountCheckBox.UseVisualStyleBackColor = true;
            this.autoAmountCheckBox.CheckedChanged += new System.EventHandler(this.OnAmountTypeChanged);
            // 
            // midlePriceWithVatTextBox
            // 
            resources.ApplyResources(this.midlePriceWithVatTextBox, "midlePriceWithVatTextBox");
            this.eP.SetError(this.midlePriceWithVatTextBox, resources.GetString("midlePriceWithVatTextBox.Error"));
            this.eP.SetIconAlignment(this.midlePriceWithVatTextBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("midlePriceWithVatTextBox.IconAlignment"))));
            this.eP.SetIconPadding(this.midlePriceWithVatTextBox, ((int)(resources.GetObject("midlePriceWithVatTextBox.IconPadding"))));
            this.midlePriceWithVatTextBox.Name = "midlePriceWithVatTextBox";
            this.midlePriceWithVatTextBox.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.eP.SetError(this.label3, resources.GetString("label3.Error"));
            this.eP.SetIconAlignment(this.label3, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label3.IconAlignment"))));
            this.eP.SetIconPadding(this.label3, ((int)(resources.GetObject("label3.IconPadding"))));
            this.label3.Name = "label3";
            // 
            // rentAmountWithVatTextBox
            // 
            resources.ApplyResources(this.rentAmountWithVatTextBox, "rentAmountWithVatTextBox");
            this.eP.SetError(this.rentAmountWithVatTextBox, resources.GetString("rentAmountWithVatTextBox.Error"));
            this.eP.SetIconAlignment(this.rentAmountWithVatTextBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("rentAmountWithVatTextBox.IconAlignment"))));
            this.eP.SetIconPadding(this.rentAmountWithVatTextBox, ((int)(resources.GetObject("rentAmountWithVatTextBox.IconPadding"))));
            this.rentAmountWithVatTextBox.Name = "rentAmountWithVatTextBox";
            this.rentAmountWithVatTextBox.ReadOnly = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.eP.SetError(this.label2, resources.GetString("label2.Error"));
            this.eP.SetIconAlignment(this.label2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label2.IconAlignment"))));
            this.eP.SetIconPadding(this.label2, ((int)(resources.GetObject("label2.IconPadding"))));
            this.label2.Name = "label2";
            // 
            // barterCheckBox
            // 
            resources.ApplyResources(this.barterCheckBox, "barterCheckBox");
            this.eP.SetError(this.barterCheckBox, resources.GetString("barterCheckBox.Error"));
            this.eP.SetIconAlignment(this.barterCheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("barterCheckBox.IconAlignment"))));
            this.eP.SetIconPadding(this.barterCheckBox, ((int)(resources.GetObject("barterCheckBox.IconPadding"))));
            this.barterCheckBox.Name = "barterCheckBox";
            this.barterCheckBox.UseVisualStyleBackColor = true;
            // 
            // midlePricetextBox
            // 
            resources.ApplyResources(this.midlePricetextBox, "midlePricetextBox");
            this.eP.SetError(this.midlePricetextBox, resources.GetString("midlePricetextBox.Error"));
            this.eP.SetIconAlignment(this.midlePricetextBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("midlePricetextBox.IconAlignment"))));
            this.eP.SetIconPadding(this.midlePricetextBox, ((int)(resources.GetObject("midlePricetextBox.IconPadding"))));
            this.midlePricetextBox.Name = "midlePricetextBox";
            this.midlePricetextBox.TextChanged += new System.EventHandler(this.midlePricetextBox_TextChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.eP.SetError(this.label1, resources.GetString("label1.Error"));
            this.eP.SetIconAlignment(this.label1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label1.IconAlignment"))));
            this.eP.SetIconPadding(this.label1, ((int)(resources.GetObject("label1.IconPadding"))));
            this.label1.Name = "label1";
            // 
            // currencyLabel
            // 
            resources.ApplyResources(this.currencyLabel, "currencyLabel");
            this.eP.SetError(this.currencyLabel, resources.GetString("currencyLabel.Error"));
            this.eP.SetIconAlignment(this.currencyLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("currencyLabel.IconAlignment"))));
            this.eP.SetIconPadding(this.currencyLabel, ((int)(resources.GetObject("currencyLabel.IconPadding"))));
            this.currencyLabel.Name = "currencyLabel";
            // 
            // rentAmountTextBox
            // 
            resources.ApplyResources(this.rentAmountTextBox, "rentAmountTextBox");
            this.eP.SetError(this.rentAmountTextBox, resources.GetString("rentAmountTextBox.Error"));
            this.eP.SetIconAlignment(this.rentAmountTextBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("rentAmountTextBox.IconAlignment"))));
            this.eP.SetIconPadding(this.rentAmountTextBox, ((int)(resources.GetObject("rentAmountTextBox.IconPadding"))));
            this.rentAmountTextBox.Name = "rentAmountTextBox";
            this.rentAmountTextBox.TextChanged += new System.EventHandler(this.rentAmountTextBox_TextChanged);
            // 
            // rentAmountLabel
            // 
            resources.ApplyResources(this.rentAmountLabel, "rentAmountLabel");
            this.eP.SetError(this.rentAmountLabel, resources.GetString("rentAmountLabel.Error"));
            this.eP.SetIconAlignment(this.rentAmountLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("rentAmountLabel.IconAlignment"))));
            this.eP.SetIconPadding(this.rentAmountLabel, ((int)(resources.GetObject("rentAmountLabel.IconPadding"))));
            this.rentAmountLabel.Name = "rentAmountLabel";
            // 
            // rentCountTextBox
            // 
            resources.ApplyResources(this.rentCountTextBox, "rentCountTextBox");
            this.eP.SetError(this.rentCountTextBox, resources.GetString("rentCountTextBox.Error"));
            this.eP.SetIconAlignment(this.rentCountTextBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("rentCountTextBox.IconAlignment"))));
            this.eP.SetIconPadding(this.rentCountTextBox, ((int)(resources.GetObject("rentCountTextBox.IconPadding"))));
            this.rentCountTextBox.Name = "rentCountTextBox";
            // 
            // rentCountLabel
            // 
            resources.ApplyResources(this.rentCountLabel, "rentCountLabel");
            this.eP.SetError(this.rentCountLabel, resources.GetString("rentCountLabel.Error"));
            this.eP.SetIconAlignment(this.rentCountLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("rentCountLabel.IconAlignment"))));
            this.eP.SetIconPadding(this.rentCountLabel, ((int)(resources.GetObject("rentCountLabel.IconPadding"))));
            this.rentCountLabel.Name = "rentCountLabel";
            // 
            // covenanteeGroupBox
            // 
            resources.ApplyResources(this.covenanteeGroupBox, "covenanteeGroupBox");
            this.covenanteeGroupBox.Controls.Add(this.organizationComboBox);
            this.covenanteeGroupBox.Controls.Add(this.organizationLabel);
            this.covenanteeGroupBox.Controls.Add(this.covenanteeComboBox);
            this.covenanteeGroupBox.Controls.Add(this.covenanteeNameLabel);
            this.eP.SetError(this.covenanteeGroupBox, resources.GetString("covenanteeGroupBox.Error"));
            this.eP.SetIconAlignment(this.covenanteeGroupBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("covenanteeGroupBox.IconAlignment"))));
            this.eP.SetIconPadding(this.covenanteeGroupBox, ((int)(resources.GetObject("covenanteeGroupBox.IconPadding"))));
            this.covenanteeGroupBox.Name = "covenanteeGroupBox";
            this.covenanteeGroupBox.TabStop = false;
            // 
            // organizationComboBox
            // 
            resources.ApplyResources(this.organizationComboBox, "organizationComboBox");
            this.organizationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.eP.SetError(this.organizationComboBox, resources.GetString("organizationComboBox.Error"));
            this.organizationComboBox.FormattingEnabled = true;
            this.eP.SetIconAlignment(this.organizationComboBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("organizationComboBox.IconAlignment"))));
            this.eP.SetIconPadding(this.organizationComboBox, ((int)(resources.GetObject("organizationComboBox.IconPadding"))));
            this.organizationComboBox.Name = "organizationComboBox";
            // 
            // organizationLabel
            // 
            resources.ApplyResources(this.organizationLabel, "organizationLabel");
            this.eP.SetError(this.organizationLabel, resources.GetString("organizationLabel.Error"));
            this.eP.SetIconAlignment(this.organizationLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("organizationLabel.IconAlignment"))));
            this.eP.SetIconPadding(this.organizationLabel, ((int)(resources.GetObject("organizationLabel.IconPadding"))));
            this.organizationLabel.Name = "organizationLabel";
            // 
            // covenanteeComboBox
            // 
            resources.ApplyResources(this.covenanteeComboBox, "covenanteeComboBox");
            this.covenanteeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.eP.SetError(this.covenanteeComboBox, resources.GetString("covenanteeComboBox.Error"));
            this.covenanteeComboBox.FormattingEnabled = true;
            this.eP.SetIconAlignment(this.covenanteeComboBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("covenanteeComboBox.IconAlignment"))));
            this.eP.SetIconPadding(this.covenanteeComboBox, ((int)(resources.GetObject("covenanteeComboBox.IconPadding"))));
            this.covenanteeComboBox.Name = "covenanteeComboBox";
            this.covenanteeComboBox.Sorted = true;
            this.covenanteeComboBox.SelectedIndexChanged += new System.EventHandler(this.covenanteeComboBox_SelectedIndexChanged);
            // 
            // covenanteeNameLabel
            // 
            resources.ApplyResources(this.covenanteeNameLabel, "covenanteeNameLabel");
            this.eP.SetError(this.covenanteeNameLabel, resources.GetString("covenanteeNameLabel.Error"));
            this.eP.SetIconAlignment(this.covenanteeNameLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("covenanteeNameLabel.IconAlignment"))));
            this.eP.SetIconPadding(this.covenanteeNameLabel, ((int)(resources.GetObject("covenanteeNameLabel.IconPadding"))));
            this.covenanteeNameLabel.Name = "covenanteeNameLabel";
            // 
            // billDatePicker
            // 
            resources.ApplyResources(this.billDatePicker, "billDatePicker");
            this.eP.SetError(this.billDatePicker, resources.GetString("billDatePicker.Error"));
            this.billDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.eP.SetIconAlignment(this.billDatePicker, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("billDatePicker.IconAlignment"))));
            this.eP.SetIconPadding(this.billDatePicker, ((int)(resources.GetObject("billDatePicker.IconPadding"))));
            this.billDatePicker.Name = "billDatePicker";
            this.billDatePicker.ShowCheckBox = true;
            // 
            // billDateLabel
            // 
            resources.ApplyResources(this.billDateLabel, "billDateLabel");
            this.eP.SetError(this.billDateLabel, resources.GetString("billDateLabel.Error"));
            this.eP.SetIconAlignment(this.billDateLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("billDateLabel.IconAlignment"))));
            this.eP.SetIconPadding(this.billDateLabel, ((int)(resources.GetObject("billDateLabel.IconPadding"))));
            this.billDateLabel.Name = "billDateLabel";
            // 
            // billNumberTextBox
            // 
            resources.ApplyResources(this.billNumberTextBox, "billNumberTextBox");
            this.eP.SetError(this.billNumberTextBox, resources.GetString("billNumberTextBox.Error"));
            this.eP.SetIconAlignment(this.billNumberTextBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("billNumberTextBox.IconAlignment"))));
            this.eP.SetIconPadding(this.billNumberTextBox, ((int)(resources.GetObject("billNumberTextBox.IconPadding"))));
            this.billNumberTextBox.Name = "billNumberTextBox";
            this.billNumberTextBox.TextChanged += new System.EventHandler(this.billNumberTextBox_TextChanged);
            // 
            // billNumberLabel
            // 
            resources.ApplyResources(this.billNumberLabel, "billNumberLabel");
            this.eP.SetError(this.billNumberLabel, resources.GetString("billNumberLabel.Error"));
            this.eP.SetIconAlignment(this.billNumberLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("billNumberLabel.IconAlignment"))));
            this.eP.SetIconPadding(this.billNumberLabel, ((int)(resources.GetObject("billNumberLabel.IconPadding"))));
            this.billNumberLabel.Name = "billNumberLabel";
            // 
            // servicesTabPage
            // 
            resources.ApplyResources(this.servicesTabPage, "servicesTabPage");
            this.servicesTabPage.Controls.Add(this.servicesToolStrip);
            this.servicesTabPage.Controls.Add(this.accountServicesDataGridView);
            this.servicesTabPage.Controls.Add(this.label4);
            this.eP.SetError(this.servicesTabPage, resources.GetString("servicesTabPage.Error"));
            this.eP.SetIconAlignment(this.servicesTabPage, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("servicesTabPage.IconAlignment"))));
            this.eP.SetIconPadding(this.servicesTabPage, ((int)(resources.GetObject("servicesTabPage.IconPadding"))));
            this.servicesTabPage.Name = "servicesTabPage";
            this.servicesTabPage.UseVisualStyleBackColor = true;
            // 
            // servicesToolStrip
            // 
            resources.ApplyResources(this.servicesToolStrip, "servicesToolStrip");
            this.eP.SetError(this.servicesToolStrip, resources.GetString("servicesToolStrip.Error"));
            this.servicesToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addServiceButton,
            this.editServiceButton,
            this.removeServiceButton});
            this.eP.SetIconAlignment(this.servicesToolStrip, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("servicesToolStrip.IconAlignment"))));
            this.eP.SetIconPadding(this.servicesToolStrip, ((int)(resources.GetObject("servicesToolStrip.IconPadding"))));
            this.servicesToolStrip.Name = "servicesToolStrip";
            // 
            // addServiceButton
            // 
            resources.ApplyResources(this.addServiceButton, "addServiceButton");
            this.addServiceButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addServiceButton.Image = global::MediaPlanner.Properties.Resources.add_mp;
            this.addServiceButton.Name = "addServiceButton";
            this.addServiceButton.Click += new System.EventHandler(this.addServiceButton_Click);
            // 
            // editServiceButton
            // 
            resources.ApplyResources(this.editServiceButton, "editServiceButton");
            this.editServiceButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.editServiceButton.Image = global::MediaPlanner.Properties.Resources.edit_mp;
            this.editServiceButton.Name = "editServiceButton";
            this.editServiceButton.Click += new System.EventHandler(this.editServiceButton_Click);
            // 
            // removeServiceButton
            // 
            resources.ApplyResources(this.removeServiceButton, "removeServiceButton");
            this.removeServiceButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.removeServiceButton.Image = global::MediaPlanner.Properties.Resources.delete_mp;
            this.removeServiceButton.Name = "removeServiceButton";
            this.removeServiceButton.Click += new System.EventHandler(this.removeServiceButton_Click);
            // 
            // accountServicesDataGridView
            // 
            resources.ApplyResources(this.accountServicesDataGridView, "accountServicesDataGridView");
            this.accountServicesDataGridView.AllowUserToAddRows = false;
            this.accountServicesDataGridView.AllowUserToDeleteRows = false;
            this.accountServicesDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.accountServicesDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Id,
            this.ServiceName,
            this.ServiceCost});
            this.eP.SetError(this.accountServicesDataGridView, resources.GetString("accountServicesDataGridView.Error"));
            this.eP.SetIconAlignment(this.accountServicesDataGridView, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("accountServicesDataGridView.IconAlignment"))));
            this.eP.SetIconPadding(this.accountServicesDataGridView, ((int)(resources.GetObject("accountServicesDataGridView.IconPadding"))));
            this.accountServicesDataGridView.MultiSelect = false;
            this.accountServicesDataGridView.Name = "accountServicesDataGridView";
            this.accountServicesDataGridView.ReadOnly = true;
            this.accountServicesDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.accountServicesDataGridView.SelectionChanged += new System.EventHandler(this.OnAccountServiceSelectionChanged);
            // 
            // Id
            // 
            this.Id.DataPropertyName = "Id";
            resources.ApplyResources(this.Id, "Id");
            this.Id.Name = "Id";
            this.Id.ReadOnly = true;
            // 
            // ServiceName
            // 
            this.ServiceName.DataPropertyName = "ServiceName";
            resources.ApplyResources(this.ServiceName, "ServiceName");
            this.ServiceName.Name = "ServiceName";
            this.ServiceName.ReadOnly = true;
            // 
            // ServiceCost
            // 
            this.ServiceCost.DataPropertyName = "ServiceCost";
            resources.ApplyResources(this.ServiceCost, "ServiceCost");
            this.ServiceCost.Name = "ServiceCost";
            this.ServiceCost.ReadOnly = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.eP.SetError(this.label4, resources.GetString("label4.Error"));
            this.eP.SetIconAlignment(this.label4, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label4.IconAlignment"))));
            this.eP.SetIconPadding(this.label4, ((int)(resources.GetObject("label4.IconPadding"))));
            this.label4.Name = "label4";
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "id";
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "account_number";
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.DataPropertyName = "payment_date";
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.DataPropertyName = "price";
            dataGridViewCellStyle1.Format = "N2";
            dataGridViewCellStyle1.NullValue = null;
            this.dataGridViewTextBoxColumn4.DefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.DataPropertyName = "order_number";
            resources.ApplyResources(this.dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.DataPropertyName = "Id";
            resources.ApplyResources(this.dataGridViewTextBoxColumn6, "dataGridViewTextBoxColumn6");
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            // 
            // dataGridViewTextBoxColumn7
            // 
            this.dataGridViewTextBoxColumn7.DataPropertyName = "ServiceName";
            resources.ApplyResources(this.dataGridViewTextBoxColumn7, "dataGridViewTextBoxColumn7");
            this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            // 
            // dataGridViewTextBoxColumn8
            // 
            this.dataGridViewTextBoxColumn8.DataPropertyName = "ServiceCost";
            resources.ApplyResources(this.dataGridViewTextBoxColumn8, "dataGridViewTextBoxColumn8");
            this.dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
            // 
            // paymentIdColumn
            // 
            this.paymentIdColumn.DataPropertyName = "id";
            resources.ApplyResources(this.paymentIdColumn, "paymentIdColumn");
            this.paymentIdColumn.Name = "paymentIdColumn";
            this.paymentIdColumn.ReadOnly = true;
            // 
            // account_numberColumn
            // 
            this.account_numberColumn.DataPropertyName = "account_number";
            resources.ApplyResources(this.account_numberColumn, "account_numberColumn");
            this.account_numberColumn.Name = "account_numberColumn";
            this.account_numberColumn.ReadOnly = true;
            // 
            // payment_date
            // 
            this.payment_date.DataPropertyName = "payment_date";
            resources.ApplyResources(this.payment_date, "payment_date");
            this.payment_date.Name = "payment_date";
            this.payment_date.ReadOnly = true;
            // 
            // price
            // 
            this.price.DataPropertyName = "price";
            dataGridViewCellStyle2.Format = "N2";
            dataGridViewCellStyle2.NullValue = null;
            this.price.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.price, "price");
            this.price.Name = "price";
            this.price.ReadOnly = true;
            // 
            // order_number
            // 
            this.order_number.DataPropertyName = "order_number";
            resources.ApplyResources(this.order_number, "order_number");
            this.order_number.Name = "order_number";
            this.order_number.ReadOnly = true;
            // 
            // BillForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.billTabControl);
            this.Controls.Add(this.RequestOnAccountBtn);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.createButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BillForm";
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.BillForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.eP)).EndInit();
            this.billTabControl.ResumeLayout(false);
            this.costTabPage.ResumeLayout(false);
            this.costTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.paymentGrid)).EndInit();
            this.mediaPlanGroupBox.ResumeLayout(false);
            this.mediaPlanGroupBox.PerformLayout();
            this.rentGroupBox.ResumeLayout(false);
            this.rentGroupBox.PerformLayout();
            this.covenanteeGroupBox.ResumeLayout(false);
            this.covenanteeGroupBox.PerformLayout();
            this.servicesTabPage.ResumeLayout(false);
            this.servicesTabPage.PerformLayout();
            this.servicesToolStrip.ResumeLayout(false);
            this.servicesToolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.accountServicesDataGridView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button createButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.ErrorProvider eP;
        private System.Windows.Forms.Button RequestOnAccountBtn;
        private System.Windows.Forms.TabControl billTabControl;
        private System.Windows.Forms.TabPage costTabPage;
        private System.Windows.Forms.DataGridView paymentGrid;
        private System.Windows.Forms.Button addPaymentBtn;
        private System.Windows.Forms.Button removePaymentBtn;
        private System.Windows.Forms.Button changePaymentBtn;
        private System.Windows.Forms.GroupBox mediaPlanGroupBox;
        private storm.controls.CheckedComboBox mediaPlanComboBox;
        private System.Windows.Forms.Label mediaPlanLabel;
        private System.Windows.Forms.GroupBox rentGroupBox;
        private System.Windows.Forms.TextBox midlePriceWithVatTextBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox rentAmountWithVatTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox barterCheckBox;
        private System.Windows.Forms.TextBox midlePricetextBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label currencyLabel;
        private System.Windows.Forms.TextBox rentAmountTextBox;
        private System.Windows.Forms.Label rentAmountLabel;
        private System.Windows.Forms.TextBox rentCountTextBox;
        private System.Windows.Forms.Label rentCountLabel;
        private System.Windows.Forms.GroupBox covenanteeGroupBox;
        private System.Windows.Forms.ComboBox organizationComboBox;
        private System.Windows.Forms.Label organizationLabel;
        private System.Windows.Forms.ComboBox covenanteeComboBox;
        private System.Windows.Forms.Label covenanteeNameLabel;
        private System.Windows.Forms.DateTimePicker billDatePicker;
        private System.Windows.Forms.Label billDateLabel;
        private System.Windows.Forms.TextBox billNumberTextBox;
        private System.Windows.Forms.Label billNumberLabel;
        private System.Windows.Forms.TabPage servicesTabPage;
        private System.Windows.Forms.ToolStrip servicesToolStrip;
        private System.Windows.Forms.ToolStripButton addServiceButton;
        private System.Windows.Forms.ToolStripButton editServiceButton;
        private System.Windows.Forms.ToolStripButton removeServiceButton;
        private System.Windows.Forms.DataGridView accountServicesDataGridView;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.DataGridViewTextBoxColumn Id;
        private System.Windows.Forms.DataGridViewTextBoxColumn ServiceName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ServiceCost;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn8;
        private System.Windows.Forms.CheckBox autoAmountCheckBox;
        private System.Windows.Forms.DataGridViewTextBoxColumn paymentIdColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn account_numberColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn payment_date;
        private System.Windows.Forms.DataGridViewTextBoxColumn price;
        private System.Windows.Forms.DataGridViewTextBoxColumn order_number;
    }
}
