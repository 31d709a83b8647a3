using System.Collections.Generic;
using Solrovan.Plugins;
using Solrovan.Events;
using Solrovan.Sys;


namespace PluginHelpers
{
    /// <summary>
    /// Простой плагин компонент. 
    /// </summary>
    /// <remarks>
    /// <para>
    /// Для простого типового плагина выполнено большая часть от 
    /// деталей не связанных с событиями.
    /// </para>
    /// </remarks>
    public class TypicalPlugin : IBasePlugin, IConfigMember, IConfigPart, IEventEndPoint
    {
        /// <summary>
        /// Контекст выполнения компонента.
        /// </summary>
        protected IPluginSite PluginSite;
        /// <summary>
        /// Интерфейс через который будет доступ к менеджеру событий.
        /// </summary>
        protected IEventServerConnection EvtMngr;
        /// <summary>
        /// Имя потока обработки событий
        /// </summary>
        protected string EventNotifyThreadName = "PluginThread";

        /// <summary>
        /// Параметры конфигурации плагина.
        /// </summary>
        protected Dictionary<string, string> ConfigParams = new Dictionary<string, string>();

        /// <summary>
        /// Метод IConfigMember-а - установка контекста.
        /// </summary>
        /// <param name="site">Контекст, в котором должен функционировать 
        /// плагин.</param>
        /// 
        public virtual void SetSite(IPluginSite site)
        {
            // The site is stored before connecting, because EventEndPointName reads PluginSite.
            // The connection uses EventNotifyThreadName, so a subclass must change that name
            // before SetSite.
            this.PluginSite = site;

            // Подключаемся к посреднику.
            this.EvtMngr = EventManager.Connect(this, this.EventNotifyThreadName);
        }

        /// <summary>
        /// Метод IConfigMember-а - финальная команда.
        /// </summary>
        public virtual void Shutdown()
        {
            // Отключаемся от посредника.
            if (EvtMngr != null)
                EvtMngr.Disconnect();
            // Both references are cleared, so a second Shutdown does not disconnect again.
            EvtMngr = null;
            this.PluginSite = null;
        }

        /// <summary>
        /// Метод IConfigMember-а - разбор конфигурации.
        /// </summary>
        ///
        /// <remarks>
        /// <para>
        /// Параметры, объявленные в ConfigParams, инициализируются значениями из конфигурации.
        /// Если в конфигурации указан параметр, которого нет - возникает ошибка. Если
        /// параметр задан повторно - возникает ошибка.
        /// </para>
        /// </remarks>
        /// <param name="strings">Параметры и их значения.</param>
        /// 
        public virtual bool ProcessConfig(string [] strings)
        {
            // strings[0] is the parameter name and strings[1] its value. Only names already
            // declared in ConfigParams are accepted.
            if (!this.ConfigParams.ContainsKey(strings [0]))
            {
                DebugLog.DoDbgLog("MAIN", "Plugins", "No such property:" + strings [0], EVT_LOG_TYPE.DL_ERROR);
                return false;
            }

            // A declared parameter must start as null. Any non-null value, including a default put
            // there in advance, counts as already set and is rejected.
            if (this.ConfigParams[strings[0]] != null)
            {
                DebugLog.DoDbgLog("MAIN", "Plugins", "Property set more than once:" + strings [0], EVT_LOG_TYPE.DL_WARN);
                return false;
            }

            this.ConfigParams[strings[0]] = strings [1];
            return true;
        }

        /// <summary>
        /// Метод IConfigMember-а - сообщение, что конфигурация завершена.
        /// </summary>
        public virtual void ConfigFinished()
        {

        }

        /// <summary>
        /// IEventEndPoint interface - имя.
        /// </summary>
        public string EventEndPointName
        {
            get
            {
                // PluginSite is null before SetSite and after Shutdown, so reading the name then
                // throws NullReferenceException.
                return this.PluginSite.UniqueId;
            }
        }

        /// <summary>
        /// IEventEndPoint interface - событие.
        /// </summary>
        /// <param name="evt">Полученное от посредника событие.</param>
        /// <returns>Необходимо ли отправить событие в Сервер-контроллер.</returns>
        public virtual bool OnAcceptEvent(IEvent evt)
        {
            // By default every event is accepted.
            return true;
        }

        /// <summary>
        /// Метод IEventEndPoint-а - событие.
        /// </summary>
        /// <param name="evt">Событие, полученное от посредника.</param>
        /// <returns>Событие-ответ.</returns>
        public virtual IEvent OnEvent(IEvent evt)
        {

            // By default no reply event is produced.
            return null;
        }
    }

}
