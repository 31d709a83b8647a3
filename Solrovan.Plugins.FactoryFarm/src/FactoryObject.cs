/*
 * Wraps one factory extender that the farm creates. When the factory implements the advanced
 * interface, it hooks the factory's ObjectChanged and FactoryChanged events and forwards each
 * change to the owning FactoryFarm with the factory's UID added. The farm then sends that change
 * out as a notification.
 */
using System;
using System.Reflection;
using D3API.Common;

namespace Solrovan.Plugins
{

    internal class FactoryObject
    {
        public IUnique FactoryImpl;
        public FactoryFarm Owner;

        public void OnFactoryChange(object state)
        {
            Owner.OnFactoryChange(FactoryImpl.UID, state);
        }

        public void OnObjectChange(string id, object state)
        {
            Owner.OnObjectChange(FactoryImpl.UID, id, state);
        }

        /// <summary>
        /// Tests the runtime type, not the declared type, against the open generic
        /// IManagedFactoryAdv&lt;,,,&gt;, because the four type arguments are unknown here.
        /// </summary>
        private bool IsAdvanced
        {
            get {
                return GenericTypeHelper.IsTypeNestGenericInterface(FactoryImpl.GetType(),
                                                                    typeof(IManagedFactoryAdv<,,,>));
            }
        }

        public FactoryObject(FactoryFarm owner, object impl)
        {
            Owner = owner;
            FactoryImpl = (IUnique)impl;
            // Runs last because the forwarded handlers use both Owner and FactoryImpl.
            Subscribe();
        }

        void Subscribe()
        {
            if (!IsAdvanced)
                return;

            // Events are found by their literal names, so renaming them in IManagedFactoryAdv
            // breaks forwarding.
            var ei = FactoryImpl.GetType()
                .GetEvent("ObjectChanged", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

            // The event type is Action<string, TObjState>, but the handler takes object.
            // CreateDelegate binds the method to the concrete event type, which works because
            // TObjState is a reference type.
            ei.AddEventHandler(FactoryImpl, Delegate.CreateDelegate(ei.EventHandlerType, this, new Action<string, object>(OnObjectChange).Method));

            ei = FactoryImpl.GetType()
                .GetEvent("FactoryChanged", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

            ei.AddEventHandler(FactoryImpl, Delegate.CreateDelegate(ei.EventHandlerType, this, new Action<object>(OnFactoryChange).Method));
        }
    }


}
