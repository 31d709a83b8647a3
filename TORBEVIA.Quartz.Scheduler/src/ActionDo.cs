/*
 * Returns a list holding the given object when it implements IAction, or an empty list otherwise.
 */
using System.Collections.Generic;

namespace TORBEVIA.Quartz.Scheduler
{
	public class ActionDo : IActionExtender
	{
		#region IActionExtender implementation

		public IEnumerable<IAction> GetActionsFor (object any_object)
		{
			List<IAction> ls = new List<IAction> ();
			IAction action = any_object as IAction;

			if ( action != null)
			{
				ls.Add (action);
			}
			return ls;
		}

		#endregion
	}
}
