/*
 * Connects the player's event traffic to a metadata output. Activate picks the output by device
 * type: a TCP client for Omnia or an embedded HTTP server for Sound4. It also subscribes to
 * command events when they are enabled, and starts a timer that keeps asking the player for
 * progress notifications. OnEvent turns progress reports about the first playlist element, or
 * forwarded command bytes, into UpdateMetadata calls. Deactivate reverses these steps and must
 * follow Activate, because it uses the timer and subscription created there.
 */
using System;
using System.Text;
using System.Timers;

namespace Solrovan
{
    public class ProStreamPluginManager : Events.IEventEndPoint
    {
        private Events.IEventServerConnection EventSubscription;
        private string PluginId;
        private ProStreamParams StreamParams;

        /// <summary>
        /// Set once in Activate and shared by command and progress handling in OnEvent.
        /// </summary>
        private DataStream DataStream;

        private Timer TimerNotify;

        private const string EVENT_CMD_DU_CMD_OUT = "DU_CMD_OUT";
        private const string EVENT_ADDRESS_NOTIFY = "NOTIFY";
        private const string EVENT_ADDRESS_DU_MAN = "DU_MAN";
        private const string EVENT_ARG_DU_COM_NAME = "DU_COM_NAME";
        /// <summary>
        /// Only read and written around the command update in OnEvent, which restores it
        /// afterwards, so it keeps its initial null value.
        /// </summary>
        private string CmdDuElementTitle;

        public ProStreamPluginManager(string pluginId, ProStreamParams pars)
        {
            PluginId = pluginId;
            
            StreamParams = pars;
        }

        public void Activate()
        {
            if (StreamParams.StreamDeviceType == ProStreamDeviceType.Omnia)
            {
                DataStream = new DataStreamClient(StreamParams.IpAddress, StreamParams.Port);
            }
            else if (StreamParams.StreamDeviceType == ProStreamDeviceType.Sound4)
            {
                DataStream = new ProStreamServer(StreamParams.IpAddress, StreamParams.Port);
            }

            // Подписка
            EventSubscription = Events.EventManager.Connect(this, "ProStreamPluginManagerThread");

            // Для проигрывателя OMNIA.
            // Подписка на команды, рассылаемые Command Control
            if (StreamParams.EnableCmd)
            {
                // Without a main source id, the subscription is made with no source argument.
                // Otherwise there is one subscription per configured source: main first, and
                // reserve only if it is set.
                if (string.IsNullOrEmpty(StreamParams.MainCmdSourceId))
                {
                    EventSubscription.Subscribe(EVENT_CMD_DU_CMD_OUT, EVENT_ADDRESS_NOTIFY, EVENT_ADDRESS_DU_MAN);
                }
                else
                {
                    EventSubscription.Subscribe(EVENT_CMD_DU_CMD_OUT, EVENT_ADDRESS_NOTIFY, EVENT_ADDRESS_DU_MAN, StreamParams.MainCmdSourceId);
                    if (!string.IsNullOrEmpty(StreamParams.ReserveCmdSourceId))
                    {
                        EventSubscription.Subscribe(EVENT_CMD_DU_CMD_OUT, EVENT_ADDRESS_NOTIFY, EVENT_ADDRESS_DU_MAN, StreamParams.ReserveCmdSourceId);
                    }
                }
            }

            // Таймер обновления информации
            TimerNotify = new Timer(10000);
            // System.Timers.Timer raises Elapsed on a thread-pool thread every 10000 ms, with the
            // first tick 10000 ms after Start rather than immediately.
            TimerNotify.Elapsed += OnTimerNotifyTick;
            TimerNotify.Start();
        }

        public void Deactivate()
        {
            // Таймер обновления информации
            TimerNotify.Stop();

            // Подписка
            EventSubscription.Disconnect();
            EventSubscription = null;

            if (DataStream != null)
            {
                // Of the two outputs, only the Sound4 HTTP server implements IDisposable; the
                // Omnia client keeps no open socket between updates.
                if (DataStream is IDisposable)
                    (DataStream as IDisposable).Dispose();
            }
        }

        private void OnTimerNotifyTick(object source, ElapsedEventArgs e)
        {
            // Запрашиваем у проигрывателя информацию 
            SendAskNotify();
        }

        /// <summary>
        /// Запрашиваем у проигрывателя информацию, проигрывается она или нет
        /// </summary>
        private void SendAskNotify()
        {
            Events.IEvent evtOut = Events.EventManager.CreateFentetorEvent();

            // The sender is this manager's name, which OnEvent uses to ignore its own events.
            evtOut.Sender = EventEndPointName;
            evtOut.Type = "ASK_NOTIFY";
            evtOut.Receiver = StreamParams.PlayerId;
            evtOut.SetValue("NOTIFY_NAME", "PROGRESS");
            evtOut.SetValue("NOTIFY_MS", 20000);
            evtOut.SetValue("NOTIFY_DIRECT", 1);

            Events.EventManager.FireEvent(evtOut);
        }

        #region IEventEndPoint Members

        public string EventEndPointName
        {
            get { return PluginId; }
        }

        public bool OnAcceptEvent(Events.IEvent evt)
        {
            return true;
        }

        public Events.IEvent OnEvent(Events.IEvent evt)
        {
            if (evt.Sender == EventEndPointName)
            {
                return null;
            }

            // Команда, разосланная Command Control
            if (evt.Type == EVENT_CMD_DU_CMD_OUT)
            {
                // A missing DU_CMD value casts to null and is filtered out below.
                byte[] duCmd = (byte[])evt.GetValue("DU_CMD");
                bool send = true;
                // With a destination id configured, only commands whose DU_COM_NAME equals it are
                // forwarded; without one, every command passes.
                if (!string.IsNullOrEmpty(StreamParams.CmdDestinationId))
                {
                    string duComName = (string)evt.GetValue(EVENT_ARG_DU_COM_NAME);
                    send = StreamParams.CmdDestinationId == duComName;
                }
               
                if (send && (duCmd != null) && (duCmd.Length > 0))
                {
                    string oldTitle = CmdDuElementTitle;
                    // The bytes are decoded with Encoding.Default and prefixed with '%'. Because
                    // the field is null, bytes spelling ABC give the title %ABC, which is sent
                    // with an empty artist.
                    CmdDuElementTitle = CmdDuElementTitle + '%' + Encoding.Default.GetString(duCmd);
                    DataStream.UpdateMetadata("", CmdDuElementTitle);
                    CmdDuElementTitle = oldTitle;
                }
            }

            // Событие от проигрывателя
            if (evt.Sender == StreamParams.PlayerId)
            {
                // Получаем из события событие прогресса проигрывателя.
                var progress = evt.FindNode("PROGRESS");
                // Player events without a PROGRESS node, with zero elements, or without ELEM_0 are
                // ignored.
                if (progress == null)
                {
                    return null;
                }

                // Получаем кол-во элементов (План воспроизведения)
                int progressElems = Convert.ToInt32(progress.GetValue("ELEMS"));
                if (progressElems == 0)
                {
                    return null;
                }

                var elem_0 = progress.FindNode("ELEM_0");
                if (elem_0 == null)
                {
                    return null;
                }

                // Получаем имя трека
                string nameOfElel = Convert.ToString(elem_0.GetValue("NAME"));
                string trackArtist = Convert.ToString(elem_0.GetValue("ARTIST"));

                // ELEM_TYPE is cast straight to MediaType, so the integer must match the enum's
                // values for the filter below to accept it.
                MediaType mediaType = (MediaType)Convert.ToInt32(elem_0.GetValue("ELEM_TYPE"));

                // An empty MediaTypes list, as when no metadata_elems line was configured, filters
                // out every element.
                if (!StreamParams.MediaTypes.Contains(mediaType))
                    return null;

                DataStream.UpdateMetadata(trackArtist, nameOfElel);
            }

            return null;
        }

        #endregion
    }
}
