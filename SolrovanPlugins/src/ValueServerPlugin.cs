/*
 * Keeps the latest SET_VALUE:<id> event for each value id and answers other plugins' requests
 * through the event manager. OnEvent dispatches on the Type prefix. SET_VALUE stores the event,
 * GET_VALUE replies with the stored event or an empty one, and SET_VALUE_OPTIONS switches caching
 * for an id on or off. GET_INFO copies the cache and hands the copy to SendInfo, which builds a
 * SET_INFO summary on a new thread. ValuesData and NotStoreValues are shared by these paths and
 * are changed while holding the monitor of ValuesData, and SetSite must run first so that the
 * connection and EventEndPointName exist.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml;
using System.Linq;
using System.Windows.Forms;
using Solrovan.Events;
using NetHelpers.Localized;

namespace Solrovan.Plugins
{
    using LocalizedCategory = Solrovan.Helpers.LocalizedCategoryAttribute;

    [LocalizedDisplayName("txt_Value_server", typeof(Properties.Resource))]
    [Solrovan.Helpers.LocalizedHelpURI("url_ValueServerHelp", typeof(Properties.Resource))]
    [Solrovan.Helpers.LocalizedDescription("txt_Value_server_descr", typeof(Properties.Resource))]
    [LocalizedCategory("txt_Category_Value_Server", typeof(D3API.Common.Properties.Resources))]
    public partial class ValueServer : IBasePlugin, 
        IConfigMember, IEventEndPoint
    {
        // Идентификатор в журнале событий
        const string log_sub_id = "ValueServer";

        /// <summary>
        /// Turned on by the config line "log true". While it is false, every debug-log call in this
        /// class is skipped.
        /// </summary>
        bool logWrite = false; 
                        
        // Параметры плагина
        IPluginSite PluginSite;
        
        // Подписка на сообщения от сервера
        IEventServerConnection EventSubscription;

        public ValueServer() : base()
        {
        }

        // Задать параметры плагина
        public void SetSite(IPluginSite site)
        {
            // Сохраняем указатель на сайт
            PluginSite = site;

            // Подключаемся к серверу событий
            EventSubscription = EventManager.Connect(this, "PluginThread");
        }

        // Запрос окончания работы плагина
        public void Shutdown()
        {
            // Отключаемся от сервера событий
            EventSubscription.Disconnect();
            EventSubscription = null;
            PluginSite = null;
        }

        // Конец передачи параметров из конфигурационного файла
        public void ConfigFinished()
        {
        }

        // Прием параметров из конфигурационного файла
        public bool ProcessConfig(string[] strings)
        {
            try
            {
                bool result = false;
                // The key is compared in lower case, so LOG and log match. An empty or null array
                // throws inside the try, and the method returns false.
                string s = strings[0].ToLower();

                // Only "log" is known, and any other key leaves result false.
                switch (s)
                {
                    case "log":
                        {
                            if (strings.Length != 2)
                                return false;

                            // For example, ["log","true"] sets logWrite to true and returns true.
                            // ["log","yes"] fails to parse, leaves logging off and returns false.
                            result = Boolean.TryParse(strings[1], out logWrite);
                            if (!result)
                                logWrite = false;
                        }break;
                }

                return result;
            }
            catch
            {
                return false;
            }
        }

        // Значения будут храниться в массиве
        private volatile List<string> NotStoreValues = new List<string>();

        /// <summary>
        /// Maps a value id to the last SET_VALUE event received for it. SET_VALUE_OPTIONS removes
        /// ids listed in NotStoreValues from this map, and its monitor is the lock used for both
        /// collections.
        /// </summary>
        private volatile Dictionary<string, IValueContainer> ValuesData = new Dictionary<string, IValueContainer>();

        private AutoResetEvent lockEvent = new AutoResetEvent(true);

        // Идентификатор получателя событий
        public string EventEndPointName
        {
            // Reads the site, so it is valid only between SetSite and Shutdown.
            get { return PluginSite.UniqueId; }
        }

        // Запрос на передачу события
        public bool OnAcceptEvent(IEvent evt)
        {
            // Разрешаем передачу всех событий
            return true;
        }

        // Обработка события
        public IEvent OnEvent(IEvent incoming)
        {   
            // Запрос на получение значений и информации
            if (incoming.Type.StartsWith("GET_INFO"))
            {
                // Копируем коллекцию, чтобы отпустить ее как можно раньше
                Dictionary<string, IValueContainer> copyValuesData = null;

                bool lockTaken = false;

                try
                {
                    Monitor.Enter(ValuesData, ref lockTaken);
                    // Only the dictionary is new; the stored events themselves are shared between
                    // the copy and the live map.
                    copyValuesData = new Dictionary<string, IValueContainer>(ValuesData);
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(ValuesData);
                    }
                }

                // The Condition value is cast to string, so a value of another type throws
                // InvalidCastException. Null or empty means SendInfo applies no filter, and the
                // answer leaves as SET_INFO rather than as a return value.
                SendInfo(incoming.Sender, (string)((IValueContainer)incoming).GetValue("Condition"), copyValuesData);
            }

            // Запрос на получение значения
            if (incoming.Type.StartsWith("GET_VALUE"))
            {
                // Извлекаем запрашиваемое значение
                string[] valueData = incoming.Type.Split(':');

                // "GET_VALUE:PLAYER1" splits into two parts. "GET_VALUE" alone or "GET_VALUE:a:b"
                // is rejected, logged when logWrite is on, and answered with null.
                if (valueData.Length != 2)
                {
                    // Выводим в журнал кривое прошение
                    if (logWrite)
                        Sys.DebugLog.DoDbgLog("MAIN", log_sub_id, "The event GET_VALUE with incorrect Type value: " + incoming.Type, Sys.EVT_LOG_TYPE.DL_TEXT);

                    return null;
                }
   
                // The id is trimmed, so "GET_VALUE: PLAYER1 " asks for PLAYER1.
                string valueId = valueData[1].Trim();

                // проверяем есть ли нужное значение, если есть - выдаем его. Если нет или его нужно обновить, то делаем запрос
                bool lockTaken = false;

                try
                {
                    Monitor.Enter(ValuesData, ref lockTaken);
                    IEvent outgoing = null;
                    // Ids that are unknown or marked not-to-store get a fresh, empty
                    // SET_VALUE:<id> event, so the requester receives a reply of the same type
                    // either way.
                    if (NotStoreValues.Contains(valueId) || ValuesData.ContainsKey(valueId) == false)
                    {
                        outgoing = EventManager.CreateFentetorEvent();
                        outgoing.Type = "SET_VALUE" + ":" + valueId;
                    }
                    else
                    {
					    // The stored event object itself is sent. Its Receiver and Sender are
					    // overwritten below, so the cached entry keeps the addressing of the last
					    // reply.
					    outgoing = (IEvent)ValuesData[valueId];
					}

                    outgoing.Receiver = incoming.Sender;
                    outgoing.Sender = EventEndPointName;

                    // Передаем событие основной ветви программы
                    if (!EventManager.FireEvent(outgoing))
                    {
                        // Выводим в журнал сообщение о неудаче
                        if (logWrite)
                            Sys.DebugLog.DoDbgLog("MAIN", log_sub_id, "Event type SET_VALUE not sended to " + incoming.Sender + ". Value ID is " + valueId, Sys.EVT_LOG_TYPE.DL_TEXT);
                    }
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(ValuesData);
                    }
                }

                return null;
            }

            // Запрос на изменение опций
            if (incoming.Type.StartsWith("SET_VALUE_OPTIONS"))
            {
                // Привязка ValueID
                string valueId = (string)((IValueContainer)incoming).GetValue("ValueId");

                // Опция хранения значения
                object storeValue = ((IValueContainer)incoming).GetValue("StoreValue");

                // Caching stays on when StoreValue is missing or equals 1; for example, 0 or 2
                // turns it off. A value that Convert.ToInt32 cannot convert throws before the lock
                // is taken.
                bool isStoreValue = (storeValue == null) || (Convert.ToInt32(storeValue) == 1);
 
                bool lockTaken = false;

                try
                {
                    Monitor.Enter(ValuesData, ref lockTaken);

                    if (isStoreValue)
                    {
                        // Re-enabling restores nothing, and the id is cached again from its next
                        // SET_VALUE.
                        NotStoreValues.Remove(valueId);
                    }
                    else
                    {
                        // The check keeps the list free of duplicates. The cached event is then
                        // dropped, so GET_VALUE falls back to an empty reply.
                        if (NotStoreValues.Contains(valueId) == false)
                        {
                            NotStoreValues.Add(valueId);
                        }

                        ValuesData.Remove(valueId);
                    }
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(ValuesData);
                    }
                }

                // This return matters because SET_VALUE_OPTIONS also starts with SET_VALUE and
                // would otherwise fall into the storing branch below.
                return null;
            }

            // Запрос на обновление значения
            if (incoming.Type.StartsWith("SET_VALUE"))
            {
                // Извлекаем обновляемое значение
                string[] valueData = incoming.Type.Split(':');

                // The same two-part rule as GET_VALUE applies, but the id after the colon is used
                // untrimmed, so "SET_VALUE: X" is stored under " X".
                if (valueData.Length != 2)
                {
                    // Выводим в журнал кривое прошение
                    if (logWrite)
                        Sys.DebugLog.DoDbgLog("MAIN", log_sub_id, "The event GET_VALUE with incorrect Type value: " + incoming.Type, Sys.EVT_LOG_TYPE.DL_TEXT);

                    return null;
                }
   
                string valueId = valueData[1];
                // Events for ids marked not-to-store are dropped without a reply.
                if(NotStoreValues.Contains(valueId) == false)
                {
                    // регистрируем событие
                    IValueContainer evt = (IValueContainer)incoming;
                    bool lockTaken = false;

                    try
                    {
                        Monitor.Enter(ValuesData, ref lockTaken);
                        if (valueId == null)
                        {
                            ValuesData.Remove(valueId);
                        }
                        else if (!ValuesData.ContainsKey(valueData[1]))
                        {
                            // Adding when the id is absent and assigning otherwise both leave the
                            // newest event as the entry for that id.
                            ValuesData.Add(valueId, evt);
                        }
                        else
                        {
                            ValuesData[valueId] = evt;
                        }
                    }
                    finally
                    {
                        if (lockTaken)
                        {
                            Monitor.Exit(ValuesData);
                        }
                    }
                }
            }
       
            // Every path returns null, and any reply leaves through FireEvent.
            return null;
        }

        /// <summary>
        /// Отправляет несколько значений передаваемых через копию коллекции
        /// </summary>
        /// <param name="receiver">Получатель</param>
        /// <param name="condition">Условие отбора значений</param>
        /// <param name="copyValuesData">Копия коллекции со значениями</param>
        private void SendInfo(string receiver, string condition, Dictionary<string, IValueContainer> copyValuesData)
        {
            // если пусто, то не запускаем поток.
            if(   copyValuesData == null 
               || copyValuesData.Count == 0)
                return;

            // An empty or null copy sends nothing. Otherwise a new thread builds and fires one
            // SET_INFO event, so OnEvent returns without waiting for it.
            Thread t = new Thread( () =>
            {
                // The event is created before filtering, so it is fired even when no entry passes
                // and then carries no VALUE_ nodes. A failure to fire is only logged.
                IEvent values = EventManager.CreateFentetorEvent();
                values.Type = "SET_INFO";
                values.Receiver = receiver;
                values.Sender = EventEndPointName;
            
                // The loop walks the copy, so entries added after GET_INFO are not picked up, but
                // each entry's stored state is re-read from the live collections.
                Dictionary<string, IValueContainer>.KeyCollection keys = copyValuesData.Keys;
                foreach (var key in keys)
                {
                    IValueContainer valueNode = copyValuesData[key];

                    if (valueNode != null)
                    {
                        // A failure while handling one entry is swallowed, and the loop moves on
                        // to the next entry.
                        try
                        {
                            // Reads the live collections under the lock; a value removed after
                            // the copy is reported as not stored.
                            bool storeValue;
                            lock (ValuesData)
                            {
                                storeValue = NotStoreValues.Contains(key) ? false : ValuesData.ContainsKey(key);
                            }

                            // With a condition, an entry is kept only if it is still stored and
                            // FindNode(condition) finds a node in it. Without a condition, every
                            // non-null entry is reported, with StoreValue 0 if it was removed
                            // after the copy.
                            if (string.IsNullOrEmpty(condition) == false)                        
                            {
                                if (storeValue == false || valueNode.FindNode(condition) == null)
                                {
                                    valueNode = null;
                                }
                            }
                    
                            // Each kept entry becomes a node VALUE_<id> holding only ValueId and
                            // StoreValue, not the stored data. For example, a stored PLAYER1
                            // yields VALUE_PLAYER1 with ValueId PLAYER1 and StoreValue 1.
                            if (valueNode == null)
                                continue;

                            // Each value goes in its own node, VALUE_<id>.
                            IValueContainer value = ((IValueContainer)values).CreateNode("VALUE_" + key, key);

                            // ID, чтобы значение можно было определить на клиентской стороне
                            value.SetValue("ValueId", key);
                            // Опцию о том, хранятся ли значения.
                            value.SetValue("StoreValue", storeValue == true ? 1 : 0);
                        }
                        catch
                        {
                        }
                    }
                }

                // Передаем событие основной ветви программы
                if (EventManager.FireEvent(values) == false)
                {
                    // Выводим в журнал сообщение о неудаче
                    if (logWrite)
                        Sys.DebugLog.DoDbgLog("MAIN", log_sub_id, "Event type SET_INFO not sended to " + receiver + ".", Sys.EVT_LOG_TYPE.DL_TEXT);
                }

                return;
            });

            // Стартуем поток
            t.Start();
        }
    }
}
