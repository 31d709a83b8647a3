namespace TORBEVIA.Media.Properties {
    using System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("D3.Media.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string Album {
            get {
                return ResourceManager.GetString("Album", resourceCulture);
            }
        }
        
        internal static string AllProp {
            get {
                return ResourceManager.GetString("AllProp", resourceCulture);
            }
        }
        
        internal static string Archive {
            get {
                return ResourceManager.GetString("Archive", resourceCulture);
            }
        }
        
        internal static string AtStart {
            get {
                return ResourceManager.GetString("AtStart", resourceCulture);
            }
        }
        
        internal static string BlockType {
            get {
                return ResourceManager.GetString("BlockType", resourceCulture);
            }
        }
        
        internal static string Comment {
            get {
                return ResourceManager.GetString("Comment", resourceCulture);
            }
        }
        
        internal static string DbItem {
            get {
                return ResourceManager.GetString("DbItem", resourceCulture);
            }
        }
        
        internal static string DbName {
            get {
                return ResourceManager.GetString("DbName", resourceCulture);
            }
        }
        
        internal static string DDB_ID {
            get {
                return ResourceManager.GetString("DDB_ID", resourceCulture);
            }
        }
        
        internal static string DDB_Owner {
            get {
                return ResourceManager.GetString("DDB_Owner", resourceCulture);
            }
        }
        
        internal static string Duration {
            get {
                return ResourceManager.GetString("Duration", resourceCulture);
            }
        }
        
        internal static string Elems {
            get {
                return ResourceManager.GetString("Elems", resourceCulture);
            }
        }
        
        internal static string EndCode {
            get {
                return ResourceManager.GetString("EndCode", resourceCulture);
            }
        }
        
        internal static string Energy {
            get {
                return ResourceManager.GetString("Energy", resourceCulture);
            }
        }
        
        internal static string EnergyHigh {
            get {
                return ResourceManager.GetString("EnergyHigh", resourceCulture);
            }
        }
        
        internal static string EnergyLow {
            get {
                return ResourceManager.GetString("EnergyLow", resourceCulture);
            }
        }
        
        internal static string EnergyMiddle {
            get {
                return ResourceManager.GetString("EnergyMiddle", resourceCulture);
            }
        }
        
        internal static string EnergyVeryHigh {
            get {
                return ResourceManager.GetString("EnergyVeryHigh", resourceCulture);
            }
        }
        
        internal static string EnergyVeryLow {
            get {
                return ResourceManager.GetString("EnergyVeryLow", resourceCulture);
            }
        }
        
        internal static string ExtStr {
            get {
                return ResourceManager.GetString("ExtStr", resourceCulture);
            }
        }
        
        internal static string FadeIn {
            get {
                return ResourceManager.GetString("FadeIn", resourceCulture);
            }
        }
        
        internal static string FadeInType {
            get {
                return ResourceManager.GetString("FadeInType", resourceCulture);
            }
        }
        
        internal static string FadeOut {
            get {
                return ResourceManager.GetString("FadeOut", resourceCulture);
            }
        }
        
        internal static string FadeOutType {
            get {
                return ResourceManager.GetString("FadeOutType", resourceCulture);
            }
        }
        
        internal static string File {
            get {
                return ResourceManager.GetString("File", resourceCulture);
            }
        }
        
        internal static string FirstReportLine {
            get {
                return ResourceManager.GetString("FirstReportLine", resourceCulture);
            }
        }
        
        internal static string Freq {
            get {
                return ResourceManager.GetString("Freq", resourceCulture);
            }
        }
        
        internal static string Gain {
            get {
                return ResourceManager.GetString("Gain", resourceCulture);
            }
        }
        
        internal static string GainTypeLinear {
            get {
                return ResourceManager.GetString("GainTypeLinear", resourceCulture);
            }
        }
        
        internal static string GainTypeLogarithmic {
            get {
                return ResourceManager.GetString("GainTypeLogarithmic", resourceCulture);
            }
        }
        
        internal static string Genre {
            get {
                return ResourceManager.GetString("Genre", resourceCulture);
            }
        }
        
        internal static string GroupMag {
            get {
                return ResourceManager.GetString("GroupMag", resourceCulture);
            }
        }
        
        internal static string GroupMain {
            get {
                return ResourceManager.GetString("GroupMain", resourceCulture);
            }
        }
        
        internal static string GroupMediaDescription {
            get {
                return ResourceManager.GetString("GroupMediaDescription", resourceCulture);
            }
        }
        
        internal static string GroupProp {
            get {
                return ResourceManager.GetString("GroupProp", resourceCulture);
            }
        }
        
        internal static string ID_Number {
            get {
                return ResourceManager.GetString("ID_Number", resourceCulture);
            }
        }
        
        internal static string Identity {
            get {
                return ResourceManager.GetString("Identity", resourceCulture);
            }
        }
        
        internal static string Intro {
            get {
                return ResourceManager.GetString("Intro", resourceCulture);
            }
        }
        
        internal static string Intro2 {
            get {
                return ResourceManager.GetString("Intro2", resourceCulture);
            }
        }
        
        internal static string Intro3 {
            get {
                return ResourceManager.GetString("Intro3", resourceCulture);
            }
        }
        
        internal static string IsStoppedAfter {
            get {
                return ResourceManager.GetString("IsStoppedAfter", resourceCulture);
            }
        }
        
        internal static string IsVoiceTrack {
            get {
                return ResourceManager.GetString("IsVoiceTrack", resourceCulture);
            }
        }
        
        internal static string LabelFlags {
            get {
                return ResourceManager.GetString("LabelFlags", resourceCulture);
            }
        }
        
        internal static string LastReportLine {
            get {
                return ResourceManager.GetString("LastReportLine", resourceCulture);
            }
        }
        
        internal static string LcCode {
            get {
                return ResourceManager.GetString("LcCode", resourceCulture);
            }
        }
        
        internal static string Mag {
            get {
                return ResourceManager.GetString("Mag", resourceCulture);
            }
        }
        
        internal static string Main {
            get {
                return ResourceManager.GetString("Main", resourceCulture);
            }
        }
        
        internal static string MaxLvl {
            get {
                return ResourceManager.GetString("MaxLvl", resourceCulture);
            }
        }
        
        internal static string MediaBlock {
            get {
                return ResourceManager.GetString("MediaBlock", resourceCulture);
            }
        }
        
        internal static string MediaDescription {
            get {
                return ResourceManager.GetString("MediaDescription", resourceCulture);
            }
        }
        
        internal static string MediaFile {
            get {
                return ResourceManager.GetString("MediaFile", resourceCulture);
            }
        }
        
        internal static string MediaInfo {
            get {
                return ResourceManager.GetString("MediaInfo", resourceCulture);
            }
        }
        
        internal static string MediaMarks {
            get {
                return ResourceManager.GetString("MediaMarks", resourceCulture);
            }
        }
        
        internal static string MediaText {
            get {
                return ResourceManager.GetString("MediaText", resourceCulture);
            }
        }
        
        internal static string Modification {
            get {
                return ResourceManager.GetString("Modification", resourceCulture);
            }
        }
        
        internal static string Mood {
            get {
                return ResourceManager.GetString("Mood", resourceCulture);
            }
        }
        
        internal static string MoodHappy {
            get {
                return ResourceManager.GetString("MoodHappy", resourceCulture);
            }
        }
        
        internal static string MoodNeutral {
            get {
                return ResourceManager.GetString("MoodNeutral", resourceCulture);
            }
        }
        
        internal static string MoodSad {
            get {
                return ResourceManager.GetString("MoodSad", resourceCulture);
            }
        }
        
        internal static string MoodVeryHappy {
            get {
                return ResourceManager.GetString("MoodVeryHappy", resourceCulture);
            }
        }
        
        internal static string MoodVerySad {
            get {
                return ResourceManager.GetString("MoodVerySad", resourceCulture);
            }
        }
        
        internal static string NextPlayTime {
            get {
                return ResourceManager.GetString("NextPlayTime", resourceCulture);
            }
        }
        
        internal static string Outro {
            get {
                return ResourceManager.GetString("Outro", resourceCulture);
            }
        }
        
        internal static string OwnerName {
            get {
                return ResourceManager.GetString("OwnerName", resourceCulture);
            }
        }
        
        internal static string PlanRuntime {
            get {
                return ResourceManager.GetString("PlanRuntime", resourceCulture);
            }
        }
        
        internal static string Preroll {
            get {
                return ResourceManager.GetString("Preroll", resourceCulture);
            }
        }
        
        internal static string PT_INFO {
            get {
                return ResourceManager.GetString("PT_INFO", resourceCulture);
            }
        }
        
        internal static string PT_PAUSE {
            get {
                return ResourceManager.GetString("PT_PAUSE", resourceCulture);
            }
        }
        
        internal static string PT_PHONOGRAM {
            get {
                return ResourceManager.GetString("PT_PHONOGRAM", resourceCulture);
            }
        }
        
        internal static string PT_PLACEHOLDER {
            get {
                return ResourceManager.GetString("PT_PLACEHOLDER", resourceCulture);
            }
        }
        
        internal static string PT_ROTATE_POS {
            get {
                return ResourceManager.GetString("PT_ROTATE_POS", resourceCulture);
            }
        }
        
        internal static string PT_SBJ {
            get {
                return ResourceManager.GetString("PT_SBJ", resourceCulture);
            }
        }
        
        internal static string PT_VIDEO {
            get {
                return ResourceManager.GetString("PT_VIDEO", resourceCulture);
            }
        }
        
        internal static string Publisher {
            get {
                return ResourceManager.GetString("Publisher", resourceCulture);
            }
        }
        
        internal static string Rds {
            get {
                return ResourceManager.GetString("Rds", resourceCulture);
            }
        }
        
        internal static string RemoteCmd {
            get {
                return ResourceManager.GetString("RemoteCmd", resourceCulture);
            }
        }
        
        internal static string RemoteCommand {
            get {
                return ResourceManager.GetString("RemoteCommand", resourceCulture);
            }
        }
        
        internal static string RmtCmd {
            get {
                return ResourceManager.GetString("RmtCmd", resourceCulture);
            }
        }
        
        internal static string RmtName {
            get {
                return ResourceManager.GetString("RmtName", resourceCulture);
            }
        }
        
        internal static string RollIn {
            get {
                return ResourceManager.GetString("RollIn", resourceCulture);
            }
        }
        
        internal static string RollOut {
            get {
                return ResourceManager.GetString("RollOut", resourceCulture);
            }
        }
        
        internal static string Runtime {
            get {
                return ResourceManager.GetString("Runtime", resourceCulture);
            }
        }
        
        internal static string RuntimePriority {
            get {
                return ResourceManager.GetString("RuntimePriority", resourceCulture);
            }
        }
        
        internal static string ScheduleItems {
            get {
                return ResourceManager.GetString("ScheduleItems", resourceCulture);
            }
        }
        
        internal static string ShName {
            get {
                return ResourceManager.GetString("ShName", resourceCulture);
            }
        }
        
        internal static string Size {
            get {
                return ResourceManager.GetString("Size", resourceCulture);
            }
        }
        
        internal static string Skip {
            get {
                return ResourceManager.GetString("Skip", resourceCulture);
            }
        }
        
        internal static string Sort {
            get {
                return ResourceManager.GetString("Sort", resourceCulture);
            }
        }
        
        internal static string StartNext {
            get {
                return ResourceManager.GetString("StartNext", resourceCulture);
            }
        }
        
        internal static string StartThis {
            get {
                return ResourceManager.GetString("StartThis", resourceCulture);
            }
        }
        
        internal static string TempoEnd {
            get {
                return ResourceManager.GetString("TempoEnd", resourceCulture);
            }
        }
        
        internal static string TempoFast {
            get {
                return ResourceManager.GetString("TempoFast", resourceCulture);
            }
        }
        
        internal static string TempoMiddle {
            get {
                return ResourceManager.GetString("TempoMiddle", resourceCulture);
            }
        }
        
        internal static string TempoSlow {
            get {
                return ResourceManager.GetString("TempoSlow", resourceCulture);
            }
        }
        
        internal static string TempoStart {
            get {
                return ResourceManager.GetString("TempoStart", resourceCulture);
            }
        }
        
        internal static string Texture1 {
            get {
                return ResourceManager.GetString("Texture1", resourceCulture);
            }
        }
        
        internal static string Texture2 {
            get {
                return ResourceManager.GetString("Texture2", resourceCulture);
            }
        }
        
        internal static string Texture3 {
            get {
                return ResourceManager.GetString("Texture3", resourceCulture);
            }
        }
        
        internal static string Texture4 {
            get {
                return ResourceManager.GetString("Texture4", resourceCulture);
            }
        }
        
        internal static string Texture5 {
            get {
                return ResourceManager.GetString("Texture5", resourceCulture);
            }
        }
        
        internal static string TextureEnd {
            get {
                return ResourceManager.GetString("TextureEnd", resourceCulture);
            }
        }
        
        internal static string TextureStart {
            get {
                return ResourceManager.GetString("TextureStart", resourceCulture);
            }
        }
        
        internal static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
        
        internal static string Version {
            get {
                return ResourceManager.GetString("Version", resourceCulture);
            }
        }
        
        internal static string Year {
            get {
                return ResourceManager.GetString("Year", resourceCulture);
            }
        }
    }
}
