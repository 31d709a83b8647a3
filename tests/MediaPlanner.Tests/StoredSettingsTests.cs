using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using MediaPlanner.DataAccess;
using MediaPlanner.ObjectModel;
using Solrovan;
using Xunit;

namespace MediaPlanner.Tests
{
    /// <summary>
    /// Settings kept as serialized values, in the host's settings node and in the shared database:
    /// what the planner writes reads back the same, and stored data of any other type is not built.
    /// </summary>
    public class StoredSettingsTests
    {
        /// <summary>A type that no setting is written as; counts the times it is built from stored data.</summary>
        [Serializable]
        private class Foreign
        {
            public static int Built;

            [OnDeserialized]
            private void Deserialized(StreamingContext context)
            {
                Built++;
            }
        }

        /// <summary>The host's settings node, as a plain map of paths to values.</summary>
        private class Node : IValueContainer
        {
            public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
            public string ContainerName { get { return "node"; } }
            public void SetValue(string path, object value) { Values[path] = value; }
            public object GetValue(string path) { object value; return Values.TryGetValue(path, out value) ? value : null; }
            public IValueContainer CreateNode(string path, string name_for_user) { return null; }
            public IValueContainer FindNode(string path) { return null; }
            IEnumerable IValueContainer.Values { get { return Values.Values; } }
            public IEnumerator GetEnumerator() { return Values.GetEnumerator(); }
        }

        /// <summary>The planner the settings belong to, without a database server.</summary>
        internal class Planner : IMediaPlannerComponent
        {
            private readonly ExternalEngine callbackTable = new ExternalEngine();
            public MediaPlanDBAccessor DataAccessor { get { return null; } }
            public MediaPlannerComponentSettings Settings { get; set; }
            public ExternalEngine CallbackTable { get { return callbackTable; } }
            public ExternalSettings SettingsNode { get { return null; } }
            public List<SpotShowType> SpotShowTypes { get; set; }
            public bool CheckPermissions { get { return true; } }
            public void SendAlert(string message) { }
            public void SendMessage(int importance, string message) { }
            public void WriteLog(string log, MediaPlanner.Utilities.Actions action) { }
            public bool CheckPermission(Solrovan.Sys.RIGHTS permission, bool silent = true) { return true; }
        }

        public StoredSettingsTests()
        {
            if (Solrovan.Sys.DebugLog.Implementation == null)
                Solrovan.Sys.DebugLog.Implementation = new Solrovan.Sys.ConsoleDebugLog();
        }

        private static byte[] Serialize(object value)
        {
            using (var stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, value);
                return stream.ToArray();
            }
        }

        private static Setting<T> ThroughDatabaseRow<T>(MediaPlanDBAccessor db, byte[] value)
        {
            var table = new DataTable();
            table.Columns.Add("id", typeof(int));
            table.Columns.Add("name", typeof(string));
            table.Columns.Add("enabled", typeof(bool));
            table.Columns.Add("value", typeof(byte[]));
            table.Rows.Add(1, "setting", true, value);
            return (Setting<T>)typeof(MediaPlanDBAccessor).GetMethod("RowToSetting", BindingFlags.NonPublic | BindingFlags.Instance)
                .MakeGenericMethod(typeof(T)).Invoke(db, new object[] { table.Rows[0] });
        }

        private static void RoundTripsThroughDatabase<T>(MediaPlanDBAccessor db, T value)
        {
            var setting = new Setting<T>(1, "setting") { Value = value };
            var stored = (Dictionary<string, object>)typeof(MediaPlanDBAccessor).GetMethod("GetSettingParams", BindingFlags.NonPublic | BindingFlags.Static)
                .MakeGenericMethod(typeof(T)).Invoke(null, new object[] { setting });

            Assert.Equal(Serialize(value), Serialize(ThroughDatabaseRow<T>(db, (byte[])stored["value"]).Value));
        }

        [Fact]
        public void The_settings_node_reads_back_what_was_saved_there()
        {
            var db = new MediaPlanDBAccessor(new Planner());
            var first = new Node();
            var second = new Node();
            MediaPlannerComponentSettings.Load(db, new ExternalSettings { Container = first }).Save(db, new ExternalSettings { Container = first });

            MediaPlannerComponentSettings.Load(db, new ExternalSettings { Container = first }).Save(db, new ExternalSettings { Container = second });

            Assert.Equal(first.Values, second.Values);
        }

        [Fact]
        public void A_value_of_another_type_in_the_settings_node_is_not_built()
        {
            var node = new Node();
            node.SetValue("MediaPlanLocalSettings\\fullCellColor", Convert.ToBase64String(Serialize(new Foreign())));
            int built = Foreign.Built;

            MediaPlannerComponentSettings.Load(new MediaPlanDBAccessor(new Planner()), new ExternalSettings { Container = node });

            Assert.Equal(built, Foreign.Built);
        }

        [Fact]
        public void A_database_setting_reads_back_what_was_written()
        {
            var db = new MediaPlanDBAccessor(new Planner());

            RoundTripsThroughDatabase(db, new DateTime(2024, 3, 1));
            RoundTripsThroughDatabase(db, new Dictionary<MediaPlanStatus, bool> { { MediaPlanStatus.Agreed, true } });
            RoundTripsThroughDatabase(db, new ImmutableList<RegionItem>(new[] { new RegionItem(1, "North") { ScheduleItems = new List<Schedule> { new Schedule(2) { Disabled = 1 } } } }));
            RoundTripsThroughDatabase(db, new ImmutableList<ConflictValue>(new[] { new ConflictValue(Conflicts.BlockLengthOverflow, true) }));
        }

        [Fact]
        public void A_value_of_another_type_in_a_database_setting_is_not_built()
        {
            int built = Foreign.Built;

            ThroughDatabaseRow<int>(new MediaPlanDBAccessor(new Planner()), Serialize(new Foreign()));

            Assert.Equal(built, Foreign.Built);
        }
    }
}
