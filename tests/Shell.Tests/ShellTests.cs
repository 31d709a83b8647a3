using System;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using ConfiguratorWindow;
using Contracts;
using Microsoft.Practices.Prism.Modularity;
using Shell.TestModule;
using Xunit;

namespace Shell.Tests
{
    /// <summary>
    /// A shell program folder with the test view module in its Modules folder, run as 142 runs it (no main window,
    /// layout loaded), its module's catalog added again as 106 adds its emulator's. Of the program's files it holds those that AppComposer composes at the start (event manager,
    /// settings); the WPF libraries stay out, as Mono has no WPF to load their types.
    /// </summary>
    public sealed class ShellProgram : IDisposable
    {
        public readonly string Root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ShellProgram");

        public readonly Bootstrapper Bootstrapper;

        public ShellProgram()
        {
            if (Directory.Exists(Root))
                Directory.Delete(Root, true);
            Directory.CreateDirectory(Path.Combine(Root, "Modules"));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Shell.TestModule.dll"),
                Path.Combine(Root, "Modules", "Shell.TestModule.dll"));
            foreach (var name in new[] { "EventSystem.dll", "TORBEVIA.Core.dll", "SettingsProvider.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name), Path.Combine(Root, name));

            Bootstrapper = new Bootstrapper("Shell.Tests", Root);
            // As 106 adds its emulator's module once more (App.config sets LeftOutParts, as the programs do).
            Bootstrapper.AddAssemblyCatalog(new AssemblyCatalog(Path.Combine(Root, "Modules", "Shell.TestModule.dll")));
            Bootstrapper.RunBootstrapper(false, true);
        }

        public IDockLayoutViewModel Layout
        {
            get { return Bootstrapper.Container.GetExportedValue<IDockLayoutViewModel>(); }
        }

        public void Dispose()
        {
            Bootstrapper.Dispose();
        }
    }

    public class ShellTests : IClassFixture<ShellProgram>
    {
        private readonly ShellProgram _program;

        public ShellTests(ShellProgram program)
        {
            _program = program;
        }

        [Fact]
        public void Bootstrapper_ComposesTheModuleAssembly_AndInitializesItsModule()
        {
            var catalog = _program.Bootstrapper.Container.GetExportedValue<IModuleCatalog>();
            var module = catalog.Modules.Single(m => m.ModuleName == typeof(ShellTestModule).Name);
            Assert.Equal(ModuleState.Initialized, module.State);
        }

        [Fact]
        public void Layout_CreatesAViewByItsExportedName_AndNullForAnUnknownOne()
        {
            var view = _program.Layout.CreateView(TestViewModel.ContractName);

            var viewModel = Assert.IsType<TestViewModel>(view.ViewModel);
            Assert.Equal(TestViewModel.ContractName, viewModel.Name);
            Assert.Null(_program.Layout.CreateView("NoSuchView"));

            _program.Layout.ReleaseView(view);
            Assert.True(((TestView)view).IsDisposed);
        }

        [Fact]
        public void SharedView_IsListed_AndOpensAsItsOneInstance()
        {
            var layout = (DockLayoutViewModel)_program.Layout;
            Assert.Contains(SharedTestView.SharedName, layout.ViewNames);

            var view = layout.LoadView(SharedTestView.SharedName);
            Assert.IsType<SharedTestView>(view);
            Assert.Same(view, layout.LoadView(SharedTestView.SharedName));
            Assert.Single(layout.Views, i => i.View == view);
            layout.ReleaseView(view);
        }

        [Fact]
        public void SavedLayout_IsLoadedBack_WithTheViewsThatWereOpen()
        {
            var layout = (DockLayoutViewModel)_program.Layout;
            foreach (var item in layout.Views.ToList())
                layout.ReleaseView(item.View);
            layout.LoadView(TestViewModel.ContractName);
            var second = layout.LoadView(TestViewModel.ContractName);
            Assert.Null(layout.LoadView("NoSuchView"));
            layout.SaveLayoutCommand.Execute(null);

            layout.ReleaseView(second);
            Assert.Single(layout.Views);
            layout.LoadLayoutCommand.Execute(null);

            Assert.Equal(2, layout.Views.Count);
            Assert.All(layout.Views, i => Assert.IsType<TestView>(i.View));
            Assert.DoesNotContain(layout.Views, i => i.View == second);
            Assert.True(File.Exists(Path.Combine(_program.Root, "SYSTEM", "Shell.Tests.layout.xml")));
        }
    }
}
