using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Configurator;
using D3Services.Services;
using ServicesModelProcess;
using TORBEVIA.Core;
using WpfHost.Interfaces;
using Xunit;

namespace Services.Tests
{
    public class ServicesModelProcessTests
    {
        /// <summary> The host of the process, as the service loader hands it to the hosted object. </summary>
        private class StartupHost : IWpfHost
        {
            private readonly HostStartupInfo _info;

            public StartupHost(string parameters)
            {
                _info = new HostStartupInfo { Parameters = parameters };
            }

            public object GetService(System.Type service_type)
            {
                return service_type.IsInstanceOfType(_info) ? _info : null;
            }
        }

        [Fact]
        public void StarterService_ReachesThe113ModelsOfItsParameterString_WhichTheLicenceRefuses()
        {
            var composer = ServiceProcess.NewComposer();
            Program.PluginAppComposer = composer;
            composer.Run();
            using (var starter = new StarterService(new StartupHost("Meter1/hostA/8101/AudioMeterService;Player1/hostB/8102/PlayerService")))
            {
                var created = (List<CreatureInstanceInfo>)starter.CreateInfo();

                // 113's meter and player host controls are reached, and the licence stand-in refuses both.
                Assert.Equal(2, created.Count);
                Assert.All(created, Assert.Null);
            }
            Program.PluginAppComposer = null;
        }

        [Fact]
        public void ServicesModelProcess_WithoutArgument_ReportsItsUsageError()
        {
            var start = new ProcessStartInfo("mono", "ServicesModelProcess.exe")
            {
                WorkingDirectory = ServiceProcess.Root,
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true
            };
            start.EnvironmentVariables["MONO_TRACE_LISTENER"] = "Console.Error";
            using (var process = Process.Start(start))
            {
                var output = process.StandardOutput.ReadToEndAsync();
                var errors = process.StandardError.ReadToEnd();
                Assert.True(process.WaitForExit(60000));
                Assert.Contains("IndexOutOfRangeException", errors);
                Assert.Contains("Shuting down", output.Result);
            }
        }

        /// <summary>
        /// The start command with a sample argument, in a terminal (script gives it one, as Ctrl+C needs): the
        /// service loader runs the program's StarterService, which reaches 113's meter service, until Ctrl+C. The
        /// services of the run_service options are the service modules of 157's Modules folder: the licence refuses them.
        /// </summary>
        [Fact]
        public void ServicesModelProcess_RunsTheServicesOfItsArgument_UntilCtrlC()
        {
            var root = ServiceProcess.Root;
            foreach (var folder in new[] { "SYSTEM", "DBG_LOG" }.Select(f => Path.Combine(root, f)).Where(Directory.Exists))
                Directory.Delete(folder, true);
            var start = new ProcessStartInfo("script", "-qec \"mono ServicesModelProcess.exe Meter1/hostA/8101/AudioMeterService" +
                " -run_service=SettingsService{ServiceSettings:{Port:8012}} -run_service=LicenceService{ServiceSettings:{Port:8011}}" +
                " -run_service=DBService{ServiceSettings:{Port:8013}} -run_service=AdministrationService{ServiceSettings:{Port:8014}}\" /dev/null")
            {
                WorkingDirectory = root,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            // Mono hands Ctrl+C to the program only on a terminal it knows (not on TERM=dumb).
            start.EnvironmentVariables["TERM"] = "xterm";
            using (var process = Process.Start(start))
            {
                var output = new StringBuilder();
                var reader = Task.Run(() =>
                {
                    int c;
                    while ((c = process.StandardOutput.Read()) >= 0)
                        lock (output)
                            output.Append((char)c);
                });
                Func<string> text = () => { lock (output) return output.ToString(); };
                // The console starts once the services run and the loader waits for Ctrl+C: it asks the terminal
                // where its cursor is and waits a second for an answer, which this terminal does not give; then it
                // clears the screen and takes Ctrl+C.
                var deadline = DateTime.Now.AddSeconds(60);
                while (!text().Contains("\u001b[6n\u001b[H\u001b[2J") && DateTime.Now < deadline)
                    Thread.Sleep(100);
                process.StandardInput.Write('\u0003');
                process.StandardInput.Flush();

                Assert.True(process.WaitForExit(60000));
                reader.Wait(10000);
                Assert.Contains("Shuting down", text());
                var log = string.Concat(Directory.GetFiles(Path.Combine(root, "DBG_LOG"), "*.txt").Select(File.ReadAllText));
                Assert.Contains("Module: AudioMeterService DENIED by licence manager", log);
                Assert.Contains("Module: SettingsService DENIED by licence manager", log);
                Assert.Contains("Module: LicenceService DENIED by licence manager", log);
                Assert.Contains("Module: DBService DENIED by licence manager", log);
                Assert.Contains("Module: AdministrationService DENIED by licence manager", log);
            }
        }
    }
}
