/*
 * Maps any object to the actions that apply to it.
 */
using System.Collections.Generic;

namespace TORBEVIA.Quartz.Scheduler
{
	public interface IActionExtender
	{
		IEnumerable<IAction> GetActionsFor(object any_object);
	}
}
