namespace TORBEVIA.Core.Properties
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;

    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [DebuggerNonUserCode]
    public class Resources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager
        {
            get
            {
                if (ReferenceEquals(resourceMan, null))
                {
                    var temp = new ResourceManager("TORBEVIA.Core.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string Access
        {
            get { return ResourceManager.GetString("Access", resourceCulture); }
        }

        public static string AccessDeniedByLicenceSystem
        {
            get { return ResourceManager.GetString("AccessDeniedByLicenceSystem", resourceCulture); }
        }

        public static string CurrentNumberOfInstance
        {
            get { return ResourceManager.GetString("CurrentNumberOfInstance", resourceCulture); }
        }

        public static string LICENCE_TYPE_ALLOW
        {
            get { return ResourceManager.GetString("LICENCE_TYPE_ALLOW", resourceCulture); }
        }

        public static string LICENCE_TYPE_ALLOW_WITH_RESTICTION
        {
            get { return ResourceManager.GetString("LICENCE_TYPE_ALLOW_WITH_RESTICTION", resourceCulture); }
        }

        public static string LICENCE_TYPE_DENY
        {
            get { return ResourceManager.GetString("LICENCE_TYPE_DENY", resourceCulture); }
        }

        public static string MaxNumberOfInstance
        {
            get { return ResourceManager.GetString("MaxNumberOfInstance", resourceCulture); }
        }

        public static string MultilineTabs
        {
            get { return ResourceManager.GetString("MultilineTabs", resourceCulture); }
        }

        public static string SingleLineTabs
        {
            get { return ResourceManager.GetString("SingleLineTabs", resourceCulture); }
        }
    }
}
