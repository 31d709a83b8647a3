/*
 * Registers the pairing between the item-properties dialog view model and its window with the
 * dialog mapping service when Prism loads this MEF-exported module. Both services arrive through
 * the importing constructor, and Initialize does the single registration.
 */
using System;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Controls.Services;
using System.ComponentModel.Composition;
using ItemProperties.ViewModel;
using ItemProperties.View;

namespace ItemProperties
{
    [ModuleExport(typeof(ItemPropertiesUIModule))]
    public class ItemPropertiesUIModule : IModule
    {
        private readonly IRegionManager _regionManager;
        private IDialogModelViewMappingService _dialogMapService;

        #region Prism Module IniSystem Implementation
        [ImportingConstructor]
        public ItemPropertiesUIModule(IRegionManager regionManager, IDialogModelViewMappingService dialogMapService)
        {
            // Either missing service fails construction at once, before Initialize could
            // dereference a null.
            if (regionManager == null || dialogMapService == null)
                throw new ArgumentNullException();

            _regionManager = regionManager;
            _dialogMapService = dialogMapService;
        }

        public void Initialize()
        {
            _dialogMapService.RegisterMapping<ItemPropertiesDialogViewModel, ItemPropertiesDialog>();
        }
        #endregion
    }
}
