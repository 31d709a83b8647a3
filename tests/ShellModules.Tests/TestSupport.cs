using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using Contracts.Settings;
using System.Collections.Generic;
using TORBEVIA.Core;
using Xunit;

namespace ShellModules.Tests
{
    /// <summary>
    /// The services that the shell composes from the program folder for the modules (TORBEVIA.Core's debug log,
    /// settings and layout helper, 155's XML settings provider, 108's media base provider, 135's editor resolver).
    /// Mono lacks WPF and WindowsBase's generic weak event manager, which the views and 121's node list views need:
    /// the tests take the modules' models below those.
    /// </summary>
    public sealed class ShellContainer : IDisposable
    {
        public readonly CompositionContainer Container;

        public ShellContainer()
        {
            var catalog = new AggregateCatalog(
                new AssemblyCatalog(typeof(SettingsManager).Assembly),
                new AssemblyCatalog(typeof(Infrastructure.Plugin.PluginBase).Assembly),
                new TypeCatalog(typeof(SettingsProvider.XMLSettingsProvider), typeof(MdbProvider.MdbProvider), typeof(EditorModels)));
            Container = new CompositionContainer(catalog, true);
            Container.GetExportedValue<SettingsManager>().Run();
        }

        public T Get<T>()
        {
            return Container.GetExportedValue<T>();
        }

        public void Dispose()
        {
            Container.Dispose();
        }
    }

    [CollectionDefinition("Shell", DisableParallelization = true)]
    public class ShellCollection : ICollectionFixture<ShellContainer>
    {
    }

    /// <summary>
    /// 162's property editor helper builds WPF bindings, which Mono lacks; here it keeps the layouts it is handed.
    /// </summary>
    [Export(typeof(IPropertyEditorWpfHelper))]
    public class EditorModels : IPropertyEditorWpfHelper
    {
        public readonly List<KeyValuePair<string, IPropertyLayout>> Layouts = new List<KeyValuePair<string, IPropertyLayout>>();

        public IEditorViewModel GenerateViewModel(IPropertyLayout layout, string title)
        {
            Layouts.Add(new KeyValuePair<string, IPropertyLayout>(title, layout));
            return null;
        }
    }
}
