/*
 * Registers the settings editor as a Prism module found through MEF. It stores the injected region
 * manager, and its initialization step does no work.
 */
using System;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;

namespace SettingsEditor
{
    [ModuleExport(typeof(SettingsEditorModule))]
    public class SettingsEditorModule : IModule
    {
        IRegionManager _regionManager;

        [ImportingConstructor]
        public SettingsEditorModule(IRegionManager regionManager)
        {
            // The region manager is assigned and null-checked in one expression, so a missing
            // manager stops the module from being constructed.
            if ((_regionManager = regionManager) == null)
                throw new ArgumentNullException();
        }

        public void Initialize()
        {
        }
    }
}
