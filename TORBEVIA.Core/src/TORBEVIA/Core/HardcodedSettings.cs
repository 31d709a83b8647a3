/*
 * Settings object that is serialized as a data contract and shown in a property editor. The class
 * attributes declare one tab and one group keyed by Resources strings, and each property joins
 * that group. CreateDefault is the usual way to get a filled instance, since the internal
 * constructor leaves every property at its type default.
 */
using TORBEVIA.Core.Properties;
using CommonAttributes.PropertyEditor;
using NetHelpers;
using System.Runtime.Serialization;

namespace TORBEVIA.Core
{
    [Tab(HardcodedSettings.AllProp, typeof(Resources))]
    [GroupForTab(HardcodedSettings.GroupProp, typeof(Resources), HardcodedSettings.AllProp)]

    [DataContract(Namespace = "http://solrovan.ru")]
    public class HardcodedSettings
    {
        public const string NameProp = "HardcodedSettings";

        public const string AllProp = "AllProp";
        public const string GroupProp = "GroupProp";


        internal HardcodedSettings()
        {
        }


        /// <summary>
        /// Both root paths default to the same UNC share, and the default URL points at port 83 on
        /// the local machine.
        /// </summary>
        public static HardcodedSettings CreateDefault()
        {
            return new HardcodedSettings
            {
                AudioChannels=2,
                D3Root = "\\\\storage.example\\roots\\d3_root",
                DefualtUrl = "http://localhost:83/",
                WebBrowser = WebBrowsers.IE,
                D2Root = "\\\\storage.example\\roots\\d3_root",
                SqlProfiler = false

            };
        }

        /// <summary>
        /// IE is the first member, with value 0, so an instance built without CreateDefault, or
        /// deserialized without this member, has IE.
        /// </summary>
        public enum WebBrowsers
        {
            IE,
            Chrome
        }

        [GroupForItem(HardcodedSettings.GroupProp)]
        [PropertyItem("AudioChannels", typeof(Resources))]
        [DataMember]
        public uint AudioChannels { get; set; }

        [GroupForItem(HardcodedSettings.GroupProp)]
        [PropertyItem("D3Root", typeof(Resources))]
        [DataMember]
        public string D3Root { get; set; }

        [DataMember]
        [GroupForItem(HardcodedSettings.GroupProp)]
        [PropertyItem("DefualtUrl", typeof(Resources))]
        public string DefualtUrl { get; set; }

        [DataMember]
        [PropertyItem("WebBrowser", typeof(Resources))]
        [GroupForItem(HardcodedSettings.GroupProp)]
        public WebBrowsers WebBrowser { get; set; }

        [GroupForItem(HardcodedSettings.GroupProp)]
        [DataMember]
        [PropertyItem("D2Root", typeof(Resources))]
        public string D2Root { get; set; }

        [GroupForItem(HardcodedSettings.GroupProp)]
        [DataMember]
        [PropertyItem("SqlProfiler", typeof(Resources))]
        public bool SqlProfiler { get; set; }

        public override string ToString()
        {
            return ObjectToStringExpander.Expand(this);
        }
    }
}
