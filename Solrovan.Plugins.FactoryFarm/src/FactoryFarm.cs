using System;
using System.Collections.Generic;
using Solrovan.Events;
using System.Linq;
using D3API.Common.Plugin;

namespace Solrovan.Plugins
{
    [DependsFrom(typeof(ExternalPlugin))]
#if !DEBUG
    [System.ComponentModel.Browsable(false)]
#endif

    [Extender("KernelPlugins")]
    public class FactoryFarm : BasePlugin, IEventEndPoint, IUid, IConfigPart
    {
        IExtensionPoint ExtensionPoint;
        IExtenderSet Extenders;
        List<FactoryObject> Factories;
        IEventServerConnection Events;

        public FactoryFarm()
        {
        }

        protected override void OnCreate()
        {
            ExtensionPoint = SolrovanEnvironment.PluginManagerImpl.DefineExtensionPoint("FactoryFarm", typeof(IManagedFactory<>));
        }


        public void ConfigFinished()
        {
            Extenders = ExtensionPoint.CreateExtenders(this.Site.UniqueId);
            Factories = new List<FactoryObject>();
            foreach (var item in Extenders)
                Factories.Add(new FactoryObject(this, item));
            Events = D23Environment.EventManagerImpl.Connect(this, "FactoryFarm");
        }


        protected override void OnShutdown()
        {
            if (Extenders != null)
            {
                Extenders.Shutdown();
                Factories.Clear();
                ExtensionPoint.Shutdown();
                Events.Disconnect();
            }
        }

        /// <summary>
        /// The remote factories call and hear the farm at its UID, "FactoryFarm".
        /// </summary>
        public string EventEndPointName
        {
            get
            {
                return UID;
            }
        }

        public bool OnAcceptEvent(IEvent evt)
        {
            return false;
        }

        public IEvent OnEvent(IEvent incoming)
        {
            if (incoming.Type != "evt_method_protocol")
                return null;

            EvtMethodCaller caller = new EvtMethodCaller();
            var result = caller.DoCall(incoming, FactoryLocator);
            if (result != null)
            {
                caller.AddKnownType(result.GetType());
                return caller.ReturnEvent(EventEndPointName, incoming.Sender, result);
            }

            return null;



        }

        object FactoryLocator(string id)
        {
            return Extenders.Cast<IUnique>().FirstOrDefault(x => x.UID == id);
        }

        public string UID
        {
            get
            {
                return "FactoryFarm";
            }
            set
            {
                throw new NotSupportedException();
            }
        }


        internal void OnFactoryChange(string factory_uid, object state)
        {
            EvtMethodCaller caller = new EvtMethodCaller();
            caller.AddKnownType(state.GetType());
            caller.Notify(UID, factory_uid, "OnFactoryChanged", state);
        }

        internal void OnObjectChange(string factory_uid, string obj_id, object state)
        {

            EvtMethodCaller caller = new EvtMethodCaller();
            caller.AddKnownType(state.GetType());
            caller.Notify(UID, factory_uid, "OnObjectChanged", obj_id, state);
        }
    }
}
