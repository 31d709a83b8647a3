namespace TORBEVIA.Media.Resources {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и перезапустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class PropertyResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal PropertyResources() {
        }
        
        /// <summary>
        ///   Возврат кэшированного экземпляра ResourceManager, использованного этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TORBEVIA.Media.Resources.PropertyResources", typeof(PropertyResources).Assembly);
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
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Avg queue packets.
        /// </summary>
        public static string AvgQueuePackets {
            get {
                return ResourceManager.GetString("AvgQueuePackets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на internet://DefaultPacketTime=500000&amp;MaxQueuePackets=10000000&amp;AvgQueuePackets=10000&amp;StreamLostPackets=100.
        /// </summary>
        public static string ClientInitParams {
            get {
                return ResourceManager.GetString("ClientInitParams", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на internet://DefaultPacketTime=500000&amp;MaxQueuePackets=10000000&amp;AvgQueuePackets=10000&amp;StreamLostPackets=100.
        /// </summary>
        public static string InitUdpCaptureParams {
            get {
                return ResourceManager.GetString("InitUdpCaptureParams", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на MaxInputSyncBufferLength.
        /// </summary>
        public static string MaxInputSyncBufferLength {
            get {
                return ResourceManager.GetString("MaxInputSyncBufferLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на MaxOutputSyncBufferLength.
        /// </summary>
        public static string MaxOutputSyncBufferLength {
            get {
                return ResourceManager.GetString("MaxOutputSyncBufferLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Max queue packets.
        /// </summary>
        public static string MaxQueuePackets {
            get {
                return ResourceManager.GetString("MaxQueuePackets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на internet://DefaultPacketTime=500000&amp;MaxQueuePackets=10000000&amp;AvgQueuePackets=10000&amp;StreamLostPackets=100.
        /// </summary>
        public static string MediaQueueSyncNodeParams {
            get {
                return ResourceManager.GetString("MediaQueueSyncNodeParams", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Packet timeout rel.
        /// </summary>
        public static string PacketTimeoutRel {
            get {
                return ResourceManager.GetString("PacketTimeoutRel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на RestartUndefTimeout.
        /// </summary>
        public static string RestartUndefTimeout {
            get {
                return ResourceManager.GetString("RestartUndefTimeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Stream lost packets.
        /// </summary>
        public static string StreamLostPackets {
            get {
                return ResourceManager.GetString("StreamLostPackets", resourceCulture);
            }
        }
    }
}
