namespace FZ77.Properties {
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.ComponentModel;
    using System.Globalization;
    
    
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [DebuggerNonUserCode()]
    public class Resources {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;
        internal Resources() {
        }
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    ResourceManager temp = new ResourceManager("FZ77.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        public static string AttributeMissing {
            get {
                return ResourceManager.GetString("AttributeMissing", resourceCulture);
            }
        }
        public static string AudioLogFolderNotFound {
            get {
                return ResourceManager.GetString("AudioLogFolderNotFound", resourceCulture);
            }
        }
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        public static string CancelConfirm {
            get {
                return ResourceManager.GetString("CancelConfirm", resourceCulture);
            }
        }
        public static string ConvertingError {
            get {
                return ResourceManager.GetString("ConvertingError", resourceCulture);
            }
        }
        public static string Creator {
            get {
                return ResourceManager.GetString("Creator", resourceCulture);
            }
        }
        public static string CreatorAttributIsEmpty {
            get {
                return ResourceManager.GetString("CreatorAttributIsEmpty", resourceCulture);
            }
        }
        public static string DbShouldBeEnabled {
            get {
                return ResourceManager.GetString("DbShouldBeEnabled", resourceCulture);
            }
        }
        public static string ElementNotFound {
            get {
                return ResourceManager.GetString("ElementNotFound", resourceCulture);
            }
        }
        public static string ElementNotFromDB {
            get {
                return ResourceManager.GetString("ElementNotFromDB", resourceCulture);
            }
        }
        public static string ElementStreamIsEmptyExceptionMessage {
            get {
                return ResourceManager.GetString("ElementStreamIsEmptyExceptionMessage", resourceCulture);
            }
        }
        public static string EndOfUnstartedOnair {
            get {
                return ResourceManager.GetString("EndOfUnstartedOnair", resourceCulture);
            }
        }
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        public static string ExceedsDiskSizeLimit {
            get {
                return ResourceManager.GetString("ExceedsDiskSizeLimit", resourceCulture);
            }
        }
        public static string FromMustBeLessThanUntil {
            get {
                return ResourceManager.GetString("FromMustBeLessThanUntil", resourceCulture);
            }
        }
        public static string InvalidAudioLogFolderPath {
            get {
                return ResourceManager.GetString("InvalidAudioLogFolderPath", resourceCulture);
            }
        }
        public static string InvalidBitrate {
            get {
                return ResourceManager.GetString("InvalidBitrate", resourceCulture);
            }
        }
        public static string InvalidCreatorAttribute {
            get {
                return ResourceManager.GetString("InvalidCreatorAttribute", resourceCulture);
            }
        }
        public static string InvalidDiskSize {
            get {
                return ResourceManager.GetString("InvalidDiskSize", resourceCulture);
            }
        }
        public static string InvalidOnairProperty {
            get {
                return ResourceManager.GetString("InvalidOnairProperty", resourceCulture);
            }
        }
        public static string InvalidOutputFolderPath {
            get {
                return ResourceManager.GetString("InvalidOutputFolderPath", resourceCulture);
            }
        }
        public static string InvalidSubmittedAttribute {
            get {
                return ResourceManager.GetString("InvalidSubmittedAttribute", resourceCulture);
            }
        }
        public static string InvalidTemplatePath {
            get {
                return ResourceManager.GetString("InvalidTemplatePath", resourceCulture);
            }
        }
        public static string LostDbConnection {
            get {
                return ResourceManager.GetString("LostDbConnection", resourceCulture);
            }
        }
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        public static string Onair {
            get {
                return ResourceManager.GetString("Onair", resourceCulture);
            }
        }
        public static string OnairOverlaping {
            get {
                return ResourceManager.GetString("OnairOverlaping", resourceCulture);
            }
        }
        public static string OnairPropertyIsEmpty {
            get {
                return ResourceManager.GetString("OnairPropertyIsEmpty", resourceCulture);
            }
        }
        public static string OperationCanceled {
            get {
                return ResourceManager.GetString("OperationCanceled", resourceCulture);
            }
        }
        public static string ProcessComplete {
            get {
                return ResourceManager.GetString("ProcessComplete", resourceCulture);
            }
        }
        public static string ProcessStart {
            get {
                return ResourceManager.GetString("ProcessStart", resourceCulture);
            }
        }
        public static string ReportCreated {
            get {
                return ResourceManager.GetString("ReportCreated", resourceCulture);
            }
        }
        public static string ReportCreatedWithWarnings {
            get {
                return ResourceManager.GetString("ReportCreatedWithWarnings", resourceCulture);
            }
        }
        public static string ReportError {
            get {
                return ResourceManager.GetString("ReportError", resourceCulture);
            }
        }
        public static string Submitted {
            get {
                return ResourceManager.GetString("Submitted", resourceCulture);
            }
        }
        public static string SubmittedAttributeIsEmpty {
            get {
                return ResourceManager.GetString("SubmittedAttributeIsEmpty", resourceCulture);
            }
        }
        public static string TemplateNotFound {
            get {
                return ResourceManager.GetString("TemplateNotFound", resourceCulture);
            }
        }
        public static string txt_FZ77 {
            get {
                return ResourceManager.GetString("txt_FZ77", resourceCulture);
            }
        }
        public static string txt_FZ77_descr {
            get {
                return ResourceManager.GetString("txt_FZ77_descr", resourceCulture);
            }
        }
        public static string url_Help {
            get {
                return ResourceManager.GetString("url_Help", resourceCulture);
            }
        }
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
    }
}
