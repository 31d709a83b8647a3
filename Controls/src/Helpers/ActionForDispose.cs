using System;

namespace Controls.Helpers
{
    /// <summary>
    /// Runs a given action on Dispose, so a using block can undo a temporary state on exit. The
    /// action runs on every Dispose call, and a null action is skipped.
    /// </summary>
    public class ActionForDispose : IDisposable
    {
        #region fields

        /// <summary>
        /// Операция, выполняемая в методе Dispose
        /// </summary>
        private Action _Op;
        #endregion

        #region public

        public ActionForDispose(Action op)
        {
            _Op = op;
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Выполняет переданную операцию
        /// </summary>
        public void Dispose()
        {
            if (_Op != null)
                _Op();
        }
        #endregion
    }
}
