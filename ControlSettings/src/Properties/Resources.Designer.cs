namespace ControlSettings.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ControlSettings.Properties.Resources", typeof(Resources).Assembly);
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
        ///   Ищет локализованную строку, похожую на Фон .
        /// </summary>
        internal static string Indicator_Background {
            get {
                return ResourceManager.GetString("Indicator_Background", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Цвет окна индикатора..
        /// </summary>
        internal static string Indicator_Background_Desc {
            get {
                return ResourceManager.GetString("Indicator_Background_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Окантовка .
        /// </summary>
        internal static string Indicator_Border {
            get {
                return ResourceManager.GetString("Indicator_Border", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Цвет окантовки индикатора..
        /// </summary>
        internal static string Indicator_Border_Desc {
            get {
                return ResourceManager.GetString("Indicator_Border_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нижний уровень .
        /// </summary>
        internal static string Indicator_BottomLevel {
            get {
                return ResourceManager.GetString("Indicator_BottomLevel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нижний уровень индикации..
        /// </summary>
        internal static string Indicator_BottomLevel_Desc {
            get {
                return ResourceManager.GetString("Indicator_BottomLevel_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Индикация нижнего уровня .
        /// </summary>
        internal static string Indicator_BottomZone {
            get {
                return ResourceManager.GetString("Indicator_BottomZone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Цвет полос индикации нижнего уровня (70% – 80%)..
        /// </summary>
        internal static string Indicator_BottomZoneColor_Desc {
            get {
                return ResourceManager.GetString("Indicator_BottomZoneColor_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Цвета .
        /// </summary>
        internal static string Indicator_CategoryColors {
            get {
                return ResourceManager.GetString("Indicator_CategoryColors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Остальное .
        /// </summary>
        internal static string Indicator_CategoryOther {
            get {
                return ResourceManager.GetString("Indicator_CategoryOther", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Шкала .
        /// </summary>
        internal static string Indicator_CategoryScale {
            get {
                return ResourceManager.GetString("Indicator_CategoryScale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Временные .
        /// </summary>
        internal static string Indicator_CategoryTimers {
            get {
                return ResourceManager.GetString("Indicator_CategoryTimers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Фон индикатора .
        /// </summary>
        internal static string Indicator_IndBackground {
            get {
                return ResourceManager.GetString("Indicator_IndBackground", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Цвет фона индикатора..
        /// </summary>
        internal static string Indicator_IndBackground_Desc {
            get {
                return ResourceManager.GetString("Indicator_IndBackground_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подписи .
        /// </summary>
        internal static string Indicator_Labels {
            get {
                return ResourceManager.GetString("Indicator_Labels", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Цвет подписей полос индикации..
        /// </summary>
        internal static string Indicator_Labels_Desc {
            get {
                return ResourceManager.GetString("Indicator_Labels_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отступ .
        /// </summary>
        internal static string Indicator_Margin {
            get {
                return ResourceManager.GetString("Indicator_Margin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Размер окантовки..
        /// </summary>
        internal static string Indicator_Margin_Desc {
            get {
                return ResourceManager.GetString("Indicator_Margin_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Индикация среднего уровня .
        /// </summary>
        internal static string Indicator_MiddleZone {
            get {
                return ResourceManager.GetString("Indicator_MiddleZone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Цвет полос индикации среднего уровня (2¼ – 70%)..
        /// </summary>
        internal static string Indicator_MiddleZone_Desc {
            get {
                return ResourceManager.GetString("Indicator_MiddleZone_Desc", resourceCulture);
            }
        }
        
        internal static string Indicator_MiddleZoneColor_Desc {
            get {
                return ResourceManager.GetString("Indicator_MiddleZoneColor_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Перегрузка .
        /// </summary>
        internal static string Indicator_Overload {
            get {
                return ResourceManager.GetString("Indicator_Overload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Кол-во мс, сколько показывать надпись &quot;ПЕРЕГРУЗ&quot;..
        /// </summary>
        internal static string Indicator_Overload_Desc {
            get {
                return ResourceManager.GetString("Indicator_Overload_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Цвета шкалы .
        /// </summary>
        internal static string Indicator_Scale {
            get {
                return ResourceManager.GetString("Indicator_Scale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Цвет шкалы..
        /// </summary>
        internal static string Indicator_ScaleColor_Desc {
            get {
                return ResourceManager.GetString("Indicator_ScaleColor_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип шкалы .
        /// </summary>
        internal static string Indicator_ScaleType {
            get {
                return ResourceManager.GetString("Indicator_ScaleType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип шкалы индикации: -60, -20, -10, -4, -2, 0 dB или -36, -24, -20, -15, -5, 0 dB..
        /// </summary>
        internal static string Indicator_ScaleType_Desc {
            get {
                return ResourceManager.GetString("Indicator_ScaleType_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Градиент цветов двухуровневый .
        /// </summary>
        internal static string Indicator_SimpleGradient {
            get {
                return ResourceManager.GetString("Indicator_SimpleGradient", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Использовать цвета градиента двухуровневые, либо прозрачный-верхний уровень..
        /// </summary>
        internal static string Indicator_SimpleGradient_Desc {
            get {
                return ResourceManager.GetString("Indicator_SimpleGradient_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Толщ. окантовки .
        /// </summary>
        internal static string Indicator_ThicknessBorder {
            get {
                return ResourceManager.GetString("Indicator_ThicknessBorder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Толщина окантовки индикатора..
        /// </summary>
        internal static string Indicator_ThicknessBorder_Desc {
            get {
                return ResourceManager.GetString("Indicator_ThicknessBorder_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Толщ. пиков .
        /// </summary>
        internal static string Indicator_ThicknessPeaks {
            get {
                return ResourceManager.GetString("Indicator_ThicknessPeaks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Толщина линии пиковых значений сигнала..
        /// </summary>
        internal static string Indicator_ThicknessPeaks_Desc {
            get {
                return ResourceManager.GetString("Indicator_ThicknessPeaks_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Индикация 2¼ dB.
        /// </summary>
        internal static string Indicator_TopZone {
            get {
                return ResourceManager.GetString("Indicator_TopZone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Цвет полос индикации верхнего уровня (на последней плашке)..
        /// </summary>
        internal static string Indicator_TopZone_Desc {
            get {
                return ResourceManager.GetString("Indicator_TopZone_Desc", resourceCulture);
            }
        }
        
        internal static string Indicator_TopZoneColor_Desc {
            get {
                return ResourceManager.GetString("Indicator_TopZoneColor_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Переходная зона .
        /// </summary>
        internal static string Indicator_TransitionalZone {
            get {
                return ResourceManager.GetString("Indicator_TransitionalZone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ширина переходной зоны 70% – 80%..
        /// </summary>
        internal static string Indicator_TransitionalZone_Desc {
            get {
                return ResourceManager.GetString("Indicator_TransitionalZone_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Верхний уровень .
        /// </summary>
        internal static string Indicator_UpperLevel {
            get {
                return ResourceManager.GetString("Indicator_UpperLevel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Верхний уровень индикации..
        /// </summary>
        internal static string Indicator_UpperLevel_Desc {
            get {
                return ResourceManager.GetString("Indicator_UpperLevel_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Индикация нет звука .
        /// </summary>
        internal static string Indicator_WithoutSignal {
            get {
                return ResourceManager.GetString("Indicator_WithoutSignal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Цвет индикации &quot;НЕТ ЗВУКА&quot; – &quot;Ожидание цифрового или аналогового сигнала&quot;..
        /// </summary>
        internal static string Indicator_WithoutSignal_Desc {
            get {
                return ResourceManager.GetString("Indicator_WithoutSignal_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Цвет индикации &quot;НЕТ ЗВУКА&quot; – &quot;Ожидание цифрового или аналогового сигнала&quot;..
        /// </summary>
        internal static string Indicator_WithoutSignalColor_Desc {
            get {
                return ResourceManager.GetString("Indicator_WithoutSignalColor_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подпись 0 dB.
        /// </summary>
        internal static string Indicator_ZeroLabel {
            get {
                return ResourceManager.GetString("Indicator_ZeroLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Положение подписи значения &quot;0 dB&quot; на шкале: 0 – в нуле или 1 – сверху в кружке..
        /// </summary>
        internal static string Indicator_ZeroLabel_Desc {
            get {
                return ResourceManager.GetString("Indicator_ZeroLabel_Desc", resourceCulture);
            }
        }
    }
}
