/*
 * Reads and writes named parameter rows in the PARAMETERS table, each holding a name, a string
 * value and an integer type. Updates and lookups find the row by name, not by id, so the name acts
 * as the key. Both the insert and the update write all three columns from
 * GetSolrovanParameterParams.
 */
using System;
using System.Collections.Generic;
using System.Data;
using QueryBuildDictionary = System.Collections.Generic.Dictionary<string, object>;
using MediaPlanner.Collections;
using MediaPlanner.ObjectModel;
using Utils;
using DateTime = System.DateTime;
using System.Linq;

namespace MediaPlanner.DataAccess
{
    public partial class MediaPlanDBAccessor
    {
        public int AddSolrovanParameter(SolrovanParameter solrovan_parameter)
        {
            QueryBuildDictionary query_params = GetSolrovanParameterParams(solrovan_parameter);
            string q = BuildInsertQuery(PARAMETERS_TABLE, query_params);
            return SafeExecuteQuery(q, query_params);
        }

        public int UpdateSolrovanParameter(SolrovanParameter solrovan_parameter)
        {
            // The name goes into a quoted SQL literal with single quotes doubled, so it's becomes
            // 'it''s', and a null name matches ''.
            return ExecuteUpdateQuery(
                PARAMETERS_TABLE,
                "name = '" + (solrovan_parameter.Name ?? "").Replace("'", "''") + "'",
                GetSolrovanParameterParams(solrovan_parameter));
        }

        public SolrovanParameter GetSolrovanParameter(string name)
        {
            // FirstOrDefault returns null when no row has that name, and the first row when
            // several do.
            return
                GetAllRows(PARAMETERS_TABLE, RowToSolrovanParameter, "name = '" + (name ?? "").Replace("'", "''") + "'")
                    .
                    FirstOrDefault();
        }

        private static QueryBuildDictionary GetSolrovanParameterParams(SolrovanParameter solrovan_parameter)
        {
            return new QueryBuildDictionary
            {
                { "name", solrovan_parameter.Name },
                { "value", solrovan_parameter.Value },
                { "type", solrovan_parameter.Type },
            };
        }

        /// <summary>
        /// name, value and type are cast without null checks, so a NULL in any of them makes the
        /// mapping throw.
        /// </summary>
        private static SolrovanParameter RowToSolrovanParameter(DataRow row)
        {
            var id = (int)row["id"];
            var solrovan_parameter =
                new SolrovanParameter(id)
                {
                    Name = (string)row["name"],
                    Value = (string)row["value"],
                    Type = (int)row["type"],
                };
            return solrovan_parameter;
        }
    }
}
