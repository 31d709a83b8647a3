/*
 * Registers the schedule UI module with Prism through MEF; its initialization does nothing.
 */
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;

namespace ScheduleUIModule
{
    [ModuleExport(typeof(ScheduleModule))]
    public class ScheduleModule : IModule
	{
		public void Initialize()
		{
		}
    }
}
