/*
 * Exports a Prism module through MEF whose constructor and Initialize both do nothing, so loading
 * it performs no setup.
 */
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;

namespace SignalogramOutput
{
    [ModuleExport(typeof(SignalogramOutputModule))]
    public class SignalogramOutputModule : IModule
    {
        [ImportingConstructor]
        public SignalogramOutputModule()
        {
        }

        public void Initialize()
        {
        }
    }
}
