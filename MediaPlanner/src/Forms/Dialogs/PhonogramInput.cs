using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MediaPlanner.Forms;
using MediaPlanner.ObjectModel;

namespace MediaPlanner
{
    /// <summary>
    /// Makes and edits spots (phonograms): a spot is a name and its items, elements of the media base or
    /// read texts with a duration.
    /// </summary>
    public static class PhonogramInput
    {
        /// <summary>A new spot of the given kind and show type, or null when the dialog is cancelled.</summary>
        public static Phonogram Get(IMediaPlannerComponent component, SpotType template, int showType)
        {
            var phonogram = new Phonogram(component);
            phonogram.Type = component.SpotShowTypes.GetCustomSpotShowType(showType);
            return Edit(component, phonogram, null) ? phonogram : null;
        }

        /// <summary>Edits a spot's name and items; false when the dialog is cancelled.</summary>
        public static bool Edit(IMediaPlannerComponent component, Phonogram phonogram, IWin32Window owner)
        {
            using (var form = new PhonogramInputForm(component, phonogram))
            {
                if (form.ShowDialog(owner) != DialogResult.OK)
                    return false;
                form.Apply();
                return true;
            }
        }

        private class PhonogramInputForm : SimpleDialog
        {
            private readonly Phonogram phonogram;
            private readonly TextBox name = new TextBox();
            private readonly ListBox items = new ListBox { DisplayMember = "Text" };
            private readonly InnerPhonogramInputControl input = new InnerPhonogramInputControl();

            public PhonogramInputForm(IMediaPlannerComponent component, Phonogram phonogram)
            {
                this.phonogram = phonogram;
                Text = "Spot";
                ClientSize = new Size(480, 360);
                name.Text = phonogram.MediaPlan != null ? phonogram.Text : string.Empty;
                foreach (IPhonogramItem item in phonogram.InnerPhonograms.Items)
                    items.Items.Add(item);
                input.Component = component;
                var add = new Button { Text = "Add", AutoSize = true };
                var remove = new Button { Text = "Remove", AutoSize = true };
                add.Click += (sender, e) =>
                {
                    if (input.Item == null || !input.ValidateData())
                        return;
                    items.Items.Add(input.Item);
                    input.Item = null;
                };
                remove.Click += (sender, e) =>
                {
                    if (items.SelectedItem != null)
                        items.Items.Remove(items.SelectedItem);
                };
                var actions = new FlowLayoutPanel { AutoSize = true };
                actions.Controls.Add(add);
                actions.Controls.Add(remove);
                AddField("Name:", name);
                AddField(null, items, 160);
                AddField(null, input);
                AddField(null, actions);
            }

            protected override bool ValidateInput()
            {
                return items.Items.Count > 0 || Refuse(Properties.Resources.Str_PhonogramNotSelected);
            }

            /// <summary>Puts the name and the items into the spot.</summary>
            public void Apply()
            {
                phonogram.Text = name.Text.Trim();
                phonogram.InnerPhonograms.Clear();
                foreach (IPhonogramItem item in items.Items)
                {
                    var reference = new ReferenceSet<IPhonogramItem>.ReferenceItem(item, null, null, phonogram.InnerPhonograms.GetNewNumber());
                    var external = item as ExternalPhonogram;
                    if (external != null && !(external is TextPhonogram))
                        reference.PhId = external.Id;
                    phonogram.InnerPhonograms.Add(reference);
                }
            }
        }
    }

    /// <summary>
    /// One item of a spot: an element chosen in the media base, or a text with its duration (ms).
    /// </summary>
    public class InnerPhonogramInputControl : UserControl
    {
        private readonly TextBox text = new TextBox { Dock = DockStyle.Fill };
        private readonly NumericUpDown duration = new NumericUpDown { Maximum = int.MaxValue, Increment = 1000, Width = 90, Dock = DockStyle.Right };
        private readonly Button browse = new Button { Text = "...", Width = 30, Dock = DockStyle.Right };
        private ExternalPhonogram element;

        public InnerPhonogramInputControl()
        {
            Height = 24;
            browse.Click += (sender, e) =>
            {
                if (Component == null)
                    return;
                ExternalPhonogram chosen = Component.DataAccessor.GetExternalPhonograms(this).FirstOrDefault();
                if (chosen != null)
                    Item = chosen;
            };
            text.TextChanged += (sender, e) =>
            {
                if (element != null && text.Text != element.Name)
                    element = null;
            };
            Controls.Add(text);
            Controls.Add(duration);
            Controls.Add(browse);
        }

        public IMediaPlannerComponent Component { get; set; }

        /// <summary>The element chosen, or a text item for the text typed, or null.</summary>
        public IPhonogramItem Item
        {
            get
            {
                if (element != null)
                    return element;
                if (text.Text.Trim().Length == 0)
                    return null;
                return new TextPhonogram { Text = text.Text.Trim(), Duration = (int)duration.Value };
            }
            set
            {
                element = value as ExternalPhonogram;
                if (element is TextPhonogram)
                {
                    text.Text = element.Text;
                    duration.Value = element.Duration;
                    element = null;
                }
                else
                {
                    text.Text = element != null ? element.Name : string.Empty;
                    duration.Value = element != null ? Math.Max(0, element.Duration) : 0;
                }
            }
        }

        /// <summary>A text item needs a duration; says so and gives false otherwise.</summary>
        public bool ValidateData()
        {
            if (element == null && text.Text.Trim().Length > 0 && duration.Value <= 0)
            {
                MessageBox.Show(this, "The text has no duration.", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
    }
}
