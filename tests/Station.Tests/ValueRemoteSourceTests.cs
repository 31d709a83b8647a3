using System;
using System.IO;
using System.ServiceModel;
using System.Text;
using Solrovan;
using Solrovan.Events;
using ValueRemoteSource.Client.Model;
using ValueRemoteSource.Client.ViewModel;
using ValueRemoteSource.Service;
using Xunit;

namespace Station.Tests
{
    /// <summary>
    /// The Value Remote Source service (078, a kernel plug-in) configured as its configuration
    /// window (058) configures it: over its WCF contract on this machine.
    /// </summary>
    public class ValueRemoteSourceTests
    {
        [Fact]
        public void Remote_source_service_sends_the_XPath_result_of_its_XML_file_as_SET_VALUE()
        {
            PluginJobsTests.ValueServer();
            var listener = new BusEndPoint("HeadlineListener", "SET_VALUE:Headline");
            string file = Path.Combine(PluginJobsTests.TempFolder(), "news.xml");
            File.WriteAllText(file, "<news><item><title>Storm warning</title></item></news>");
            BehindTheCheck.Kernel<VRCServicePlugin>();

            var source = new DataSourcePropertyTreeNode("News", DocumentTypeEnum.XML, null, file)
            {
                SelectedDocumentSource = DocumentSourceEnum.FileSystem,
                FrequencyRequest = 1,
                EventAddress = new EvtAddress(null, "ValueServer"),
            };
            var channel = Send(source, "Headline", "/news/item/title");

            IEvent value = listener.Next("SET_VALUE:Headline");
            Assert.Equal("Storm warning", ((string)value.GetValue("value")).Trim());
            Assert.Contains(channel.GetNodes(), n => n.Current.Name == "News");
        }

        [Fact]
        public void Remote_source_service_reads_an_XML_file_in_the_encoding_that_it_declares()
        {
            PluginJobsTests.ValueServer();
            var listener = new BusEndPoint("CyrillicListener", "SET_VALUE:Cyrillic");
            string file = Path.Combine(PluginJobsTests.TempFolder(), "news1251.xml");
            File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"windows-1251\"?><news><title>Шторм</title></news>", Encoding.GetEncoding(1251));
            BehindTheCheck.Kernel<VRCServicePlugin>();

            var source = new DataSourcePropertyTreeNode("News1251", DocumentTypeEnum.XML, null, file)
            {
                SelectedDocumentSource = DocumentSourceEnum.FileSystem,
                SelectedEncoding = EncodingEnum.Win1251,
                FrequencyRequest = 1,
                EventAddress = new EvtAddress(null, "ValueServer"),
            };
            Send(source, "Cyrillic", "/news/title");

            Assert.Equal("Шторм", ((string)listener.Next("SET_VALUE:Cyrillic").GetValue("value")).Trim());
        }

        // The tree of the configuration window: a data source, its variable and the selector,
        // sent to the service as the window sends it.
        static IValueRemoteSourceContract Send(DataSourcePropertyTreeNode source, string variableName, string xpath)
        {
            var variable = new VariablePropertyTreeNode(variableName, source) { State = NodeState.Inserted };
            var selector = new SelectorPropertyTreeNode("Title", SelectorTypeEnum.XPath, variable, xpath) { State = NodeState.Inserted };
            var tree = new PropertyTreeNodeContract(source);
            var variable_node = new PropertyTreeNodeContract(variable);
            variable_node.Childrens.Add(new PropertyTreeNodeContract(selector));
            tree.Childrens.Add(variable_node);

            IValueContainer shared = SolrovanEnvironment.ConfigurationImpl.GetSharedSettings().GetSharedSettings();
            string address = string.Format("net.tcp://localhost:{0}/", shared.FindNode("ValueRemoteSource").GetValue("Port"));
            var channel = new ChannelFactory<IValueRemoteSourceContract>(new NetTcpBinding(), address).CreateChannel();
            channel.ReceivedChanges(new[] { tree });
            return channel;
        }
    }
}
