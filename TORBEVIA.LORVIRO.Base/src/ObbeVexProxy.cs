/*
 * Wraps one IObbeVex interface obtained for a setting item and tracks its login flag, state and
 * last error in a shared ObbeVexStateEx. SetState, SetIsLogin and ClearError change that object in
 * place inside a DbgLock scope on this instance. GetData clones state and setting inside the same
 * scope, so callers get a detached snapshot. State changes are written to the supplied debug
 * stream. Dispose disables events, logs out and then marks the proxy as logged out.
 */
using System;
using System.Linq;
using TORBEVIA.Core;
using LORVIRO;
using System.Runtime.CompilerServices;


namespace TORBEVIA.LORVIRO.Base
{
    public class ObbeVexProxy : IDisposable
    {
        /// <summary>
        /// The readonly reference never changes, but the object's fields are mutated by the methods
        /// below.
        /// </summary>
        public readonly ObbeVexStateEx StateEx;
        public readonly LORVIROSettingItem SettingItem;
        public readonly IObbeVex ObbeVex;
        public readonly IDebugLogStream LogStream;

        public ObbeVexProxy(LORVIROSettingItem item, IDebugLogStream customDebugLogStream)
        {
            // Assigns and null-checks in one expression; SetState and GetData depend on the item.
            if ((SettingItem = item) == null)
                throw new ArgumentNullException();
            ObbeVex = global::LORVIRO.ObbeVex.GetInterface(LORVIROEndpoint.ObbeVex, LORVIROInstantiationMode.MTAInterface);
            StateEx = new ObbeVexStateEx(false, ObbeVexState.Unknown, null);
            LogStream = customDebugLogStream;
        }


        public IDebugLogStream DebugLogStream
        {
            get { return LogStream; }
        }

        /// <summary>
        /// Through CallerMemberName, theme defaults to the calling method's name, so each log line
        /// is tagged with the method that changed the state.
        /// </summary>
        public void SetState(ObbeVexState newState,Exception e, [CallerMemberName] string theme = null)
        {
            ObbeVexState oldState;
            using (new DbgLock(this))
            {
                oldState = StateEx.State;
                StateEx.State = newState;
                // Any non-error state resets ErrorTime but keeps ErrorText, so the last message
                // stays visible until ClearError.
                switch (newState)
                {
                    case ObbeVexState.Error:
                        StateEx.ErrorTime = DateTime.Now;
                        StateEx.ErrorText = (e!=null)? e.Message : null;
                        break;
                    default:
                        StateEx.ErrorTime = default(DateTime);
                        break;
                }
            }

            // Logging runs after the lock scope ends. An error is logged every time, even Error to
            // Error; other states are logged only on a real change, e.g. OK to OK writes nothing.
            if (newState == ObbeVexState.Error)
            {
                string eTxt = null;
                if (e != null)
                    eTxt = DebugLogStream.ExpandException(e);
                DebugLogStream.Write(LogLevelEnum.Error, string.Format("IObbeVex with login {0} changed state from {1} to {2}! ErrorText: {3}", SettingItem.Login, oldState, ObbeVexState.Error, eTxt), theme);
            }
            else if (oldState != newState)
                DebugLogStream.Write(LogLevelEnum.Info, string.Format("IObbeVex with login {0} changed state from {1} to {2}!",SettingItem.Login, oldState, newState), theme);
        }

        public void SetIsLogin(bool isLogin)
        {
            using (new DbgLock(this))
            {
                StateEx.IsLogin = isLogin;
            }
        }

        public void ClearError()
        {
            using (new DbgLock(this))
            {
                StateEx.State = ObbeVexState.Unknown;
                StateEx.ErrorTime = default(DateTime);
                StateEx.ErrorText = null;
            }
        }

        public LORVIROData GetData()
        {
            ObbeVexStateEx stateEx;
            LORVIROSettingItem answerSettingItem;
            using (new DbgLock(this))
            {
                // Both clones are taken inside one scope, so the snapshot reflects a single state
                // and the shared objects are never handed out.
                stateEx = (ObbeVexStateEx) StateEx.Clone();
                answerSettingItem = (LORVIROSettingItem) SettingItem.Clone();
            }
            return new LORVIROData(stateEx, answerSettingItem);
        }

        private bool _isDisposed;

        public void Dispose()
        {
            // Repeated Dispose calls return at once.
            if (_isDisposed)
                return;
            _isDisposed = true;
            if (ObbeVex == null)
                return;
            // Failures in DisableEvents or Logout are swallowed, and the finally block still
            // records IsLogin as false.
            try
            {
                ObbeVex.DisableEvents();
                ObbeVex.Logout();
            }
            catch (Exception){}
            finally
            {
                SetIsLogin(false);
            }
        }
    }
}
