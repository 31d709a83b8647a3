/*
 * Builds and runs SQL Server statements for the media planner and turns result rows into Position
 * and PositionAttribute objects. Each public call opens its own connection through
 * CreateConnection and OpenConnection and closes it in a finally block with CloseConnection.
 * Insert and update text is assembled from a table name, a raw filter and a parameter dictionary,
 * and batch changes to mp_positions and mp_position_replacement are sent as one XML document that
 * T-SQL splits into rows. Failures are caught and reported through the component's message
 * methods, and the caller gets an empty table, null, 0 or -1 instead of an exception. Any write
 * through ExecuteDeleteQuery or ExecuteUpdateQuery to MediaPlansTable first empties
 * mediaPlansCache. The DEBUG define makes the Debug.WriteLine calls below compile in this file
 * whatever the build configuration.
 */
#define DEBUG

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Data;
using System.Text;
using MediaPlanner.Collections;
using MediaPlanner.ObjectModel;

namespace MediaPlanner.DataAccess
{
    public partial class MediaPlanDBAccessor : IDisposable
    {
        public void ExecuteDeleteQuery(string tableName, string filter)
        {
            // The cache is emptied before the statement runs, so it is emptied even when the
            // delete then fails; later reads of media plans then come from the database.
            if (tableName == MediaPlansTable)
            {
                mediaPlansCache.Clear();
            }

            // For example, table "t" and filter "id = 5" give "DELETE FROM t WHERE id = 5".
            var query = BuildDeleteQuery(tableName, filter);
            Debug.WriteLine(query);
            SafeExecuteQuery(query, new Dictionary<string, object>());
        }

        /// <summary>
        /// Returns the affected-row count from SafeExecuteQuery: -1 when the connection cannot be
        /// opened and 0 after an error. The caller's parameters dictionary is changed, because
        /// every "::" entry is removed from it.
        /// </summary>
        public int ExecuteUpdateQuery(string tableName, string filter, Dictionary<string, object> parameters)
        {
            if (tableName == MediaPlansTable)
            {
                mediaPlansCache.Clear();
            }

            // This must run before SafeExecuteQuery: building the text strips the "::" entries, so
            // only the keys that became @name placeholders are bound as SqlParameters.
            var updateQuery = BuildUpdateQuery(tableName, filter, parameters);
            Debug.WriteLine(updateQuery);
            return SafeExecuteQuery(updateQuery, parameters);
        }

        private static string BuildInsertQuery(string tableName, IDictionary<string, object> parameters)
        {
            var sb = new StringBuilder();
            sb.Append(String.Format("INSERT INTO {0}", tableName));

            var pKeys = new List<string>();
            var pValues = new List<string>();
            var removedParameters = new List<string>();

            // Column names and values are added in the same pass, so the two lists stay aligned by
            // position in the dictionary's enumeration order.
            foreach (var val in parameters)
            {
                if (val.Key.StartsWith("::"))
                {
                    pKeys.Add(val.Key.Substring(2));
                    pValues.Add(val.Value.ToString());
                    removedParameters.Add(val.Key);
                }
                else
                {
                    pKeys.Add(val.Key);
                    pValues.Add("@" + val.Key);
                }
            }

            // Removal waits until the loop ends because changing a Dictionary while enumerating it
            // throws InvalidOperationException.
            foreach (var removedVal in removedParameters)
            {
                parameters.Remove(removedVal);
            }

            sb.Append("(" + String.Join(",", pKeys.ToArray()) + ")");
            sb.Append(" VALUES ");
            sb.Append("(" + String.Join(",", pValues.ToArray()) + ")");

            return sb.ToString();
        }

        private static string BuildMultiInsertQuery(string tableName, List<Dictionary<string, object>> parameters)
        {
            var sb = new StringBuilder();
            sb.Append(String.Format("INSERT INTO {0}", tableName));

            var keys = new List<string>();

            var selects = new List<string>();
            var count = 0;
            foreach (var param in parameters)
            {
                // For the first row the key list is empty, so its names fill the column list. A
                // later row with the same number of entries leaves the list alone.
                var first = (keys.Count < param.Count);
                var values = new List<string>();
                foreach (var val in param)
                {
                    if (first)
                    {
                        keys.Add(val.Key);
                    }
                    values.Add(String.Format("@{0}_{1}", val.Key, count));
                }

                // Each SELECT string starts with a space, so joining the column list and the
                // selects gives valid spacing.
                selects.Add(" SELECT " + String.Join(",", values.ToArray()));
                count++;
            }

            sb.Append("(" + String.Join(",", keys.ToArray()) + ")");
            sb.Append(String.Join(" UNION ALL ", selects.ToArray()));

            return sb.ToString();
        }

        private static string BuildUpdateQuery(string tableName, string filter, IDictionary<string, object> parameters)
        {
            var updateQuery = new StringBuilder();
            updateQuery.Append(String.Format("UPDATE {0} SET ", tableName));

            var keys = new List<string>();
            var removedParameters = new List<string>();

            foreach (var val in parameters)
            {
                if (val.Key.StartsWith("::"))
                {
                    keys.Add(String.Format("{0} = {1}", val.Key.Substring(2), val.Value));
                    removedParameters.Add(val.Key);
                }
                else
                {
                    keys.Add(String.Format("{0} = @{0}", val.Key));
                }
            }

            // As in BuildInsertQuery, entries are removed only after enumeration ends, and this
            // removal changes the caller's dictionary.
            foreach (var removedVal in removedParameters)
            {
                parameters.Remove(removedVal);
            }

            updateQuery.Append(String.Join(",", keys.ToArray()));
            // The filter is appended word for word after WHERE. Any @names it uses must also be
            // keys in parameters to get bound.
            updateQuery.Append(" WHERE " + filter);

            return updateQuery.ToString();
        }

        private static string BuildDeleteQuery(string tableName, string filter)
        {
            var delete = new StringBuilder();
            delete.AppendFormat("DELETE FROM {0} WHERE {1}", tableName, filter);

            return delete.ToString();
        }

        #region MPHelper methods

        #region Array update

        public DataTable BindArrayUpdate(string procedureName, string procType, string sXmlData)
        {
            var dt = new DataTable();
            using (var dbConnection = CreateConnection())
            {
                try
                {
                    if (!OpenConnection(dbConnection))
                    {
                        return dt;
                    }

                    // The adapter's SelectCommand carries the procedure call, and Fill opens no
                    // connection of its own because the connection is already open.
                    using (var adapter = new SqlDataAdapter(procedureName, dbConnection))
                    {
                        adapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                        adapter.SelectCommand.Parameters.AddWithValue("@Type", procType);
                        adapter.SelectCommand.Parameters.AddWithValue("@sXML", sXmlData);

                        adapter.Fill(dt);
                    }

                    return dt;
                }
                catch (Exception exc)
                {
                    var message = new StringBuilder();
                    message.AppendFormat("Database error. \nMessage {0}, \nStackTrace: {1}", exc.Message, exc.StackTrace);
                    message.AppendFormat("\nProcName:{0}", procedureName);
                    message.AppendFormat("\nProcType:{0}", procType);
                    message.AppendFormat("\nData:{0}", sXmlData);
                    component.CallbackTable.SendMessage(2, message.ToString());
                    return dt;
                }
                finally
                {
                    // This runs on every path, including the early returns. The using block then
                    // disposes the connection.
                    CloseConnection(dbConnection);
                }
            }
        }

        public static string GetMpPositionsInsertQuery()
        {
            var query = @"

                DECLARE @sXML XML
                set @sXML = @_sXML

                DECLARE @tmpTable TABLE
                (
                id int,
                date datetime,
                block_number smallint,
                plan_number smallint,
                version int,
                type int, 
                position int,
                grid_block_id int,
                block_time time,
                clock_id int
                );

                ;WITH XmlData AS 
                (
                    SELECT
	                   List.Id.query('mediaplans_id').value('.', 'int') as mediaplans_id,
	                   List.Id.query('users_id').value('.', 'int') as users_id,
	                   List.Id.query('date').value('.', 'datetime') as date,
	                   List.Id.query('block_number').value('.', 'smallint') as block_number,
	                   List.Id.query('plan_number').value('.', 'smallint') as plan_number,
	                   List.Id.query('first').value('.', 'bit') as first,
	                   List.Id.query('version').value('.', 'int') as version,
	                   List.Id.query('type').value('.', 'int') as type,
	                   List.Id.query('position').value('.', 'int') as position,
	                   List.Id.query('placementMethod').value('.', 'int') as placementMethod,
	                   List.Id.query('is_bonus').value('.', 'bit') as is_bonus,
                       List.Id.query('grid_block_id').value('.', 'int') as grid_block_id,
                       List.Id.query('block_time').value('.', 'time') as block_time,
                       List.Id.query('clock_id').value('.', 'int') as clock_id
                    FROM 
                        @sXML.nodes('/positions/position') AS List(Id)
                )
                INSERT INTO mp_positions(mediaplans_id, users_id, date, block_number, plan_number, first, version, type, position, placementMethod, is_bonus, grid_block_id, block_time, clock_id)
                OUTPUT INSERTED.id, INSERTED.date, INSERTED.block_number, INSERTED.plan_number, INSERTED.version, INSERTED.type, INSERTED.position, INSERTED.grid_block_id,
                INSERTED.block_time,  INSERTED.clock_id INTO @tmpTable
                SELECT DISTINCT mediaplans_id, users_id, date, block_number, plan_number, first, version, type, position, placementMethod, is_bonus, grid_block_id, block_time, clock_id  FROM XmlData;

                SELECT *FROM @tmpTable;
            ";
            // The text has no leading SET options; BindArrayUpdate(query, xml) puts them in front.
            return query;
        }

        public static string GetMpPositionsUpdateQuery()
        {
            var query = @"
                    DECLARE @sXML XML
                    set @sXML = @_sXML

                    DECLARE @tmpTable TABLE
                    (
                    id int,
                    date datetime,
                    block_number smallint,
                    plan_number smallint,
                    version int,
                    type int, 
                    position int,
                    grid_block_id int,
                    block_time time,
                    clock_id int
                    );

                    ;WITH XmlData AS 
                    (
                        SELECT
	                       List.Id.query('id').value('.', 'int') as id,
	                       List.Id.query('mediaplans_id').value('.', 'int') as mediaplans_id,
	                       List.Id.query('users_id').value('.', 'int') as users_id,
	                       List.Id.query('date').value('.', 'datetime') as date,
	                       List.Id.query('block_number').value('.', 'smallint') as block_number,
	                       List.Id.query('plan_number').value('.', 'smallint') as plan_number,
	                       List.Id.query('version').value('.', 'int') as version,
	                       List.Id.query('type').value('.', 'int') as type,
	                       List.Id.query('position').value('.', 'int') as position,
                           List.Id.query('grid_block_id').value('.', 'int') as grid_block_id,
                           List.Id.query('block_time').value('.', 'time') as block_time,
                           List.Id.query('clock_id').value('.', 'int') as clock_id
                        FROM 
                            @sXML.nodes('/positions/position') AS List(Id)
                    )
                    UPDATE mp_positions SET 
	                       mp_positions.mediaplans_id = XmlData.mediaplans_id,
	                       mp_positions.users_id = XmlData.users_id,
	                       mp_positions.date = XmlData.date,
	                       mp_positions.block_number = XmlData.block_number,
	                       mp_positions.plan_number = XmlData.plan_number,
	                       mp_positions.version = XmlData.version,
	                       mp_positions.type = XmlData.type,
	                       mp_positions.position = XmlData.position,
                           mp_positions.grid_block_id = XmlData.grid_block_id,
                           mp_positions.block_time = XmlData.block_time,
                           mp_positions.clock_id = XmlData.clock_id
                    FROM   mp_positions INNER JOIN XmlData ON mp_positions.id = XmlData.id;

                    SELECT *FROM @tmpTable;
                 ";
            return query;
        }

        /// <summary>
        /// Returns a batch that deletes each mp_positions row whose id appears in the XML. Only the
        /// id child of each position element is read.
        /// </summary>
        public static string GetMpPositionsDeleteQuery()
        {
            var query = @" 
                    DECLARE @sXML XML
                    set @sXML = @_sXML

                    DECLARE @tmpTable TABLE
                    (
                    id int,
                    date datetime,
                    block_number smallint,
                    plan_number smallint,
                    version int,
                    type int, 
                    position int,
                    grid_block_id int,
                    block_time time,
                    clock_id int
                    );

                    ;WITH XmlData AS 
                    (
                        SELECT
	                       List.Id.query('id').value('.', 'int') as id
                        FROM 
                            @sXML.nodes('/positions/position') AS List(Id)
                    )
                    DELETE mp_positions FROM mp_positions JOIN XmlData ON mp_positions.id = XmlData.id;

                    SELECT *FROM @tmpTable;
            ";
            return query;
        }

        /// <summary>
        /// Returns a batch that inserts mp_position_replacement rows from the XML and reports the
        /// new id, position_id and schedules_id of each. The CASE turns a release_date equal to ''
        /// into NULL. The released text '0' gives 0, '1' gives 1, and any other text, including an
        /// empty element, gives NULL. The last SELECT adds the version of the parent mp_positions
        /// row, and the inner join leaves out inserted rows whose position_id has no mp_positions
        /// row.
        /// </summary>
        public static string GetMpPositionsReplacementInsertQuery()
        {
            var query = @"
                    DECLARE @sXML XML
                    set @sXML = @_sXML

                    DECLARE @tmpTable TABLE
                    (
                    id int,
                    position_id int,
                    schedules_id int
                    );

                    ;WITH XmlData AS
                    (
                        SELECT
	                       List.Id.query('id').value('.', 'int') as id,
	                       List.Id.query('position_id').value('.', 'int') as position_id,
	                       List.Id.query('schedules_id').value('.', 'int') as schedules_id,
                           CAST(
                                 CASE 
                                      WHEN List.Id.query('release_date').value('.', 'datetime') = ''
                                         THEN NULL 
                                      ELSE List.Id.query('release_date').value('.', 'datetime')
                                 END as datetime
                               ) as release_date,	                       
	                       List.Id.query('placementMethod').value('.', 'int') as placementMethod,
                           CAST(
                                 CASE 
                                      WHEN List.Id.query('released').value('.', 'varchar')  = '0'
                                        THEN 0 
                                      WHEN List.Id.query('released').value('.', 'varchar')  = '1'
										THEN 1
									  ELSE NULL
                                 END as bit
                               ) as released,
	                       List.Id.query('is_bonus').value('.', 'bit') as is_bonus,
                           List.Id.query('sort_position').value('.', 'int') as sort_position,
                           List.Id.query('discounts_enum').value('.', 'nvarchar(128)') as discounts_enum
                        FROM 
                            @sXML.nodes('/positions/position') AS List(Id)
                    )
                    INSERT mp_position_replacement(position_id, schedules_id, release_date, placementMethod, released, is_bonus, sort_position, discounts_enum)
                    OUTPUT INSERTED.id, INSERTED.position_id, INSERTED.schedules_id INTO @tmpTable
                    SELECT DISTINCT position_id, schedules_id, release_date, placementMethod, released, is_bonus, sort_position, discounts_enum FROM XmlData;

                    SELECT tmp.*, pos.version as version FROM @tmpTable tmp inner join mp_positions pos on pos.id = tmp.position_id;
                ";
            return query;
        }

        /// <summary>
        /// Returns a batch that updates mp_position_replacement rows matched by the id element,
        /// using the same release_date and released conversions as the insert batch. The closing
        /// SELECT has the same shape as the insert batch's result.
        /// </summary>
        public static string GetMpPositionsReplacementUpdateQuery()
        {
            var query = @"
                    DECLARE @sXML XML
                    set @sXML = @_sXML

                    DECLARE @tmpTable TABLE
                    (
                    id int,
                    position_id int,
                    schedules_id int
                    );

                    ;WITH XmlData AS
                    (
                        SELECT
	                       List.Id.query('id').value('.', 'int') as id,
	                       List.Id.query('position_id').value('.', 'int') as position_id,
	                       List.Id.query('schedules_id').value('.', 'int') as schedules_id,
	                        CAST(
                                 CASE 
                                      WHEN List.Id.query('release_date').value('.', 'datetime') = ''
                                         THEN NULL 
                                      ELSE List.Id.query('release_date').value('.', 'datetime')
                                 END as datetime
                               ) as release_date,
	                       List.Id.query('placementMethod').value('.', 'int') as placementMethod,
	                       CAST(
                                 CASE 
                                      WHEN List.Id.query('released').value('.', 'varchar')  = '0'
                                        THEN 0 
                                      WHEN List.Id.query('released').value('.', 'varchar')  = '1'
										THEN 1
									  ELSE NULL
                                 END as bit
                               ) as released,
	                       List.Id.query('is_bonus').value('.', 'bit') as is_bonus,
                           List.Id.query('sort_position').value('.', 'int') as sort_position,
                           List.Id.query('discounts_enum').value('.', 'nvarchar(128)') as discounts_enum
                        FROM 
                            @sXML.nodes('/positions/position') AS List(Id)
                    )
                    UPDATE	mp_position_replacement  SET 
		                    mp_position_replacement.position_id = XmlData.position_id,
		                    mp_position_replacement.schedules_id = XmlData.schedules_id,
		                    mp_position_replacement.release_date = XmlData.release_date,
		                    mp_position_replacement.placementMethod = XmlData.placementMethod,
		                    mp_position_replacement.released = XmlData.released,
		                    mp_position_replacement.is_bonus = XmlData.is_bonus,
                            mp_position_replacement.sort_position = XmlData.sort_position,
                            mp_position_replacement.discounts_enum = XmlData.discounts_enum   
                    FROM	mp_position_replacement INNER JOIN XmlData ON mp_position_replacement.id = XmlData.id;
                    
                    SELECT tmp.*, pos.version as version FROM @tmpTable tmp inner join mp_positions pos on pos.id = tmp.position_id;
            ";
            return query;
        }

        /// <summary>
        /// For each position_id in the XML, deletes that position's replacement rows whose
        /// schedules_id is not listed with it, so the XML names the schedules to keep. For example,
        /// XML pairs (7,1) and (7,2) against stored rows (7,1), (7,2) and (7,3) delete only (7,3).
        /// Positions absent from the XML are left untouched.
        /// </summary>
        public static string GetMpPositionsReplacementDeleteQuery()
        {
            var query = @"
                    DECLARE @sXML XML
                    set @sXML = @_sXML

                    DECLARE @tmpTable TABLE
                    (
                    id int,
                    position_id int,
                    schedules_id int
                    );

                    ;WITH XmlData AS 
                    (
                        SELECT
	                       List.Id.query('position_id').value('.', 'int') as position_id,
	                       List.Id.query('schedules_id').value('.', 'int') as schedules_id
                        FROM 
                            @sXML.nodes('/positions/position') AS List(Id)
                    )
                    delete mp_position_replacement FROM mp_position_replacement JOIN XmlData ON 
                    mp_position_replacement.position_id = XmlData.position_id AND 
                    mp_position_replacement.schedules_id not in (select x.schedules_id from XmlData x where mp_position_replacement.position_id = x.position_id);
                    
                    SELECT tmp.*, pos.version as version FROM @tmpTable tmp inner join mp_positions pos on pos.id = tmp.position_id;
            ";
            return query;
        }

        #endregion Array update


        /// <summary>
        /// Runs one of the XML batches above in a transaction and returns its final result set.
        /// Null or empty XML returns an empty table without touching the database. On an exception
        /// the transaction is rolled back, and the full query and XML are reported with code 2.
        /// </summary>
        public DataTable BindArrayUpdate(string query, string sXmlData)
        {
            var dt = new DataTable();
            if (string.IsNullOrEmpty(sXmlData))
            {
                return dt;
            }

            SqlTransaction transaction = null;

            using (var dbConnection = CreateConnection())
            {
                try
                {
                    if (!OpenConnection(dbConnection))
                    {
                        return dt;
                    }

                    // SQL Server needs these SET options (NUMERIC_ROUNDABORT OFF and the others
                    // ON) for the xml methods used in the batches. DATEFORMAT ymd makes
                    // string-to-datetime conversions read year, month, day. The rewritten text is
                    // also what the error message logs.
                    query = @"SET NUMERIC_ROUNDABORT OFF
                          SET ANSI_NULLS, ANSI_PADDING, ANSI_WARNINGS, ARITHABORT, CONCAT_NULL_YIELDS_NULL, QUOTED_IDENTIFIER ON 
                          SET DATEFORMAT ymd " + query;

                    // The transaction makes the whole batch commit or roll back as one unit, and
                    // the command must be enlisted in it because SqlClient rejects commands on a
                    // connection with a pending local transaction.
                    transaction = dbConnection.BeginTransaction();
                    using (var adapter = new SqlDataAdapter(query, dbConnection))
                    {
                        adapter.SelectCommand.Transaction = transaction;
                        // A CommandTimeout of 0 lets the batch run without a time limit, so large
                        // XML documents are not cut off by the default timeout.
                        adapter.SelectCommand.CommandTimeout = 0;
                        adapter.SelectCommand.Parameters.AddWithValue("@_sXML", sXmlData);

                        adapter.Fill(dt);
                    }

                    transaction.Commit();
                    return dt;
                }
                catch (Exception exc)
                {
                    // The transaction is still null when the failure happened before
                    // BeginTransaction, for example while opening the connection, so there is
                    // nothing to roll back.
                    if (transaction != null)
                    {
                        transaction.Rollback();
                    }

                    var message = new StringBuilder();
                    message.AppendFormat("Database error. \nMessage {0}, \nStackTrace: {1}", exc.Message, exc.StackTrace);
                    message.AppendFormat("\nQuery:{0}", query);
                    message.AppendFormat("\nData:{0}", sXmlData);
                    component.CallbackTable.SendMessage(2, message.ToString());
                    return dt;
                }
                finally
                {
                    CloseConnection(dbConnection);
                }
            }
        }

        #endregion MPHelper methods

        /// <summary>
        /// Runs one statement in its own transaction and returns ExecuteNonQuery's row count. It
        /// returns -1 when the connection does not open and 0 after an exception and rollback, so 0
        /// can mean either no rows affected or an error.
        /// </summary>
        private int SafeExecuteQuery(string queryText, Dictionary<string, object> parameters)
        {
            SqlTransaction transaction = null;

            using (var dbConnection = CreateConnection())
            {
                try
                {
                    if (!OpenConnection(dbConnection))
                    {
                        return -1;
                    }
                    transaction = dbConnection.BeginTransaction();
                    int retVal = ExecuteQuery(queryText, transaction, dbConnection, parameters);

                    transaction.Commit();

                    return retVal;
                }
                catch (Exception exc)
                {
                    if (transaction != null)
                    {
                        transaction.Rollback();
                    }
                    // Errors are reported with code 2 along with the message and stack trace; the
                    // query text is not included.
                    component.CallbackTable.SendMessage(2, "Database error: " + exc.Message + "\n" + exc.StackTrace);

                    return 0;
                }
                finally
                {
                    CloseConnection(dbConnection);
                }
            }
        }

        private int GetLastIdentity(string tableName, SqlTransaction transaction, SqlConnection dbConnection)
        {
            var identityQuery = "select @@IDENTITY";

            using (var identityCommad = new SqlCommand(identityQuery, dbConnection))
            {
                identityCommad.Transaction = transaction;
                var res = int.Parse(identityCommad.ExecuteScalar().ToString());

                return res;
            }
        }

        private int ExecuteQuery(string queryText, SqlTransaction transaction, SqlConnection dbConnection, Dictionary<string, object> parameters)
        {
            int res;

            using (var queryCommand = new SqlCommand(queryText, dbConnection))
            {
                foreach (var param in parameters)
                {
                    // A null value is sent as DBNull.Value, because a parameter with a null value
                    // counts as not supplied and SqlClient rejects the command.
                    queryCommand.Parameters.AddWithValue(param.Key, param.Value ?? DBNull.Value);
                }
                queryCommand.Transaction = transaction;
                res = queryCommand.ExecuteNonQuery();
            }

            return res;
        }

        private int ExecuteMultiQuery(string queryText, SqlTransaction transaction, SqlConnection dbConnection, List<Dictionary<string, object>> parameters)
        {
            int res;

            using (var queryCommand = new SqlCommand(queryText, dbConnection))
            {
                int count = 0;
                foreach (var list in parameters)
                {
                    foreach (var param in list)
                    {
                        queryCommand.Parameters.AddWithValue(String.Format("@{0}_{1}", param.Key, count), param.Value ?? DBNull.Value);
                    }
                    count++;
                }

                queryCommand.Transaction = transaction;
                res = queryCommand.ExecuteNonQuery();
            }

            return res;
        }

        /// <summary>
        /// Delegates to Select, so errors are reported with code 3 and give an empty table.
        /// </summary>
        public DataTable ExecuteQuery(string queryText)
        {
            return Select(queryText);
        }

        /// <summary>
        /// Runs text with no parameters or transaction and returns the row count. It returns -1
        /// both when the connection does not open and after an exception.
        /// </summary>
        public int ExecuteNonQuery(string queryText)
        {
            using (SqlConnection connection = CreateConnection())
            {
                try
                {
                    if (!OpenConnection(connection))
                    {
                        return -1;
                    }

                    var queryCommand = new SqlCommand(queryText, connection);
                    return queryCommand.ExecuteNonQuery();
                }
                catch (Exception exc)
                {
                    component.CallbackTable.SendMessage(2, "Database error: " + exc.Message + "\n" + exc.StackTrace);
                    return -1;
                }
                finally
                {
                    CloseConnection(connection);
                }
            }
        }

        public DataTable Select(string selectQueryText)
        {
            return Select(selectQueryText, null);
        }

        /// <summary>
        /// Same as ExecuteNonQuery, but the row count is discarded and the caller gets no sign of
        /// failure beyond the callback message.
        /// </summary>
        public void Query(string queryText)
        {
            using (var dbConnection = CreateConnection())
            {
                try
                {
                    if (!OpenConnection(dbConnection))
                    {
                        return;
                    }

                    var command = new SqlCommand(queryText, dbConnection);
                    command.ExecuteNonQuery();
                }
                catch (Exception exc)
                {
                    component.CallbackTable.SendMessage(2, "Database error: " + exc.Message + "\n" + exc.StackTrace);
                }
                finally
                {
                    CloseConnection(dbConnection);
                }
            }
        }

        /// <summary>
        /// Fills a DataTable with the query's first result set. The connection is opened before the
        /// try block, so only failures from building parameters or filling are caught. Those are
        /// reported through component.SendMessage with code 3 and the message only, and the table
        /// is returned empty or as far as Fill got.
        /// </summary>
        public DataTable Select(string selectQueryText, Dictionary<string, object> parameters)
        {
            var dt = new DataTable();

            using (SqlConnection dbConnection = CreateConnection())
            {
                if (!OpenConnection(dbConnection))
                {
                    return dt;
                }

                try
                {
                    using (var adapter = new SqlDataAdapter(selectQueryText, dbConnection))
                    {
                        if (parameters != null)
                        {
                            foreach (var parameter in parameters)
                            {
                                // Values are added as given; unlike ExecuteQuery, null is not
                                // turned into DBNull.Value here.
                                adapter.SelectCommand.Parameters.AddWithValue(parameter.Key, parameter.Value);
                            }
                        }

                        adapter.Fill(dt);
                    }
                }
                catch (Exception exc)
                {
                    component.SendMessage(3, exc.Message);
                    return dt;
                }
                finally
                {
                    CloseConnection(dbConnection);
                }
            }

            return dt;
        }

        /// <summary>
        /// Returns the first column of the first row. SQL NULL becomes null, and null is also
        /// returned when there are no rows, when the connection does not open and after an error,
        /// so callers cannot tell these cases apart.
        /// </summary>
        public object SelectScalar(string queryText, Dictionary<string, object> parameters)
        {
            using (var dbConnection = CreateConnection())
            {
                try
                {
                    if (!OpenConnection(dbConnection))
                    {
                        return null;
                    }

                    var queryCommand = new SqlCommand(queryText, dbConnection);

                    if (parameters != null)
                    {
                        foreach (var parameter in parameters)
                        {
                            queryCommand.Parameters.AddWithValue(parameter.Key, parameter.Value);
                        }
                    }

                    var res = queryCommand.ExecuteScalar();
                    return res == DBNull.Value ? null : res;
                }
                catch (Exception exc)
                {
                    component.CallbackTable.SendMessage(2, "Database error: " + exc.Message + "\n" + exc.StackTrace);
                    return null;
                }
                finally
                {
                    CloseConnection(dbConnection);
                }
            }
        }

        /// <summary>
        /// Reads every row of tableName and converts each with fromRow.
        /// </summary>
        private List<T> GetAllRows<T>(string tableName, Fun<DataRow, T> fromRow)
        {
            return ConvertRows(Select("SELECT * FROM " + tableName), fromRow);
        }

        /// <summary>
        /// The filter is appended word for word after WHERE with no parameters, so any values must
        /// already be in its text.
        /// </summary>
        private List<T> GetAllRows<T>(string tableName, Fun<DataRow, T> fromRow, string filter)
        {
            return ConvertRows(Select("SELECT * FROM " + tableName + " WHERE " + filter),
                                              fromRow);
        }

        /// <summary>
        /// Takes a complete query in place of a table name. The argument order is reversed from the
        /// other overloads.
        /// </summary>
        private List<T> GetAllRows<T>(Fun<DataRow, T> fromRow, string query)
        {
            return ConvertRows(Select(query),
                                              fromRow);
        }

        /// <summary>
        /// Keeps the table's row order and makes one call of fromRow per row. An empty table gives
        /// an empty list, and exceptions from fromRow are not caught.
        /// </summary>
        private static List<T> ConvertRows<T>(DataTable table, Fun<DataRow, T> fromRow)
        {
            var result = new List<T>();
            foreach (DataRow row in table.Rows)
            {
                result.Add(fromRow(row));
            }
            return result;
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Builds a Position from a row that must have id, block_number, date, first,
        /// mediaplans_id, plan_number, released, release_date, users_id, version and type. The
        /// casts unbox exactly, so block_number and plan_number must be smallint, and a NULL in any
        /// non-nullable column throws InvalidCastException. Only released and release_date may be
        /// NULL. Each row also calls GetMediaPlan and GetUser.
        /// </summary>
        private Position RowToPosition(DataRow row)
        {
            int id = (int)row["id"];
            var res = new Position(id)
            {
                BlockNumber = (short)row["block_number"],
                Date = (DateTime)row["date"],
                First = (bool)row["first"],
                MediaPlan = GetMediaPlan((int)row["mediaplans_id"], true),
                PlanNumber = (short)row["plan_number"],
                Released = row["released"] is DBNull ? (bool?)null : (bool?)row["released"],
                ReleaseDate = row["release_date"] != DBNull.Value ? (DateTime?)row["release_date"] : (DateTime?)null,
                User = GetUser((int)row["users_id"]),
                Version = (int)row["version"],
                BlockType = (GridBlockType)(int)row["type"]
            };
            return res;
        }

        /// <summary>
        /// Builds a PositionAttribute from a replacement row. placementMethod is unboxed straight
        /// to TrailerPlacementMethod, which works when the stored type matches the enum's
        /// underlying type. sort_position must not be NULL, while is_bonus, released, release_date
        /// and discounts_enum may be.
        /// </summary>
        private PositionAttribute RowToPositionAttribute(DataRow row)
        {
            int id = (int)row["id"];
            var res = new PositionAttribute(id)
            {
                PositionId = (int)row["position_id"],
                ScheduleId = (int)row["schedules_id"],
                Placement = (TrailerPlacementMethod)row["placementMethod"],
                Bonus = row["is_bonus"] is DBNull ? (bool?)null : (bool?)row["is_bonus"],
                SortPosition = (int)row["sort_position"]
            };

            if (!row.IsNull("discounts_enum"))
            {
                var str = (string)row["discounts_enum"];

                if (!String.IsNullOrEmpty(str))
                {
                    try
                    {
                        // discounts_enum holds semicolon-separated integers: "3;5;8" gives [3, 5,
                        // 8]. The List constructor enumerates the lazy Select inside the try, so a
                        // bad item such as "3;x", or the empty item left by a trailing ";", throws
                        // FormatException here. That error is reported with code 2, and
                        // DiscountsIdentifiers is left unassigned.
                        var ints = str.Split(';');
                        res.DiscountsIdentifiers =
                            new List<int>(
                                           ints.Select(
                                                        x => Convert.ToInt32(x)
                                               )
                                          );
                    }
                    catch (Exception exc)
                    {
                        component.CallbackTable.SendMessage(2, exc.Message);
                    }
                }
            }

            // NULL released and release_date become null; otherwise the stored bit and datetime
            // are copied.
            res.Released = row["released"] is DBNull ? (bool?)null : (bool?)row["released"];
            res.ReleaseDate = row["release_date"] != DBNull.Value ? (DateTime?)row["release_date"] : (DateTime?)null;

            return res;
        }

        /// <summary>
        /// Loads every mp_positions row whose mediaplans_id equals the plan's Id and converts each
        /// with RowToPosition. The Id is written into the filter text, and a null mediaPlan throws
        /// NullReferenceException.
        /// </summary>
        public List<Position> GetPositions(MediaPlan mediaPlan)
        {
            return GetAllRows(PositionsTable, RowToPosition, "mediaplans_id = " + mediaPlan.Id);
        }
    }
}
