/*
 * Reads and changes media-plan data in the database: position attributes and base positions
 * filtered by schedule, plan, version, network and period, organizations, plan moves and copies,
 * phonogram durations, lock records and spot counts. Reads either pass a WHERE fragment and a row
 * converter to GetAllRows, or run Select/ExecuteQuery and map the returned DataTable row by row.
 * Writes build one parameterized T-SQL batch and send it through SafeExecuteQuery. MoveMediaPlan
 * changes the passed MediaPlan object as well as the database and then empties the shared
 * mediaPlansCache, which the reload and clear methods below also manage.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;

using MediaPlanner.Collections;
using MediaPlanner.ObjectModel;

namespace MediaPlanner.DataAccess {
    public partial class MediaPlanDBAccessor : IDisposable {
        /// <summary>
        /// Получение позиций плана по расписанию
        /// </summary>
        public List<PositionAttribute> GetPositions(int schedule_id) {
            // Returns every replacement row of the schedule, each converted by
            // RowToPositionAttribute; the schedule id is concatenated straight into the filter
            // text.
            List<PositionAttribute> collection = GetAllRows(PositionReplacementTable,
                RowToPositionAttribute, "schedules_id = " + schedule_id);
            return collection;
        }

        /// <summary>
        /// Keeps only replacement rows whose position has the given version, except that version 2
        /// leaves out the version condition so positions of any version match.
        /// </summary>
        public List<PositionAttribute> GetPositions(int schedule_id, int version) {
            string filter = "schedules_id = " + schedule_id + " and " +
                            "position_id in (select id " +
                            "from mp_positions ";
            // Example: schedule 5, version 1 gives "schedules_id = 5 and position_id in (select id
            // from mp_positions where version=1)"; with version 2 the subquery becomes "select id
            // from mp_positions )".
            if (version != 2) {
                filter += "where version=" + version;
            }

            // The closing parenthesis is appended after the optional where clause so the subquery
            // is closed in both branches.
            filter += ")";

            List<PositionAttribute> collection = GetAllRows(PositionReplacementTable,
                RowToPositionAttribute, filter);
            return collection;
        }

        /// <summary>
        /// Same as the two-argument overload but the subquery also requires the position to belong
        /// to mediaplan_id; version 2 again drops only the version condition, not the plan
        /// condition.
        /// </summary>
        public List<PositionAttribute> GetPositions(int schedule_id, int mediaplan_id, int version) {
            string filter;
            if (version != 2) {
                filter = string.Format(@"schedules_id = {0} and position_id in (select id from mp_positions where mediaplans_id={1} and version={2})", schedule_id, mediaplan_id, version);  
            }
            else {
                filter = string.Format(@"schedules_id = {0} and position_id in (select id from mp_positions where mediaplans_id={1})", schedule_id, mediaplan_id);
            }
            

            List<PositionAttribute> collection = GetAllRows(PositionReplacementTable,
                RowToPositionAttribute, filter);
            return collection;
        }

        /// <summary>
        /// Every row of PositionsTable with no filter, converted by RowToPosition.
        /// </summary>
        public List<Position> GetBasePositions() {
            return GetAllRows(PositionsTable, RowToPosition);
        }

        /// <summary>
        /// Only positions whose version equals the argument exactly; unlike GetPositions, 2 gets no
        /// special handling here.
        /// </summary>
        public List<Position> GetBasePositions(Int32 version) {
            return GetAllRows(PositionsTable, RowToPosition, string.Format("version = {0}", version));
        }

        public List<Position> GetBasePositions(string positonIds) {
            // positonIds is a comma-separated id text that is passed through ToSafeIdList before
            // being placed inside the IN list.
            return GetAllRows(PositionsTable, RowToPosition, string.Format("id in ({0})", ToSafeIdList(positonIds)));
        }

        /// <summary>
        /// Получение атрибутов позиций плана по сети и периоду трансляции
        /// </summary>
        public Dictionary<int, List<PositionAttribute>> GetPositionsAttribute(int networkId, DateTime begDate, DateTime endDate) {
            // Keyed by position id; each value holds all replacement rows found for that position.
            Dictionary<int, List<PositionAttribute>> result = new Dictionary<int, List<PositionAttribute>>();

            Dictionary<string, object> parms = new Dictionary<string, object>();
            parms.Add("beginDate", begDate);
            parms.Add("endDate", endDate);
            parms.Add("netId", networkId);

            // The batch first picks the network's plans whose period touches the requested one:
            // starting inside it, ending inside it, or covering it entirely; e.g. for a range 10
            // to 20, a plan 5 to 25 matches only by the third condition. It then keeps positions
            // of those plans dated inside the range and returns their replacement rows.
            DataTable retVal = Select(@"
                DECLARE @Mediadlans TABLE(id int)
		
                INSERT @Mediadlans (id)
                select id from mp_mediaplans where network_id=@netId and ((begin_date >= @beginDate and begin_date <= @endDate) or (end_date >= @beginDate and end_date <= @endDate) or (begin_date <= @beginDate and end_date >= @endDate))

                DECLARE @Positions TABLE(id int)

                INSERT @Positions (id)
                select id from mp_positions where date >= @beginDate and date <= @endDate and mediaplans_id in (select id from @Mediadlans)

                SELECT pr.* from mp_position_replacement as pr inner join @Positions as pos on pos.id = pr.position_id", parms);

            // A position with rows for several schedules collects several entries in its list;
            // positions without replacement rows get no key at all.
            foreach (DataRow row in retVal.Rows) {
                PositionAttribute pa = RowToPositionAttribute(row);
                Int32 position_id = pa.PositionId;

                if (!result.ContainsKey(position_id)) {
                    result.Add(position_id, new List<PositionAttribute>());
                }

                result[position_id].Add(pa);
            }

            return result;
        }

        /// <summary>
        /// Получение организации для рекламодателя по умолчанию
        /// </summary>
        public Organization GetDefaultOrganization(Covenantee covenantee) {
            // Organizations that have a LastSync value are preferred, and among them the one
            // synced most recently is returned.
            List<Organization> organizations = GetOrganizations(covenantee);
            List<Organization> filtered = organizations.Where(x => x.LastSync.HasValue).ToList();

            if (filtered.Count > 0) {
                return filtered.OrderByDescending(x => x.LastSync).FirstOrDefault();
            }
            else {
                // When none has been synced the first organization in the returned order is used;
                // an empty list yields the default value.
                return organizations.FirstOrDefault();
            }
        }

        /// <summary>
        /// Получение организации по идентификатору
        /// </summary>
        public Organization GetOrganization(int id) {
            // The id is concatenated into the query; only the first returned row is converted, and
            // no row gives null.
            DataTable retVal = Select("SELECT * FROM mp_organizations WHERE id = " + id);

            if (retVal.Rows.Count == 0)
                return null;

            return RowToOrganization(retVal.Rows[0]);
        }

        /// <summary>
        /// Moves a plan to another schedule, network, start date or contractor in one batch, and
        /// changes only the parts whose new value differs from the plan's current one. Each
        /// difference sets a flag parameter and updates the MediaPlan object before the batch runs,
        /// so the object already holds the new values afterwards.
        /// </summary>
        public void MoveMediaPlan(MediaPlan mediaPlan, Covenantee covenantee, Network network, Schedule schedule, DateTime mp_date_time) {
                // Four independent blocks, each run only when its flag parameter is 1. The
                // schedule block drops the plan's multi-schedule rows and moves its replacement
                // rows, the plan row and its used discounts from the old schedule to the new one.
                // The date block shifts every position date of the plan by date_offset days.
                string queryBatch = @"
                    if @change_schedule = 1
                    begin
                        DELETE from mp_mediaplan_scheds where mediaplan_id=@mp_id
	                    UPDATE mp_position_replacement SET schedules_id=@new_schedule_id WHERE schedules_id=@old_schedule_id and position_id in (select id from mp_positions WHERE mediaplans_id=@mp_id)
	                    UPDATE mp_mediaplans SET schedules_id=@new_schedule_id WHERE id=@mp_id
                        UPDATE mp_used_discounts SET schedule_id=@new_schedule_id WHERE mediaplans_id=@mp_id
                    end

                    if @change_network = 1
                    begin
	                    UPDATE mp_mediaplans SET network_id=@network_id WHERE id=@mp_id
                    end

                    if @change_date = 1
                    begin
	                    UPDATE mp_mediaplans SET  begin_date=@begin_date, end_date=@end_date WHERE id=@mp_id
	                    UPDATE mp_positions SET date=DATEADD(day, @date_offset, date) WHERE mediaplans_id=@mp_id
                    end

                    if @change_contractor = 1
                    begin
	                    UPDATE mp_mediaplans SET covenantees_id=@contractor_id WHERE id=@mp_id
	                    UPDATE mp_phonograms SET covenantee_id=@contractor_id WHERE mediaplan_id=@mp_id
                    end";

            // Every parameter the batch refers to is added up front with a neutral value, because
            // the batch text names all of them even in blocks that do not run.
            Dictionary<string, object> parms = new Dictionary<string, object>();
            parms.Add("mp_id", mediaPlan.Id);
            parms.Add("change_schedule", 0);
            parms.Add("change_network", 0);
            parms.Add("change_date", 0);
            parms.Add("change_contractor", 0);
            // The old schedule id is read here, before mediaPlan.Schedule may be replaced further
            // down, so the batch still knows which replacement rows to move.
            parms.Add("old_schedule_id", mediaPlan.Schedule.Id);
            parms.Add("new_schedule_id", schedule.Id);
			parms.Add("network_id", network.Id);
            parms.Add("begin_date", mediaPlan.BeginDate);
            parms.Add("end_date", mediaPlan.EndDate);
            parms.Add("date_offset", 0);
            parms.Add("contractor_id", covenantee.Id);
            
            // The schedule is changed only for Local plans; for other plan types a different
            // schedule argument is ignored.
            if (mediaPlan.PlanType == MediaPlanType.Local && schedule.Id != mediaPlan.Schedule.Id) {
                parms["change_schedule"] = 1;
                mediaPlan.Schedule = schedule;
            }

			if (network.Id != mediaPlan.Network.Id) {
				parms["change_network"] = 1;
				mediaPlan.Network = network;
			}
            
            // The whole plan is shifted and keeps its length. Example: begin 1 March, end 31
            // March, new start 11 March gives diff of 10 days, end 10 April, and every position
            // moves 10 days later; an earlier start gives a negative offset.
            if (mp_date_time != mediaPlan.BeginDate) {
                TimeSpan diff = mp_date_time - mediaPlan.BeginDate;

                mediaPlan.BeginDate = mp_date_time;
                mediaPlan.EndDate = mediaPlan.EndDate.Add(diff);

                parms["change_date"] = 1;
                parms["begin_date"] = mediaPlan.BeginDate;
                parms["end_date"] = mediaPlan.EndDate;
                // Only the whole-day part of diff is passed to DATEADD for the position dates.
                parms["date_offset"] = diff.Days;
            }

            if (covenantee.Id != mediaPlan.Covenantee.Id) {
                parms["change_contractor"] = 1;
                mediaPlan.Covenantee = covenantee;
            }

            SafeExecuteQuery(queryBatch, parms);

            // Clears the whole cache, not only this plan, so any later read of any plan goes back
            // to the database.
            mediaPlansCache.Clear();
        }

        // копирование медиаплана newMediaplanName - имя скопированного медиаплана, copyScheds - копируемые расписания, Version - версия копируемого медиаплана
        public bool CopyMediaPlan(MediaPlan mediaPlan, string newMediaplanName, string copyScheds, int version) {
            // Steps of the batch: insert a new plan row copied from the old one with the new name,
            // cost, released cost and status 1, and take its id from SCOPE_IDENTITY; when mpType
            // is 1, copy the schedule rows for -1 and the chosen schedules; copy all used
            // discounts. A cursor then copies each phonogram and its replacement rows, and a
            // second cursor copies the positions of the requested version, stored as version 0,
            // together with their replacement rows under the new position ids. {0} is the chosen
            // schedule list, substituted in several places.
            string queryBatch = string.Format(@"
                    --1. создание нового медиаплана из старого 
                    insert into mp_mediaplans (users_id, tariff_scales_id, covenantees_id, schedules_id, name, begin_date, 
		                    end_date, modify_date, cost, releasedCost, status, payment_way, reserv_term, reserv_from, prev_status, type, 
		                    network_id, preset_data, description, settings, organization_id)  select users_id, tariff_scales_id, covenantees_id, schedules_id, @newMpName, begin_date, 
		                    end_date, modify_date, @cost, @releasedCost, 1, payment_way, reserv_term, reserv_from, prev_status, type, 
		                    network_id, preset_data, description, settings, organization_id from mp_mediaplans where id = @oldMpId

                    declare @mpId int
                    set @mpId = SCOPE_IDENTITY()

                    -- 2. копирование расписаний из старого мультилокального медиаплана
                    if @mpType = 1
                    begin
						insert into mp_mediaplan_scheds (mediaplan_id, schedule_id, tariff_scales_id) select @mpId, schedule_id, tariff_scales_id from mp_mediaplan_scheds where mediaplan_id = @oldMpId and schedule_id in (-1, {0})
                    end

                    --2.1 копирование используемых скидок из старого медиаплана
                    insert into mp_used_discounts (mediaplans_id, discount_values_id, manager_value, manager_value_f, schedule_id) select @mpId, discount_values_id, manager_value, manager_value_f, schedule_id from mp_used_discounts where mediaplans_id = @oldMpId

                    -- 3.
                    declare @baseSponsorSpotId int
                    declare @id int
                    declare @newPositionId int
                    DECLARE cur CURSOR READ_ONLY FAST_FORWARD FOR SELECT id FROM mp_phonograms where mediaplan_id = @oldMpId
                    OPEN cur

                    DECLARE @localSpots TABLE(id int)

                    FETCH NEXT FROM cur INTO @id
                    WHILE (@@FETCH_STATUS = 0)
                    BEGIN
	                    --скопировать ролик старого медиаплана в новый mp_phonograms
	                    insert into mp_phonograms (ph_id, mediaplan_id, covenantee_id, plan_number, type, text, duration, plan_number_pos, parent_id, placement_method, use_planned_duration, broadcast_id, template_type)
	                    select ph_id, @mpId, covenantee_id, plan_number, type, text, duration, plan_number_pos, parent_id, placement_method, use_planned_duration, broadcast_id, template_type 
	                    from mp_phonograms where id = @id

	                    set @newPositionId = SCOPE_IDENTITY()

                        --для спонсорских прокатов как обычно есть нюанс

                        --сохраняем основной идентификатор спонсорского проката
                        if exists(select *from mp_phonograms where id = @newPositionId and ph_id is NULL and template_type = 1 and parent_id is NULL)
                        begin
                            set @baseSponsorSpotId = @newPositionId
                        end

                        --устанавливаем основной идентификатор спонсорского проката для включающих в него прокатов
                        if exists(select *from mp_phonograms where id = @newPositionId and template_type = 1 and plan_number=0 and parent_id is not NULL)
                        begin
                            update mp_phonograms set parent_id = @baseSponsorSpotId where id = @newPositionId
                        end
                    	

	                    --копировать и обновить замены для мультилокальных медиапланов
	                    if (select COUNT(*) from mp_replacement where new_spot_id=@id and schedule_id in ({0})) = 0
	                        begin
	                    		insert into mp_replacement (schedule_id, spot_id, new_spot_id, used) 
	                    		select schedule_id, @newPositionId, new_spot_id, used
	                    		from mp_replacement where schedule_id in ({0}) and spot_id = @id
	                    	end

	                    if (select COUNT(*) from mp_replacement where new_spot_id=@id and schedule_id in ({0})) = 2
	                        begin
	                    		update mp_replacement set new_spot_id=@newPositionId where id = (select Top 1 id from mp_replacement where new_spot_id=@id and schedule_id in ({0}) order by id desc)
	                        end

	                    FETCH NEXT FROM cur INTO @id
	                    END

	                    CLOSE cur
	                    DEALLOCATE cur

	                    -- 3.

                    --временные таблицы
                    DECLARE @Positions TABLE(id int, mediaplans_id int, users_id int, date datetime, block_number smallint, plan_number smallint, 
	                    first bit, release_date datetime, version int, type int, position int, placementMethod int, released_old bit, released bit, is_bonus bit);
                    
                    insert @Positions(id, mediaplans_id, users_id, date, block_number, plan_number, first, release_date, 
			                    version, type, position, placementMethod, released_old, released, is_bonus)
		                select id, mediaplans_id, users_id, date, block_number, plan_number, first, release_date, 
				                    version, type, position, placementMethod, released_old, released, is_bonus from mp_positions  where mediaplans_id = @oldMpId and version=@Version
				                    
				                    
					DECLARE @PositionReplacement TABLE(id int, position_id int, schedules_id int, release_date datetime, placementMethod int, released bit, is_bonus bit, sort_position int, discounts_enum nvarchar(max));
					
					insert @PositionReplacement(id, position_id, schedules_id, release_date, placementMethod, released, is_bonus, sort_position, discounts_enum)
                    select pr.id as id, pr.position_id as position_id, pr.schedules_id as schedules_id, pr.release_date as release_date, pr.placementMethod as placementMethod, pr.released as released, pr.is_bonus as is_bonus,
                    pr.sort_position as sort_position, pr.discounts_enum as discounts_enum  from mp_position_replacement as pr inner join @Positions as pos on pos.id=pr.position_id and pr.schedules_id in (-1, {0}) 

                    DECLARE cur CURSOR READ_ONLY FAST_FORWARD FOR SELECT id FROM @Positions

                    OPEN cur

                    FETCH NEXT FROM cur INTO @id
                    WHILE (@@FETCH_STATUS = 0)
                    BEGIN
	                    --копировать раскладку менеджера или траффика  извлекаемых расписаний  для нового медиаплана mp_positions
                        insert into mp_positions (mediaplans_id, users_id, date, block_number, plan_number, first, release_date, 
			                    version, type, position, placementMethod, released_old, released, is_bonus)
	                    select @mpId, users_id, date, block_number, plan_number, first, release_date, 
			                    0, type, position, placementMethod, released_old, released, is_bonus
	                    from @Positions where id = @id and version=@Version
                    	
	                    set @newPositionId = SCOPE_IDENTITY()
                    	
	                    --копируем замену в новый медиаплан
	                    insert into mp_position_replacement (position_id, schedules_id, release_date, placementMethod, released, is_bonus, sort_position, discounts_enum) 
	                    select @newPositionId, schedules_id, release_date, placementMethod, released, is_bonus, sort_position, discounts_enum from @PositionReplacement where position_id = @id

                        FETCH NEXT FROM cur INTO @id
                    END

                    CLOSE cur
                    DEALLOCATE cur
            ", ToSafeIdList(copyScheds));
			
			// The parameter names match the @-variables referred to by the batch; Version selects
			// which positions of the old plan are copied.
			Dictionary<string, object> parms = new Dictionary<string, object>();

			parms.Add("oldMpId", mediaPlan.Id);
			// The enum's numeric value is what the batch compares with 1 to decide whether
			// schedule rows are copied.
			parms.Add("mpType", Convert.ToInt32(mediaPlan.PlanType));
			parms.Add("newMpName", newMediaplanName);
			parms.Add("cost", mediaPlan.Cost);
			parms.Add("releasedCost", mediaPlan.ReleasedCost);
			parms.Add("Version", version);
			

			// True when SafeExecuteQuery returns a count above zero.
			return SafeExecuteQuery(queryBatch, parms) > 0;
		}

        /// <summary>
        /// Обновляет продолжительность импортированных роликов на сервере
        /// </summary>
        public void UpdatePhonogramsDuration() {
            // Each phonogram with a matching ph row takes that row's duration; the inner join
            // leaves phonograms without a match unchanged.
            string queryBatch = @"UPDATE m SET m.duration = p.duration FROM mp_phonograms m JOIN ph p ON (m.ph_id = p.id)";
            Query(queryBatch);
        }

        #region Перезагрузка кэша плана

        /// <summary>
        /// Перегрузка медиаплана, очиска его кэшированного значения
        /// </summary>
        public MediaPlan ReloadMediaPlan(int id) {
            // The cached entry is removed before GetMediaPlan is called again for the id.
            mediaPlansCache.Remove(id);
            return this.GetMediaPlan(id, true);
        }

        /// <summary>
        /// Очистка кэша планов
        /// </summary>
        public void ClearMediaPlanCache() {
            // Empties the cache for all plans at once.
            mediaPlansCache.Clear();
        }

        public void ClearMediaPlanCache(Int32 mpId) {
            // An id that is not cached is simply ignored.
            if (!mediaPlansCache.ContainsKey(mpId)) {
                return;
            }

            mediaPlansCache.Remove(mpId);
        }

        #endregion Перезагрузка кэша плана

        public List<LockedMediaplan> GetLockedMediaplans(List<string> objNames) {
            List<LockedMediaplan> localBoxList = new List<LockedMediaplan>();
            Dictionary<string, object> parms = new Dictionary<string, object>();
            string objNameList = ToObjNameParameters(objNames, parms);

            // The TimeSpan is formatted into the query as its text form and compared with the time
            // passed since last_update.
            SafeExecuteQuery(string.Format("DELETE FROM locked_objects WHERE (GETDATE() - last_update) > '{0}' and obj_name in ({1})", new TimeSpan(0, 0, 60), objNameList), parms);

            DataTable localBoxesTable = Select(string.Format("select *from locked_objects where obj_name in ({0})", objNameList), parms);

            foreach (DataRow row in localBoxesTable.Rows) {
                int mpId = 0;
                string objName = (string)row["obj_name"];

                try {
                    // The stored name is split at its last underscore and the suffix is read as
                    // the plan id. Example: "plan_42" gives Id 42 and Name "plan"; a name without
                    // an underscore gives Id 0 and the full name.
                    var idx = objName.LastIndexOf('_');
                    if (idx == -1) {
                        idx = objName.Length;
                    }

                    if (idx != objName.Length) {
                        mpId = Convert.ToInt32(objName.Substring(idx + 1));
                    }

                    // When the suffix is not a number, Convert throws before this line, so the
                    // catch leaves mpId 0 and the name unsplit.
                    objName = objName.Substring(0, idx);
                } catch (Exception) {
                }

                var box = new LockedMediaplan();
                box.Id = mpId;
                // Lock rows carry no schedule, so ScheduleId is always 0.
                box.ScheduleId = 0;
                box.Name = objName;
                box.Owner = (string)row["owner_name"];
                localBoxList.Add(box);
            }

            return localBoxList;
        }

        /// <summary>
        /// Получение количество спотов для планов, входящих в идентификаторы
        /// </summary>
        public Dictionary<int, int> GetSpotsCount(List<int> mediaplanIds, int version) {
            Dictionary<int, int> result = new Dictionary<int, int>();
            // The first part counts plans whose own schedule id is not -1; the second joins the
            // plan's multi-schedule rows and keeps those whose schedule is not -1. UNION removes
            // rows that are exact duplicates.
            string query = string.Format(@"  select mediaplans_id, count(*) as cnt from mp_positions 
                                             inner join mp_mediaplans on mp_mediaplans.id=mp_positions.mediaplans_id
                                             where mediaplans_id in ({0}) and mp_mediaplans.schedules_id<>-1 and version = {1} group by mediaplans_id
                                             union
                                             select mediaplans_id, count(*) as cnt from mp_positions 
                                             left outer join mp_mediaplan_scheds on mp_mediaplan_scheds.mediaplan_id=mp_positions.mediaplans_id
                                             where mp_positions.mediaplans_id in ({0}) and mp_mediaplan_scheds.schedule_id<>-1 and mp_positions.version = {1} group by mediaplans_id"
                                             ,string.Join(",", mediaplanIds.ToArray()), version);

            DataTable retVal = ExecuteQuery(query);

            if (retVal.Rows.Count == 0) {
                return result;
            }

            foreach (DataRow row in retVal.Rows) {
                int mp_id;
                int count;

                try {
                    mp_id = Convert.ToInt32(row["mediaplans_id"]);
                    count = Convert.ToInt32(row["cnt"]);

                    // When both parts return different counts for the same plan, Add throws on the
                    // second key and the catch drops it, so the first row read wins; rows that
                    // fail conversion are skipped the same way.
                    result.Add(mp_id, count);
                } catch {
                }
            }

            return result;
        }

        /// <summary>
        /// Number of positions of one plan with the given version; 0 when no row comes back or the
        /// value cannot be converted.
        /// </summary>
        public int GetSpotsCount(int mediaplanId, int version) {
            int result = 0;
            string query = string.Format("select count(*) as cnt from {0} where mediaplans_id = {1} and version = {2}",
                                         PositionsTable, mediaplanId, version);

            DataTable retVal = ExecuteQuery(query);

            if (retVal.Rows.Count == 0) {
                return result;
            }

            DataRow row = retVal.Rows[0];
            if (row == null) {
                return result;
            }

            try {
                result = Convert.ToInt32(row["cnt"]);
            } catch {
            }

            return result;
        }

        /// <summary>
        /// Like the two-argument overload, but only positions with the given plan_number are
        /// counted.
        /// </summary>
        public int GetSpotsCount(int mediaplanId, int planNumber, int version) {
            int result = 0;
            string query = string.Format("select count(*) as cnt from {0} where mediaplans_id = {1} and plan_number = {2} and version = {3}",
                                         PositionsTable, mediaplanId, planNumber, version);

            DataTable retVal = ExecuteQuery(query);

            if (retVal.Rows.Count == 0) {
                return result;
            }

            DataRow row = retVal.Rows[0];
            if (row == null) {
                return result;
            }

            try {
                result = Convert.ToInt32(row["cnt"]);
            } catch {
            }

            return result;
        }

        /// <summary>
        /// Adds one parameter per name, obj_name0, obj_name1 and so on, and returns their
        /// placeholders joined by commas for an IN list. The keys are fixed by position, so the
        /// dictionary must not already hold them.
        /// </summary>
        private static string ToObjNameParameters(List<string> names, Dictionary<string, object> parms) {
            List<string> placeholders = new List<string>();
            for (int i = 0; i < names.Count; i++) {
                string name = names[i];
                // A name wrapped in single quotes has them removed and doubled quotes undone, e.g.
                // "'a''b_3'" becomes "a'b_3", so pre-quoted names match the stored value.
                if (name != null && name.Length >= 2 && name[0] == '\'' && name[name.Length - 1] == '\'') {
                    name = name.Substring(1, name.Length - 2).Replace("''", "'");
                }

                string key = "obj_name" + i;
                // A null name is bound as DBNull.Value.
                parms.Add(key, (object)name ?? DBNull.Value);
                placeholders.Add("@" + key);
            }

            return string.Join(",", placeholders.ToArray());
        }

    }
}
