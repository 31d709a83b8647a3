namespace AutomatedReport.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // Этот класс был автоматически создан при помощи StronglyTypedResourceBuilder
    // класса с помощью такого средства, как ResGen или Visual Studio.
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("AutomatedReport.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса привязки времени разработки.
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
        ///   Ищет локализованную строку, подобную WINDOWS-1251.
        /// </summary>
        internal static string ActiveCodePage {
            get {
                return ResourceManager.GetString("ActiveCodePage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную The target directory or file name contains unknown directives. Formatted directory name or file name cannot be atempted with report generation..
        /// </summary>
        internal static string CannotFormatPathMask {
            get {
                return ResourceManager.GetString("CannotFormatPathMask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Report.
        /// </summary>
        internal static string Category {
            get {
                return ResourceManager.GetString("Category", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Date.
        /// </summary>
        internal static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Day.
        /// </summary>
        internal static string Day {
            get {
                return ResourceManager.GetString("Day", resourceCulture);
            }
        }
        
        internal static string DbId {
            get {
                return ResourceManager.GetString("DbId", resourceCulture);
            }
        }
        
        internal static string DdbId {
            get {
                return ResourceManager.GetString("DdbId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Generates and saves reports by a given parameter-set..
        /// </summary>
        internal static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Automated export to .txt report.
        /// </summary>
        internal static string DisplayName {
            get {
                return ResourceManager.GetString("DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Enter a valid URI here..
        /// </summary>
        internal static string HelpURI {
            get {
                return ResourceManager.GetString("HelpURI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Hour.
        /// </summary>
        internal static string Hour {
            get {
                return ResourceManager.GetString("Hour", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Id number.
        /// </summary>
        internal static string IdNumber {
            get {
                return ResourceManager.GetString("IdNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Minute.
        /// </summary>
        internal static string Minutes {
            get {
                return ResourceManager.GetString("Minutes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Month.
        /// </summary>
        internal static string Month {
            get {
                return ResourceManager.GetString("Month", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную None.
        /// </summary>
        internal static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Report can be filtered by On Air only for Play Log reports only (plylog_MMDDYY.TXT, MMDDYY.rpt)..
        /// </summary>
        internal static string OnAirOnlyCannotBeSetWithPlaybackLogsSources {
            get {
                return ResourceManager.GetString("OnAirOnlyCannotBeSetWithPlaybackLogsSources", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Path mask cannot be empty..
        /// </summary>
        internal static string PathMaskCannotBeEmpty {
            get {
                return ResourceManager.GetString("PathMaskCannotBeEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Playback Logs.
        /// </summary>
        internal static string PlaybackLogs {
            get {
                return ResourceManager.GetString("PlaybackLogs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Value cannot be less than 0..
        /// </summary>
        internal static string ReportTimeLengthLessThanMinimum {
            get {
                return ResourceManager.GetString("ReportTimeLengthLessThanMinimum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Value cannot be more than 2100..
        /// </summary>
        internal static string ReportTimeLengthMoreThanMaximum {
            get {
                return ResourceManager.GetString("ReportTimeLengthMoreThanMaximum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Value cannot be less than 0..
        /// </summary>
        internal static string ReportTimeShiftLessThanMinimum {
            get {
                return ResourceManager.GetString("ReportTimeShiftLessThanMinimum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Value cannot be more than 2100..
        /// </summary>
        internal static string ReportTimeShiftMoreThanMaximum {
            get {
                return ResourceManager.GetString("ReportTimeShiftMoreThanMaximum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Schedules.
        /// </summary>
        internal static string Schedules {
            get {
                return ResourceManager.GetString("Schedules", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Second.
        /// </summary>
        internal static string Seconds {
            get {
                return ResourceManager.GetString("Seconds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Source identifier.
        /// </summary>
        internal static string SourceDbId {
            get {
                return ResourceManager.GetString("SourceDbId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную At least one source directory must be specified..
        /// </summary>
        internal static string SourceDirectoriesCannotBeEmpty {
            get {
                return ResourceManager.GetString("SourceDirectoriesCannotBeEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Specified source directory was not found in the file system..
        /// </summary>
        internal static string SourceDirectoryDoesNotExist {
            get {
                return ResourceManager.GetString("SourceDirectoryDoesNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Template name cannot be empty..
        /// </summary>
        internal static string TemplateNameCannotBeEmpty {
            get {
                return ResourceManager.GetString("TemplateNameCannotBeEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Time.
        /// </summary>
        internal static string Time {
            get {
                return ResourceManager.GetString("Time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную UTF-16.
        /// </summary>
        internal static string Utf16 {
            get {
                return ResourceManager.GetString("Utf16", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную UTF-16 BOM.
        /// </summary>
        internal static string Utf16Bom {
            get {
                return ResourceManager.GetString("Utf16Bom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную UTF-8.
        /// </summary>
        internal static string Utf8 {
            get {
                return ResourceManager.GetString("Utf8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную UTF-8 BOM.
        /// </summary>
        internal static string Utf8Bom {
            get {
                return ResourceManager.GetString("Utf8Bom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную WINDOWS-1251.
        /// </summary>
        internal static string Windows1251 {
            get {
                return ResourceManager.GetString("Windows1251", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную WINDOWS-1252.
        /// </summary>
        internal static string Windows1252 {
            get {
                return ResourceManager.GetString("Windows1252", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Year.
        /// </summary>
        internal static string Year {
            get {
                return ResourceManager.GetString("Year", resourceCulture);
            }
        }
    }
}
