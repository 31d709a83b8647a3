namespace TSRScheduleImportPlugin.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс был автоматически создан при помощи StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TSRScheduleImportPlugin.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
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
        
        internal static string ActionDescription {
            get {
                return ResourceManager.GetString("ActionDescription", resourceCulture);
            }
        }
        
        internal static string ActionTitle {
            get {
                return ResourceManager.GetString("ActionTitle", resourceCulture);
            }
        }
        
        internal static string ImportTsrSchSettings_BlockTemplateName_Title {
            get {
                return ResourceManager.GetString("ImportTsrSchSettings_BlockTemplateName_Title", resourceCulture);
            }
        }
        
        internal static string ImportTsrSchSettings_ConnectionString_Title {
            get {
                return ResourceManager.GetString("ImportTsrSchSettings_ConnectionString_Title", resourceCulture);
            }
        }
        
        internal static string ImportTsrSchSettings_D2ScheduleId_Title {
            get {
                return ResourceManager.GetString("ImportTsrSchSettings_D2ScheduleId_Title", resourceCulture);
            }
        }
        
        internal static string ImportTsrSchSettings_DayOffset_Title {
            get {
                return ResourceManager.GetString("ImportTsrSchSettings_DayOffset_Title", resourceCulture);
            }
        }
        
        internal static string ImportTsrSchSettings_SpotIdPropertyName {
            get {
                return ResourceManager.GetString("ImportTsrSchSettings_SpotIdPropertyName", resourceCulture);
            }
        }
        
        internal static string ImportTsrSchSettings_TsrScheduleId_Title {
            get {
                return ResourceManager.GetString("ImportTsrSchSettings_TsrScheduleId_Title", resourceCulture);
            }
        }
        
        internal static string txt_Can_not_create_block_for_spot {
            get {
                return ResourceManager.GetString("txt_Can_not_create_block_for_spot", resourceCulture);
            }
        }
        
        internal static string txt_Can_not_find_place_to_split_block_0_at_position_1 {
            get {
                return ResourceManager.GetString("txt_Can_not_find_place_to_split_block_0_at_position_1", resourceCulture);
            }
        }
        
        internal static string txt_D2_Schedule_absent {
            get {
                return ResourceManager.GetString("txt_D2_Schedule_absent", resourceCulture);
            }
        }
        
        internal static string txt_D2_Schedule_already {
            get {
                return ResourceManager.GetString("txt_D2_Schedule_already", resourceCulture);
            }
        }
        
        internal static string txt_Found_block_is_not_commercial_0 {
            get {
                return ResourceManager.GetString("txt_Found_block_is_not_commercial_0", resourceCulture);
            }
        }
        
        internal static string txt_Found_block_time_0_does_not_equal_to_spot_time_1 {
            get {
                return ResourceManager.GetString("txt_Found_block_time_0_does_not_equal_to_spot_time_1", resourceCulture);
            }
        }
        
        internal static string txt_Import_errors {
            get {
                return ResourceManager.GetString("txt_Import_errors", resourceCulture);
            }
        }
        
        internal static string txt_No_suitable_block_for_spot {
            get {
                return ResourceManager.GetString("txt_No_suitable_block_for_spot", resourceCulture);
            }
        }
        
        internal static string txt_No_TSR_schedule_found {
            get {
                return ResourceManager.GetString("txt_No_TSR_schedule_found", resourceCulture);
            }
        }
        
        internal static string txt_Not_found {
            get {
                return ResourceManager.GetString("txt_Not_found", resourceCulture);
            }
        }
    }
}
