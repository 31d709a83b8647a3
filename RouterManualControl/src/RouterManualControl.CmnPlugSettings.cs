/*
 * Adds a main-menu action to the host's plugin system that opens the router settings dialog. It
 * also holds two Windows Forms dialogs: one edits schedule-control settings and one shows text
 * read-only. CmnPlugSettings keeps the site it is given and, when asked, hands out a fresh
 * CmnPlugSettingsAction only for one fixed site id. Running that action opens RouterSettings over
 * the settings of the static RouterMatrixManager.SettingsManager. It calls Update on that manager
 * only after a confirmed change of the matrix address.
 */
using System;
using System.Collections.Generic;

using RouterManualControl.Properties;
using System.Windows.Forms;
using D3API;

namespace RouterManualControl
{
    namespace CmnSettings
    {
        /// <summary>
        /// Registered as a main-menu and hot-key extender. It is declared as depending on
        /// RouterMatrixManager, whose static SettingsManager the menu action uses.
        /// </summary>
        [Solrovan.Plugins.Extender("MainHotKeys")]
        [Solrovan.Plugins.Extender("MainMenu")]
        [Solrovan.Plugins.DependsFrom(typeof(RouterManualControl.RouterMatrixManager))]
        public class CmnPlugSettings : Solrovan.Plugins.IBasePlugin, Solrovan.Actions.IActionExtender
        {
            /// <summary>
            /// Null until SetSite and again after Shutdown; GetActionsFor reads UniqueId from it
            /// with no null check, so a call in either window throws NullReferenceException.
            /// </summary>
            Solrovan.Plugins.IPluginSite PluginSite;
            
            /// <summary>
            /// GetActionsFor reads the site, so SetSite must run before it and Shutdown must not
            /// have run yet.
            /// </summary>
            public void SetSite(Solrovan.Plugins.IPluginSite site)
            {
                this.PluginSite = site;
            }

            public void Shutdown()
            {
                this.PluginSite = null;
            }

            public IEnumerable<Solrovan.Actions.IAction> GetActionsFor(object any_object)
            {
                // A new list and a new action are built on every call, so callers never share a
                // list; any_object is not consulted, and only the site id decides the result.
                List<Solrovan.Actions.IAction> actions = new List<Solrovan.Actions.IAction>();

                // Only the site with this exact id gets the settings action. Every other site gets
                // an empty list, never null.
                if (this.PluginSite.UniqueId == "MainMenu.Service-RouterManualControl.CmnSettings.CmnPlugSettings")
                {
                    // The UID is the action's type name and the description is empty.
                    actions.Add(new CmnPlugSettingsAction(typeof(CmnPlugSettingsAction).Name, Resources.CommutationMatrix, ""));
                }
                return actions;
            }
        }

        /// <summary>
        /// The UID is fixed at construction, and the action serves as its own description through
        /// Info.
        /// </summary>
        public class CmnPlugSettingsAction : Solrovan.Actions.IAction, Solrovan.Actions.IActionDescription
        {
            /// <summary>
            /// These public fields back the properties; Title, Description and the UID getter
            /// return them exactly as the constructor stored them.
            /// </summary>
            public string id = "";
            public string title = "";
            public string description = "";

            /// <summary>
            /// Arguments are stored as given, with no checks, so a null passed here comes back from
            /// the matching property.
            /// </summary>
            public CmnPlugSettingsAction(string uid, string title_text, string desc)
            {
                this.id = uid;
                this.title = title_text;
                this.description = desc;
            }

            public virtual string UID
            {
                get
                {
                    return this.id;
                }

                // The UID cannot change after construction, so any assignment throws.
                set
                {
                    throw new Solrovan.FentetorAssException("Do not set UID for CmnPlugSettingsAction");
                }
            }

            /// <summary>
            /// Title has only a getter; GetActionsFor fills it from Resources.CommutationMatrix.
            /// </summary>
            public virtual string Title
            {
                get
                {
                    return this.title;
                }
            }

            public virtual string Description
            {
                get
                {
                    return this.description;
                }
            }

            /// <summary>
            /// Ignores target and arguments, so the action can always be run.
            /// </summary>
            public bool CanDo(object target, object arguments)
            {
                return true;
            }

            /// <summary>
            /// Opens the router settings dialog over the shared settings object. It reconnects only
            /// when the dialog is not cancelled and the matrix address changed.
            /// </summary>
            public void Do(object target, object arguments)
            {
                // The dialog is built over RouterMatrixManager.SettingsManager.Settings; target
                // and arguments play no part.
                RouterManualControl.RouterSettings routerSetctrl = new RouterManualControl.RouterSettings(RouterMatrixManager.SettingsManager.Settings);
                // Only Cancel returns here; any other result, such as OK or Abort, goes on to the
                // address check.
                if (routerSetctrl.ShowDialog() == DialogResult.Cancel)
                {
                    return;
                }
                if (!routerSetctrl.WasMatrixAddressChanged)
                {
                    return;
                }
                // Any other outcome returns without calling Update.
                RouterMatrixManager.SettingsManager.Update();
            }

            /// <summary>
            /// Returning this makes the action its own IActionDescription, so Info shows the same
            /// Title and Description as the action.
            /// </summary>
            public Solrovan.Actions.IActionDescription Info
            {
                get
                {
                    return this;
                }
            }
        }

        /// <summary>
        /// Edits the given ScheduleCtrlSettings in place. Values are written only when Apply passes
        /// its checks.
        /// </summary>
        public class ScheduleControlSettings : Form
        {
            /// <summary>
            /// Set once in the constructor; it is read there to fill the controls and written only
            /// by ApplyBtn_Click.
            /// </summary>
            private ScheduleCtrlSettings Settings;
            private System.ComponentModel.IContainer components = null;
            private Button ApplyBtn;
            private Button CancelBtn;
            private GroupBox groupBox1;
            private Label label2;
            private TextBox FixedPosTextEdit;
            private Label label1;
            private Label label5;
            private TextBox AutoActivationTextEdit;
            private Label label4;
            private Label label3;
            private CheckBox EnableAutoWatchCheckBox;

            /// <summary>
            /// InitializeComponent must come first, because every control field is null until it
            /// runs.
            /// </summary>
            public ScheduleControlSettings(ScheduleCtrlSettings settings)
            {
                InitializeComponent();
                Settings = settings;
                EnableAutoWatchCheckBox.Checked = Settings.EnableAutoWatchMode;
                // Both text boxes are usable only while auto watch is checked.
                // OnAutoWatchCheckedStateChanged keeps them in step afterwards.
                FixedPosTextEdit.Enabled = EnableAutoWatchCheckBox.Checked;
                AutoActivationTextEdit.Enabled = EnableAutoWatchCheckBox.Checked;
                // Assigning Text fires OnFixPostextChanged, which removes non-digits. A stored -5
                // is therefore shown as 5 and saved as 5 on Apply.
                FixedPosTextEdit.Text = Settings.NextActionPositionOffset.ToString();
                AutoActivationTextEdit.Text = Settings.AutoWatchAfterIdle.ToString();
            }

            private void ApplyBtn_Click(object sender, EventArgs e)
            {
                // Text is trimmed before the empty check, so blanks count as empty.
                string sFixedPosTextEdit = FixedPosTextEdit.Text.Trim();
                if (string.IsNullOrEmpty(sFixedPosTextEdit))
                {
                    MessageBox.Show(Resources.RequestToSpecifyPosition, Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                // The position field is checked before the idle-time field, so one click shows at
                // most one warning.
                string sAutoActivationTextEdit = AutoActivationTextEdit.Text.Trim();
                if (String.IsNullOrEmpty(sAutoActivationTextEdit))
                {
                    MessageBox.Show(Resources.RequestToAutomaticTrackingTime, Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                int iFixedPos;
                // The TextChanged handlers leave only digits, so parsing fails mainly on overflow.
                // For example, 99999999999 is larger than int.MaxValue, 2147483647. It also fails
                // on non-ASCII digits that char.IsDigit lets through, because int.TryParse takes
                // only 0-9.
                if (!int.TryParse(sFixedPosTextEdit, out iFixedPos))
                {
                    MessageBox.Show(Resources.RequestToSpecifyPosition, Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                int iAutoActivation;
                if (!int.TryParse(sAutoActivationTextEdit, out iAutoActivation))
                {
                    MessageBox.Show(Resources.RequestToAutomaticTrackingTime, Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                // Nothing is written until both fields hold a number that fits an int. After a
                // warning, Settings is unchanged and the dialog stays open.
                Settings.EnableAutoWatchMode = EnableAutoWatchCheckBox.Checked;
                // Both fields are checked and saved even when auto watch is unchecked and the text
                // boxes are disabled.
                Settings.NextActionPositionOffset = iFixedPos;
                Settings.AutoWatchAfterIdle = iAutoActivation;
                // Setting DialogResult closes a modally shown form with OK.
                DialogResult = DialogResult.OK;

            }

            private void OnFixPostextChanged(object sender, EventArgs e)
            {
                // Assigning changed Text raises TextChanged again, so each pass drops one more
                // non-digit. For example, "1a2b" becomes "12b", then "12".
                FixedPosTextEdit.Text = CheckString(FixedPosTextEdit.Text);
            }

            /// <summary>
            /// Strips non-digits from the idle-time field in the same way as OnFixPostextChanged.
            /// </summary>
            private void OnAutoWatchTextChanged(object sender, EventArgs e)
            { 
                AutoActivationTextEdit.Text = CheckString(AutoActivationTextEdit.Text);
            }

            /// <summary>
            /// Removes only the first non-digit character; the repeated TextChanged calls strip the
            /// rest. char.IsDigit accepts any Unicode decimal digit, not just 0-9.
            /// </summary>
            private string CheckString(string strToCheck)
            {
                int iLength = strToCheck.Length;
                // An empty string is returned unchanged.
                if (iLength == 0)
                    return strToCheck;
                // Holds the index of the first non-digit, or -1 if every character is a digit. For
                // "12b" it becomes 2, and Remove(2, 1) gives "12".
                int iNum2 = -1;
                char[] arChars = strToCheck.ToCharArray();
                // The loop stops at the first non-digit, so one call never removes more than one
                // character.
                for (int i = 0; i < arChars.Length; i++)
                {
                    if (!char.IsDigit(arChars[i]))
                    {
                        iNum2 = i;
                        break;
                    }
                }
                if (iNum2 == -1)
                {
                    return strToCheck;
                }
                else
                {
                    return strToCheck.Remove(iNum2, 1);
                }
            }

            /// <summary>
            /// Wired to CheckStateChanged, so unchecking auto watch disables both text boxes at
            /// once.
            /// </summary>
            private void OnAutoWatchCheckedStateChanged(object sender, EventArgs e)
            {
                FixedPosTextEdit.Enabled = EnableAutoWatchCheckBox.Checked;
                AutoActivationTextEdit.Enabled = EnableAutoWatchCheckBox.Checked;
            }

            /// <summary>
            /// Disposes components only on an explicit Dispose, not from the finalizer path, then
            /// lets Form release its controls.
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
            /// Text, sizes and positions come from the form's resources through ApplyResources, and
            /// the event handlers are wired here. CancelBtn closes the dialog through its
            /// DialogResult. ApplyBtn has none, so the dialog closes only when ApplyBtn_Click sets
            /// DialogResult after its checks pass.
            /// </summary>
            private void InitializeComponent()
            {
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScheduleControlSettings));
                this.ApplyBtn = new Button();
                this.CancelBtn = new Button();
                this.groupBox1 = new GroupBox();
                this.EnableAutoWatchCheckBox = new CheckBox();
                this.label5 = new Label();
                this.AutoActivationTextEdit = new TextBox();
                this.label4 = new Label();
                this.label3 = new Label();
                this.label2 = new Label();
                this.FixedPosTextEdit = new TextBox();
                this.label1 = new Label();
                this.groupBox1.SuspendLayout();
                this.SuspendLayout();
                // 
                // ApplyBtn
                // 
                resources.ApplyResources(this.ApplyBtn, "ApplyBtn");
                this.ApplyBtn.Name = "ApplyBtn";
                this.ApplyBtn.UseVisualStyleBackColor = true;
                this.ApplyBtn.Click += new EventHandler(this.ApplyBtn_Click);
                // 
                // CancelBtn
                // 
                this.CancelBtn.DialogResult = DialogResult.Cancel;
                resources.ApplyResources(this.CancelBtn, "CancelBtn");
                this.CancelBtn.Name = "CancelBtn";
                this.CancelBtn.UseVisualStyleBackColor = true;
                // 
                // groupBox1
                // 
                this.groupBox1.Controls.Add(this.EnableAutoWatchCheckBox);
                this.groupBox1.Controls.Add(this.label5);
                this.groupBox1.Controls.Add(this.AutoActivationTextEdit);
                this.groupBox1.Controls.Add(this.label4);
                this.groupBox1.Controls.Add(this.label3);
                this.groupBox1.Controls.Add(this.label2);
                this.groupBox1.Controls.Add(this.FixedPosTextEdit);
                this.groupBox1.Controls.Add(this.label1);
                resources.ApplyResources(this.groupBox1, "groupBox1");
                this.groupBox1.Name = "groupBox1";
                this.groupBox1.TabStop = false;
                // 
                // EnableAutoWatchCheckBox
                // 
                resources.ApplyResources(this.EnableAutoWatchCheckBox, "EnableAutoWatchCheckBox");
                this.EnableAutoWatchCheckBox.Name = "EnableAutoWatchCheckBox";
                this.EnableAutoWatchCheckBox.UseVisualStyleBackColor = true;
                this.EnableAutoWatchCheckBox.CheckStateChanged += new EventHandler(this.OnAutoWatchCheckedStateChanged);
                // 
                // label5
                // 
                resources.ApplyResources(this.label5, "label5");
                this.label5.Name = "label5";
                // 
                // AutoActivationTextEdit
                // 
                resources.ApplyResources(this.AutoActivationTextEdit, "AutoActivationTextEdit");
                this.AutoActivationTextEdit.Name = "AutoActivationTextEdit";
                this.AutoActivationTextEdit.TextChanged += new EventHandler(this.OnAutoWatchTextChanged);
                // 
                // label4
                // 
                resources.ApplyResources(this.label4, "label4");
                this.label4.Name = "label4";
                // 
                // label3
                // 
                resources.ApplyResources(this.label3, "label3");
                this.label3.Name = "label3";
                // 
                // label2
                // 
                resources.ApplyResources(this.label2, "label2");
                this.label2.Name = "label2";
                // 
                // FixedPosTextEdit
                // 
                resources.ApplyResources(this.FixedPosTextEdit, "FixedPosTextEdit");
                this.FixedPosTextEdit.Name = "FixedPosTextEdit";
                this.FixedPosTextEdit.TextChanged += new EventHandler(this.OnFixPostextChanged);
                // 
                // label1
                // 
                resources.ApplyResources(this.label1, "label1");
                this.label1.Name = "label1";
                // 
                // ScheduleControlSettings
                // 
                resources.ApplyResources(this, "$this");
                this.AutoScaleMode = AutoScaleMode.Font;
                this.Controls.Add(this.groupBox1);
                this.Controls.Add(this.CancelBtn);
                this.Controls.Add(this.ApplyBtn);
                this.FormBorderStyle = FormBorderStyle.FixedDialog;
                this.MaximizeBox = false;
                this.MinimizeBox = false;
                this.Name = "ScheduleControlSettings";
                this.ShowIcon = false;
                this.ShowInTaskbar = false;
                this.groupBox1.ResumeLayout(false);
                this.groupBox1.PerformLayout();
                this.ResumeLayout(false);
            }
        }

        /// <summary>
        /// Read-only multi-line viewer whose single button closes it with OK.
        /// </summary>
        public class StaticFieldView : Form
        {
            /// <summary>
            /// InitializeComponent never assigns components, so it stays null and Dispose skips it.
            /// </summary>
            private System.ComponentModel.IContainer components = null;
            private Button button1;
            private TextBox StaticFieldTextBox;

            /// <summary>
            /// The text is shown exactly as given; the form has no other input.
            /// </summary>
            public StaticFieldView(string text)
            {
                InitializeComponent();
                // The text box exists only after InitializeComponent, so the text is set after it.
                StaticFieldTextBox.Text = text;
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
            /// button1 has DialogResult.OK, so clicking it closes a modally shown form. With
            /// ReadOnly set, AcceptsReturn and AcceptsTab do not let the user change the text.
            /// </summary>
            private void InitializeComponent()
            {
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StaticFieldView));
                this.button1 = new Button();
                this.StaticFieldTextBox = new TextBox();
                this.SuspendLayout();
                // 
                // button1
                // 
                resources.ApplyResources(this.button1, "button1");
                this.button1.DialogResult = DialogResult.OK;
                this.button1.Name = "button1";
                this.button1.UseVisualStyleBackColor = true;
                // 
                // StaticFieldTextBox
                // 
                this.StaticFieldTextBox.AcceptsReturn = true;
                this.StaticFieldTextBox.AcceptsTab = true;
                resources.ApplyResources(this.StaticFieldTextBox, "StaticFieldTextBox");
                this.StaticFieldTextBox.Name = "StaticFieldTextBox";
                this.StaticFieldTextBox.ReadOnly = true;
                // 
                // StaticFieldView
                // 
                resources.ApplyResources(this, "$this");
                this.AutoScaleMode = AutoScaleMode.Font;
                this.Controls.Add(this.StaticFieldTextBox);
                this.Controls.Add(this.button1);
                this.MaximizeBox = false;
                this.MinimizeBox = false;
                this.Name = "StaticFieldView";
                this.ShowIcon = false;
                this.ShowInTaskbar = false;
                this.ResumeLayout(false);
                this.PerformLayout();
            }
        }
    }
}
