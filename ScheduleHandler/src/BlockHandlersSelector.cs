/*
 * Modal picker that shows every action offered by the IActionExtender members of an extender set
 * in a drop-down list and returns the chosen IAction after the dialog closes. ActionWrapper
 * supplies the Id and Title properties that the combo box binds to.
 */
namespace ScheduleHandler
{
    using Solrovan.Actions;
    using Solrovan.Plugins;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    public class BlockHandlersSelector : Form
    {
        private IContainer components;
        private Button ApplyBtn;
        private Button CancelBtn;
        private Label label1;
        private ComboBox HandlersComboBox;

        /// <summary>
        /// Members of the set that are not IActionExtender are ignored, and each extender is asked
        /// for its actions with a null argument. Entries keep extender order, then each extender's
        /// action order.
        /// </summary>
        public BlockHandlersSelector(IExtenderSet extenders)
        {
            this.InitializeComponent();

            List<ActionWrapper> list = new List<ActionWrapper>();
            foreach (IActionExtender actionExtender in extenders.OfType<IActionExtender>())
            {
                foreach (IAction action in actionExtender.GetActionsFor(null))
                {
                    list.Add(new ActionWrapper(action));
                }
            }
            this.HandlersComboBox.DataSource = list;
            this.HandlersComboBox.ValueMember = "Id";
            this.HandlersComboBox.DisplayMember = "Title";
        }

        /// <summary>
        /// Returns null when no action is selected, for example when the extenders offered none.
        /// </summary>
        public IAction GetSelectedAction()
        {
            ActionWrapper item = (ActionWrapper)this.HandlersComboBox.SelectedItem;
            if (item != null)
            {
                return item.Action;
            }
            return null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Apply and Cancel close the dialog with OK and Cancel through their DialogResult
        /// settings.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BlockHandlersSelector));
            this.ApplyBtn = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.HandlersComboBox = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            resources.ApplyResources(this.ApplyBtn, "ApplyBtn");
            this.ApplyBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ApplyBtn.Name = "ApplyBtn";
            this.ApplyBtn.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            resources.ApplyResources(this.HandlersComboBox, "HandlersComboBox");
            this.HandlersComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.HandlersComboBox.FormattingEnabled = true;
            this.HandlersComboBox.Name = "HandlersComboBox";
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.HandlersComboBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.ApplyBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BlockHandlersSelector";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Reads Id and Title from the action's Info at each access, so the binding always shows
        /// its current values.
        /// </summary>
        public class ActionWrapper
        {
            private IAction action;

            public ActionWrapper(IAction action)
            {
                this.action = action;
            }

            public string Id
            {
                get
                {
                    return this.action.Info.UID;
                }
            }

            public string Title
            {
                get
                {
                    return this.action.Info.Title;
                }
            }

            public IAction Action
            {
                get
                {
                    return this.action;
                }
            }
        }
    }
}
