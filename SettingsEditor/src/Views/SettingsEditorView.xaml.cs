/*
 * Provides the WPF view exported under the settings editor's name. It receives the shared view
 * model and sets it as DataContext once the control has loaded.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using SettingsEditor.ViewModels;

using Contracts;
using Microsoft.Practices.Prism.Regions;

namespace SettingsEditor.Views
{
    /// <summary>Редактор настроек</summary>
    [Export(typeof(IView))]
    [ExportMetadata("Name", SettingsEditorViewModel.SettingsEditorProp)]
    public partial class SettingsEditorView : UserControl, IView
    {
        [ImportingConstructor]
        public SettingsEditorView([Import(RequiredCreationPolicy = CreationPolicy.Shared)] SettingsEditorViewModel viewModel)
        {
            if (viewModel == null)
                throw new ArgumentNullException();

            // DataContext is set on Loaded rather than at once, so ViewModel returns null until
            // the control has loaded.
            Loaded += (s, ea) => DataContext = viewModel;

            InitializeComponent();
        }

        #region IView Members

        public object ViewModel
        {
            get { return DataContext; }
        }

        public IDisposable LifeTimeContext { get; set; }

        /// <summary>
        /// The view always allows its window to be destroyed.
        /// </summary>
        public bool CanDestroyWindow()
        {
            return true;
        }

        #endregion
    }
}
