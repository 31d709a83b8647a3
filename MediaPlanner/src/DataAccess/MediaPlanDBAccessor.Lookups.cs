/*
 * Converts between database rows and the planner's lookup objects: schedules, grids (Network),
 * tariff scales with their step-tariffing items, organizations, closed days, users with groups,
 * payment types and spot show types. Reads run through GetAllRows or Select with a RowTo
 * converter, which casts each column and puts defaults in place of database nulls. Writes build a
 * column-name-to-value dictionary in a Get…Params helper and pass it to ExecuteInsertQuery or
 * ExecuteUpdateQuery. Schedule and grid lists are cut down by permission checks after loading.
 * Tariff scales and users stay in per-instance caches until the matching Clear method runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.IO;
using System.Drawing;

using MediaPlanner.ObjectModel;
using MediaPlanner.Collections;

using Solrovan.Sys;

namespace MediaPlanner.DataAccess
{
    /// <summary>
    /// Class to access data in MediaPlanners DB
    /// </summary>
    public partial class MediaPlanDBAccessor : IDisposable
    {
        #region Mediaplans... Schedules

        /// <summary>
        /// Builds one parameter dictionary per schedule, in the list's order, each pairing the
        /// plan's id with that schedule's id and tariff scale id. An empty list gives an empty
        /// result. Example: plan 7 with schedules 3 and 5 gives two dictionaries, (7, 3, scale of
        /// 3) and (7, 5, scale of 5).
        /// </summary>
        private static List<Dictionary<string, object>> GetMediaplanSchedulesParams(MediaPlan mediaPlan, List<Schedule> schedules)
        {
            List<Dictionary<string, object>> ret = new List<Dictionary<string, object>>();

            Dictionary<string, object> scheduleParams;
            foreach (Schedule sch in schedules)
            {
                scheduleParams = new Dictionary<string, object>();
                scheduleParams.Add("mediaplan_id", mediaPlan.Id);
                scheduleParams.Add("schedule_id", sch.Id);
                scheduleParams.Add("tariff_scales_id", sch.TariffScaleId);
                ret.Add(scheduleParams);
            }

            return ret;
        }

        /// <summary>
        /// Возвращает список расписаний, привязанных к указаном медиаплану 
        /// </summary>
        /// <param name="mediaplanId"></param>
        /// <returns></returns>
        public List<Schedule> GetMediaplanSchedules(int mediaplanId)
        {
            // The join keeps only schedules linked to this plan and adds the link row's
            // tariff_scales_id, which a plain schedules row does not carry. mediaplanId is an int,
            // so the formatted text is always a number.
            string sql = string.Format(@" select schedules.id as id, schedules.name as name, schedules.path as path, schedules.user_name as user_name, schedules.disabled as disabled, mp_mediaplan_scheds.tariff_scales_id as tariff_scales_id 
                                            from schedules inner join mp_mediaplan_scheds 
                                            on schedules.id = mp_mediaplan_scheds.schedule_id where mp_mediaplan_scheds.mediaplan_id={0}", mediaplanId);
            // Uses RowToMediaPlanSchedule rather than RowToSchedule because only this query
            // returns the tariff_scales_id column.
            return GetAllRows<Schedule>(RowToMediaPlanSchedule, sql);
        }

        /// <summary>
        /// Same mapping as RowToSchedule plus TariffScaleId. name and path are cast without null
        /// checks, so those columns must be non-null.
        /// </summary>
        private Schedule RowToMediaPlanSchedule(DataRow row)
        {
            int id = ((int)row["id"]);

            Schedule schedule = new Schedule(id);
            schedule.Name = (string)row["name"];
            schedule.Path = (string)row["path"];
            schedule.UserName = row.IsNull("user_name") ? String.Empty : (string)row["user_name"];
            // Disabled stays nullable, so a missing value stays distinct from 0.
            schedule.Disabled = row.IsNull("disabled") ? (int?)null : (int) row["disabled"];
            // A link row with no tariff scale gives TariffScaleId 0.
            schedule.TariffScaleId = row.IsNull("tariff_scales_id") ? 0 : (int)row["tariff_scales_id"];
            return schedule;   
         }

        /// <summary>
        /// Возвращает расписание
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public Schedule GetSchedule(int id)
        {
            // A negative id is treated as the root rather than a table row: the schedule comes
            // from MediaPlannerEntityHelper.CreateRootSchedule(0) without any query.
            if (id < 0)
            {
                return MediaPlannerEntityHelper.CreateRootSchedule(0);
            } 
            DataTable table = Select(@"SELECT * FROM schedules WHERE id = " + id);
            // The id must exist. With no matching row, Rows[0] throws.
            return RowToSchedule(table.Rows[0]);

        }

        public List<Schedule> GetSchedules()
        {
            // Loads every schedule, then drops those the current user may not access.
            List<Schedule> ret = GetAllRows(SchedulesTable,RowToSchedule);
            ret = CheckAvailableSchedules(ret);
            return ret;
        }

        private static Schedule RowToSchedule(DataRow row)
        {
            int id = ((int)row["id"]);

            Schedule schedule = new Schedule(id);
            schedule.Name = (string)row["name"];
            schedule.Path = (string)row["path"];
            schedule.UserName = row.IsNull("user_name") ? String.Empty : (string)row["user_name"];
            schedule.Disabled = row.IsNull("disabled") ? (int?) null : (int) row["disabled"];
            return schedule;
        }

        public List<Schedule> GetSchedulesByNetwork(Network network) {
            // Same as GetSchedules but limited to schedules whose network_id is the given grid's
            // id.
            List<Schedule> ret = GetAllRows(SchedulesTable, RowToSchedule, string.Format("network_id={0}", network.Id));
            ret = CheckAvailableSchedules(ret);

            return ret;
        }

        /// <summary>
        /// Removes entries in place and returns the same list instance, so the caller's list is
        /// changed too. The filter runs only when Component.CheckPermissions is set; otherwise
        /// every schedule is kept.
        /// </summary>
        private List<Schedule> CheckAvailableSchedules(List<Schedule> schedules)
        {
            if (Component.CheckPermissions)
            {
                schedules.RemoveAll(scheds =>
                {
                    // A stored path may hold the {ROOT} placeholder. It is swapped for the
                    // configured current root path before the check, so the checked path matches
                    // this installation.
                    string path = scheds.Path.Replace("{ROOT}", Solrovan.Sys.Configuration.GetCurrentRootPath());
                    return !Solrovan.Sys.Administration.CheckPermission(RIGHTS.ACC_RESOURCE_ACCESS, path, "Schedule");
                });
            }
            return schedules;
        }
        #endregion

        #region Grids

        /// <summary>
        /// Возвращает сетку
        /// </summary>
        /// <param name="id">идентификатор</param>
        /// <returns></returns>
        public Network GetNetwork(int id)
        {
            // The id must exist, as in GetSchedule; otherwise Rows[0] throws.
            DataTable table = Select("SELECT * FROM " + GridsListTable + " WHERE id = " + id);
            return RowToNetwork(table.Rows[0]);
        }

        /// <summary>
        /// Возвращает сетку по расписанию
        /// </summary>
        /// <param name="schedule">расписание</param>
        /// <returns></returns>
        public Network GetNetworkBySchedule(Schedule schedule)
        {
            // The grid is looked up by the network_id stored on the schedule's row.
            DataTable table = Select("SELECT * FROM " + GridsListTable + " WHERE id = (SELECT network_id FROM schedules WHERE id = @scheduleId)",
                new Dictionary<string, object> { { "scheduleId", schedule.Id } });
            // If the schedule row has a null network_id or no grid matches, the subquery gives no
            // row, the result table is empty and Rows[0] throws.
            return RowToNetwork(table.Rows[0]);
        }

        public List<Network> GetNetworks()
        {
            // Loads all grids, then keeps only those the user may access.
            List<Network> ret = GetAllRows(GridsListTable,RowToNetwork);
            ret = CheckAvailableNetworks(ret);
            return ret;
        }

        /// <summary>
        /// Only id and name are read; the grid's other columns are ignored.
        /// </summary>
        private static Network RowToNetwork(DataRow row)
        {
            int id = ((int)row["id"]);

            Network network = new Network(id);
            network.Name = (string)row["name"];

            return network;
        }

        /// <summary>
        /// Unlike CheckAvailableSchedules, this filter always runs, whatever
        /// Component.CheckPermissions says. The resource checked is the grid's numeric id as text,
        /// under the "Network" kind.
        /// </summary>
        private List<Network> CheckAvailableNetworks(List<Network> networks)
        {
            networks.RemoveAll(network => !Solrovan.Sys.Administration.CheckPermission(RIGHTS.ACC_RESOURCE_ACCESS, network.Id.ToString(), "Network"));
            return networks;
        }
        #endregion
        #region TariffScales

        public int AddTariffScale(TariffScale tariffScale)
        {
            return ExecuteInsertQuery(TariffScalesTable, GetTariffScaleParams(tariffScale));
        }

        public void DeleteTariffScale(TariffScale tariffScale)
        {
            // Deletes only the scale row. Step-tariffing rows keyed by tariff_scales_id are
            // removed separately through DeleteStepTariffingScale.
            ExecuteDeleteQuery(TariffScalesTable, "id = " + tariffScale.Id);
        }

        public void UpdateTariffScale(TariffScale tariffScale)
        {
            // Rewrites every column that GetTariffScaleParams produces, including the fixed type
            // and schedules_id values of 0.
            ExecuteUpdateQuery(TariffScalesTable,
                               "id = " + tariffScale.Id,
                               GetTariffScaleParams(tariffScale));
        }

        public void SetDefaultPaymentType(int tariffScaleId, int paymentTypeId)
        {
            // Writes only default_payment_type_id and leaves the scale's other columns as stored.
            ExecuteUpdateQuery(TariffScalesTable,
                                "id = " + tariffScaleId,
                                new Dictionary<string, object> { { "default_payment_type_id", paymentTypeId } });
        }
        /// <summary>
        /// Возвращает тарифную шкалу
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public TariffScale GetTariffScale(int id)
        {
            // Each id is read from the database once per accessor and then served from
            // tariffScaleCache. A cached object is returned as it is until ClearTatiffScaleCache
            // empties the cache.
            if (!tariffScaleCache.ContainsKey(id))
            {
                // Rows with a null network_id are excluded, the same condition the parameterless
                // GetTariffScales uses.
                DataTable table = Select(@"SELECT * FROM mp_tariff_scales WHERE network_id is not NULL and id = " + id);
                if (table.Rows.Count != 0)
                {
                    tariffScaleCache.Add(id, RowToTariffScale(table.Rows[0]));
                }
            }

            return tariffScaleCache[id];
        }

        /// <summary>
        /// Counts rows whose name equals the given text exactly. A null name gives 0 without a
        /// query.
        /// </summary>
        public int CheckTariffScaleCountByName(string name)
        {
            if (name == null)
            {
                return 0;
            }
            // Doubling each single quote keeps the name one SQL string literal. For example,
            // Rock'n'Roll is sent as 'Rock''n''Roll'.
            DataTable table = Select($"SELECT * FROM mp_tariff_scales WHERE name = '{name.Replace("'", "''")}'");
            if (table != null)
                return table.Rows.Count;
            return 0;
        }

        public List<TariffScale> GetTariffScales(bool check_in_used=false)
        {
            // check_in_used is passed to RowToTariffScale for every row. When it is true, each row
            // costs one more IsTariffScaleUsed query.
            return GetAllRows<TariffScale>(TariffScalesTable, (DataRow r) => { return RowToTariffScale(r, check_in_used); }, "network_id is not NULL");
        }

        public List<TariffScale> GetTariffScales(Network network, bool check_in_used=false)
        {
            // Filters only by grid id, so no separate null check on network_id is needed here.
            return GetAllRows<TariffScale>(TariffScalesTable, (DataRow r) => { return RowToTariffScale(r, check_in_used); }, "network_id = " + network.Id);
        }

        /// <summary>
        /// ExchangeRate is stored as an integer count of hundredths. For example, 1.2345 × 100 =
        /// 123.45 rounds to 123. Math.Round on a decimal rounds ties to even, so 0.125 becomes 12.5
        /// and then 12. The type and schedules_id columns are always written as 0.
        /// </summary>
        private static Dictionary<string, object> GetTariffScaleParams(TariffScale tariffScale)
        {
            return new Dictionary<string, object>
                {
                    {"name", tariffScale.Name},
                    {"begin_date", tariffScale.BeginDate},
                    {"end_date", tariffScale.EndDate},
                    {"type", 0},
                    {"max_persent", tariffScale.MaxDiscountPercent},
                    {"exchange", Math.Round(tariffScale.ExchangeRate * 100)},
                    {"network_id", tariffScale.Network.Id},
                    {"schedules_id", 0},
                    {"default_scale", tariffScale.DefaultScale},
                    {"max_bonus_spots", tariffScale.MaxBonusSpots},
                    {"default_payment_type_id", tariffScale.DefaultPaymentTypeId},
                    {"hide", tariffScale.Hidden}
                };
        }

        /// <summary>
        /// Each call runs a GetNetwork query for the scale's grid, and an IsTariffScaleUsed query
        /// when check_in_used is true. Loading a list of N scales therefore adds N or 2N queries.
        /// </summary>
        private TariffScale RowToTariffScale(DataRow row, bool check_in_used=false)
        {
            int id = ((int)row["id"]);

            // The accessor itself is passed to the new TariffScale.
            TariffScale tariffScale = new TariffScale(id, this);

            tariffScale.Name = row.IsNull("name") ? "" : (string)row["name"];
            tariffScale.Network = GetNetwork(((int)row["network_id"]));
            tariffScale.BeginDate = (DateTime)row["begin_date"];
            tariffScale.EndDate = row.IsNull("end_date") ? (DateTime?)null : (DateTime)row["end_date"];
            // The column arrives as a short, so the percent is always a whole number when read
            // back.
            tariffScale.MaxDiscountPercent = (decimal)((short)row["max_persent"]);
            // Reverses the ×100 storage: 123 becomes 1.23. The cast to decimal before dividing
            // keeps the fraction that integer division would drop.
            tariffScale.ExchangeRate = ((decimal)((int)row["exchange"]))/100;
            tariffScale.DefaultScale = ((bool)row["default_scale"]);
            tariffScale.MaxBonusSpots = (row.IsNull("max_bonus_spots") ? "" : (string)row["max_bonus_spots"]);
            if (check_in_used) {
                tariffScale.InUse = IsTariffScaleUsed(tariffScale);
            }

            // A null or empty name falls back to the begin date as short date text in the current
            // culture.
            if (string.IsNullOrEmpty(tariffScale.Name))
            {
                tariffScale.Name = tariffScale.BeginDate.ToShortDateString();
            }

            // When default_payment_type_id or hide is null, the property keeps the value
            // TariffScale's constructor gave it.
            if (!row.IsNull("default_payment_type_id"))
            {
                tariffScale.DefaultPaymentTypeId = (int)row["default_payment_type_id"];
            }

            if (!row.IsNull("hide"))
            {
                tariffScale.Hidden = (bool)row["hide"];
            }

            return tariffScale;
        }
        /// <summary>
        /// Returns Count  of TariffScale
        /// </summary>
        /// <returns>count of tariff scales</returns>
        public Int32 TatiffScaleCount()
        {
            // Counts every row, including those with a null network_id that GetTariffScale and the
            // parameterless GetTariffScales skip.
            return Convert.ToInt32(SelectScalar(@"SELECT COUNT(*) FROM mp_tariff_scales", null));
        }

        public void ClearTatiffScaleCache()
        {
            // After this, the next GetTariffScale for each id reloads it from the database.
            tariffScaleCache.Clear();
        }
        #endregion


        #region Step tariffing
        public int AddStepTariffingScale(StepTariffingItem stepTariffingItem)
        {
            return ExecuteInsertQuery(StepTariffingTable, GetStepTariffingScaleParams(stepTariffingItem));
        }

        /// <summary>
        /// This overload and the int one delete every step of a scale by tariff_scales_id. The
        /// StepTariffingItem overload deletes one step by its own id.
        /// </summary>
        public void DeleteStepTariffingScale(TariffScale tariffScale)
        {
            ExecuteDeleteQuery(StepTariffingTable, "tariff_scales_id = " + tariffScale.Id);
        }

        public void DeleteStepTariffingScale(int tariffScaleId)
        {
            ExecuteDeleteQuery(StepTariffingTable, "tariff_scales_id = " + tariffScaleId);
        }

        public void DeleteStepTariffingScale(StepTariffingItem stepTariffingItem)
        {
            ExecuteDeleteQuery(StepTariffingTable, "id = " + stepTariffingItem.Id);
        }

        public void UpdateStepTariffingScale(StepTariffingItem stepTariffingItem)
        {
            ExecuteUpdateQuery(StepTariffingTable,
                               "id = " + stepTariffingItem.Id,
                               GetStepTariffingScaleParams(stepTariffingItem));
        }
        /// <summary>
        /// Returns the steps of one scale in the order GetAllRows yields them; they are not sorted
        /// by duration here.
        /// </summary>
        public List<StepTariffingItem> GetStepTariffingList(int tariffScaleId)
        {
            string filterString = string.Format("tariff_scales_id = {0}", tariffScaleId);
            return GetAllRows<StepTariffingItem>(StepTariffingTable, RowToStepTariffing, filterString);
        }

        /// <summary>
        /// The parameters omit id, so the same dictionary works for insert and for update by id.
        /// </summary>
        private static Dictionary<string, object> GetStepTariffingScaleParams(StepTariffingItem stepTariffingItem)
        {
            return new Dictionary<string, object>
                {
                    {"tariff_scales_id", stepTariffingItem.TariffScaleId},
                    {"min_spot_duration", stepTariffingItem.MinDuration},
                    {"max_spot_duration", stepTariffingItem.MaxDuration},
                    {"ratio", stepTariffingItem.Ratio}
                };
        }

        /// <summary>
        /// The duration columns are read as shorts and widened to decimal; ratio is read as a
        /// decimal directly.
        /// </summary>
        private StepTariffingItem RowToStepTariffing(DataRow row)
        {
            int id = ((int)row["id"]);

            return new StepTariffingItem(id)
                       {
                           TariffScaleId = ((int) row["tariff_scales_id"]),
                           MinDuration = ((decimal)((short)row["min_spot_duration"])),
                           MaxDuration = ((decimal)((short)row["max_spot_duration"])),
                           Ratio = ((decimal)row["ratio"])
                       };
        }
        #endregion
        #region Organization

        public int AddOrganization(Organization org)
        {
            return ExecuteInsertQuery(OrganizationsTable, GetOrganizationParams(org));
        }

        public void DeleteOrganization(Organization org)
        {
            ExecuteDeleteQuery(OrganizationsTable, "id = " + org.Id);
        }

        public void UpdateOrganization(Organization org)
        {
            ExecuteUpdateQuery(OrganizationsTable,
                               "id = " + org.Id,
                               GetOrganizationParams(org));
        }

        public List<Organization> GetOrganizations(Covenantee covenantee)
        {
            return GetAllRows<Organization>(OrganizationsTable, RowToOrganization, "covenantees_id = " + covenantee.Id);
        }

        public List<Organization> GetSimpleOrganizations()
        {
            return GetAllRows<Organization>(OrganizationsTable, RowToOrganizationSimple);
        }

        /// <summary>
        /// last_sync is included only when LastSync has a value; otherwise the column is left out
        /// of the insert or update.
        /// </summary>
        private static Dictionary<string, object> GetOrganizationParams(Organization org)
        {
            Dictionary<string, object> ret = new Dictionary<string, object>();
            ret.Add("name", org.Name);
            ret.Add("covenantees_id", org.Covenantee.Id);
            if (org.LastSync.HasValue) {            
                ret.Add("last_sync", org.LastSync);
            }
            return ret;
        }

        /// <summary>
        /// Full variant: it resolves the Covenantee through GetCovenantee for each row and reads
        /// last_sync when it is not null.
        /// </summary>
        private Organization RowToOrganization(DataRow row)
        {
            int id = ((int)row["id"]);

            Organization org = new Organization(id);
            org.Name = (string)row["name"];
            org.Covenantee = GetCovenantee((int)row["covenantees_id"]);
            if (!row.IsNull("last_sync"))
            {
                org.LastSync = (DateTime)row["last_sync"];
            }
            return org;
        }

        /// <summary>
        /// Light variant: the Covenantee is built from its id alone, with no lookup, and last_sync
        /// is not read.
        /// </summary>
        private Organization RowToOrganizationSimple(DataRow row)
        {
            int id = ((int)row["id"]);

            Organization org = new Organization(id);
            org.Name = (string)row["name"];
            org.Covenantee = new Covenantee((int)row["covenantees_id"]);
            return org;
        }

        #endregion

        #region Closed Day

        public void AddClosedDay(ClosedDay closedDay)
        {
            // The insert is wrapped in if not exists on closed_day and network_id, so adding the
            // same day for the same grid again adds no second row. shedule_id is always written as
            // 0.
            string query = string.Format("if not exists(select *from {0} where closed_day=@closed_day and network_id=@network_id) ", ClosedDaysTable);
            query += "begin ";
            query += string.Format("insert into {0} (network_id, closed_day, shedule_id) values(@network_id, @closed_day, 0) ", ClosedDaysTable);
            query += "end";
            // Both values go in as named parameters from GetClosedDayParams rather than as text in
            // the query.
            SafeExecuteQuery(query,GetClosedDayParams(closedDay));
        }

        public void DeleteClosedDay(ClosedDay closedDay)
        {
            ExecuteDeleteQuery(ClosedDaysTable, "id = " + closedDay.Id);
        }

        public List<ClosedDay> GetClosedDays(int networkId)
        {
            // Returns every closed day stored for one grid.
            return GetAllRows<ClosedDay>(ClosedDaysTable, RowToClosedDay, "network_id = " + networkId);
        }

        private static Dictionary<string, object> GetClosedDayParams(ClosedDay closedDay)
        {
            return new Dictionary<string, object>
                {
                    {"network_id", closedDay.NetworkId},
                    {"closed_day", closedDay.Day}
                };
        }

        private ClosedDay RowToClosedDay(DataRow row)
        {
            return new ClosedDay
            {
                Id = (int)row["id"],
                NetworkId = (int)row["network_id"],
                Day = (DateTime)row["closed_day"]
            };
        }

        #endregion

        #region users

        /// <summary>
        /// Afterwards, the next GetUser for each id reloads the user and their groups.
        /// </summary>
        public void ClearUsersCache()
        {
            usersCache.Clear();
        }
        /// <summary>
        /// Users are cached by id with their groups already added. The first call for an id runs
        /// two queries, one for the user row and one for its groups. If the id is unknown, Rows[0]
        /// throws before anything is cached.
        /// </summary>
        public User GetUser(int id)
        {
            if (!usersCache.ContainsKey(id)) 
            {
                DataTable table = Select(@"SELECT * FROM " + UsersTable + @" WHERE id = " + id);
                User user = RowToUser(table.Rows[0]);
                FillUserGroups(user);
                usersCache.Add(id, user);
            }
            return usersCache[id];
        }

        /// <summary>
        /// Returns only users for which BelongToPredefinedGroup is true after their groups are
        /// loaded. Each user costs one group query. Users returned here are not added to
        /// usersCache.
        /// </summary>
        public List<User> GetUsers()
        {
            List<User> users = GetAllRows<User>(UsersTable, RowToUser);
            List<User> ret = new List<User>();
            foreach (User user in users) {
                FillUserGroups(user);
                if (user.BelongToPredefinedGroup())
                {
                    ret.Add(user);
                }
            }
            return ret;
                   
        }

        /// <summary>
        /// Adds each group from GetGroupsOfUser to the user in query order.
        /// </summary>
        private void FillUserGroups(User user)
        {
            List<UserGroup> groups = GetGroupsOfUser(user);
            foreach (UserGroup group in groups)
            {
                user.AddToGroup(group);
            }
        }

        private static User RowToUser(DataRow row)
        {
            int id = ((int)row["id"]);
            // description is read with an as cast, so a DBNull gives null. login and fullname are
            // cast directly and must be non-null.
            return new User(id) { Login = ((string)row["login"]), 
                                  FullName = ((string)row["fullname"]),
                                  Description = row["description"] as string
            };
        }

        public List<UserGroup> GetGroupsOfUser(User user)
        {
            // Joins through user_group to return only the groups linked to this user's id.
            string sql = @"SELECT groups.id, groups.str_id, groups.name
                  FROM groups INNER JOIN
                       user_group ON groups.id = user_group.group_id
                  WHERE user_group.user_id = " + user.Id;
            DataTable table = Select(sql);
            return ConvertRows<UserGroup>(table, RowToUserGroup);
        }

        private static UserGroup RowToUserGroup(DataRow row)
        {
            int id = (int)row["id"];
            string str_id = row["str_id"] as string;	
            // Trim strips surrounding spaces from str_id. A null str_id uses the id-only
            // constructor.
            UserGroup group = (str_id != null) ? new UserGroup(id, str_id.Trim()) : new UserGroup(id);
            group.Name = (string) row["name"];

            return group;
        }
        #endregion

        #region PaymentType
        /// <summary>
        /// Seeds the five built-in payment ways, each with its default color, only when the table
        /// is empty. If any row exists, nothing is added, even if some built-ins are absent.
        /// </summary>
        public void SetDefaultPayments()
        {
            List<PaymentType> paymentTypes = GetPaymentTypes();
            if (paymentTypes.Count > 0)
            {
                return; // if we have some, use it
            }
            AddPaymentType(new PaymentType(Properties.Resources.Str_Barter, MediaPlannerUtils.GetPaymentTypeDefaultColor(PaymentWay.Barter)));
            AddPaymentType(new PaymentType(Properties.Resources.Str_Promo, MediaPlannerUtils.GetPaymentTypeDefaultColor(PaymentWay.Promo)));
            AddPaymentType(new PaymentType(Properties.Resources.Str_Agency, MediaPlannerUtils.GetPaymentTypeDefaultColor(PaymentWay.Agency)));
            AddPaymentType(new PaymentType(Properties.Resources.Str_DirectSale, MediaPlannerUtils.GetPaymentTypeDefaultColor(PaymentWay.DirectSale)));
            AddPaymentType(new PaymentType(Properties.Resources.Str_RegionalSale, MediaPlannerUtils.GetPaymentTypeDefaultColor(PaymentWay.RegionalSale)));
        }

        public int AddPaymentType(PaymentType paymentType)
        {
            return ExecuteInsertQuery(PaymentTypesTable, GetPaymentTypeParams(paymentType));
        }

        public void UpdatePaymentType(PaymentType paymentType)
        {
            ExecuteUpdateQuery(PaymentTypesTable,
                               "id = " + paymentType.Id,
                               GetPaymentTypeParams(paymentType));
        }

        public void DeletePaymentType(PaymentType paymentType)
        {
            ExecuteDeleteQuery(PaymentTypesTable, "id = " + paymentType.Id);
        }

        public List<PaymentType> GetPaymentTypes()
        {
            return GetAllRows<PaymentType>(PaymentTypesTable, RowToPaymentType);
        }

        /// <summary>
        /// An id with no row gives a new DirectSale-named, white PaymentType that was not read from
        /// the table, instead of null.
        /// </summary>
        public PaymentType GetPaymentType(short id)
        {
            
            List<PaymentType> paymentTypes=GetAllRows<PaymentType>(PaymentTypesTable, RowToPaymentType, string.Format("id={0}", id));
            if (paymentTypes.Count==0){
                return new PaymentType(MediaPlannerUtils.PaymentWayToString(PaymentWay.DirectSale),Color.White);
            }
            return paymentTypes[0];
        }

        private static Dictionary<string, object> GetPaymentTypeParams(PaymentType paymentType)
        {
            // The color is stored as its 32-bit ARGB int; RowToPaymentType turns it back with
            // Color.FromArgb.
            return new Dictionary<string, object>
                {
                    {"name", paymentType.Name},
                    {"color", paymentType.Color.ToArgb()}
                };
        }

        /// <summary>
        /// id is read as a short. A null color falls back to the default color of the PaymentWay
        /// whose value equals the id. Any exception inside the try is swallowed, leaving Color as
        /// PaymentType's constructor set it.
        /// </summary>
        private static PaymentType RowToPaymentType(DataRow row)
        {
            PaymentType type = new PaymentType();

            type.Id = (short)row["id"];
			type.Name = (string)row["name"];
            try
            {
                if (!row.IsNull("color"))
                {
                    type.Color = Color.FromArgb((int) row["color"]);
                }
                else
                {
                    type.Color = MediaPlannerUtils.GetPaymentTypeDefaultColor((PaymentWay)type.Id);
                }
            }
            catch
            { 
            }

            return type;
        }
        #endregion

        #region Spot types

        /// <summary>
        /// заполняем таблицу типов DefaultSpotShowTypes если она пуста.
        /// </summary>
        /// <exception cref="Exception">Исключение в случае ошибки получения типов.</exception>
        public void SetDefaultSpotTypes()
        {
            // The loaded list is stored on component first, so it is set even when no seeding
            // happens. After seeding, the in-memory default list replaces it.
            component.SpotShowTypes = GetSpotShowTypes();
            if (component.SpotShowTypes.Count > 0) {
                return;
            }
            // Each default is inserted one at a time in list order; AddSpotType's return value is
            // not kept.
            List<SpotShowType> defaultTypes = SpotShowTypes.DefaultSpotShowTypes;
            foreach (SpotShowType ssType in defaultTypes) {
                AddSpotType(ssType);
            }
            component.SpotShowTypes = defaultTypes;
        }

        /// <summary>
        /// Counts phonograms whose template_type equals the numeric value of the type's Template;
        /// any count above zero means the type is in use. A null type, no result row or a count
        /// that fails to convert gives false.
        /// </summary>
        public bool SpotTypeUsedInMediaplans(SpotShowType spotShowType)
        {
            if (spotShowType == null)
            {
                return false;
            }
            DataTable table =
                ExecuteQuery($"select count(*) as cnt from mp_phonograms where template_type = {(int)spotShowType.Template}");
            if (table.Rows.Count == 0)
            {
                return false;
            }
            DataRow reader = table.Rows[0];
            if (reader == null)
            {
                return false;
            }
            int count = 0;
            try
            {
                count = Convert.ToInt32(reader["cnt"]);
            }
            catch{}
            return count > 0;
        }

        /// <summary>
        /// Same pattern as SpotTypeUsedInMediaplans, but it matches base cost rows on show_type
        /// against the type's ShowType.
        /// </summary>
        public bool SpotTypeUsedInBaseCosts(SpotShowType spotShowType)
        {
            if (spotShowType == null)
            {
                return false;
            }
            DataTable table =
                ExecuteQuery($"select count(*) as cnt from {BaseCostsTable} where show_type = {spotShowType.ShowType}");
            if (table.Rows.Count == 0)
            {
                return false;
            }
            DataRow reader = table.Rows[0];
            if (reader == null)
            {
                return false;
            }
            int count = 0;
            try
            {
                count = Convert.ToInt32(reader["cnt"]);
            }
            catch { }
            return count > 0;
        }

        public int AddSpotType(SpotShowType spotShowType)
        {
            return ExecuteInsertQuery(SpotTypesTable, GetSpotShowTypeParams(spotShowType));
        }

        public void UpdateSpotType(SpotShowType spotShowType)
        {
            ExecuteUpdateQuery(SpotTypesTable,
                               "id = " + spotShowType.Id,
                               GetSpotShowTypeParams(spotShowType));
        }

        public void DeleteSpotType(SpotShowType spotShowType)
        {
            ExecuteDeleteQuery(SpotTypesTable, "id = " +  spotShowType.Id);
        }

        public List<SpotShowType> GetSpotShowTypes()
        {
            return GetAllRows<SpotShowType>(SpotTypesTable, RowToSpotShowType);
        }
      
        /// <summary>
        /// The parameters omit id, so the same dictionary serves AddSpotType and UpdateSpotType.
        /// </summary>
        private Dictionary<string, object> GetSpotShowTypeParams(SpotShowType spotShowType)
        {
            return new Dictionary<string, object>
                {
                    {"show_type", spotShowType.ShowType},
                    {"name", spotShowType.Name},
                    {"system_type", spotShowType.SystemType},
                    {"template", spotShowType.Template}
                };
        }

        /// <summary>
        /// A template number not defined in SpotType loads as SpotType.Standard instead of failing.
        /// system_type goes through Convert.ToBoolean, so a numeric 0 or 1 value is accepted as
        /// well as a boolean.
        /// </summary>
        private SpotShowType RowToSpotShowType(DataRow row)
        {
            int spotTypeInt = (int)row["template"];
            SpotType spotType = Enum.IsDefined(typeof(SpotType), spotTypeInt) ? (SpotType)spotTypeInt : SpotType.Standard;
            SpotShowType spotTypeObj = new SpotShowType((int)row["id"], (int)row["show_type"], (string)row["name"], Convert.ToBoolean(row["system_type"]), spotType);
            return spotTypeObj;
        }
        #endregion
    }
}
