namespace Solrovan.ManagedPlugins.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Solrovan.ManagedPlugins.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Переопределяет свойство CurrentUICulture текущего потока для всех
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
        
        internal static string txt_Axia_commutation {
            get {
                return ResourceManager.GetString("txt_Axia_commutation", resourceCulture);
            }
        }
        
        internal static string txt_Axia_commutation_control {
            get {
                return ResourceManager.GetString("txt_Axia_commutation_control", resourceCulture);
            }
        }
        
        internal static string txt_Axia_commutation_control_descr {
            get {
                return ResourceManager.GetString("txt_Axia_commutation_control_descr", resourceCulture);
            }
        }
        
        internal static string txt_BRIBENOR_dispatcher {
            get {
                return ResourceManager.GetString("txt_BRIBENOR_dispatcher", resourceCulture);
            }
        }
        
        internal static string txt_BRIBENOR_dispatcher_descr {
            get {
                return ResourceManager.GetString("txt_BRIBENOR_dispatcher_descr", resourceCulture);
            }
        }
        
        internal static string txt_PlansEditor {
            get {
                return ResourceManager.GetString("txt_PlansEditor", resourceCulture);
            }
        }
        
        internal static string txt_PlansEditor_descr {
            get {
                return ResourceManager.GetString("txt_PlansEditor_descr", resourceCulture);
            }
        }
    }
}
