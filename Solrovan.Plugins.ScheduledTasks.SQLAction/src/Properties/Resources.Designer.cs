namespace Solrovan.Plugins.ScheduledTasks.Properties {
    
    
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл. ResX, а затем перезапустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Solrovan.Plugins.ScheduledTasks.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подключение.
        /// </summary>
        internal static string Category_Connect {
            get {
                return ResourceManager.GetString("Category_Connect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на SQL параметры.
        /// </summary>
        internal static string Category_SQLParams {
            get {
                return ResourceManager.GetString("Category_SQLParams", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на SQL запрос.
        /// </summary>
        internal static string Category_SQLQuery {
            get {
                return ResourceManager.GetString("Category_SQLQuery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Query Timeout (сек.).
        /// </summary>
        internal static string CommandTimeout {
            get {
                return ResourceManager.GetString("CommandTimeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на SQL.
        /// </summary>
        internal static string ComponentTitle {
            get {
                return ResourceManager.GetString("ComponentTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Строка подключения (connection string).
        /// </summary>
        internal static string ConnectionString {
            get {
                return ResourceManager.GetString("ConnectionString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Строка подключения не установлена.
        /// </summary>
        internal static string msg_valid_ConnectionStringIsNotSet {
            get {
                return ResourceManager.GetString("msg_valid_ConnectionStringIsNotSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не установлен разделитель команд.
        /// </summary>
        internal static string msg_valid_NotSpecifiedSeparator {
            get {
                return ResourceManager.GetString("msg_valid_NotSpecifiedSeparator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на SQL запрос не установлен.
        /// </summary>
        internal static string msg_valid_SQLNotSet {
            get {
                return ResourceManager.GetString("msg_valid_SQLNotSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Разделитель SQL команд (при выполнении из скрипта).
        /// </summary>
        internal static string SeparatorToScript {
            get {
                return ResourceManager.GetString("SeparatorToScript", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на SQL запрос (или скрипт для выполнения нескольких команд).
        /// </summary>
        internal static string SQL {
            get {
                return ResourceManager.GetString("SQL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap SqlComponentIcon {
            get {
                object obj = ResourceManager.GetObject("SqlComponentIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на SQL из файла.
        /// </summary>
        internal static string SQLFromFile {
            get {
                return ResourceManager.GetString("SQLFromFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выполняет SQL запрос или скрипт, содержащийся в переменной {SQL} или в файле {SQLFT}. В скрипте разделение команд может выполняться с помощью разделителя установленного в параметре {SeparatorToScript}).
        /// </summary>
        internal static string txt_ActionDesctiption {
            get {
                return ResourceManager.GetString("txt_ActionDesctiption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выполнить SQL запрос/скрипт.
        /// </summary>
        internal static string txt_ActionTitle {
            get {
                return ResourceManager.GetString("txt_ActionTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Все файлы.
        /// </summary>
        internal static string txt_AllFiles {
            get {
                return ResourceManager.GetString("txt_AllFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Plugin.SQLAction.
        /// </summary>
        internal static string txt_LogEventName {
            get {
                return ResourceManager.GetString("txt_LogEventName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Файлы SQL скриптов.
        /// </summary>
        internal static string txt_SQLfiles {
            get {
                return ResourceManager.GetString("txt_SQLfiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Задачи автоматизации.
        /// </summary>
        internal static string txt_Task_automation {
            get {
                return ResourceManager.GetString("txt_Task_automation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Проверьте, что выбранные вами команды действительно соответствуют текущим задачам. Для некоторых объектов, список событий может быть необходимо уточнить вручную.
        /// </summary>
        internal static string txt_Warning {
            get {
                return ResourceManager.GetString("txt_Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Использование стандартной строки подключения.
        /// </summary>
        internal static string UsedStandartConnectionString {
            get {
                return ResourceManager.GetString("UsedStandartConnectionString", resourceCulture);
            }
        }
    }
}
