/*
 * Each Create makes a new export from the factory and wraps it, so disposing the wrapper disposes
 * the export's lifetime context.
 */
namespace Configurator
{
    using System.ComponentModel.Composition;

    class MefCreatureFactory<TImport> : ICreator
    {
        ExportFactory<TImport, ICreatureMetadata> factory;
        public MefCreatureFactory(ExportFactory<TImport, ICreatureMetadata> f)
        {
            this.factory = f;
        }

        public IDisposableValue Create()
        {
            var instance = this.factory.CreateExport();
            return new DisposableLifetimeContext(instance, instance.Value);
        }
    }
}
