/*
 * Edits a DiscountValue through text boxes and four combo boxes whose item order mirrors the
 * underlying values. The constructor fills the controls from the object and decides from its type
 * which of them may change. ApplyButton_Click builds a clone from the controls, checks the name
 * and the numbers, lets OnCheckDiscountValue veto it, and only then copies the fields back and
 * closes with OK. The sign combo's handler keeps the max-discount checkbox visible only while the
 * sign is discount. The cancel button closes through its designer-set DialogResult without
 * touching the object.
 */
using System;
using System.Windows.Forms;
using MediaPlanner.ObjectModel;
using MediaPlanner.Properties;
using System.Diagnostics.CodeAnalysis;

namespace MediaPlanner.Forms
{
    /// <summary>
    /// Edits a DiscountValue; changes are written back only after parsing succeeds and any
    /// OnCheckDiscountValue handler accepts them, so Cancel or a failed check leaves the object
    /// untouched.
    /// </summary>
    public class DiscountEditForm : Form
    {
        /// <summary>
        /// Raised with the edited clone before anything is copied back; a false result keeps the
        /// dialog open and the original unchanged.
        /// </summary>
        public event CheckDiscountValue OnCheckDiscountValue;

        /// <summary>
        /// The caller's object; it is edited in place on success and never replaced.
        /// </summary>
        private readonly DiscountValue _discountValue;

        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private TextBox discountNameTextBox;
        private TextBox minDiscountValueTextBox;
        private TextBox maxDiscountValueTextBox;
        private ComboBox discountSignComboBox;
        private ComboBox applyMethodComboBox;
        private TextBox discountValueTextBox;
        private GroupBox groupBox1;
        private Button applyButton;
        private Button cancelButton;
        private ComboBox combinationTypeComboBox;
        private Label label7;
        private CheckBox useInMaxDiscountCalculationCheckBox;
        private ComboBox discountTypeComboBox;
        private Label label9;

        public DiscountEditForm(DiscountValue discount)
        {
            InitializeComponent();

            _discountValue = discount;

            // Item order matters: each combo's SelectedIndex is converted straight to and from an
            // enum or apply-method value, so items must follow the underlying numbering.
            discountSignComboBox.Items.Add(Resources.Str_Discount);
            discountSignComboBox.Items.Add(Resources.Str_Margin);

            discountTypeComboBox.Items.Add(Resources.Str_VolumeDiscount);
            discountTypeComboBox.Items.Add(Resources.Str_SpotDiscount);

            applyMethodComboBox.Items.Add(DiscountApplyMethod.Auto.Title);
            applyMethodComboBox.Items.Add(DiscountApplyMethod.Manual.Title);
            applyMethodComboBox.Items.Add(DiscountApplyMethod.NotApply.Title);

            combinationTypeComboBox.Items.Add(Resources.Str_Addition);
            combinationTypeComboBox.Items.Add(Resources.Str_Multiplication);

            // The sign can be switched only when the discount's type allows changes.
            discountSignComboBox.Enabled = _discountValue.Type.CanChange;
            discountNameTextBox.Text = _discountValue.Name;
            // The base type can only be chosen for a discount with a negative id, and only if its
            // type may change.
            discountTypeComboBox.Enabled = _discountValue.Type.CanChange && _discountValue.Id < 0;
            discountTypeComboBox.SelectedIndex = Convert.ToInt32(_discountValue.Type.BaseDiscountType);
            // This assignment raises the sign combo's handler, which sets the checkbox visibility
            // early; the assignment further down sets it again from the type.
            discountSignComboBox.SelectedIndex = Convert.ToInt32(_discountValue.Type.ApplyType);
            applyMethodComboBox.SelectedIndex = _discountValue.ApplyMethod.Value;
            discountValueTextBox.Text = _discountValue.DefaultValue.ToString();
            minDiscountValueTextBox.Text = _discountValue.MinValue.ToString();
            maxDiscountValueTextBox.Text = _discountValue.MaxValue.ToString();    
            combinationTypeComboBox.SelectedIndex = Convert.ToInt32(_discountValue.DiscountCombinationType);
            // Special discounts keep their combination rule fixed.
            combinationTypeComboBox.Enabled = !_discountValue.Type.IsSpecialDiscount();
            useInMaxDiscountCalculationCheckBox.Checked = _discountValue.UseInMaxDiscountCalculation;
            // The max-discount option applies only to discounts, not margins; the sign combo
            // handler keeps this in step when the selection changes.
            useInMaxDiscountCalculationCheckBox.Visible = _discountValue.Type.ApplyType == DiscountApplyType.Discount;
            // A discount already tied to a base discount id cannot change this flag.
            useInMaxDiscountCalculationCheckBox.Enabled = !_discountValue.Type.BaseDiscountID.HasValue; 
        }

        /// <summary>
        /// Checks run in order: name, then the numbers, then the handler; each failure returns with
        /// the dialog still open and the original untouched.
        /// </summary>
        private void ApplyButton_Click(object sender, EventArgs e)
        {
            // Work on a clone so that a rejected name, an unparsable number or a failed check
            // leaves the original untouched.
            var discountValue = (DiscountValue) _discountValue.Clone();

            // Leading and trailing spaces are dropped, so a name of only spaces counts as empty.
            discountValue.Name = discountNameTextBox.Text.Trim();

            if (string.IsNullOrEmpty(discountValue.Name))
            {
                MessageBox.Show(Resources.Str_DiscountNameEmpty, Resources.Str_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Combo indexes are cast back to enums, the reverse of the constructor's mapping.
            discountValue.Type.ApplyType = (DiscountApplyType) discountSignComboBox.SelectedIndex;
            var baseDiscountType = (BaseDiscountType) discountTypeComboBox.SelectedIndex;
            // The chosen base type is stored as a fixed base discount id: 1001 for spot discounts,
            // 1000 otherwise.
            if (discountTypeComboBox.Enabled)
                discountValue.Type.BaseDiscountID = baseDiscountType == BaseDiscountType.SpotDiscount ? 1001 : (int?) 1000;
            discountValue.ApplyMethod = DiscountApplyMethod.FromValue(applyMethodComboBox.SelectedIndex);
            discountValue.DiscountCombinationType = (DiscountCombinationType) combinationTypeComboBox.SelectedIndex;
            discountValue.UseInMaxDiscountCalculation = useInMaxDiscountCalculationCheckBox.Checked;

            try
            {
                discountValue.DefaultValue = Convert.ToDouble(discountValueTextBox.Text.Trim());
                discountValue.MinValue = Convert.ToDouble(minDiscountValueTextBox.Text.Trim());
                discountValue.MaxValue = Convert.ToDouble(maxDiscountValueTextBox.Text.Trim());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resources.Str_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Every subscribed handler is invoked, but only the last one's result decides whether
            // the values are kept.
            if (OnCheckDiscountValue != null)
                if (!OnCheckDiscountValue(discountValue))
                    return;

            // Fields are copied back one by one instead of replacing the object, so callers
            // holding the reference see the edits; the id and any fields not listed here are kept.
            _discountValue.Name = discountValue.Name;
            _discountValue.Type.ApplyType = discountValue.Type.ApplyType;
            _discountValue.Type.BaseDiscountID = discountValue.Type.BaseDiscountID;
            _discountValue.ApplyMethod = discountValue.ApplyMethod;
            _discountValue.DefaultValue = discountValue.DefaultValue;
            _discountValue.MinValue = discountValue.MinValue;
            _discountValue.MaxValue = discountValue.MaxValue;
            _discountValue.DiscountCombinationType = discountValue.DiscountCombinationType;
            _discountValue.UseInMaxDiscountCalculation = discountValue.UseInMaxDiscountCalculation;

            // Setting DialogResult closes the modal dialog.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Runs for the constructor's SelectedIndex assignment as well as for the user's changes.
        /// </summary>
        private void discountSignComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is the discount entry; the option is hidden for margins.
            useInMaxDiscountCalculationCheckBox.Visible = discountSignComboBox.SelectedIndex == 0;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls; Cancel closes the dialog through its DialogResult with no handler,
        /// while Apply closes it only through ApplyButton_Click.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(DiscountEditForm));
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            this.label6 = new Label();
            this.discountNameTextBox = new TextBox();
            this.minDiscountValueTextBox = new TextBox();
            this.maxDiscountValueTextBox = new TextBox();
            this.discountSignComboBox = new ComboBox();
            this.applyMethodComboBox = new ComboBox();
            this.discountValueTextBox = new TextBox();
            this.groupBox1 = new GroupBox();
            this.label9 = new Label();
            this.discountTypeComboBox = new ComboBox();
            this.useInMaxDiscountCalculationCheckBox = new CheckBox();
            this.combinationTypeComboBox = new ComboBox();
            this.label7 = new Label();
            this.applyButton = new Button();
            this.cancelButton = new Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // discountNameTextBox
            // 
            resources.ApplyResources(this.discountNameTextBox, "discountNameTextBox");
            this.discountNameTextBox.Name = "discountNameTextBox";
            // 
            // minDiscountValueTextBox
            // 
            resources.ApplyResources(this.minDiscountValueTextBox, "minDiscountValueTextBox");
            this.minDiscountValueTextBox.Name = "minDiscountValueTextBox";
            // 
            // maxDiscountValueTextBox
            // 
            resources.ApplyResources(this.maxDiscountValueTextBox, "maxDiscountValueTextBox");
            this.maxDiscountValueTextBox.Name = "maxDiscountValueTextBox";
            // 
            // discountSignComboBox
            // 
            resources.ApplyResources(this.discountSignComboBox, "discountSignComboBox");
            this.discountSignComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.discountSignComboBox.FormattingEnabled = true;
            this.discountSignComboBox.Name = "discountSignComboBox";
            this.discountSignComboBox.SelectedIndexChanged += new EventHandler(this.discountSignComboBox_SelectedIndexChanged);
            // 
            // applyMethodComboBox
            // 
            resources.ApplyResources(this.applyMethodComboBox, "applyMethodComboBox");
            this.applyMethodComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.applyMethodComboBox.FormattingEnabled = true;
            this.applyMethodComboBox.Name = "applyMethodComboBox";
            // 
            // discountValueTextBox
            // 
            resources.ApplyResources(this.discountValueTextBox, "discountValueTextBox");
            this.discountValueTextBox.Name = "discountValueTextBox";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.discountTypeComboBox);
            this.groupBox1.Controls.Add(this.useInMaxDiscountCalculationCheckBox);
            this.groupBox1.Controls.Add(this.combinationTypeComboBox);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.discountNameTextBox);
            this.groupBox1.Controls.Add(this.discountValueTextBox);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.applyMethodComboBox);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.discountSignComboBox);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.maxDiscountValueTextBox);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.minDiscountValueTextBox);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // discountTypeComboBox
            // 
            resources.ApplyResources(this.discountTypeComboBox, "discountTypeComboBox");
            this.discountTypeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.discountTypeComboBox.FormattingEnabled = true;
            this.discountTypeComboBox.Name = "discountTypeComboBox";
            // 
            // useInMaxDiscountCalculationCheckBox
            // 
            resources.ApplyResources(this.useInMaxDiscountCalculationCheckBox, "useInMaxDiscountCalculationCheckBox");
            this.useInMaxDiscountCalculationCheckBox.Name = "useInMaxDiscountCalculationCheckBox";
            this.useInMaxDiscountCalculationCheckBox.UseVisualStyleBackColor = true;
            // 
            // combinationTypeComboBox
            // 
            resources.ApplyResources(this.combinationTypeComboBox, "combinationTypeComboBox");
            this.combinationTypeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.combinationTypeComboBox.FormattingEnabled = true;
            this.combinationTypeComboBox.Name = "combinationTypeComboBox";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // applyButton
            // 
            resources.ApplyResources(this.applyButton, "applyButton");
            this.applyButton.Name = "applyButton";
            this.applyButton.UseVisualStyleBackColor = true;
            this.applyButton.Click += new EventHandler(this.ApplyButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // DiscountEditForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.applyButton);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "DiscountEditForm";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
