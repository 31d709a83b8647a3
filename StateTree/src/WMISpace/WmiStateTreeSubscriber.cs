using Solrovan.Sys;
using StateTree.StateTreeSpace;
using System;

namespace StateTree.WMISpace
{
    /// <summary>
    /// Уведомление об изменении узла в дереве.
    /// </summary>
    public class WmiStateTreeSubscriber
    {
        /// <summary>
        /// Менеджер работы с wmi.
        /// </summary>
        protected WmiManager wmiManager;

        /// <summary>
        /// Ссылка на настройки действи.
        /// </summary>
        protected IWmiSettings WmiSettings;

        /// <summary>
        /// Ссылка на интерфейс управления работой модуля с WMI.
        /// </summary>
        protected IWmiError WmiError;
        
        /// <summary>
        /// Инициализация параметров.
        /// </summary>
        /// <param name="wmiSettings">Ссылка на настройки действия.</param>
        public WmiStateTreeSubscriber(IWmiSettings wmiSettings, IWmiHelper wmiHelper)
        {
            WmiSettings = wmiSettings;
            WmiError = (IWmiError)wmiSettings;
            wmiManager = new WmiManager(wmiHelper);

            // Nothing is created when the module is inactive or an earlier error was recorded.
            if (CheckProviderEnable())
            {
                // A leftover dynamic namespace is removed first so the dynamic tree always starts
                // empty at startup.
                if (wmiManager.CheckStartNodeIsNotEmpty(WmiSettings.RootDynamic))
                {
                    wmiManager.DeleteNamespace(WmiManager.StartNamespace, WmiSettings.RootDynamic);
                }

                string namespaceName = string.Format("{0}\\{1}", WmiManager.StartNamespace, WmiSettings.RootDynamic);

                if (!wmiManager.CreateNamespace(string.Format("{0}", namespaceName)))
                {
                    WmiError.Error = true;
                    // Error kinds are OR-ed as flags, so a dynamic and a static failure can both
                    // be recorded.
                    WmiError.WmiErrorType |= WmiErrorType.CreateRootNodeFailed;
                    DebugLog.DoDbgLog("WmiStateTreeExtender", "CreateDymanicRootNamespace",
                        string.Format("Can`t create dynamic wmi namespace: {0}", namespaceName), EVT_LOG_TYPE.DL_ERROR);
                }

                // Создаем статический корнень если стоит галка и он не существует.
                if (WmiSettings.UseStaticRoot && !wmiManager.CheckStartNodeIsNotEmpty(WmiSettings.RootStatic))
                {
                    namespaceName = string.Format("{0}\\{1}", WmiManager.StartNamespace, WmiSettings.RootStatic);
                    if (!wmiManager.CreateNamespace(string.Format("{0}", namespaceName)))
                    {
                        WmiError.Error = true;
                        WmiError.WmiErrorType |= WmiErrorType.CreateStaticNodeFailed;
                        DebugLog.DoDbgLog("WmiStateTreeExtender", "CreateStaticRootNamespace",
                            string.Format("Can`t create static wmi namespace: {0}", namespaceName), EVT_LOG_TYPE.DL_ERROR);
                    }
                }
            }
        }

        /// <summary>
        /// Проверяет - выполнить создание узла или нет.
        /// </summary>
        protected bool CheckProviderEnable()
        {
            // Once Error is set, creation and the delete in Close are both skipped for the life of
            // this object.
            return WmiSettings.IsActive && !WmiError.Error;
        }

        /// <summary>
        /// Удаляем запрещенные символы из имени нода.
        /// </summary>
        /// <param name="path">Путь, который нужно очистить.</param>
        protected string SanitizePath(string path)
        {
            string resultPath = string.Empty;
            foreach (char c in path)
            {
                char cCurent = c;
                // Leading characters are dropped until the first letter; after that any
                // non-letter, non-digit becomes '_'. Example: "1 a-b" gives "a_b"; a string with
                // no letters gives an empty result.
                if (!string.IsNullOrEmpty(resultPath) || System.Char.IsLetter(cCurent))
                {
                    if (!(System.Char.IsLetter(cCurent) || System.Char.IsDigit(cCurent) || '_' == cCurent))
                    {
                        cCurent = '_';
                    }
                    resultPath = resultPath + cCurent;
                }
            }
            return resultPath;
        }

        /// <summary>
        /// Формирует дату для записи в WMI.
        /// Формат даты должен быть: ГГГГММДДччммсс.мммммм+-ккк, где+-ккк время переведенное в минуты , по стандарту это должна быть разница с текущим timezone.
        /// Им в наше время пользоваться не обязательно.
        /// http://msdn.microsoft.com/ru-ru/library/system.management.updatequerytype%28v=vs.110%29.aspx - спецификация формата.
        /// </summary>
        /// <param name="stateTreeValue">Ссылка на интерфейс, содержащий значение узла State Tree.</param>
        protected object GetValue(IStateTreeValue stateTreeValue)
        {
            object resultValue = stateTreeValue.Value;
            // Only DateTime values are converted; every other type goes out unchanged.
            if (stateTreeValue.Value is DateTime)
            {
                // будем отдавать всегда текущее значение.
                resultValue = ((DateTime)stateTreeValue.Value).ToString("yyyyMMddHHmmss") + ".000000+000";
            }
            return resultValue;
        }

        /// <summary>
        /// При закрытие обязательно вызывать этот метод.
        /// Он корректно закрывает соединение с WMI.
        /// </summary>
        public virtual void Close()
        {
            // Only the dynamic namespace is deleted; a failure is logged but not flagged in Error.
            if (CheckProviderEnable() && !wmiManager.DeleteNamespace(WmiManager.StartNamespace, WmiSettings.RootDynamic))
            {
                DebugLog.DoDbgLog("WmiStateTreeExtender", "WmiStateTreeSubscriberDestructor",
                    string.Format("Can`t delete dynamic wmi node: {0}\\{1}", WmiManager.StartNamespace, WmiSettings.RootDynamic), EVT_LOG_TYPE.DL_ERROR);
            }
        }
    }
}
