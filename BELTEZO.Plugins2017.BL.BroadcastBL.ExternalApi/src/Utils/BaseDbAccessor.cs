/*
 * Wraps SQL Server access for subclasses that name a table. Reads fill a DataTable and map each
 * row through a delegate from the caller. Inserts, updates and deletes build SQL text from a table
 * name, a filter and a column dictionary, then run it in its own transaction. Every call opens a
 * new connection from the stored connection string and closes it before returning, so no
 * connection or transaction is shared between calls. Connection failures are swallowed and
 * reported through return values: an empty table for reads, -1 for writes and false from
 * CheckConnection.
 */
namespace BELTEZO.Plugins2017.BL.BroadcastBL.ExternalApi.Utils
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.SqlClient;
	using System.Linq;
	using System.Text;


	public abstract class BaseDbAccessor
	{
		private readonly string _connectionString;


		protected BaseDbAccessor(string connection_string)
		{
			_connectionString = connection_string;
		}

		/// <summary>
		/// Formats the id straight into the text, e.g. table BROADCASTS and id 7 give "SELECT *
		/// FROM BROADCASTS WHERE id = 7", and maps only the first returned row.
		/// </summary>
		internal T ExecuteReadQuery<T>(string table_name, Func<DataRow, T> from_row, int id)
		{
			String where_clause = String.Format("SELECT * FROM {0} WHERE id = {1}", table_name, id);

			DataTable t = ExecuteSelectQuery(where_clause);

			// Throws if no row has this id, because the empty table from a failed connection has no
			// Rows[0].
			return from_row(t.Rows[0]);
		}

		internal List<T> ExecuteReadAllRowsQuery<T>(string table_name, Func<DataRow, T> from_row, string filter)
		{
			// A null or empty filter drops the WHERE clause, so every row in the table is read;
			// otherwise the filter text is appended unchanged.
			string where_part = string.IsNullOrEmpty(filter) ? "" : " WHERE " + filter;

			DataTable t = ExecuteSelectQuery("SELECT * FROM " + table_name + where_part);

			return ConvertRows(t, from_row);
		}

		/// <summary>
		/// Never throws on connection errors: the caller gets an empty table then, which looks the
		/// same as no matching rows. A query that fails, e.g. on a timeout, throws to the caller.
		/// </summary>
		internal DataTable ExecuteSelectQuery(string select_query_text, Dictionary<string, object> parameters = null)
		{
			DataTable data_table = new DataTable();

			using (SqlConnection db_connection = CreateConnection())
			{
				// connect
				if (!OpenConnection(db_connection))
					return data_table;

				try
				{
					using (SqlDataAdapter adapter = new SqlDataAdapter(select_query_text, db_connection))
					{
						if (parameters != null)
						{
							foreach (var parameter in parameters)
							{
								// Keys must match the placeholders in the query text, e.g. "@id";
								// values are passed through as given.
								adapter.SelectCommand.Parameters.AddWithValue(parameter.Key, parameter.Value);
							}
						}

						adapter.Fill(data_table);
					}
				}
				catch (Exception e)
				{
					throw;
				}
				finally
				{
					// close connection
					CloseConnection(db_connection);
				}
			}

			return data_table;
		}

		internal int ExecuteInsertQuery(String table_name, Dictionary<string, object> parameters)
		{
			// The build step must run first: it removes the "::" entries from parameters, and that
			// same dictionary then supplies the command's parameters.
			string query = BuildInsertQuery(table_name, parameters);

			return SafeExecuteQuery(query, parameters);
		}

		internal int ExecuteUpdateQuery(String table_name, string filter, Dictionary<string, object> parameters)
		{
			// As with inserts, building the query first strips the "::" entries that must not be
			// bound as parameters.
			string query = BuildUpdateQuery(table_name, filter, parameters);

			return SafeExecuteQuery(query, parameters);
		}

		internal void ExecuteDeleteQuery(String table_name, string filter)
		{
			string query = BuildDeleteQuery(table_name, filter);

			// ExecuteQuery enumerates its dictionary, so an empty one stands for "no parameters";
			// the affected-row count is discarded.
			SafeExecuteQuery(query, new Dictionary<string, object>());
		}

		/// <summary>
		/// Returns the affected-row count on success and -1 when the connection cannot be opened.
		/// Returns 0 when executing or committing throws, after rolling back any transaction that
		/// was started, so a 0 alone does not tell a failure apart from a statement that matched no
		/// rows.
		/// </summary>
		private int SafeExecuteQuery(string query_text, Dictionary<string, object> parameters)
		{
			SqlTransaction transaction = null;

			using (SqlConnection db_connection = CreateConnection())
			{
				try
				{
					// connect
					if (!OpenConnection(db_connection))
						return -1;

					// begin transaction
					transaction = db_connection.BeginTransaction();

					// create command
					int result = ExecuteQuery(query_text, transaction, db_connection, parameters);

					transaction.Commit();

					return result;
				}
				catch (Exception e)
				{
					if (transaction != null)
						transaction.Rollback();

					return 0;
				}
				finally
				{
					// close connection
					CloseConnection(db_connection);
				}
			}
		}

		private int ExecuteQuery(string query_text, SqlTransaction transaction, SqlConnection db_connection, Dictionary<string, object> parameters)
		{
			using (SqlCommand command = new SqlCommand(query_text, db_connection))
			{
				foreach (KeyValuePair<string, object> entry in parameters)
					command.Parameters.AddWithValue(entry.Key, entry.Value ?? DBNull.Value);

				command.Transaction = transaction;

				return command.ExecuteNonQuery();
			}
		}

		private static string BuildInsertQuery(string table_name, IDictionary<string, object> parameters)
		{
			List<String> columns = new List<String>();
			List<String> vals = new List<String>();
			List<String> excluded_keys = new List<String>();

			foreach (var entry in parameters)
			{
				// is column not values statement
				// eg: ::GEO_POINT("...")
				if (entry.Key.StartsWith("::"))
				{
					columns.Add(entry.Key.Substring(2));
					vals.Add(entry.Value.ToString());
					excluded_keys.Add(entry.Key);
				}
				else
				{
					columns.Add(entry.Key);
					vals.Add("@" + entry.Key);
				}
			}

			// remove parameters with definite values
			foreach (var key in excluded_keys)
				parameters.Remove(key);


			StringBuilder q = new StringBuilder();

			q.Append("INSERT INTO " + table_name);
			q.Append("(" + string.Join(",", columns.ToArray()) + ")");
			q.Append(" VALUES ");
			q.Append("(" + string.Join(",", vals.ToArray()) + ")");

			return q.ToString();
		}

		private static string BuildUpdateQuery(string table_name, string filter, IDictionary<string, object> parameters)
		{
			StringBuilder query = new StringBuilder();

			query.Append("UPDATE " + table_name + " SET ");


			List<String> columns = new List<String>();
			List<String> excluded_keys = new List<String>();

			foreach (var entry in parameters)
			{
				// is column not values statement
				// eg: ::GEO_POINT("...")
				if (entry.Key.StartsWith("::"))
				{
					// E.g. key "::updated" with value "GETDATE()" gives "updated = GETDATE()",
					// while key "name" gives "name = @name".
					columns.Add(string.Format("{0} = {1}", entry.Key.Substring(2), entry.Value));
					excluded_keys.Add(entry.Key);
				}
				else
				{
					columns.Add(entry.Key + " = " + "@" + entry.Key);
				}
			}

			// remove parameters with definite values
			foreach (var key in excluded_keys)
				parameters.Remove(key);


			query.Append(string.Join(",", columns.ToArray()));
			// The filter is appended unchanged and is the only thing limiting which rows change.
			query.Append(" WHERE " + filter);


			return query.ToString();
		}

		private static string BuildDeleteQuery(string table_name, string filter)
		{
			string query = "DELETE FROM " + table_name + " WHERE " + filter;

			return query;
		}

		/// <summary>
		/// Opens and immediately closes a throwaway connection, returning true only if Open
		/// succeeded.
		/// </summary>
		public bool CheckConnection()
		{
			using (SqlConnection db_connection = CreateConnection())
			{
				if (!OpenConnection(db_connection))
					return false;

				CloseConnection(db_connection);
			}

			return true;
		}
		private SqlConnection CreateConnection()
		{
			return new SqlConnection(_connectionString);
		}

		/// <summary>
		/// Any exception from Open is caught and turned into false, which is how each caller
		/// detects an unreachable database.
		/// </summary>
		private bool OpenConnection(SqlConnection db_connection)
		{
			try
			{
				if (db_connection != null)
					db_connection.Open();
				else
					return false;
			}
			catch (Exception e)
			{
				return false;
			}

			return true;
		}

		private void CloseConnection(SqlConnection db_connection)
		{
			if (db_connection != null)
				db_connection.Close();
		}

		/// <summary>
		/// Keeps the table's row order; an empty table yields an empty list, not null.
		/// </summary>
		private static List<T> ConvertRows<T>(DataTable table, Func<DataRow, T> from_row)
		{
			List<T> result = new List<T>();
			foreach (DataRow row in table.Rows)
			{
				result.Add(from_row(row));
			}
			return result;
		}
	}
}
