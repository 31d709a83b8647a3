/*
 * Builds the DataTables behind the covenantee, media plan, trailer and file-control lists, and
 * runs single-row and multi-row inserts inside a transaction. Each table view runs one main SELECT
 * through Select, then adds computed columns to the result and fills them row by row. The media
 * plan views go through FillRowsWithAdditionInfo, which fills those columns with batched queries
 * and one extra query per row in SetupMediaPlanRow, and then through FillMediaplanOwners, which
 * overwrites userName last. The computed columns must be added before the fill calls, and the
 * primary key on id must be set for RefreshMediaPlanRow to find rows. Inserts into MediaPlansTable
 * clear mediaPlansCache before the database is touched.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Text;
using MediaPlanner.ObjectModel;
using Solrovan.Sys;

namespace MediaPlanner.DataAccess
{
    public partial class MediaPlanDBAccessor : IDisposable
    {
        /// <summary>
        /// Lists covenantees joined to the users that own them; a null user returns every
        /// covenantee, otherwise only that user's.
        /// </summary>
        public DataTable CreateCovenanteeTableView(User user)
        {
            string cmdAll = @"SELECT mp_covenantees.id,
                         name,
                         contacts,
						 insertionTime, modificationTime,
                         users.id AS usersId,
                         users.login,
                         users.FullName AS userFullName
                         FROM mp_covenantees INNER JOIN
                         users ON mp_covenantees.users_id = users.id";
            // Stays null when no user filter applies, so Select receives no parameters at all.
            Dictionary<string, object> parameters = null;
            if (user != null)
            {
                cmdAll += " WHERE users.id = @userID";
                parameters = new Dictionary<string, object>();
                parameters["userID"] = user.Id;
            }
            var res = Select(cmdAll, parameters);
            // The three organization columns are only added here and left empty; whoever displays
            // the table must fill them.
            res.Columns.Add(new DataColumn("Organization1", typeof(string)));
            res.Columns.Add(new DataColumn("Organization2", typeof(string)));
            res.Columns.Add(new DataColumn("Organization3", typeof(string)));
            return res;
        }

        /// <summary>
        /// Lists covenantees that have at least one media plan touching the interval, optionally
        /// limited to one user; the time part of both bounds is dropped.
        /// </summary>
        public DataTable CreateCovenanteeTableViewByActivity(DateTime start_interval, DateTime end_interval, User user = null)
        {
            var parameters = new Dictionary<string, object>
            {
                { "begin", start_interval.Date },
                { "end", end_interval.Date }
            };

            // A plan matches if it begins inside the interval, ends inside it, or spans it wholly:
            // for interval day 10 to day 20, plans 12–30, 5–15 and 5–25 match, while 5–8 and 21–30
            // do not.
            string select =
            @"SELECT mp_covenantees.id, name, contacts, insertionTime, modificationTime,
                    users.id AS usersId, users.login, users.FullName AS userFullName
                FROM mp_covenantees 
			        INNER JOIN users ON mp_covenantees.users_id = users.id
		        WHERE mp_covenantees.id IN 
		        (
			        SELECT covenantees_id
			        FROM mp_mediaplans
			        WHERE 
				        (begin_date >= @begin AND begin_date <= @end)
				        OR 
				        (end_date >= @begin AND end_date <= @end)
				        OR
				        (begin_date <= @begin AND end_date >= @end)
		        )";

            // AND is safe here because the fixed query already ends with a WHERE clause.
            if (user != null)
            {
                select += " AND users.id = @userID";
                parameters.Add("userID", user.Id);
            }
            var res = Select(select, parameters);
            res.Columns.Add(new DataColumn("Organization1", typeof(string)));
            res.Columns.Add(new DataColumn("Organization2", typeof(string)));
            res.Columns.Add(new DataColumn("Organization3", typeof(string)));
            return res;
        }

        /// <summary>
        /// Lists media plans, optionally limited to one covenantee and to plans the user owns, with
        /// computed status, billing, spot, schedule and tariff scale columns.
        /// </summary>
        public DataTable CreateMediaPlanTableView(int? covenantee_Id, User user)
        {
            // A null covenantee id becomes -1, which below means "no covenantee filter"; an
            // explicit -1 is therefore treated the same as null.
            var coventeeId = covenantee_Id ?? -1;
            string where = string.Empty;
            var parameters = new Dictionary<string, object>();
            // The two query texts differ only in the trailing covenantee WHERE; DISTINCT is needed
            // because the join to mp_owners_mediaplans yields one row per owner.
            if (coventeeId != -1)
            {
                where = @"SELECT Distinct mp_mediaplans.id,
                         mp_mediaplans.name,
                         mp_mediaplans.name_detailed,
                         mp_mediaplans.begin_date,
                         mp_mediaplans.end_date,
                         mp_mediaplans.modify_date,
                         mp_mediaplans.status as statusId,
						 mp_mediaplans.cost,
						 mp_mediaplans.releasedCost,
                         mp_mediaplans.payment_way as paymentWayId,
                         mp_mediaplans.type as mediaplanType,
                         mp_mediaplans.description,
                         mp_mediaplans.organization_id,
                         NETWORKS.name AS sheduleName,
						 users.fullname AS userName,
						 mp_covenantees.name AS covenantee,
                         mp_payment_types.name as PaymentName,
                         mp_mediaplans.creation_date
                  FROM mp_mediaplans INNER JOIN
                       NETWORKS ON mp_mediaplans.network_id = NETWORKS.id LEFT OUTER JOIN users ON  
					   mp_mediaplans.users_id = users.id LEFT OUTER JOIN 
					   mp_covenantees on mp_covenantees.id = mp_mediaplans.covenantees_id LEFT OUTER JOIN
					   mp_payment_types on mp_payment_types.id = mp_mediaplans.payment_way LEFT OUTER JOIN
					   mp_owners_mediaplans on mp_owners_mediaplans.id_mediaplan = mp_mediaplans.id
                  WHERE mp_mediaplans.covenantees_id = @covenantees_id";
                parameters["covenantees_id"] = coventeeId;
            }
            else
            {
                where = @"SELECT Distinct mp_mediaplans.id,
                         mp_mediaplans.name,
                         mp_mediaplans.name_detailed,
                         mp_mediaplans.begin_date,
                         mp_mediaplans.end_date,
                         mp_mediaplans.modify_date,
                         mp_mediaplans.status as statusId,
						 mp_mediaplans.cost,
						 mp_mediaplans.releasedCost,
                         mp_mediaplans.payment_way as paymentWayId,
                         mp_mediaplans.type as mediaplanType,
                         mp_mediaplans.description,
                         mp_mediaplans.organization_id,
                         NETWORKS.name AS sheduleName,
						 users.fullname AS userName,
                         mp_covenantees.name AS covenantee,
                         mp_payment_types.name as PaymentName,
                         mp_mediaplans.creation_date
                  FROM mp_mediaplans INNER JOIN
                       NETWORKS ON mp_mediaplans.network_id = NETWORKS.id LEFT OUTER JOIN users ON  
					   mp_mediaplans.users_id = users.id LEFT OUTER JOIN
                       mp_covenantees on mp_covenantees.id = mp_mediaplans.covenantees_id LEFT OUTER JOIN
					   mp_payment_types on mp_payment_types.id = mp_mediaplans.payment_way LEFT OUTER JOIN
					   mp_owners_mediaplans on mp_owners_mediaplans.id_mediaplan = mp_mediaplans.id";
            }
            // The owner condition starts the WHERE clause in the unfiltered query and extends it
            // with AND in the covenantee query.
            if (user != null)
            {
                if (coventeeId == -1)
                {
                    where += " WHERE mp_owners_mediaplans.id_user = @userID";
                }
                else
                {
                    where += " AND mp_owners_mediaplans.id_user = @userID";
                }
                parameters["userID"] = user.Id;
            }
            where += " order by mp_mediaplans.name";
            var result = Select(where, parameters);
            // The key on id lets RefreshMediaPlanRow locate rows with Rows.Find.
            result.PrimaryKey = new[] { result.Columns["id"] };
            // These columns must exist before SetupMediaPlanRow writes to them, or the indexer
            // assignments would throw.
            result.Columns.Add(new DataColumn("status", typeof(string)));
            result.Columns.Add(new DataColumn("bills", typeof(string)));
            result.Columns.Add(new DataColumn("payments", typeof(decimal)));
            result.Columns.Add(new DataColumn("balance", typeof(decimal)));
            result.Columns.Add(new DataColumn("payment_way", typeof(string)));
            result.Columns.Add(new DataColumn("type", typeof(string)));
            result.Columns.Add(new DataColumn("mediaplan_type_id", typeof(int)));

            // Filled by FillRowsWithAdditionInfo from batched lookups rather than by
            // SetupMediaPlanRow.
            result.Columns.Add(new DataColumn("spots_count", typeof(decimal)));
            result.Columns.Add(new DataColumn("schedules_text_list", typeof(string)));
            result.Columns.Add(new DataColumn("tariff_scale_text_list", typeof(string)));
            // Runs before FillMediaplanOwners so that userName ends up holding owner logins rather
            // than the creator's full name.
            FillRowsWithAdditionInfo(result);
            // Overwrites userName for plans that have owners; plans without any keep the
            // users.fullname value from the main query.
            FillMediaplanOwners(result, "userName");
            return result;
        }

        /// <summary>
        /// Writes the logins of each row's owners, joined with "; ", into the given column; e.g.
        /// owners "anna" and "bob" give "anna; bob".
        /// </summary>
        private void FillMediaplanOwners(DataTable dt, string columnName)
        {
            // Called with no ids, so owners are loaded for every media plan, not just the rows in
            // dt.
            var owners = GetOwnersForMediaplans();

            foreach (DataRow row in dt.Rows)
            {
                var id = (int)row["id"];
                User[] users;
                // Rows whose id has no owner entry are left untouched.
                if (owners.TryGetValue(id, out users))
                    row[columnName] = string.Join("; ", users.Select(u => u.Login));
            }
        }

        /// <summary>
        /// Maps each media plan id to the users listed for it in mp_owners_mediaplans; with no ids
        /// (or null) the query covers all plans, otherwise only the given ones.
        /// </summary>
        public Dictionary<int, User[]> GetOwnersForMediaplans(params int[] ids)
        {
            var cmdParams = new StringBuilder();
            cmdParams.AppendLine("Select");
            cmdParams.AppendLine("users.*");
            cmdParams.AppendLine(", mp_owners_mediaplans.id_mediaplan");
            cmdParams.AppendLine("FROM mp_owners_mediaplans JOIN users on users.id = mp_owners_mediaplans.id_user");
            // The ids are integers formatted straight into the IN list, e.g. ids 3 and 8 give "IN
            // (3,8)".
            if (ids != null && ids.Any())
                cmdParams.AppendLine(string.Format("where mp_owners_mediaplans.id_mediaplan IN ({0})", string.Join(",", ids)));
            var dt = Select(cmdParams.ToString());

            var ret = 
                new Dictionary<int, User[]>();

            // Each row carries the user's columns plus id_mediaplan; rows are grouped by plan and
            // each row is turned into a User by RowToUser, so a plan with no owner rows gets no
            // key.
            foreach (var group in dt.Rows.Cast<DataRow>().GroupBy(row => (int)row["id_mediaplan"]))
            {
                ret[group.Key] = group.Select(RowToUser).ToArray();
            }

            return ret;
        }

        /// <summary>
        /// Adds to dst every key of arr that dst lacks; values already in dst win, e.g. dst {7:3}
        /// and arr {7:5, 9:2} give {7:3, 9:2}.
        /// </summary>
        private void ConcatDicts(Dictionary<int, int> dst, Dictionary<int, int> arr)
        {
            foreach (var pair in arr)
            {
                if (!dst.ContainsKey(pair.Key))
                {
                    dst[pair.Key] = pair.Value;
                }
            }
        }

        /// <summary>
        /// Reads the int id column of every row, in row order.
        /// </summary>
        private List<int> GetMediaplansId(DataRowCollection collection)
        {
            var mediaplansId = new List<int>(collection.Count);
            foreach (DataRow row in collection)
            {
                mediaplansId.Add((int)row["id"]);
            }

            return mediaplansId;
        }

        /// <summary>
        /// Merges the spot counts from GetSpotsCount with argument 1 and with argument 0; for an id
        /// returned by both calls the value from argument 1 is kept.
        /// </summary>
        private Dictionary<int, int> GetSpotsCountForMediaplans(DataRowCollection collection)
        {
            var mediaplansId = GetMediaplansId(collection);
            // No rows means no ids, so the two count queries are skipped entirely.
            if (mediaplansId.Count == 0)
            {
                return new Dictionary<int, int>();
            }

            var simpleMediaplanSpots = GetSpotsCount(mediaplansId, 0);
            var complexMediaplanSpots = GetSpotsCount(mediaplansId, 1);
            // The merge writes into the argument-1 dictionary, which is then returned as the
            // result.
            ConcatDicts(complexMediaplanSpots, simpleMediaplanSpots);

            return complexMediaplanSpots;
        }

        /// <summary>
        /// Lists media plans of one network that use the given schedule, either as main schedule or
        /// through mp_mediaplan_scheds, whose status lies between None and Closed and whose dates
        /// meet the interval.
        /// </summary>
        public DataTable CreateMediaPlanTableView(MediaPlanner.ObjectModel.Network network, Schedule schedule, DateTime beginDate, DateTime endDate)
        {
            // The network, status and schedule filters sit in the INNER JOIN condition, so failing
            // plans are dropped as if unjoined. The date part matches plans covering the whole
            // interval, covering its start, or starting on or after the start but strictly before
            // the end: for interval day 10 to day 20, a plan starting on day 20 is excluded.
            var where = "SELECT mp_mediaplans.id,\r\n" +
                                             "mp_mediaplans.name,\r\n" +
                                             "mp_mediaplans.name_detailed,\r\n" +
                                             "mp_mediaplans.begin_date,\r\n" +
                                             "mp_mediaplans.end_date,\r\n" +
                                             "mp_mediaplans.modify_date,\r\n" +
                                             "mp_mediaplans.status as statusId,\r\n" +
                                             "mp_mediaplans.cost,\r\n" +
                                             "mp_mediaplans.releasedCost,\r\n" +
                                             "mp_mediaplans.payment_way as paymentWayId,\r\n" +
                                             "mp_mediaplans.type as mediaplanType,\r\n" +
                                             "mp_mediaplans.description,\r\n" +
                                             "mp_mediaplans.organization_id,\r\n" +
                                             "NETWORKS.name AS sheduleName,\r\n" +
                                             "users.fullname AS userName,\r\n" +
                                             "mp_covenantees.name AS covenantee,\r\n" +
                                             "mp_payment_types.name as PaymentName,\r\n" +
                                             "mp_payment_types.color as PaymentColor,\r\n"+
                                             "mp_mediaplans.creation_date\r\n" +
                                             "FROM mp_mediaplans INNER JOIN\r\n" +
                                             "NETWORKS ON mp_mediaplans.network_id = @network_id and mp_mediaplans.network_id = NETWORKS.id and mp_mediaplans.status >= @begin_status and mp_mediaplans.status <= @end_status\r\n" +
                                             "and (mp_mediaplans.schedules_id=@schedule_id or @schedule_id in (select schedule_id from mp_mediaplan_scheds where mediaplan_id=mp_mediaplans.id))\r\n" +
                                             "LEFT OUTER JOIN users ON  \r\n" +
                                             "mp_mediaplans.users_id = users.id LEFT OUTER JOIN \r\n" +
                                             "mp_covenantees on mp_covenantees.id = mp_mediaplans.covenantees_id LEFT OUTER JOIN\r\n" +
                                             "mp_payment_types on mp_payment_types.id = mp_mediaplans.payment_way WHERE   \r\n" +
                                             "(mp_mediaplans.begin_date <= @begin_date AND @end_date <= mp_mediaplans.end_date) OR\r\n" +
                                             "(mp_mediaplans.begin_date <= @begin_date AND @begin_date <= mp_mediaplans.end_date) OR\r\n" +
                                             "(mp_mediaplans.begin_date >= @begin_date AND mp_mediaplans.begin_date < @end_date) order by mp_mediaplans.name";

            var parameters = new Dictionary<string, object>();

            parameters["network_id"] = network.Id;
            parameters["schedule_id"] = schedule.Id;
            parameters["begin_date"] = beginDate.Date;
            parameters["end_date"] = endDate.Date;
            // Both bounds are inclusive and compared as the enum values cast to int.
            parameters["begin_status"] = (int)MediaPlanner.ObjectModel.MediaPlanStatus.None;
            parameters["end_status"] = (int)MediaPlanner.ObjectModel.MediaPlanStatus.Closed;

            // Unlike the covenantee view this query adds PaymentColor and has no DISTINCT or owner
            // join.
            var result = Select(where, parameters);
            result.PrimaryKey = new[] { result.Columns["id"] };
            result.Columns.Add(new DataColumn("status", typeof(string)));
            result.Columns.Add(new DataColumn("bills", typeof(string)));
            result.Columns.Add(new DataColumn("payments", typeof(decimal)));
            result.Columns.Add(new DataColumn("balance", typeof(decimal)));
            result.Columns.Add(new DataColumn("payment_way", typeof(string)));
            result.Columns.Add(new DataColumn("type", typeof(string)));
            result.Columns.Add(new DataColumn("mediaplan_type_id", typeof(int)));
            // status_i and editor_name are added but not filled by any method in this file.
            result.Columns.Add(new DataColumn("status_i", typeof(decimal)));
            result.Columns.Add(new DataColumn("spots_count", typeof(decimal)));
            result.Columns.Add(new DataColumn("schedules_text_list", typeof(string)));

            result.Columns.Add(new DataColumn("editor_name", typeof(string)));
            result.Columns.Add(new DataColumn("tariff_scale_text_list", typeof(string)));

            // Same fill order as the covenantee view: computed columns first, owners last.
            FillRowsWithAdditionInfo(result);
            FillMediaplanOwners(result, "userName");
            return result;
        }

        /// <summary>
        /// Fills computed columns for every row: one schedule query, spot count queries and one
        /// tariff scale query for the whole table, plus the per-row queries inside
        /// SetupMediaPlanRow.
        /// </summary>
        private void FillRowsWithAdditionInfo(DataTable dt)
        {
            var mediaplansId = new List<string>();
            foreach (DataRow row in dt.Rows)
            {
                var mediaPlanType = (int)row["mediaplanType"];
                mediaplansId.Add(row["id"].ToString());
            }

            // Ids are passed as strings because they are joined straight into IN lists.
            var mediaplansSchedules = GetMediaplansSchedules(mediaplansId);

            // Returns an empty dictionary without querying when the table has no rows.
            var mediaplanSpots = GetSpotsCountForMediaplans(dt.Rows);

            var tariffScales = GetMediaplansTariffScales(mediaplansId);

            // Each row needs the status, bills, payments, balance, payment_way, type and
            // mediaplan_type_id columns to exist, since SetupMediaPlanRow assigns them all.
            foreach (DataRow row in dt.Rows)
            {
                SetupMediaPlanRow(row);
                var mediaplanId = (int) row["id"];

                // Plans with no spot count entry show 0.
                row["spots_count"] = mediaplanSpots.ContainsKey(mediaplanId) ? mediaplanSpots[mediaplanId] : 0;

                var mediaplanType = (int)row["mediaplanType"];
                // A plan missing from the schedule dictionary makes the indexer throw; the catch
                // turns that into an empty text, and any other exception likewise.
                try
                {
                    row["schedules_text_list"] = string.Join("; ", mediaplansSchedules[mediaplanId].ToArray()); ;
                }
                catch (Exception e)
                {
                    row["schedules_text_list"] = "";
                }
                try 
                {
                    row["tariff_scale_text_list"] = string.Join("; ", tariffScales[mediaplanId].ToArray()); ;
                } 
                catch (Exception e) 
                { 
                    row["tariff_scale_text_list"] = ""; 
                }
            }

        }

        /// <summary>
        /// Collects, per plan, the names of its main schedule (only when schedules_id is above 0)
        /// and of its extra schedules from mp_mediaplan_scheds, without duplicates and in
        /// first-seen order.
        /// </summary>
        private Dictionary<int, List<string>> GetMediaplansSchedules(List<string> mediaplanIds)
        {
            var mediaplanSchedules = new Dictionary<int, List<string>>();

            if (mediaplanIds.Count == 0)
            {
                return mediaplanSchedules;
            }

            // UNION ALL keeps duplicates, which the loop below removes; e.g. main schedule "A"
            // plus extra "A" and "B" give ["A", "B"], shown later as "A; B".
            var where = string.Format(@" select mp_mediaplans.id as mp_id, schedules.name as sched_name from mp_mediaplans, schedules 
                                            where mp_mediaplans.schedules_id > 0 and mp_mediaplans.schedules_id = schedules.id and mp_mediaplans.id in ({0})
                                            union all
                                            select mp_mediaplan_scheds.mediaplan_id as mp_id, schedules.name as sched_name from mp_mediaplan_scheds, schedules 
                                            where mp_mediaplan_scheds.schedule_id = schedules.id and mp_mediaplan_scheds.mediaplan_id in ({0})", string.Join(",", mediaplanIds.ToArray()));

            var mp_schedules = Select(where);

            foreach (DataRow row in mp_schedules.Rows)
            {
                var mp_id = (int) row["mp_id"];
                var sched_name = (string) row["sched_name"];
                // Plans with no schedule rows get no key, which FillRowsWithAdditionInfo treats as
                // an empty list.
                if (!mediaplanSchedules.ContainsKey(mp_id))
                {
                    mediaplanSchedules.Add(mp_id, new List<string>());
                }
                if (!mediaplanSchedules[mp_id].Contains(sched_name))
                {
                    mediaplanSchedules[mp_id].Add(sched_name);
                }
            }
            return mediaplanSchedules;
        }

        /// <summary>
        /// Same shape as GetMediaplansSchedules but collects tariff scale names: the plan's own
        /// scale when schedules_id is above 0, plus the scales on its mp_mediaplan_scheds rows,
        /// deduplicated per plan.
        /// </summary>
        private Dictionary<int, List<string>> GetMediaplansTariffScales(List<string> mediaplanIds)
        {
            var mediaplanTariffScales = new Dictionary<int, List<string>>();

            if (mediaplanIds.Count == 0)
            {
                return mediaplanTariffScales;
            }

            // The first half joins on the plan's tariff_scales_id but still filters on
            // schedules_id, so a plan without a main schedule contributes only its extra schedule
            // scales.
            string where = string.Format(@" select mp_mediaplans.id as mp_id, mp_tariff_scales.name as scale_name from mp_mediaplans, mp_tariff_scales 
                                            where mp_mediaplans.schedules_id > 0 and mp_mediaplans.tariff_scales_id = mp_tariff_scales.id and mp_mediaplans.id in ({0})
                                            union all
                                            select mp_mediaplan_scheds.mediaplan_id as mp_id, mp_tariff_scales.name as scale_name from mp_mediaplan_scheds, mp_tariff_scales 
                                            where mp_mediaplan_scheds.tariff_scales_id = mp_tariff_scales.id and mp_mediaplan_scheds.mediaplan_id in ({0})", string.Join(",", mediaplanIds.ToArray()));

            var mp_tariff_scales = Select(where);

            foreach (DataRow row in mp_tariff_scales.Rows)
            {
                var mp_id = (int)row["mp_id"];
                var scale_name = (string)row["scale_name"];
                if (!mediaplanTariffScales.ContainsKey(mp_id))
                {
                    mediaplanTariffScales.Add(mp_id, new List<string>());
                }
                if (!mediaplanTariffScales[mp_id].Contains(scale_name))
                {
                    mediaplanTariffScales[mp_id].Add(scale_name);
                }
            }
            return mediaplanTariffScales;
        }

        /// <summary>
        /// Loads one media plan as a row of a fresh one-row table carrying the basic computed
        /// columns; the network name is aliased channelName here, not sheduleName as in the list
        /// views.
        /// </summary>
        private DataRow CreateMediaPlanRow(int mediaPlanId)
        {
            var where = "SELECT mp_mediaplans.id,\r\n" +
                                             "mp_mediaplans.name,\r\n" +
                                             "mp_mediaplans.name_detailed,\r\n" +
                                             "mp_mediaplans.begin_date,\r\n" +
                                             "mp_mediaplans.end_date,\r\n" +
                                             "mp_mediaplans.modify_date,\r\n" +
                                             "mp_mediaplans.status as statusId,\r\n" +
                                             "mp_mediaplans.cost,\r\n" +
                                             "mp_mediaplans.releasedCost,\r\n" +
                                             "mp_mediaplans.payment_way as paymentWayId,\r\n" +
                                             "mp_mediaplans.type as mediaplanType,\r\n" +
                                             "mp_mediaplans.description,\r\n" +
                                             "mp_mediaplans.organization_id,\r\n" +
                                             "networks.name AS channelName,\r\n" +
                                             "users.fullname AS userName,\r\n" +
                                             "mp_covenantees.name AS covenantee,\r\n" +
                                             "mp_payment_types.name as PaymentName,\r\n" +
                                             "mp_mediaplans.creation_date\r\n" +
                                             "FROM mp_mediaplans INNER JOIN\r\n" +
                                             "networks ON mp_mediaplans.network_id = networks.id LEFT OUTER JOIN users ON  \r\n" +
                                             "mp_mediaplans.users_id = users.id LEFT OUTER JOIN \r\n" +
                                             "mp_covenantees on mp_covenantees.id = mp_mediaplans.covenantees_id LEFT OUTER JOIN\r\n" +
                                             "mp_payment_types on mp_payment_types.id = mp_mediaplans.payment_way\r\n" +
                                             "WHERE mp_mediaplans.id = " + mediaPlanId;
            // The id is an int formatted into the WHERE clause, so no parameters are passed.
            var result = Select(where);
            result.PrimaryKey = new[] { result.Columns["id"] };
            result.Columns.Add(new DataColumn("status", typeof(string)));
            result.Columns.Add(new DataColumn("bills", typeof(string)));
            result.Columns.Add(new DataColumn("payments", typeof(decimal)));
            result.Columns.Add(new DataColumn("balance", typeof(decimal)));
            result.Columns.Add(new DataColumn("payment_way", typeof(string)));
            result.Columns.Add(new DataColumn("type", typeof(string)));
            result.Columns.Add(new DataColumn("mediaplan_type_id", typeof(int)));

            // An id with no matching plan leaves the table empty, and Rows[0] then throws
            // IndexOutOfRangeException.
            var row = result.Rows[0];
            SetupMediaPlanRow(row);
            return row;
        }

        /// <summary>
        /// Reloads one plan from the database into an existing view table, adding it when absent or
        /// overwriting its values when present.
        /// </summary>
        public void RefreshMediaPlanRow(DataTable dt, int mediaPlanId)
        {
            // Find requires dt to have a primary key, as set by the CreateMediaPlanTableView
            // overloads.
            var rowForEdit = dt.Rows.Find(mediaPlanId);
            var newRow = CreateMediaPlanRow(mediaPlanId);
            // ImportRow copies values into dt by column name, since newRow belongs to another
            // table and cannot be added directly.
            if (rowForEdit == null)
            {
                dt.ImportRow(newRow);
            }
            else
            {
                // Copies values by column name for the columns both tables share. A column missing
                // from the target by name is copied by position instead. Extra computed columns
                // such as spots_count keep their old values.
                var endIndex = Math.Min(rowForEdit.Table.Columns.Count, newRow.Table.Columns.Count);
                for (var i = 0; i < newRow.Table.Columns.Count; i++)
                {
                    var columnName = newRow.Table.Columns[i].ColumnName;
                    if (rowForEdit.Table.Columns.Contains(columnName))
                    {
                        rowForEdit[columnName] = newRow[i];
                    }
                    else if (i < endIndex)
                    {
                        rowForEdit[i] = newRow[i];
                    }
                }
            }
        }

        /// <summary>
        /// Fills the display columns of one plan row from its own columns plus one query over the
        /// plan's accounts and payments.
        /// </summary>
        private void SetupMediaPlanRow(DataRow row)
        {
            var parameters = new Dictionary<string, object>();

            // Field<short> requires statusId to come back as a 16-bit value; another numeric type
            // would throw InvalidCastException.
            row["status"] = MediaPlannerUtils.MediaPlanStatusToString((MediaPlanStatus)row.Field<short>("statusId"));

            parameters["mediaplan_id"] = row["id"];

            // Returns one row per account number linked to the plan, with the sum of its payments;
            // an account without payments yields a null sum.
            var data = Select(@"select mp_accounts.number, Sum(mp_payments.price) sum FROM mp_accounts LEFT JOIN mp_payments ON  
					mp_accounts.id = mp_payments.account_id 
					LEFT JOIN mp_account_mediaplans ON mp_accounts.id = mp_account_mediaplans.account_id
					WHERE mp_account_mediaplans.mediaplan_id = @mediaplan_id GROUP BY number", parameters);

            var bill = new StringBuilder();
            decimal? price = null;

            // Account numbers are joined with ", " and the non-null sums added; e.g. sums 100 and
            // null give payments 100.
            foreach (DataRow accountsRow in data.Rows)
            {
                if (bill.Length > 0)
                {
                    bill.Append(", ");
                }
                bill.Append((string)accountsRow[0]);
                if (!accountsRow.IsNull("sum"))
                {
                    price = (price ?? 0) + (decimal)accountsRow["sum"];
                }
            }

            row["bills"] = bill.ToString();

            // price might by null, so check it
            if (price != null)
            {
                row["payments"] = price;
            }

            // releasedCost takes precedence over cost; if both are null the cost counts as zero.
            decimal? cost = null;
            if (!row.IsNull("releasedCost"))
            {
                cost = (decimal?)row["releasedCost"];
            }
            else if (!row.IsNull("cost"))
            {
                cost = (decimal?)row["cost"];
            }

            // Example: payments 300, releasedCost null and cost 500 give a balance of -200; with
            // no payments the balance is minus the cost.
            row["balance"] = (price ?? .0M) - (cost ?? .0M);
            // A plan without a payment type name shows the text for PaymentWay.DirectSale.
            row["payment_way"] = !row.IsNull("PaymentName") ? (string) row["PaymentName"] : MediaPlannerUtils.PaymentWayToString(PaymentWay.DirectSale);

            // A null mediaplanType is treated as enum value 0 both for the text and for
            // mediaplan_type_id.
            row["type"] = MediaPlannerUtils.MediaplanTypeToString((MediaPlanType)(!row.IsNull("mediaplanType") ? (int) row["mediaplanType"] :0));
            row["mediaplan_type_id"] = (MediaPlanType)(!row.IsNull("mediaplanType") ? (int)row["mediaplanType"] : 0);
        }

        /// <summary>
        /// Returns the base phonogram SELECT with no WHERE clause; callers append their own joins
        /// and filters.
        /// </summary>
        private static string GetTrailersSelectCmd()
        {
            var cmd = @"SELECT mp_phonograms.id,
                         mp_phonograms.ph_id,
                         mp_phonograms.plan_number,
                         mp_phonograms.type,
                         mp_phonograms.text,
                         mp_phonograms.duration,
                         mp_phonograms.plan_number_pos,
                         mp_phonograms.template_type
                  FROM mp_phonograms";
            return cmd;
        }

        /// <summary>
        /// Lists phonograms of every media plan belonging to the covenantee, joined through
        /// mediaplans_id.
        /// </summary>
        public DataTable CreateTrailersTableViewForCovenantee(int covenanteeId)
        {
            var cmd = GetTrailersSelectCmd() +
            @" INNER JOIN mp_mediaplans ON mp_phonograms.mediaplans_id = mp_mediaplans.id
                  WHERE mp_mediaplans.covenantees_id = " + covenanteeId;

            return Select(cmd);
        }

        /// <summary>
        /// Lists phonograms with their PH file data for media plans whose dates overlap the
        /// interval, ordered by ph_id.
        /// </summary>
        public DataTable GetFilesControl(DateTime begin, DateTime end)
        {
            var parameters = new Dictionary<string, object>();
            parameters.Add("@begin", begin.Date);
            parameters.Add("@end", end.Date);

            // A plan overlaps if it begins on or before @end and ends on or after @begin; the
            // inner joins drop plans with no phonogram, no PH row or no covenantee.
            string cmd = "SELECT mp_mediaplans.covenantees_id, mp_covenantees.name AS covenantees_name, mp_mediaplans.begin_date, mp_mediaplans.end_date, mp_mediaplans.id, mp_mediaplans.schedules_id, mp_phonograms.ph_id, mp_phonograms.id AS spot_id, PH.ID_Number, PH.DDB_ID, PH.Name AS ph_name, PH.FileName AS ph_filename, PH.Duration AS ph_duration, mp_mediaplans.id AS mp_id, mp_mediaplans.name AS mp_name, mp_mediaplans.status AS mp_status, mp_mediaplans.description AS mp_description, PH.SmplSize, PH.Freq, PH.Ph_Start, PH.Ph_Stop, PH.StartNext, PH.StartThis, mp_phonograms.duration AS mp_duration, PH.Deleted AS ph_deleted, SCHEDULES.name AS sch_name FROM mp_mediaplans INNER JOIN mp_phonograms ON mp_mediaplans.id = mp_phonograms.mediaplan_id INNER JOIN PH ON mp_phonograms.ph_id = PH.id INNER JOIN mp_covenantees ON mp_mediaplans.covenantees_id = mp_covenantees.id LEFT OUTER JOIN SCHEDULES ON mp_mediaplans.schedules_id = SCHEDULES.id WHERE mp_mediaplans.begin_date <= @end AND mp_mediaplans.end_date >= @begin ORDER BY mp_phonograms.ph_id;";
            var result = Select(cmd, parameters);
            return result;
        }

        /// <summary>
        /// Inserts several rows into one table in a single transaction and returns the identity
        /// read afterwards; -1 means the connection did not open, 0 means the insert failed and was
        /// rolled back.
        /// </summary>
        public int ExecuteMultiInsertQuery(string tableName, List<Dictionary<string, object>> parameters)
        {
            // Clearing the cache first means a later read of media plans cannot return entries
            // from before this insert.
            if (tableName == MediaPlansTable)
            {
                mediaPlansCache.Clear();
            }
            var cmd = BuildMultiInsertQuery(tableName, parameters);
            SqlTransaction trans = null;
            using (var conn = CreateConnection())
            {
                try
                {
                    if (!OpenConnection(conn))
                    {
                        return -1;
                    }
                    trans = conn.BeginTransaction();
                    ExecuteMultiQuery(cmd, trans, conn, parameters);
                    // The identity is read on the same connection and transaction before commit,
                    // so it reflects this insert.
                    var id = GetLastIdentity(tableName, trans, conn);
                    trans.Commit();
                    return id;
                }
                catch (Exception e)
                {
                    // trans stays null when the failure happens before BeginTransaction, and then
                    // there is nothing to roll back.
                    if (trans != null)
                    {
                        trans.Rollback();
                    }
                    var msg = string.Format("An error with the database (ExecuteMultiInsertQuery): {0}\n{1}\n", e.Message, e.StackTrace);
                    component.CallbackTable.SendMessage(EVT_LOG_TYPE.DL_ERROR, msg);
                    // The error is logged through the component's callback table and reported to
                    // the caller only as 0.
                    return 0;
                }
                finally
                {
                    CloseConnection(conn);
                }
            }
        }

        /// <summary>
        /// Inserts one row in its own transaction and returns the identity read afterwards; return
        /// codes match ExecuteMultiInsertQuery: -1 when opening fails, 0 on a rolled-back failure.
        /// </summary>
        public int ExecuteInsertQuery(string tableName, Dictionary<string, object> parameters, bool openConnection)
        {
            if (tableName == MediaPlansTable)
            {
                mediaPlansCache.Clear();
            }
            var cmd = BuildInsertQuery(tableName, parameters);
            Debug.WriteLine(cmd);
            SqlTransaction trans = null;
            using (var conn = CreateConnection())
            {
                try
                {
                    // With openConnection false the method neither opens nor closes the connection
                    // itself; the using block still disposes it.
                    if (openConnection && !OpenConnection(conn))
                    {
                        return -1;
                    }
                    trans = conn.BeginTransaction();
                    ExecuteQuery(cmd, trans, conn, parameters);
                    var id = GetLastIdentity(tableName, trans, conn);
                    trans.Commit();

                    return id;
                }
                catch (Exception e)
                {
                    if (trans != null)
                    {
                        trans.Rollback();
                    }
                    // The log message lists every parameter as key=value; after the command text.
                    var paramsString = "";
                    foreach (var param in parameters)
                    {
                        paramsString += string.Format("{0}={1};", param.Key, param.Value);
                    }
                    var msg = string.Format("An error with the database: {0}\n{1}\n{2}\n{3}", e.Message, e.StackTrace, cmd, paramsString);
                    component.CallbackTable.SendMessage(EVT_LOG_TYPE.DL_ERROR, msg);
                    return 0;
                }
                finally
                {
                    // Mirrors the opening step, so the connection is closed here only when this
                    // method opened it.
                    if (openConnection)
                    {
                        CloseConnection(conn);
                    }
                }
            }
        }

        /// <summary>
        /// Convenience overload that always opens and closes its own connection.
        /// </summary>
        public int ExecuteInsertQuery(string tableName, Dictionary<string, object> parameters)
        {
            return ExecuteInsertQuery(tableName, parameters, true);
        }
    }
}
