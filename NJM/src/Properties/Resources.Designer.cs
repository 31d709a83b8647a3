namespace NJM.Properties {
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
    public class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("NJM.Properties.Resources", typeof(Resources).Assembly);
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
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Восьмая.
        /// </summary>
        public static string AllowedBeatsEnum_Eighth {
            get {
                return ResourceManager.GetString("AllowedBeatsEnum_Eighth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Полный.
        /// </summary>
        public static string AllowedBeatsEnum_Full {
            get {
                return ResourceManager.GetString("AllowedBeatsEnum_Full", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Половина.
        /// </summary>
        public static string AllowedBeatsEnum_Half {
            get {
                return ResourceManager.GetString("AllowedBeatsEnum_Half", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нет.
        /// </summary>
        public static string AllowedBeatsEnum_None {
            get {
                return ResourceManager.GetString("AllowedBeatsEnum_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Четверть.
        /// </summary>
        public static string AllowedBeatsEnum_Quarter {
            get {
                return ResourceManager.GetString("AllowedBeatsEnum_Quarter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Шестнадцатая.
        /// </summary>
        public static string AllowedBeatsEnum_Sixteenth {
            get {
                return ResourceManager.GetString("AllowedBeatsEnum_Sixteenth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тридцать вторая.
        /// </summary>
        public static string AllowedBeatsEnum_ThirtySecond {
            get {
                return ResourceManager.GetString("AllowedBeatsEnum_ThirtySecond", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обратный счетчик.
        /// </summary>
        public static string BackTimerEnabled {
            get {
                return ResourceManager.GetString("BackTimerEnabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Шрифт обратного счетчика.
        /// </summary>
        public static string BackTimerFontSize {
            get {
                return ResourceManager.GetString("BackTimerFontSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Показывать обратный счетчик за.
        /// </summary>
        public static string BackTimerLastSeconds {
            get {
                return ResourceManager.GetString("BackTimerLastSeconds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Максимальное значение.
        /// </summary>
        public static string BackTimerMaxValue {
            get {
                return ResourceManager.GetString("BackTimerMaxValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Изменение громкости (Дб / сек) .
        /// </summary>
        public static string BalanceDbSec {
            get {
                return ResourceManager.GetString("BalanceDbSec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Канал.
        /// </summary>
        public static string BeatPlayerChannel {
            get {
                return ResourceManager.GetString("BeatPlayerChannel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Канал А.
        /// </summary>
        public static string BeatPlayerChannelA {
            get {
                return ResourceManager.GetString("BeatPlayerChannelA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Канал B.
        /// </summary>
        public static string BeatPlayerChannelB {
            get {
                return ResourceManager.GetString("BeatPlayerChannelB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Канал C.
        /// </summary>
        public static string BeatPlayerChannelC {
            get {
                return ResourceManager.GetString("BeatPlayerChannelC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Канал D.
        /// </summary>
        public static string BeatPlayerChannelD {
            get {
                return ResourceManager.GetString("BeatPlayerChannelD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на По умолчанию.
        /// </summary>
        public static string BeatPlayerChannelDefault {
            get {
                return ResourceManager.GetString("BeatPlayerChannelDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Доступные доли.
        /// </summary>
        public static string ButtonAllowedBeats {
            get {
                return ResourceManager.GetString("ButtonAllowedBeats", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Цвет фона.
        /// </summary>
        public static string ButtonBackColor {
            get {
                return ResourceManager.GetString("ButtonBackColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на BPM.
        /// </summary>
        public static string ButtonBpm {
            get {
                return ResourceManager.GetString("ButtonBpm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Фигура.
        /// </summary>
        public static string ButtonFigureParameter {
            get {
                return ResourceManager.GetString("ButtonFigureParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип фигуры.
        /// </summary>
        public static string ButtonFigureType {
            get {
                return ResourceManager.GetString("ButtonFigureType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Высота.
        /// </summary>
        public static string ButtonHeight {
            get {
                return ResourceManager.GetString("ButtonHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Горизонтальное выравнивание контента.
        /// </summary>
        public static string ButtonHorizontalTextAlignment {
            get {
                return ResourceManager.GetString("ButtonHorizontalTextAlignment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Горизонтальное выравнивание иконки.
        /// </summary>
        public static string ButtonIconHorizontalAlignment {
            get {
                return ResourceManager.GetString("ButtonIconHorizontalAlignment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Файл иконки.
        /// </summary>
        public static string ButtonIconPath {
            get {
                return ResourceManager.GetString("ButtonIconPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Растяжение иконки.
        /// </summary>
        public static string ButtonIconStretch {
            get {
                return ResourceManager.GetString("ButtonIconStretch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Позиция иконки.
        /// </summary>
        public static string ButtonIconTitlePosition {
            get {
                return ResourceManager.GetString("ButtonIconTitlePosition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Иконка сверху.
        /// </summary>
        public static string ButtonIconTitlePositionEnum_IconAboveTitle {
            get {
                return ResourceManager.GetString("ButtonIconTitlePositionEnum_IconAboveTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Текст сверху.
        /// </summary>
        public static string ButtonIconTitlePositionEnum_TitleAboveIcon {
            get {
                return ResourceManager.GetString("ButtonIconTitlePositionEnum_TitleAboveIcon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вертикальное выравнивание иконки.
        /// </summary>
        public static string ButtonIconVerticalAlignment {
            get {
                return ResourceManager.GetString("ButtonIconVerticalAlignment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на X.
        /// </summary>
        public static string ButtonLocationX {
            get {
                return ResourceManager.GetString("ButtonLocationX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Y.
        /// </summary>
        public static string ButtonLocationY {
            get {
                return ResourceManager.GetString("ButtonLocationY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Проигрывание.
        /// </summary>
        public static string ButtonLoop {
            get {
                return ResourceManager.GetString("ButtonLoop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на На аутро.
        /// </summary>
        public static string ButtonLoopOutro {
            get {
                return ResourceManager.GetString("ButtonLoopOutro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Условия запуска.
        /// </summary>
        public static string ButtonStartType {
            get {
                return ResourceManager.GetString("ButtonStartType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на На ЛЮБУЮ ДОЛЮ.
        /// </summary>
        public static string ButtonStartTypeAnyBeat {
            get {
                return ResourceManager.GetString("ButtonStartTypeAnyBeat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на нА ЛЮБУЮ ДОЛЮ или ПОЛОВИНУ.
        /// </summary>
        public static string ButtonStartTypeAnyBeatOrHalfBeat {
            get {
                return ResourceManager.GetString("ButtonStartTypeAnyBeatOrHalfBeat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на На ПОЛОВИНУ ДОЛИ.
        /// </summary>
        public static string ButtonStartTypeAnyHalfBeat {
            get {
                return ResourceManager.GetString("ButtonStartTypeAnyHalfBeat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на По событию предыдущей кнопки.
        /// </summary>
        public static string ButtonStartTypeByPrev {
            get {
                return ResourceManager.GetString("ButtonStartTypeByPrev", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на На ПЕРВУЮ ДОЛЮ.
        /// </summary>
        public static string ButtonStartTypeFirstBeat {
            get {
                return ResourceManager.GetString("ButtonStartTypeFirstBeat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на На ПЕРВУЮ ДОЛЮ или ПОЛОВИНУ.
        /// </summary>
        public static string ButtonStartTypeFirstBeatOrHalfBeat {
            get {
                return ResourceManager.GetString("ButtonStartTypeFirstBeatOrHalfBeat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на На ПЕРВУЮ ПОЛОВИНУ ДОЛИ.
        /// </summary>
        public static string ButtonStartTypeFirstHalfBeat {
            get {
                return ResourceManager.GetString("ButtonStartTypeFirstHalfBeat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сразу.
        /// </summary>
        public static string ButtonStartTypeImmediatelly {
            get {
                return ResourceManager.GetString("ButtonStartTypeImmediatelly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Растяжка.
        /// </summary>
        public static string ButtonTimeStretch {
            get {
                return ResourceManager.GetString("ButtonTimeStretch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Горизонтальное выравнивание текста.
        /// </summary>
        public static string ButtonTitleHorizontalAlignment {
            get {
                return ResourceManager.GetString("ButtonTitleHorizontalAlignment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вертикальное выравнивание текста.
        /// </summary>
        public static string ButtonTitleVerticalAlignment {
            get {
                return ResourceManager.GetString("ButtonTitleVerticalAlignment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип.
        /// </summary>
        public static string ButtonType {
            get {
                return ResourceManager.GetString("ButtonType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вертикальное выравнивание контента.
        /// </summary>
        public static string ButtonVerticalTextAlignment {
            get {
                return ResourceManager.GetString("ButtonVerticalTextAlignment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Статическая ширина, пикс.
        /// </summary>
        public static string ButtonWidth {
            get {
                return ResourceManager.GetString("ButtonWidth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на По стопу.
        /// </summary>
        public static string ByStop {
            get {
                return ResourceManager.GetString("ByStop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Идентификатор команды.
        /// </summary>
        public static string CmdId {
            get {
                return ResourceManager.GetString("CmdId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Режим позиционирования контента.
        /// </summary>
        public static string ContentPositioningMode {
            get {
                return ResourceManager.GetString("ContentPositioningMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Авто.
        /// </summary>
        public static string ContentPositioningModeEnum_Automatic {
            get {
                return ResourceManager.GetString("ContentPositioningModeEnum_Automatic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ручное.
        /// </summary>
        public static string ContentPositioningModeEnum_Manual {
            get {
                return ResourceManager.GetString("ContentPositioningModeEnum_Manual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на По умолчанию.
        /// </summary>
        public static string Default {
            get {
                return ResourceManager.GetString("Default", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Время затухания микса, мс.
        /// </summary>
        public static string FadeOutMs {
            get {
                return ResourceManager.GetString("FadeOutMs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на FadeOutNextMs.
        /// </summary>
        public static string FadeOutNextMs {
            get {
                return ResourceManager.GetString("FadeOutNextMs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ArrowBottom.
        /// </summary>
        public static string Figures_ArrowBottom {
            get {
                return ResourceManager.GetString("Figures_ArrowBottom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ArrowLeft.
        /// </summary>
        public static string Figures_ArrowLeft {
            get {
                return ResourceManager.GetString("Figures_ArrowLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ArrowRight.
        /// </summary>
        public static string Figures_ArrowRight {
            get {
                return ResourceManager.GetString("Figures_ArrowRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ArrowTop.
        /// </summary>
        public static string Figures_ArrowTop {
            get {
                return ResourceManager.GetString("Figures_ArrowTop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Circle.
        /// </summary>
        public static string Figures_Circle {
            get {
                return ResourceManager.GetString("Figures_Circle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Rectangle.
        /// </summary>
        public static string Figures_Rectangle {
            get {
                return ResourceManager.GetString("Figures_Rectangle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на TrapeciaLeft.
        /// </summary>
        public static string Figures_TrapeciaLeft {
            get {
                return ResourceManager.GetString("Figures_TrapeciaLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на TrapeciaRight.
        /// </summary>
        public static string Figures_TrapeciaRight {
            get {
                return ResourceManager.GetString("Figures_TrapeciaRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на TriangleLeft.
        /// </summary>
        public static string Figures_TriangleLeft {
            get {
                return ResourceManager.GetString("Figures_TriangleLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на TriangleRight.
        /// </summary>
        public static string Figures_TriangleRight {
            get {
                return ResourceManager.GetString("Figures_TriangleRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Жирный.
        /// </summary>
        public static string FontBold {
            get {
                return ResourceManager.GetString("FontBold", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Шрифт.
        /// </summary>
        public static string FontFamily {
            get {
                return ResourceManager.GetString("FontFamily", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Курсив.
        /// </summary>
        public static string FontItalic {
            get {
                return ResourceManager.GetString("FontItalic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Размер.
        /// </summary>
        public static string FontSize {
            get {
                return ResourceManager.GetString("FontSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обратный счетчик.
        /// </summary>
        public static string GroupBackTimer {
            get {
                return ResourceManager.GetString("GroupBackTimer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройки долей.
        /// </summary>
        public static string GroupBeatSettings {
            get {
                return ResourceManager.GetString("GroupBeatSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Для всех пользовательских кнопок.
        /// </summary>
        public static string GroupButtonBeatSettings {
            get {
                return ResourceManager.GetString("GroupButtonBeatSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Иконка.
        /// </summary>
        public static string GroupButtonIconSettings {
            get {
                return ResourceManager.GetString("GroupButtonIconSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Управление.
        /// </summary>
        public static string GroupButtonRemoteSettings {
            get {
                return ResourceManager.GetString("GroupButtonRemoteSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Общие настройки страницы.
        /// </summary>
        public static string GroupCommon {
            get {
                return ResourceManager.GetString("GroupCommon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выравнивание на зоне.
        /// </summary>
        public static string GroupContentAlignment {
            get {
                return ResourceManager.GetString("GroupContentAlignment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Шрифт счетчика.
        /// </summary>
        public static string GroupCounterFontSettings {
            get {
                return ResourceManager.GetString("GroupCounterFontSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Управление фейдером.
        /// </summary>
        public static string GroupFaderSettings {
            get {
                return ResourceManager.GetString("GroupFaderSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройки проигрывания.
        /// </summary>
        public static string GroupPlaybackSettings {
            get {
                return ResourceManager.GetString("GroupPlaybackSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Шрифт названия.
        /// </summary>
        public static string GroupTitleFontSettings {
            get {
                return ResourceManager.GetString("GroupTitleFontSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на По центру.
        /// </summary>
        public static string HorizontalAlignmentEnum_Center {
            get {
                return ResourceManager.GetString("HorizontalAlignmentEnum_Center", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Влево.
        /// </summary>
        public static string HorizontalAlignmentEnum_Left {
            get {
                return ResourceManager.GetString("HorizontalAlignmentEnum_Left", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вправо.
        /// </summary>
        public static string HorizontalAlignmentEnum_Right {
            get {
                return ResourceManager.GetString("HorizontalAlignmentEnum_Right", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Растягивать.
        /// </summary>
        public static string HorizontalAlignmentEnum_Stretch {
            get {
                return ResourceManager.GetString("HorizontalAlignmentEnum_Stretch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Цвет иконки.
        /// </summary>
        public static string IconColor {
            get {
                return ResourceManager.GetString("IconColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Свободная. Высота иконки.
        /// </summary>
        public static string IconCustomHeight {
            get {
                return ResourceManager.GetString("IconCustomHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Свободная. Сдвиг слева.
        /// </summary>
        public static string IconCustomLeftOffset {
            get {
                return ResourceManager.GetString("IconCustomLeftOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Свободная. Сдвиг сверху.
        /// </summary>
        public static string IconCustomTopOffset {
            get {
                return ResourceManager.GetString("IconCustomTopOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Свободная. Ширина иконки.
        /// </summary>
        public static string IconCustomWidth {
            get {
                return ResourceManager.GetString("IconCustomWidth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В финале.
        /// </summary>
        public static string IndicatorFireEnum_End {
            get {
                return ResourceManager.GetString("IndicatorFireEnum_End", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В аутро.
        /// </summary>
        public static string IndicatorFireEnum_Outro {
            get {
                return ResourceManager.GetString("IndicatorFireEnum_Outro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В начале.
        /// </summary>
        public static string IndicatorFireEnum_Start {
            get {
                return ResourceManager.GetString("IndicatorFireEnum_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Идентификатор индикатора.
        /// </summary>
        public static string IndId {
            get {
                return ResourceManager.GetString("IndId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на На всё.
        /// </summary>
        public static string LoopEnum_LoopAll {
            get {
                return ResourceManager.GetString("LoopEnum_LoopAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на На аутро.
        /// </summary>
        public static string LoopEnum_LoopOutro {
            get {
                return ResourceManager.GetString("LoopEnum_LoopOutro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нет.
        /// </summary>
        public static string LoopEnum_None {
            get {
                return ResourceManager.GetString("LoopEnum_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Имя файла.
        /// </summary>
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Цвет фона страницы.
        /// </summary>
        public static string PageBackgroundColor {
            get {
                return ResourceManager.GetString("PageBackgroundColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Фоновое изображение страницы.
        /// </summary>
        public static string PageBackgroundImage {
            get {
                return ResourceManager.GetString("PageBackgroundImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Масштабирование фонового изображения.
        /// </summary>
        public static string PageBackgroundStretch {
            get {
                return ResourceManager.GetString("PageBackgroundStretch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Горизонтальное выравнивание иконки на кнопках.
        /// </summary>
        public static string PageButtonIconHorizontalAlignment {
            get {
                return ResourceManager.GetString("PageButtonIconHorizontalAlignment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Порядок размещения иконки/текста на кнопках.
        /// </summary>
        public static string PageButtonIconTitlePosition {
            get {
                return ResourceManager.GetString("PageButtonIconTitlePosition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вертикальное выравнивание иконки на кнопках.
        /// </summary>
        public static string PageButtonIconVerticalAlignment {
            get {
                return ResourceManager.GetString("PageButtonIconVerticalAlignment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Цвет фона кнопок.
        /// </summary>
        public static string PageButtonsBackground {
            get {
                return ResourceManager.GetString("PageButtonsBackground", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Цвет текста кнопок.
        /// </summary>
        public static string PageButtonsForeground {
            get {
                return ResourceManager.GetString("PageButtonsForeground", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Горизонтальное выравнивание надписей на кнопках.
        /// </summary>
        public static string PageButtonTitleHorizontalAlignment {
            get {
                return ResourceManager.GetString("PageButtonTitleHorizontalAlignment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вертикальное выравнивание надписей на кнопках.
        /// </summary>
        public static string PageButtonTitleVerticalAlignment {
            get {
                return ResourceManager.GetString("PageButtonTitleVerticalAlignment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Скругление углов кнопок.
        /// </summary>
        public static string PageCornerRoundness {
            get {
                return ResourceManager.GetString("PageCornerRoundness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Эффект.
        /// </summary>
        public static string PageCurrentEffect {
            get {
                return ResourceManager.GetString("PageCurrentEffect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Высота.
        /// </summary>
        public static string PageHeight {
            get {
                return ResourceManager.GetString("PageHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В эфир.
        /// </summary>
        public static string PageReadyForAir {
            get {
                return ResourceManager.GetString("PageReadyForAir", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ширина.
        /// </summary>
        public static string PageWidth {
            get {
                return ResourceManager.GetString("PageWidth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Заполнять область.
        /// </summary>
        public static string PictStretch_Fill {
            get {
                return ResourceManager.GetString("PictStretch_Fill", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Без растягивания.
        /// </summary>
        public static string PictStretch_None {
            get {
                return ResourceManager.GetString("PictStretch_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пропорционально вписывать в область.
        /// </summary>
        public static string PictStretch_Uniform {
            get {
                return ResourceManager.GetString("PictStretch_Uniform", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Заполняя область с сохранением пропорций.
        /// </summary>
        public static string PictStretch_UniformToFill {
            get {
                return ResourceManager.GetString("PictStretch_UniformToFill", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на (кнопки).
        /// </summary>
        public static string Postfix_Buttons {
            get {
                return ResourceManager.GetString("Postfix_Buttons", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на (обратный счётчик).
        /// </summary>
        public static string Postfix_Counter {
            get {
                return ResourceManager.GetString("Postfix_Counter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Когда можно перейти к предыдущей кнопке.
        /// </summary>
        public static string PREROLL_MODE_CAN_COMPLETE {
            get {
                return ResourceManager.GetString("PREROLL_MODE_CAN_COMPLETE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Скрывать предыдущую кнопку после проигрывания.
        /// </summary>
        public static string PREROLL_MODE_COMPLETE {
            get {
                return ResourceManager.GetString("PREROLL_MODE_COMPLETE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Всегда развернута.
        /// </summary>
        public static string PREROLL_MODE_NEVER {
            get {
                return ResourceManager.GetString("PREROLL_MODE_NEVER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Разворачивать до первой.
        /// </summary>
        public static string PREROLL_MODE_NO_PREV {
            get {
                return ResourceManager.GetString("PREROLL_MODE_NO_PREV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Индикация предварительного старта.
        /// </summary>
        public static string PrerollMode {
            get {
                return ResourceManager.GetString("PrerollMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Общие.
        /// </summary>
        public static string PropsGroupCommon {
            get {
                return ResourceManager.GetString("PropsGroupCommon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Для страницы.
        /// </summary>
        public static string PropsGroupCommonForCommon {
            get {
                return ResourceManager.GetString("PropsGroupCommonForCommon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Для проигрывания / паузы.
        /// </summary>
        public static string PropsGroupCommonForPlayback {
            get {
                return ResourceManager.GetString("PropsGroupCommonForPlayback", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Управление фейдером.
        /// </summary>
        public static string PropsGroupFader {
            get {
                return ResourceManager.GetString("PropsGroupFader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Заголовок страницы.
        /// </summary>
        public static string PropsGroupHeader {
            get {
                return ResourceManager.GetString("PropsGroupHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Иконки.
        /// </summary>
        public static string PropsGroupIcons {
            get {
                return ResourceManager.GetString("PropsGroupIcons", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пользовательские кнопки.
        /// </summary>
        public static string PropsGroupUserButtons {
            get {
                return ResourceManager.GetString("PropsGroupUserButtons", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Управление кнопками.
        /// </summary>
        public static string PropsTabButtons_ResName {
            get {
                return ResourceManager.GetString("PropsTabButtons_ResName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Общие.
        /// </summary>
        public static string PropsTabCommon_ResName {
            get {
                return ResourceManager.GetString("PropsTabCommon_ResName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Фейдер.
        /// </summary>
        public static string PropsTabFader_ResName {
            get {
                return ResourceManager.GetString("PropsTabFader_ResName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Проигрывание.
        /// </summary>
        public static string PropsTabPlayback_ResName {
            get {
                return ResourceManager.GetString("PropsTabPlayback_ResName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пользовательские кнопки.
        /// </summary>
        public static string PropsTabUserButtons_ResName {
            get {
                return ResourceManager.GetString("PropsTabUserButtons_ResName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Показывать кнопку &quot;Перезапустить&quot;.
        /// </summary>
        public static string RestartBtn {
            get {
                return ResourceManager.GetString("RestartBtn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Двигает фейдер вниз.
        /// </summary>
        public static string ShowIconDrop {
            get {
                return ResourceManager.GetString("ShowIconDrop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Следит за положением фейдера.
        /// </summary>
        public static string ShowIconFader {
            get {
                return ResourceManager.GetString("ShowIconFader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Есть следующая кнопка.
        /// </summary>
        public static string ShowIconHaveNext {
            get {
                return ResourceManager.GetString("ShowIconHaveNext", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Есть предыдущая кнопка.
        /// </summary>
        public static string ShowIconHavePrev {
            get {
                return ResourceManager.GetString("ShowIconHavePrev", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Проигрывание в цикле.
        /// </summary>
        public static string ShowIconLoop {
            get {
                return ResourceManager.GetString("ShowIconLoop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пустой файл.
        /// </summary>
        public static string ShowIconNoaudio {
            get {
                return ResourceManager.GetString("ShowIconNoaudio", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Перетекание на следующую кнопку.
        /// </summary>
        public static string ShowIconOver {
            get {
                return ResourceManager.GetString("ShowIconOver", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выровненная по долям.
        /// </summary>
        public static string ShowIconTs {
            get {
                return ResourceManager.GetString("ShowIconTs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на По центру.
        /// </summary>
        public static string SJM_FADER_POS_CENTER {
            get {
                return ResourceManager.GetString("SJM_FADER_POS_CENTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Слева.
        /// </summary>
        public static string SJM_FADER_POS_LEFT {
            get {
                return ResourceManager.GetString("SJM_FADER_POS_LEFT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Справа.
        /// </summary>
        public static string SJM_FADER_POS_RIGHT {
            get {
                return ResourceManager.GetString("SJM_FADER_POS_RIGHT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Положение фейдера.
        /// </summary>
        public static string SjmFaderPos {
            get {
                return ResourceManager.GetString("SjmFaderPos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Запускать следующую кнопку автоматически.
        /// </summary>
        public static string StartNextAutoBtn {
            get {
                return ResourceManager.GetString("StartNextAutoBtn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Общие.
        /// </summary>
        public static string TabCommon {
            get {
                return ResourceManager.GetString("TabCommon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Растягивать во времени.
        /// </summary>
        public static string TimeStretch {
            get {
                return ResourceManager.GetString("TimeStretch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Свободная. Сдвиг слева.
        /// </summary>
        public static string TitleCustomLeftOffset {
            get {
                return ResourceManager.GetString("TitleCustomLeftOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Свободная. Сдвиг сверху.
        /// </summary>
        public static string TitleCustomTopOffset {
            get {
                return ResourceManager.GetString("TitleCustomTopOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дно.
        /// </summary>
        public static string VerticalAlignmentEnum_Bottom {
            get {
                return ResourceManager.GetString("VerticalAlignmentEnum_Bottom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на По центру.
        /// </summary>
        public static string VerticalAlignmentEnum_Center {
            get {
                return ResourceManager.GetString("VerticalAlignmentEnum_Center", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Растягивать.
        /// </summary>
        public static string VerticalAlignmentEnum_Stretch {
            get {
                return ResourceManager.GetString("VerticalAlignmentEnum_Stretch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Верх.
        /// </summary>
        public static string VerticalAlignmentEnum_Top {
            get {
                return ResourceManager.GetString("VerticalAlignmentEnum_Top", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Высота, % от высоты страницы.
        /// </summary>
        public static string ZoneHeightRelative {
            get {
                return ResourceManager.GetString("ZoneHeightRelative", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Иконка.
        /// </summary>
        public static string ZoneIcon {
            get {
                return ResourceManager.GetString("ZoneIcon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на X.
        /// </summary>
        public static string ZoneLocationX {
            get {
                return ResourceManager.GetString("ZoneLocationX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Y.
        /// </summary>
        public static string ZoneLocationY {
            get {
                return ResourceManager.GetString("ZoneLocationY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Местоположение и размеры.
        /// </summary>
        public static string ZoneSettings {
            get {
                return ResourceManager.GetString("ZoneSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Текст.
        /// </summary>
        public static string ZoneText {
            get {
                return ResourceManager.GetString("ZoneText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ширина, % от ширины страницы.
        /// </summary>
        public static string ZoneWidthRelative {
            get {
                return ResourceManager.GetString("ZoneWidthRelative", resourceCulture);
            }
        }
    }
}
