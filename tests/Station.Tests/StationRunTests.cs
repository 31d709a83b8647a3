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
using Xunit.Abstractions;
using Text = Scheduler.Properties.Scheduler;

[assembly: TestCollectionOrderer("Station.Tests.LastCollectionOrderer", "Station.Tests")]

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
        public void RDS_control_finds_the_RDS_host_takes_control_and_sends_it_PS_and_radio_texts()
        {
            var extender = BehindTheCheck.MainMenu<RDSDirectControlExtender>();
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
                        All(dlg).Single(c => c.Name == "PSText1TB").Text = "RADIO 1";
                        All(dlg).Single(c => c.Name == "PSText3TB").Text = "NEWS";
                        All(dlg).OfType<NumericUpDown>().Single(c => c.Name == "PSDurationUD").Value = 1;
                        All(dlg).OfType<NumericUpDown>().Single(c => c.Name == "PSRepeatUD").Value = 1;
                        return Click(dlg, "PSSendBtn");
                    }),
                    On<RDSControlDialog>(dlg =>
                    {
                        All(dlg).Single(c => c.Name == "RTTextTB").Text = "Morning news";
                        All(dlg).OfType<NumericUpDown>().Single(c => c.Name == "RTDurationUD").Value = 5;
                        return Click(dlg, "RTSendBtn");
                    }),
                    On<RDSControlDialog>(dlg =>
                    {
                        if (!lines.Any(l => l.StartsWith("RT: Morning news")) || !lines.Any(l => l.StartsWith("PS: NEWS"))) return false;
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
            // The empty second line is passed over: the third comes after the first's second.
            Assert.Equal(new[] { "PS: RADIO 1", "PS: NEWS" }, lines.Where(l => l.StartsWith("PS: ")).Take(2).Select(l => l.Substring(0, l.IndexOf(" (", StringComparison.Ordinal))));
        }
    }

    /// <summary>
    /// The end of the station's run: it stops the task scheduler that the other tests use, so it
    /// runs after them (see LastCollectionOrderer).
    /// </summary>
    public class StationEndTests
    {
        [Fact]
        public void Stopping_the_scheduler_shuts_down_the_task_and_trigger_extenders_it_opened()
        {
            // As the station's close does: the kernel set shuts the scheduler down; the schedule factory
            // then takes its state out of the saver, whose writer thread keeps the process alive.
            TaskSchedulerManager manager = PluginJobsTests.StartedScheduler();
            var sets = new[] { (ExtensionPointInstance)manager.TaskExtenders, (ExtensionPointInstance)manager.TriggerExtenders };
            Assert.Contains(sets[1].Cast<object>(), e => e is ScheduleFactory);
            PluginManager.ShutdownPluginWithSite(manager, TestStation.Started.KernelPlugins);
            Assert.Equal(new[] { 0, 0 }, sets.Select(s => s.ExtenderCount));
        }
    }

    /// <summary>Runs the collection of StationEndTests after all others.</summary>
    public class LastCollectionOrderer : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> collections)
        {
            return collections.OrderBy(c => c.DisplayName.EndsWith("." + nameof(StationEndTests)) ? 1 : 0);
        }
    }
}
