/*
 * Exports CrossFades as a Prism module through MEF; its constructor and Initialize are empty, so
 * loading it runs no setup of its own.
 */
using System.ComponentModel.Composition;

using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.MefExtensions.Modularity;

namespace CrossFades
{
    [ModuleExport( typeof( CrossFadesModule ) )]
    public class CrossFadesModule : IModule
    {
        [ImportingConstructor]
        public CrossFadesModule()
        {
        }

        public void Initialize()
        {
        }
    }
}
