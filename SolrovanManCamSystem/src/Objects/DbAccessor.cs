/*
 * Wraps SQL Server access for the camera objects. Reads go through Select, which fills a DataTable
 * over one connection held for the object's lifetime, and GetAllRows, which turns each row into an
 * object with a caller's converter. Writes build INSERT, UPDATE or DELETE text from a table name,
 * a filter and a column-to-value dictionary, then run it on a fresh connection inside its own
 * transaction. Database errors in Select and the Execute methods are logged as warnings and
 * swallowed: reads return whatever the table holds and writes return 0.
 */
namespace Solrovan.ManCamSystem.Objects
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Text;

    using Solrovan.Sys;

    /// <summary>Класс для работы с базой данных MSSQL</summary>
    public class DbAccessor : IDisposable
    {
        /// <summary>
        /// Only the two Select methods use this connection; SqlDataAdapter.Fill opens and closes it
        /// itself when it is closed.
        /// </summary>
        private readonly SqlConnection _dbConnection;

        private string _connectionString;

        public DbAccessor(string connectionString)
        {
            this._connectionString = connectionString;
            this._dbConnection = new SqlConnection(connectionString);
        }

        /// <summary>Метод для проверки подключения к базе данных</summary>
        public void CheckConnection()
        {
            // Unlike the other methods, this one does not catch failures, so an unreachable server
            // reaches the caller as an exception.
            using (var dbConnection = new SqlConnection(this._connectionString))
            {
                dbConnection.Open();
                dbConnection.Close();
            }
        }

        public void Dispose()
        {
            if (this._dbConnection.State == ConnectionState.Open)
            {
                this._dbConnection.Close();
            }

            this._dbConnection.Dispose();
        }

        /// <summary>
        /// Same shape as Func&lt;TArg, TResult&gt;; converters such as
        /// CameraPresetManager.RowToPreset are passed as this type.
        /// </summary>
        public delegate TResult Fun<in TArg, out TResult>(TArg arg);

        public DataTable Select(string selectQueryText)
        {
            var dataTable = new DataTable();

            using (var adapter = new SqlDataAdapter(selectQueryText, this._dbConnection))
            {
                try
                {
                    adapter.Fill(dataTable);
                }
                catch (Exception ex)
                {
                    // The empty or partly filled table is still returned, so callers cannot tell
                    // an error from no rows.
                    DebugLog.DoDbgLog(
                        "SYSTEM_CAMERA_CONTROL",
                        "MSG",
                        string.Format("{0}\n{1}", ex.Message, ex.StackTrace),
                        EVT_LOG_TYPE.DL_WARN);
                }
            }

            return dataTable;
        }

        public DataTable Select(string selectQueryText, Dictionary<string, object> parameters)
        {
            var dataTable = new DataTable();

            using (var adapter = new SqlDataAdapter(selectQueryText, this._dbConnection))
            {
                if (parameters != null)
                {
                    foreach (var parameter in parameters)
                    {
                        // Null values are bound as given here, whereas ExecuteQuery maps them to
                        // DBNull.
                        adapter.SelectCommand.Parameters.AddWithValue(parameter.Key, parameter.Value);
                    }
                }

                try
                {
                    adapter.Fill(dataTable);
                }
                catch (Exception ex)
                {
                    DebugLog.DoDbgLog(
                        "SYSTEM_CAMERA_CONTROL",
                        "MSG",
                        string.Format("{0}\n{1}", ex.Message, ex.StackTrace),
                        EVT_LOG_TYPE.DL_WARN);
                }
            }

            return dataTable;
        }

        public int ExecuteUpdateQuery(string tableName, string filter, Dictionary<string, object> parameters)
        {
            // The builder strips "::" keys from parameters before SafeExecuteQuery binds the rest,
            // so this order matters and the caller's dictionary is changed. The result is the
            // affected row count, or 0 after a logged error.
            string queryText = this.BuildUpdateQuery(tableName, filter, parameters);
            return this.SafeExecuteQuery(queryText, parameters);
        }

        public int ExecuteInsertQuery(string tableName, Dictionary<string, object> parameters)
        {
            string queryText = this.BuildInsertQuery(tableName, parameters);
            SqlTransaction tr = null;

            using (var dbConnection = new SqlConnection(this._connectionString))
            {
                try
                {
                    int result;

                    dbConnection.Open();
                    // The insert and the identity read share this connection and transaction, and
                    // the commit comes only after both succeed.
                    tr = dbConnection.BeginTransaction();

                    this.ExecuteQuery(queryText, tr, dbConnection, parameters);
                    // @@IDENTITY reports the last identity generated in this session, so an insert
                    // made by a trigger could be the value returned.
                    result = this.GetLastIdentity(tableName, tr, dbConnection);

                    tr.Commit();

                    return result;
                }
                catch (Exception ex)
                {
                    if (tr != null)
                    {
                        tr.Rollback();
                    }

                    var dictMsg = "";
                    // Every parameter is written into the log as key=value pairs, e.g.
                    // "schedule_id=3;camera_id=5;".
                    foreach (var p in parameters)
                    {
                        dictMsg += string.Format("{0}={1};", p.Key, p.Value);
                    }

                    var msg = string.Format("An error with the database: {0}\n{1}\n{2}\n{3}", ex.Message, ex.StackTrace, queryText, dictMsg);

                    DebugLog.DoDbgLog(
                        "SYSTEM_CAMERA_CONTROL",
                        "MSG",
                        string.Format("{0}", msg),
                        EVT_LOG_TYPE.DL_WARN);
                    // Callers treat 0 as failure; CameraPresetManager caches a new preset only
                    // when the id is greater than 0.
                    return 0;
                }
                finally
                {
                    dbConnection.Close();
                }
            }
        }

        public void ExecuteDeleteQuery(string tableName, string filter)
        {
            string queryText = this.BuildDeleteQuery(tableName, filter);
            // An empty dictionary is passed because the filter text already carries every value,
            // so ExecuteQuery binds no parameters.
            this.SafeExecuteQuery(queryText, new Dictionary<string, object>());
        }

        private int SafeExecuteQuery(string queryText, Dictionary<string, object> parameters)
        {
            SqlTransaction tr = null;

            using (var dbConnection = new SqlConnection(this._connectionString))
            {
                try
                {
                    int result;

                    dbConnection.Open();
                    tr = dbConnection.BeginTransaction();

                    // The transaction wraps a single statement and is rolled back on any
                    // exception. The 0 returned on error is also what a statement matching no rows
                    // returns.
                    result = this.ExecuteQuery(queryText, tr, dbConnection, parameters);
                    tr.Commit();

                    return result;
                }
                catch (Exception ex)
                {
                    if (tr != null)
                    {
                        tr.Rollback();
                    }

                    DebugLog.DoDbgLog(
                        "SYSTEM_CAMERA_CONTROL",
                        "MSG",
                        "Database error: " + ex.Message + "\n" + ex.StackTrace,
                        EVT_LOG_TYPE.DL_WARN);

                    return 0;
                }
                finally
                {
                    dbConnection.Close();
                }
            }
        }

        private int ExecuteQuery(string queryText, SqlTransaction transaction, SqlConnection dbConnection, Dictionary<string, object> parameters)
        {
            int result;

            using (var command = new SqlCommand(queryText, dbConnection))
            {
                foreach (var parameter in parameters)
                {
                    // A null value is sent as DBNull.Value, so the column is written as SQL NULL.
                    command.Parameters.AddWithValue(parameter.Key, parameter.Value ?? DBNull.Value);
                }

                command.Transaction = transaction;
                result = command.ExecuteNonQuery();
            }

            return result;
        }

        private string BuildInsertQuery(string tableName, IDictionary<string, object> parameters)
        {
            var query = new StringBuilder();
            var colNames = new List<string>();
            var colValues = new List<string>();

            // обрабатываем спецпараметры вида ::parameter Value
            var specialList = new List<string>();

            query.Append(string.Format("INSERT INTO {0}", tableName));

            foreach (var parameter in parameters)
            {
                if (parameter.Key.StartsWith("::"))
                {
                    colNames.Add(parameter.Key.Substring(2));
                    colValues.Add(parameter.Value.ToString());
                    specialList.Add(parameter.Key);
                }
                else
                {
                    colNames.Add(parameter.Key);
                    colValues.Add("@" + parameter.Key);
                }
            }

            // Removal waits until after the loop because a dictionary cannot change while it is
            // enumerated; afterwards only real parameters remain for ExecuteQuery to bind.
            foreach (var param in specialList)
            {
                parameters.Remove(param);
            }

            query.Append("(" + string.Join(",", colNames.ToArray()) + ")");
            query.Append(" VALUES ");
            query.Append("(" + string.Join(",", colValues.ToArray()) + ")");

            return query.ToString();
        }

        private string BuildUpdateQuery(string tableName, string filter, IDictionary<string, object> parameters)
        {
            var query = new StringBuilder();

            query.Append(string.Format("UPDATE {0} SET ", tableName));

            var columns = new List<string>();

            // обрабатываем спецпараметры вида ::parameter Value
            var specialList = new List<string>();

            foreach (var parameter in parameters)
            {
                if (parameter.Key.StartsWith("::"))
                {
                    // Same "::" rule as for insert: {"::ts":"GETDATE()","name":"x"} with filter
                    // id=5 gives UPDATE T SET ts = GETDATE(),name = @name WHERE id=5.
                    columns.Add(string.Format("{0} = {1}", parameter.Key.Substring(2), parameter.Value));
                    specialList.Add(parameter.Key);
                }
                else
                {
                    columns.Add(string.Format("{0} = @{0}", parameter.Key));
                }
            }

            foreach (var param in specialList)
            {
                parameters.Remove(param);
            }

            query.Append(string.Join(",", columns.ToArray()));
            query.Append(" WHERE " + filter);

            return query.ToString();
        }

        private string BuildDeleteQuery(string tableName, string filter)
        {
            var query = new StringBuilder();
            query.AppendFormat("DELETE FROM {0} WHERE {1}", tableName, filter);

            return query.ToString();
        }

        private int GetLastIdentity(string tableName, SqlTransaction transaction, SqlConnection dbConnection)
        {
            string query = "select @@IDENTITY";
            using (var command = new SqlCommand(query, dbConnection))
            {
                command.Transaction = transaction;
                // The identity is parsed through its string form. When @@IDENTITY is NULL the
                // string is empty and the parse throws; ExecuteInsertQuery catches that, rolls
                // back and returns 0.
                var result = int.Parse(command.ExecuteScalar().ToString());
                return result;
            }
        }

        private static List<T> ConvertRows<T>(DataTable table, Fun<DataRow, T> fromRow)
        {
            var converted = new List<T>();
            foreach (DataRow row in table.Rows)
            {
                // Rows are converted in table order, and an exception from the converter is not
                // caught here.
                converted.Add(fromRow(row));
            }

            return converted;
        }

        private List<T> GetAllRows<T>(string tableName, Fun<DataRow, T> fromRow)
        {
            return ConvertRows(this.Select("SELECT * FROM " + tableName), fromRow);
        }

        private List<T> GetAllRows<T>(string tableName, Fun<DataRow, T> fromRow, string filter)
        {
            return ConvertRows(this.Select("SELECT * FROM " + tableName + " WHERE " + filter), fromRow);
        }

        /// <summary>
        /// Takes a complete query text, while the private overloads build SELECT * text from a
        /// table name and an optional filter.
        /// </summary>
        public List<T> GetAllRows<T>(Fun<DataRow, T> fromRow, string query)
        {
            return ConvertRows(this.Select(query), fromRow);
        }
    }
}
