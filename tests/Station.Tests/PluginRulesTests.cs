using System;
using System.IO;
using System.Linq;
using Scheduler;
using Solrovan;
using Solrovan.Events;
using Solrovan.Plugins.ScheduledTasks;
using Xunit;
using static Station.Tests.PluginJobsTests;

namespace Station.Tests
{
    public class PluginRulesTests
    {
        static ActionStep TestStep(ActionResult result, NextStepCondition condition)
        {
            ActionInfo info = ScheduledTask("TaskSchedulerTestAction.TestAct2");
            var args = (IVCDeserializable)((D3API.Common.Action.DelegateAction)info.Action).CreateArgObject();
            var settings = new D23Common.D2ValueContainer("args");
            settings.SetValue("TaskResult", (int)result);
            args.LoadFrom(settings);
            return new ActionStep(new ActionWithArgs(info, args), condition, result + " step");
        }

        [Fact]
        public void A_task_goes_on_after_a_step_only_when_the_step_condition_holds()
        {
            TaskInProgress stopped = Run(TestStep(ActionResult.Fail, NextStepCondition.Success), TestStep(ActionResult.Success, NextStepCondition.Any));
            Assert.Equal(new[] { 1, 0 }, new[] { stopped.TotalFail, stopped.TotalSuccessed });

            TaskInProgress went_on = Run(TestStep(ActionResult.Fail, NextStepCondition.Fail), TestStep(ActionResult.Success, NextStepCondition.Any));
            Assert.Equal(new[] { 1, 1 }, new[] { went_on.TotalFail, went_on.TotalSuccessed });
            Assert.Equal(ActionResult.Fail, went_on.WholeTaskResult);
        }

        static DateTime[] Times(PeriodicTimeSettings settings, DateTime from, DateTime to)
        {
            var trigger = new ScheduleChronosTrigger(new D23Common.D2ValueContainer("trigger"), "T1") { TunableSettings = settings };
            return trigger.GetItems(from, to, false).Select(x => x.Time).ToArray();
        }

        [Fact]
        public void Schedule_trigger_gives_the_times_of_its_days_window_and_period()
        {
            var monday = new DateTime(2024, 6, 3);
            var once = new PeriodicTimeSettings { WorksFrom = monday, Everyday = false, Monday = true, Friday = true, OnceInDay = true, StartTime = TimeSpan.FromHours(10) };
            Assert.Equal(new[] { monday.AddHours(10), monday.AddDays(4).AddHours(10) }, Times(once, monday, monday.AddDays(7)));

            // Every 2 hours counted from midnight, inside 09:20-14:00.
            var every = new PeriodicTimeSettings { WorksFrom = monday, EveryCount = 2, EveryUnits = TimeUnits.Hours, PeriodFrom = new TimeSpan(9, 20, 0), PeriodTo = TimeSpan.FromHours(14) };
            Assert.Equal(new[] { monday.AddHours(10), monday.AddHours(12) }, Times(every, monday, monday.AddDays(1)));

            var until = new PeriodicTimeSettings { WorksFrom = monday, OnceInDay = true, StartTime = TimeSpan.FromHours(8), WorksTo = monday.AddDays(2) };
            Assert.Equal(new[] { monday.AddHours(8), monday.AddDays(1).AddHours(8) }, Times(until, monday, monday.AddDays(7)));
        }

        static void Clean(string dir, Action<FolderCleaner.FolderCleanerArgs> set)
        {
            ActionInfo cleaner = ScheduledTask("FolderCleaner.DoCleaner");
            var args = (FolderCleaner.FolderCleanerArgs)((D3API.Common.Action.DelegateAction)cleaner.Action).CreateArgObject();
            args.Folders.Add(new FolderCleaner.FolderParams { Path = dir });
            set(args);
            Assert.Equal(ActionResult.Success, Run(new ActionStep(new ActionWithArgs(cleaner, args), NextStepCondition.Any, "Clean")).WholeTaskResult);
        }

        [Fact]
        public void Folder_cleaner_deletes_files_until_the_folder_is_within_its_size_limit()
        {
            string dir = TempFolder();
            for (int i = 1; i <= 3; i++)
                File(dir, "f" + i + ".wav", i, 600 * 1024);
            Clean(dir, a => { a.LimitByDays = 365; a.LimitByMemory = 1; });
            Assert.Single(Directory.GetFiles(dir));
        }

        [Fact]
        public void Folder_cleaner_takes_only_its_masks_and_may_leave_the_files_of_the_folder_itself()
        {
            string dir = TempFolder();
            string[] kept = { File(dir, "a.log", 10), File(dir, "b.txt", 10), File(dir, "sub/e.txt", 10) };
            string[] deleted = { File(dir, "sub/c.log", 10), File(dir, "sub/d.tmp", 10) };
            Clean(dir, a => { a.LimitByDays = 1; a.FilesMask = "*.log, *.tmp"; a.CleanOnlySubfolders = true; });
            Assert.All(kept, f => Assert.True(System.IO.File.Exists(f), f));
            Assert.All(deleted, f => Assert.False(System.IO.File.Exists(f), f));
        }

        [Fact]
        public void Folder_cleaner_removes_the_emptied_subfolders_but_never_its_own_folder()
        {
            string dir = TempFolder();
            File(dir, "sub/deeper/x.txt", 3);
            Clean(dir, a => { a.LimitByDays = 0; a.DeleteEmptyFolders = true; });
            Assert.True(Directory.Exists(dir));
            Assert.Empty(Directory.GetFileSystemEntries(dir));
        }

        [Fact]
        public void Value_server_answers_empty_for_a_value_it_is_told_not_to_keep_and_not_at_all_without_an_id()
        {
            ValueServer();
            var client = new BusEndPoint("ValueTester2", "NO_SUCH_EVENT");
            client.Fire("SET_VALUE_OPTIONS", "ValueServer", "ValueId", "Studio2", "StoreValue", 0);
            client.Fire("SET_VALUE:Studio2", "ValueServer", "ON_AIR", "Music");
            client.Fire("GET_VALUE", "ValueServer");
            client.Fire("GET_VALUE:Studio2", "ValueServer");

            IEvent answer;
            Assert.True(client.Received.TryTake(out answer, 20000));
            Assert.Equal("SET_VALUE:Studio2", answer.Type);
            Assert.Null(((IValueContainer)answer).GetValue("ON_AIR"));
        }

        [Fact]
        public void Value_server_sends_the_kept_values_that_hold_the_condition_node()
        {
            ValueServer();
            var client = new BusEndPoint("ValueTester3", "NO_SUCH_EVENT");
            foreach (string id in new[] { "With", "Without" })
            {
                IEvent set = EventManager.CreateFentetorEvent();
                set.Type = "SET_VALUE:" + id;
                set.Sender = client.EventEndPointName;
                set.Receiver = "ValueServer";
                ((IValueContainer)set).CreateNode(id == "With" ? "PLAYER" : "OTHER", null).SetValue("STATE", "PLAY");
                EventManager.FireEvent(set);
            }
            client.Fire("GET_INFO", "ValueServer", "Condition", "PLAYER");

            IValueContainer value = ((IValueContainer)client.Next("SET_INFO")).FindNode("VALUE_With");
            Assert.Equal("With", value.GetValue("ValueId"));
            Assert.Equal(1, Convert.ToInt32(value.GetValue("StoreValue")));
        }

        [Fact]
        public void Task_editors_show_the_settings_they_are_given_and_give_back_the_edited_ones()
        {
            var args = new FolderCleaner.FolderCleanerArgs { FilesMask = "*.wav", LimitByDays = 7, LimitByMemory = 100, ByDateType = 1 };
            args.Folders.Add(new FolderCleaner.FolderParams { Path = "/tmp/a" });
            var cleaner = new FolderCleanerEditor { TunableSettings = args };
            var back = (FolderCleaner.FolderCleanerArgs)cleaner.TunableSettings;
            Assert.Equal(new object[] { "*.wav", 7, 100L, 1, "/tmp/a" }, new object[] { back.FilesMask, back.LimitByDays, back.LimitByMemory, back.ByDateType, back.Folders.Single().Path });

            var times = new PeriodicTimeSettings { Everyday = false, Monday = true, EveryCount = 15, EveryUnits = TimeUnits.Minutes };
            var editor = new PeriodicTimeEditor { TunableSettings = times };
            var edited = (PeriodicTimeSettings)editor.TunableSettings;
            Assert.Equal(new object[] { false, true, false, 15, TimeUnits.Minutes }, new object[] { edited.Everyday, edited.Monday, edited.OnceInDay, edited.EveryCount, edited.EveryUnits });
        }
    }
}
