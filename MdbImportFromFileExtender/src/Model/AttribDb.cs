/*
 * Provides the importer's database access. On construction it loads the ATTRIBS table of
 * user-defined attributes, and it turns those rows into AttributeWithType objects. It also looks
 * up existing media items in table PH by catalogue number. Each query opens its own SqlConnection
 * from the stored connection string and disposes it when done. ExecuteQuery hides database errors
 * and returns an empty table, while QueryOrThrow passes them on.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using Solrovan;

namespace MdbImportFromFileExtender.Model
{
    public class AttribDb
    {
		private string ConnectionString { get; set; }
	    DataTable _dtAttribs;

		/// <summary>
		/// Loading happens in the constructor, so creating an AttribDb already queries the
		/// database.
		/// </summary>
		public AttribDb(string connectionString)
		{
		    ConnectionString = connectionString;
            LoadAttributes();
        }

        public void LoadAttributes()
	    {
		    // If this query fails the table has no columns, and GetUserAttributes then returns an
		    // empty list.
		    _dtAttribs = ExecuteQuery("Select * from ATTRIBS");
            GetUserAttributes();
        }

        /// <summary>
        /// Returns the id of the first non-deleted item with this catalogue number and type, and
        /// the version when given; returns 0 when none is found; a failed query is logged and rethrown.
        /// </summary>
        public uint FindElementByIdNumber(string idNumber, uint? idVersion, MediaType type)
        {
            int ret = 0;
	        try
	        {
				var str = new StringBuilder();
				str.Append("Select [id] from PH p where ");
				str.Append("p.Deleted = 0");
				str.Append(" AND p.ID_Number = @idNumber");
				// Type and version are numbers formatted into the SQL text, while the free-text
				// catalogue number goes through a parameter. For version 3 the query ends with "
				// AND p.Version = 3". Without a version, any version matches and the first row
				// returned wins.
				str.AppendFormat(" AND p.Type = {0}", (int)type);
				if (idVersion.HasValue)
					str.AppendFormat(" AND p.Version = {0}", idVersion.Value);

				var query = str.ToString();
				var dt = QueryOrThrow(new DataTable(), query, new SqlParameter("@idNumber", idNumber ?? String.Empty));
				if (dt != null && dt.Rows.Count > 0 && dt.Columns.Contains("id"))
				{
					ret = dt.Rows[0].Field<int>("id");
				}
			}
			catch (Exception ex)
	        {
		        FentetorException.AssertAndLog("MdbImportFromFileExtender: database error", ex);
		        throw;
			}

            // A negative id would make Convert.ToUInt32 throw OverflowException.
            return Convert.ToUInt32(ret);
        }

	    /// <summary>
	    /// Builds a new list from the cached table on every call. The id and Type columns must hold
	    /// int values for the casts below to succeed.
	    /// </summary>
	    public List<AttributeWithType> GetUserAttributes()
	    {
		    List<AttributeWithType> retList = new List<AttributeWithType>();

		    if (_dtAttribs != null && _dtAttribs.Columns.Contains("id") && _dtAttribs.Columns.Contains("Name") && _dtAttribs.Columns.Contains("Type"))
		    {
			    foreach (var row in _dtAttribs.AsEnumerable())
			    {
				    // The 'as string' cast turns DBNull into null, so a row with a NULL name is
				    // skipped too.
				    if (String.IsNullOrEmpty(row["Name"] as string))
					    continue;

				    var id = (int)row["id"];
				    var idType = (int) row["Type"];
				    var atr = new AttributeWithType(Convert.ToUInt32(id), idType) { Name = (row["Name"] as string) };
				    retList.Add(atr);
				}

		    }

		    return retList;
	    }


	    private T ExecuteScalar<T>(string queryString)
        {
            T returnValue = default(T);

            using (SqlConnection connection =
                       new SqlConnection(ConnectionString))
            {
                SqlCommand command =
	                new SqlCommand(queryString, connection);
                try
                {
                    connection.Open();
                    var retval = command.ExecuteScalar();
                    returnValue = (T)retval;
                }
                catch (Exception ex)
                {
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Returns whatever the table holds after a failure, which is an empty table when the
        /// connection or query failed at the start.
        /// </summary>
        private DataTable ExecuteQuery(string queryString, params SqlParameter[] parameters)
        {
            DataTable retTable = new DataTable();

            try
            {
                QueryOrThrow(retTable, queryString, parameters);
            }
            catch
            {
            }

            return retTable;
        }

        /// <summary>
        /// Fills the table like ExecuteQuery, but lets any database error propagate to the caller.
        /// </summary>
        private DataTable QueryOrThrow(DataTable retTable, string queryString, params SqlParameter[] parameters)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                connection.Open();
                using (SqlDataAdapter adapter = new SqlDataAdapter(queryString, connection))
                {
                    if (parameters != null)
                        adapter.SelectCommand.Parameters.AddRange(parameters);
                    adapter.Fill(retTable);
                }
            }
            return retTable;
        }

	    /// <summary>
	    /// Appends valNew to the element's current values for this attribute only when no existing
	    /// value has that exact name, then writes the whole list back. For example, with current
	    /// value Rock, importing Rock leaves Rock, while importing Pop gives Rock, Pop. A null list
	    /// from the element counts as empty.
	    /// </summary>
	    public void SetValueIfNeed(IMediaElem elem, AttributeWithType attrToSet, string valNew)
	    {
		    //search in current attrs in elem
		    List<AttributeValue> test = elem.GetAttibuteValues(attrToSet);
		    if (test == null)
			    test = new List<AttributeValue>();

		    if (test.All(c => c.Name != valNew))
			    test.Add(new AttributeValue(valNew));

			elem.SetAttibuteValues(attrToSet, test);
	    }
    }

	public class AttributeWithType : Solrovan.Attribute
	{
		public MediaType MType { get; private set; }

		public AttributeWithType(uint id, int idType) : base(id)
		{
			// Enum.Parse of a numeric string accepts any integer, so a Type code with no named
			// MediaType member still becomes a MediaType value.
			var mType = Enum.Parse(typeof(MediaType), idType.ToString());
			if (mType != null)
			{
				MType = (MediaType) mType;
			}
		}
	}
}
