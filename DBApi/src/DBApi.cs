/*
 * Reads and writes attributes, attribute values (including backslash-separated category paths), PH
 * rows, parameters, component versions and LORVIRO-tagged items through Entity Framework, behind
 * the IDBApi interface. Most public methods first test IsConnected, then build a fresh DBEntities
 * through the Context property, run their query and dispose that context. Overloads that accept a
 * DbContext work in the caller's context and leave saving and disposal to the caller. PH rows are
 * turned into IDataBaseItem objects, and back, by a DbConverterPh instance, while attribute-value
 * bookkeeping goes through ConverterPh. EntityConnectionString must be set before any query;
 * setting it starts a DbWatcher on the attribute tables, and edits made here also raise
 * OnAttrTableChanged directly.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Validation;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using D23API.Fields;
using TORBEVIA.Administration.Base.Interfaces;
using TORBEVIA.Core;
using TORBEVIA.Schedule.Types;
using LinqKit;
using PlayerContract;

namespace DBApi
{
    /// <summary>
    /// With the Shared creation policy, MEF hands one instance of this class to every importer of
    /// IDBApi in a container, so the cached connection state and LORVIRO ids below are shared by
    /// all of them.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof (IDBApi))]
    internal class DBApi : IDBApi
    {
        #region Members

        /// <summary>
        /// Builds the empty items returned on failed lookups and for identity 0; it is also passed
        /// to the converter so both create items the same way.
        /// </summary>
        private readonly IScheduleTypesFactory _scheduleTypesFactory;
        private readonly IDebugLogStream _debugLogStream;
        /// <summary>
        /// Instance converter used for every PH-to-item and item-to-PH translation; attribute-value
        /// work goes through the ConverterPh calls instead.
        /// </summary>
        private readonly DbConverterPh _converterPh;
        /// <summary>
        /// Created in the constructor, started by the EntityConnectionString setter and
        /// unsubscribed and disposed in Dispose.
        /// </summary>
        private readonly DbWatcher _watcher;
        private readonly SettingsManager _settingsManager;
        /// <summary>
        /// One EventArgs object is reused for every change notification raised locally, instead of
        /// a new one per edit.
        /// </summary>
        private static readonly EventArgs _eventArgs = new EventArgs();

        /// <summary>
        /// Raised both when the watcher reports a change to the attribute tables and directly after
        /// the attribute edits made by this class.
        /// </summary>
        public event EventHandler OnAttrTableChanged;

        /// <summary>
        /// Stays null until a caller sets EntityConnectionString; every DBEntities built by Context
        /// uses the value current at that moment.
        /// </summary>
        private string _entityConnectionString;

        #endregion

        #region Properties

        /// <summary>
        /// Reports the interface type rather than the concrete class.
        /// </summary>
        public Type MyDbType
        {
            get { return typeof (IDBApi); }
        }

        /// <summary>
        /// Returns null while the database cannot be reached; the IsConnected check may itself
        /// build a context to test the connection.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                if (!IsConnected)
                {
                    return null;
                }
                // This opens a new context just to read its connection string and disposes it
                // straight away.
                using (var context = Context)
                {
                    return context.Database.Connection.ConnectionString;
                }
            }
        }

        /// <summary>
        /// Reads return the raw string as it was set; no parsing or validation happens here.
        /// </summary>
        public string EntityConnectionString
        {
            get { return _entityConnectionString; }
            set
            {
                // The comparison is an ordinary string equality, so assigning the same text again,
                // or null over null, neither logs nor restarts the watcher.
                if (_entityConnectionString == value) return;
                _debugLogStream.Write(LogLevelEnum.Info, value, "EntityConnectionString");
                _entityConnectionString = value;
                // Watching starts only when the string really changes; setting the same value
                // again does nothing.
                _watcher.StartWatch();
            }
        }

        /// <summary>
        /// Casting null yields null, so when Context fails to build a context, the caller of
        /// GetEntities receives null.
        /// </summary>
        private DBEntities GetEntities
        {
            get { return (DBEntities) Context; }
        }

        /// <summary>
        /// Each read creates a new context that the caller must dispose; null is returned if it
        /// cannot be built.
        /// </summary>
        public DbContext Context
        {
            get
            {
                try
                {
                    // The connection string is read anew on each call, so contexts built after a
                    // change use the new string.
                    var entities = new DBEntities(EntityConnectionString);

                    // The cast exposes the underlying ObjectContext, whose CommandTimeout is a
                    // separate setting from Database.CommandTimeout set further down.
                    var details = (IObjectContextAdapter) entities;

                    // The 120-second timeout is set on both the object context and the database,
                    // so it applies to queries and to raw SQL commands.
                    details.ObjectContext.CommandTimeout = 120;

                    //SQL Profiler
                    var hardcoded_settings = _settingsManager.HardcodedSettingsInstance;
                    // The settings instance is read on every context build, and when SqlProfiler
                    // is on, each SQL statement the context sends is written to the debug log at
                    // Debug level.
                    if (hardcoded_settings.SqlProfiler)
                    {
                        entities.Database.Log = s => _debugLogStream.Write(LogLevelEnum.Debug, s, "Sql profiler");
                    }

                    entities.Database.CommandTimeout = 120;
                    return entities;
                }
                catch (Exception ex)
                {
                    // Any failure while building the context is logged with the name Context, and
                    // null is returned instead of throwing.
                    _debugLogStream.WriteException(ex, null, "Context");
                    return null;
                }
            }
        }

        /// <summary>
        /// Starts false; it is assigned only inside IsConnected, and once true it keeps IsConnected
        /// from testing the database again.
        /// </summary>
        private bool _isConnected;

        public bool IsConnected
        {
            get
            {
                // Only a successful test is cached; a failed one is tested again on the next call,
                // so reconnecting is picked up.
                if (_isConnected)
                {
                    return true;
                }
                string error;
                // The test runs on a newly built context, and its error text is written at Warning
                // level whenever it fails.
                var result = GetEntities.TestConnectionEF(out error);
                if (!result)
                {
                    _debugLogStream.Write(LogLevelEnum.Warning, error, "IsConnected");
                }
                _isConnected = result;
                return result;
            }
        }

        #endregion

        /// <summary>
        /// MEF calls this constructor and supplies the factory, the debug log and the settings
        /// manager as imports.
        /// </summary>
        [ImportingConstructor]
        public DBApi(IScheduleTypesFactory schedule_types_factory, IDebugLog debug_log, SettingsManager manager)
        {
            // The settings manager is assigned inside the check, so it is stored before the null
            // test and the other fields are set only if all three arguments are given.
            if (schedule_types_factory == null || debug_log == null || (_settingsManager = manager) == null)
            {
                // The exception carries no parameter name, so it does not tell which of the three
                // arguments was null.
                throw new ArgumentNullException();
            }
            _scheduleTypesFactory = schedule_types_factory;
            // The converter gets the same factory as this class, so converted items and the empty
            // fallback items come from one source.
            _converterPh = new DbConverterPh(_scheduleTypesFactory);
            // The log stream takes the runtime type name, so every message from this class is
            // grouped under it.
            _debugLogStream = debug_log.GetStream(GetType().Name);
            // Only the attribute tables are watched; the change event is raised for edits to
            // ATTRIBS and ATTRIB_VALS.
            _watcher = new DbWatcher(this, new[] {"ATTRIBS", "ATTRIB_VALS"}, _debugLogStream);
            // This handler forwards watcher notifications to OnAttrTableChanged; Dispose removes
            // it again.
            _watcher.OnTableChanged += _Watcher_OnTableChanged;
        }

        #region Attribute values

        /// <summary>
        /// Returns an empty list when not connected, without the -1 and -2 entries; e.g. values "B"
        /// (id 7) and "A" (id 9) yield -1, -2, 9, 7.
        /// </summary>
        public IEnumerable<int> GetAttributesId(int attribute_id, PartitionEnum partition)
        {
            if (!IsConnected)
            {
                return new List<int>(0);
            }
            // The list always begins with -1 and -2 ahead of the real ids, even when the attribute
            // has no values.
            var identities = new List<int> {-1, -2};

            using (var context = GetEntities)
            {
                // The filter is built from the partition number and the attribute id, in that
                // order, and the ids are then ordered by value name in SQL.
                var filter = QueryableExtensions.CreateBaseFilterForAttrValls((int) partition, attribute_id);
                var ids = from vals in context.ATTRIB_VALS.Where(filter)
                    orderby vals.Name
                    select vals.id;
                identities.AddRange(ids);
            }

            return identities;
        }

        /// <summary>
        /// ctx starts as null so that the finally block can tell whether a context was ever
        /// obtained before an exception.
        /// </summary>
        public IEnumerable<MediaAttributeValue> GetAttributeValues(int attribute_id, PartitionEnum partition, DbContext context, int archive = 0)
        {
            DBEntities ctx = null;
            if (!IsConnected)
            {
                return new List<MediaAttributeValue>(0);
            }
            try
            {
                // A context passed in by the caller belongs to the caller and is neither disposed
                // nor saved here; one created here is disposed in finally.
                ctx = context == null ? GetEntities : (DBEntities) context;
                ctx.Configuration.AutoDetectChangesEnabled = false;

                // The same helper serves GetRootCategories, which passes attribute 1, archive 0
                // and true for the last flag instead of false.
                var list = ConverterPh.GetAttributeValues(ctx, attribute_id, (int) partition, archive, false);

                // Change detection is turned back on for the caller's context as well, whatever
                // its setting was before the call.
                ctx.Configuration.AutoDetectChangesEnabled = true;
                
                return list;
            }
            finally
            {
                if (context == null && ctx != null)
                {
                    ctx.Dispose();
                }
            }

        }

        /// <summary>
        /// Passing a null context makes the main overload build its own context and dispose it
        /// before returning.
        /// </summary>
        public IEnumerable<MediaAttributeValue> GetAttributeValues(int attribute_id, PartitionEnum partition, int archive = 0)
        {
            return GetAttributeValues(attribute_id, partition, null, archive);
        }

        /// <summary>
        /// Root categories are read through the attribute-values helper with attribute id 1 and
        /// archive 0, inside a context that is disposed on return.
        /// </summary>
        public IEnumerable<MediaAttributeValue> GetRootCategories(PartitionEnum partition)
        {
            if (!IsConnected)
            {
                return new List<MediaAttributeValue>(0);
            }

            using (var ctx = GetEntities)
            {
                var list = ConverterPh.GetAttributeValues(ctx, 1, (int) partition, 0, true);

                return list;
            }
        }

        /// <summary>
        /// An unknown id returns an empty list; otherwise the nested filter is built from the found
        /// value's Type and Name, and the projection into MediaAttributeValue runs in SQL.
        /// </summary>
        public IEnumerable<MediaAttributeValue> GetCategories(int category_id)
        {
            if (!IsConnected)
            {
                return new List<MediaAttributeValue>(0);
            }
            var list = new List<MediaAttributeValue>();

            using (var context = GetEntities)
            {
                // Find looks first at entities already tracked by this context and only then
                // queries the database; a new context tracks nothing yet.
                var vals = context.ATTRIB_VALS.Find(category_id);
                if (vals == null)
                {
                    return new List<MediaAttributeValue>(0);
                }

                var search_name = vals.Name;
                var type = vals.Type;
                var filter = QueryableExtensions.CreateFilterForNested(type, search_name);
                var items = from c in context.ATTRIB_VALS.Where(filter).OrderBy(c => c.Name)
                    select new MediaAttributeValue
                    {
                        Id = c.id,
                        Name = c.Name,
                        Partition = (PartitionEnum) c.Type,
                        ModifyDate = c.ModifyDate,
                        AttribId = c.attr_id,
                    };
                list.AddRange(items);
            }
            return list;
        }

        /// <summary>
        /// Paging overload: total_elements_count receives the number of matches before paging, and
        /// page is multiplied by page_size to get the rows to skip.
        /// </summary>
        public IEnumerable<MediaAttributeValue> GetAttributeValues(string substr, int page, int page_size, out int total_elements_count, SortOrder order, int? attr_id = null, int? partition_id = null)
        {
            if (!IsConnected)
            {
                total_elements_count = 0;
                return new List<MediaAttributeValue>(0);
            }
            // The first LIKE keeps names that begin with the substring; the second drops names
            // that still have a separator after it, so only one category level is listed.
            var sql = "SELECT * FROM [dbo].[ATTRIB_VALS] ttt where ttt.Deleted=0 AND ttt.Name Like {0} + '%' And ttt.Name Not Like {0} + '%\\%'";
            // A null substring becomes empty, so the query then matches every top-level name.
            var sql_substr = substr ?? string.Empty;

            var ret_data = new List<MediaAttributeValue>();
            total_elements_count = 0;
            using (var context = GetEntities)
            {
                IQueryable<ATTRIB_VALS> qr = null;
                // The three SortOrder members each get an ordering; any other value leaves qr
                // null, so the method returns an empty list with a count of 0.
                switch (order)
                {
                    case SortOrder.Ascending:
                        // SqlQuery runs in SQL with only the prefix filter; the ordering, the
                        // extra filters, the count and the paging below are all done in memory
                        // over every matching row.
                        qr = context.ATTRIB_VALS.SqlQuery(sql, sql_substr).AsQueryable().OrderBy(c => c.Name);
                        break;
                    case SortOrder.Descending:
                        qr = context.ATTRIB_VALS.SqlQuery(sql, sql_substr).AsQueryable().OrderByDescending(c => c.Name);
                        break;
                    case SortOrder.Unspecified:
                        qr = context.ATTRIB_VALS.SqlQuery(sql, sql_substr).AsQueryable().OrderBy(c => c.id);
                        break;
                }
                if (qr != null)
                {
                    if (attr_id != null)
                    {
                        // The nullable attr_id and partition_id are compared in memory, since the
                        // rows already came from SqlQuery; e.g. attr_id 3 keeps only rows whose
                        // attr_id equals 3.
                        qr = qr.Where(c => c.attr_id == attr_id);
                    }

                    if (partition_id != null)
                    {
                        qr = qr.Where(c => c.Type == partition_id);
                    }

                    // The count comes after the attribute and partition filters and before paging,
                    // so it matches what paging can reach.
                    total_elements_count = qr.Count();
                    // The page number starts at zero, e.g. page 2 with size 20 skips 40 rows.
                    var res = qr.Skip(page*page_size).Take(page_size)
                        .Select(c => new MediaAttributeValue
                        {
                            Id = c.id,
                            Name = c.Name,
                            Partition = (PartitionEnum) c.Type,
                            ModifyDate = c.ModifyDate,
                            AttribId = c.attr_id,
                        });
                    ret_data.AddRange(res);
                }
            }
            return ret_data;
        }

        /// <summary>
        /// Both a lost connection and an unknown id give an empty MediaAttributeValue rather than
        /// null, so callers cannot tell the two cases apart.
        /// </summary>
        public MediaAttributeValue FindById(int identity)
        {
            if (!IsConnected)
            {
                return new MediaAttributeValue();
            }
            using (var context = GetEntities)
            {
                var vals = context.ATTRIB_VALS.Find(identity);
                if (vals == null)
                {
                    return new MediaAttributeValue();
                }

                var val = new MediaAttributeValue
                {
                    Id = vals.id,
                    Name = vals.Name,
                    Partition = (PartitionEnum) vals.Type,
                    ModifyDate = vals.ModifyDate,
                    AttribId = vals.attr_id,
                };

                return val;
            }
        }

        public MediaAttributeValue FindByName(string name, int attrib_id)
        {
            // Blank names and attribute ids below 1 are rejected before the connection is tested,
            // so these calls never reach the database.
            if (string.IsNullOrEmpty(name) || string.IsNullOrWhiteSpace(name))
            {
                return new MediaAttributeValue();
            }
            if (attrib_id < 1)
            {
                return new MediaAttributeValue();
            }
            if (!IsConnected)
            {
                return new MediaAttributeValue();
            }
            using (var context = GetEntities)
            {
                // The match uses only Name and attr_id, so a value flagged Deleted can be
                // returned; with several matches, FirstOrDefault without an ordering picks one of
                // them.
                var vals = context.ATTRIB_VALS.FirstOrDefault(val => val.Name == name && val.attr_id == attrib_id);
                if (vals == null)
                {
                    return new MediaAttributeValue();
                }

                var val = new MediaAttributeValue
                {
                    Id = vals.id,
                    Name = vals.Name,
                    Partition = (PartitionEnum) vals.Type,
                    ModifyDate = vals.ModifyDate,
                    AttribId = vals.attr_id,
                };

                return val;
            }
        }

        public MediaAttributeValue AddAttribVal(string name, int attribute_id, PartitionEnum partition)
        {
            // Blank names give an empty value before the connection is tested; no value is created
            // for them.
            if (string.IsNullOrEmpty(name) || string.IsNullOrWhiteSpace(name))
            {
                return new MediaAttributeValue();
            }
            if (!IsConnected)
            {
                return new MediaAttributeValue();
            }
            using (var context = GetEntities)
            {
                // Attribute 1 holds the categories, whose names are paths, so their parent levels
                // are created as well; other attributes take a flat value.
                var val = attribute_id == 1 ? ConverterPh.CreateAttrValsRecursive(context, name, (int) partition, attribute_id) : ConverterPh.CreateAttrVals(context, name, (int) partition, attribute_id);

                // The change notification is raised straight away instead of waiting for the table
                // watcher to notice the change.
                _Watcher_OnTableChanged(this, _eventArgs);
                return val;
            }
        }


        public MediaAttributeValue AddCategory(string name, PartitionEnum partition, int parent_category_id = 0)
        {
            // The connection is tested before the name, and the name is only stripped of
            // separators for the blank test, while the full name with separators is stored.
            if (!IsConnected)
            {
                return new MediaAttributeValue();
            }
            // A name made only of separators and spaces is rejected, because it would produce
            // empty path segments.
            var temp = name.Replace(QueryableExtensions.SubCategorySeparator, string.Empty);
            if (string.IsNullOrEmpty(temp) || string.IsNullOrWhiteSpace(temp))
            {
                return new MediaAttributeValue();
            }
            using (var context = GetEntities)
            {
                var full_name = name;
                var type = (int) partition;
                var attr_id = 1;
                // A parent id of 0 or less creates a top-level path under attribute 1 in the given
                // partition; a parent id that is not found returns an empty value and creates
                // nothing.
                if (parent_category_id > 0)
                {
                    var parent_category = context.ATTRIB_VALS.Find(parent_category_id);
                    if (parent_category == null)
                    {
                        return new MediaAttributeValue();
                    }
                    // A child category inherits the partition and attribute of its parent and is
                    // stored under the parent's full path joined by the separator.
                    full_name = parent_category.Name + QueryableExtensions.SubCategorySeparator + name;
                    type = parent_category.Type;
                    attr_id = parent_category.attr_id;
                }

                // The recursive helper is used even for a single-level name, so a name holding
                // separators also gets its parent levels, as AddAttribVal does for attribute 1.
                var val = ConverterPh.CreateAttrValsRecursive(context, full_name, type, attr_id);

                _Watcher_OnTableChanged(this, _eventArgs);
                return val;
            }
        }

        public bool ChangeAttribValName(int attr_val_id, string new_name)
        {
            if (!IsConnected)
            {
                return false;
            }
            using (var context = GetEntities)
            {
                var vals = context.ATTRIB_VALS.Find(attr_val_id);
                if (vals == null)
                {
                    return false;
                }

                // LinqKit's Expand inlines the nested filter into a plain expression that Entity
                // Framework can translate; the query is run by the foreach below.
                var sub_categories = context.ATTRIB_VALS.Where(QueryableExtensions.CreateFilterForNested(vals).Expand());
                var old_name = vals.Name;
                // LastIndexOf with ordinal comparison finds the final separator, so only the text
                // after it is replaced; a name without a separator is replaced whole.
                var separator_index = old_name.LastIndexOf(QueryableExtensions.SubCategorySeparator, StringComparison.Ordinal);
                // Only the last path segment is renamed; e.g. old "News\Local" with new name
                // "City" becomes "News\City".
                var name = separator_index == -1 ? new_name : old_name.Remove(separator_index + 1) + new_name;
                foreach (var sub_category in sub_categories)
                {
                    var current_name = sub_category.Name;
                    // Sub-category names are patched at the first occurrence of the old full name,
                    // which is their prefix, e.g. "News\Local\Sport" becomes "News\City\Sport".
                    var val_raplace_index = current_name.IndexOf(old_name, StringComparison.Ordinal);
                    if (val_raplace_index >= 0)
                    {
                        sub_category.Name = current_name.Substring(0, val_raplace_index) + name + current_name.Substring(val_raplace_index + old_name.Length);
                    }
                }
                // The value itself is renamed after its children so that the old name is still
                // available while the child names are rewritten.
                vals.Name = name;
                // SaveChanges returns the number of rows written, counting the value and every
                // renamed sub-category.
                var sucsess = context.SaveChanges();

                // A result of zero returns false and raises no event.
                if (sucsess >= 1)
                {
                    _Watcher_OnTableChanged(this, _eventArgs);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Deletion here only sets the Deleted flag on the values and on their nested
        /// sub-categories; no rows are removed.
        /// </summary>
        public bool DeleteAttribVals(IEnumerable<int> identities)
        {
            if (!IsConnected)
            {
                return false;
            }

            using (var context = GetEntities)
            {
                // identities is enumerated here and again by Count below, so it must give the same
                // ids on both passes.
                foreach (var identity in identities)
                {
                    var vals = context.ATTRIB_VALS.Find(identity);
                    if (vals == null)
                    {
                        // The first unknown identity aborts the whole batch before SaveChanges, so
                        // values marked in earlier loop steps are dropped along with the context.
                        return false;
                    }
                    // ForEach runs the query and flags each nested row in the context; nothing
                    // reaches the database until SaveChanges.
                    context.ATTRIB_VALS.Where(QueryableExtensions.CreateFilterForNested(vals).Expand())
                                       .ForEach(c => c.Deleted = 1);
                    vals.Deleted = 1;
                }

                var count = context.SaveChanges();
                // SaveChanges also counts nested sub-categories, so the count is at least one per
                // identity when all of them were found; a missing identity returns false earlier
                // and saves nothing.
                if (count >= identities.Count())
                {
                    _Watcher_OnTableChanged(this, _eventArgs);
                    return true;
                }
            }
            return false;
        }

        public bool DeleteAttribVal(int attr_val_id)
        {
            // Wraps the single id in a list so the batch rules apply: unknown id returns false,
            // and sub-categories are flagged too.
            return DeleteAttribVals(new List<int> {attr_val_id});
        }

        #endregion

        /// <summary>
        /// One request is built per row the nested filter matches, pairing that row's attribute id
        /// with its own id; an unknown id or a lost connection gives an empty list.
        /// </summary>
        public List<AttributeValueRequest> GetAttributeValueRequests(int attr_val_id)
        {
            var result = new List<AttributeValueRequest>();
            if (!IsConnected)
            {
                return result;
            }
            using (var ctx = GetEntities)
            {
                // The found value only supplies the Name and Type from which the nested filter is
                // built.
                var sub_entry = ctx.ATTRIB_VALS.Find(attr_val_id);
                if (sub_entry == null)
                {
                    return result;
                }
                var ids = ctx.ATTRIB_VALS.Where(QueryableExtensions.CreateFilterForNested(sub_entry).Expand());
                foreach (var id in ids)
                {
                    result.Add(new AttributeValueRequest(id.attr_id, id.id));
                }
            }

            return result;
        }

        #region Attribs

        /// <summary>
        /// Forwards to the public overload with a null context, so that overload builds and
        /// disposes its own context.
        /// </summary>
        public IEnumerable<Attrib> GetAttribses(PartitionEnum partition, bool is_need_count = true)
        {
            return GetAttribses(partition, null, is_need_count);
        }

        public IEnumerable<Attrib> GetAttribses(bool is_need_count = true)
        {
            // A filter built with two nulls lists the attributes of every partition; the
            // connection is tested in the private overload.
            var filter = QueryableExtensions.CreateAttribFilter(null, null);
            return GetAttribses(filter, null, is_need_count);
        }

        public IEnumerable<Attrib> GetAttribses(PartitionEnum partition, DbContext context, bool is_need_count = true)
        {
            if (!IsConnected)
            {
                return new List<Attrib>(0);
            }
            // The partition is cast to its number for the attribute filter; the private overload
            // then tests the connection a second time, which the cached flag makes cheap once
            // connected.
            var filter = QueryableExtensions.CreateAttribFilter((int) partition);
            return GetAttribses(filter, context, is_need_count);
        }

        /// <summary>
        /// All three public overloads end here; a caller's context is used but not disposed, and
        /// the list is built before the context can be released.
        /// </summary>
        private IEnumerable<Attrib> GetAttribses(Expression<Func<ATTRIBS, bool>> filter, DbContext context, bool is_need_count = true)
        {
            if (!IsConnected)
            {
                return new List<Attrib>(0);
            }
            DBEntities ctx = null;
            try
            {
                ctx = context == null ? GetEntities : (DBEntities) context;
                ctx.Configuration.AutoDetectChangesEnabled = false;

                var res =
                    from vals in ctx.ATTRIBS.Where(filter).OrderBy(vals => vals.Name)
                    select new Attrib
                    {
                        Id = vals.id,
                        Name = vals.Name,
                        Nick = vals.NICK,
                        Partition = (PartitionEnum) vals.Type,
                        ModifyDate = vals.ModifyDate,
                        Count = is_need_count ? vals.ATTRIB_VALS.Count(c => c.Type == vals.Type) + 1 : -1
                    };
                
                var result = res.ToList();
                // This sets change detection to true on a caller's context too, whatever it was
                // before.
                ctx.Configuration.AutoDetectChangesEnabled = true;

                return result;
            }
            finally
            {
                if (context == null && ctx != null)
                {
                    ctx.Dispose();
                }
            }
        }

        /// <summary>
        /// Lists every attribute except id 1, which holds the categories, ordered by name; Count
        /// keeps its default because it is not filled in.
        /// </summary>
        public IEnumerable<Attrib> GetAllAttribsesWithoutCategoties()
        {
            if (!IsConnected)
            {
                return new List<Attrib>(0);
            }
            DBEntities ctx = null;
            try
            {
                // A context is always built here and always disposed in finally; no caller context
                // can be passed in.
                ctx = GetEntities;
                ctx.Configuration.AutoDetectChangesEnabled = false;

                var res =
                    from vals in ctx.ATTRIBS.Where(x=>x.id!=1).OrderBy(vals => vals.Name)
                    select new Attrib
                    {
                        Id = vals.id,
                        Name = vals.Name,
                        Nick = vals.NICK,
                        Partition = (PartitionEnum) vals.Type,
                        ModifyDate = vals.ModifyDate,
                    };

                var result = res.ToList();
                ctx.Configuration.AutoDetectChangesEnabled = false;

                return result;
            }
            finally
            {
                if (ctx != null)
                {
                    ctx.Dispose();
                }
            }

        }


        /// <summary>
        /// Copies id, name, nick, partition and modify date; Count is not set, so it keeps the
        /// default of Attrib.
        /// </summary>
        private Attrib MakeAttrib(ATTRIBS attrib)
        {
            var result = new Attrib
            {
                Id = attrib.id,
                Name = attrib.Name,
                Nick = attrib.NICK,
                Partition = (PartitionEnum) attrib.Type,
                ModifyDate = attrib.ModifyDate,
            };
            return result;
        }

        /// <summary>
        /// Returns an empty Attrib when not connected or when the id is not found, never null.
        /// </summary>
        public Attrib GetAttribute(int identity)
        {
            if (!IsConnected)
            {
                return new Attrib();
            }
            using (var ctx = GetEntities)
            {
                var attrib = ctx.ATTRIBS.Find(identity);
                if (attrib == null)
                {
                    return new Attrib();
                }
                var result = MakeAttrib(attrib);
                return result;
            }
        }

        public Attrib GetAttrib(string name, PartitionEnum partition)
        {
            if (!IsConnected)
            {
                return new Attrib();
            }
            using (var ctx = GetEntities)
            {
                // Takes the first attribute matching the partition and name filter; an empty
                // Attrib comes back when none match.
                var attrib = ctx.ATTRIBS.FirstOrDefault(QueryableExtensions.CreateAttribFilter((int) partition, name));
                if (attrib == null)
                {
                    return new Attrib();
                }
                var result = MakeAttrib(attrib);
                return result;
            }
        }

        /// <summary>
        /// Contains on the name list is translated into a SQL IN test; the list is sized for one
        /// attribute per name, but names that occur in several partitions add one entry each.
        /// </summary>
        public List<Attrib> GetAttribs(List<string> attribs_name)
        {
            var result = new List<Attrib>(attribs_name.Count);
            if (!IsConnected)
            {
                return result;
            }
            using (var ctx = GetEntities)
            {
                var attribs = ctx.ATTRIBS.Where(x => attribs_name.Contains(x.Name));
                foreach (var attr in attribs)
                {
                    result.Add(MakeAttrib(attr));
                }
                return result;
            }
        }

        /// <summary>
        /// Not being connected returns an empty Attrib, while a null from AddAttr returns null, so
        /// callers must check for both results.
        /// </summary>
        public Attrib CreateAttrib(string name, PartitionEnum partition)
        {
            if (!IsConnected)
            {
                return new Attrib();
            }
            using (var ctx = GetEntities)
            {
                // Unlike the other attribute edits, this method does not raise OnAttrTableChanged
                // itself.
                var attrib = ctx.AddAttr(name, (int) partition);
                if (attrib == null)
                {
                    return null;
                }
                _debugLogStream.Write(LogLevelEnum.Debug, string.Format("Create new attribute with name {0} with type {1}", name, partition), "CreateAttrib");
                var result = MakeAttrib(attrib);
                return result;
            }
        }

        /// <summary>
        /// The new name is stored without checks for blanks or duplicates; only a save that writes
        /// at least one row returns true and raises the change event.
        /// </summary>
        public bool ChangeAttribName(int id, string name)
        {
            if (!IsConnected)
            {
                return false;
            }
            using (var ctx = GetEntities)
            {
                var attrib = ctx.ATTRIBS.Find(id);
                if (attrib == null)
                {
                    return false;
                }
                attrib.Name = name;
                var result = ctx.SaveChanges();

                if (result >= 1)
                {
                    _Watcher_OnTableChanged(this, _eventArgs);
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Media items

        /// <summary>
        /// The shared worker behind both public GetItems overloads; paging, ordering, attribute
        /// requests, field filters and the excluded ids are all handed to GetItemsBase.
        /// </summary>
        private IEnumerable<IDataBaseItem> GetItems(
            PartitionEnum partition,
            int skip,
            int take,
            SortOrder order,
            List<AttributeValueRequest> requests,
            out int all_item_count,
            int archive = 0,
            string field_name = "SmplSize",
            DbContext context = null,
            FieldOperation filters = null,
            IEnumerable<int> forbidden = null)
        {
            if (!IsConnected)
            {
                all_item_count = 0;
                return new List<IDataBaseItem>(0);
            }

            DBEntities ctx = null;
            try
            {
                ctx = context == null ? GetEntities : (DBEntities) context;
                // The excluded ids are copied into an array once, so the caller's sequence is
                // enumerated only one time.
                var forbidden_ids = forbidden==null ? null : forbidden.ToArray();

                var items = ctx.GetItemsBase(_converterPh, partition, skip, take, order, requests, out all_item_count, archive, field_name, filters, forbidden_ids);

                return items;
            }
            finally
            {
                if (context == null && ctx != null)
                {
                    ctx.Dispose();
                }
            }
        }

        /// <summary>
        /// This overload takes skip and take directly, with the sort order placed before them,
        /// which is how the compiler tells it apart from the page overload.
        /// </summary>
        public IEnumerable<IDataBaseItem> GetItems(PartitionEnum partition, SortOrder order, int skip, int take, List<AttributeValueRequest> requests, out int all_item_count, int archive = 0, string field_name = "SmplSize", FieldOperation filters = null, IEnumerable<int> forbidden = null)
        {
            return GetItems(partition, skip, take, order, requests, out all_item_count, archive, field_name, null, filters, forbidden);
        }

        public IEnumerable<IDataBaseItem> GetItems(PartitionEnum partition, int page, int page_size, SortOrder order, List<AttributeValueRequest> requests, out int all_item_count, int archive = 0, string field_name = "SmplSize", FieldOperation filters = null, IEnumerable<int> forbidden = null)
        {
            // Page numbers start at zero; e.g. page 3 with page_size 50 becomes skip 150 and take
            // 50.
            return GetItems(partition, page*page_size, page_size, order, requests, out all_item_count, archive, field_name, null, filters, forbidden);
        }

        /// <summary>
        /// Returns an empty array when not connected; an id that has no row just gives no item, so
        /// the result can be shorter than the input.
        /// </summary>
        public IDataBaseItem[] GetItems(IEnumerable<int> identity, DbContext context)
        {
            if (!IsConnected)
            {
                _debugLogStream.Write(LogLevelEnum.Info, "Couldn't connect to MDB", "GetItems");
                return new IDataBaseItem[0];
            }
            DBEntities ctx = null;
            try
            {
                ctx = context == null ? GetEntities : (DBEntities) context;
                ctx.Configuration.AutoDetectChangesEnabled = false;
                // ToList runs the IN query first, so each row is converted in memory with the same
                // context still open.
                var res = ctx.PH.Where(ph => identity.Contains(ph.id)).ToList().Select(item => _converterPh.CreateDataBaseItem(item, ctx)).ToArray();
                
                // Change detection is switched on again afterwards even for a caller's context
                // that had it off.
                ctx.Configuration.AutoDetectChangesEnabled = true;
                return res;
            }
            finally
            {
                if (context == null && ctx != null)
                {
                    ctx.Dispose();
                }
            }
        }


        /// <summary>
        /// Returns an empty item, never null, when not connected or when no row has this identity;
        /// only a found row is converted.
        /// </summary>
        public IDataBaseItem GetItem(int identity)
        {
            // Identity 0 stands for a new item, so an empty item with an initialized media item is
            // returned and the database is not read.
            if (identity == 0)
            {
                var item_res = _scheduleTypesFactory.CreateDataBaseItem();
                item_res.MediaItem = _scheduleTypesFactory.CreateMediaItemAndInit();
                return item_res;
            }
            if (!IsConnected)
            {
                _debugLogStream.Write(LogLevelEnum.Info, string.Format("Couln't connect to MDB return ScheduleTypesFactory.CreateDataBaseItem"), "GetItem");
                return _scheduleTypesFactory.CreateDataBaseItem();
            }
            using (var ctx = GetEntities)
            {
                ctx.Configuration.AutoDetectChangesEnabled = false;
                // Change detection is off because the row is only read and converted, never saved,
                // in this context.
                var ph = ctx.PH.Find(identity);
                if (ph == null)
                {
                    _debugLogStream.Write(LogLevelEnum.Info, string.Format("ph with identity {0} not found return ScheduleTypesFactory.CreateDataBaseItem", identity), "GetItem");
                    return _scheduleTypesFactory.CreateDataBaseItem();
                }
                var result = _converterPh.CreateDataBaseItem(ph, ctx);
                return result;
            }
        }

        /// <summary>
        /// Both overloads go through GetItemsByFilter, which supplies the context and converts
        /// every row that the lambda returns.
        /// </summary>
        public IDataBaseItem[] GetItemsByIdNumbers(PartitionEnum partition, List<Tuple<string, int?>> id_number_versions, int archive = 0)
        {
            return
                GetItemsByFilter(ph_set =>
                {
                    var id_numbers = id_number_versions.Select(x => x.Item1).ToList();
                    // Any over the id list becomes an IN test in SQL, together with the partition
                    // number and the archive value.
                    var source_items = ph_set.Where(ph => id_numbers.Any(x => x == ph.ID_Number) && ph.Type == (int) partition && ph.Archive == archive);
                    // The database filters by ID number only; the version is then matched in
                    // memory, since tuple pairs cannot be turned into SQL.
                    var result = source_items.ToList().Where(ph => id_number_versions.Any(x => x.Item1 == ph.ID_Number && x.Item2 == ph.Version));
                    return result;
                });
        }

        /// <summary>
        /// Without versions, every row with a listed ID number, the partition and the archive value
        /// is returned.
        /// </summary>
        public IDataBaseItem[] GetItemsByIdNumbers(PartitionEnum partition, List<string> id_numbers, int archive = 0)
        {
            return GetItemsByFilter(ph_set =>
            {
                var source_items = ph_set.Where(ph => id_numbers.Any(x => x == ph.ID_Number) && ph.Type == (int) partition && ph.Archive == archive);
                return source_items;
            });
        }

        /// <summary>
        /// No partition is filtered here, and every match is converted before the first is taken;
        /// an empty item is returned, not null, when none is found.
        /// </summary>
        public IDataBaseItem GetItemByIdNumber(string id_number, int archive = 0)
        {
            var item = GetItemsByFilter(ph_set =>
            {
                var source_items = ph_set.Where(ph => id_number == ph.ID_Number && ph.Archive == archive);
                return source_items;
            }).FirstOrDefault();
            if (item != null)
            {
                return item;
            }
            _debugLogStream.Write(LogLevelEnum.Info, string.Format("ph with identity {0} not found return ScheduleTypesFactory.CreateDataBaseItem", id_number), "GetItemByIdNumber");
            return _scheduleTypesFactory.CreateDataBaseItem();
        }

        /// <summary>
        /// Whether the filter runs in SQL depends on the lambda: a query composed on the DbSet is
        /// translated, while anything already enumerated is filtered in memory.
        /// </summary>
        public IDataBaseItem[] GetItemsByFilter(Func<DbSet<PH>, IEnumerable<PH>> filter)
        {
            if (!IsConnected)
            {
                _debugLogStream.Write(LogLevelEnum.Info, "Couldn't connect to MDB", "GetItemsByFilter");
                return new IDataBaseItem[0];
            }
            using (var context = GetEntities)
            {
                context.Configuration.AutoDetectChangesEnabled = false;
                // ToArray runs the query exactly once, before conversion starts, while the context
                // is still open.
                var items = filter(context.PH).ToArray();
                var result = new IDataBaseItem[items.Length];
                var i = 0;
                foreach (var item in items)
                {
                    // Each row is converted with the context that loaded it, before the using
                    // block disposes that context.
                    result[i] = _converterPh.CreateDataBaseItem(item, context);
                    i++;
                }

                return result;
            }
        }

        /// <summary>
        /// Forwards with a null context, so the batches below run in a context that is built and
        /// disposed here.
        /// </summary>
        public bool DeleteItems(IEnumerable<int> identities)
        {
            return DeleteItems(identities, null);
        }

        public bool DeleteItem(int identity)
        {
            // A single identity goes through the batch path as a list of one.
            return DeleteItems(new List<int> {identity}, null);
        }

        /// <summary>
        /// Deletion removes the attribute links outright and only flags the rows as deleted, so the
        /// rows remain and RestoreItemsByIds can clear the flag.
        /// </summary>
        public bool DeleteItems(IEnumerable<int> identities, DbContext context)
        {
            if (!IsConnected)
            {
                return false;
            }

            DBEntities ctx = null;
            try
            {
                ctx = context == null ? GetEntities : (DBEntities) context;
                var rows_deleted = 0;

                // Identities are sent in batches of 100 so that each IN list stays a fixed size,
                // e.g. 250 ids become three commands of 100, 100 and 50.
                var splitter = new PageSplitter<int>(identities, 100);
                while (splitter.NextPageExists)
                {
                    var ids = splitter.GetNextPage();
                    // Each batch sends one command that unlinks every attribute value from the
                    // items and then marks them deleted; the returned count adds up rows from both
                    // statements.
                    var request = string.Format("DELETE FROM PH_TO_ATTRVALS WHERE Ph_ID IN ({0}) UPDATE PH SET Deleted=1 WHERE Deleted=0 AND ID IN ({0})", string.Join(",", ids));
                    // ExecuteSqlCommand goes straight to the database, so entities already tracked
                    // in a caller's context keep their old Deleted values and links.
                    rows_deleted += ctx.Database.ExecuteSqlCommand(request);
                }

                // An empty identity list runs no command and returns false, as does a list of
                // items that were already deleted and had no links.
                return rows_deleted > 0;
            }
            finally
            {
                if (context == null && ctx != null)
                {
                    ctx.Dispose();
                }
            }
        }

        /// <summary>
        /// Each item becomes a new PH row in one context, and one SaveChanges writes the whole
        /// batch.
        /// </summary>
        public bool CreateItemsAndUpdateModel(IEnumerable<IDataBaseItem> items)
        {
            if (!IsConnected)
            {
                return false;
            }

            using (var context = GetEntities)
            {
                context.Configuration.AutoDetectChangesEnabled = false;

                var dictionary = new Dictionary<PH, IDataBaseItem>();
                // One lookup of attribute values is shared by all items of the batch and handed to
                // every SetMdbAttributeValues call.
                var attrVals = new Dictionary<AttrValSelector, ATTRIB_VALS>();

                foreach (var item in items)
                {
                    var ph = context.PH.Create();
                    _converterPh.TranslateDataBaseItem(ph, item, context);
                    ConverterPh.SetMdbAttributeValues(context, attrVals, ph, item);
                    context.PH.Add(ph);
                    // The dictionary pairs each new row with the item it came from, so the values
                    // generated by the save can be copied back afterwards.
                    dictionary.Add(ph, item);
                }

                try
                {
                    // A save that writes no rows counts as a failure; only validation errors are
                    // caught, and other exceptions reach the caller.
                    var rec_count = context.SaveChanges();
                    if (rec_count <= 0)
                    {
                        return false;
                    }
                }
                catch (DbEntityValidationException ex)
                {
                    _debugLogStream.WriteException(ex, null, "CreateItemsAndUpdateModel");
                    return false;
                }

                var ids = new List<int>();

                // Ids, dates and the timestamp are only known after SaveChanges, so they are
                // copied back into the caller's items here.
                foreach (var keyValuePair2 in dictionary)
                {
                    keyValuePair2.Value.Identity = keyValuePair2.Key.id;
                    keyValuePair2.Value.ModifycationTime = keyValuePair2.Key.ModifyDate;
                    keyValuePair2.Value.CreationTime = keyValuePair2.Key.AddDate;
                    keyValuePair2.Value.TmStamp = keyValuePair2.Key.TmStamp;
                    ids.Add(keyValuePair2.Key.id);
                }

                return true;
            }
        }

        /// <summary>
        /// Returns null on a lost connection, a save that writes nothing or a validation error; on
        /// success it returns the caller's own items, now carrying their ids.
        /// </summary>
        public IEnumerable<IDataBaseItem> CreateItems(IEnumerable<IDataBaseItem> items)
        {
            if (!IsConnected)
            {
                return null;
            }
            using (var context = GetEntities)
            {
                context.Configuration.AutoDetectChangesEnabled = false;

                var dictionary = new Dictionary<PH, IDataBaseItem>();
                foreach (var item in items)
                {
                    var ph = context.PH.Create();
                    _converterPh.TranslateDataBaseItem(ph, item, context);
                    // Unlike CreateItemsAndUpdateModel, attributes are set through
                    // SetMdbAttributes without a shared lookup, and CreationTime is not copied
                    // back below.
                    ConverterPh.SetMdbAttributes(context, ph, item);
                    context.PH.Add(ph);
                    dictionary.Add(ph, item);
                }
                try
                {
                    // Any exception other than a validation error is not caught here and reaches
                    // the caller.
                    var rec_count = context.SaveChanges();
                    if (rec_count <= 0)
                    {
                        return null;
                    }
                }
                catch (DbEntityValidationException ex)
                {
                    _debugLogStream.WriteException(ex, null, "CreateItems");
                    return null;
                }
                foreach (var keyValuePair2 in dictionary)
                {
                    keyValuePair2.Value.Identity = keyValuePair2.Key.id;
                    keyValuePair2.Value.ModifycationTime = keyValuePair2.Key.ModifyDate;
                    keyValuePair2.Value.TmStamp = keyValuePair2.Key.TmStamp;
                }
                return items;
            }
        }

        /// <summary>
        /// Wraps the item in a list; on success it is the same object, now with its identity,
        /// modification time and timestamp filled in.
        /// </summary>
        public IDataBaseItem CreateItem(IDataBaseItem item)
        {
            if (CreateItems(new List<IDataBaseItem> {item}) != null)
            {
                return item;
            }
            return null;
        }

        /// <summary>
        /// items is enumerated once for the ids and again for every row found, so it should be a
        /// stable collection such as a list.
        /// </summary>
        public bool UpdateItemsAndUpdateModel(IEnumerable<IDataBaseItem> items, DbContext context = null)
        {
            if (!IsConnected)
            {
                return false;
            }
            DBEntities ctx = null;
            try
            {
                ctx = context == null ? GetEntities : (DBEntities) context;
                var attrVals = new Dictionary<AttrValSelector, ATTRIB_VALS>();
                var dictionary = new Dictionary<PH, IDataBaseItem>();
                // The id selection is deferred; string.Join below enumerates it, and the SQL query
                // enumerates it again.
                var ids_to_search = items.Select(item => item.Identity);
                IQueryable<PH> context_storage_items;
                // The query is only composed here, not run; it executes when the loop below
                // enumerates it, so this lock times query building only.
                using (new DbgLock(null, string.Format("PH.Where id in {0}", string.Join(",", ids_to_search))))
                {
                    // Items with an Identity that has no PH row are skipped without error; only
                    // rows that exist are translated and saved.
                    context_storage_items = ctx.PH.Where(ph => ids_to_search.Contains(ph.id));
                }
                foreach (var ph in context_storage_items)
                {
                    IDataBaseItem dataBaseItem;
                    using (new DbgLock(null, "DbConverterPh.TranslateDataBaseItem"))
                    {
                        // First throws if a row comes back whose id matches no item; since the
                        // rows were selected by these ids, every row has a match.
                        dataBaseItem = items.First(item => item.Identity == ph.id);
                        _converterPh.TranslateDataBaseItem(ph, dataBaseItem, ctx);
                    }
                    using (new DbgLock(null, "DBEntities.UpdateMdbAttributeValues"))
                    {
                        ConverterPh.UpdateMdbAttributeValues(ctx, attrVals, ph, dataBaseItem);
                    }
                    // Each row appears once in the query result, so adding it as a dictionary key
                    // does not collide.
                    dictionary.Add(ph, dataBaseItem);
                }
                using (new DbgLock(null, "DBEntities.SaveChanges"))
                {
                    int rec_count;
                    try
                    {
                        rec_count = ctx.SaveChanges();
                        if (rec_count <= 0)
                        {
                            return false;
                        }
                    }
                    catch (DbEntityValidationException ex)
                    {
                        _debugLogStream.WriteException(ex, null, "UpdateItemsAndUpdateModel");
                        return false;
                    }

                    // Only the modification time and timestamp change in the save, so only those
                    // are copied back; the identities were already known.
                    foreach (var keyValuePair2 in dictionary)
                    {
                        keyValuePair2.Value.ModifycationTime = keyValuePair2.Key.ModifyDate;
                        keyValuePair2.Value.TmStamp = keyValuePair2.Key.TmStamp;
                    }
                }
                return true;
            }
            finally
            {
                if (context == null && ctx != null)
                {
                    ctx.Dispose();
                }
            }
        }

        /// <summary>
        /// Items whose identity has no row are skipped without notice.
        /// </summary>
        public void UpdateItems(IEnumerable<IDataBaseItem> items, DbContext context)
        {
            if (!IsConnected)
            {
                return;
            }

            DBEntities ctx = null;
            try
            {
                // A context built here is saved and disposed here; with a caller's context the
                // changes stay pending.
                ctx = context == null ? GetEntities : (DBEntities) context;
                foreach (var item in items)
                {
                    var ph = ctx.PH.Find(item.Identity);
                    if (ph != null)
                    {
                        _converterPh.TranslateDataBaseItem(ph, item, ctx);
                        ConverterPh.SetMdbAttributes(ctx, ph, item);
                    }
                }

                // With a caller's context the edits are only tracked; the caller has to call
                // SaveChanges itself.
                if (context == null)
                {
                    // The number of saved rows is not checked, so this method gives no sign of
                    // whether anything was written.
                    ctx.SaveChanges();
                }
            }
            finally
            {
                if (context == null && ctx != null)
                {
                    ctx.Dispose();
                }
            }
        }

        /// <summary>
        /// The result is a new item built from the saved row, not the object passed in; null covers
        /// a lost connection, an unknown identity and a save that wrote nothing.
        /// </summary>
        public IDataBaseItem UpdateItem(IDataBaseItem item)
        {
            if (!IsConnected)
            {
                return null;
            }
            using (var context = GetEntities)
            {
                var ph = context.PH.Find(item.Identity);
                if (ph == null)
                {
                    return null;
                }
                _converterPh.TranslateDataBaseItem(ph, item, context);

                ConverterPh.SetMdbAttributes(context, ph, item);
                var sucsess = context.SaveChanges();

                if (sucsess > 0)
                {
                    return _converterPh.CreateDataBaseItem(ph, context);
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the ids of rows that carry the category, given as a request on attribute 1, in
        /// the partition and archive given, narrowed by any field filters.
        /// </summary>
        public IEnumerable<int> GetItemsId(PartitionEnum partition, int category_id, int archive = 0, List<FieldOperation> filters = null, DbContext context = null)
        {
            if (!IsConnected)
            {
                return new List<int>(0);
            }
            DBEntities ctx = null;
            try
            {
                ctx = context == null ? GetEntities : (DBEntities) context;
                var category_request = new AttributeValueRequest(1, category_id);

                var filter = QueryableExtensions.CreatePhWithAttribValueFilter((int) partition, archive, category_request);
                if (filters != null)
                {
                    foreach (var filtr in filters)
                    {
                        // Filters with no field name are skipped rather than rejected.
                        if (String.IsNullOrEmpty(filtr.FieldName))
                        {
                            continue;
                        }
                        if (String.IsNullOrEmpty(filtr.Operation))
                        {
                            // A filter without an operation is treated as "Equals"; this writes
                            // the value back into the caller's filter object.
                            filtr.Operation = "Equals";
                        }
                        // The argument is passed as text, e.g. FieldName "Name", an empty
                        // Operation and Argument "Intro" become a "Name" Equals "Intro" filter.
                        var result_filters = QueryableExtensions.FilterbyField<PH>(filtr.FieldName, filtr.Argument.ToString(), filtr.Operation);
                        // Each field filter is joined with And and expanded right away, so the
                        // final expression has no invocations left for Entity Framework to reject.
                        filter = filter.And(result_filters).Expand();
                    }
                }

                var items = ctx.PH.Where(filter);
                var items_id = items.Select(ph => ph.id);
                var id_list = items_id.ToList();
                return id_list;
            }
            finally
            {
                if (context == null && ctx != null)
                {
                    ctx.Dispose();
                }
            }
        }

        /// <summary>
        /// The count runs in SQL from a filter on partition, archive and the optional attribute
        /// request, which is passed through even when it is null.
        /// </summary>
        public int GetItemsCount(PartitionEnum partition, int archive = 0, AttributeValueRequest request = null)
        {
            if (!IsConnected)
            {
                return 0;
            }
            using (var context = GetEntities)
            {
                var filter = QueryableExtensions.CreatePhWithAttribValueFilter((int) partition, archive, request);
                var items = context.PH.Count(filter);
                return items;
            }
        }

        /// <summary>
        /// Returns links to the category that belong to undeleted, non-archived rows, and only when
        /// the linked value is a live category (attribute 1).
        /// </summary>
        public IEnumerable<PH_TO_ATTRVALS> GetPhToAttrvals(int category_id)
        {
            if (!IsConnected)
            {
                return new List<PH_TO_ATTRVALS>(0);
            }
            using (var context = GetEntities)
            {
                var filter = from attrvals in context.PH_TO_ATTRVALS
                    where attrvals.attrval_id == category_id
                          && attrvals.ATTRIB_VALS.attr_id == 1
                          && attrvals.ATTRIB_VALS.Deleted == 0
                          && attrvals.PH.Deleted == 0
                          && attrvals.PH.Archive == 0
                    select attrvals;

                // The links are read before the context is disposed; related entities not loaded
                // here cannot be loaded through that context afterwards.
                var result = filter.ToList();
                return result;
            }
        }

        /// <summary>
        /// Only SCH_ORDER is copied from each passed link onto the stored one; other changed fields
        /// on the passed objects are not saved.
        /// </summary>
        public void UpdatePhToAttrvals(IEnumerable<PH_TO_ATTRVALS> changed_items)
        {
            if (!IsConnected)
            {
                return;
            }

            using (var ctx = GetEntities)
            {
                foreach (var current in changed_items)
                {
                    var item = ctx.PH_TO_ATTRVALS.Find(current.id);
                    item.SCH_ORDER = current.SCH_ORDER;
                }
                ctx.SaveChanges();
            }
        }

        public IEnumerable<string> GetPhFieldsName()
        {
            // Reflection runs over the public properties of PH, keeping those of type string whose
            // name does not contain "nc_root"; no database is needed, so this works while
            // disconnected.
            var props = typeof (PH)
                .GetProperties()
                .Where(info => info.PropertyType == typeof (string)
                               && !info.Name.Contains("nc_root"))
                .Select(a => a.Name);
            // The sequence is deferred, so the properties are read each time a caller enumerates
            // it.
            return props;
        }

        public IEnumerable<string> GetSchedules()
        {
            if (!IsConnected)
            {
                return new List<string>(0);
            }
            using (var ctx = GetEntities)
            {
                // The names are copied into a list before the context is disposed.
                return ctx.SCHEDULES.Select(schedules => schedules.name).ToList();
            }
        }

        #endregion

        #region Version

        /// <summary>
        /// True when any row for the name has a veri value of at least the given version, e.g. rows
        /// 3 and 5 with version 4; rows with a null veri never match.
        /// </summary>
        public bool CheckComponent(string component_name, int version)
        {
            if (!IsConnected)
            {
                return false;
            }

            using (var context = GetEntities)
            {
                var res = context.components.Any(o => o.name == component_name && o.veri >= version);
                return res;
            }
 
        }

        /// <summary>
        /// Returns -1 when not connected; otherwise the highest Version in TRACT, computed in SQL.
        /// </summary>
        public int DBVersion
        {
            get
            {
                if (!IsConnected)
                {
                    return -1;
                }
                using (var dbctx = GetEntities)
                {
                    return dbctx.TRACT.Max(tract => tract.Version);
                }
            }
        }

        /// <summary>
        /// Groups the rows by name and keeps the highest veri of each, with null treated as 0; e.g.
        /// a name with 2, null and 7 maps to 7, and one with only nulls maps to 0.
        /// </summary>
        public Dictionary<string, int> Components
        {
            get
            {
                if (!IsConnected)
                {
                    return new Dictionary<string, int>(0);
                }
                using (var context = GetEntities)
                {
                    var lst = context.components.GroupBy(components => components.name)
                                     .ToDictionary(grouping => grouping.Key, 
                                                   grouping => grouping.Max(components => components.veri).GetValueOrDefault());
                    return lst;
                }
            }
        }

        #endregion

        #region LORVIRO
         
        /// <summary>
        /// -1 means not looked up yet; 0 means looked up and not found, so a missing LORVIRO attribute
        /// is not queried again.
        /// </summary>
        private int _lorviroAttrId = -1;
        /// <summary>
        /// Uses the same -1 and 0 scheme as the attribute id above.
        /// </summary>
        private int _lorviroAttrValId = -1;

        /// <summary>
        /// Once looked up, the id is kept for the life of this shared instance, including a 0 when
        /// nothing was found.
        /// </summary>
        private int LorviroAttrId
        {
            get
            {
                if (_lorviroAttrId != -1)
                {
                    return _lorviroAttrId;
                }
                using (var context = GetEntities)
                {
                    var filter = QueryableExtensions.CreateAttribFilter(1);
                    // The LORVIRO attribute must have both NICK and Name equal to "LORVIRO", in
                    // addition to the base filter built from the number 1.
                    filter = filter.And(attribs => attribs.NICK == "LORVIRO" && attribs.Name == "LORVIRO");
                    var attrib = context.ATTRIBS.FirstOrDefault(filter.Expand());
                    _lorviroAttrId = attrib == null ? 0 : attrib.id;
                }
                return _lorviroAttrId;
            }
        }

        private int LorviroAttrValId
        {
            get
            {
                if (_lorviroAttrValId == -1)
                {
                    using (var context = GetEntities)
                    {
                        // The value filter uses the number 1 for the partition and the cached
                        // attribute id, so looking up the value first triggers the attribute
                        // lookup.
                        var filter = QueryableExtensions.CreateBaseFilterForAttrValls(1, LorviroAttrId);
                        // Only the value named "true" is looked for.
                        filter = filter.And(vals => vals.Name == "true");
                        filter = filter.Expand();
                        // Compiling the expression makes FirstOrDefault run as LINQ to Objects,
                        // which loads every ATTRIB_VALS row and filters it in memory.
                        var attrib = context.ATTRIB_VALS.FirstOrDefault(filter.Compile());
                        _lorviroAttrValId = attrib == null ? 0 : attrib.id;
                    }
                }
                return _lorviroAttrValId;
            }
        }

        /// <summary>
        /// Reads the items marked with the LORVIRO value across all partitions, with optional field
        /// filters and user-property requests passed on to GetItemsBase.
        /// </summary>
        private IEnumerable<IDataBaseItem> GetItemsForLorviro(FieldOperation filters = null, IEnumerable<UserPropertyValueRequest> user_property_request = null)
        {
            DBEntities ctx = null;
            // The timer is the using statement's resource and the try statement its body, so the
            // timing covers the whole read and the disposal in finally.
            using (var timer = _debugLogStream.CreateTimer("GetLorviroItems", default(TimeSpan), "GetItemsForLorviro"))
            try
            {
                ctx = GetEntities;
                int all_item_count;
                // The first request is a default one; the second limits the result to items whose
                // LORVIRO attribute has the value "true".
                var requests = new List<AttributeValueRequest>
                {
                    new AttributeValueRequest(),
                    new AttributeValueRequest(LorviroAttrId, LorviroAttrValId)
                };
                // A take of -1 is passed to GetItemsBase so that the whole list is read at once,
                // without paging.
                var result = ctx.GetItemsBase(_converterPh, PartitionEnum.MT_UNDEFINED, 0, -1, SortOrder.Ascending, requests, out all_item_count, 0, "SmplSize", filters, null, user_property_request);
                _debugLogStream.Write(LogLevelEnum.Info, string.Format("Read {0} lorviro items from DB", all_item_count), "GetItemsForLorviro");
                return result;
            }
            finally
            {
                if (ctx != null)
                {
                    ctx.Dispose();
                }
            }
        }

        public IPropertyValue GetLorviroAttribute()
        {
            // The attribute id is cast to uint; if no LORVIRO attribute exists, that id is 0.
            return PropertyStorageExtension.GetPropertyValueFromString((uint) LorviroAttrId, "LORVIRO", "true");
        }

        public IPropertyValue GetLorviroCategory(string lorviro_category_name)
        {
            // The category property is built with id 1 and the name "Categories", and the category
            // name is passed through as given.
            return PropertyStorageExtension.GetPropertyValueFromString(1, "Categories", lorviro_category_name);
        }

        /// <summary>
        /// Returns an empty list when not connected, else every item with the LORVIRO value.
        /// </summary>
        public IEnumerable<IDataBaseItem> GetLorviroItems()
        {
            if (!IsConnected)
            {
                return new List<IDataBaseItem>(0);
            }
            return GetItemsForLorviro();
        }

        public IEnumerable<IDataBaseItem> GetEmptyLorviroItems()
        {
            if (!IsConnected)
            {
                return new List<IDataBaseItem>(0);
            }
            // Selects the LORVIRO items whose FileName equals an empty string.
            var filters = new FieldOperation
            {
                FieldName = "FileName",
                Argument = string.Empty,
                Operation = "Equals"
            };
            return GetItemsForLorviro(filters);
        }

        /// <summary>
        /// The booking list becomes a SQL IN test, only entries with a ph_id are kept, and the item
        /// name comes from the linked row through its navigation property.
        /// </summary>
        public List<PlayHistory> GetLorviroBookingPlayHistory(List<string> available_bookings)
        {
            using (var context = GetEntities)
            {
                var history = from ph in context.PH_PLAY_HISTORY
                    where ph.ph_id != null
                          && available_bookings.Contains(ph.booking_id)
                    select new PlayHistory
                    {
                        BookingId = ph.booking_id,
                        Guid = ph.lorviro_guid,
                        Name = ph.PH.Name,
                        PlayTime = ph.PlayTime,
                        BlockTime = ph.block_time,
                        BlockPos = ph.lorviro_block_pos,
                        ElemInBlockPos = ph.lorviro_pos_in_block
                    };

                // The list is filled before the context is disposed, so every entry is complete
                // when returned.
                return history.ToList();
            }
        }

        /// <summary>
        /// Looks the item up by the user property LORVIROGuid among the LORVIRO items; null is
        /// returned when not connected or when nothing matches.
        /// </summary>
        public IDataBaseItem GetLorviroItem(string lorviro_guid)
        {
            if (!IsConnected)
            {
                return null;
            }
            var user_properties = new List<UserPropertyValueRequest>
            {
                new UserPropertyValueRequest
                {
                    Name = "LORVIROGuid",
                    ValStr = lorviro_guid
                }
            };

            var items = new List<IDataBaseItem>(GetItemsForLorviro(null, user_properties));
            if (items.Count == 0)
            {
                return null;
            }
            // Further matches are logged as an error and ignored; the first item is returned.
            if (items.Count > 1)
            {
                _debugLogStream.Write(LogLevelEnum.Error, string.Format("LORVIRO items count for ID Number {0} can`t be more then 1", lorviro_guid), "GetLorviroItem");
            }
            return items[0];
        }

        /// <summary>
        /// Returns how many items were written; skipped items and failed updates are not counted.
        /// </summary>
        public int UpdateLorviroElements(IEnumerable<IDataBaseItem> lorviro_items)
        {
            int updated_item_count = 0;
            foreach (var lorviro_item in lorviro_items)
            {
                // Items without a file name are passed over without being written.
                if (string.IsNullOrEmpty(lorviro_item.MediaItem.File.File))
                {
                    continue;
                }
                // The property storage is keyed by the attribute id as text, so it is read with
                // the LORVIRO attribute id converted to a string.
                var lorviro_tmp = lorviro_item.MediaItem.PropertyStorage.GetProperty(LorviroAttrId.ToString());
                if (lorviro_tmp == null)
                {
                    continue;
                }
                // A property whose value is not an MdbAttributeImpl is skipped, as is a missing
                // one.
                var values = lorviro_tmp.Value as MdbAttributeImpl;
                if (values == null)
                {
                    continue;
                }

                var all_values = values.Values;
                // This skips items that already have a "true" LORVIRO value, so only items without one
                // are written back.
                if (!all_values.All(value => value.AttributeValue != "true"))
                {
                    continue;
                }
                _debugLogStream.Write(LogLevelEnum.Info, string.Format("New item {0} was download from LORVIRO. Try update in MDB with identity {1}", lorviro_item.MediaItem.Description.Title, lorviro_item.Identity),
                    "UpdateLorviroElements");

                // UpdateItem saves each item in its own context, so one failed item does not stop
                // the rest.
                var lorviro_item_updated = UpdateItem(lorviro_item);
                if (lorviro_item_updated != null)
                {
                    _debugLogStream.Write(LogLevelEnum.Info, string.Format("New item {0} was updated in MDB with identity {1}", lorviro_item.MediaItem.Description.Title, lorviro_item.Identity),
                        "UpdateLorviroElements");
                    updated_item_count++;
                }
                else
                {
                    _debugLogStream.Write(LogLevelEnum.Warning, string.Format("New item {0} was NOT updated in MDB with identity {1}", lorviro_item.MediaItem.Description.Title, lorviro_item.Identity),
                        "UpdateLorviroElements");
                }
            }
            return updated_item_count;
        }

        public DateTime GetBlockDateTimeByBookingId(string schedule_name, string booking_id)
        {
            // DateTime.MinValue is returned when the connection is down or no block holds the
            // booking id.
            var result = DateTime.MinValue;
            if (!IsConnected)
            {
                return result;
            }

            // Both values go in as SqlParameter objects, and the query refers to them as
            // @ScheduleName and @BookingId.
            var parameter1 = new SqlParameter("ScheduleName", schedule_name);
            // A null booking id is sent as an empty string, which the XML test compares against
            // the BookingId text.
            var parameter2 = new SqlParameter("BookingId", booking_id ?? string.Empty);
            var filter = "SELECT * " 
                + "from P_BLOCKS where SchName=@ScheduleName and BlkXml.exist('/root/ELEM/ValStorage/ScheduleOnly/LORVIRO/BookingId/text()[. = sql:variable(\"@BookingId\")]') = 1";

            using (var context = GetEntities)
            {
                var block_data = context.P_BLOCKS.SqlQuery(filter, parameter1, parameter2);

                // The query has no ORDER BY, so when several blocks match, which date comes back
                // is up to the database; none gives the default DateTime.MinValue.
                result = block_data
                    .Select(x => x.BlkDate)
                    .FirstOrDefault();
            }


            return result;
        }

        #endregion 

        /// <summary>
        /// No connection test is made here; both sides are upper-cased in SQL, so the name match
        /// ignores case.
        /// </summary>
        public string GetParameter(string name)
        {
            using (var ctx = GetEntities)
            {
                // First throws when no parameter has this name; with several matches, the most
                // recently modified value is returned.
                return ctx.PARAMETERS.Where(p => p.Name.ToUpper() == name.ToUpper()).OrderByDescending(p => p.ModifyDate).First().Value;
            }
        }

        /// <summary>
        /// The event is also raised directly after local edits, so subscribers hear of them before
        /// the watcher does.
        /// </summary>
        private void _Watcher_OnTableChanged(object sender, EventArgs e)
        {
            // Handlers get this instance as the sender even when the watcher raised the change.
            if (OnAttrTableChanged != null)
            {
                OnAttrTableChanged(this, e);
            }
        }

        /// <summary>
        /// Set by the first Dispose call so that later calls return without touching the watcher.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Only the first call unsubscribes from the watcher and disposes it; later calls return at
        /// once.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }
            _isDisposed = true;

            // The handler is removed before the watcher is disposed, so no late notification
            // reaches OnAttrTableChanged through it.
            if (_watcher != null)
            {
                _watcher.OnTableChanged -= _Watcher_OnTableChanged;
                _watcher.Dispose();
            }
        }

        /// <summary>
        /// Passes a null context, so the array is read in a context built and disposed by the main
        /// overload.
        /// </summary>
        public IDataBaseItem[] GetItems(IEnumerable<int> identity)
        {
            return GetItems(identity, null);
        }

        public void UpdateItems(IEnumerable<IDataBaseItem> items)
        {
            // Passes a null context, so the changes are saved and the context disposed within the
            // call.
            UpdateItems(items, null);
        }

        /// <summary>
        /// The connection is tested only when no context is given; a failure to build the local
        /// context returns an empty list instead of throwing.
        /// </summary>
        public List<MediaAttributeValue> GetAttributeValuesByIds(IEnumerable<int> items, bool include_deleted, DbContext context)
        {
            DBEntities ctx = null;
            DBEntities local_context = null; // flag to separate if we use local entities or qiven in parameters

            if (context == null)
            {
                if (!IsConnected)
                {
                    return new List<MediaAttributeValue>(0);
                }

                try
                {
                    // The context opened here is the only one disposed; a context passed in stays
                    // open for the caller.
                    local_context = GetEntities; // we have to release context if we create it
                    ctx = local_context;
                }
                catch (Exception)
                {
                    return new List<MediaAttributeValue>(0);
                }
            }
            else
            {
                ctx = (DBEntities)context;
            }

            // The earlier change detection setting is kept so that a caller's context gets it
            // back; it is only ever set back to true here.
            var auto_detect_value = false;
            try
            {
                auto_detect_value = ctx.Configuration.AutoDetectChangesEnabled;
                ctx.Configuration.AutoDetectChangesEnabled = false;           

                var result = ctx.ATTRIB_VALS
                                .Where(x => items.Contains(x.id) && (include_deleted || x.Deleted == 0))
                                .Select(c => new MediaAttributeValue
                                  {
                                      Id = c.id,
                                      Name = c.Name,
                                      Partition = (PartitionEnum) c.Type,
                                      ModifyDate = c.ModifyDate,
                                      AttribId = c.attr_id,
                                      Count = 0
                                  })
                                .ToList();

                return result;
            }
            finally
            {
                // Change detection is turned back on only if it was on before, e.g. a caller's
                // context with it off keeps it off.
                if (auto_detect_value)  ctx.Configuration.AutoDetectChangesEnabled = true;
                if (local_context != null) local_context.Dispose();
            }
        }

        /// <summary>
        /// Runs raw SQL with parameters, without a connection test and without a Deleted filter;
        /// the mask is used as given, so callers supply their own LIKE wildcards.
        /// </summary>
        public IEnumerable<MediaAttributeValue> GetAttributeValuesByName(string mask, int attribute_id, PartitionEnum patition)
        {
            var query = @"
select 
  Id, 
  Name, 
  type as PartitionAsInt, 
  ModifyDate, 
  @attribute_id as AttribId 
from attrib_vals
  where attr_id = @attribute_id
    and type=@type 
    and  Name like @mask
";
            IEnumerable<MediaAttributeValue> ret_val;

            using (var context = GetEntities)
            {
                context.Configuration.AutoDetectChangesEnabled = false;
                // Database.SqlQuery maps result columns to MediaAttributeValue properties by name,
                // which is why the query renames type to PartitionAsInt and returns the parameter
                // as AttribId.
                ret_val = context.Database.SqlQuery<MediaAttributeValue>(query, 
                    new SqlParameter("@type", (int) patition), 
                    new SqlParameter("@mask", mask),
                    new SqlParameter("@attribute_id", attribute_id))
                    .ToList();
            }

            return ret_val;
        }

        /// <summary>
        /// The caller owns the context and must save it; this method only adds the links to the
        /// tracked items.
        /// </summary>
        public void AddToCategory(IEnumerable<int> ids, Dictionary<PartitionEnum, string> categories, DbContext context)
        {
            // ids is enumerated here and again inside the row query, so it should give the same
            // values on both passes.
            if (!ids.Any())
            {
                return;
            }

            var entities = (DBEntities) context;

            // The context must be a DBEntities, since it is cast without a check, and the rows are
            // read through GetAvailablePhItems.
            var storage_items = entities.GetAvailablePhItems(ph => ids.Contains(ph.id));
            foreach (var item in storage_items)
            {
                string category;
                // The target category is chosen by each item's partition; items whose partition
                // has no entry are logged and skipped.
                if (!categories.TryGetValue((PartitionEnum) item.Type, out category))
                {
                    _debugLogStream.Write(LogLevelEnum.Warning, string.Format("No target category for type:{0}", (PartitionEnum) item.Type), "AddToCategory");
                    continue;
                }
                var vals = entities.FindAttrVals(category, item.Type);
                if (vals == null)
                {
                    _debugLogStream.Write(LogLevelEnum.Warning, string.Format("Can't add to category. Category {0} could not be found for type {1}", category, (PartitionEnum) item.Type), "AddToCategory");
                    continue;
                }
                // The link is fetched or created and added to the item's links; nothing is saved
                // here.
                var to_attrvals = entities.GetOrCreatePhToAttrVal(vals, item);
                item.PH_TO_ATTRVALS.Add(to_attrvals);
            }
        }

        /// <summary>
        /// Removes each item's link to the category mapped to its partition and saves once at the
        /// end, only if at least one link was removed.
        /// </summary>
        public void RemoveFromCategory(IEnumerable<int> ids, Dictionary<PartitionEnum, string> categories, bool add_to_parent_category)
        {
            if (!ids.Any())
            {
                return;
            }

            using (var ctx = (DBEntities)Context)
            {
                var need_to_save = false;
                // ToList loads all items before any link is removed, so the loop does not run over
                // a query while the context changes.
                var storage_items = ctx.GetAvailablePhItems(ph => ids.Contains(ph.id)).ToList();
                foreach (var item in storage_items)
                {
                    string category;
                    if (!categories.TryGetValue((PartitionEnum) item.Type, out category))
                    {
                        _debugLogStream.Write(LogLevelEnum.Warning,
                            string.Format("No target category for type:{0}", (PartitionEnum) item.Type),
                            "RemoveFromCategory");
                        continue;
                    }
                    var vals = ctx.FindAttrVals(category, item.Type);
                    if (vals == null)
                    {
                        _debugLogStream.Write(LogLevelEnum.Warning,
                            string.Format("Category to delete {0} could not be found for type {1}", category,
                                item.Type), "RemoveFromCategory");
                        continue;
                    }
                    var attrval = ctx.GetOrCreatePhToAttrVal(vals, item);
                    ctx.PH_TO_ATTRVALS.Remove(attrval);
                    need_to_save = true;

                    if (add_to_parent_category)
                    {
                        // The parent is the category path with its last segment cut off, using the
                        // file-system directory rules on the backslash-separated name.
                        var parent_category = Path.GetDirectoryName(category);
                        // A link to the parent is added only when no category of the same
                        // partition starting with the parent path is already linked.
                        if (!item.PH_TO_ATTRVALS.Any(vals1 => vals1.ATTRIB_VALS.Type == item.Type
                                                              && vals1.ATTRIB_VALS.Name.StartsWith(parent_category)))
                        {
                            var new_vals = ctx.FindAttrVals(parent_category, item.Type);
                            // The parent link is fetched or created in the same context and saved
                            // with the removals.
                            var new_attrval = ctx.GetOrCreatePhToAttrVal(new_vals, item);
                            item.PH_TO_ATTRVALS.Add(new_attrval);
                        }
                    }
                }
                if (need_to_save)
                {
                    ctx.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Every listed item gets an empty ID_Number, and all changes are written in one
        /// SaveChanges.
        /// </summary>
        public void ClearIdNumbers(IEnumerable<int> ids)
        {
            using (var context = (DBEntities) Context)
            {
                foreach (var id in ids)
                {
                    var strange_item = context.PH.Find(id);
                    strange_item.ID_Number = string.Empty;
                }
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Clears the Deleted flag only; attribute links that DeleteItems removed are not brought
        /// back.
        /// </summary>
        public void RestoreItemsByIds(IEnumerable<int> ids)
        {
            using (var context = (DBEntities)Context)
            {
                foreach (var id in ids)
                {
                    var strange_item = context.PH.Find(id);
                    strange_item.Deleted = 0;
                }
                context.SaveChanges();
            }
        }
    }
}
