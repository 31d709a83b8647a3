/*
 * Lets the user pick one phonogram to find, check any number of phonograms to replace it with, and
 * choose one-to-all or one-to-one replacement. The caller fills both lists through
 * FindWhatTrailers and ReplaceWithTrailers, shows the dialog, and after OK reads FindPhonogram,
 * ReplacePhonograms and ReplacementType. The replace button is enabled only once both lists are
 * non-empty. Clicking it with a choice missing marks that control with an error icon and leaves
 * the dialog open. The replacement type is restored from the planner's settings node on
 * construction and written back whenever the form closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using MediaPlanner.Properties;
using MediaPlanner.ObjectModel;

namespace MediaPlanner.Forms
{
   public class PhonogramReplacementForm : Form
   {
      private List<Phonogram> findTrailes = new List<Phonogram>();
      private List<Phonogram> replaceTrailes = new List<Phonogram>();
      MediaPlannerControl mediaPlannerComponent;
      private string SettingsPath = "PhonogramReplacementForm";
      private IContainer components;
      private Button cancelButton;
      private Button replacementButton;
      private Label label1;
      private Label label2;
      private ComboBox findWhatComboBox;
      private ErrorProvider eP;
      private CheckedListBox checkedListBox;
      private Label label3;
      private ComboBox changeTypeComboBox;

      /// <summary>
      /// component must not be null, because LoadProfile reads its SettingsNode. The two type
      /// entries are added before LoadProfile runs, so a saved index of 0 or 1 has an item to
      /// select.
      /// </summary>
      public PhonogramReplacementForm(MediaPlannerControl component)
      {
         this.InitializeComponent();
         this.mediaPlannerComponent = component;
         // Both lists show each phonogram by its PlanIdentifier property.
         this.findWhatComboBox.DisplayMember = "PlanIdentifier";
         this.checkedListBox.DisplayMember = "PlanIdentifier";
         replacementButton.Enabled = false;
         changeTypeComboBox.Items.Add(Resources.Str_ChangeOneToAll);
         changeTypeComboBox.Items.Add(Resources.Str_ChangeOneToOne);
         LoadProfile();
      }

      public Phonogram FindPhonogram
      {
         get
         {
            return (Phonogram)findWhatComboBox.SelectedItem;
         }
      }

      /// <summary>
      /// Maps the combo index to a type in the order the entries were added; no selection (-1) or
      /// any other index falls back to OneToAll.
      /// </summary>
      public ReplacementType ReplacementType
      {
         get
         {
            switch(changeTypeComboBox.SelectedIndex)
            {
               case 0:
                  return ReplacementType.OneToAll;   
               case 1:
                  return ReplacementType.OneToOne;
               default:
                  return ReplacementType.OneToAll;
            }
         }
      }

      /// <summary>
      /// Evaluated lazily, so it yields the items checked at the moment it is enumerated, not when
      /// the property is read.
      /// </summary>
      public IEnumerable<Phonogram> ReplacePhonograms
      {
         get
         {
            foreach (Phonogram item in this.checkedListBox.CheckedItems)
            {
               yield return item;
            }
         }
      }

      public List<Phonogram> FindWhatTrailers
      {
         get
         {
            return findTrailes;
         }
         set
         {
            // Copies the given list instead of keeping it, then replaces every combo item with the
            // new phonograms.
            findTrailes.Clear();
            findTrailes.AddRange(value);
            // Recomputed from both lists, so setting the two properties in either order gives the
            // same result.
            replacementButton.Enabled = findTrailes.Count > 0 && replaceTrailes.Count > 0;
            this.findWhatComboBox.Items.Clear();
            findWhatComboBox.Items.AddRange(value.ToArray());
         }
      }

      public List<Phonogram> ReplaceWithTrailers
      {
         get
         {
            return this.replaceTrailes;
         }
         set
         {
            replaceTrailes.Clear();
            replaceTrailes.AddRange(value);
            replacementButton.Enabled = findTrailes.Count > 0 && replaceTrailes.Count > 0;
            this.checkedListBox.Items.Clear();
            this.checkedListBox.Items.AddRange(value.ToArray());
         }
      }
      private void LoadProfile()
      {
         ExternalSettings settingsNode = mediaPlannerComponent.SettingsNode;
         // Without a settings node the type combo stays unselected, which ReplacementType reads as
         // OneToAll.
         if (settingsNode == null)
         {
            return;
         }
         // A missing key selects index 0, the one-to-all entry; a stored value must be -1, 0 or 1
         // for the SelectedIndex assignment to succeed.
         object mediaPlanTypeKey = settingsNode.GetValue(string.Format("{0}\\ReplacementType", SettingsPath));
         int selectedIndex = (mediaPlanTypeKey != null) ? Convert.ToInt32(mediaPlanTypeKey) : 0;
         changeTypeComboBox.SelectedIndex = selectedIndex;
      }
      private void SaveProfile()
      {
         ExternalSettings settingsNode = mediaPlannerComponent.SettingsNode;
         if (settingsNode == null)
         {
            return;
         }
         // Saves the index as is, including -1 when nothing is selected.
         settingsNode.SetValue(string.Format("{0}\\ReplacementType", SettingsPath), Convert.ToInt32(changeTypeComboBox.SelectedIndex));
      }
      private void findWhatComboBox_SelectedIndexChanged(object sender, EventArgs e)
      {
         // This only ever enables the button, never disables it; the error next to this combo is
         // cleared on any selection change.
         if ((checkedListBox.CheckedItems.Count > 0) && (findWhatComboBox.SelectedItem != null))
         {
            replacementButton.Enabled = true;
         }
         eP.SetError(findWhatComboBox, string.Empty);
      }

      private void replaceWithComboBox_SelectedIndexChanged(object sender, EventArgs e)
      {
         if ((checkedListBox.CheckedItems.Count > 0) && (findWhatComboBox.SelectedItem != null))
         {
            replacementButton.Enabled = true;
         }
         eP.SetError(checkedListBox, string.Empty);
      }

      private void PhonogramReplacementForm_Load(object sender, EventArgs e)
      {
      }

      private void replacementButton_Click(object sender, EventArgs e)
      {
         // The flag is set when either choice is missing. Both checks run before returning, so
         // both errors can show at once while the dialog stays open.
         Boolean valid = false;
         if (!this.ReplacePhonograms.Any())
         {
            valid = true;
            eP.SetError(this.checkedListBox, Resources.Str_SelectValue);
         }
         if (this.FindPhonogram == null)
         {
            valid = true;
            eP.SetError(findWhatComboBox, Resources.Str_SelectValue);
         }
         if (valid)
         {
            return;
         }
          DialogResult = DialogResult.OK;
      }

      private void OnFormClosed(object sender, FormClosedEventArgs e)
      {
         // Runs on every close, whether by OK, Cancel or the title bar, so the type choice is kept
         // even when the replacement is cancelled.
         SaveProfile();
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
         this.components = new Container();
         ComponentResourceManager resources = new ComponentResourceManager(typeof(PhonogramReplacementForm));
         this.cancelButton = new Button();
         this.replacementButton = new Button();
         this.label1 = new Label();
         this.label2 = new Label();
         this.findWhatComboBox = new ComboBox();
         this.eP = new ErrorProvider(this.components);
         this.checkedListBox = new CheckedListBox();
         this.changeTypeComboBox = new ComboBox();
         this.label3 = new Label();
         ((ISupportInitialize)this.eP).BeginInit();
         this.SuspendLayout();
         resources.ApplyResources(this.cancelButton, "cancelButton");
         this.cancelButton.DialogResult = DialogResult.Cancel;
         this.cancelButton.Name = "cancelButton";
         this.cancelButton.UseVisualStyleBackColor = true;
         resources.ApplyResources(this.replacementButton, "replacementButton");
         this.replacementButton.Name = "replacementButton";
         this.replacementButton.UseVisualStyleBackColor = true;
         this.replacementButton.Click += new EventHandler(this.replacementButton_Click);
         resources.ApplyResources(this.label1, "label1");
         this.label1.Name = "label1";
         resources.ApplyResources(this.label2, "label2");
         this.label2.Name = "label2";
         resources.ApplyResources(this.findWhatComboBox, "findWhatComboBox");
         this.findWhatComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
         this.findWhatComboBox.FormattingEnabled = true;
         this.findWhatComboBox.Name = "findWhatComboBox";
         this.findWhatComboBox.SelectedIndexChanged += new EventHandler(this.findWhatComboBox_SelectedIndexChanged);
         this.eP.ContainerControl = this;
         resources.ApplyResources(this.checkedListBox, "checkedListBox");
         this.checkedListBox.FormattingEnabled = true;
         this.checkedListBox.Name = "checkedListBox";
         resources.ApplyResources(this.changeTypeComboBox, "changeTypeComboBox");
         this.changeTypeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
         this.changeTypeComboBox.FormattingEnabled = true;
         this.changeTypeComboBox.Name = "changeTypeComboBox";
         resources.ApplyResources(this.label3, "label3");
         this.label3.Name = "label3";
         this.AcceptButton = this.replacementButton;
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = AutoScaleMode.Font;
         this.CancelButton = this.cancelButton;
         this.Controls.Add(this.label3);
         this.Controls.Add(this.changeTypeComboBox);
         this.Controls.Add(this.checkedListBox);
         this.Controls.Add(this.findWhatComboBox);
         this.Controls.Add(this.label2);
         this.Controls.Add(this.label1);
         this.Controls.Add(this.replacementButton);
         this.Controls.Add(this.cancelButton);
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "PhonogramReplacementForm";
         this.ShowIcon = false;
         this.ShowInTaskbar = false;
         this.FormClosed += new FormClosedEventHandler(this.OnFormClosed);
         this.Load += new EventHandler(this.PhonogramReplacementForm_Load);
         ((ISupportInitialize)this.eP).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();
      }
   }
}
