/*
 * Registers this class as a Prism module through a MEF export; both its constructor and Initialize
 * are empty, so loading the module sets up no regions or views.
 */
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using System.ComponentModel.Composition;

namespace MediaSystemDemo
{
    [ModuleExport(typeof(MediaSystemDemoModule))]
    public class MediaSystemDemoModule : IModule
    {
        [ImportingConstructor]
        public MediaSystemDemoModule()
        {  
        }

        public void Initialize() {}
    }
}
