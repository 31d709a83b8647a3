/*
 * Hosts a plugin that passes titration commands from the event bus to a playout driver and reports
 * the driver's replies back as status events. The plugin host calls ProcessConfig once per
 * configuration line and then ConfigFinished, which activates OradDriverManager; Shutdown
 * deactivates it. On activation the manager creates the driver, subscribes to the titration
 * module's status events, connects, and starts a background thread that reconnects whenever the
 * link drops. Events from the titration module are unpacked into simple actions and sent to the
 * driver, and each list of driver replies is wrapped into one status event addressed back to the
 * titration module.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using Solrovan.Plugins;
using System.ComponentModel;
using System.Threading;
using Solrovan.Events;
using Solrovan.Sys;
using Solrovan.ManCamSystem.Objects;
using Solrovan.ManCamSystem.Objects.Driver;

namespace Solrovan.ManCamSystem.Driver
{
    [Browsable(false)]
    public class OradDriverPlugin : Solrovan.Plugins.IBasePlugin, IConfigMember, IConfigPart
    {
        IPluginSite PluginSite;
        private OradDriverManager driverManager = new OradDriverManager();

        public OradDriverPlugin()
        {
        }

        #region IBasePlugin Members

        public void SetSite(IPluginSite environment)
        {
            this.PluginSite = environment;
        }

        public void Shutdown()
        {
            driverManager.Deactivate();
            this.PluginSite = null;
        }

        #endregion

        #region IConfigMember Members
        /// <summary>
        /// Takes one configuration line as key and value; the key is matched case-insensitively,
        /// unknown keys are ignored and the result is always true. For a known key, a line without
        /// a second entry throws on strings[1], and a non-numeric port makes Convert.ToInt32 throw.
        /// </summary>
        public bool ProcessConfig(string[] strings)
        {
            switch (strings[0].ToLower( ))
            {
            case "ip":
                this.driverManager.Address = strings[1];
                break;
            case "port":
                this.driverManager.Port = Convert.ToInt32(strings[1]);
                break;
            case "titrationmoduleaddr":
                driverManager.TitrationModuleAddr = new Solrovan.Events.EvtAddress(strings[1]);
                break;
            }
            return true;
        }

        /// <summary>
        /// Runs after all configuration lines, so Address, Port and TitrationModuleAddr must be set
        /// by now; Activate dereferences TitrationModuleAddr and throws if it was never configured.
        /// </summary>
        public void ConfigFinished()
        {
            driverManager.Activate();
        }
        #endregion
    }

    public class OradDriverManager : IEventEndPoint
    {
        private const string StatusEventName = "status";

        #region Private Member
        private Orad3dPlay Orad3dPlayDriver;
        private IEventServerConnection EventSubscription;
        /// <summary>
        /// Set by Deactivate and polled by the reconnect thread, which only sees the change between
        /// its 3-second sleeps.
        /// </summary>
        private bool StopCheckConnected = false;
        private Thread ConnectingThread;
        #endregion

        #region Public Property
        private string address = string.Empty;
        public string Address
        {
            get { return address; }
            set { address = value; }
        }

        private int port;
        public int Port
        {
            get { return port; }
            set { port = value; }
        }

        private EvtAddress titrationModuleAddr;
        public EvtAddress TitrationModuleAddr
        {
            get { return titrationModuleAddr; }
            set { titrationModuleAddr = value; }
        }
        #endregion

        public OradDriverManager() 
        {
        }

        /// <summary>
        /// Order matters: the reply handler is attached before Connect so replies arriving right
        /// after connecting reach it, and the subscription exists before traffic starts. The
        /// reconnect thread starts last and keeps retrying if this first Connect fails.
        /// </summary>
        public void Activate()
        {
            Orad3dPlayDriver = new Orad3dPlay( this.Address, this.Port );
            Orad3dPlayDriver.OnOradExecutedResultList += new ExecutedResultList( OnOradExecutedResultList );

            EventSubscription = EventManager.Connect( this, "OradDriverThread" );
            EventSubscription.Subscribe( StatusEventName, null, titrationModuleAddr.Module, titrationModuleAddr.Host );
            
            Orad3dPlayDriver.Connect();

            this.StopCheckConnected = false;
            this.ConnectingThread = new Thread( this.CheckOrad3dPlayDriverConnected );
            this.ConnectingThread.Start();
        }

        /// <summary>
        /// Stops the reconnect loop and waits at most 5000 ms for the thread to end, then detaches
        /// the reply handler and drops the event-bus subscription. Removing a freshly built
        /// delegate works because delegate equality compares target and method. Activate must have
        /// run first, or the driver field is null.
        /// </summary>
        public void Deactivate()
        {
            this.StopCheckConnected = true;
            if ( this.ConnectingThread != null && this.ConnectingThread.ThreadState == ThreadState.Running )
            {
                this.ConnectingThread.Join( 5000 );
            }

            Orad3dPlayDriver.OnOradExecutedResultList -= new ExecutedResultList( OnOradExecutedResultList );

            EventSubscription.UnSubscribe();
            EventSubscription.Disconnect();
            EventSubscription = null;
        }

        /// <summary>
        /// Checks the driver every 3000 ms; each time it reports not connected, an error is logged
        /// and Connect is retried, so a 10-second outage sees about three or four retries.
        /// </summary>
        private void CheckOrad3dPlayDriverConnected()
        {
            while( !StopCheckConnected )
            {
                if( !Orad3dPlayDriver.IsConnected() )
                {
                    DebugLog.DoDbgLog( "ManCamSystem", "OradDriverManager", "Connection with Orad3dPlay lost", EVT_LOG_TYPE.DL_ERROR );
                    Orad3dPlayDriver.Connect();
                }

                Thread.Sleep(3000);
            }
        }

        #region IEventEndPoint Members
        public string EventEndPointName
        {
            get { return "OradDriverManagerPlugin"; }
        }

        public bool OnAcceptEvent(IEvent evt)
        {
            return true;
        }

        /// <summary>
        /// Always returns null, so no reply event goes back. Events carrying this manager's own
        /// name as Sender, such as the status events it fires, are skipped first; anything not sent
        /// from the titration module's address is then dropped.
        /// </summary>
        public IEvent OnEvent(IEvent evt)
        {
            if( evt.Sender == this.EventEndPointName )
            {
                return null;
            }

            if( evt.Sender != this.titrationModuleAddr.Address )
            {
                return null;
            }

            SendCommandToDriver(evt);

            return null;
        }
        #endregion

        /// <summary>
        /// Commands arriving while the driver is disconnected are discarded, not queued. Otherwise
        /// the event is unpacked and its simple actions are sent one by one in list order.
        /// </summary>
        void SendCommandToDriver(IEvent evt)
        {
            if( !Orad3dPlayDriver.IsConnected() )
            {
                return;
            }

            var titrationAction = TitrationAction.PopFromEvent( evt );
            foreach( var action in titrationAction.SimpleActions )
            {
                this.Orad3dPlayDriver.SendData( action );
            }
        }

        /// <summary>
        /// Called by the driver with a batch of reply strings; all of them go into one status
        /// event, one executed_collect node per reply holding the string under msg, so three
        /// replies give three nodes. An empty batch still fires an event with no nodes.
        /// </summary>
        void OnOradExecutedResultList( List<string> replyCollection )
        {
            IEvent evt = EventManager.CreateFentetorEvent();
            evt.Sender = this.EventEndPointName;
            evt.Type = StatusEventName;
            evt.Receiver = this.titrationModuleAddr.Address;

            foreach( var item in replyCollection )
            {
              var node = evt.CreateNode( "executed_collect", "" );
              node.SetValue( "msg", item );
            }
            EventManager.FireEvent( evt );
        }
    }
}
