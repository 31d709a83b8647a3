/*
 * Runs a given action once when disposed, unless Cancel was called first, so a using block can end
 * with a step that callers may opt out of.
 */
namespace TORBEVIA.Schedule.Types
{
    using NetHelpers.Unix;
    using System;

    public class DisposeByDelegate : IDisposable
    {
        private Action _disposer;
        private bool _allowDispose = true;

        public DisposeByDelegate(Action disposer)
        {
            _disposer = disposer;
        }

        public void Cancel()
        {
            _allowDispose = false;
        }

        public void Dispose()
        {
            if (_disposer != null && _allowDispose)
            {
                // The flag is cleared before the call, so a second Dispose, even one that follows
                // a throwing action, does not run the action again.
                _allowDispose = false;
                _disposer();
            }
        }
    }
}
