/*
 * Prism module exported through MEF that registers which window to show for each of two dialog
 * view models. The mapping service arrives through the importing constructor and is kept until
 * Initialize runs.
 */
using System;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using TORBEVIA.LogView.Models;
using TORBEVIA.LogView.ViewModels;
using TORBEVIA.LogView.Views;
using Controls.Services;

namespace TORBEVIA.LogView
{
    [ModuleExport(typeof(D3LogViewModule))]
    internal class D3LogViewModule : IModule
    {
        private IDialogModelViewMappingService _dialogMapService;

        [ImportingConstructor]
        public D3LogViewModule(
            IDialogModelViewMappingService dialogMapService
            )
        {
            // The field is assigned before the null test. A null service fails at construction
            // with an ArgumentNullException that has no parameter name, so Initialize never runs
            // against a null field.
            if ((_dialogMapService = dialogMapService) == null)
            {
                throw new ArgumentNullException();
            }
        }

        #region IModule Members

        public void Initialize()
        {
            _dialogMapService.RegisterMapping<AddFilterDialogViewModel, AddFilterWindow>();
            _dialogMapService.RegisterMapping<AddGroupDialogViewModel, AddGroupWindow>();
        }

        #endregion
    }
}
