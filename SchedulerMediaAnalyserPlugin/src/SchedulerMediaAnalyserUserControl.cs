using System;
using System.Linq;
using System.Windows.Forms;

using Solrovan;
using Solrovan.Sys;
using D3API.Common;
using D3API.Common.Forms;

using Resources = SchedulerMediaAnalyser.Plugin.Properties.Resources;

namespace SchedulerMediaAnalyser.Plugin
{
    /// <summary>
    /// The settings of the audio quality check task: the media base categories whose elements are
    /// checked (picked in the media base's category dialog) and the analysers with their settings.
    /// </summary>
    class SchedulerMediaAnalyserUserControl : UserControl, ITunable
    {
        private readonly DataGridView _categoriesGrid = new DataGridView
        {
            Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
            RowHeadersVisible = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect,
        };
        private readonly MultiplyPropertyEditorUserControl _analyzersEditor = new MultiplyPropertyEditorUserControl { Dock = DockStyle.Fill };
        private readonly ComboBox _availableAnalyzers = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private ConfigurationArgs _args;

        public SchedulerMediaAnalyserUserControl()
        {
            _categoriesGrid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "SelectedMediaTypeDescription", HeaderText = Resources.MediaType, ReadOnly = true });
            _categoriesGrid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Category", HeaderText = Resources.Category, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            _categoriesGrid.Columns.Add(new DataGridViewCheckBoxColumn { DataPropertyName = "IsRecursive", HeaderText = Resources.Recursive });

            var add = new Button { Text = "+", Width = 30 };
            var delete = new Button { Text = "-", Width = 30 };
            add.Click += (s, e) => AddCategories();
            delete.Click += (s, e) => DeleteCategory();
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Right, Width = 40, FlowDirection = FlowDirection.TopDown };
            buttons.Controls.Add(add);
            buttons.Controls.Add(delete);
            var categories = new GroupBox { Text = Resources.CategoryForAnalysis, Dock = DockStyle.Top, Height = 170 };
            categories.Controls.Add(_categoriesGrid);
            categories.Controls.Add(buttons);

            var analyzers = new GroupBox { Text = Resources.Analyzers, Dock = DockStyle.Fill };
            analyzers.Controls.Add(_analyzersEditor);
            analyzers.Controls.Add(_availableAnalyzers);
            analyzers.Controls.Add(new Label { Text = Resources.ListAvailableAnalyzers, Dock = DockStyle.Top });
            foreach (ITunable tunable in SchedulerMediaAnalyser.Extenders.OfType<ITunable>())
                _availableAnalyzers.Items.Add(new Analyzer { Tunable = tunable });
            _analyzersEditor.ElementsEditCtrl = true;
            _analyzersEditor.DelegateAdd = selected => ChooseAnalyzer();

            Controls.Add(analyzers);
            Controls.Add(categories);
            Size = new System.Drawing.Size(520, 420);
        }

        /// <summary>
        /// The edited settings: the analysers' settings and the query of the categories as they
        /// are now.
        /// </summary>
        public object TunableSettings
        {
            get
            {
                if (_args == null) return null;
                _args.SettingObjects.Clear();
                _args.SettingObjects.AddRange(_analyzersEditor.TunableObjects.OfType<SettingsObject>());
                _args.QueryCondition = null;
                return _args;
            }
            set
            {
                _args = (ConfigurationArgs)value;
                _categoriesGrid.DataSource = _args.CategoriesList;
                _analyzersEditor.TunableSettings = _args.SettingObjects.Cast<ISettingsObject>().ToList();
            }
        }

        private void AddCategories()
        {
            MediaType type = MediaType.MT_MUSIC;
            string[] picked = null;
            if (!MdbEngine.BrowseForDbCategories(Handle.ToInt32(), type, ref type, ref picked) || picked == null)
                return;
            foreach (string category in picked.Where(c => !_args.CategoriesList.Any(x => x.SelectedMediaType == type && x.Category == c)))
                _args.CategoriesList.Add(new Categories(type, category));
        }

        private void DeleteCategory()
        {
            var selected = _categoriesGrid.CurrentRow == null ? null : _categoriesGrid.CurrentRow.DataBoundItem as Categories;
            if (selected == null) return;
            if (MessageBox.Show(this, string.Format(Resources.DeleteMessage, selected.Category), Resources.ComponentTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                _args.CategoriesList.Remove(selected);
        }

        /// <summary>
        /// The analyser chosen in the list comes in with its current settings, once.
        /// </summary>
        private ISettingsObject ChooseAnalyzer()
        {
            var analyzer = _availableAnalyzers.SelectedItem as Analyzer;
            if (analyzer == null || _analyzersEditor.TunableObjects.Any(o => o.Settings.GetType() == analyzer.Tunable.TunableSettings.GetType()))
                return null;
            return new SettingsObject(analyzer.ToString(), analyzer.Tunable.TunableSettings, SettingsObjectStates.New);
        }

        /// <summary>
        /// An analyser in the list, shown by its title.
        /// </summary>
        private class Analyzer
        {
            public ITunable Tunable;
            public override string ToString() { return ((IDescription)Tunable).Title; }
        }
    }
}
