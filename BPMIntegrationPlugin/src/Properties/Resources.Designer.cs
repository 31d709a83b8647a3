namespace BPMIntegrationPlugin.Properties {
    /// <summary>
    ///   The strongly-typed strings of src/Properties/Resources.resx.
    /// </summary>
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("BPMIntegrationPlugin.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string ActionTitle {
            get { return ResourceManager.GetString("ActionTitle", resourceCulture); }
        }

        internal static string ActionDescription {
            get { return ResourceManager.GetString("ActionDescription", resourceCulture); }
        }

        internal static string LogName {
            get { return ResourceManager.GetString("LogName", resourceCulture); }
        }

        internal static string Bpm_Service_Url_Title {
            get { return ResourceManager.GetString("Bpm_Service_Url_Title", resourceCulture); }
        }

        internal static string Bpm_User_Title {
            get { return ResourceManager.GetString("Bpm_User_Title", resourceCulture); }
        }

        internal static string Bpm_User_Password_Title {
            get { return ResourceManager.GetString("Bpm_User_Password_Title", resourceCulture); }
        }

        internal static string Incremental_Integration_Title {
            get { return ResourceManager.GetString("Incremental_Integration_Title", resourceCulture); }
        }
    }
}
