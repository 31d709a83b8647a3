using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using D3API.Common.Action;
using NJM.Model;
using RDSDirectControl;
using Scheduler;
using Solrovan;
using Solrovan.Actions;
using Solrovan.Events;
using Solrovan.Plugins;
using Solrovan.Plugins.ScheduledTasks;
using Xunit;

namespace Station.Tests
{
    /// <summary>
    /// The plug-ins of the sample configuration, started by the station with the event server
    /// stand-in running.
    /// </summary>
    public class PluginJobsTests
    {
        readonly StationHost.Station _station = TestStation.Started;

        /// <summary>
        /// The task scheduler, a kernel plug-in created behind the licence check, once the end of the
        /// start (SYS_INIT_COMPLETE, told as the station's start tells it) has reached it.
        /// </summary>
        internal static TaskSchedulerManager StartedScheduler()
        {
            var manager = BehindTheCheck.Kernel<TaskSchedulerManager>();
            DateTime next = DateTime.MinValue;
            EventBus.WaitFor(() =>
            {
                if (manager.PersonalDataSafe == null && DateTime.Now > next)
                {
                    IEvent evt = EventManager.CreateFentetorEvent();
                    evt.Type = "SYS_INIT_COMPLETE";
                    EventManager.FireEvent(evt);
                    next = DateTime.Now.AddSeconds(1);
                }
                return manager.PersonalDataSafe != null;
            }, "SYS_INIT_COMPLETE reaches the task scheduler");
            // The scheduler starts on the station's UI thread: what it does there is done once this returns.
            TestStation.Started.MainThreadContext.Send(_ => { }, null);
            return manager;
        }

        /// <summary>An action of the ScheduledTasks extenders, as the started scheduler has collected them.</summary>
        internal static ActionInfo ScheduledTask(string uid)
        {
            TaskSchedulerManager manager = StartedScheduler();
            ActionInfo info = null;
            EventBus.WaitFor(() =>
            {
                try { info = manager.GetActionByUid(uid); }
                catch (InvalidOperationException) { }
                return info != null;
            }, "the scheduler has collected " + uid);
            return info;
        }

        /// <summary>One run of a task of the given steps, as the scheduler runs it.</summary>
        internal static TaskInProgress Run(params ActionStep[] steps)
        {
            var task = new ScheduledTask { Title = "Test task" };
            foreach (ActionStep step in steps)
                task._Settings.Steps.Add(step);
            TaskInProgress run = TaskInProgress.Create(task);
            run.Do();
            return run;
        }

        /// <summary>The value server of the sample configuration, created behind the licence check, once it answers on the bus.</summary>
        internal static void ValueServer()
        {
            if (TestStation.Started.Plugins.Any(p => p.PluginSite.UniqueId == "ValueServer")) return;
            BehindTheCheck.Configured("ValueServer");
            var probe = new BusEndPoint("ValueProbe", "NO_SUCH_EVENT");
            EventBus.WaitFor(() =>
            {
                probe.Fire("GET_VALUE:Probe", "ValueServer");
                IEvent answer;
                return probe.Received.TryTake(out answer, 200);
            }, "the value server answers");
        }

        /// <summary>A new folder under the tests' temporary folder, which each test run empties first.</summary>
        internal static string TempFolder()
        {
            string dir = Path.Combine(TempRoot.Value, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        internal static string File(string dir, string name, int days_old, int size = 10)
        {
            string path = Path.Combine(dir, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            System.IO.File.WriteAllBytes(path, new byte[size]);
            DateTime time = DateTime.Now.AddDays(-days_old);
            System.IO.File.SetCreationTime(path, time);
            System.IO.File.SetLastWriteTime(path, time);
            return path;
        }

        static readonly Lazy<string> TempRoot = new Lazy<string>(() =>
        {
            string root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "station-tests");
            if (Directory.Exists(root)) Directory.Delete(root, true);
            return root;
        });

        [Fact]
        public void Task_scheduler_starts_when_the_station_has_started_and_its_Service_menu_opens_the_tasks()
        {
            StartedScheduler();
            BehindTheCheck.MainMenu<TaskSchedulerMenu>();
            var form = new StationHost.MainForm(_station);
            var service = (ToolStripMenuItem)form.MainMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == "Service");
            Assert.Contains(service.DropDownItems.Cast<ToolStripItem>(), i => i.Text == "Scheduled tasks");
        }

        [Fact]
        public void Task_scheduler_switches_a_trigger_paused_after_the_start_on_when_its_pause_is_over()
        {
            TaskSchedulerManager manager = StartedScheduler();
            EventBus.WaitFor(() => manager.AvailableTriggerFactories != null, "the scheduler has collected its trigger factories");
            ITriggerFactory schedule = manager.AvailableTriggerFactories.Single(f => f.Factory is ScheduleFactory).Factory;
            ITrigger trigger = schedule.CreateTrigger("PausedTrigger");
            // As LoadState keeps a trigger whose pause after the program start is not over.
            manager.AddTrigger(trigger, schedule, "PausedTrigger", "Paused").DelayedStartTime = DateTime.Now.AddSeconds(1);
            try
            {
                EventBus.WaitFor(() => trigger.Enabled, "the service timer switches the paused trigger on");
            }
            finally
            {
                manager.DeleteTrigger(trigger);
            }
        }

        [Fact]
        public void Folder_cleaner_task_deletes_the_files_older_than_its_limit_and_keeps_the_rest()
        {
            string dir = TempFolder();
            string old_file = File(dir, "old.txt", 10);
            string new_file = File(dir, "new.txt", 0);
            string old_in_sub = File(dir, "sub/old.log", 10);
            ActionInfo cleaner = ScheduledTask("FolderCleaner.DoCleaner");
            var args = (FolderCleaner.FolderCleanerArgs)((IActionWithArgs)cleaner.Action).CreateArgObject();
            args.Folders.Add(new FolderCleaner.FolderParams { Path = dir });
            args.LimitByDays = 5;

            TaskInProgress run = Run(new ActionStep(new ActionWithArgs(cleaner, args), NextStepCondition.Any, "Clean"));

            Assert.Equal(ActionResult.Success, run.WholeTaskResult);
            Assert.False(System.IO.File.Exists(old_file));
            Assert.False(System.IO.File.Exists(old_in_sub));
            Assert.True(System.IO.File.Exists(new_file));
        }

        [Fact]
        public void Folder_cleaner_task_over_its_size_limit_deletes_the_oldest_files_first()
        {
            string dir = TempFolder();
            string old_file = File(dir, "old.wav", 10, 700 * 1024);
            string new_file = File(dir, "new.wav", 1, 700 * 1024);
            ActionInfo cleaner = ScheduledTask("FolderCleaner.DoCleaner");
            var args = (FolderCleaner.FolderCleanerArgs)((IActionWithArgs)cleaner.Action).CreateArgObject();
            args.Folders.Add(new FolderCleaner.FolderParams { Path = dir });
            args.LimitByMemory = 1;

            TaskInProgress run = Run(new ActionStep(new ActionWithArgs(cleaner, args), NextStepCondition.Any, "Clean"));

            Assert.Equal(ActionResult.Success, run.WholeTaskResult);
            Assert.False(System.IO.File.Exists(old_file));
            Assert.True(System.IO.File.Exists(new_file));
        }

        [Fact]
        public void Task_end_mail_reaches_the_SMTP_server_of_the_station_settings()
        {
            var smtp = new Foundation.Tests.SmtpListener();
            IValueContainer server = SolrovanEnvironment.ConfigurationImpl.GetSharedSettings().GetSharedSettings().CreateNode("SMTP_SERVER_PARAMS", "");
            server.SetValue("SmtpServerAddress", smtp.Host);
            server.SetValue("SmtpServerPort", smtp.Port);
            server.SetValue("MailFrom", "station@localhost");
            ActionInfo cleaner = ScheduledTask("FolderCleaner.DoCleaner");
            var args = (FolderCleaner.FolderCleanerArgs)((IActionWithArgs)cleaner.Action).CreateArgObject();
            args.Folders.Add(new FolderCleaner.FolderParams { Path = TempFolder() });
            var task = new ScheduledTask { Title = "Nightly clean" };
            task._Settings.Steps.Add(new ActionStep(new ActionWithArgs(cleaner, args), NextStepCondition.Any, "Clean"));
            task._Settings.MailSendOnSuccess = task._Settings.MailSendOnWithoutEffect = true;
            task._Settings.MailAddressOnSuccess = task._Settings.MailAddressOnWithoutEffect = "engineer@localhost";
            task._Settings.MailSubject = "%ACTION_NAME% done";
            task._Settings.MailBody = "%RESULT%";

            TaskInProgress.Create(task).Do();

            string mail;
            Assert.True(smtp.Mails.TryTake(out mail, 20000), "no mail reached the SMTP server");
            Assert.Contains("RCPT TO:<engineer@localhost>", mail);
            Assert.Contains("Subject: Nightly clean done", mail);
        }

        [Fact]
        public void Value_server_answers_GET_VALUE_with_the_value_set_before()
        {
            ValueServer();
            var client = new BusEndPoint("ValueTester", "NO_SUCH_EVENT");
            client.Fire("SET_VALUE:Studio1", "ValueServer", "ON_AIR", "News");
            client.Fire("GET_VALUE:Studio1", "ValueServer");

            IEvent answer = client.Next("SET_VALUE:Studio1");
            Assert.Equal("ValueServer", answer.Sender);
            Assert.Equal("News", ((IValueContainer)answer).GetValue("ON_AIR"));
        }

        [Fact]
        public void Value_server_answers_GET_INFO_with_each_value_set_before()
        {
            ValueServer();
            var client = new BusEndPoint("InfoTester", "NO_SUCH_EVENT");
            client.Fire("SET_VALUE:Studio3", "ValueServer", "ON_AIR", "News");
            client.Fire("SET_VALUE:Studio4", "ValueServer", "ON_AIR", "Music");
            client.Fire("GET_INFO", "ValueServer");

            var info = (IValueContainer)client.Next("SET_INFO");
            Assert.Equal("Studio3", info.FindNode("VALUE_Studio3").GetValue("ValueId"));
            Assert.Equal("Studio4", info.FindNode("VALUE_Studio4").GetValue("ValueId"));
        }

        /// <summary>The side that calls the fake player: it is told of the player's state.</summary>
        public class PlayerStateReceiver
        {
            public IPlayer Player;
            public void SetRemotePlayerState(IPlayer player) { Player = player; }
        }

        [Fact]
        public void Fake_player_answers_a_remote_call_with_its_state()
        {
            // The console program with its own folder: its files, a Modules folder and the sample
            // event setting that points at the stand-in.
            string dir = TempFolder();
            string base_dir = AppDomain.CurrentDomain.BaseDirectory;
            var files = new HashSet<string> { "TestEventManager.exe", "TestEventManager.exe.config", "EventSystem.dll", "SettingsProvider.dll" };
            var pending = new Stack<string>(new[] { "TestEventManager.exe", "EventSystem.dll", "SettingsProvider.dll" });
            while (pending.Count > 0)
                foreach (AssemblyName reference in Assembly.LoadFile(Path.Combine(base_dir, pending.Pop())).GetReferencedAssemblies())
                    if (System.IO.File.Exists(Path.Combine(base_dir, reference.Name + ".dll")) && files.Add(reference.Name + ".dll"))
                        pending.Push(reference.Name + ".dll");
            foreach (string file in files)
                System.IO.File.Copy(Path.Combine(base_dir, file), Path.Combine(dir, file));
            Directory.CreateDirectory(Path.Combine(dir, "Modules"));
            Directory.CreateDirectory(Path.Combine(dir, "SYSTEM"));
            System.IO.File.Copy(Path.Combine(base_dir, "SYSTEM", "event_srv.xml"), Path.Combine(dir, "SYSTEM", "event_srv.xml"));

            var caller = new EvtMethodCaller("NjmPlayer");
            caller.AddKnownType(typeof(NJM.CommonNjmPlayer));
            caller.AddKnownType(typeof(NJM.CommonJmPlayingState));
            caller.AddKnownType(typeof(NJM.CommonPlayingButton));
            var receiver = new PlayerStateReceiver();
            caller.ExtEvtHandler = e => { caller.ProcessEvent((IValueContainer)e, name => receiver); return null; };
            caller.Subscribe(EvtMethodCaller.EvtName, "NOTIFY", null, null);

            var player = Process.Start(new ProcessStartInfo("mono", "TestEventManager.exe")
            {
                WorkingDirectory = dir, UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true
            });
            try
            {
                // Until the player is on the bus, the calls find no receiver; it may come on between the two.
                EventBus.WaitFor(() =>
                {
                    caller.VoidMethod("SJMEMC", "IPlayer", "SetPage", "Page7");
                    caller.VoidMethod("SJMEMC", "IPlayer", "GetRemotePlayerState", "IPlayer");
                    System.Threading.Thread.Sleep(500);
                    return receiver.Player != null && receiver.Player.CurrentPageId != null;
                }, "the fake player's state");
                Assert.Equal("Page7", receiver.Player.CurrentPageId);
            }
            finally
            {
                player.Kill();
                player.WaitForExit();
                Directory.Delete(dir, true);
            }
        }
    }
}
