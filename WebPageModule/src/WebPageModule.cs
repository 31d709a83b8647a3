/*
 * Registers a Prism module through MEF; its Initialize does no work, so loading it runs no setup
 * of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel.Composition;

namespace WebPageModule
{
    using Microsoft.Practices.Prism.MefExtensions.Modularity;
    using Microsoft.Practices.Prism.Modularity;

    [ModuleExport(typeof(WebPageModule))]
    class WebPageModule : IModule
    {
        public void Initialize()
        {
            
        }
    }
}
