/*
 * Registers the assembly with Prism as a MEF-exported module whose Initialize does nothing.
 */
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using System.ComponentModel.Composition;
using PlayerUI.NodeView.Properties;

namespace PlayerUI.NodeView
{
    [ModuleExport(typeof(PlayerUINodeModule))]
    class PlayerUINodeModule : IModule
    {
        public void Initialize()
        {
     
        }
    }
}
