using System.Collections.Generic;
using D3API.Common.Plugin;
using NetHelpers.Localized;
using Solrovan.Actions;
using Solrovan.Helpers;

namespace Solrovan.Plugins.AdjustScheduleBlockSizes
{
    /// <summary>
    /// Hands the block size adjustment to the task scheduler: a task step runs it with its arguments
    /// (AdjustBlkSizesArgs, edited in TunableEditor) and a progress callback.
    /// </summary>
    [LocalizedDisplayName("ComponentTitle", typeof(Resource))]
    [LocalizedDescription("ComponentDescription", typeof(Resource))]
    [LocalizedHelpURI("url_Help", typeof(Resource))]
    [Extender("ScheduledTasks")]
    public class AdjustScheduleBlockSizesExtender : BasePlugin, IActionExtender
    {
        public IEnumerable<IAction> GetActionsFor(object any_object)
        {
            return new List<IAction> { new AdjustBlockSizesAction() };
        }
    }
}
