/*
 * WPF view exported through MEF as an IView named SignalogramOutput; it receives its view model by
 * constructor injection and exposes it both as DataContext and as ViewModel.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Contracts;
using D3Services.Base;
using SignalogramOutput.ViewModels;

namespace SignalogramOutput.Views
{
    /// <summary>
    /// Interaction logic for SignalogramOutputView.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export(typeof(IView))]
    [ExportMetadata("Name", "SignalogramOutput")]
    public partial class SignalogramOutputView : UserControl, IView
    {
        /// <summary>
        /// The NonShared creation policy gives each import a new view instance.
        /// </summary>
        [ImportingConstructor]
        public SignalogramOutputView(
            SignalogramOutputViewModel vm )
        {
            InitializeComponent();
            DataContext = vm;
        }

        public object ViewModel { get { return DataContext; } }
        public IDisposable LifeTimeContext { get; set; }
        /// <summary>
        /// Always lets the hosting window be closed.
        /// </summary>
        public bool CanDestroyWindow() { return true; }
    }
}
