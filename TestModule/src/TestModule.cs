/*
 * Prism module exported through MEF; its constructor only stores the dialog mapping service it
 * imports, and Initialize registers nothing.
 */
using System;
using System.ComponentModel.Composition;
using Controls.Services;
using Contracts.Editors;
using Infrastructure.Plugin;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using TestModule.ViewModels;

namespace TestModule
{
    [ModuleExport(typeof(TestModule))]
    public class TestModule : IModule
    {
        protected readonly IDialogModelViewMappingService DlgModelViewMappingService;


        [ImportingConstructor]
        public TestModule(IDialogModelViewMappingService dlgModelViewMappingService)
        {
            // The import must supply the service; null stops module creation with an exception.
            if (dlgModelViewMappingService == null)
                throw new Exception("DlgModelViewMappingService is null");
            DlgModelViewMappingService = dlgModelViewMappingService;
        }

        public void Initialize()
        {
        }
    }



}
