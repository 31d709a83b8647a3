using Solrovan;
using Solrovan.Actions;
using Solrovan.Plugins;
using Solrovan.Sys;
using StateTree.StateTreeSpace;
using StateTree.WMISpace.Forms;
using System;
using System.Windows.Forms;

namespace StateTree.WMISpace
{
    /// <summary>
    /// Автоматическое создание узлов дерева в WMI.
    /// </summary>
    public class WmiSettingsAction : IAction, IWmiSettings, IWmiError
    {
        /// <summary>
        /// Динамический путь в дереве wmi.
        /// </summary>
        private string DynamicRootName = string.Empty;

        /// <summary>
        /// Статический путь в дереве wmi.
        /// </summary>
        private string StaticRootName = string.Empty;

        /// <summary>
        /// Признак активности действия.
        /// </summary>
        private bool IsProviderEnable = false;

        /// <summary>
        /// Менеджер работы с wmi.
        /// </summary>
        private WmiStateTreeSubscriberAsync StateTreeSubscriber;

        /// <summary>
        /// Интерфейс хранения настроек плагина.
        /// </summary>
        private IPluginSitePersist PluginSite;

        /// <summary>
        /// Копия описания плагина.
        /// </summary>
        private WmiActionDescription Desc;

        /// <summary>
        /// Содержит название папки с настройками плагина для хранения в WMI.
        /// </summary>
        private string SettingsRootNodeName = "WmiStateTreeExtenderSettings";

        /// <summary>
        /// Инициализация переменных.
        /// </summary>
        /// <param name="pluginSite">Ссылка на сайт плагина.</param>
        public WmiSettingsAction(IPluginSitePersist pluginSite)
        {
            // A null site is rejected here because SettingsContainer dereferences it on every load
            // and save.
            PluginSite = pluginSite;
            if (PluginSite == null)
            {
                throw new FentetorAssException("PluginSite could not be null");
            }
            // подключение отладочной информации
            DebugLog.Register("WmiStateTreeExtender", Properties.Resources.WmiStateTreeExtenderDebugLog, true);
            // подключение описания действия
            Desc = new WmiActionDescription("WmiSettings", Properties.Resources.WmiActionTitle, Properties.Resources.WmiActionDescription);
            // подтягивание параметров из реестра.
            LoadSettings();

            // создание менеджера общения с wmi.
            StateTreeSubscriber = new WmiStateTreeSubscriberAsync(this, new WmiHelperSync());
            // The subscriber is attached only after it has created its namespaces, so tree
            // notifications never reach a half-built WMI root.
            IStateTreeSpace stateTreeRoot = StateTreeManager.Root;
            stateTreeRoot.Attach(StateTreeSubscriber);
        }

        /// <summary>
        /// Интерфейс хранения настроек плагина.
        /// </summary>
        private IValueContainer SettingsContainer
        {
            get
            {
                return PluginSite.GetSettingsNode(SettingsScope.PluginPersonal);
            }
        }

        /// <summary>
        /// Корректное закрытие дейтсвия.
        /// </summary>
        public void Close()
        {
            // Detach comes first so no notification arrives after Close has started removing the
            // dynamic namespace.
            IStateTreeSpace stateTreeRoot = StateTreeManager.Root;
            stateTreeRoot.Detach(StateTreeSubscriber);
            StateTreeSubscriber.Close();
        }

        /// <summary>
        /// Динамический путь в дереве wmi.
        /// </summary>
        public string RootDynamic
        {
            get
            {
                return DynamicRootName;
            }
            set
            {
                DynamicRootName = value;
            }
        }

        /// <summary>
        /// Статический путь в дереве wmi.
        /// </summary>
        public string RootStatic
        {
            get
            {
                return StaticRootName;
            }
            set
            {
                StaticRootName = value;
            }
        }

        /// <summary>
        /// Содержит признак - нужно использовать статические значения или нет.
        /// </summary>
        public bool UseStaticRoot { get; set; }

        /// <summary>
        /// Время хранения статических значений.
        /// </summary>
        public int StaticStorageTime { get; set; }

        /// <summary>
        /// Содержит признак - признак активности модуля создания узлов дерева в wmi.
        /// </summary>
        public bool IsActive
        {
            get
            {
                // Enabled alone is not enough: an empty dynamic or static name keeps the module
                // inactive, so a stored enabled flag with empty names yields false.
                return IsProviderEnable && !string.IsNullOrEmpty(RootDynamic) && !string.IsNullOrEmpty(RootStatic);
            }
            set
            {
                IsProviderEnable = value;
            }
        }

        /// <summary>
        /// Признак, говорящий о том, что при работе провайдер выдал ошибку.
        /// </summary>
        public bool Error { get; set; }

        /// <summary>
        /// Код ошибки провайдера.
        /// </summary>
        public WmiErrorType WmiErrorType { get; set; }

        /// <summary>
        /// Проверяет дейтвие.
        /// </summary>
        /// <param name="target">Обект.</param>
        /// <param name="arguments">Параметры.</param>
        public bool CanDo(object target, object arguments)
        {
            return true;
        }

        /// <summary>
        /// Выполняет действие.
        /// </summary>
        /// <param name="target">Обект.</param>
        /// <param name="arguments">Параметры.</param>
        public void Do(object target, object arguments)
        {
            WmiProviderSettings frm = new WmiProviderSettings(this);
            frm.DynamicRootName = DynamicRootName;
            frm.StaticRootName = StaticRootName;
            frm.EnableProvider = IsProviderEnable;
            frm.StaticStorageTime = StaticStorageTime;
            frm.UseStaticRoot = UseStaticRoot;
            // On Cancel nothing is copied back and nothing is saved; the dialog only edits its own
            // copies.
            if (DialogResult.Cancel == frm.ShowDialog())
            {
                return;
            }
            DynamicRootName = frm.DynamicRootName;
            StaticRootName = frm.StaticRootName;
            IsProviderEnable = frm.EnableProvider;
            StaticStorageTime = frm.StaticStorageTime;
            UseStaticRoot = frm.UseStaticRoot;
            // New values are only stored here; the running subscriber keeps the namespaces it
            // built at startup until the action is recreated.
            SaveSettings();
        }

        /// <summary>
        /// Возвращает описание дейтсвия.
        /// </summary>
        public IActionDescription Info
        {
            get
            {
                return Desc;
            }
        }

        /// <summary>
        /// Загрузка значения в форму из реестра.
        /// </summary>
        private void LoadSettings()
        {
            IValueContainer container = SettingsContainer.FindNode(SettingsRootNodeName);
            if (container != null)
            {
                try
                {
                    // Each value has its own try so a missing or malformed entry keeps that
                    // field's default without losing the others. The stored form is an integer, 0
                    // or 1, so it goes through ToInt32 first.
                    IsActive = System.Convert.ToBoolean(System.Convert.ToInt32(container.GetValue("WmiProviderActive")));
                }
                catch
                {
                }
                try
                {
                    UseStaticRoot = System.Convert.ToBoolean(System.Convert.ToInt32(container.GetValue("UseStaticRoot")));
                }
                catch
                {
                }
                try
                {
                    StaticStorageTime = System.Convert.ToInt32(container.GetValue("StaticStorageTime"));
                }
                catch
                {
                }
                // These two are outside any try; a missing entry gives null or an empty string,
                // which makes IsActive false.
                DynamicRootName = System.Convert.ToString(container.GetValue("WmiProviderDynamicRootName"));
                StaticRootName = System.Convert.ToString(container.GetValue("WmiProviderStaticRootName"));
            }
        }

        /// <summary>
        /// Сохраняет значения настроек в реестр.
        /// </summary>
        private void SaveSettings()
        {
            // The node is created on the first save only; later saves overwrite values in the
            // existing node.
            IValueContainer container = SettingsContainer.FindNode(SettingsRootNodeName);
            if (container == null)
            {
                container = SettingsContainer.CreateNode(SettingsRootNodeName, SettingsRootNodeName);
            }
            container.SetValue("WmiProviderDynamicRootName", DynamicRootName);
            container.SetValue("WmiProviderStaticRootName", StaticRootName);
            container.SetValue("StaticStorageTime", System.Convert.ToInt32(StaticStorageTime));
            container.SetValue("UseStaticRoot", System.Convert.ToInt32(UseStaticRoot));
            // IsActive is saved, not the raw flag, so enabling with an empty root name stores 0
            // and the module stays off after reload.
            container.SetValue("WmiProviderActive", System.Convert.ToInt32(IsActive));
        }
    }
}
