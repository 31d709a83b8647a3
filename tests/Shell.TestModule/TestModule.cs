using System;
using System.ComponentModel.Composition;
using Contracts;
using Infrastructure.Plugin;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;

namespace Shell.TestModule
{
    /// <summary>A module as the view modules are: it imports the shell's services.</summary>
    [ModuleExport(typeof(ShellTestModule))]
    public class ShellTestModule : IModule
    {
        [ImportingConstructor]
        public ShellTestModule(IEventAggregator eventAggregator)
        {
            if (eventAggregator == null)
                throw new ArgumentNullException(nameof(eventAggregator));
        }

        public void Initialize()
        {
        }
    }

    [Export(typeof(IView))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [ExportMetadata("Name", TestViewModel.ContractName)]
    public class TestView : IView, IDisposable
    {
        [ImportingConstructor]
        public TestView(TestViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        public object ViewModel { get; private set; }

        public IDisposable LifeTimeContext { get; set; }

        public bool IsDisposed { get; private set; }

        public bool CanDestroyWindow()
        {
            return true;
        }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }

    /// <summary>A view of which the container holds one instance, as 096's NjmEditorMain.</summary>
    [Export(typeof(IView))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [ExportMetadata("Name", SharedName)]
    public class SharedTestView : IView
    {
        public const string SharedName = "ShellSharedTestView";

        public object ViewModel { get { return null; } }

        public IDisposable LifeTimeContext { get; set; }

        public bool CanDestroyWindow()
        {
            return true;
        }
    }

    [PluginExport(ContractName), Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class TestViewModel : PluginBase
    {
        public const string ContractName = "ShellTestView";

        public TestViewModel()
            : base(ContractName, "Test view")
        {
        }
    }
}
