using System;
using System.ComponentModel.Composition;
using Controls.Services;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;
using ScheduleServiceTest.View;
using ScheduleServiceTest.ViewModel;

namespace ScheduleServiceTest
{
    /// <summary>
    /// Prism module that maps the block data dialog's view model to its window, so that the view model's
    /// EditBlockCommand can show it through the window service (no file of the part registered it).
    /// </summary>
    [ModuleExport(typeof(ScheduleServiceTestModule))]
    public class ScheduleServiceTestModule : IModule
    {
        private readonly IDialogModelViewMappingService _dialogMapService;

        [ImportingConstructor]
        public ScheduleServiceTestModule(IDialogModelViewMappingService dialogMapService)
        {
            if ((_dialogMapService = dialogMapService) == null)
                throw new ArgumentNullException();
        }

        public void Initialize()
        {
            _dialogMapService.RegisterMapping<BlockDataViewModel, BlockDataView>();
        }
    }
}
