/*
 * A settings editor for an automated report task that binds an AutomatedReportArgs object, held as
 * the DataSource of an AutomatedReportEditorViewModel, to WinForms controls. Load fills the choice
 * lists, binds range, enabled and preview properties to the view model, then binds the editable
 * values to the DataSource. When DataSource is replaced, the PropertyChanging and PropertyChanged
 * handlers drop the bindings to the old object and bind the new one. Path mask edits from the
 * folder browser and the pattern menu both go through SetPathMask, which replaces the text box
 * selection through the view model and then moves the caret.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using AutomatedReport.Properties;

namespace Solrovan.Plugins.ScheduledTasks
{
    public partial class AutomatedReportEditor : UserControl, ITunable
    {
        /// <summary>
        /// The setter casts, so a value of any other type than AutomatedReportArgs throws
        /// InvalidCastException; null passes through and leaves the value bindings off.
        /// </summary>
        public object TunableSettings
        {
            get { return _viewModel.DataSource; }
            set { _viewModel.DataSource = (AutomatedReportArgs) value; }
        }

        private AutomatedReportEditorViewModel _viewModel = new AutomatedReportEditorViewModel();

        private ContextMenu _dateTimePatternSelection = new ContextMenu();

        /// <summary>
        /// Reset before the pattern menu is shown and set by the menu item handler, so the code
        /// after Show can tell whether an item was chosen.
        /// </summary>
        private bool _pathMaskSelected = false;

        /// <summary>
        /// Keys are localized display names read from Resources when the type is first used, so two
        /// names that are the same would make this initializer throw. The menu item text is the key
        /// and pattern joined by a tab, which the click handler splits to find the key again.
        /// </summary>
        private static Dictionary<string, string> _dateTimePatterns = new Dictionary<string, string>
        {
            { Resources.Date, "%yyyy%_%dd%_%MM%" },
            { Resources.Year, "%yyyy%" },
            { Resources.Month, "%MM%" },
            { Resources.Day, "%dd%" },
            { Resources.Time, "%HH%_%mm%_%ss%" },
            { Resources.Hour, "%HH%" },
            { Resources.Minutes, "%mm%" },
            { Resources.Seconds, "%ss%" }
        };

        public AutomatedReportEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The list DataSources are set before InitializeBindings so that SelectedValue and
        /// SelectedItem bindings find their items, and Minimum and Maximum are bound before Value
        /// so that a stored value outside the designer's default range can still be applied.
        /// </summary>
        private void AutomatedReportEditor_Load(object sender, EventArgs e)
        {
            comboBoxReportSource.DataSource = AutomatedReportEditorViewModel.ReportSources;
            comboBoxReportSource.DisplayMember = "Description";
            comboBoxReportSource.ValueMember = "Value";

            comboBoxSyncronizationType.DataSource = AutomatedReportEditorViewModel.SyncronizationTypes;
            comboBoxSyncronizationType.DisplayMember = "Description";
            comboBoxSyncronizationType.ValueMember = "Value";

            comboBoxReportEncoding.DataSource = AutomatedReportEditorViewModel.ReportEncodings;
            comboBoxReportEncoding.DisplayMember = "Description";
            comboBoxReportEncoding.ValueMember = "Value";

            // Filters and templates have no DisplayMember, so they are shown by ToString and bound
            // through SelectedItem instead of SelectedValue.
            comboBoxFilter.DataSource = _viewModel.Filters;

            comboBoxReportTemplate.DataSource = _viewModel.ReportTemplates;

            numericUpDownReportTimeShift.DataBindings.Add("Minimum", _viewModel, "ReportTimeShiftMinimum");
            numericUpDownReportTimeShift.DataBindings.Add("Maximum", _viewModel, "ReportTimeShiftMaximum");
            numericUpDownReportTimeLength.DataBindings.Add("Minimum", _viewModel, "ReportTimeLengthMinimum");
            numericUpDownReportTimeLength.DataBindings.Add("Maximum", _viewModel, "ReportTimeLengthMaximum");

            checkBoxOnAirOnly.DataBindings.Add("Enabled", _viewModel, "OnAirOnlyEnabled");

            textBoxFormattedPathMask.DataBindings.Add("Text", _viewModel, "FormattedPathMask");

            InitializeBindings();

            _viewModel.PropertyChanging += PropertyChangingHandler;
            _viewModel.PropertyChanged += PropertyChangedHandler;

            foreach(KeyValuePair<string, string> pattern in _dateTimePatterns)
            {
                _dateTimePatternSelection.MenuItems.Add(new MenuItem(pattern.Key + "\t (" + pattern.Value + ")", _dateTimePatternSelection_MenuItem_Click));
            }
        }

        private void _dateTimePatternSelection_MenuItem_Click(object sender, System.EventArgs e)
        {
            _pathMaskSelected = true;

            // For example "Year\t (%yyyy%)" splits to "Year", which maps to "%yyyy%".
            string key = ((MenuItem) sender).Text.Split(new char[] { '\t' })[0];
            SetPathMask(_dateTimePatterns[key]);
        }

        private void buttonAddReportSource_Click(object sender, EventArgs e)
        {
            string path = BrowseForDirectory();

            if (path != null)
            {
                _viewModel.AddSourceDirectory(path);
            }
        }

        private void buttonRemoveReportSource_Click(object sender, EventArgs e)
        {
            // Passes the list box's SelectedItems collection itself; the view model decides which
            // directories to remove.
            _viewModel.RemoveSourceDirectories(listBoxSourceDirectories.SelectedItems);
        }

        private void buttonInsertMaskToPathMask_Click(object sender, EventArgs e)
        {
            _pathMaskSelected = false;

            _dateTimePatternSelection.Show((Control)buttonInsertMaskToPathMask, new Point(0, 0));

            // If no item set the flag by the time Show returns, SetPathMask(null) only puts focus
            // and the old selection back.
            if (!_pathMaskSelected)
            {
                SetPathMask(null);
            }
        }

        private void buttonBrowseForPathMask_Click(object sender, EventArgs e)
        {
            // A cancelled dialog gives null, which only refocuses the text box.
            SetPathMask(BrowseForDirectory());
        }

        private void PropertyChangingHandler(object sender, System.ComponentModel.PropertyChangingEventArgs e)
        {
            // Runs while the old DataSource is still set, so ClearBindings removes bindings to it
            // before the new object arrives.
            if (e.PropertyName == "DataSource")
            {
                ClearBindings();
            }
        }

        private void PropertyChangedHandler(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DataSource")
            {
                InitializeBindings();
            }
        }

        private void InitializeBindings()
        {
            if (_viewModel.DataSource != null)
            {
                // These three bindings push changes on every edit; the others added by name use
                // the default update mode, which writes back on validation.
                Binding SelectedValueBinding = new Binding("SelectedValue", _viewModel.DataSource, "ReportSource", false, DataSourceUpdateMode.OnPropertyChanged);
                Binding numericUpDownReportTimeShiftBinding = new Binding("Value", _viewModel.DataSource, "ReportTimeShift", false, DataSourceUpdateMode.OnPropertyChanged);
                Binding textBoxBinding = new Binding("Text", _viewModel.DataSource, "PathMask", false, DataSourceUpdateMode.OnPropertyChanged);

                comboBoxReportSource.DataBindings.Add(SelectedValueBinding);
                listBoxSourceDirectories.DataBindings.Add("DataSource", _viewModel.DataSource, "SourceDirectories");
                numericUpDownReportTimeShift.DataBindings.Add(numericUpDownReportTimeShiftBinding);
                numericUpDownReportTimeLength.DataBindings.Add("Value", _viewModel.DataSource, "ReportTimeLength");
                checkBoxOnAirOnly.DataBindings.Add("Checked", _viewModel.DataSource, "OnAirOnly");
                comboBoxSyncronizationType.DataBindings.Add("SelectedValue", _viewModel.DataSource, "SyncronizationType");
                comboBoxFilter.DataBindings.Add("SelectedItem", _viewModel.DataSource, "Filter");
                comboBoxReportTemplate.DataBindings.Add("SelectedItem", _viewModel.DataSource, "ReportTemplate");
                comboBoxReportEncoding.DataBindings.Add("SelectedValue", _viewModel.DataSource, "ReportEncoding");
                textBoxPathMask.DataBindings.Add(textBoxBinding);
            }
        }

        private void ClearBindings()
        {
            if (_viewModel.DataSource != null)
            {
                comboBoxReportSource.DataBindings.Clear();
                listBoxSourceDirectories.DataBindings.Clear();
                // Only the Value and Checked bindings are removed here, because Clear would also
                // drop the Minimum, Maximum and Enabled bindings to the view model made in Load.
                numericUpDownReportTimeShift.DataBindings.Remove(numericUpDownReportTimeShift.DataBindings["Value"]);
                numericUpDownReportTimeLength.DataBindings.Remove(numericUpDownReportTimeLength.DataBindings["Value"]);
                checkBoxOnAirOnly.DataBindings.Remove(checkBoxOnAirOnly.DataBindings["Checked"]);
                comboBoxSyncronizationType.DataBindings.Clear();
                comboBoxFilter.DataBindings.Clear();
                comboBoxReportTemplate.DataBindings.Clear();
                comboBoxReportEncoding.DataBindings.Clear();
                textBoxPathMask.DataBindings.Clear();
            }
        }

        /// <summary>
        /// Returns null when the dialog is closed without OK.
        /// </summary>
        private string BrowseForDirectory()
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                return dialog.SelectedPath;
            }
            else
            {
                return null;
            }
        }

        private void SetPathMask(string value)
        {
            // Selection is read before Focus and set again after it, so the caret ends up where
            // this method computes. For example, start 5, length 3 and "%yyyy%" make the view
            // model replace 3 characters at 5, and the caret goes to 11 with nothing selected.
            int selectionStart = textBoxPathMask.SelectionStart;
            int selectionLength = textBoxPathMask.SelectionLength;

            if (value != null)
            {
                _viewModel.SetPathMask(selectionStart, textBoxPathMask.SelectionLength, value);
                selectionStart += value.Length;
                selectionLength = 0;
            }
            
            textBoxPathMask.Focus();
            textBoxPathMask.SelectionStart = selectionStart;
            textBoxPathMask.SelectionLength = selectionLength;
        }
    }
}
