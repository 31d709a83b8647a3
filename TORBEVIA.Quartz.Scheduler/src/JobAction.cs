/*
 * Fixed action description: identity strings, job type, and a data map that starts empty and can
 * be replaced. CanDo ignores its arguments and returns the flag given at construction, which
 * ActionInfo uses as the recovery request.
 */
using System;
using Quartz;

namespace TORBEVIA.Quartz.Scheduler
{
	public class JobAction : IAction
	{
		public string Title{ get; private set; }

		public string Description{ get; private set; }

		public string UID {get;private set;}

		public Type JobToDo{get;private set;}

		private bool _CanDo;

		public JobDataMap Map{ get; set; }

		public JobAction (string title, string description, string uid, Type ijob, bool can_do = false)
		{
			UID = uid;
			Title = title;
			Description = description;
			JobToDo = ijob;
			_CanDo = can_do;
			Map = new JobDataMap ();

		}

		#region IAction implementation

		public bool CanDo (object target, object arguments)
		{
			return _CanDo;
		}

		#endregion
	}
}
