/*
 * Main log view control, exported through MEF as an IView with "D3LogView" as its Name metadata
 * and a new instance per import. Its view model is injected through the constructor and exposed
 * both as DataContext and as ViewModel.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Contracts;
using TORBEVIA.LogView.ViewModels;

namespace TORBEVIA.LogView.Views
{
    [Export(typeof(IView))]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    [ExportMetadata("Name", "D3LogView")]
    public partial class D3LogView : UserControl, IView
    {
        //Конструктор для проектирования.
        public D3LogView()
        {
            InitializeComponent();
        }
   
        [System.ComponentModel.Composition.ImportingConstructor]
        public D3LogView(D3LogViewModel viewModel)
        {
        if (viewModel == null)
            throw new ArgumentNullException();

            // DataContext is set before InitializeComponent, so markup bindings resolve against
            // the view model from the start.
            DataContext = viewModel;

            InitializeComponent();
        }

        public object ViewModel
        {
            get { return DataContext; }
        }


        public IDisposable LifeTimeContext { get; set; }
        
        /// <summary>
        /// Always allows the window to close.
        /// </summary>
        public bool CanDestroyWindow()
        {
            return true;
        }
    }
}
