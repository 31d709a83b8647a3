using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using D3API.Common.Action;
using D3API.Common.Forms;
using D3API.Common.ValueContainer;
using RDSDirectControl;
using Scheduler;
using Solrovan;
using Solrovan.Actions;
using Solrovan.Events;
using Solrovan.Plugins;
using Solrovan.Plugins.ScheduledTasks;
using Xunit;
using Text = Scheduler.Properties.Scheduler;

namespace Station.Tests
{
    /// <summary>
    /// The station's windows as a user goes through them: the task scheduler's dialogs, the RDS
    /// control with the RDS host stand-in, and the end of the program.
    /// </summary>
    public class StationRunTests
    {
        readonly StationHost.Station _station = TestStation.Started;

        /// <summary>
        /// Opens a modal window and plays the steps on the top window, each step until it returns
        /// true; a step that is not for the top window's type waits. Closes what is open after 60 s.
        /// </summary>
        static void Drive(Action open, params Func<Form, bool>[] steps)
        {
            var pending = new Queue<Func<Form, bool>>(steps);
            var timer = new Timer { Interval = 50 };
            DateTime deadline = DateTime.Now.AddSeconds(60);
            timer.Tick += (s, e) =>
            {
                Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal);
                if (top == null) return;
                if (DateTime.Now > deadline) top.Close();
                else if (pending.Count > 0 && pending.Peek()(top)) pending.Dequeue();
            };
            timer.Start();
            open();
            timer.Stop();
            Assert.Empty(pending);
        }

        static Func<Form, bool> On<T>(Func<T, bool> step) where T : Form
        {
            return f => f is T && step((T)f);
        }

        static IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        /// <summary>Clicks the enabled button of that text or name once the modal step has returned.</summary>
        static bool Click(Form form, string text)
        {
            Button button = All(form).OfType<Button>().FirstOrDefault(b => (b.Text == text || b.Name == text) && b.Enabled);
            if (button != null) form.BeginInvoke((Action)button.PerformClick);
            return button != null;
        }

        [Fact]
        public void A_new_trigger_is_set_in_its_schedule_editor_and_saved_when_the_tasks_window_closes()
        {
            TaskSchedulerManager manager = PluginJobsTests.StartedScheduler();
            EventBus.WaitFor(() => manager.AvailableTriggerFactories != null, "the scheduler has collected its trigger factories");
            string name = "Trigger " + Guid.NewGuid().ToString("N");
            bool editor_shown = false;

            Drive(() => manager.DoSetup(null, null, null),
                On<SelectListForm<ScheduledTask>>(f => Click(f, Text.txt_ManageTriggers)),
                On<SelectListForm<TriggerInfo>>(f => Click(f, Text.txt_Add)),
                On<SelectListForm<TriggerFactoryInfo>>(f => Click(f, Text.txt_Select)),
                On<EditProp>(f =>
                {
                    PeriodicTimeEditor editor = All(f).OfType<PeriodicTimeEditor>().SingleOrDefault();
                    if (editor == null) return false;
                    editor_shown = editor.Visible;
                    All(editor).OfType<CheckBox>().Single(c => c.Name == "chkCheckMissedEvents").Checked = true;
                    f.TitleValue = name;
                    return Click(f, "BtnOk");
                }),
                On<SelectListForm<TriggerInfo>>(f => Click(f, Text.txt_Close)),
                On<SelectListForm<ScheduledTask>>(f => { f.Close(); return true; }));

            TriggerInfo added = manager._RunningTriggers.Single(t => t.Title == name);
            try
            {
                Assert.True(editor_shown);
                Assert.True(((PeriodicTimeSettings)((ITunable)added.Trigger).TunableSettings).CheckMissedEvents);
                // The scheduler's own settings node under its kernel site.
                IValueContainer saved = ((IPluginSitePersist)_station.KernelPlugins).GetSettingsNode(SettingsScope.PluginPersonal)
                    .FindNode(typeof(TaskSchedulerManager).FullName + "\\Triggers\\" + added.UID + "\\TriggerParams");
                Assert.True(VCLoader.Load(saved, "CheckMissedEvents", false));
            }
            finally
            {
                manager.DeleteTrigger(added.Trigger);
                Drive(() => manager.DoSetup(null, null, null), On<SelectListForm<ScheduledTask>>(f => { f.Close(); return true; }));
            }
        }

        [Fact]
        public void Run_now_runs_the_selected_task_where_the_progress_window_can_not_be_shown()
        {
            TaskSchedulerManager manager = PluginJobsTests.StartedScheduler();
            string old_file = PluginJobsTests.File(PluginJobsTests.TempFolder(), "old.txt", 10);
            ActionInfo cleaner = PluginJobsTests.ScheduledTask("FolderCleaner.DoCleaner");
            var args = (FolderCleaner.FolderCleanerArgs)((IActionWithArgs)cleaner.Action).CreateArgObject();
            args.Folders.Add(new FolderCleaner.FolderParams { Path = Path.GetDirectoryName(old_file) });
            args.LimitByDays = 5;
            var task = new ScheduledTask { Title = "Run now " + Guid.NewGuid().ToString("N"), Enabled = true };
            task._Settings.Steps.Add(new ActionStep(new ActionWithArgs(cleaner, args), NextStepCondition.Any, "Clean"));
            manager.ScheduledTasks.Add(task);

            Drive(() => manager.DoSetup(null, null, null),
                On<SelectListForm<ScheduledTask>>(f => { f.SelectSingle(task); return Click(f, Text.txt_DoNow); }),
                On<SelectListForm<ScheduledTask>>(f =>
                {
                    if (File.Exists(old_file)) return false;
                    manager.ScheduledTasks.Remove(task);
                    f.Close();
                    return true;
                }));
        }

        [Fact]
        public void The_station_process_ends_when_its_window_closes()
        {
            // The program's folder with a host name of its own on the tests' event server.
            string dir = PluginJobsTests.TempFolder();
            string base_dir = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string file in Directory.GetFiles(base_dir))
                File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            Directory.CreateDirectory(Path.Combine(dir, "SYSTEM"));
            foreach (string file in Directory.GetFiles(Path.Combine(base_dir, "SYSTEM"), "*.x*"))
                File.Copy(file, Path.Combine(dir, "SYSTEM", Path.GetFileName(file)));
            XDocument events = XDocument.Load(Path.Combine(dir, "SYSTEM", "event_srv.xml"));
            events.Root.SetAttributeValue("NAME", "Closing_Host");
            events.Save(Path.Combine(dir, "SYSTEM", "event_srv.xml"));
            File.WriteAllText(Path.Combine(dir, "closing.cfg"),
                "ENGINE SYSTEM/engine.xml\nASSEMBLY Scheduler\nPLUGIN closer Station.Tests Station.Tests.WindowCloser\nEND\n");

            var station = Process.Start(new ProcessStartInfo("mono", "StationHost.exe closing.cfg")
            {
                WorkingDirectory = dir, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true
            });
            station.BeginOutputReadLine();
            station.BeginErrorReadLine();
            try
            {
                Assert.True(station.WaitForExit(60000), "the station still runs after its window closed");
                Assert.Equal(0, station.ExitCode);
            }
            finally
            {
                if (!station.HasExited) station.Kill();
            }
        }

        [Fact]
        public void RDS_control_finds_the_RDS_host_takes_control_and_sends_it_a_radio_text()
        {
            var extender = _station.MainMenu.Cast<object>().OfType<RDSDirectControlExtender>().Single();
            IAction open = extender.GetActionsFor("Extenders").Single();
            var lines = new BlockingCollection<string>();
            Process host = null;
            try
            {
                Drive(() => open.Do("Extenders", null),
                    // The host comes up while the control is open: it is pinged by its host name.
                    On<RDSControlDialog>(dlg =>
                    {
                        host = Process.Start(new ProcessStartInfo("mono", "RDSHost.exe RDS1")
                        {
                            WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory, UseShellExecute = false, RedirectStandardOutput = true
                        });
                        host.OutputDataReceived += (s, e) => { if (e.Data != null) lines.Add(e.Data); };
                        host.BeginOutputReadLine();
                        return true;
                    }),
                    On<RDSControlDialog>(dlg => Click(dlg, "ControlTakeBtn")),
                    On<RDSControlDialog>(dlg => All(dlg).Single(c => c.Name == "CommandsPanel").Enabled),
                    On<RDSControlDialog>(dlg =>
                    {
                        All(dlg).Single(c => c.Name == "RTTextTB").Text = "Morning news";
                        All(dlg).OfType<NumericUpDown>().Single(c => c.Name == "RTDurationUD").Value = 5;
                        return Click(dlg, "RTSendBtn");
                    }),
                    On<RDSControlDialog>(dlg =>
                    {
                        if (!lines.Any(l => l.StartsWith("RT: Morning news"))) return false;
                        dlg.Close();
                        return true;
                    }));
            }
            finally
            {
                if (host != null && !host.HasExited) host.Kill();
            }
            Assert.Contains("Ping from /" + EventManager.HostName + "." + extender.EventEndPointName, lines);
            Assert.Contains("Direct owner: " + EventManager.HostName + "." + extender.EventEndPointName, lines);
        }
    }

    /// <summary>
    /// A plug-in of a station in a process of its own: it closes the main window once the task
    /// scheduler runs with its trigger factories.
    /// </summary>
    public class WindowCloser : IBasePlugin
    {
        readonly Timer _timer = new Timer { Interval = 200 };

        public void SetSite(IPluginSite site)
        {
            _timer.Tick += (s, e) =>
            {
                if (TaskSchedulerManager.Manager == null || TaskSchedulerManager.Manager.AvailableTriggerFactories == null) return;
                _timer.Stop();
                ((StationHost.Station)SolrovanEnvironment.PluginManagerImpl).MainWindow.Close();
            };
            _timer.Start();
        }

        public void Shutdown() { }
    }
}
