/*
 * Supplies database settings through MEF as a shared IDBSettings: it holds the entity connection
 * string, creates new DBEntities contexts, checks connectivity and loads STORAGE rows as DbStorage
 * objects. A DbWatcher polls SQL Server index usage statistics for the watched tables every 30
 * seconds. When the latest user update time moves forward it raises an event, which DBSettings
 * relays as its own OnTableChanged. Watching starts only when EntityConnectionString is set to a
 * new value, and each poll schedules the next one until Dispose. DBChange carries one statistics
 * row and converts to false when it holds no data.
 */
namespace DBApi
{    
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Linq;
    using System.Timers;
    using TORBEVIA.Core;
    using TORBEVIA.Schedule.Types;
    using System.ComponentModel.Composition;

    /// <summary>
    ///     Class that reads and manipulates the settings of a particular database.
    ///     Each database corresponds to its own implementation of the database interfaces.
    ///     Based on dll D3.Schedule.Types.IDBSettings.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof (IDBSettings))]
    internal class DBSettings : IDBSettings, Contracts.IMdbService, IDisposable
    {
        #region Private Fields

        private readonly IDebugLogStream _DebugLogStream;


        /// <summary>
        /// Created in the constructor to watch only STORAGE; started by the EntityConnectionString
        /// setter and stopped by Dispose.
        /// </summary>
        private DbWatcher _Watcher;

        private string _EntityConnectionString;

        /// <summary>
        /// Latches true after the first successful test; a false result is not kept, so the test
        /// repeats on each read until it succeeds.
        /// </summary>
        private bool _IsConnected;
        private bool _IsDisposed;

        /// <summary>
        /// Each read creates a new context that the caller owns and must dispose; it is null when
        /// construction failed.
        /// </summary>
        private DBEntities GetEntities
        {
            get { return (DBEntities) GetDbContext; }
        }

        #endregion

        #region Public Events

        public event EventHandler OnTableChanged;

        #endregion

        #region Defaut CTOR

        /// <summary>
        /// MEF-importable ctor to fill default data from configuration file.
        /// </summary>
        [ImportingConstructor]
        public DBSettings(IDebugLog debug_log)
        {
            if (debug_log == null)
                throw new ArgumentNullException();
            _DebugLogStream = debug_log.GetStream(GetType().Name);
            _Watcher = new DbWatcher(this, new[] { "STORAGE" }, _DebugLogStream);
            _Watcher.OnTableChanged += _Watcher_OnTableChanged;
        }

        #endregion

        #region IDBSettings Members

        /// <summary>
        /// Returns type of interface for Export procedure.
        /// </summary>
        public Type MyDbType
        {
            get { return typeof (IDBSettings); }
        }

        public string EntityConnectionString
        {
            get { return _EntityConnectionString; }
            // Setting the same value again only logs. A different value is stored and restarts the
            // watcher, which takes a new baseline from the database.
            set
            {
                _DebugLogStream.Write(LogLevelEnum.Debug, "Entity connection string is set", "EntityConnectionString");
                if (_EntityConnectionString == value)
                {
                    return;
                }

                _EntityConnectionString = value;
                _Watcher.StartWatch();
            }
        }
        /// <summary>
        /// Create DbContext for execute database command
        /// </summary>
        /// <returns>DbContext for setting of database</returns>
        public DbContext GetDbContext
        {
            get
            {
                try
                {
                    var db = new DBEntities(EntityConnectionString);
                    var octx = (IObjectContextAdapter)db;
                    // Commands wait 120 seconds before timing out.
                    octx.ObjectContext.CommandTimeout = 120;
                    return db;
                }
                catch (Exception e)
                {
                    _DebugLogStream.WriteException(e, null, "GetDbContext");
                    // Construction errors are logged and become null; IsConnected then reports
                    // false, because TestConnectionEF returns false for a null context.
                    return null;
                }
            }
        }

        public bool IsConnected
        {
            get
            {
                if (_IsConnected)
                    return true;

                string msg;
                // TestConnectionEF disposes the context it is given, so each test creates a new
                // one.
                var b = EF_FIX.TestConnectionEF(GetEntities, out msg);
                if (!b)
                {
                    _DebugLogStream.Write(LogLevelEnum.Info, msg, "IsConnected");
                }
                _IsConnected = b;
                return b;
            }
        }

        /// <summary>
        /// Load all storage from database
        /// </summary>
        /// <returns></returns>
        public IEnumerable<DbStorage> LoadStorages()
        {
            // When not connected, an empty list is returned instead of querying.
            if (!IsConnected)
                return new List<DbStorage>(0);

            IQueryable<DbStorage> result;
            using (var db = GetEntities)
            {
                var storages = db.STORAGE;
                // Name comes from the related ATTRIB_VALS row, which EF translates into a join
                // inside the same query.
                result = from storage in storages
                    select new DbStorage
                    {
                        Id = storage.id,
                        CatId = storage.CatId,
                        Name = storage.ATTRIB_VALS.Name,
                        Partition = storage.Type,
                        Archive = storage.Archive,
                        Path = storage.Path
                    };
                // ToList runs the query while the context is still alive; an IQueryable returned
                // from here would outlive the disposed context.
                return result.ToList();
            }
        }
        #endregion

        #region Watcher

        void _Watcher_OnTableChanged(object sender, EventArgs e)
        {
            var t = OnTableChanged;
            if (t != null)
            {
                // The event is re-raised with DBSettings as the sender, so subscribers never see
                // the watcher itself.
                t(this, e);
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Repeated calls return at once, so the watcher is disposed only once.
            if (_IsDisposed)
                return;

            _IsDisposed = true;
            _Watcher.Dispose();
        }        
        #endregion
    }

    /// <summary>
    /// Polls sys.dm_db_index_usage_stats for the given tables and raises OnTableChanged when the
    /// newest last_user_update is later than the stored baseline.
    /// </summary>
    internal class DbWatcher : IDisposable
    {
        #region Private Fields

        /// <summary>
        /// {0} receives a comma-separated list of OBJECT_ID(...) calls. The DMV returns one row per
        /// index used, so one table can yield several rows. Reading it needs the VIEW SERVER STATE
        /// permission.
        /// </summary>
        private const string SQL_QUERY_BASE = @"
            SELECT OBJECT_NAME(OBJECT_ID) AS TableName, last_user_update AS LastUserUpdate  
            FROM sys.dm_db_index_usage_stats  
            WHERE 
            OBJECT_ID in ({0})
        ";

        private readonly Timer _updateTimer;
        private readonly IDebugLogStream _debugLogStream;
        /// <summary>
        /// Baseline of the last change reported; it holds default (no data) until StartWatch runs.
        /// </summary>
        private DBChange _prevChanges;
        private readonly Contracts.IMdbService _instanceDBService;

        private readonly string _sqlQuery;
        bool _isDisposed;

        #endregion

        #region Public Events

        public event EventHandler OnTableChanged;

        #endregion

        #region CTOR

        public DbWatcher(Contracts.IMdbService instance_db_service, IEnumerable<string> tables_to_watch,
            IDebugLogStream debug_log_stream)
        {
            _debugLogStream = debug_log_stream;
            _instanceDBService = instance_db_service;
            if (tables_to_watch == null || !tables_to_watch.Any())
                throw new ArgumentException("Set of table can not be empty", "tables_to_watch");

            // For {"STORAGE"}, the IN clause becomes OBJECT_ID('STORAGE'); each table name is
            // inserted as text inside quotes.
            _sqlQuery = string.Format(SQL_QUERY_BASE,
                string.Join(",", tables_to_watch.Select(x => string.Format("OBJECT_ID('{0}')", x))));

            // The interval is 30 000 ms with AutoReset off, so the timer fires once. FindMax's
            // finally block starts it again, so each poll begins only after the previous one has
            // ended.
            _updateTimer = new Timer(1000*30);
            _updateTimer.Elapsed += CheckUpdateAction;
            _updateTimer.AutoReset = false;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Restarts the countdown and then takes a fresh baseline; FindMax's finally block starts
        /// the timer again, so it stays running.
        /// </summary>
        public void StartWatch()
        {
            if (_updateTimer.Enabled)
            {
                _updateTimer.Stop();
            }

            _updateTimer.Start();
            _prevChanges = FindMax();
        }

        #endregion

        #region Private Properties
    
        private DBEntities GetEntities
        {
            get { return (DBEntities) GetDbContext; }
        }

        private DbContext GetDbContext
        {
            get
            {
                try
                {
                   var db = new DBEntities(_instanceDBService.EntityConnectionString);
                   var octx = (IObjectContextAdapter) db;
                   octx.ObjectContext.CommandTimeout = 120;
                    return db;
                }
                catch (Exception e)
                {
                    _debugLogStream.WriteException(e, null, "GetDbContext");
                    return null;
                }
            }
        }


        #endregion
    
        #region Common Private Methods

        /// <summary>
        /// Returns the row with the latest LastUserUpdate across the watched tables. It returns
        /// default(DBChange) when not connected or when no rows come back.
        /// </summary>
        private DBChange FindMax()
        {
        try
        {
        if(!_instanceDBService.IsConnected)
        {
            return new DBChange();
        }
        using (var db = GetEntities)
        {
            var queryResult = db.Database.SqlQuery<DBChange>(_sqlQuery);
            var result = new DBChange();
            try
            {       
                foreach (var dbChange in queryResult)
                {
                    // A null time counts as DateTime.MinValue in the comparison below.
                    var date = dbChange.LastUserUpdate ?? DateTime.MinValue;
                    // The first row, or any row while the current result has no time, becomes the
                    // result. For rows 10:00, null and 10:05, the result is 10:00, stays 10:00
                    // because MinValue is not later, then becomes 10:05.
                    if (!result || !result.LastUserUpdate.HasValue)
                    {
                        result = dbChange;
                        continue;
                    }

                    if (result.LastUserUpdate < date)
                    {
                        result = dbChange;
                    }
                }
            }
            catch (System.Data.SqlClient.SqlException)
            {
                // A SqlException while reading rows is logged with a permission hint and rethrown;
                // the finally block below still runs.
                _debugLogStream.Write(LogLevelEnum.Warning, "Probably need execute GRANT VIEW SERVER STATE TO [login];", "FindMax");
                throw;
            }
            return result;
        }
        }
        finally
        {
            // Runs on every exit, including the not-connected return and exceptions, so polling
            // goes on until Dispose sets _isDisposed.
            if(!_isDisposed)                            
            {
                _updateTimer.Start();
            }                
        }
        }

        void CheckUpdateAction(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            if(_isDisposed)
            {
                return; 
            }
            var changes = FindMax();
            // Both sides fall back to DateTime.MinValue when null, and the event fires only for a
            // strictly later time. A baseline of 10:00 against 10:05 fires; equal times do not.
            if (_prevChanges.LastUserUpdate.GetValueOrDefault() >= changes.LastUserUpdate.GetValueOrDefault())
                return;
            _debugLogStream.Write(LogLevelEnum.Debug,
                string.Format("Begin reread {0} Last: {1}, New: {2}", _instanceDBService.MyDbType.Name, _prevChanges,
                    changes), "CheckUpdateAction");
            // The baseline advances before the event is raised, so the same change is not reported
            // on the next poll.
            _prevChanges = changes;
            var onTableChanged = OnTableChanged;
            if (onTableChanged != null)
                onTableChanged(this, EventArgs.Empty);
        }
        #endregion

        public void Dispose()
        {            
            if (_isDisposed)
            {
                return;
            }
            // The flag is set before the timer stops, so a poll already running sees it in
            // FindMax's finally block and does not start the timer again.
            _isDisposed = true;            
            if(_updateTimer != null)
            {
                // The handler is detached first, so later Elapsed callbacks no longer reach
                // CheckUpdateAction.
                _updateTimer.Elapsed -= CheckUpdateAction;
                _updateTimer.Stop();
                _updateTimer.Dispose();
            }
        }
    }


    /// <summary>
    /// Represent information about change in tables.
    /// For read
    /// </summary>
    internal struct DBChange
    {
        /// <summary>
        /// SqlQuery fills these by matching the column aliases LastUserUpdate and TableName to
        /// property names.
        /// </summary>
        public DateTime? LastUserUpdate { get; set; }
        public string TableName { get; set; }

        #region Implicit Convert Operator

        /// <summary>
        /// False only when both fields are null, as in default(DBChange); a row with just a table
        /// name or just a time counts as true.
        /// </summary>
        public static implicit operator bool(DBChange x)
        {
            if (!x.LastUserUpdate.HasValue && x.TableName == null)
                return false;
            return true;
        }

        public static bool operator !(DBChange x)
        {
            return !(bool) x;
        }
        #endregion

        #region Override Object Methods
            
        /// <summary>
        /// Formats name of table with date change to string.
        /// </summary>
        /// <returns>Name of table with last date</returns>
        public override string ToString()
        {
            // For example, "STORAGE-has not value" when no time is set, or the table name followed
            // by the formatted date.
            var date = "has not value";
            if (LastUserUpdate.HasValue)
                date = LastUserUpdate.ToString();
            return string.Format("{0}-{1}", TableName, date);
        }         
        #endregion
    }
}
