/*
 * Schedulable action: job type, recovery condition and job data.
 */
using System;
using TORBEVIA.Core;
using Quartz;

namespace TORBEVIA.Quartz.Scheduler
{
	public interface IAction : IDescription, IUnique
	{
		Type JobToDo{get;}

		bool CanDo(object target, object arguments);

		JobDataMap Map{get;}
	}
}
