/*
 * Edits a sponsoring phonogram made of up to four inner phonogram items in a fixed-size dialog.
 * The constructor copies the phonogram's text and its first four inner items into four input
 * controls, in slot order. On OK, every control is validated and at least one slot must hold an
 * item. Only then is the phonogram changed in place: its type, its trimmed text and four inner
 * entries are written back, and empty slots are filled with a zero-duration text phonogram. Cancel
 * closes the dialog without touching the phonogram.
 */
namespace MediaPlanner.Forms
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using MediaPlanner.ObjectModel;
    using MediaPlanner.Properties;

    public class PhonogramForm2 : Form
    {
        private Phonogram phonogram;
        /// <summary>
        /// Slot order for the four input controls; index i here matches index i of the phonogram's
        /// InnerPhonograms, both when loading and when saving.
        /// </summary>
        private InnerPhonogramInputControl[] inputCtls;
        private MediaPlannerControl component;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components;
        private InnerPhonogramInputControl innerPhonogramInputControl1;
        private InnerPhonogramInputControl innerPhonogramInputControl2;
        private InnerPhonogramInputControl innerPhonogramInputControl3;
        private InnerPhonogramInputControl innerPhonogramInputControl4;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Button okButton;
        private Button cancelButton;
        private Label label5;
        private TextBox SponsoringName;

        public PhonogramForm2(MediaPlannerControl component, Phonogram phonogram)
        {
            if (component == null)
            {
                throw new ArgumentNullException("component");
            }
            if (phonogram == null)
            {
                throw new ArgumentNullException("phonogram");
            }
            this.InitializeComponent();
            this.component = component;
            this.phonogram = phonogram;
            this.SponsoringName.Text = phonogram.Text;
            inputCtls = new InnerPhonogramInputControl[] { this.innerPhonogramInputControl1, this.innerPhonogramInputControl2, this.innerPhonogramInputControl3, this.innerPhonogramInputControl4 };
            // Each control gets the planner component before any item is assigned to it.
            foreach (InnerPhonogramInputControl inputCtl in inputCtls)
            {
                inputCtl.Component = component;
            }
            // Only the first four inner entries are shown. With fewer entries the remaining
            // controls stay empty, and entries past the fourth are left as they are on save.
            for (int i = 0; i < Math.Min(phonogram.InnerPhonograms.Count, 4); i++)
            {
                this.inputCtls[i].Item = phonogram.InnerPhonograms[i].Value;
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            Boolean valid = true;
            // All four controls are validated without stopping at the first failure, so each can
            // report its own problem in one pass.
            for (int i = 0; i < 4; i++)
            {
               if (!inputCtls[i].ValidateData())
               {
                  valid = false;
               }
            }
            if (!valid)
            {
               return;
            }
            bool isEmpty = false;
            // The flag becomes true when any slot holds an item; with all four empty the user is
            // told and the dialog stays open.
            for (int i=0; i<4; i++)
            {
               if (inputCtls[i].Item != null)
               {
                  isEmpty = true;
               }
            }
            if (isEmpty == false)
            {
               MessageBox.Show(Resources.Str_PhonogramNotSelected);
               return;
            }

            phonogram.Type = MediaPlanner.ObjectModel.SpotShowTypeExt.GetCustomSpotShowType(component.SpotShowTypes, 1);

            phonogram.Text = this.SponsoringName.Text.Trim();
            int count = 0;
            // One empty text phonogram instance is shared by every empty slot written below.
            MediaPlanner.ObjectModel.TextPhonogram emptyPhono = new MediaPlanner.ObjectModel.TextPhonogram();
            emptyPhono.Duration = 0;
            emptyPhono.Text = string.Empty;
            // count advances with i, so slot i overwrites existing entry i if there is one and
            // otherwise appends a new reference with the next number. Example: with two existing
            // entries and slots 1 and 3 filled, entry 0 gets slot 1's item and entry 1 the empty
            // phonogram. Two entries are then appended, one with slot 3's item and one empty,
            // giving four.
            for (int i = 0; i < 4; i++)
            {
               if (count < phonogram.InnerPhonograms.Count)
               {
                  if (inputCtls[count].Item != null)
                  {
                     phonogram.InnerPhonograms[count].Value = inputCtls[i].Item;
                  }
                  else
                  {
                     phonogram.InnerPhonograms[count].Value = emptyPhono;
                  }
               }
               else
               {
                  if (inputCtls[count].Item != null)
                  {
                     ReferenceSet<MediaPlanner.ObjectModel.IPhonogramItem>.ReferenceItem refItem = new ReferenceSet<MediaPlanner.ObjectModel.IPhonogramItem>.ReferenceItem(
                        inputCtls[count].Item, null, null, phonogram.InnerPhonograms.GetNewNumber());
                     phonogram.InnerPhonograms.Add(refItem);
                  }
                  else
                  {
                     ReferenceSet<MediaPlanner.ObjectModel.IPhonogramItem>.ReferenceItem refItem = new ReferenceSet<MediaPlanner.ObjectModel.IPhonogramItem>.ReferenceItem(
                        emptyPhono, null, null, phonogram.InnerPhonograms.GetNewNumber());
                     phonogram.InnerPhonograms.Add(refItem);
                  }
               }
               count++;
            }
            // Setting DialogResult closes the modal dialog; the OK button has no DialogResult of
            // its own, so the early returns above keep it open.
            DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PhonogramForm2));
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.innerPhonogramInputControl4 = new InnerPhonogramInputControl();
            this.innerPhonogramInputControl3 = new InnerPhonogramInputControl();
            this.innerPhonogramInputControl2 = new InnerPhonogramInputControl();
            this.innerPhonogramInputControl1 = new InnerPhonogramInputControl();
            this.label5 = new Label();
            this.SponsoringName = new TextBox();
            this.SuspendLayout();
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.okButton_Click);
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.innerPhonogramInputControl4, "innerPhonogramInputControl4");
            this.innerPhonogramInputControl4.Name = "innerPhonogramInputControl4";
            resources.ApplyResources(this.innerPhonogramInputControl3, "innerPhonogramInputControl3");
            this.innerPhonogramInputControl3.Name = "innerPhonogramInputControl3";
            resources.ApplyResources(this.innerPhonogramInputControl2, "innerPhonogramInputControl2");
            this.innerPhonogramInputControl2.Name = "innerPhonogramInputControl2";
            resources.ApplyResources(this.innerPhonogramInputControl1, "innerPhonogramInputControl1");
            this.innerPhonogramInputControl1.Name = "innerPhonogramInputControl1";
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            resources.ApplyResources(this.SponsoringName, "SponsoringName");
            this.SponsoringName.Name = "SponsoringName";
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.SponsoringName);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.innerPhonogramInputControl4);
            this.Controls.Add(this.innerPhonogramInputControl3);
            this.Controls.Add(this.innerPhonogramInputControl2);
            this.Controls.Add(this.innerPhonogramInputControl1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PhonogramForm2";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
