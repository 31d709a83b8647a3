/*
 * Extends the proxy with the advanced members and also receives the farm's change notifications.
 * Setting FactoryId subscribes the caller to NOTIFY events for that factory. Incoming events reach
 * OnEvent, which dispatches them by method name through locator to OnFactoryChanged or
 * OnObjectChanged. Those two check the state type and raise the public events. Dispose shuts the
 * caller down.
 */
using System;
using Solrovan.Events;

namespace Solrovan.Plugins
{
    public class RemoteFactoryAdv<TObjSet, TObjState, TFactSet, TFactState> : RemoteFactory<TObjSet>,
        IManagedFactoryAdv<TObjSet, TObjState, TFactSet, TFactState>, IDisposable
        where TObjSet : class 
        where TObjState : class
        where TFactSet : class
        where TFactState : class
    {
        public event Action<string, TObjState> ObjectChanged;

        public event Action<TFactState> FactoryChanged;

        public RemoteFactoryAdv()
        {
            caller.AddKnownType(typeof(TObjState));
            caller.AddKnownType(typeof(TFactSet));
            caller.AddKnownType(typeof(TFactState));
            // Routes events that arrive outside a request and reply exchange, here the farm's
            // notifications, to OnEvent.
            caller.ExtEvtHandler = OnEvent;
        }

        /// <summary>
        /// Resolves only this proxy's own FactoryId, so notifications meant for other factories
        /// find no target.
        /// </summary>
        object locator(string id)
        {

            if (id == FactoryId)
                return this;
            return null;
        }

        IEvent OnEvent(IEvent evt)
        {
            // Uses a separate caller just to dispatch the call. Returning null sends no reply
            // event.
            EvtMethodCaller caller = new EvtMethodCaller();
            caller.DoCall(evt, locator);
            return null;
        }

        /// <summary>
        /// This property hides the base property with new, so the resubscription only runs when it
        /// is assigned through a RemoteFactoryAdv-typed reference. Assigning through
        /// RemoteFactory&lt;TObjSet&gt; skips it.
        /// </summary>
        public new string FactoryId
        {
            get
            {
                return base.FactoryId;
            }
            set
            {
                base.FactoryId = value;
                // Drops the old subscription first. For a FactoryId of "f1", the topic becomes
                // "evt_method_protocol:f1". The host is read here, so RemoteHost must be set
                // before FactoryId.
                caller.Disconnect();
                caller.Subscribe("evt_method_protocol" + ":" + FactoryId, "NOTIFY", "FactoryFarm", RemoteRecepient.Host);
            }
        }

        public TObjState GetObjState(string uid)
        {
            var res = caller.ResultMethod(dstAddress, FactoryId, "GetObjState", uid);
            if (res == null)
                return null;
            if (!(res is TObjState))
            {
                FentetorException.AssertAndLog("Return type is not " + typeof(TObjState).FullName);
                return null;
            }
            return (TObjState)res;
        }

        public TFactState FactoryState
        {
            get
            {
                // Uses the compiler's getter name, get_FactoryState, as the remote method name.
                var res = caller.ResultMethod(dstAddress, FactoryId, "get_FactoryState");
                if (res == null)
                    return null;
                if (!(res is TFactState))
                {
                    FentetorException.AssertAndLog("Return type is not " + typeof(TFactState).FullName);
                    return null;
                }
                return (TFactState)res;
            }
        }

        public TFactSet FactorySettings
        {
            get
            {
                var res = caller.ResultMethod(dstAddress, FactoryId, "get_FactorySettings");
                if (res == null)
                    return null;
                if (!(res is TFactSet))
                {
                    FentetorException.AssertAndLog("Return type is not " + typeof(TFactSet).FullName);
                    return null;
                }
                return (TFactSet)res;
            }
            set
            {
                // Sent with VoidMethod, so no result comes back and nothing confirms the change.
                caller.VoidMethod(dstAddress, FactoryId, "set_FactorySettings", value);
            }
        }

        /// <summary>
        /// Its name matches the "OnFactoryChanged" method named in the farm's notifications. State
        /// of the wrong type is logged and dropped without raising the event.
        /// </summary>
        internal void OnFactoryChanged(object state)
        {
            if (!(state is TFactState))
            {
                FentetorException.AssertAndLog("State type is not " + typeof(TFactState).FullName, null);
                return;
            }

            // Checks for null because an event with no subscribers is null.
            if (FactoryChanged != null)
                FactoryChanged((TFactState)state);
        }

        /// <summary>
        /// Its name matches the farm's "OnObjectChanged" notification, which carries the object id
        /// and its state.
        /// </summary>
        internal void OnObjectChanged(string obj_id, object state)
        {
            if (!(state is TObjState))
            {
                FentetorException.AssertAndLog("State type is not " + typeof(TObjState).FullName, null);
                return;
            }

            if (ObjectChanged != null)
                ObjectChanged(obj_id, (TObjState)state);
        }

        /// <summary>
        /// Shuts down the caller, including the subscription that FactoryId set up.
        /// </summary>
        public void Dispose()
        {
            caller.Shutdown();
        }
    }
}
