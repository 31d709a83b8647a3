using System;
using Solrovan.Actions;
using Solrovan;

namespace Scheduler
{
    /// <summary>
    /// agregácia IAction spolu s jej argumentom
    /// </summary>
    internal class ActionWithArgs
    {
        // action this is wrapper for

        private ActionInfo _Action;
        // arguments for it
        private object _Arguments;
        public ActionInfo Action
        {
            get { return _Action; }
        }
        // Arguments of action (not every argument must be IClonable)
        public object Arguments
        {
            get { return _Arguments; }
        }

        //Item used to report Progress of actions
        public IProgressCallback ProgressCallback
        {
            get;
            set;
        }

        public ActionWithArgs(ActionInfo act, object args)
        {
            _Action = act;
            _Arguments = args;
        }

        public ActionWithArgs(IAction act, object args)
        {
            _Action = new ActionInfo(act);
            _Arguments = args;
        }

        public string UID
        {
            get
            {
                return _Action.UID;
            }
        }


        /// <summary>
        /// Deep clone of current object
        /// </summary>
        public ActionWithArgs Clone()
        {
            // Arguments that are null stay null in the copy; non-null arguments must implement
            // ICloneable, otherwise cloning fails with a FentetorException.
            object args=null;
            if (_Arguments != null)
            {
                System.ICloneable clon=_Arguments as System.ICloneable;
                if (clon != null) args = clon.Clone();
                else throw new FentetorException("Can't clone type:" + _Arguments.GetType().ToString());
            }
            // Builds a new ActionInfo from the same IAction, so only the arguments are copied;
            // ProgressCallback is not carried over to the clone.
            return new ActionWithArgs(_Action.Action, args);
        }
        /// <summary>
        /// Do action wtih provided args...
        /// </summary>
        public void Do()
        {
            // The progressive path is taken only when a callback is set and the action supports
            // IProgressiveAction; otherwise the plain Do runs with null as its first argument.
            IProgressiveAction progressive = null;
            if (ProgressCallback != null)
                progressive = Action.Action as IProgressiveAction;

            if (progressive == null)
                Action.Action.Do(null, Arguments);
            else
                progressive.DoProgressive(null, Arguments, ProgressCallback);
        }

    }
}
