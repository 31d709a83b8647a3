using System;
using System.IO;
using System.Linq;
using Configurator;
using D3Services.Services;
using TORBEVIA.Core;
using Xunit;

namespace Services.Tests
{
    public class ConfiguratorTests
    {
        [Fact]
        public void Composer_FindsTheModuleService_AndRefusesItWhileTheLicenceIsRefused()
        {
            using (var composer = ServiceProcess.NewComposer())
            {
                composer.Run();
                var container = new MefContainer<IRootLevelService>("Test");
                System.ComponentModel.Composition.AttributedModelServices.SatisfyImportsOnce(composer.Composer.Container, container);

                Assert.Contains(container.TypesInfo, t => t.UID == "LicensedTestService");
                Assert.Null(composer.Create("LicensedTestService", "licensed", new CreatureSettingsBase(8100, "127.0.0.1")));
                Assert.Null(container.Create("LicensedTestService", "licensed", new CreatureSettingsBase(8100, "127.0.0.1")));
                Assert.Empty(container.ObjectsInfo);
            }
        }

        [Fact]
        public void CreatedService_IsStored_AndComesBackAtTheNextStart()
        {
            var firstRuns = 0;
            using (var composer = ServiceProcess.NewComposer())
            {
                composer.FirstRun += (s, e) => firstRuns++;
                composer.Run();
                var created = composer.Create("AudioMeterTestService", "Meter1", new CreatureSettingsBase(8101, "Meter", "hostA"));
                Assert.Equal("Meter1", created.UID);
                composer.Composer.Container.GetExportedValue<SettingsManager>().Save();
            }
            Assert.Equal(1, firstRuns);

            using (var composer = new RootLevelServiceComposer(ServiceProcess.Root))
            {
                composer.FirstRun += (s, e) => firstRuns++;
                composer.Run();
                var container = new MefContainer<IRootLevelService>("Test");
                System.ComponentModel.Composition.AttributedModelServices.SatisfyImportsOnce(composer.Composer.Container, container);

                Assert.Equal(1, firstRuns);
                var restored = container.ObjectsInfo.Single();
                Assert.Equal("AudioMeterTestService", restored.Type.UID);
                var settings = (CreatureSettingsBase)container.GetSettings("Meter1");
                Assert.Equal("net.tcp://hostA:8101/Meter", settings.ServiceSettings.UriString);
            }
        }

        [Fact]
        public void Composer_StartsFromAFolderWithoutModules_WithTheRootLibraries()
        {
            var root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NoModules");
            if (Directory.Exists(root))
                Directory.Delete(root, true);
            Directory.CreateDirectory(root);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Services.TestModule.dll"), Path.Combine(root, "Services.TestModule.dll"));

            using (var composer = new AppComposer(root))
            {
                Assert.NotEmpty(composer.Container.Catalog.Parts);
            }
        }

        [Fact]
        public void ServiceConnectionsSettings_ParsesAnEndpoint_AndRefusesABadOne()
        {
            var settings = ServiceConnectionsSettings.Parse("net.tcp://hostA:8001/D3Services/PlayerService");
            Assert.Equal("hostA", settings.Host);
            Assert.Equal(8001, settings.Port);
            Assert.Equal("D3Services", settings.Name);
            Assert.Equal("PlayerService", settings.Subname);
            Assert.Equal("net.tcp://hostA:8001/D3Services", settings.UriString);

            Assert.Throws<FormatException>(() => ServiceConnectionsSettings.Parse("hostA:8001"));
            Assert.Throws<ArgumentException>(() => new ServiceConnectionsSettings { Port = 0 }.UriString);
        }

        [Fact]
        public void CommandLineManager_TakesTheSettingsOfAnArgumentGivenWithoutAValue()
        {
            var regex = (System.Text.RegularExpressions.Regex)typeof(CommandLineManager)
                .GetField("_parameterRegex", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);

            var match = regex.Match("-run_service={ServiceSettings:{Port:8012}}");

            Assert.True(match.Success);
            Assert.Equal("run_service", match.Groups["key"].Value);
            Assert.False(match.Groups["value"].Success);
            Assert.Equal("{ServiceSettings:{Port:8012}}", match.Groups["settings"].Value);
            Assert.Equal("{x}", regex.Match("-port=8080{x}").Groups["settings"].Value);
            Assert.False(regex.Match("-port=").Success);
        }
    }
}
