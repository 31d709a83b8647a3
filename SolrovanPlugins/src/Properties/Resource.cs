/*
 * Gives typed access to the plugins' localized strings, which a lazily created ResourceManager
 * reads from the assembly's embedded resource set Solrovan.Plugins.Properties.Resource, using the
 * culture held in Culture.
 */
namespace Solrovan.Plugins.Properties
{
    // Класс, возвращающий локализованные свойства плагинов
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource
    {
        /// <summary>
        /// Both fields are static, so every caller in the process shares the same manager and
        /// culture.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource()
        {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The manager is built on the first read, and the same instance is returned
                // afterwards.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Solrovan.Plugins.Properties.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            // Null, the default, makes each lookup use the current thread's UI culture.
            set
            {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// Each string property uses its own name as the resource key, and a key missing from the
        /// resources yields null. ValueServer's display-name, help and description attributes name
        /// these keys.
        /// </summary>
        internal static string txt_Value_server
        {
            get
            {
                return ResourceManager.GetString("txt_Value_server", resourceCulture);
            }
        }
        
        internal static string txt_Value_server_descr
        {
            get
            {
                return ResourceManager.GetString("txt_Value_server_descr", resourceCulture);
            }
        }
        
        internal static string url_ValueServerHelp
        {
            get
            {
                return ResourceManager.GetString("url_ValueServerHelp", resourceCulture);
            }
        }
    }    
}
