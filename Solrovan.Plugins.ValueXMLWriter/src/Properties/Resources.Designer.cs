namespace Solrovan.Plugins.Properties {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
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
        ///   このクラスで使用されているキャッシュされた ResourceManager のインスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Solrovan.Plugins.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての資源検索に対し、
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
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
        
        /// <summary>
        ///   ローカライズされた Select folder? のような他の文字列を暗黙指定ナビゲーションまたは書式項目文
        ///   字列として使用するために似た文字列を検索します。
        /// </summary>
        internal static string caption_SelectWorkDirectory {
            get {
                return ResourceManager.GetString("caption_SelectWorkDirectory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた Do you want to delete the selected items? のような他の文字列を暗黙指定ナビゲーションまたは書式項目文
        ///   字列として使用するために似た文字列を検索します。
        /// </summary>
        internal static string msg_DeleteSelectedItems {
            get {
                return ResourceManager.GetString("msg_DeleteSelectedItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた Parameters for ValueName and SaveFilename are required のような他の文字列を暗黙指定ナビゲーションまたは書式項目文
        ///   字列として使用するために似た文字列を検索します。
        /// </summary>
        internal static string msg_ParamsIsNotSet {
            get {
                return ResourceManager.GetString("msg_ParamsIsNotSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた Same value name is used already. のような他の文字列を暗黙指定ナビゲーションまたは書式項目文
        ///   字列として使用するために似た文字列を検索します。
        /// </summary>
        internal static string msg_ValueNameIsUsed {
            get {
                return ResourceManager.GetString("msg_ValueNameIsUsed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた Wait for {0} second(s) のような他の文字列を暗黙指定ナビゲーションまたは書式項目文
        ///   字列として使用するために似た文字列を検索します。
        /// </summary>
        internal static string msg_WaitOptionFormat {
            get {
                return ResourceManager.GetString("msg_WaitOptionFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた Do not wait のような他の文字列を暗黙指定ナビゲーションまたは書式項目文
        ///   字列として使用するために似た文字列を検索します。
        /// </summary>
        internal static string msg_WaitOptionNotWait {
            get {
                return ResourceManager.GetString("msg_WaitOptionNotWait", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた Wait indefinitely のような他の文字列を暗黙指定ナビゲーションまたは書式項目文
        ///   字列として使用するために似た文字列を検索します。
        /// </summary>
        internal static string msg_WaitOptionWaitIndefinitely {
            get {
                return ResourceManager.GetString("msg_WaitOptionWaitIndefinitely", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた Question? のような他の文字列を暗黙指定ナビゲーションまたは書式項目文
        ///   字列として使用するために似た文字列を検索します。
        /// </summary>
        internal static string Question {
            get {
                return ResourceManager.GetString("Question", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた Value XML Writer のような他の文字列を暗黙指定ナビゲーションまたは書式項目文
        ///   字列として使用するために似た文字列を検索します。
        /// </summary>
        internal static string txt_ValueXmlWriter {
            get {
                return ResourceManager.GetString("txt_ValueXmlWriter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた Value XML Writer plugin のような他の文字列を暗黙指定ナビゲーションまたは書式項目文
        ///   字列として使用するために似た文字列を検索します。
        /// </summary>
        internal static string txt_ValueXmlWriter_desc {
            get {
                return ResourceManager.GetString("txt_ValueXmlWriter_desc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ヘルプ ページのアドレスを表すローカライズされた文字列を検索します。
        /// </summary>
        internal static string url_ValueXmlWriterHelp {
            get {
                return ResourceManager.GetString("url_ValueXmlWriterHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap ValueXmlWriterIcon {
            get {
                object obj = ResourceManager.GetObject("ValueXmlWriterIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   ローカライズされた Warning? のような他の文字列を暗黙指定ナビゲーションまたは書式項目文
        ///   字列として使用するために似た文字列を検索します。
        /// </summary>
        internal static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
    }
}
