using System;
using System.Collections.Generic;
using System.Linq;
using Solrovan;
using Solrovan.Plugins;
using Xunit;

namespace Station.Tests
{
    public class PluginManagerTests
    {
        public PluginManagerTests()
        {
            Assert.NotNull(TestStation.Started);
        }

        [Fact]
        public void CreatePluginObject_refuses_a_type_that_its_licence_allows_no_instance_of_and_creates_nothing()
        {
            var site = new RecordingSite();
            var ex = Assert.ThrowsAny<Exception>(() => PluginManager.CreatePluginObject("Station.Tests", "Station.Tests.TestWindowPlugin", site, new List<Type> { typeof(IBasePlugin) }));
            Assert.IsType<LicenseException>(ex);
            Assert.False(((LicenseException)ex).UserDisabled);
            Assert.Equal("No licence for Station.Tests.TestWindowPlugin (site test.site)", ex.Message);
            Assert.Empty(site.Calls);
            Assert.Equal(PlugStatus.NoLicense, PluginManager.CreateComponentInfo(typeof(TestWindowPlugin)).Status);
        }

        [Fact]
        public void Behind_the_licence_check_the_class_is_created_in_its_site_and_ShutdownPluginWithSite_stops_it()
        {
            var site = new RecordingSite();
            var plugin = (TestWindowPlugin)PluginManager.CreateLicensedPluginObject(typeof(TestWindowPlugin), site);
            Assert.Same(site, plugin.Site2);
            PluginManager.ShutdownPluginWithSite(plugin, site);
            Assert.True(plugin.ShutDown);
            Assert.Equal(new[] { "create TestWindowPlugin", "shutdown" }, site.Calls);
        }

        [Fact]
        public void CreatePluginObject_refuses_a_class_that_is_not_of_the_base_types()
        {
            var ex = Assert.Throws<FentetorException>(() => PluginManager.CreatePluginObject("Station.Tests", "Station.Tests.TestExtender", new RecordingSite(), new List<Type> { typeof(IWindowPlugin) }));
            Assert.Contains("Station.Tests.TestExtender", ex.Message);
            Assert.Contains("does not implement Solrovan.Plugins.IWindowPlugin", ex.InnerException.Message);
        }

        [Fact]
        public void Extension_point_collects_the_extenders_of_an_assembly_that_implement_its_interface()
        {
            var point = new ExtensionPoint("Test.Point", typeof(ITestExtender));
            PluginManager.SearchForExtentions(typeof(TestExtender).Assembly);
            Assert.Equal(new[] { typeof(TestExtender) }, point.ExtendersInfo.Select(e => e.ExtenderType));

            // The licence check refuses the extender: the set is made without it.
            Assert.Equal(0, point.CreateInstance("refused").ExtenderCount);

            ExtensionPointInstance set = new ExtensionPointInstance(point, "one");
            BehindTheCheck.Extender<TestExtender>(set);
            Assert.IsType<TestExtender>(set.Cast<object>().Single());
            Assert.Null(set.GetExtenderByIndex(1));
            set.Close();
            Assert.Equal(0, set.ExtenderCount);
            Assert.Equal(new[] { "site Test.Point.one-Station.Tests.TestExtender", "shutdown" }, TestExtender.Log);
        }

        [Fact]
        public void A_point_of_an_open_generic_interface_takes_extenders_of_any_closed_form()
        {
            var point = new ExtensionPoint("Test.GenericPoint", typeof(ITestFactory<>));
            PluginManager.SearchForExtentions(typeof(TestIntFactory).Assembly);
            Assert.Equal(new[] { typeof(TestIntFactory) }, point.ExtendersInfo.Select(e => e.ExtenderType));
        }
    }
}
