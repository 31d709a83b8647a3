/*
 * Drives a demo panel over the event bus. SetSite must run first: it stores the site whose
 * UniqueId names this endpoint and signs each event, and it subscribes to HOST_CONNECTED. When the
 * host named by Dst connects, a background thread fires a FLASH_METHOD event each pass to redraw
 * element s03. Every 30th pass it also fires a FLASH_PROPERTY event that swaps the text and
 * background of Text1 and Text2. Shutdown sets Stop and waits for that thread.
 */
using System;
using System.Threading;
using System.Linq;
using System.Globalization;

using Solrovan;
using Solrovan.Sys;
using Solrovan.Events;
using Solrovan.Plugins;


namespace Infopanel
{
    public class Demo : IBasePlugin, IConfigMember, IConfigPart, IEventEndPoint
    {
        public Demo() { }

        IPluginSite PluginSite = null;
        /// <summary>
        /// Holds the send thread, so a later HOST_CONNECTED can tell whether one is still alive and
        /// Shutdown can wait on it.
        /// </summary>
        Thread SendLoop = null;
        IEventServerConnection EventSubscription = null;
        /// <summary>
        /// The send loop checks this once per pass, so after it is set the loop ends once its
        /// current pass and 100 ms sleep are done.
        /// </summary>
        bool Stop = false;

        public void SetSite(IPluginSite site)
        {
            PluginSite = site;

            DebugLog.DoDbgLog("MAIN", "Plugins", PluginSite.UniqueId, EVT_LOG_TYPE.DL_OK);

            EventSubscription = EventManager.Connect(this, "test_thread");
            EventSubscription.Subscribe("HOST_CONNECTED", null, null);

            // Turns off logging for the two event types the send loop fires, one of them on every
            // pass.
            EventManager.DisableLog("FLASH_METHOD", "", "");
            EventManager.DisableLog("FLASH_PROPERTY", "", "");
        }

        public bool ProcessConfig(string[] strings)
        {
            return true;
        }

        public void ConfigFinished() { }

        string Dst = "PanelDemo";

        void SetFlashProp(IEvent evt, string id, string prop, string val)
        {
            IValueContainer Setter = evt.CreateNode(id, "");
            Setter.SetValue(prop, val);
        }

        void CallFlashFunc(IEvent evt, string id, string func, object[] args)
        {
            // Builds a node for the element with a child named after the function. Arguments go
            // under it as a0, a1 and so on, formatted with the invariant culture so a double such
            // as -39.5 is written with a dot; null args leaves the function node empty.
            IValueContainer Func = evt.CreateNode(id, "").CreateNode(func, "");
            if (args != null)
            {
                for (int i = 0; i < args.Length; i++)
                {
                    Func.SetValue("a" + i, Convert.ToString(args[i], CultureInfo.InvariantCulture));
                }
            }
        }

        public bool OnAcceptEvent(IEvent evt)
        {
            return true;
        }

        public string EventEndPointName
        {
            get { return PluginSite.UniqueId; }
        }

        public IEvent OnEvent(IEvent evt)
        {
            switch (evt.Type)
            {
                case "HOST_CONNECTED":
                    OnOtherHostConnected(evt);
                    break;
            }

            // Only HOST_CONNECTED is acted on, and every event gets a null reply.
            return null;
        }

        void OtherThread()
        {
            double x = -40;
            
            double delta = 0.5;
            int n = -1;
            int last = 0;
            while (!Stop)
            {
                IEvent PlayRequest = EventManager.CreateFentetorEvent();
                PlayRequest.Receiver = "/" + Dst + ".Main";
                PlayRequest.Sender = PluginSite.UniqueId;
                PlayRequest.Type = "FLASH_METHOD";

                // x moves by 0.5 per pass and reverses at 0 and at -60, so from -40 it climbs to
                // 0, falls to -60, then climbs again. On the first pass x is -39.5, giving the
                // arguments -39.5, -20.5, -33.5 and -14.5.
                x += delta;
                if (x >= 0 || x <= -60)
                {
                    delta = -delta;
                }
                CallFlashFunc(PlayRequest, "s03", "DrawIndicator", new object[] { x, -60-x, x + 6, (-60 - x) + 6 });
                EventManager.FireEvent(PlayRequest);

                Thread.Sleep(100);

                int N = 30;

                // n starts at -1, so the update fires on the first pass and then on every 30th
                // pass, and last flips each time; the first update therefore uses the values
                // chosen when last is 1.
                if (((++n) % N) == 0)
                {
                    last = 0 == last ? 1 : 0;

                    IEvent Request = EventManager.CreateFentetorEvent();
                    Request.Receiver = "/" + Dst + ".Main";
                    Request.Sender = PluginSite.UniqueId;
                    Request.Type = "FLASH_PROPERTY";

                    SetFlashProp(Request, "Text1", "htmlText", last == 0 ? "просто текст" : "<p align='left'>Выравнен <b>влево</b></p><p align='right'>Выравнен <b>вправо</b></p><p align='center'>По <b>центру</b></p>");
                    SetFlashProp(Request, "Text2", "htmlText", last == 0 ? "просто текст" : "<p align='left'>Выравнен <b>влево</b></p><p align='right'>Выравнен <b>вправо</b></p><p align='center'>По <b>центру</b></p>");

                    SetFlashProp(Request, "Text1", "opaqueBackground", last == 0 ? "null" : "0x7F0000");
                    SetFlashProp(Request, "Text2", "opaqueBackground", last == 0 ? "0x00007f" : "0x007F00");

                    EventManager.FireEvent(Request);
                }
            }
        }

        public void Shutdown()
        {
            Stop = true;

            if (SendLoop != null)
            {
                // Waits at most 3000 ms for the loop to finish before logging and clearing the
                // site.
                SendLoop.Join(3000);
            }

            DebugLog.DoDbgLog("MAIN", "Plugins", "Shutdown:" + PluginSite.UniqueId, EVT_LOG_TYPE.DL_OK);

            PluginSite = null;
        }

        void OnOtherHostConnected(IEvent evt)
        {
            // A missing HOST_NAME becomes an empty string, which never equals Dst.
            string Host = Convert.ToString(evt.GetValue("HOST_NAME") ?? "");

            DebugLog.DoDbgLog("MAIN", "Plugins", "Connected:" + Host, EVT_LOG_TYPE.DL_OK);

            // Only a connect from the host named Dst starts the send thread; a send thread that
            // is still running is not started again.
            if (Dst == Host && (SendLoop == null || !SendLoop.IsAlive))
            {
                SendLoop = new Thread(OtherThread);
                SendLoop.Start();
            }
        }
    }
}
