namespace LoudnessComponent.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Для добавления или удаления члена измените файл .ResX и снова запустите ResGen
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LoudnessComponent.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static string All {
            get {
                return ResourceManager.GetString("All", resourceCulture);
            }
        }
        
        internal static string Automate {
            get {
                return ResourceManager.GetString("Automate", resourceCulture);
            }
        }
        
        internal static string BlockControlDescription {
            get {
                return ResourceManager.GetString("BlockControlDescription", resourceCulture);
            }
        }
        
        internal static string BlockControlTitle {
            get {
                return ResourceManager.GetString("BlockControlTitle", resourceCulture);
            }
        }
        
        internal static string CalcDesc {
            get {
                return ResourceManager.GetString("CalcDesc", resourceCulture);
            }
        }
        
        internal static string CalcTitle {
            get {
                return ResourceManager.GetString("CalcTitle", resourceCulture);
            }
        }
        
        internal static string CalculationDescription {
            get {
                return ResourceManager.GetString("CalculationDescription", resourceCulture);
            }
        }
        
        internal static string CalculationTitle {
            get {
                return ResourceManager.GetString("CalculationTitle", resourceCulture);
            }
        }
        
        internal static string captionDialogError {
            get {
                return ResourceManager.GetString("captionDialogError", resourceCulture);
            }
        }
        
        internal static string ComponentDescription {
            get {
                return ResourceManager.GetString("ComponentDescription", resourceCulture);
            }
        }
        
        internal static string ComponentTitle {
            get {
                return ResourceManager.GetString("ComponentTitle", resourceCulture);
            }
        }
        
        internal static string ConnectionFailed {
            get {
                return ResourceManager.GetString("ConnectionFailed", resourceCulture);
            }
        }
        
        internal static string ConnectionNotExists {
            get {
                return ResourceManager.GetString("ConnectionNotExists", resourceCulture);
            }
        }
        
        internal static string ConnectionNotSet {
            get {
                return ResourceManager.GetString("ConnectionNotSet", resourceCulture);
            }
        }
        
        internal static string ControlEnable {
            get {
                return ResourceManager.GetString("ControlEnable", resourceCulture);
            }
        }
        
        internal static string cruCreateTitle {
            get {
                return ResourceManager.GetString("cruCreateTitle", resourceCulture);
            }
        }
        
        internal static string cruRepeatedTitleErr {
            get {
                return ResourceManager.GetString("cruRepeatedTitleErr", resourceCulture);
            }
        }
        
        internal static string cruUpdateTitle {
            get {
                return ResourceManager.GetString("cruUpdateTitle", resourceCulture);
            }
        }
        
        internal static string cs_InProgress {
            get {
                return ResourceManager.GetString("cs_InProgress", resourceCulture);
            }
        }
        
        internal static string cs_Normal {
            get {
                return ResourceManager.GetString("cs_Normal", resourceCulture);
            }
        }
        
        internal static string cs_NotProcessing {
            get {
                return ResourceManager.GetString("cs_NotProcessing", resourceCulture);
            }
        }
        
        internal static string cs_WithErrors {
            get {
                return ResourceManager.GetString("cs_WithErrors", resourceCulture);
            }
        }
        
        internal static string cs_WithWarning {
            get {
                return ResourceManager.GetString("cs_WithWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap document {
            get {
                object obj = ResourceManager.GetObject("document", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon error_icon_25242_16x16 {
            get {
                object obj = ResourceManager.GetObject("error_icon_25242_16x16", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon error_icon_25253_16x16 {
            get {
                object obj = ResourceManager.GetObject("error_icon_25253_16x16", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string FolderBrowserDialogDesc {
            get {
                return ResourceManager.GetString("FolderBrowserDialogDesc", resourceCulture);
            }
        }
        
        internal static string HelpUri {
            get {
                return ResourceManager.GetString("HelpUri", resourceCulture);
            }
        }
        
        internal static string Id {
            get {
                return ResourceManager.GetString("Id", resourceCulture);
            }
        }
        
        internal static string journalDateRange {
            get {
                return ResourceManager.GetString("journalDateRange", resourceCulture);
            }
        }
        
        internal static string journalEvents {
            get {
                return ResourceManager.GetString("journalEvents", resourceCulture);
            }
        }
        
        internal static string journalExportTitle {
            get {
                return ResourceManager.GetString("journalExportTitle", resourceCulture);
            }
        }
        
        internal static string journalFrom {
            get {
                return ResourceManager.GetString("journalFrom", resourceCulture);
            }
        }
        
        internal static string journalResetSelectedCaption {
            get {
                return ResourceManager.GetString("journalResetSelectedCaption", resourceCulture);
            }
        }
        
        internal static string journalResetSelectedText {
            get {
                return ResourceManager.GetString("journalResetSelectedText", resourceCulture);
            }
        }
        
        internal static string journalSchAndStream {
            get {
                return ResourceManager.GetString("journalSchAndStream", resourceCulture);
            }
        }
        
        internal static string journalSheetTitle {
            get {
                return ResourceManager.GetString("journalSheetTitle", resourceCulture);
            }
        }
        
        internal static string journalShortTitle {
            get {
                return ResourceManager.GetString("journalShortTitle", resourceCulture);
            }
        }
        
        internal static string journalTo {
            get {
                return ResourceManager.GetString("journalTo", resourceCulture);
            }
        }
        
        internal static string Level {
            get {
                return ResourceManager.GetString("Level", resourceCulture);
            }
        }
        
        internal static string LevelCorrection {
            get {
                return ResourceManager.GetString("LevelCorrection", resourceCulture);
            }
        }
        
        internal static string LogPath {
            get {
                return ResourceManager.GetString("LogPath", resourceCulture);
            }
        }
        
        internal static string LoundnessComponent {
            get {
                return ResourceManager.GetString("LoundnessComponent", resourceCulture);
            }
        }
        
        internal static string Manual {
            get {
                return ResourceManager.GetString("Manual", resourceCulture);
            }
        }
        
        internal static string MaxThreshold {
            get {
                return ResourceManager.GetString("MaxThreshold", resourceCulture);
            }
        }
        
        internal static string MinThreshold {
            get {
                return ResourceManager.GetString("MinThreshold", resourceCulture);
            }
        }
        
        internal static string NeedUpdates {
            get {
                return ResourceManager.GetString("NeedUpdates", resourceCulture);
            }
        }
        
        internal static string NotSelected {
            get {
                return ResourceManager.GetString("NotSelected", resourceCulture);
            }
        }
        
        internal static string NullLufs {
            get {
                return ResourceManager.GetString("NullLufs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon ok_icon_3099_16x16 {
            get {
                object obj = ResourceManager.GetObject("ok_icon_3099_16x16", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string pastDtPickerStart {
            get {
                return ResourceManager.GetString("pastDtPickerStart", resourceCulture);
            }
        }
        
        internal static string pastIncludePast {
            get {
                return ResourceManager.GetString("pastIncludePast", resourceCulture);
            }
        }
        
        internal static string pastStartPrevBtn {
            get {
                return ResourceManager.GetString("pastStartPrevBtn", resourceCulture);
            }
        }
        
        internal static string pastStopPrevBtn {
            get {
                return ResourceManager.GetString("pastStopPrevBtn", resourceCulture);
            }
        }
        
        internal static string PermCaption {
            get {
                return ResourceManager.GetString("PermCaption", resourceCulture);
            }
        }
        
        internal static string PermMsg {
            get {
                return ResourceManager.GetString("PermMsg", resourceCulture);
            }
        }
        
        internal static string SchDesc {
            get {
                return ResourceManager.GetString("SchDesc", resourceCulture);
            }
        }
        
        internal static string Schedule {
            get {
                return ResourceManager.GetString("Schedule", resourceCulture);
            }
        }
        
        internal static string SchTitle {
            get {
                return ResourceManager.GetString("SchTitle", resourceCulture);
            }
        }
        
        internal static string SelectWarn {
            get {
                return ResourceManager.GetString("SelectWarn", resourceCulture);
            }
        }
        
        internal static string SignalDelay {
            get {
                return ResourceManager.GetString("SignalDelay", resourceCulture);
            }
        }
        
        internal static string startBtnLable {
            get {
                return ResourceManager.GetString("startBtnLable", resourceCulture);
            }
        }
        
        internal static string streamCaptionStateMsgOff {
            get {
                return ResourceManager.GetString("streamCaptionStateMsgOff", resourceCulture);
            }
        }
        
        internal static string streamCaptionStateMsgOn {
            get {
                return ResourceManager.GetString("streamCaptionStateMsgOn", resourceCulture);
            }
        }
        
        internal static string streamDeleteDialogCaption {
            get {
                return ResourceManager.GetString("streamDeleteDialogCaption", resourceCulture);
            }
        }
        
        internal static string streamDeleteDialogMsg {
            get {
                return ResourceManager.GetString("streamDeleteDialogMsg", resourceCulture);
            }
        }
        
        internal static string StreamName {
            get {
                return ResourceManager.GetString("StreamName", resourceCulture);
            }
        }
        
        internal static string TableNotExists {
            get {
                return ResourceManager.GetString("TableNotExists", resourceCulture);
            }
        }
        
        internal static string TaskLoudnessBlockControlTitle {
            get {
                return ResourceManager.GetString("TaskLoudnessBlockControlTitle", resourceCulture);
            }
        }
        
        internal static string TaskLoudnessCalculationTitle {
            get {
                return ResourceManager.GetString("TaskLoudnessCalculationTitle", resourceCulture);
            }
        }
        
        internal static string TypesLable {
            get {
                return ResourceManager.GetString("TypesLable", resourceCulture);
            }
        }
        
        internal static string Unspecified {
            get {
                return ResourceManager.GetString("Unspecified", resourceCulture);
            }
        }
        
        internal static string WarningMsg {
            get {
                return ResourceManager.GetString("WarningMsg", resourceCulture);
            }
        }
        
        internal static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
    }
}
