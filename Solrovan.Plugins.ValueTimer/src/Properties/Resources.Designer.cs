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
        ///   Looks up a localized string similar to On.
        /// </summary>
        internal static string On {
            get {
                return ResourceManager.GetString("On", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Off.
        /// </summary>
        internal static string Off {
            get {
                return ResourceManager.GetString("Off", resourceCulture);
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
        ///   Looks up a localized string similar to The timer ID is used. Please enter another one.
        /// </summary>
        internal static string msg_TimerIDIsUsed {
            get {
                return ResourceManager.GetString("msg_TimerIDIsUsed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Start value timer.
        /// </summary>
        internal static string txt_RunValueTimer {
            get {
                return ResourceManager.GetString("txt_RunValueTimer", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Stop value timer.
        /// </summary>
        internal static string txt_StopValueTimer {
            get {
                return ResourceManager.GetString("txt_StopValueTimer", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Starts or stops the value timers of the given ID in every value timer window.
        /// </summary>
        internal static string txt_ValueTimerActions_descr {
            get {
                return ResourceManager.GetString("txt_ValueTimerActions_descr", resourceCulture);
            }
        }
    }
}
