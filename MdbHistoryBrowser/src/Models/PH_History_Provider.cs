/*
 * Serves grouped change-history rows from an Entity Framework model to a paged, sortable list,
 * plus lookup lists for filter fields. All instances share one static connection and one static
 * object context. Each query method takes a monitor on that connection, builds the context on
 * demand through KeyEntities, runs its query, and then disposes and clears the context in its
 * finally block, so the next call starts with a fresh one. GetKeys first stamps group ids on
 * ungrouped history rows and returns sorted distinct group ids. GetData then turns a page of those
 * ids into PH_HISTORY_GROUP objects placed in the same order as the ids.
 */
using System;
using System.Collections.Generic;
using System.Data.EntityClient;
using System.Linq;
using System.ComponentModel;
using System.Data.Objects;
using System.Threading;

using D3API.Common.Helpers;
using Solrovan.Sys;
using System.Linq.Expressions;

namespace MdbHistoryBrowser.Models
{
    /// <summary>
    /// Predefined ASC sort order, key provider and item provider
    /// </summary>
    class PH_History_Provider : WrapperCollection.IItemsProvider<int, PH_HISTORY_GROUP>, IDisposable
    {
        /// <summary>
        /// Source name written to the log by CheckTablesByVersion.
        /// </summary>
        const string _checkTablesByVersionProp = "CheckTablesByVersion";
        const string _getAttributesProp = "Get Attributes";
        /// <summary>
        /// Upper bound on how many sorted values each lookup list method returns; its count output
        /// still reports the full distinct total.
        /// </summary>
        const int _takeLimit = 1000;
        const string _finalizeMsg = "PH_History_Provider was not disposed";

        /// <summary>
        /// Static and shared by every instance; each constructor replaces it, and it is the object
        /// every query method locks on.
        /// </summary>
        internal static EntityConnection _entityConnection;
        /// <summary>
        /// Replaced by a fresh context on the first KeyEntities access after each query method
        /// disposes and clears it.
        /// </summary>
        internal static Entities _keyEntities;
        /// <summary>
        /// Cache for Attributes; it stays null after a failed load, so the next read queries again.
        /// </summary>
        private static string[] _attributes;
        /// <summary>
        /// Cache for Names; it is loaded and cleared the same way as _attributes.
        /// </summary>
        private static string[] _names;
        /// <summary>
        /// Per instance, so only a second Dispose on the same instance returns early; other
        /// instances share and can dispose the same static connection.
        /// </summary>
        private bool _isDisposed = false;
        /// <summary>
        /// Remembers the connection this instance created so the finalizer can tell whether a later
        /// instance has replaced the static one.
        /// </summary>
        private EntityConnection _ownConnection;

        /// <summary>
        /// Fills GroupID for each row that has none, using the smallest ID among rows with the same
        /// PH_ID, UserName and HostName, an ID in the range (ID-100, ID], and a ModifyDate under 5
        /// seconds away. Example: rows 10, 11, 12 and 13 at 0, 2, 4 and 6 seconds give 10, 10, 10
        /// and 11, because row 10 is 6 seconds from row 13. Groups therefore do not chain across a
        /// long burst of edits.
        /// </summary>
        private string _sqlQuery = @"UPDATE ph_hist
                                    SET ph_hist.GroupID = 
                                    (	
	                                    SELECT MIN(ph_hist_sub.ID)
	                                    FROM PH_HISTORY as ph_hist_sub
	                                    WHERE ph_hist_sub.PH_ID = ph_hist.PH_ID
									        AND ph_hist_sub.ID <= ph_hist.ID
                                            AND ph_hist_sub.ID > ph_hist.ID - 100
		                                    AND ph_hist_sub.UserName = ph_hist.UserName
		                                    AND ph_hist_sub.HostName = ph_hist.HostName
		                                    AND ABS(DATEDIFF(second, ph_hist_sub.ModifyDate, ph_hist.ModifyDate)) < 5 
                                    )
                                    FROM [dbo].[PH_HISTORY] AS ph_hist
                                    WHERE ph_hist.GroupID IS NULL";
        
        public PH_History_Provider(string connectionString)
        {
            // An empty string is rejected here as well as null, because EntityConnection could not
            // be built from it.
            if (string.IsNullOrEmpty(connectionString))
            {
                throw new ArgumentNullException("MdbHistoryBrowser: Connection string can not be a null or empty");
            }
            // Overwrites the static connection that all other instances also use; the previous
            // connection is not disposed here.
            _entityConnection = new EntityConnection(connectionString);
            _ownConnection = _entityConnection;
        }
     
        /// <summary>
        /// Check table is exists and upgrade mdb tables if needed
        /// </summary>
        public TableState CheckTablesByVersion()
        {
            // Only the static connection is checked; a static field left null by an earlier
            // Dispose also yields ConnectionNotExists.
            if (_entityConnection == null)
            {
                return TableState.ConnectionNotExists;
            }
            // Reads every component row for the history table, sorts by version in the database,
            // and takes the last row in memory, which holds the highest version.
            var dbStructure = KeyEntities.components
                .Where(o => o.name == "mdb.ph_history")
                .OrderBy(x => x.veri)
                .ToList()
                .LastOrDefault();
            // No component row means the history table was never registered.
            if (dbStructure == null)
            {
                DebugLog.DoDbgLog("MdbHistoryBrowser", 
                    _checkTablesByVersionProp, 
                    string.Format("{0}:\t{1}", "MdbHistoryBrowser", 
                                                Properties.Resources.TableNotExists), 
                                                EVT_LOG_TYPE.DL_ERROR);
                return TableState.TableNotExists;
            }
            // A row with a null version is not treated as out of date, so it falls through to OK.
            if (dbStructure.veri < 4 && dbStructure.veri != null)
            {
                DebugLog.DoDbgLog("MdbHistoryBrowser", 
                    _checkTablesByVersionProp, 
                    string.Format("{0}:\t{1}", 
                                    "MdbHistoryBrowser", 
                                    Properties.Resources.NeedUpdates), 
                                    EVT_LOG_TYPE.DL_ERROR);
                return TableState.NeedUpdates;
            }
            // Unlike the query methods, this one neither locks nor disposes the context, so the
            // context it creates stays in place until the next query method disposes it.
            return TableState.OK;
        }

       
        /// <summary>
        /// Extra filter that GetKeys applies on top of its grouped-row filter; GetData does not use
        /// it.
        /// </summary>
        public Expression<Func<PH_HISTORY, bool>> ItemExpression { get; set; }

        /// <summary>
        /// Returns the shared Entities instance, creating it on demand
        /// </summary>
        public static Entities KeyEntities
        {
            get
            {
                // Built lazily because every query method disposes and nulls the context when it
                // finishes.
                if (_keyEntities == null)
                {
                    // Also happens after Dispose has cleared the static connection.
                    if (_entityConnection == null)
                    {
                        throw new ArgumentNullException("Enity connection can not be a null");
                    }
                    _keyEntities = new Entities(_entityConnection);
                    // Timeout of 120 seconds, likely because the grouping UPDATE in GetKeys can
                    // touch many rows.
                    _keyEntities.CommandTimeout = 120;
                }
                return _keyEntities;
            }
        }

        /// <summary>
        /// Retrieve a sorted list of id. This list can be taken from a sql view.
        /// </summary>          
        public IEnumerable<int> GetKeys(string propName, ListSortDirection order)
        {
            IEnumerable<int> idArray;
            try
            {
                // The lock is on the shared static connection, so all instances and the static
                // members run their queries one at a time.
                Monitor.Enter(_entityConnection);
                // Grouping has to run before the query so that newly added rows have a GroupID and
                // pass the filter below.
                KeyEntities.ExecuteStoreCommand(_sqlQuery);
                //Grouping
                var query = KeyEntities.PH_HISTORY.Where(o => o.GroupID != null);
                if (ItemExpression != null)
                {                    
                    query = query.Where(ItemExpression);
                }
                // Only these four names sort by a column; any other value, including null, sorts
                // by GroupID.
                switch (propName)
                {
                    case "PH_ID":
                        query = (order == ListSortDirection.Ascending) ? query.OrderBy(o => o.PH_ID) : query.OrderByDescending(o => o.PH_ID);
                        break;
                    case "ModifyDate":
                        query = (order == ListSortDirection.Ascending) ? query.OrderBy(o => o.ModifyDate) : query.OrderByDescending(o => o.ModifyDate);
                        break;
                    case "HostName":
                        query = (order == ListSortDirection.Ascending) ? query.OrderBy(o => o.HostName) : query.OrderByDescending(o => o.HostName);
                        break;
                    case "UserName":
                        query = (order == ListSortDirection.Ascending) ? query.OrderBy(o => o.UserName) : query.OrderByDescending(o => o.UserName);
                        break;
                    default:
                        query = (order == ListSortDirection.Ascending) ? query.OrderBy(o => o.GroupID) : query.OrderByDescending(o => o.GroupID);
                        break;
                }
                // ToList runs the sorted query while the lock is still held. Distinct then works
                // in memory on that list, so a group whose several rows all matched yields one id.
                idArray = query
                            .Select(o => (int)o.GroupID.Value)
                            .ToList()
                            .Distinct();
            }
            catch (Exception exc)
            {
                string error = ExceptionToStringExpander.GetExpandedException(exc);
                string message = string.Format("{0}: Exception in KeyEntities.ExecuteStoreCommand {1}",
                                        "MdbHistoryBrowser", error);
                DebugLog.DoDbgLog("MdbHistoryBrowser", 
                                        "GetKeys", 
                                        message, 
                                        EVT_LOG_TYPE.DL_ERROR);
                // Any failure, including one in the UPDATE, gives an empty key list instead of an
                // exception.
                idArray = new int[] { };
            }
            finally
            {
                //recall KeyEntities, new copy of Entities bean create
                if (_keyEntities != null)
                {
                    // Disposing here forces the next call to use a new context rather than one
                    // that may still hold tracked entities.
                    _keyEntities.Dispose();
                }
                _keyEntities = null;
                Monitor.Exit(_entityConnection);
            }
            return idArray;
        }

        /// <summary>
        /// Retrieves POI object collection by id
        /// </summary>        
        public PH_HISTORY_GROUP[] GetData(int[] key)
        {
            PH_HISTORY[] rows = null;
            PH_HISTORY_GROUP[] elemGroped = null;
            try
            {
                Monitor.Enter(_entityConnection);



                // Rows come back ordered by GroupID and then by OP_Code cast to byte, so each
                // group receives its rows in operation-code order.
                var res = KeyEntities.PH_HISTORY
                                .Where(one => key.Contains((int)one.GroupID.Value))
                                .OrderBy(one => one.GroupID)
                                .ThenBy(one => (byte)one.OP_Code);

                // ToArray has to run inside the try, before the finally block disposes the context
                // it reads from.
                rows = res.ToArray();

            }
            catch(ObjectDisposedException exc)
            {
                string error = ExceptionToStringExpander.GetExpandedException(exc);
                string message = string.Format("{0}: Exception in GetData {1}",
                                        "MdbHistoryBrowser", error);
                DebugLog.DoDbgLog("MdbHistoryBrowser",
                                        "GetData",
                                        message,
                                        EVT_LOG_TYPE.DL_ERROR);
                // The caller gets null here, not an empty array.
                return elemGroped;
            }
            finally
            {
                //recall KeyEntities, new copy of Entities bean create
                if (_keyEntities != null)
                {
                    _keyEntities.Dispose();
                }
                _keyEntities = null;
                Monitor.Exit(_entityConnection);
            }
            // The result matches key one slot per id, so the page keeps the order of the keys it
            // was given.
            elemGroped = new PH_HISTORY_GROUP[key.Length];
            int elemGrpIdx;
            foreach (PH_HISTORY item in rows)
            {
                elemGrpIdx = 0;
                // Linear search for the slot of this row's group. With duplicate ids in key, only
                // the first slot is filled and the others stay null.
                for (int i = 0; i < key.Length; i++)
                {
                    if (key[i] == item.GroupID.Value)
                    {
                        elemGrpIdx = i;
                        break;
                    }
                }
                // The first row of a group creates its group object and later rows are added to
                // it. Example: key {30, 10} and rows 10a, 10b, 30a give slot 1 = group(10a, 10b)
                // and slot 0 = group(30a).
                if (elemGroped[elemGrpIdx] == null)
                {
                    elemGroped[elemGrpIdx] = new PH_HISTORY_GROUP(item);
                }
                else
                {
                    elemGroped[elemGrpIdx].Add(item);
                }
            }
            // A slot stays null when its id matched no rows.
            return elemGroped;
        }

        /// <summary>
        /// Select all distinct elements
        /// </summary>
        public static string[] Attributes
        {
            get
            {
                // After the first successful load, the database is not queried again until Dispose
                // clears the cache.
                if (_attributes != null)
                {
                    return _attributes;
                }
                try
                {
                    Monitor.Enter(_entityConnection);
                    _attributes = KeyEntities.ATTRIBS
                                    .Select(o => o.Name)
                                    .Distinct()
                                    .ToArray();
                }
                catch (Exception exc)
                {
                    var error = ExceptionToStringExpander.GetExpandedException(exc);
                    var message = string.Format("{0}: Exception in get Attributes {1}",
                                            "MdbHistoryBrowser", error);
                    DebugLog.DoDbgLog("MdbHistoryBrowser",
                                            _getAttributesProp,
                                            message,
                                            EVT_LOG_TYPE.DL_ERROR);
                }
                finally
                {
                    if (_keyEntities != null)
                    {
                        _keyEntities.Dispose();
                    }
                    _keyEntities = null;
                    Monitor.Exit(_entityConnection);
                }
                // Null when loading failed; the failure has already been logged.
                return _attributes;
            }
        }

        /// <summary>
        /// The attribute values of the ids (AttrVal_ID of the history rows), each with the name of its
        /// attribute, read apart from the context; null when the query fails.
        /// </summary>
        public List<AttributeItem> GetAttributes(string[] ids)
        {
            // Runs outside the try, so an id that is not an integer throws FormatException to the
            // caller, before any lock is taken.
            var keys = ids.Select(int.Parse).ToArray();
            List<AttributeItem> items = null;
            try
            {
                Monitor.Enter(_entityConnection);
                // The database query projects to an anonymous type, and AttributeItem is built
                // only after ToList, because LINQ to Entities cannot translate a constructor that
                // takes parameters.
                items = KeyEntities.ATTRIB_VALS
                                   .Where(o => keys.Contains(o.id))
                                   .Select(o => new { o.id, AttrName = o.ATTRIBS.Name, o.Name })
                                   .ToList()
                                   .Select(o => new AttributeItem(o.id, o.AttrName, o.Name))
                                   .ToList();
            }
            catch (Exception exc)
            {
                var error = ExceptionToStringExpander.GetExpandedException(exc);
                DebugLog.DoDbgLog("MdbHistoryBrowser", _getAttributesProp,
                                  string.Format("{0}: Exception in GetAttributes {1}", "MdbHistoryBrowser", error),
                                  EVT_LOG_TYPE.DL_ERROR);
            }
            finally
            {
                if (_keyEntities != null)
                {
                    _keyEntities.Dispose();
                }
                _keyEntities = null;
                Monitor.Exit(_entityConnection);
            }
            return items;
        }

        /// <summary>
        /// Select Attrib values
        /// </summary>
        /// <param name="attrName">Name of attribute</param>
        /// <param name="searchPattern">Search pattern</param>
        /// <param name="count">Full collection length</param>
        /// <returns>Selected attribute values or null from db.</returns>
        public static string[] GetAttributesValues(string attrName, string searchPattern, out int count)
        {
            // An empty name is rejected as well as null, before count is assigned.
            if (string.IsNullOrEmpty(attrName))
            {
                throw new ArgumentNullException();
            }
            count = 0;
            string[] values = null;
            try
            {
                Monitor.Enter(_entityConnection);
                // Finds the attribute by name and joins it to its value rows on attr_id; despite
                // the parameter names, the selector returns the value row's Name.
                var query = KeyEntities.ATTRIBS
                                         .Where(o => o.Name == attrName)
                                         .Join(KeyEntities.ATTRIB_VALS,
                                              oSel => oSel.id,
                                              iSel => iSel.attr_id,
                                              (i, o) => o.Name);
                if (!string.IsNullOrEmpty(searchPattern))
                {
                    // Contains becomes a substring match in the database query.
                    query = query.Where(o => o.Contains(searchPattern));
                }
                query = query.Distinct();
                // Count is taken before Take, so it reports the full total even when only
                // _takeLimit values are returned.
                count = query.Count();
                // Values are sorted so that the first _takeLimit of them are stable between calls
                // with the same pattern.
                values = query
                                    .OrderBy(o => o)
                                    .Take(_takeLimit)
                                    .ToArray();
            }
            catch (Exception exc)
            {
                var error = ExceptionToStringExpander.GetExpandedException(exc);
                var message = string.Format("{0}: Exception in GetAttributesValues {1}",
                                        "MdbHistoryBrowser", error);
                DebugLog.DoDbgLog("MdbHistoryBrowser",
                                        "GetAttributesValues",
                                        message,
                                        EVT_LOG_TYPE.DL_ERROR);
            }
            finally
            {
                if (_keyEntities != null)
                {
                    _keyEntities.Dispose();
                }
                _keyEntities = null;
                Monitor.Exit(_entityConnection);
            }
            // Null on failure; count stays 0 unless the failure came after the count query had
            // run.
            return values;
        }
        
        /// <summary>
        /// Select User Names
        /// </summary>
        /// <param name="searchPattern">Search pattern</param>
        /// <param name="count">Full collection length</param>
        /// <returns>Selected Users Names or null from db.</returns>
        public static string[] GetUsersNames(string searchPattern, out int count)
        {

            // Set first so that the out parameter has a value on every path, including the failure
            // path.
            count = 0;
            string[] names = null;
            try
            {
                Monitor.Enter(_entityConnection);
                var query = KeyEntities.PH_HISTORY
                            .AsQueryable();
                if (!string.IsNullOrEmpty(searchPattern))
                {
                    // A null or empty pattern applies no filter and lists every user name in the
                    // history.
                    query = query.Where(o => o.UserName.Contains(searchPattern));
                }
                var distinct = query
                                    .Select(o => o.UserName)
                                    .Distinct();
                // Total of distinct names before the _takeLimit cut, for example 1500 while only
                // 1000 names are returned.
                count = distinct.Count();
                names =  distinct
                                .OrderBy(o => o)
                                .Take(_takeLimit)
                                .ToArray();
            }
            catch (Exception exc)
            {
                string error = ExceptionToStringExpander.GetExpandedException(exc);
                string message = string.Format("{0}: Exception in GetUsersNames {1}",
                                        "MdbHistoryBrowser", error);
                DebugLog.DoDbgLog("MdbHistoryBrowser",
                                        "GetUsersNames",
                                        message,
                                        EVT_LOG_TYPE.DL_ERROR);
            }
            finally
            {
                if (_keyEntities != null)
                {
                    _keyEntities.Dispose();
                }
                _keyEntities = null;
                Monitor.Exit(_entityConnection);
            }
            // Null if the query failed; a search with no matches gives an empty array instead.
            return names;
        }

        /// <summary>
        /// Select Hosts
        /// </summary>
        /// <param name="searchPattern">Search pattern</param>
        /// <param name="count">Full collection length</param>
        /// <returns>Selected Hosts or null from db.</returns>
        public static string[] GetHosts(string searchPattern, out int count)
        {

            // Works the same way as GetUsersNames, using HostName.
            count = 0;
            string[] names = null;
            try
            {
                Monitor.Enter(_entityConnection);
                var query = KeyEntities.PH_HISTORY
                            .AsQueryable();
                if (!string.IsNullOrEmpty(searchPattern))
                {
                    query = query.Where(o => o.HostName.Contains(searchPattern));
                }
                var distinct = query
                                    .Select(o => o.HostName)
                                    .Distinct();
                // Counts every distinct host that matches, even beyond the _takeLimit returned.
                count = distinct.Count();
                names = distinct
                                .OrderBy(o => o)
                                .Take(_takeLimit)
                                .ToArray();
            }
            catch (Exception exc)
            {
                string error = ExceptionToStringExpander.GetExpandedException(exc);
                string message = string.Format("{0}: Exception in GetHosts {1}",
                                        "MdbHistoryBrowser", error);
                DebugLog.DoDbgLog("MdbHistoryBrowser",
                                        "GetHosts",
                                        message,
                                        EVT_LOG_TYPE.DL_ERROR);
            }
            finally
            {
                if (_keyEntities != null)
                {
                    _keyEntities.Dispose();
                }
                _keyEntities = null;
                Monitor.Exit(_entityConnection);
            }
            // Null if the query failed; a search with no matches gives an empty array instead.
            return names;
        }

        /// <summary>
        /// Select does ph.id exists in Projects table
        /// </summary>
        /// <param name="phID">Id of the element</param>
        /// <returns>State of the element in db.</returns>
        public static PhStateInDB ExistsElem(int phID)
        {
            // Unknown is what is left when the query throws; otherwise the element is either
            // Exists or Deleted.
            var state = PhStateInDB.Unknown;
            try
            {
                Monitor.Enter(_entityConnection);
                if (KeyEntities.PHSet.Any(o => o.id == phID))
                {
                    state = PhStateInDB.Exists;
                    // The finally block still disposes the context and releases the lock on this
                    // early return.
                    return state;
                }
                
                // An id with no row in PHSet is reported as Deleted, whether or not it appears in
                // the history.
                state = PhStateInDB.Deleted;
            }
            catch (Exception exc)
            {
                string error = ExceptionToStringExpander.GetExpandedException(exc);
                string message = string.Format("{0}: Exception in ExistsElem {1}",
                                        "MdbHistoryBrowser", error);
                DebugLog.DoDbgLog("MdbHistoryBrowser",
                                        "ExistsElem",
                                        message,
                                        EVT_LOG_TYPE.DL_ERROR);
            }
            finally
            {
                if (_keyEntities != null)
                {
                    _keyEntities.Dispose();
                }
                _keyEntities = null;
                Monitor.Exit(_entityConnection);
            }
            return state;
        }

        /// <summary>
        /// Select title of PH
        /// </summary>
        /// <param name="phID">Id of the element</param>
        /// <param name="elemState">State of the element in db</param>
        /// <returns>Selected title or null from db.</returns>
        public static string GetTitle(int phID, out PhStateInDB elemState)
        {
            string title = null;
            // Deleted is the default and also stays on failure; only a non-empty current name sets
            // Exists.
            elemState = PhStateInDB.Deleted;
            try
            {
                Monitor.Enter(_entityConnection);
                //Search name in ph table
                var res = KeyEntities.PHSet
                            .Where(one => one.id == phID)
                            .Select (one => one.Name);
                title = res.FirstOrDefault();
                // An element whose current name is null or empty is looked up in the history and
                // still reported as Deleted.
                if (!string.IsNullOrEmpty(title))
                {
                    elemState = PhStateInDB.Exists;
                    return title;
                }
                //Search name in ph_history table
                var query = KeyEntities.PH_HISTORY
                                     .Where(one => one.PH_ID == phID)
                                     .Where(one => one.Name == "Name");
                var res1 = query
                            .OrderByDescending(one => one.ID)
                            .Select(one => one.Value);

                // Null when the element has neither a current name nor a recorded "Name" change.
                title = res1.FirstOrDefault();                        
            }
            catch (Exception exc)
            {
                var error = ExceptionToStringExpander.GetExpandedException(exc);
                var message = string.Format("{0}: Exception in GetTitle {1}",
                                        "MdbHistoryBrowser", error);
                DebugLog.DoDbgLog("MdbHistoryBrowser",
                                        "GetTitle",
                                        message,
                                        EVT_LOG_TYPE.DL_ERROR);
            }
            finally
            {
                if (_keyEntities != null)
                {
                    _keyEntities.Dispose();
                }
                _keyEntities = null;
                Monitor.Exit(_entityConnection);
            }
            return title;
        }

        /// <summary>
        /// Select Distinct name of History attributes
        /// </summary>
        /// <returns>Selected names or null from db.</returns>
        public static string[] Names
        {
            get
            {
                // Cached like Attributes, and cleared only by Dispose.
                if (_names != null)
                {
                    return _names;
                }
                try
                {
                    Monitor.Enter(_entityConnection);
                    // Rows with a null Name are excluded, so the list holds only real field names.
                    var res = KeyEntities.PH_HISTORY
                                     .Where(one => one.Name != null)
                                     .OrderBy(one => one.Name)
                                     .Select(one => one.Name)
                                     .Distinct();

                    _names = res.ToArray();
                }
                catch (Exception exc)
                {
                    var error = ExceptionToStringExpander.GetExpandedException(exc);
                    var message = string.Format("{0}: Exception in Get Names {1}",
                                            "MdbHistoryBrowser", error);
                    DebugLog.DoDbgLog("MdbHistoryBrowser",
                                            "Get Names",
                                            message,
                                            EVT_LOG_TYPE.DL_ERROR);
                }
                finally
                {
                    if (_keyEntities != null)
                    {
                        _keyEntities.Dispose();
                    }
                    _keyEntities = null;
                    Monitor.Exit(_entityConnection);
                }
                return _names;
            }
        }

        /// <summary>
        /// Implements IDisposable
        /// </summary>
        public void Dispose()
        {
            // Makes a repeated Dispose on the same instance do nothing.
            if (_isDisposed)
            {
                return;
            }
            _isDisposed = true;
            if (_entityConnection == null)
            {
                return;
            }
            // Taking the same lock as the query methods means no query is running on the context
            // or the connection while they are disposed.
            lock (_entityConnection)
            {
                if (_keyEntities != null)
                {
                    _keyEntities.Dispose();
                }
                if (_entityConnection != null)
                {
                    _entityConnection.Dispose();
                }
            }
            // Clearing the static fields makes every instance unusable until a new provider is
            // constructed.
            _keyEntities = null;
            _entityConnection = null;

            // Caches are cleared so that the next connection loads its lists again.
            _names = null;
            _attributes = null;
            // Once disposed, this instance's finalizer neither disposes again nor logs.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer disposes the shared static connection if Dispose was never called and the
        /// connection is still the one this instance created, and logs a warning on every run.
        /// </summary>
        ~PH_History_Provider()
        {
            // The reference check keeps an older instance from disposing the connection that a
            // newer instance has put into the static field.
            if (!_isDisposed && ReferenceEquals(_entityConnection, _ownConnection))
            {
                Dispose();
            }
            DebugLog.DoDbgLog("MdbHistoryBrowser", 
                                "Finalize", 
                                _finalizeMsg,
                                EVT_LOG_TYPE.DL_WARN);
        }
    }
}
