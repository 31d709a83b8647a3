using Solrovan;
using Solrovan.Actions;
using Solrovan.Helpers;
using Solrovan.Plugins;
using FZ77.Properties;
using System.Collections.Generic;
using System.Linq;
using Solrovan.Sys;
using System;
using NetHelpers.Localized;

namespace FZ77.Extenders
{
    [Solrovan.Plugins.Extender("MainMenu")]
    [LocalizedDisplayName("txt_FZ77", typeof(Resources))]
    [LocalizedDescription("txt_FZ77_descr", typeof(Resources))]
    [LocalizedHelpURI("url_Help", typeof(Resources))]
    public class FZ77Extender : IBasePlugin, IActionExtender
    {
        private readonly FZ77Action action;

        public FZ77Extender()
        {
            action = new FZ77Action(this);
        }

        /// <summary>
        /// Плагин-сайт для достука к контексту плагина.
        /// </summary>
        public IPluginSite PluginSite { get; private set; }

        /// <summary>
        /// Установка плагин-сайта.
        /// </summary>
        /// <param name="site">Плагин-сайт.</param>
        public void SetSite(IPluginSite site)
        {
            PluginSite = site;
        }

        /// <summary>
        /// Закрытие плагина.
        /// </summary>
        public void Shutdown()
        {
            PluginSite = null;
        }


        /// <summary>
        /// Получить список возможных действий.
        /// </summary>
        /// <param name="any_object">Объект или его строковый идентификатор.
        /// 	В случае строкового идентификатора строка идентификатора принимает вид 
        /// 	"Тип(;ИмяПоля=Значение)*"
        /// </param>
        /// <returns>Список действий.</returns>
        public IEnumerable<IAction> GetActionsFor(object any_object)
        {
            // No actions are offered unless the media database engine is on and connected.
            if (!SolrovanEnvironment.MdbEngineImpl.TurnedOn || !SolrovanEnvironment.MdbEngineImpl.IsConnected)
            {
                return Enumerable.Empty<IAction>();
            }

            // The action is offered only for the object whose string form is "Extenders".
            if (any_object != null && any_object.ToString() == "Extenders")
            {
                return new FZ77Action[] { action };
            }

            return Enumerable.Empty<IAction>();
        }
    }

    internal class FZ77Action : IAction, IActionDescription
    {
        private const string uid = "FZ77";
        private readonly FZ77Extender extender;

        public FZ77Action(FZ77Extender extender)
        {
            this.extender = extender;
        }

        /// <summary>
        /// Получить описание действия.
        /// </summary>
        /// <value>
        /// Описание действия.
        /// </value>
        public IActionDescription Info { get { return this; } }

        /// <summary>
        /// Определить, допустимо ли действие для заданной цели и с заданными агрументами.
        /// </summary>
        /// <param name="target">Цель действия.</param>
        /// <param name="arguments">Аргументы дейтвия.</param>
        /// <returns>
        /// true, если действие допустимо.
        /// </returns>
        public bool CanDo(object target, object arguments)
        {
            // Always allowed; availability is decided in GetActionsFor.
            return true;
        }

        /// <summary>
        /// Исплонить действие для заданной цели и с заданными аргументами.
        /// </summary>
        /// <param name="target">Цель действия.</param>
        /// <param name="arguments">Аргументы действия.</param>
        public void Do(object target, object arguments)
        {
            // Checked again at run time, since the database may go off after the menu was built;
            // the user then only gets a log warning.
            if (!SolrovanEnvironment.MdbEngineImpl.TurnedOn ||
                !SolrovanEnvironment.MdbEngineImpl.IsConnected)
            {
                DebugLog.DoDbgLog("MAIN", Title,
                    Resources.DbShouldBeEnabled, EVT_LOG_TYPE.DL_WARN);
                return;
            }

            // Any error in the dialog is logged rather than passed to the host.
            try
            {
                MainDialog dlg = new FZ77.MainDialog(extender.PluginSite);
                dlg.ShowDialog();
            }
            catch (Exception e)
            {
                DebugLog.DoDbgLog("MAIN", Title, e.ToString(), EVT_LOG_TYPE.DL_ERROR);
            }
        }


        /// <summary>
        /// Получить заголовок действия.
        /// </summary>
        /// <value>
        /// Заголовок действия.
        /// </value>
        public string Title { get { return Resources.txt_FZ77; } }

        /// <summary>
        /// Получить краткое описание действия.
        /// </summary>
        /// <value>
        /// Краткое описание действия.
        /// </value>
        public string Description { get { return Resources.txt_FZ77_descr; } }

        /// <summary>
        /// Получить глобальный уникальный идентификатор.
        /// </summary>
        /// <value>
        /// Глобальный уникальный идентификатор. 
        /// </value>
        public string UID { get { return uid; } }
    }
}
