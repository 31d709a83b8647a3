using System;
using System.Drawing;
using System.Windows.Forms;
using Solrovan;

namespace ScheduleHandler
{
    /// <summary>
    /// Editor of the ID jingle substitution settings (the EditorAttribute of IdJingleSubstSettings):
    /// the maps of old type and category to new type and category, and how a swapped element keeps
    /// its marks. It edits a copy; reading TunableSettings hands back the edited copy.
    /// </summary>
    public class IdJingleSubstEditorControl : UserControl, ITunable
    {
        readonly CheckBox _leave = new CheckBox { Text = "Leave an element for which no replacement is found", Location = new Point(8, 8), Width = 440 };
        readonly ComboBox _layout = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(160, 34), Width = 180 };
        readonly NumericUpDown _difference = new NumericUpDown { Location = new Point(160, 62), Width = 80, Maximum = 3600 };
        readonly DataGridView _maps = new DataGridView { Location = new Point(8, 92), Size = new Size(464, 200), Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right, AutoGenerateColumns = false };
        IdJingleSubstSettings _settings = new IdJingleSubstSettings();

        public IdJingleSubstEditorControl()
        {
            Size = new Size(480, 300);
            _layout.Items.AddRange(new object[] { ElementLayout.NewElement, ElementLayout.OldElement, ElementLayout.OldElementByQuery });
            _maps.Columns.Add(TypeColumn("OldElementType", "Old type"));
            _maps.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "OldElementGroup", HeaderText = "Old category" });
            _maps.Columns.Add(TypeColumn("NewElementType", "New type"));
            _maps.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "NewElementGroup", HeaderText = "New category" });
            Controls.AddRange(new Control[] { _leave, new Label { Text = "Marks from", Location = new Point(8, 37), Width = 150 }, _layout,
                new Label { Text = "Runtime difference (s)", Location = new Point(8, 65), Width = 150 }, _difference, _maps });
        }

        static DataGridViewComboBoxColumn TypeColumn(string property, string header)
        {
            var column = new DataGridViewComboBoxColumn { DataPropertyName = property, HeaderText = header, ValueType = typeof(MediaType) };
            foreach (MediaType type in Enum.GetValues(typeof(MediaType)))
                column.Items.Add(type);
            return column;
        }

        public object TunableSettings
        {
            get
            {
                _maps.EndEdit();
                _settings.LeaveChangedElement = _leave.Checked;
                _settings.ElementLayout = (ElementLayout)_layout.SelectedItem;
                _settings.DurationDifference = (int)_difference.Value;
                _settings.ReplaceElementsList.RemoveAll(map => map == null);
                return _settings;
            }
            set
            {
                _settings = (IdJingleSubstSettings)((IdJingleSubstSettings)value).Clone();
                _leave.Checked = _settings.LeaveChangedElement;
                _layout.SelectedItem = _settings.ElementLayout;
                _difference.Value = Math.Max(0, Math.Min(_difference.Maximum, _settings.DurationDifference));
                _maps.DataSource = new BindingSource { DataSource = _settings.ReplaceElementsList };
            }
        }
    }
}
