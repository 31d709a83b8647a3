using System;
using System.Collections.Generic;

namespace SYLARIA
{
    /// <summary>
    /// Class for executing actions and preliminary stopping at some event
    /// </summary>
    public class BreakExecuter
    {
        #region Members

        /// <summary>
        /// Callback which is used to stop execution
        /// </summary>
        private Func<System.Boolean> _shallBreak = null;

        /// <summary>
        /// Actions whhich will be executed
        /// if they are not interrupted by shallBreakCallback
        /// </summary>
        private List<Action> _methods = new List<Action>();

        #endregion

        #region Methods

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="shallBreaCallback">Callback which is used to stop execution</param>
        /// <param name="methods">Actions which will be executed</param>
        public BreakExecuter(Func<System.Boolean> shallBreakCallback, params Action[] methods)
        {
            // Set callback for shall break check
            _shallBreak = shallBreakCallback;

            // Add methods
            _methods.AddRange(methods);
        }

        /// <summary>
        /// Execute 
        /// </summary>
        /// <returns>Returns false if breaked by provided callback, true if completed</returns>
        public System.Boolean Execute()
        {
            // Actions run in the order given. The callback is checked only after each action, so
            // the first action always runs even if the callback is already true.
            foreach (Action method in _methods)
            {
                // Execute
                method();

                // Check if breaked
                if (_shallBreak())
                {
                    // Once the callback reports true, the remaining actions are skipped.
                    return false;
                }
            }

            // Also reached when no actions were passed, so an empty executer reports completion.
            return true;
        }

        #endregion
    }
}
