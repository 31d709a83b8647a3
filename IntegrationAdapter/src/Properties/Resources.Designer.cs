// The resource class of the display names of the GSelector items' properties (PropertyItem, Tab, GroupForTab),
// which the files name and no file held; its texts are in Resources.resx.
namespace IntegrationAdapter.Properties {

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        internal Resources() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("IntegrationAdapter.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
    }
}
