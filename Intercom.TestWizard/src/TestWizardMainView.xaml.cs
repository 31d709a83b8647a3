/*
 * Exposes the wizard's main view to MEF as an IView named "IntercomTestWizard". A new instance is
 * created for each import, and the imported MainViewModel is set as its data context.
 */
using System;
using System.Windows;
using System.ComponentModel.Composition;
using Contracts;
using Intercom.TestWizard.ViewModels;

namespace Intercom.TestWizard {
    /// <summary>
    /// Interaction logic for TestWizardMainView.xaml
    /// </summary>

    [Export(typeof(IView))]
    [ExportMetadata("Name", "IntercomTestWizard")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class TestWizardMainView : IView {

        #region Constructor
        /// <summary>
        /// MEF supplies the view model through this constructor.
        /// </summary>
        [ImportingConstructor]
        public TestWizardMainView(MainViewModel vm) {

            InitializeComponent();
            DataContext = vm;
        }
        #endregion Constructor

        #region IView
        /// <summary>
        /// Returns whatever is currently the DataContext, which starts as the injected view model.
        /// </summary>
        public object ViewModel { get { return DataContext; } }

        public IDisposable LifeTimeContext { get; set; }

        /// <summary>
        /// Always allows the window to be destroyed.
        /// </summary>
        public bool CanDestroyWindow() {

            return true;
        }
        #endregion IView
    }
}
