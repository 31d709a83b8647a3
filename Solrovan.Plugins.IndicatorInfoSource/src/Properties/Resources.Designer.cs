namespace Solrovan.Plugins.Properties {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Solrovan.Plugins.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Question.
        /// </summary>
        internal static string Question {
            get {
                return ResourceManager.GetString("Question", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Warning.
        /// </summary>
        internal static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Selected items will be deleted.
        /// </summary>
        internal static string msg_DeleteSelectedItems {
            get {
                return ResourceManager.GetString("msg_DeleteSelectedItems", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Parameters are incomplete.
        /// </summary>
        internal static string msg_ParamsIsNotSet {
            get {
                return ResourceManager.GetString("msg_ParamsIsNotSet", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The meter ID is used. Please enter another one.
        /// </summary>
        internal static string msg_MeterIDIsUsed {
            get {
                return ResourceManager.GetString("msg_MeterIDIsUsed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Indicator info source.
        /// </summary>
        internal static string txt_IndicatorInfoSource {
            get {
                return ResourceManager.GetString("txt_IndicatorInfoSource", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sends the levels of Axia meters, commutation meters or a test signal to the value server.
        /// </summary>
        internal static string txt_IndicatorInfoSource_descr {
            get {
                return ResourceManager.GetString("txt_IndicatorInfoSource_descr", resourceCulture);
            }
        }
    }
}
