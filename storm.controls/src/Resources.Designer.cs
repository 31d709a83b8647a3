namespace storm.controls {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой VS-проект.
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("storm.controls.Resources", typeof(Resources).Assembly);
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
        ///   Ищет локализованную строку, похожую на Блок.
        /// </summary>
        internal static string Str_BlockLabel {
            get {
                return ResourceManager.GetString("Str_BlockLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Время.
        /// </summary>
        internal static string Str_BlockTimeLabel {
            get {
                return ResourceManager.GetString("Str_BlockTimeLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип.
        /// </summary>
        internal static string Str_BlockTypeLabel {
            get {
                return ResourceManager.GetString("Str_BlockTypeLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Черный.
        /// </summary>
        internal static string Str_Color_Black {
            get {
                return ResourceManager.GetString("Str_Color_Black", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Синий.
        /// </summary>
        internal static string Str_Color_Blue {
            get {
                return ResourceManager.GetString("Str_Color_Blue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Циан.
        /// </summary>
        internal static string Str_Color_Cyan {
            get {
                return ResourceManager.GetString("Str_Color_Cyan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Серый.
        /// </summary>
        internal static string Str_Color_Gray {
            get {
                return ResourceManager.GetString("Str_Color_Gray", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Зеленый.
        /// </summary>
        internal static string Str_Color_Green {
            get {
                return ResourceManager.GetString("Str_Color_Green", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пурпурный.
        /// </summary>
        internal static string Str_Color_Magenta {
            get {
                return ResourceManager.GetString("Str_Color_Magenta", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Темно-синий.
        /// </summary>
        internal static string Str_Color_Navy {
            get {
                return ResourceManager.GetString("Str_Color_Navy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Оливковый.
        /// </summary>
        internal static string Str_Color_Olive {
            get {
                return ResourceManager.GetString("Str_Color_Olive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Фиолетовый.
        /// </summary>
        internal static string Str_Color_Purple {
            get {
                return ResourceManager.GetString("Str_Color_Purple", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Красный.
        /// </summary>
        internal static string Str_Color_Red {
            get {
                return ResourceManager.GetString("Str_Color_Red", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Серебряный.
        /// </summary>
        internal static string Str_Color_Silver {
            get {
                return ResourceManager.GetString("Str_Color_Silver", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Белый.
        /// </summary>
        internal static string Str_Color_White {
            get {
                return ResourceManager.GetString("Str_Color_White", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Желтый.
        /// </summary>
        internal static string Str_Color_Yellow {
            get {
                return ResourceManager.GetString("Str_Color_Yellow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить фонограмму.
        /// </summary>
        internal static string Str_Context_AddPhonogram {
            get {
                return ResourceManager.GetString("Str_Context_AddPhonogram", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удалить все фонограммы.
        /// </summary>
        internal static string Str_Context_RemoveAllPhonograms {
            get {
                return ResourceManager.GetString("Str_Context_RemoveAllPhonograms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Стоимость считана..
        /// </summary>
        internal static string Str_CostHeader {
            get {
                return ResourceManager.GetString("Str_CostHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на На основе последнего выделения.
        /// </summary>
        internal static string Str_Custom {
            get {
                return ResourceManager.GetString("Str_Custom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на По умолчанию.
        /// </summary>
        internal static string Str_Default {
            get {
                return ResourceManager.GetString("Str_Default", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выделить все.
        /// </summary>
        internal static string Str_Filter_All {
            get {
                return ResourceManager.GetString("Str_Filter_All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пустые значения.
        /// </summary>
        internal static string Str_Filter_Blanks {
            get {
                return ResourceManager.GetString("Str_Filter_Blanks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сетка только для чтения.
        /// </summary>
        internal static string Str_GridReadOnly {
            get {
                return ResourceManager.GetString("Str_GridReadOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Размещений.
        /// </summary>
        internal static string Str_QuantityLabel {
            get {
                return ResourceManager.GetString("Str_QuantityLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сумма.
        /// </summary>
        internal static string Str_SummaryLabel {
            get {
                return ResourceManager.GetString("Str_SummaryLabel", resourceCulture);
            }
        }
    }
}
