/*
 * Turns an action into a durable Quartz job detail keyed by UID in group Title, with recovery
 * requested when CanDo(null, null) is true.
 */
using System;
using Quartz;

namespace TORBEVIA.Quartz.Scheduler
{
	public class ActionInfo
	{
		private IAction InfoAction;
		private Type ActionType;

		public ActionInfo (IAction act)
		{
			InfoAction = act;
			ActionType = InfoAction.JobToDo;
		}

		public IJobDetail CreateJobDetail()
		{
			return JobBuilder.Create ()
				.WithIdentity (InfoAction.UID, InfoAction.Title)
				.OfType (ActionType)
				.StoreDurably ()
				.SetJobData (InfoAction.Map)
				.RequestRecovery (InfoAction.CanDo(null,null))
				.WithDescription (InfoAction.Description)
				.Build ();
		}

	}
}
