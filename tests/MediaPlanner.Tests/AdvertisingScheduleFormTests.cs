using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MediaPlanner.DataAccess;
using MediaPlanner.Forms;
using MediaPlanner.ObjectModel;
using Xunit;

namespace MediaPlanner.Tests
{
    /// <summary>Tests that answer message boxes run alone, since one test's timer would answer another's box.</summary>
    [CollectionDefinition("Message boxes", DisableParallelization = true)]
    public class MessageBoxesCollection { }

    /// <summary>
    /// The advertising schedule window: how it closes after saving its changes, and which plans it keeps read-only.
    /// </summary>
    [Collection("Message boxes")]
    public class AdvertisingScheduleFormTests
    {
        public AdvertisingScheduleFormTests()
        {
            if (Solrovan.Sys.DebugLog.Implementation == null)
                Solrovan.Sys.DebugLog.Implementation = new Solrovan.Sys.ConsoleDebugLog();
        }

        private static object Invoke(object owner, string name, params object[] args)
        {
            return owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);
        }

        [Fact]
        public void Save_and_exit_and_a_yes_to_saving_on_cancel_keep_the_window_open_when_the_save_fails()
        {
            // The planner has no data accessor, so saving the changed spot throws.
            var planner = new MediaPlannerControl { Settings = new MediaPlannerComponentSettings() };
            using (var form = new AdvertisingScheduleForm(planner, null, null, DateTime.Today))
            {
                var spot = new Phonogram(planner) { Id = 7, PlanNumber = 1, Type = new SpotShowType(0, 0, "Show") };
                Type spots = typeof(MediaPlannerControl).Assembly.GetType("MediaPlanner.BindingSet`1").MakeGenericType(typeof(Phonogram));
                var map = (IDictionary)typeof(AdvertisingScheduleForm).GetField("MediaplanSpots", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                map[1] = Activator.CreateInstance(spots, new object[] { new[] { spot } });
                Invoke(form, "IndicateChanges", true);

                Invoke(form, "SaveAndExitBtn_Click", null, EventArgs.Empty);

                Assert.NotEqual(DialogResult.OK, form.DialogResult);
                Assert.True((bool)typeof(AdvertisingScheduleForm).GetField("ContainsChanges", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));

                // Cancel asks whether to save; the user answers Yes.
                bool answered = false;
                DateTime deadline = DateTime.Now.AddSeconds(30);
                var timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form && f.Visible);
                    if (box == null) return;
                    Button yes = box.Controls.OfType<Button>().FirstOrDefault(b => b.DialogResult == DialogResult.Yes || b.Text.Replace("&", "") == "Yes");
                    if (yes != null && !answered) { answered = true; yes.PerformClick(); }
                    else if (DateTime.Now > deadline) box.Close();
                };
                timer.Start();
                Invoke(form, "CancelBtn_Click", null, EventArgs.Empty);
                timer.Stop();

                Assert.True(answered);
                Assert.NotEqual(DialogResult.Cancel, form.DialogResult);
            }
        }

        [Fact]
        public void A_plan_whose_lock_was_released_is_no_longer_read_only_after_the_next_check()
        {
            // The accessor has no server, so the lock query finds no locks.
            var planner = new MediaPlannerControl { Settings = new MediaPlannerComponentSettings() };
            typeof(MediaPlannerControl).GetField("dataAccessor", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(planner, new MediaPlanDBAccessor(planner));
            using (var form = new AdvertisingScheduleForm(planner, null, null, DateTime.Today))
            {
                var plans = new DataTable();
                plans.Columns.Add("id", typeof(int));
                plans.Columns.Add("name", typeof(string));
                plans.Columns.Add("editor_name", typeof(string));
                plans.Rows.Add(42, "Morning", "other");
                typeof(AdvertisingScheduleForm).GetField("MediaPlansBindingSource", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, new BindingSource { DataSource = plans });
                // An earlier check found plan 42 locked by another user.
                var readOnly = (List<LockedMediaplan>)typeof(AdvertisingScheduleForm).GetField("readOnlyMediaplansId", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                readOnly.Add(new LockedMediaplan { Id = 42, Owner = "other" });

                Invoke(form, "CheckMediaplansOnloaded");

                Assert.False(form.IsObjectLocked(42));
            }
        }
    }
}
