/*
 * Pairs an ActionWithArgs with the ActionResultException it produced; Result starts null.
 */
using Solrovan;

namespace Scheduler
{
    internal class ActionWithResult
    {
        public ActionWithArgs ToDo;
        public ActionResultException Result;

        public ActionWithResult(ActionWithArgs act)
        {
            ToDo = act;
            Result = null;
        }
    }
}
