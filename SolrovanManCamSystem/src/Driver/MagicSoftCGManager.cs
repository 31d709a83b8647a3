/*
 * Routes status events from one configured module on the event bus to a MagicSoftCG driver.
 * Activate builds the driver from Address, InpPort and OutPort, connects it, then subscribes to
 * the status event of TitrationModuleAddr, so all four properties must be set before Activate
 * runs. OnEvent filters incoming events by sender and type and hands matching ones to
 * ApplyTextData. ApplyTextData decodes a TitrationAction and, for each simple action, reconnects
 * if needed, writes its parameters and sends one driver command. Deactivate releases the driver
 * and the subscription.
 */
using System.Collections.Generic;

using Solrovan.Events;
using Solrovan.Sys;
using Solrovan.ManCamSystem.Objects;
using Solrovan.ManCamSystem.Objects.Driver;

namespace Solrovan.ManCamSystem.Driver
{
    public class MagicSoftCGManager : IEventEndPoint
    {
        /// <summary>
        /// The same name is used to subscribe in Activate and to match events in OnEvent, so both
        /// stay in step.
        /// </summary>
        private const string StatusEventName = "status";

        private IEventServerConnection EventSubscription;
        private MagicSoftCG titrationDrv;
        private string address = string.Empty;
        private int inpPort;
        private int outPort;
        /// <summary>
        /// Module and Host are used when subscribing, while Address is compared with the sender of
        /// each incoming event.
        /// </summary>
        private EvtAddress titrationModuleAddr; // Address of Titration module

        public MagicSoftCGManager()
        {

        }

        public string Address
        {
            get { return address; }
            set { address = value; }
        }

        public int InpPort
        {
            get { return inpPort; }
            set { inpPort = value; }
        }

        public int OutPort
        {
            get { return outPort; }
            set { outPort = value; }
        }

        public EvtAddress TitrationModuleAddr
        {
            get { return titrationModuleAddr; }
            set { titrationModuleAddr = value; }
        }

        #region Event EndPoint Realisation

        public void Activate()
        {
            // The driver takes the property values current at this moment, so later changes to the
            // properties do not reach an existing driver.
            titrationDrv = new MagicSoftCG(Address, InpPort, OutPort);
            // A failed connect is only logged: the subscription still goes ahead, and
            // ApplyTextData tries to connect again for each action.
            if (!titrationDrv.Connect())
            {
                DebugLog.DoDbgLog(GetType().Name, "Activate", "Can not connected with MagicSoftCG", EVT_LOG_TYPE.DL_ERROR);
            }

            EventSubscription = EventManager.Connect(this, "MagicSoftCGThread");
            // Requires TitrationModuleAddr to be set, since its Module and Host are read here.
            EventSubscription.Subscribe(StatusEventName, null, titrationModuleAddr.Module, titrationModuleAddr.Host);
        }

        /// <summary>
        /// Assumes Activate has run, because both titrationDrv and EventSubscription are used
        /// without null checks.
        /// </summary>
        public void Deactivate()
        {
            titrationDrv.Disconnect();
            EventSubscription.UnSubscribe();
            EventSubscription.Disconnect();
            EventSubscription = null;
        }

        public string EventEndPointName
        {
            get { return "MagicSoftManagerDriverPlugin"; }
        }

        public bool OnAcceptEvent(IEvent evt)
        {
            return true;
        }

        public IEvent OnEvent(IEvent evt)
        {
            // Drops events whose sender equals this endpoint's own name.
            if (evt.Sender == EventEndPointName)
                return null;

            // Only status events from the titration module's address reach the driver, and every
            // path returns null.
            if (evt.Sender == TitrationModuleAddr.Address && evt.Type == StatusEventName)
            {
                ApplyTextData(evt);
            }
            return null;
        }

        #endregion Event EndPoint Realisation

        private void ApplyTextData(IEvent evt)
        {
            // The simple actions are applied in the order the decoded action lists them.
            TitrationAction titAction = TitrationAction.PopFromEvent(evt);

            foreach (SimpleTitrationAction simplAction in titAction.SimpleActions)
            {
                // Reconnects by calling Disconnect and then Connect. If that fails, only this
                // action is skipped, and the next action tries again.
                if (!titrationDrv.IsConnected())
                {
                    titrationDrv.Disconnect();
                    if (!titrationDrv.Connect())
                    {
                        DebugLog.DoDbgLog(GetType().Name, "ApplyTextData", "Can not connected with MagicSoftCG", EVT_LOG_TYPE.DL_ERROR);
                        continue;
                    }
                }

                // Each parameter is written to the device before the command below is sent.
                foreach (KeyValuePair<string, string> param in simplAction.Params)
                {                    
                    titrationDrv.ChangeVariable(simplAction.DeviceId, param.Key, param.Value);
                }

                // Matching is by exact string. Any other value, including a different letter case,
                // falls through to Play. StopPlaylist is the only command that takes no device id.
                switch (simplAction.Cmd)
                {
                    case "On":
                        titrationDrv.Play(simplAction.DeviceId);
                        break;
                    case "Off":
                        titrationDrv.Stop(simplAction.DeviceId);
                        break;
                    case "FFW":
                        titrationDrv.FFW(simplAction.DeviceId);
                        break;
                    case "StartPlaylist":
                        titrationDrv.StartPlaylist(simplAction.DeviceId);
                        break;
                    case "StopPlaylist":
                        titrationDrv.StopPlaylist();
                        break;
                    default:
                        titrationDrv.Play(simplAction.DeviceId);
                        break;
                }
            }
        }
    }
}
