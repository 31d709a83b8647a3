using System;
using System.Collections.Generic;
using System.Data;
using MediaPlanner.ObjectModel;
using MediaPlanner.Properties;

namespace MediaPlanner.DataAccess
{
    /// <summary>
    /// Класс обеспечивающий чтение и запись данных из БД
    /// </summary>
    public partial class MediaPlanDBAccessor : IDisposable
    {
        /// <summary>
        /// Извлечь из медиаплана расписание в отдельный медиаплан или в мультилокальный медиаплан
        /// </summary>
        /// <param name="mediaplanId"></param>
        /// <param name="newMediaplanName"></param>
        public bool GoForExtractSchedule(int mediaplanId, string newMediaplanName, string extractScheds, bool extractToMultilocal)
        {
            // The schedule list is spliced into the SQL text three or more times, so ToSafeIdList
            // must reduce it to integers first. The plan id is formatted as an int, while the
            // name, target schedule and type travel as parameters. The new plan copies every
            // column of the old one except schedules_id, name and type, and its cost is copied
            // only after being zeroed. Its id is read with SCOPE_IDENTITY, which reports the last
            // identity created by this batch. Sponsor spots rely on cursor order: a base
            // spot (no ph_id, template_type 1, no parent) must be copied before its children so
            // @baseSponsorSpotId already points at the new base.
            string transaction = string.Format(@"
                    declare @oldMpId int
                    set @oldMpId = {0}

                    --0. сбрасываем стоимость у медиаплана, из которого извлекаем расписания
                    update mp_mediaplans set cost=0, releasedCost=0 where id=@oldMpId

                    --1. создание нового медиаплана mp_mediaplans
                    insert into mp_mediaplans (users_id, tariff_scales_id, covenantees_id, schedules_id, name, begin_date, 
		                    end_date, modify_date, cost, releasedCost, status, payment_way, reserv_term, reserv_from, prev_status, type, 
		                    network_id, preset_data, description, settings, organization_id)  select users_id, tariff_scales_id, covenantees_id, @scheduleId, @newMpName, begin_date, 
		                    end_date, modify_date, cost, releasedCost, status, payment_way, reserv_term, reserv_from, prev_status, @mpType, 
		                    network_id, preset_data, description, settings, organization_id from mp_mediaplans where id = @oldMpId

                    declare @mpId int
                    set @mpId = SCOPE_IDENTITY()

                    -- 2. изменить идентификаторы медиаплана в извлекаемых расписаниях на идентификатор нового медиаплана mp_mediaplan_scheds
                    if @mpType = 1
                        begin
                            update mp_mediaplan_scheds set mediaplan_id = @mpId where mediaplan_id = @oldMpId and schedule_id in ({1})
                        end
                        else
                            delete from mp_mediaplan_scheds where mediaplan_id = @oldMpId and schedule_id in ({1})

                    --2.1 привязка скидок/наценок к новому медиаплану
                    update mp_used_discounts set mediaplans_id=@mpId where mediaplans_id=@oldMpId and schedule_id in ({1})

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
                    	
                        
                        --нужно удалять локальные прокаты, если расписание, для которого они были локализованы перенесли в отдельный медиаплан
                        if exists(select *from mp_replacement where new_spot_id=@id and schedule_id in ({1}))
                        begin
                            INSERT @localSpots(id) select @id
                        end

	                    --перевесить идентификатор (ссылку на замену) ролика старого медиаплана на ролик нового медиаплана
	                    update mp_replacement set spot_id = @newPositionId where spot_id = @id and schedule_id in ({1})
	                    update mp_replacement set new_spot_id = @newPositionId where new_spot_id = @id and schedule_id in ({1})

	                    FETCH NEXT FROM cur INTO @id
                    END

                    -- удаляем локальные прокаты, если расписание, для которого они были локализованы перенесли в отдельный медиаплан
                    delete from mp_phonograms where id in (select id from @localSpots)
                    delete from mp_phonograms where parent_id in (select id from @localSpots)

                    CLOSE cur
                    DEALLOCATE cur


                    -- 3.1 если мы конвертируем расписание мультилокального медиаплана в локальный медиаплан, то нужно позаботиться о заменах, если они есть
                    if @mpType = 0 AND exists(select *from mp_replacement where schedule_id in ({1}) and used=1 and new_spot_id in (select id from mp_phonograms where mediaplan_id=@mpId))
                    BEGIN 
                        
                       DECLARE cur CURSOR READ_ONLY FAST_FORWARD FOR SELECT new_spot_id from mp_replacement where schedule_id in ({1}) and used=1 and spot_id in (select id from mp_phonograms where mediaplan_id = @mpId)
                            OPEN cur
                            
		                        FETCH NEXT FROM cur INTO @id
                                WHILE (@@FETCH_STATUS = 0)
                                BEGIN

                                    declare @oldSpotId int
                                    select @oldSpotId=spot_id from mp_replacement where schedule_id in ({1}) and new_spot_id = @id
                                
			                        update mp_phonograms set plan_number = 
			                        (
				                        select plan_number from mp_phonograms where mediaplan_id=@mpId and id=@oldSpotId
			                        ) where id=@id
                        			
			                        delete from mp_replacement where schedule_id in ({1}) and spot_id = @oldSpotId
			                        delete from mp_phonograms where parent_id=@oldSpotId
			                        delete from mp_phonograms where id=@oldSpotId
                        			
			                        FETCH NEXT FROM cur INTO @id
                                END
                                            
                       CLOSE cur
                       DEALLOCATE cur

                    END



                    -- 4.
                     --временные таблицы
                    DECLARE @Positions TABLE(id int, mediaplans_id int, users_id int, date datetime, block_number smallint, plan_number smallint, 
                    first bit, release_date datetime, version int, type int, position int, placementMethod int, released_old bit, released bit, is_bonus bit);
                    
                    insert @Positions(id, mediaplans_id, users_id, date, block_number, plan_number, first, release_date, 
							                    version, type, position, placementMethod, released_old, released, is_bonus)
	                select id, mediaplans_id, users_id, date, block_number, plan_number, first, release_date, 
							                    version, type, position, placementMethod, released_old, released, is_bonus from mp_positions  where mediaplans_id = @oldMpId
							                    
							                    
					DECLARE @PositionReplacement TABLE(id int, position_id int, schedules_id int, release_date datetime, placementMethod int, released bit, is_bonus bit, sort_position int, discounts_enum nvarchar(max));
					
                    insert @PositionReplacement(id, position_id, schedules_id, release_date, placementMethod, released, is_bonus, sort_position, discounts_enum)
                    select pr.id as id, pr.position_id as position_id, pr.schedules_id as schedules_id, pr.release_date as release_date, pr.placementMethod as placementMethod, pr.released as released, pr.is_bonus as is_bonus, 
                    pr.sort_position as sort_position, pr.discounts_enum as discounts_enum from mp_position_replacement as pr inner join @Positions as pos on pos.id=pr.position_id and pr.schedules_id in (-1, {1}) 
  


                    DECLARE cur CURSOR READ_ONLY FAST_FORWARD FOR SELECT id FROM @Positions

                    OPEN cur

                    FETCH NEXT FROM cur INTO @id
                    WHILE (@@FETCH_STATUS = 0)
                    BEGIN

                
                        --копировать раскладку менеджера и траффика  извлекаемых расписаний  для нового медиаплана mp_positions
                        insert into mp_positions (mediaplans_id, users_id, date, block_number, plan_number, first, release_date, 
							                    version, type, position, placementMethod, released_old, released, is_bonus)
	                    select @mpId, users_id, date, block_number, plan_number, first, release_date, 
							                    version, type, position, placementMethod, released_old, released, is_bonus
	                    from @Positions where id = @id
                    	
	                    set @newPositionId = SCOPE_IDENTITY()
                    	
	                    --копируем замену в новый медиаплан
                        if @mpType = 0
                        begin
	                        insert into mp_position_replacement (position_id, schedules_id, release_date, placementMethod, released, is_bonus, sort_position, discounts_enum) 
	                        select @newPositionId, schedules_id, release_date, placementMethod, released, is_bonus, sort_position, discounts_enum from @PositionReplacement where position_id = @id and schedules_id in ({1})
                        end
                        else
                        begin
	                        insert into mp_position_replacement (position_id, schedules_id, release_date, placementMethod, released, is_bonus, sort_position, discounts_enum) 
	                        select @newPositionId, schedules_id, release_date, placementMethod, released, is_bonus, sort_position, discounts_enum from @PositionReplacement where position_id = @id and schedules_id in (-1, {1})
                        end

                        FETCH NEXT FROM cur INTO @id


                    END

                    CLOSE cur
                    DEALLOCATE cur

                     --удаляем извлеченные записи из старого медиаплана
	                delete from mp_position_replacement where position_id in (select id from @Positions) and schedules_id in ({1})
            ", mediaplanId, ToSafeIdList(extractScheds));

            // Only the values that are not spliced into the text go here, under the names used as
            // @newMpName, @scheduleId and @mpType in the batch.
            Dictionary<string, object> parmSql = new Dictionary<string, object>();
            parmSql.Add("newMpName", newMediaplanName);
            // A multilocal target gets schedules_id -1. A local target gets the extractScheds
            // string as it was passed in, not the filtered list, and it is stored as the new
            // plan's single schedule, so in that case it is expected to hold one id.
            parmSql.Add("scheduleId", extractToMultilocal ? "-1": extractScheds);
            // @mpType is 1 for multilocal and 0 for local. It decides whether the schedule rows
            // are moved to the new plan or deleted, whether the replacement spots are resolved in
            // step 3.1, and whether step 4 also copies the -1 rows of mp_position_replacement.
            parmSql.Add("mpType", Convert.ToInt32(extractToMultilocal));

            // The caller gets true only when SafeExecuteQuery returns a positive number for the
            // whole batch.
            return SafeExecuteQuery(transaction, parmSql) > 0;
        }

        /// <summary>
        /// Преобразовать мультилокальный медиаплан в локальный
        /// </summary>
        /// <param name="mediaplanId"></param>
        /// <param name="transformToScheds"></param>
        /// <param name="tariffScalesId"></param>
        public bool TransformToLocalMediaplan(int mediaplanId, string transformToScheds, int tariffScalesId)
        {
            // {1} becomes the right-hand side of "set @schedId =", so transformToScheds must hold
            // exactly one id. A list such as "3,5" would make the SQL invalid, and an empty value
            // leaves the statement incomplete. Replacement spots with plan_number 0 take their
            // plan_number from the spot they replace, and then every spot listed in mp_replacement
            // is deleted. That final delete looks only at mp_replacement rows of the kept
            // schedule.
            string transaction = String.Format(@"
                declare @mpId int
                set @mpId = {0}

                declare @schedId int
                set @schedId = {1}

                declare @tariffScalesId int
                set @tariffScalesId = {2}

                update mp_mediaplans set schedules_id = @schedId, type = 0, tariff_scales_id=@tariffScalesId, cost=0, releasedCost=0 where id = @mpId

                delete from mp_mediaplan_scheds where mediaplan_id = @mpId

                if exists( select *from mp_replacement where schedule_id = @schedId and spot_id in (select id from mp_phonograms where mediaplan_id = @mpId))
                begin

	                declare @id int
	                declare cur cursor read_only fast_forward for select id from mp_phonograms where mediaplan_id = @mpId and plan_number = 0 and parent_id is NULL
	                open cur

	                fetch next from cur into @id
	                while (@@FETCH_STATUS = 0)
	                begin

	                update mp_phonograms set plan_number = (select plan_number from mp_phonograms where id = (select spot_id from mp_replacement where new_spot_id = @id)) where id = @id

	                fetch next from cur into @id
	                end

	                close cur
	                DEALLOCATE cur

                end

                -- нюанс для спонсорских прокатов
	            delete from mp_phonograms where mediaplan_id = @mpId and parent_id in (select spot_id from mp_replacement where schedule_id = @schedId) 

                delete from mp_phonograms where mediaplan_id = @mpId and id in (select spot_id from mp_replacement where schedule_id = @schedId) 
                delete from mp_position_replacement where position_id in (select id from mp_positions where mediaplans_id = @mpId) and schedules_id <> @schedId
                delete from mp_used_discounts where mediaplans_id = @mpId and schedule_id <> @schedId

            ", mediaplanId, ToSafeIdList(transformToScheds), tariffScalesId);

            // No parameters are sent because the plan id, the schedule id and the tariff scale id
            // are all formatted into the text.
            return SafeExecuteQuery(transaction, new Dictionary<string, object>()) > 0;
        }

        /// <summary>
        /// Преобразовать локальный медиаплан в мультилокальный
        /// </summary>
        /// <param name="mediaplanId"></param>
        /// <param name="transformToSched"></param>
        /// <param name="tariffScaleId"></param>
        public bool TransformToMultiLocalMediaplan(int mediaplanId, string transformToSched, int tariffScaleId)
        {
            // Turns the plan into type 1 with schedules_id -1, registers the chosen schedule and
            // its tariff scale in mp_mediaplan_scheds, and copies each position's row for that
            // schedule to a new row with schedules_id -1. {1} is used both in "set @schedId =" and
            // inside "in (...)", so transformToSched must hold exactly one id. For example, with
            // schedule 5, every row with schedules_id 5 for this plan's positions gets a twin with
            // schedules_id -1.
            string transaction = String.Format(@"
                declare @mpId int
                set @mpId = {0}

                declare @schedId int
                set @schedId = {1}

                declare @tariffScaeId int
                set @tariffScaeId = {2}

                update mp_mediaplans set schedules_id = -1, type = 1 where id = @mpId
                insert into mp_mediaplan_scheds (mediaplan_id, schedule_id, tariff_scales_id) values(@mpId, @schedId, @tariffScaeId)

	            insert into mp_position_replacement (position_id, schedules_id, release_date, placementMethod, released, is_bonus, sort_position, discounts_enum) 
	            select position_id, -1, release_date, placementMethod, released, is_bonus, sort_position, discounts_enum from mp_position_replacement where position_id in (select id from mp_positions where mediaplans_id=@mpId) and schedules_id in ({1})
            ", mediaplanId, ToSafeIdList(transformToSched), tariffScaleId);

            // As in the other transforms, all values are already in the text, so the parameter
            // dictionary is empty.
            return SafeExecuteQuery(transaction, new Dictionary<string, object>()) > 0;
        }
        
        /// <summary>
        /// Добавить еще одно расписание к мультилокальному медиаплану
        /// </summary>
        /// <param name="mediaplanId"></param>
        /// <param name="scheduleId"></param>
        /// <param name="tariffScaleId"></param>
        public bool AddScheduleToMultilocalMediaplan(int mediaplanId, int scheduleId, int tariffScaleId, int cpy_schedule)
        {
            // Every value in this method travels as a parameter, so the batch text below has no
            // placeholders.
            Dictionary<string, object> parmSql = new Dictionary<string, object>();
            parmSql.Add("mp_id", mediaplanId);
            parmSql.Add("schedule_id", scheduleId);
            // cpy_schedule names the existing schedule whose position settings are used as the
            // template for the schedule being added.
            parmSql.Add("cpy_schedule_id", cpy_schedule);
            parmSql.Add("tariff_scale_id", tariffScaleId);

            // The plan's cost is zeroed, the new schedule is registered with its tariff scale, and
            // then every mp_position_replacement row that the template schedule has for this
            // plan's positions is copied under the new schedule id. For example, with template 4
            // and new schedule 9, each row with schedules_id 4 gets a copy with schedules_id 9. If
            // the template has no rows, the schedule is still added but gets no position settings.
            string transaction = @"
                UPDATE mp_mediaplans SET cost=0, releasedCost=0 WHERE id=@mp_id
                INSERT INTO mp_mediaplan_scheds(mediaplan_id, schedule_id, tariff_scales_id) VALUES(@mp_id, @schedule_id, @tariff_scale_id)
                
                INSERT INTO mp_position_replacement (position_id, schedules_id, release_date, placementMethod, released, is_bonus, sort_position, discounts_enum) 
	            SELECT position_id, @schedule_id, release_date, placementMethod, released, is_bonus, sort_position, discounts_enum from mp_position_replacement where position_id in (select id from mp_positions where mediaplans_id=@mp_id) and schedules_id=@cpy_schedule_id
            ";

            // The copy step may insert zero rows, so the returned flag depends on whatever count
            // SafeExecuteQuery reports for the whole batch.
            return SafeExecuteQuery(transaction, parmSql) > 0;
        }

        /// <summary>
        /// Проверка вопросительных ячеек для мультилокального медиаплана
        /// </summary>
        /// <param name="mediaplanId"></param>
        /// <param name="version"></param>
        public List<string> CheckQuestionSpots(int mediaplanId, int version)
        {
            // Collects the plan's schedules into #SchedulesTable. A local plan has no
            // mp_mediaplan_scheds rows, so its own schedules_id is used instead. The query then
            // returns the dates of positions of the given version that have no
            // mp_position_replacement row for any of those schedules, sorted by date. Note that
            // {0} is the version and {1} is the plan id, the reverse of the method's parameter
            // order. Both are ints, so they are formatted straight into the text.
            string oraTransaction = String.Format(
             @"SELECT schedule_id into #SchedulesTable from mp_mediaplan_scheds where mediaplan_id={1} group by schedule_id

                                        IF NOT EXISTS (SELECT * FROM #SchedulesTable)
                                        BEGIN
	                                        INSERT into #SchedulesTable(schedule_id) values((SELECT schedules_id from mp_mediaplans where id={1}))
                                        END

                                        SELECT position_id into #PositionsTable from mp_position_replacement where schedules_id in (SELECT schedule_id from #SchedulesTable) group by position_id
                                        SELECT date FROM mp_positions where version={0}  and mediaplans_id={1} and id not in (SELECT position_id from #PositionsTable)  order by date

                                        drop table #SchedulesTable
                                        drop table #PositionsTable", version, mediaplanId);

            // When no position is missing its settings, the caller gets an empty list rather than
            // null.
            List<string> result = new List<string>();
            
            // The temp tables are dropped at the end of the same batch, so the select that feeds
            // this DataTable must come before the drops.
            DataTable dataTable = ExecuteQuery(oraTransaction);
                  
            if (dataTable.Rows.Count == 0)
            {
                return result;
            }

            // Rows keep the date order from the query, so the messages appear oldest first.
            foreach (DataRow row in dataTable.Rows)
            {
                // Each message is the Str_GridBlock resource text, then " - ", then the position
                // date formatted with the current culture's default DateTime format.
                result.Add(string.Format("{0} - {1}", Resources.Str_GridBlock, (DateTime)row["date"]));
            }

            return result;
        }

        /// <summary>
        /// Compares the plan's current schedules with the ids the user selected, builds one batch
        /// that removes the dropped schedules and adds the new ones, and runs it. It returns true
        /// without touching the database when nothing changed. For example, with current schedules
        /// 3 and 5 and a selection of "5" and "8", schedule 3 is deleted and 8 is added.
        /// </summary>
        public bool ChangeMediaplanSchedules(MediaPlan mediaPlan, List<string> idOfSelectedSchedules)
        {
            List<string> deleteableSchedsIds = new List<string>();
            List<string> addableSchedsIds = new List<string>();

            List<Schedule> curScheds = new List<Schedule>();
            // A multilocal plan takes its schedules from ScheduleItems, and any other plan type is
            // treated as having the single Schedule.
            if (mediaPlan.PlanType == MediaPlanType.MultiLocal)
            {
                curScheds.AddRange(mediaPlan.ScheduleItems);
            }
            else
            {
                curScheds.Add(mediaPlan.Schedule);
            }

            foreach (Schedule sched in curScheds)
            {
                // The -1 placeholder used by multilocal plans is never offered for deletion, even
                // when it is not in the selection.
                if (sched.Id != -1)
                {
                    // This check compares text, so a current schedule is kept only when the
                    // selection holds its id written exactly as Id.ToString() writes it.
                    if (!idOfSelectedSchedules.Contains(sched.Id.ToString()))
                    {
                        deleteableSchedsIds.Add(sched.Id.ToString());
                    }
                }
            }

            foreach (string schedId in idOfSelectedSchedules)
            {
                // Convert.ToInt32 throws FormatException on an entry that is not a number, and
                // this happens before any SQL is built or run.
                bool exists = curScheds.Exists(delegate(Schedule sched) { return sched.Id == Convert.ToInt32(schedId); });
                if (!exists)
                {
                    addableSchedsIds.Add(schedId);
                }
            }

            // Same set of schedules means there is nothing to write, and this counts as success.
            if (deleteableSchedsIds.Count == 0 && addableSchedsIds.Count == 0)
            {
                return true;
            }

            // These ids come from Id values via ToString, so they are plain integers when they are
            // joined.
            string deletableIds = String.Join(",", deleteableSchedsIds.ToArray());
            // The added ids come from the caller's strings, so they are filtered through
            // ToSafeIdList before being spliced into the SQL.
            string addableIds = ToSafeIdList(String.Join(",", addableSchedsIds.ToArray()));


            // The removal section zeroes the cost and deletes the plan's schedule rows, discounts
            // and position settings for the dropped schedules. It then finds the replacement spots
            // those schedules used in this plan. The matching mp_replacement rows are saved in
            // @TmpSpotsId first, because those rows are deleted before the spots they point to.
            // Sponsor child spots (parent_id) are removed before their base spots.
            string resetSchedsAndSpots = deleteableSchedsIds.Count > 0 ? string.Format(@"

                --сбрасываем стоимость медиаплана
                update mp_mediaplans set cost=0, releasedCost=0 where id=@mpId

                --удаляем расписания
                delete from mp_mediaplan_scheds where mediaplan_id=@mpId and schedule_id in ({0})
                
                --удаляем используемые скидки/наценки для удаляемых расписанийй
                delete from mp_used_discounts where mediaplans_id=@mpId and schedule_id in ({0})
                
                --удаляем свойства для требуемых расписаний
                delete from mp_position_replacement where position_id in (select id from mp_positions where mediaplans_id=@mpId) and schedules_id in ({0})

                declare @TmpSpotsId table(id int, spot_id int, new_spot_id int); 
                insert @TmpSpotsId(id, spot_id, new_spot_id) 
                select id, spot_id, new_spot_id from mp_replacement where new_spot_id in (select id from mp_phonograms where mediaplan_id=@mpId) and schedule_id in ({0})

                --если в мультилокальном медиаплане для удаляемого расписания существуют ролики для замены, удаляем их
                delete mp_replacement where id in (select id from @TmpSpotsId)

                -- нюанс для спонсорских прокатов
	            delete from mp_phonograms where mediaplan_id = @mpId and parent_id in (select new_spot_id from @TmpSpotsId) 

                delete from mp_phonograms where mediaplan_id = @mpId and id in (select new_spot_id from @TmpSpotsId)

            ", deletableIds) : "";

            // The add section gets 0 for a local plan and 1 otherwise, plus the plan's tariff
            // scale id. Only multilocal plans register the schedules in mp_mediaplan_scheds. The
            // comma join of positions and schedules creates one settings row per position for each
            // added schedule that exists in the schedules table. For example, 10 positions and 2
            // new schedules give 20 rows. sort_position and discounts_enum are not set on these
            // rows.
            string createNewScheds = addableSchedsIds.Count > 0 ? string.Format(@"
                
                declare @mpType int
                set @mpType = {1}

                declare @tariffScalesId int
                set @tariffScalesId = {2}

                --сбрасываем стоимость медиаплана
                update mp_mediaplans set cost=0, releasedCost=0 where id=@mpId

                if @mpType = 1
                begin
                    --добавляем расписания
                    insert into mp_mediaplan_scheds (mediaplan_id, schedule_id, tariff_scales_id) 
                    select @mpId, id as schedule_id, @tariffScalesId from schedules where id in ({0})
                end

                --создаем свойства для требуемых расписаний
                insert into mp_position_replacement (position_id, schedules_id, release_date, placementMethod, released, is_bonus) 
                select mp_pos.id as position_id, scheds.id as schedules_id, mp_pos.release_date, mp_pos.placementMethod, mp_pos.released, mp_pos.is_bonus from mp_positions as mp_pos, schedules scheds  where mediaplans_id=@mpId and
                scheds.id in ({0})

            ", addableIds, mediaPlan.PlanType == MediaPlanType.Local ? 0 : 1, mediaPlan.TariffScale.Id) : "";


            // A local plan also gets its schedules_id set to the added id. Because addableIds is
            // assigned directly, a local plan is expected to gain exactly one schedule here. For
            // example, moving a local plan from schedule 3 to 8 deletes 3's data, creates rows for
            // 8 and then sets schedules_id to 8.
            string resetCurrentSchedIfNeeded = addableSchedsIds.Count > 0 && mediaPlan.PlanType == MediaPlanType.Local ? string.Format(@"
                 --для локального медиаплана обновляем текущее расписание
                 update mp_mediaplans set schedules_id = {0} where id = @mpId

            ", addableIds) : "";

            // @mpId is declared once here for every section. The order is removal, then addition,
            // then the local schedule update. A section that is not needed is an empty string and
            // adds only blank lines.
            string transaction = string.Format(@"
                declare @mpId int
                set @mpId = {0}
                {1}
                {2}
                {3}
            ", mediaPlan.Id, resetSchedsAndSpots, createNewScheds, resetCurrentSchedIfNeeded);

            // The whole set of changes runs as one call to SafeExecuteQuery, so removals and
            // additions are not sent separately.
            return SafeExecuteQuery(transaction, new Dictionary<string, object>()) > 0;
        }

        public string GetNextMediaplanName()
        {
            // Only whole-number names count. With names "7", "12" and "A1" the result is "13"; with no
            // whole-number names it is "1". Two callers running at the same time can get the same
            // value.
            DataTable dataTable = Select("SELECT ISNULL(MAX(CAST(name AS INT)), 0) + 1 as gen_name FROM mp_mediaplans WHERE ISNUMERIC(name)=1 AND LTRIM(RTRIM(name)) NOT LIKE '%[^0-9]%'");
            // If no row comes back, the name falls back to "1", the same value the query gives
            // when no name is numeric.
            if (dataTable.Rows.Count == 0)
            {
                return "1";
            }

            // The value is the SQL integer result turned into text, with no padding or prefix.
            return dataTable.Rows[0]["gen_name"].ToString();
        }

        public string GetNextBillName()
        {
            // The same rule applies to bill numbers in mp_accounts: the highest whole-number number
            // plus one.
            DataTable dataTable = Select("SELECT ISNULL(MAX(CAST(number AS INT)), 0) + 1 as gen_name FROM mp_accounts WHERE ISNUMERIC(number)=1 AND LTRIM(RTRIM(number)) NOT LIKE '%[^0-9]%'");
            if (dataTable.Rows.Count == 0)
            {
                return "1";
            }

            return dataTable.Rows[0]["gen_name"].ToString();
        }


        #region Sync details

        /// <summary>
        /// Deleting the plan's row from RunningAppTable takes it out of the active set, so
        /// GenerateSyncEvent no longer creates events for it.
        /// </summary>
        public bool ResetActiveState(ActiveMediaplan activeMediaplan)
        {
            Dictionary<string, object> parmSql = new Dictionary<string, object>();
            parmSql.Add("mp_id", activeMediaplan.Id);

            // The table name comes from the RunningAppTable member and is formatted in, while the
            // plan id is sent as @mp_id.
            string proc = string.Format(@"delete from {0} where mp_id=@mp_id", RunningAppTable);

            return SafeExecuteQuery(proc, parmSql) > 0;
        }

        /// <summary>
        /// Acts as a heartbeat. It first purges every active row that has been idle too long, then
        /// inserts or updates this plan's row with its owner and activity time.
        /// </summary>
        public bool UpdateActiveState(ActiveMediaplan activeMediaplan)
        {
            Dictionary<string, object> parmSql = new Dictionary<string, object>();
            parmSql.Add("mp_id", activeMediaplan.Id);
            parmSql.Add("owner", activeMediaplan.Owner);
            // The stored time is the ActiveTime supplied by the caller, while the purge below
            // measures age against the server's GETDATE().
            parmSql.Add("last_time_active", activeMediaplan.ActiveTime);

            // The limit is twice UpdateTimeOffset, read as seconds and written in TimeSpan text
            // form. For example, an offset of 30 gives '00:01:00', so rows idle for more than one
            // minute are deleted. The purge applies to every plan, not only this one, and runs
            // before the upsert so this plan's fresh row is not affected. The if/else upsert keeps
            // at most one row per mp_id from this method.
            string proc = string.Format(@"
                
                --check leak
                delete from {0} where (GETDATE() - last_time_active) > '{1}'

                if exists(select *from {0} where mp_id=@mp_id)
                begin
                    update {0} set last_time_active=@last_time_active, owner_name=@owner where mp_id=@mp_id
                end
                else
                begin
                    insert into {0} (mp_id, owner_name, last_time_active) values (@mp_id, @owner, @last_time_active)
                end
            ", RunningAppTable, new TimeSpan(0, 0, activeMediaplan.UpdateTimeOffset * 2));

            return SafeExecuteQuery(proc, parmSql) > 0;
        }

        /// <summary>
        /// Adds one event row, stamped with the server time, for each active plan except the
        /// sender. For example, with active plans 4, 7 and 9 and sender 7, rows are written for 4
        /// and 9. A plan with no row in RunningAppTable gets no events.
        /// </summary>
        public bool GenerateSyncEvent(ActiveMediaplan activeMediaplan, SyncEvent syncEvent)
        {
            Dictionary<string, object> parmSql = new Dictionary<string, object>();
            parmSql.Add("exclude_mp_id", activeMediaplan.Id);
            // The enum is stored as its integer value, which RowToSyncEvent casts back when the
            // event is read.
            parmSql.Add("sync_event_type", (int)syncEvent.SyncEventType);

            string proc = string.Format(@"
                insert into {0} (mp_id, event_type, gen_evt_time) 
                select mp_id, @sync_event_type, GETDATE() as gen_evt_time from {1} where mp_id <> @exclude_mp_id
             ", SyncEventsTable, RunningAppTable);

            return SafeExecuteQuery(proc, parmSql) > 0;
        }

        public List<SyncEvent> GetSyncEvents(ActiveMediaplan activeMediaplan)
        {
            // Returns every event stored for this plan. The id is written as a quoted value in the
            // filter passed to GetAllRows, and events are not removed by reading them.
            return GetAllRows<SyncEvent>(SyncEventsTable, RowToSyncEvent, string.Format("mp_id = '{0}'", activeMediaplan.Id));
        }

        /// <summary>
        /// Only event_type is read from the row. The integer is cast to SyncEventType without a
        /// range check, and the event time is not carried into the object.
        /// </summary>
        private SyncEvent RowToSyncEvent(DataRow row)
        {
            SyncEventType syncEventType = (SyncEventType)Convert.ToInt32(row["event_type"]);
            SyncEvent syncEvent = new SyncEvent(syncEventType);
            return syncEvent;
        }

        /// <summary>
        /// Deletes all of this plan's events, so it is meant to be called after GetSyncEvents has
        /// handled them.
        /// </summary>
        public bool ResetSyncEventsAppear(ActiveMediaplan activeMediaplan)
        {
            Dictionary<string, object> parmSql = new Dictionary<string, object>();
            parmSql.Add("mp_id", activeMediaplan.Id);

            string proc = string.Format(@"delete from {0} where mp_id=@mp_id", SyncEventsTable);

            return SafeExecuteQuery(proc, parmSql) > 0;
        }

        #endregion Sync details

        /// <summary>
        /// Оставляет в списке идентификаторов через запятую только целые числа
        /// </summary>
        private static string ToSafeIdList(string ids)
        {
            // Null and the empty string are returned as they are, and the SQL that uses the result
            // then gets an empty list.
            if (string.IsNullOrEmpty(ids))
            {
                return ids;
            }

            List<string> safeIds = new List<string>();
            // Each comma-separated entry is trimmed and kept only if it parses as an int. Entries
            // that are not numbers, or that fall outside the int range, are dropped without
            // notice. For example, " 3, x,5 " becomes "3,5", and "abc" becomes the empty string.
            foreach (string id in ids.Split(','))
            {
                int value;
                // int.TryParse with its default settings accepts a leading sign and surrounding
                // spaces, so "-1" is kept, which some batches use for the multilocal rows.
                if (int.TryParse(id.Trim(), out value))
                {
                    // The parsed value is written back, not the original text, so an entry like
                    // "+07" comes out as "7".
                    safeIds.Add(value.ToString());
                }
            }

            // Empty entries, as in "3,,5", disappear, so the result never has consecutive or
            // trailing commas.
            return string.Join(",", safeIds.ToArray());
        }
    }
}
