/*
 * A fixed-size dialog for the WMI provider's settings: a required dynamic root name, an optional
 * static root name with a storage time in hours, and an enable flag. The caller sets the
 * properties before showing it, and the constructor marks name labels with error icons from the
 * error flags it is given. On load the starting names are recorded and the text boxes are enabled
 * to match the checkbox. Apply checks the names, then uses WmiManager to create the namespaces
 * under StartNamespace, an object in the dynamic namespace and its LocalAppPath string variable,
 * which it sets to the running assembly's folder. Only then does it delete namespaces whose names
 * changed and return OK.
 */
using System;
using System.ComponentModel;
using System.Management;
using System.Reflection;
using System.Windows.Forms;
using StateTree.Properties;

namespace StateTree.WMISpace.Forms
{
    /// <summary>
    /// Dialog result is OK only after every apply step succeeds; any failure keeps the dialog open.
    /// </summary>
    public class WmiProviderSettings : Form
    {
        /// <summary>
        /// Each error flag is tested on its own, so both fields can be marked at once.
        /// </summary>
        public WmiProviderSettings(IWmiError wmiError)
        {
            // Must run first: it creates WmiErrorProvider and the labels that ShowError uses
            // below.
            InitializeComponent();

            // When Error is false the type flags are not examined, so no icon is shown.
            if (wmiError.Error)
            {
                // Masking with the flag keeps this test true when other bits are also set, for
                // example when both failure flags are combined.
                if ((wmiError.WmiErrorType & WmiErrorType.CreateRootNodeFailed) == WmiErrorType.CreateRootNodeFailed)
                {
                    ShowError(RootNodeNameLabel, Resources.WmiCreateRootNodeError);
                }

                if ((wmiError.WmiErrorType & WmiErrorType.CreateStaticNodeFailed) == WmiErrorType.CreateStaticNodeFailed)
                {
                    ShowError(StaticNodeNameLabel, Resources.WmiCreateStaticNodeError);
                }
            }
        }

        public string DynamicRootName
        {
            // Read back trimmed, so "  Root " gives "Root" and an entry of only spaces reads as
            // empty, which Apply rejects.
            get { return DynamicRootNameTextBox.Text.Trim(); }
            set { DynamicRootNameTextBox.Text = value; }
        }

        public string StaticRootName
        {
            // The setter stores the text as given; only the getter trims.
            get { return StaticRootNameTextBox.Text.Trim(); }
            set { StaticRootNameTextBox.Text = value; }
        }

        /// <summary>
        /// Время хранения записей на базе в часах.
        /// </summary>
        public int StaticStorageTime
        {
            get
            {
                // Any text that does not parse as an int (empty, letters, overflow) gives 2 hours;
                // zero and negative numbers pass through unchanged.
                int storage = 2;

                try
                {
                    storage = Convert.ToInt32(TimeStorageTextBox.Text.Trim());
                }
                catch
                {
                }

                return storage;
            }
            // The value is written as its decimal text, so 0 shows "0" and reads back as 0, not
            // the 2-hour default.
            set { TimeStorageTextBox.Text = value.ToString(); }
        }

        public bool UseStaticRoot
        {
            // Setting a different value before the form loads raises CheckedChanged and toggles
            // the text boxes; OnFormLoad then overwrites their Enabled state, so the order of
            // setup calls does not matter.
            get { return UseStaticNodeCheckBox.Checked; }
            set { UseStaticNodeCheckBox.Checked = value; }
        }

        public bool EnableProvider
        {
            // Apply never reads this flag; only the caller uses it.
            get { return ActivateProviderCheckBox.Checked; }
            set { ActivateProviderCheckBox.Checked = value; }
        }

        /// <summary>
        /// Load fires once, before the form is first shown, so names set after that are not
        /// recorded as the old names.
        /// </summary>
        private void OnFormLoad(object sender, EventArgs e)
        {
            // Snapshot of the names as set before showing; Apply compares against these to find
            // renamed namespaces.
            oldDynamicNamespace = DynamicRootName;
            oldStaticNamespace = StaticRootName;

            // Set absolutely here because the checkbox handler only flips the current state.
            StaticRootNameTextBox.Enabled = UseStaticRoot;
            TimeStorageTextBox.Enabled = UseStaticRoot;
        }

        private void ApplyBtn_Click(object sender, EventArgs e)
        {
            var wmi = new WmiManager(new WmiHelperSync());

            // Names are checked before any WMI call, so nothing is created when one is missing.
            if (String.IsNullOrEmpty(DynamicRootName))
            {
                MessageBox.Show(Resources.CantSetDynamicRootName,
                    Resources.Error,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                return;
            }

            if (UseStaticRoot && String.IsNullOrEmpty(StaticRootName))
            {
                MessageBox.Show(Resources.CantSetStaticRootName,
                    Resources.Error,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                return;
            }

            // The name is appended after a backslash: start namespace A and name B give A\B.
            var dynamicNamespace = String.Format("{0}\\{1}", WmiManager.StartNamespace, DynamicRootName);

            //Создадим неймспейс, если его нет
            if (!wmi.CreateNamespace(dynamicNamespace))
            {
                // Stops before creating the object or deleting anything; the error icon marks the
                // failing field.
                MessageBox.Show(Resources.CantCreateNamespace,
                    Resources.Error,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                ShowError(RootNodeNameLabel, Resources.WmiCreateRootNodeError);

                return;
            }

            // The static name is validated and created only when the checkbox is on.
            if (UseStaticRoot)
            {
                // Built the same way as the dynamic name. If this creation fails, the dynamic
                // namespace created just before stays.
                var staticNamespace = String.Format("{0}\\{1}", WmiManager.StartNamespace, StaticRootName);

                //Создадим неймспейс, если его нет
                if (!wmi.CreateNamespace(staticNamespace))
                {
                    MessageBox.Show(Resources.CantCreateNamespace,
                        Resources.Error,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                    ShowError(StaticNodeNameLabel, Resources.WmiCreateStaticNodeError);

                    return;
                }
            }

            //Создадим объект, если его нет
            if (!wmi.CreateObject(dynamicNamespace, WmiManager.StaticObjectName))
            {
                // Unlike the namespace failures, this one and the variable failure below set no
                // error icon on a field.
                MessageBox.Show(Resources.CantCreateObject,
                    Resources.Error,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                return;
            }

            //Создадим переменную, если её нет
            if (!wmi.AddVariable(dynamicNamespace, WmiManager.StaticObjectName, "LocalAppPath", CimType.String))
            {
                MessageBox.Show(Resources.CantCreateVariable,
                    Resources.Error,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                return;
            }

            //Запишем значение в переменную
            Assembly assembly = Assembly.GetExecutingAssembly();

            // Folder of the running assembly: C:\App\x.dll gives C:\App. Without a backslash Apply
            // returns with no message and no OK.
            int pos = assembly.Location.LastIndexOf('\\');

            if (pos == -1)
            {
                return;
            }

            // The trailing backslash is dropped: C:\x.dll gives "C:".
            string localAppPath = assembly.Location.Substring(0, pos);

            // The value goes into the LocalAppPath variable declared just above as CimType.String,
            // on the same object in the dynamic namespace.
            if (!wmi.SetVariableValue(dynamicNamespace, WmiManager.StaticObjectName, "LocalAppPath", localAppPath))
            {
                MessageBox.Show(Resources.CantUpdateVariable,
                    Resources.Error,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                return;
            }

            //Если старое имя неймспейса было не пустым и не совпадают старое и новое имена, то удалим старый неймспейс
            if (!String.IsNullOrEmpty(oldDynamicNamespace) && !String.Equals(oldDynamicNamespace, DynamicRootName, StringComparison.OrdinalIgnoreCase))
            {
                // Old namespaces are removed only after the new ones and the path value succeed.
                // The comparison ignores case on trimmed names, and the delete result is
                // ignored.
                wmi.DeleteNamespace(WmiManager.StartNamespace, oldDynamicNamespace);
            }

            // Runs whether or not the static namespace is in use; unchecking alone keeps the old
            // one while its name is unchanged, ignoring case.
            if (!String.IsNullOrEmpty(oldStaticNamespace) && !String.Equals(oldStaticNamespace, StaticRootName, StringComparison.OrdinalIgnoreCase))
            {
                // This runs whatever the result of the dynamic deletion above, since neither
                // deletion result is checked.
                wmi.DeleteNamespace(WmiManager.StartNamespace, oldStaticNamespace);
            }

            // Setting DialogResult closes the modal dialog. Cancel closes it through its own
            // DialogResult without running any of these steps.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Отобразит ошибку создания неймспейса или класса.
        /// </summary>
        /// <param name="ctrl">Контрол рядом с которым будет отображена ошибка.</param>
        /// <param name="text">Текст ошибки.</param>
        private void ShowError(Control ctrl, string text)
        {
            // The icon is first placed left of the control, and the padding below moves it further
            // left by the control's width plus 10 px.
            WmiErrorProvider.SetIconAlignment(ctrl, ErrorIconAlignment.MiddleLeft);
            // Negative padding moves the icon from the left side back across the control by its
            // width plus 10 px: a 100 px label gets -110.
            WmiErrorProvider.SetIconPadding(ctrl, ((ctrl.Width + 10) * (-1)));
            // A non-empty error text makes the provider show the icon, with the text as its
            // tooltip.
            WmiErrorProvider.SetError(ctrl, text);
        }

        private void OnUseStaticNodeChanged(object sender, EventArgs e)
        {
            // Stays in step with the checkbox only because OnFormLoad first set both boxes from
            // UseStaticRoot.
            StaticRootNameTextBox.Enabled = !StaticRootNameTextBox.Enabled;
            TimeStorageTextBox.Enabled = !TimeStorageTextBox.Enabled;
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the ErrorProvider, which was created with it, so this also disposes
            // the provider.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region InitializeComponent

        /// <summary>
        /// Sizes, positions and texts come from the form's resource file through ApplyResources.
        /// Three handlers are wired here: Click on Apply, CheckedChanged on the checkbox and the
        /// form's Load.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof (WmiProviderSettings));
            ApplyBtn = new Button();
            CancelBtn = new Button();
            ActivateProviderCheckBox = new CheckBox();
            DynamicRootNameTextBox = new TextBox();
            StaticRootNameTextBox = new TextBox();
            groupBox1 = new GroupBox();
            RootNodeNameLabel = new Label();
            groupBox2 = new GroupBox();
            UseStaticNodeCheckBox = new CheckBox();
            TimeStorageTextBox = new TextBox();
            label3 = new Label();
            StaticNodeNameLabel = new Label();
            label4 = new Label();
            label5 = new Label();
            label6 = new Label();
            WmiErrorProvider = new ErrorProvider(components);
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            ((ISupportInitialize) (WmiErrorProvider)).BeginInit();
            SuspendLayout();
            // 
            // ApplyBtn
            // 
            resources.ApplyResources(ApplyBtn, "ApplyBtn");
            WmiErrorProvider.SetError(ApplyBtn, Resources.String1);
            WmiErrorProvider.SetIconAlignment(ApplyBtn, ((ErrorIconAlignment) (resources.GetObject("ApplyBtn.IconAlignment"))));
            WmiErrorProvider.SetIconPadding(ApplyBtn, ((int) (resources.GetObject("ApplyBtn.IconPadding"))));
            ApplyBtn.ImageKey = Resources.String1;
            ApplyBtn.Name = "ApplyBtn";
            ApplyBtn.UseVisualStyleBackColor = true;
            ApplyBtn.Click += ApplyBtn_Click;
            // 
            // CancelBtn
            // 
            resources.ApplyResources(CancelBtn, "CancelBtn");
            CancelBtn.DialogResult = DialogResult.Cancel;
            WmiErrorProvider.SetError(CancelBtn, Resources.String1);
            WmiErrorProvider.SetIconAlignment(CancelBtn, ((ErrorIconAlignment) (resources.GetObject("CancelBtn.IconAlignment"))));
            WmiErrorProvider.SetIconPadding(CancelBtn, ((int) (resources.GetObject("CancelBtn.IconPadding"))));
            CancelBtn.ImageKey = Resources.String1;
            CancelBtn.Name = "CancelBtn";
            CancelBtn.UseVisualStyleBackColor = true;
            // 
            // ActivateProviderCheckBox
            // 
            resources.ApplyResources(ActivateProviderCheckBox, "ActivateProviderCheckBox");
            WmiErrorProvider.SetError(ActivateProviderCheckBox, Resources.String1);
            WmiErrorProvider.SetIconAlignment(ActivateProviderCheckBox, ((ErrorIconAlignment) (resources.GetObject("ActivateProviderCheckBox.IconAlignment"))));
            WmiErrorProvider.SetIconPadding(ActivateProviderCheckBox, ((int) (resources.GetObject("ActivateProviderCheckBox.IconPadding"))));
            ActivateProviderCheckBox.ImageKey = Resources.String1;
            ActivateProviderCheckBox.Name = "ActivateProviderCheckBox";
            ActivateProviderCheckBox.UseVisualStyleBackColor = true;
            // 
            // DynamicRootNameTextBox
            // 
            resources.ApplyResources(DynamicRootNameTextBox, "DynamicRootNameTextBox");
            WmiErrorProvider.SetError(DynamicRootNameTextBox, Resources.String1);
            WmiErrorProvider.SetIconAlignment(DynamicRootNameTextBox, ((ErrorIconAlignment) (resources.GetObject("DynamicRootNameTextBox.IconAlignment"))));
            WmiErrorProvider.SetIconPadding(DynamicRootNameTextBox, ((int) (resources.GetObject("DynamicRootNameTextBox.IconPadding"))));
            DynamicRootNameTextBox.Name = "DynamicRootNameTextBox";
            // 
            // StaticRootNameTextBox
            // 
            resources.ApplyResources(StaticRootNameTextBox, "StaticRootNameTextBox");
            WmiErrorProvider.SetError(StaticRootNameTextBox, Resources.String1);
            WmiErrorProvider.SetIconAlignment(StaticRootNameTextBox, ((ErrorIconAlignment) (resources.GetObject("StaticRootNameTextBox.IconAlignment"))));
            WmiErrorProvider.SetIconPadding(StaticRootNameTextBox, ((int) (resources.GetObject("StaticRootNameTextBox.IconPadding"))));
            StaticRootNameTextBox.Name = "StaticRootNameTextBox";
            // 
            // groupBox1
            // 
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Controls.Add(RootNodeNameLabel);
            groupBox1.Controls.Add(DynamicRootNameTextBox);
            WmiErrorProvider.SetError(groupBox1, Resources.String1);
            WmiErrorProvider.SetIconAlignment(groupBox1, ((ErrorIconAlignment) (resources.GetObject("groupBox1.IconAlignment"))));
            WmiErrorProvider.SetIconPadding(groupBox1, ((int) (resources.GetObject("groupBox1.IconPadding"))));
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // RootNodeNameLabel
            // 
            resources.ApplyResources(RootNodeNameLabel, "RootNodeNameLabel");
            WmiErrorProvider.SetError(RootNodeNameLabel, Resources.String1);
            WmiErrorProvider.SetIconAlignment(RootNodeNameLabel, ((ErrorIconAlignment) (resources.GetObject("RootNodeNameLabel.IconAlignment"))));
            WmiErrorProvider.SetIconPadding(RootNodeNameLabel, ((int) (resources.GetObject("RootNodeNameLabel.IconPadding"))));
            RootNodeNameLabel.ImageKey = Resources.String1;
            RootNodeNameLabel.Name = "RootNodeNameLabel";
            // 
            // groupBox2
            // 
            resources.ApplyResources(groupBox2, "groupBox2");
            groupBox2.Controls.Add(UseStaticNodeCheckBox);
            groupBox2.Controls.Add(TimeStorageTextBox);
            groupBox2.Controls.Add(label3);
            groupBox2.Controls.Add(StaticNodeNameLabel);
            groupBox2.Controls.Add(StaticRootNameTextBox);
            WmiErrorProvider.SetError(groupBox2, Resources.String1);
            WmiErrorProvider.SetIconAlignment(groupBox2, ((ErrorIconAlignment) (resources.GetObject("groupBox2.IconAlignment"))));
            WmiErrorProvider.SetIconPadding(groupBox2, ((int) (resources.GetObject("groupBox2.IconPadding"))));
            groupBox2.Name = "groupBox2";
            groupBox2.TabStop = false;
            // 
            // UseStaticNodeCheckBox
            // 
            resources.ApplyResources(UseStaticNodeCheckBox, "UseStaticNodeCheckBox");
            WmiErrorProvider.SetError(UseStaticNodeCheckBox, Resources.String1);
            WmiErrorProvider.SetIconAlignment(UseStaticNodeCheckBox, ((ErrorIconAlignment) (resources.GetObject("UseStaticNodeCheckBox.IconAlignment"))));
            WmiErrorProvider.SetIconPadding(UseStaticNodeCheckBox, ((int) (resources.GetObject("UseStaticNodeCheckBox.IconPadding"))));
            UseStaticNodeCheckBox.ImageKey = Resources.String1;
            UseStaticNodeCheckBox.Name = "UseStaticNodeCheckBox";
            UseStaticNodeCheckBox.UseVisualStyleBackColor = true;
            UseStaticNodeCheckBox.CheckedChanged += OnUseStaticNodeChanged;
            // 
            // TimeStorageTextBox
            // 
            resources.ApplyResources(TimeStorageTextBox, "TimeStorageTextBox");
            WmiErrorProvider.SetError(TimeStorageTextBox, Resources.String1);
            WmiErrorProvider.SetIconAlignment(TimeStorageTextBox, ((ErrorIconAlignment) (resources.GetObject("TimeStorageTextBox.IconAlignment"))));
            WmiErrorProvider.SetIconPadding(TimeStorageTextBox, ((int) (resources.GetObject("TimeStorageTextBox.IconPadding"))));
            TimeStorageTextBox.Name = "TimeStorageTextBox";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            WmiErrorProvider.SetError(label3, Resources.String1);
            WmiErrorProvider.SetIconAlignment(label3, ((ErrorIconAlignment) (resources.GetObject("label3.IconAlignment"))));
            WmiErrorProvider.SetIconPadding(label3, ((int) (resources.GetObject("label3.IconPadding"))));
            label3.ImageKey = Resources.String1;
            label3.Name = "label3";
            // 
            // StaticNodeNameLabel
            // 
            resources.ApplyResources(StaticNodeNameLabel, "StaticNodeNameLabel");
            WmiErrorProvider.SetError(StaticNodeNameLabel, Resources.String1);
            WmiErrorProvider.SetIconAlignment(StaticNodeNameLabel, ((ErrorIconAlignment) (resources.GetObject("StaticNodeNameLabel.IconAlignment"))));
            WmiErrorProvider.SetIconPadding(StaticNodeNameLabel, ((int) (resources.GetObject("StaticNodeNameLabel.IconPadding"))));
            StaticNodeNameLabel.ImageKey = Resources.String1;
            StaticNodeNameLabel.Name = "StaticNodeNameLabel";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            WmiErrorProvider.SetError(label4, Resources.String1);
            WmiErrorProvider.SetIconAlignment(label4, ((ErrorIconAlignment) (resources.GetObject("label4.IconAlignment"))));
            WmiErrorProvider.SetIconPadding(label4, ((int) (resources.GetObject("label4.IconPadding"))));
            label4.ImageKey = Resources.String1;
            label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            WmiErrorProvider.SetError(label5, Resources.String1);
            WmiErrorProvider.SetIconAlignment(label5, ((ErrorIconAlignment) (resources.GetObject("label5.IconAlignment"))));
            WmiErrorProvider.SetIconPadding(label5, ((int) (resources.GetObject("label5.IconPadding"))));
            label5.ImageKey = Resources.String1;
            label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(label6, "label6");
            WmiErrorProvider.SetError(label6, Resources.String1);
            WmiErrorProvider.SetIconAlignment(label6, ((ErrorIconAlignment) (resources.GetObject("label6.IconAlignment"))));
            WmiErrorProvider.SetIconPadding(label6, ((int) (resources.GetObject("label6.IconPadding"))));
            label6.ImageKey = Resources.String1;
            label6.Name = "label6";
            // 
            // WmiErrorProvider
            // 
            WmiErrorProvider.ContainerControl = this;
            resources.ApplyResources(WmiErrorProvider, "WmiErrorProvider");
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(label6);
            Controls.Add(label5);
            Controls.Add(label4);
            Controls.Add(groupBox2);
            Controls.Add(groupBox1);
            Controls.Add(ActivateProviderCheckBox);
            Controls.Add(CancelBtn);
            Controls.Add(ApplyBtn);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "WmiProviderSettings";
            ShowIcon = false;
            ShowInTaskbar = false;
            Load += OnFormLoad;
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ((ISupportInitialize) (WmiErrorProvider)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        #region Fields

        /// <summary>
        /// Container passed to the ErrorProvider so that Dispose releases it.
        /// </summary>
        private IContainer components;
        private Button ApplyBtn;
        private Button CancelBtn;
        private CheckBox ActivateProviderCheckBox;
        private TextBox DynamicRootNameTextBox;
        private TextBox StaticRootNameTextBox;
        private GroupBox groupBox1;
        private Label RootNodeNameLabel;
        private GroupBox groupBox2;
        private TextBox TimeStorageTextBox;
        private Label label3;
        private Label StaticNodeNameLabel;
        private CheckBox UseStaticNodeCheckBox;
        private Label label4;
        private Label label5;
        private Label label6;
        /// <summary>
        /// Its ContainerControl is this form, and ShowError places its icons next to the name
        /// labels.
        /// </summary>
        private ErrorProvider WmiErrorProvider;

        #endregion

        /// <summary>
        /// Empty means no earlier name, so Apply deletes nothing for that field.
        /// </summary>
        private string oldDynamicNamespace = String.Empty;
        /// <summary>
        /// Filled from StaticRootName in OnFormLoad even when the static namespace is not in use,
        /// so a rename can delete it later.
        /// </summary>
        private string oldStaticNamespace = String.Empty;
    }
}
