/*
 * View exported to MEF as IView, with a new instance per import; its view model is injected and
 * exposed through DataContext.
 */
using System;
using System.ComponentModel.Composition;
using Contracts;


namespace TestModule
{
    [Export(typeof(IView))]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    [ExportMetadata("Name", "TestModule")]
    public partial class TestModuleMainView : IView
  {

    [ImportingConstructor]
        private TestModuleMainView(TestModuleMainViewModel vm)
        {
            // InitializeComponent runs first so the XAML tree exists before the view model is set
            // as its DataContext.
            InitializeComponent();
            // Привяжем ViewModel ...
            DataContext = vm;
        }

        public object ViewModel
        {
            get
            {
                return DataContext;
            }
        }

        public IDisposable LifeTimeContext
        {
            get;
            set;
        }

        public bool CanDestroyWindow()
        {
            return true;
        }

    
    }
}
