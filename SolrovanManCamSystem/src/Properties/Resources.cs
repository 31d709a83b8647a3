namespace Solrovan.ManCamSystem.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс был автоматически создан классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и перезапустите ResGen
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
                // Created lazily without a lock. Two threads may each build a manager, but they
                // are equivalent and the last assignment wins.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the embedded .resx name, or every lookup below
                    // fails with MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Solrovan.ManCamSystem.Properties.Resources", typeof(Resources).Assembly);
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
                // Null by default, which makes every lookup use the calling thread's
                // CurrentUICulture.
                return resourceCulture;
            }
            set {
                // Affects all later lookups through this class in every thread, not just the
                // caller's.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap add_mp {
            get {
                // A missing name yields null, and the cast passes that null through. A resource of
                // another type makes the cast throw InvalidCastException.
                object obj = ResourceManager.GetObject("add_mp", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap copy {
            get {
                object obj = ResourceManager.GetObject("copy", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap delete_mp {
            get {
                object obj = ResourceManager.GetObject("delete_mp", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap edit_mp {
            get {
                object obj = ResourceManager.GetObject("edit_mp", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap gray_item {
            get {
                object obj = ResourceManager.GetObject("gray_item", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap green_item {
            get {
                object obj = ResourceManager.GetObject("green_item", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap mediaplan_spots {
            get {
                object obj = ResourceManager.GetObject("mediaplan_spots", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap play {
            get {
                object obj = ResourceManager.GetObject("play", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap red_item {
            get {
                object obj = ResourceManager.GetObject("red_item", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap report_mp {
            get {
                object obj = ResourceManager.GetObject("report_mp", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_ActionExistsText {
            get {
                // GetString returns null when no culture in the fallback chain has this name, so
                // callers that format or display it should expect null.
                return ResourceManager.GetString("Str_ActionExistsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_Activate {
            get {
                return ResourceManager.GetString("Str_Activate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_AdvertisingStr {
            get {
                return ResourceManager.GetString("Str_AdvertisingStr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_AutomaticMode {
            get {
                return ResourceManager.GetString("Str_AutomaticMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_BlockStr {
            get {
                return ResourceManager.GetString("Str_BlockStr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_BroadcastsStr {
            get {
                return ResourceManager.GetString("Str_BroadcastsStr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_CameraControl {
            get {
                return ResourceManager.GetString("Str_CameraControl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_CameraControlDescription {
            get {
                return ResourceManager.GetString("Str_CameraControlDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_CameraControlPlugin {
            get {
                return ResourceManager.GetString("Str_CameraControlPlugin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_CameraControlUrlHelp {
            get {
                return ResourceManager.GetString("Str_CameraControlUrlHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_CameraName {
            get {
                return ResourceManager.GetString("Str_CameraName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_CantInputNegativeValue {
            get {
                return ResourceManager.GetString("Str_CantInputNegativeValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_CaptionDeviceUse {
            get {
                return ResourceManager.GetString("Str_CaptionDeviceUse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_CaptionManagerDescription {
            get {
                return ResourceManager.GetString("Str_CaptionManagerDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_CaptionManagerPlugin {
            get {
                return ResourceManager.GetString("Str_CaptionManagerPlugin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_CaptionManagerUrlHelp {
            get {
                return ResourceManager.GetString("Str_CaptionManagerUrlHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_CommonView {
            get {
                return ResourceManager.GetString("Str_CommonView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_Confirmation {
            get {
                return ResourceManager.GetString("Str_Confirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_ConnectionBroken {
            get {
                return ResourceManager.GetString("Str_ConnectionBroken", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_Deactivate {
            get {
                return ResourceManager.GetString("Str_Deactivate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_DeactivateDevice {
            get {
                return ResourceManager.GetString("Str_DeactivateDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_DebugLogUserName {
            get {
                return ResourceManager.GetString("Str_DebugLogUserName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_DeletePresetQuestion {
            get {
                return ResourceManager.GetString("Str_DeletePresetQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_DetectorIdAvailable {
            get {
                return ResourceManager.GetString("Str_DetectorIdAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_DetectorNameAvailable {
            get {
                return ResourceManager.GetString("Str_DetectorNameAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_Detectors {
            get {
                return ResourceManager.GetString("Str_Detectors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_DeviceEmulatorDescription {
            get {
                return ResourceManager.GetString("Str_DeviceEmulatorDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_DeviceEmulatorPlugin {
            get {
                return ResourceManager.GetString("Str_DeviceEmulatorPlugin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_DeviceEmulatorUrlHelp {
            get {
                return ResourceManager.GetString("Str_DeviceEmulatorUrlHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_DeviceNameRequired {
            get {
                return ResourceManager.GetString("Str_DeviceNameRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_ElementBeg {
            get {
                return ResourceManager.GetString("Str_ElementBeg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_ElementEnd {
            get {
                return ResourceManager.GetString("Str_ElementEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_EnterGroupName {
            get {
                return ResourceManager.GetString("Str_EnterGroupName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_EnterPresetName {
            get {
                return ResourceManager.GetString("Str_EnterPresetName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_Error {
            get {
                return ResourceManager.GetString("Str_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_ExecuteAction {
            get {
                return ResourceManager.GetString("Str_ExecuteAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_ExternalSource {
            get {
                return ResourceManager.GetString("Str_ExternalSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_ExternalView {
            get {
                return ResourceManager.GetString("Str_ExternalView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_For {
            get {
                return ResourceManager.GetString("Str_For", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_JinglesStr {
            get {
                return ResourceManager.GetString("Str_JinglesStr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_LargeView {
            get {
                return ResourceManager.GetString("Str_LargeView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_LimitedConnections {
            get {
                return ResourceManager.GetString("Str_LimitedConnections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_ManualMode {
            get {
                return ResourceManager.GetString("Str_ManualMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_Microphone {
            get {
                return ResourceManager.GetString("Str_Microphone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_MusicStr {
            get {
                return ResourceManager.GetString("Str_MusicStr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_NeetToFillField1 {
            get {
                return ResourceManager.GetString("Str_NeetToFillField1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_NewsStr {
            get {
                return ResourceManager.GetString("Str_NewsStr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_NotExecuteAction {
            get {
                return ResourceManager.GetString("Str_NotExecuteAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_NotUsing {
            get {
                return ResourceManager.GetString("Str_NotUsing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_ParametersCount {
            get {
                return ResourceManager.GetString("Str_ParametersCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_PhysDevs {
            get {
                return ResourceManager.GetString("Str_PhysDevs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_PlayActiveCameraTitration {
            get {
                return ResourceManager.GetString("Str_PlayActiveCameraTitration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_Player {
            get {
                return ResourceManager.GetString("Str_Player", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_PlayerName {
            get {
                return ResourceManager.GetString("Str_PlayerName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_PresetNameExists {
            get {
                return ResourceManager.GetString("Str_PresetNameExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_PresetNameRequired {
            get {
                return ResourceManager.GetString("Str_PresetNameRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_PriorityAboveMiddle {
            get {
                return ResourceManager.GetString("Str_PriorityAboveMiddle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_PriorityBelowMiddle {
            get {
                return ResourceManager.GetString("Str_PriorityBelowMiddle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_PriorityHigh {
            get {
                return ResourceManager.GetString("Str_PriorityHigh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_PriorityLow {
            get {
                return ResourceManager.GetString("Str_PriorityLow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_PriorityMiddle {
            get {
                return ResourceManager.GetString("Str_PriorityMiddle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_ProgramStr {
            get {
                return ResourceManager.GetString("Str_ProgramStr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_RecorderAvailable {
            get {
                return ResourceManager.GetString("Str_RecorderAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_RemoteControlDescription {
            get {
                return ResourceManager.GetString("Str_RemoteControlDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_RemoteControlPlugin {
            get {
                return ResourceManager.GetString("Str_RemoteControlPlugin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_RemoteControlUrlHelp {
            get {
                return ResourceManager.GetString("Str_RemoteControlUrlHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_RemoteOff {
            get {
                return ResourceManager.GetString("Str_RemoteOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_RemoteOn {
            get {
                return ResourceManager.GetString("Str_RemoteOn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_RemoveItem {
            get {
                return ResourceManager.GetString("Str_RemoveItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_RemoveItemConfirmText {
            get {
                return ResourceManager.GetString("Str_RemoveItemConfirmText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_RemovePresetConfirm {
            get {
                return ResourceManager.GetString("Str_RemovePresetConfirm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_RemoveSequenceQuestion {
            get {
                return ResourceManager.GetString("Str_RemoveSequenceQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_Reset {
            get {
                return ResourceManager.GetString("Str_Reset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_Rule {
            get {
                return ResourceManager.GetString("Str_Rule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_RuleExists {
            get {
                return ResourceManager.GetString("Str_RuleExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_SceneManagerPlugin {
            get {
                return ResourceManager.GetString("Str_SceneManagerPlugin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_SceneManagerPluginDescription {
            get {
                return ResourceManager.GetString("Str_SceneManagerPluginDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_SceneManagerPluginUrlHelp {
            get {
                return ResourceManager.GetString("Str_SceneManagerPluginUrlHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_Schedule {
            get {
                return ResourceManager.GetString("Str_Schedule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_SecondChar {
            get {
                return ResourceManager.GetString("Str_SecondChar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_SelectActiveDevice {
            get {
                return ResourceManager.GetString("Str_SelectActiveDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_SelectCaptionDevice {
            get {
                return ResourceManager.GetString("Str_SelectCaptionDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_SelectDevice {
            get {
                return ResourceManager.GetString("Str_SelectDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_SelectElem {
            get {
                return ResourceManager.GetString("Str_SelectElem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_SelectElems {
            get {
                return ResourceManager.GetString("Str_SelectElems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_SelectPresetsForGroup {
            get {
                return ResourceManager.GetString("Str_SelectPresetsForGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_SignalDetectorCountLimitReached {
            get {
                return ResourceManager.GetString("Str_SignalDetectorCountLimitReached", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_SignalDetectorPlugin {
            get {
                return ResourceManager.GetString("Str_SignalDetectorPlugin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_SignalDetectorPluginDescription {
            get {
                return ResourceManager.GetString("Str_SignalDetectorPluginDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_SignalDetectorPluginUrlHelp {
            get {
                return ResourceManager.GetString("Str_SignalDetectorPluginUrlHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_TitrateDevice {
            get {
                return ResourceManager.GetString("Str_TitrateDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_UpdateTitrationText {
            get {
                return ResourceManager.GetString("Str_UpdateTitrationText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки.
        /// </summary>
        internal static string Str_Warning {
            get {
                return ResourceManager.GetString("Str_Warning", resourceCulture);
            }
        }
    }
}
