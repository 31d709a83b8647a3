/*
 * Plugin factory that creates schedule triggers and gives each one a node named by its uid inside
 * the chronos_schedule.state container, so the trigger's last event time is kept there. The
 * factory UID is fixed and setting it throws, and on shutdown the container is removed from its
 * saver.
 */
using Solrovan;
using Solrovan.Plugins;
using Solrovan.Actions;
using Solrovan.Sys;
using Solrovan.ValueSafe;

namespace Scheduler
{
	[Extender("TaskTriggers")]
	[DependsFrom(typeof(TaskSchedulerManager))]
	public class ScheduleFactory : D3API.Common.Plugin.BasePlugin, ITriggerFactory
	{
		SafeValueContainerRoot PersonalDataSafe;

		public virtual string UID
		{
			get
			{
				return "IScheduleFactory";
			}
			set
			{
				throw new FentetorAssException("Do not set UID for factory. It's constant.");
			}
		}

		public virtual string Title
		{
			get
			{
				return Scheduler.Properties.Scheduler.txt_Schedule;
			}
		}

		public virtual string Description
		{
			get
			{
				return Scheduler.Properties.Scheduler.txt_ScheduleDescription;
			}
		}

		public virtual ITrigger CreateTrigger(string uid)
		{
			var node=PersonalDataSafe.CreateNode(uid, "");
			return new ScheduleChronosTrigger(node, uid);
		}

		public ScheduleFactory()
		{
			PersonalDataSafe=new SafeValueContainerRoot("chronos_schedule.state");
		}
		protected override void OnShutdown()
		{
			PersonalDataSafe.RemoveFromSaver();
		}
	}
}
