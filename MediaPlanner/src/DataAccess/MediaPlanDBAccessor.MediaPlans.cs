using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MediaPlanner.Collections;
using MediaPlanner.ObjectModel;
using MediaPlanner.ReportProcessors;

namespace MediaPlanner.DataAccess
{
    public partial class MediaPlanDBAccessor : IDisposable
    {
        /// <summary>
        /// Получить все существующие шаблоны
        /// (стоит заметить что при выполнении sql-запроса определяется не правильный тип колонки xml и xslt,
        /// поэтому для получения содержимого используеться расширение типа SqlDatebaseExtentionType.Xml,
        /// созданное специально для этого случая (как обрати внимание на этот глюк))
        /// </summary>
        /// <returns>Коллекция шаблонов</returns>
        public List<ReportTemplate> GetReportTemplates()
        {
            List<ReportTemplate> resultList = new List<ReportTemplate>();
            //выполняем запрос к БД
            DataTable result = Select(string.Format("select *from {0}", ReportsTable));
            foreach (DataRow row in result.Rows)
            {
                ReportTemplate template = RowToReportTemplate(row);
                // The table holds one row per report and application type, so rows that share
                // ReportType and Name are merged into one template. Only the first application of
                // each type is kept, and later rows with a type already present are dropped.
                ReportTemplate listedReport = resultList.Find(rep => rep.ReportType == template.ReportType && rep.Name == template.Name);
                if (listedReport != null)
                {
                    bool applicationTypeExists = listedReport.ReportApplications.Exists(app => template.ReportApplications.Count > 0 && app.ApplicationType == template.ReportApplications[0].ApplicationType);
                    if (!applicationTypeExists && template.ReportApplications.Count > 0)
                        listedReport.ReportApplications.Add(template.ReportApplications[0]);
                }
                else
                    resultList.Add(template);
            }
            return resultList;
        }
        /// <summary>
        /// Сформировать dictionary для выполнения запроса к БД,
        /// на добавление нового шаблона
        /// </summary>
        /// <param name="rt">ReportTemplate</param>
        /// <param name="rapp">ReportApplication</param>
        /// <returns></returns>
        private static Dictionary<string, object> GetReportTemplateParams(ReportTemplate rt, ReportApplication rapp)
        {
            Dictionary<string, object> fieldsAndValues = new Dictionary<string, object>();
            fieldsAndValues["type"] = (int)rt.ReportType;
            fieldsAndValues["app_type"] = (int)rapp.ApplicationType;
            fieldsAndValues["is_used_app"] = rapp.IsActive;
            fieldsAndValues["xml"] = rapp.XmlTemplate;
            fieldsAndValues["xslt"] = rapp.XsltTemplate;
            fieldsAndValues["external_processor_name"] = rapp.ExternalReportProcessor;
            fieldsAndValues["processor_type"] = rapp.ProcessorType;
            // The name is written only for custom reports. Other report types get their name back
            // from AvailableReports when they are read.
            if (rt.ReportType == ReportTypes.CustomReport && !string.IsNullOrEmpty(rt.Name))
                fieldsAndValues["name"] = rt.Name;
            
            return fieldsAndValues;
        }
        private ReportTemplate RowToReportTemplate(DataRow row)
        {
            //парсинг типа отчёта
            ReportTypes type = (ReportTypes)row["type"];
            // The template and application objects come from AvailableReports and Applications.
            // This method then fills in their fields and adds to ReportApplications. Each row
            // therefore needs its own object from those calls, or applications would pile up on a
            // shared template.
            ReportTemplate template = AvailableReports.GetReportByType(type);
            //парсинг типа приложения
            ApplicationTypes appType = (ApplicationTypes)row["app_type"];
            ReportApplication app = Applications.GetApplicationByType(appType);
            app.Id = (int)row["id"];
            app.IsActive = (bool)row["is_used_app"];
            app.XmlTemplate = (string)row["xml"];
            app.XsltTemplate = (string)row["xslt"];
            if (!row.IsNull("external_processor_name"))
                app.ExternalReportProcessor = (string)row["external_processor_name"];
            int procType = (int)row["processor_type"];
            // A processor_type value that is not defined in ReportProcessorType is read as
            // Xslt instead of being cast to an undefined enum value.
            app.ProcessorType = Enum.IsDefined(typeof(ReportProcessorType), procType) ? (ReportProcessorType)procType : ReportProcessorType.Xslt;
            if (string.IsNullOrEmpty(template.Name))
                template.Name = !row.IsNull("name") ? (string)row["name"] : "CustomReport";
            template.ReportApplications.Add(app);
            
            return template;
        }

        /// <summary>
        /// Добавить базовую цену в БД
        /// </summary>
        /// <param name="baseCost"></param>
        public int AddBaseCost(BaseCost baseCost)
        {
            
            var query = GetBaseCostParams(baseCost);
            
            return ExecuteInsertQuery(BaseCostsTable, query);
        }
        /// <summary>
        /// Удалить базовую цену
        /// </summary>
        /// <param name="baseCost"></param>
        public void DeleteBaseCost(BaseCost baseCost)
        {
            ExecuteDeleteQuery(BaseCostsTable, "id = " + baseCost.Id);
        }
        /// <summary>
        /// Изменить базовую цену
        /// </summary>
        /// <param name="baseCost"></param>
        public void UpdateBaseCost(BaseCost baseCost)
        {
            var query = GetBaseCostParams(baseCost);
            
            ExecuteUpdateQuery(BaseCostsTable, "id = " + baseCost.Id, query);
        }
        /// <summary>
        /// Получить базовые цены по тарифной сетки
        /// </summary>
        /// <param name="tariffScale">Тарифная сетка</param>
        /// <returns>Список базовых цен</returns>
        public List<BaseCost> GetBaseCosts(TariffScale tariffScale)
        {
            List<BaseCost> costs = new List<BaseCost>();
            //Получение всех передач
            List<BroadcastFilter> broadcasts = BroadcastUtils.GetBroadcasts();
            DataTable results = Select("SELECT * FROM mp_base_costs WHERE tariff_scales_id = " + tariffScale.Id);
            foreach (DataRow row in results.Rows)
            {
                BaseCost cost = RowToBaseCost(row, tariffScale, broadcasts);
                costs.Add(cost);
            }
            return costs;
        }

        public bool ContainsTariffValues(TariffScale tariffScale)
        {
            if (tariffScale == null)
                return false;
            // Only costs greater than zero count, so a grid whose rows are all zero counts as
            // having no tariff values. A null grid also returns false.
            DataTable tbl = ExecuteQuery(string.Format("select count(*) as cnt from {0} where tariff_scales_id = {1} and cost > 0", BaseCostsTable, tariffScale.Id));
            if (tbl.Rows.Count == 0)
                return false;
            DataRow row = tbl.Rows[0];
            if (row == null)
                return false;
            int cnt = 0;
            try
            {
                cnt = Convert.ToInt32(row["cnt"]);
            }
            catch { }
            return cnt > 0;

        }
        /// <summary>
        /// Cформировать поля и их значения, для добавления цены
        /// </summary>
        /// <param name="baseCost"></param>
        /// <returns></returns>
        private static Dictionary<string, object> GetBaseCostParams(BaseCost baseCost)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("tariff_scales_id", baseCost.TariffScale.Id);
            parameters.Add("day", baseCost.Day.Value);
            parameters.Add("cost", baseCost.Cost);
            parameters.Add("hour", baseCost.Hour);
            // When the day does not carry a concrete date, the current time is stored so that the
            // date column is always filled. On reading, the date is used only when day equals
            // Day.SpecificDayValue.
            parameters.Add("date", baseCost.Day.DateTime ?? DateTime.Now);
            parameters.Add("show_type", baseCost.ShowType.ShowType);
            parameters.Add("tariff_type", baseCost.TariffType.Value);
            parameters.Add("spot_duration", baseCost.SpotDuration);
            // When there is no broadcast, broadcast_id is left out of the insert or update, so no
            // value is written for it.
            if (baseCost.Broadcast != null)
                parameters.Add("broadcast_id", baseCost.Broadcast.Id);
            //Поздравляю у нас опять другая база! Новая колонка =)
            parameters.Add("holiday", baseCost.Day.IsHoliday);

            return parameters;
        }

        private BaseCost RowToBaseCost(DataRow row, TariffScale tariffScale, List<BroadcastFilter> broadcasts)
        {
            int id = (int)row["id"];
            BaseCost cost = new BaseCost(id);
            cost.Cost = (decimal)row["cost"];
            cost.Hour = (short)row["hour"];
            cost.TariffScale = tariffScale;
            cost.ShowType = component.SpotShowTypes.GetCustomSpotShowType(Convert.ToInt32(row["show_type"]));

            cost.TariffType = TariffScaleType.FromValue((short)row["tariff_type"]);
            cost.SpotDuration = (int)row["spot_duration"];
            if (!row.IsNull("broadcast_id"))
            {
                int broadcast_id = (int)row["broadcast_id"];
                // If the broadcast id no longer appears in BroadcastUtils.GetBroadcasts(),
                // Broadcast is left null instead of causing an error.
                cost.Broadcast = broadcasts.FirstOrDefault(x => x.Id == broadcast_id);
            }

            //Если год указан для определенного дня. то дата записывается в таблицу, чтобы дата при DayType day = 366 не "растерялась"
            short day = (short)row["day"];
            // Ordinary day values are rebuilt from the code alone. Only the specific-day value
            // takes its date from the date column.
            cost.Day = day != Day.SpecificDayValue ? Day.FromValue(day) : Day.FromDate((DateTime)row["date"]);

            //Поздравляю у нас опять другая база! Новая колонка =)
            if (!row.IsNull("holiday"))
                cost.Day.IsHoliday = (bool)row["holiday"];

            return cost;
        }
        /// <summary>
        /// Добавить медиаплан в БД
        /// </summary>
        /// <param name="plan">медиаплан</param>
        public int AddMediaPlan(MediaPlan plan)
        {
            var query = GetMediaPlanParams(plan);
            // GetMediaPlanParams never sets creation_date, so it is always added on insert.
            // UpdateMediaPlan therefore never changes the creation date.
            if (!query.ContainsKey("creation_date"))
                query.Add("creation_date", DateTime.Now);
            return ExecuteInsertQuery(MediaPlansTable, query);
        }
        /// <summary>
        /// Обновить медиаплан в БД
        /// </summary>
        /// <param name="plan">медиаплан</param>
        public void UpdateMediaPlan(MediaPlan plan)
        {
            var query = GetMediaPlanParams(plan);
            
            ExecuteUpdateQuery(MediaPlansTable, "id = " + plan.Id, query);
        }
        /// <summary>
        /// Получить медиаплан по id
        /// </summary>
        /// <param name="id">id медиаплана</param>
        /// <returns>медиаплан</returns>
        public MediaPlan GetMediaPlan(int id, bool check_was_modify = true)
        {
            if (id < 0)
                throw new Exception(string.Format("id = {0} , id должен быть >= 0", id));
            MediaPlan medPlan;
            // A cached plan is returned without a query when check_was_modify is false. Otherwise
            // it is returned only if its ModifyDate still equals the stored modify_date. A plan
            // whose row was deleted also counts as unmodified here, so the cached copy is still
            // returned.
            if (mediaPlansCache.TryGetValue(id, out medPlan))
            {
                if (!check_was_modify)
                    return medPlan;
                if (!IsMediaplanWasModify(medPlan))
                    return medPlan;
            }
            DataTable results = Select("SELECT * FROM mp_mediaplans WHERE id = " + id);
            if (results.Rows.Count <= 0)
                return null;
            medPlan = RowToMediaPlan(results.Rows[0]);
            // RowToSimpleMediaPlan has already put the object into the cache, so this assignment
            // stores the same, now fully loaded, instance.
            mediaPlansCache[id] = medPlan;
            return medPlan;
        }
        /// <summary>
        /// Обновляет даты в медиаплана из позиций
        /// </summary>
        /// <param name="mp">медиаплан</param>
        public void RefreshMediaPlanDates(MediaPlan mp)
        {
            DataTable dates = Select(string.Format("SELECT MIN(date) as begin_date, MAX(date) as end_date FROM mp_positions WHERE mediaplans_id={0}", mp.Id));
            // MIN and MAX over no rows still give one row, holding nulls. A plan with no positions
            // therefore reaches the else branch instead of failing on Rows[0].
            if (!(dates.Rows[0]["begin_date"] is DBNull))
            {
                DateTime begin_date = (DateTime)dates.Rows[0]["begin_date"];
                DateTime end_date = (DateTime)dates.Rows[0]["end_date"];
                // With this setting on, the period is exactly the span of the positions. With it
                // off, the period only grows to cover them. For example, a plan set to 1–31 March
                // whose positions run 5 March to 2 April becomes 1 March–2 April with the setting
                // off, and 5 March–2 April with it on.
                if (component.Settings.MediaplanPeriodBySpotsPositions)
                {
                    mp.BeginDate = begin_date.Date;
                    mp.EndDate = end_date.Date;
                }
                else
                {
                    if (mp.BeginDate > begin_date.Date)
                        mp.BeginDate = begin_date.Date;
                    if (mp.EndDate < end_date.Date)
                        mp.EndDate = end_date.Date;
                }
            }
            else
            {
                if (component.Settings.MediaplanPeriodBySpotsPositions)
                {
                    // With the setting on, a plan that has no positions collapses to a single day:
                    // today.
                    mp.BeginDate = DateTime.Today;
                    mp.EndDate = mp.BeginDate;
                }
                else
                {
                    mp.BeginDate = mp.BeginDate;
                    mp.EndDate = mp.EndDate;
                }
            }
        }

        /// <summary>
        /// Получить все медиапланы
        /// </summary>
        /// <returns>Список медиапланов</returns>
        public List<MediaPlan> GetMediaPlans()
        {
            return GetAllRows(MediaPlansTable, RowToMediaPlan);
        }
        /// <summary>
        /// Получить медиапланы с позициями из диапазона дат
        /// right виден (включительно)
        /// </summary>
        /// <param name="begin"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public List<MediaPlan> GetMediaPlansBySpotPositionsRange(DateTime begin, DateTime end, bool simple)
        {
            Dictionary<string, object> fieldsAndValues = new Dictionary<string, object>();
            fieldsAndValues["begin_date"] = begin;
            fieldsAndValues["end_date"] = end;

            // Both bounds are inclusive. A plan is returned once even if many of its positions
            // fall in the range, because the subquery is used with IN. When simple is true, the
            // plans come from RowToSimpleMediaPlan and hold only id stubs for covenantee,
            // schedule, user and network.
            DataTable res = Select("select *from mp_mediaplans where id in (select mediaplans_id from mp_positions where date >= @begin_date and date <= @end_date)", fieldsAndValues);
            if (simple)
                return ConvertRows(res, RowToSimpleMediaPlan);
            return ConvertRows(res, RowToMediaPlan);
        }
        public List<MediaPlan> GetMediaPlans(string filter)
        {
            return GetAllRows(MediaPlansTable, RowToMediaPlan, filter);
        }
        /// <summary>
        /// Проверяет, есть ли использование тарифной сетки tariffScale в каком-либо медиаплане
        /// </summary>
        /// <param name="tariffScale"></param>
        /// <returns></returns>
        public bool IsTariffScaleUsed(TariffScale tariffScale)
        {
            // A tariff grid counts as used if it is referenced by a plan itself or by any of the
            // schedules attached to a multi-region plan. UNION merges the ids from both tables.
            DataTable queryResult = Select(string.Format("SELECT id FROM {0} WHERE tariff_scales_id={1} UNION SELECT id FROM {2} WHERE tariff_scales_id={1}", MediaPlansTable, tariffScale.Id, MediaplanSchedulesTable));
            return queryResult.Rows.Count > 0;
        }
        /// <summary>
        /// Получить все медиапланы covenantee
        /// </summary>
        public List<MediaPlan> GetMediaPlans(Covenantee covenantee)
        {
            return GetAllRows(MediaPlansTable, RowToMediaPlan, "covenantees_id = " + covenantee.Id);
        }
        /// <summary>
        /// Получить колличество медиапланов covenantee
        /// </summary>
        public int GetMediaPlansCount(Covenantee covenantee)
        {
            Dictionary<string, object> fieldsAndValues = new Dictionary<string, object>();
            fieldsAndValues["id"] = covenantee.Id;
            return Convert.ToInt32(SelectScalar(string.Format("SELECT Count(*) FROM {0} where covenantees_id = @id", MediaPlansTable), fieldsAndValues));
        }
        /// <summary>
        /// Получить все медиапланы 
        /// covenantee и network
        /// </summary>
        public List<MediaPlan> GetMediaPlans(Covenantee covenantee, Network network)
        {
            return GetAllRows(MediaPlansTable, RowToMediaPlan, "covenantees_id = " + covenantee.Id + " and network_id = " + network.Id);
        }
        /// <summary>
        /// Получить все медиапланы 
        /// covenantee и schedule
        /// </summary>
        public List<MediaPlan> GetMediaPlans(Covenantee covenantee, Schedule schedule)
        {
            return GetAllRows(MediaPlansTable, RowToMediaPlan, "covenantees_id = " + covenantee.Id + " and schedules_id = " + schedule.Id);
        }


        public List<MediaPlan> GetMultiLocalMediaPlans(Covenantee covenantee, Schedule schedule)
        {
            //можно конечно и сделать выборку с двумя условиями в БД, но по причине того, неизвестно сколько будет расписаний на каждый медиаплан ... ничего хорошего не будет, по-этому будем проверять уже на клиенте
            List<MediaPlan> result = GetMediaPlans(covenantee, new Schedule(-1)); //выбераем все мультимедиапланы
            // Schedules are matched with List.Contains, so the result depends on how Schedule
            // defines equality.
            result.RemoveAll(mp => { return !mp.ScheduleItems.Contains(schedule); });//выбераем ... которые не содержат необходимое нам расписание
            return result;
        }
        public List<MediaPlan> GetMultiLocalMediaPlans(Schedule schedule)
        {
            List<MediaPlan> result = GetMediaPlans(new Schedule(-1)); //выбираем все мультимедиапланы
            result.RemoveAll(mp => { return !mp.ScheduleItems.Contains(schedule); });//выбераем ... которые не содержат необходимое нам расписание
            return result;
        }
        /// <summary>
        /// Получить все медиапланы network
        /// </summary>
        public List<MediaPlan> GetMediaPlans(Network network)
        {
            return GetAllRows(MediaPlansTable, RowToMediaPlan, "network_id = " + network.Id);
        }
        /// <summary>
        /// Получить все медиапланы schedule
        /// </summary>
        public List<MediaPlan> GetMediaPlans(Schedule schedule)
        {
            return GetAllRows(MediaPlansTable, RowToMediaPlan, "schedules_id = " + schedule.Id);
        }
        /// <summary>
        /// Удалить медиаплан из БД
        /// </summary>
        /// <param name="mediaPlan">медиаплан</param>
        public void DeleteMediaPlan(MediaPlan mediaPlan)
        {
            ExecuteDeleteQuery(MediaPlansTable, "id = " + mediaPlan.Id);
        }

        /// <summary>
        /// Получить все медиапланы network и schedule
        /// </summary>
        public List<MediaPlan> GetMediaPlans(Network network, Schedule schedule)
        {
            return GetAllRows(MediaPlansTable, RowToMediaPlan, String.Format("network_id = {0} and schedules_id = {1}", network.Id, schedule.Id));
        }

        /// <summary>
        /// Была ли модифицирована информация о медиаплане в БД
        /// </summary>
        /// <param name="media_plan">кэшированный медиаплан</param>
        /// <returns>true если найден, false медиаплан не найден или не был модифицирован</returns>
        private bool IsMediaplanWasModify(MediaPlan media_plan)
        {
            DataTable modify_date = ExecuteQuery(string.Format("select modify_date from {0} where id={1}", MediaPlansTable, media_plan.Id));
            if (modify_date.Rows.Count == 0)
                return false;
            //сегодня утром был глюк с сравнением дат (сравнение происходило нормально, когда кэшированный медиаплан был изменен в БД)
            //проблема решена добавлением в dbExec dateConverter, теперь даты пишутся в ту же таблицу, из которой получаем их после считывания сразу после записи
            return media_plan.ModifyDate.CompareTo((DateTime)modify_date.Rows[0]["modify_date"]) != 0 ? true : false;
        }
        /// <summary>
        /// Сформировать поля и их значения для записи в бд.
        /// MediaPlan mediaPlan - Плансоздания
        /// </summary>
        /// <param name="mediaPlan"></param>
        /// <returns></returns>
        private static Dictionary<string, object> GetMediaPlanParams(MediaPlan mediaPlan)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("name", mediaPlan.Name);
            parameters.Add("begin_date", mediaPlan.BeginDate);
            parameters.Add("end_date", mediaPlan.EndDate);
            parameters.Add("modify_date", mediaPlan.ModifyDate);
            parameters.Add("status", mediaPlan.Status);
            parameters.Add("covenantees_id", mediaPlan.Covenantee.Id);
            parameters.Add("schedules_id", mediaPlan.Schedule.Id);
            parameters.Add("tariff_scales_id", mediaPlan.TariffScale.Id);
            parameters.Add("users_id", mediaPlan.UserCreator.Id);
            parameters.Add("cost", mediaPlan.Cost);
            parameters.Add("releasedCost", mediaPlan.ReleasedCost);
            parameters.Add("payment_way", mediaPlan.Payment.Id);
            parameters.Add("reserv_term", mediaPlan.ReservTerm);
            parameters.Add("reserv_from", mediaPlan.ReservDateFrom);
            parameters.Add("prev_status", mediaPlan.PrevStatus);
            parameters.Add("type", (int)mediaPlan.PlanType);
            parameters.Add("network_id", mediaPlan.Network.Id);
            parameters.Add("description", mediaPlan.Description);
            parameters.Add("settings", MediaPlan.SerializSettings(mediaPlan.Settings));
            // A missing organization is stored as null. The read side checks organization_id for
            // null before using it.
            parameters.Add("organization_id", mediaPlan.Organization == null ? null : (int?)mediaPlan.Organization.Id);
            parameters.Add("name_detailed", mediaPlan.NameDetailed);

            return parameters;
        }
        /// <summary>
        /// Преобразование результата запроса в MediaPlan
        /// </summary>
        /// <param name="row">строка результата запроса</param>
        /// <returns>медиаплан</returns>
        private MediaPlan RowToMediaPlan(DataRow row)
        {
            MediaPlan mediaPlan = RowToSimpleMediaPlan(row, true);
            mediaPlan.Covenantee = GetCovenantee((int)row["covenantees_id"]);
            mediaPlan.Schedule = GetSchedule((int)row["schedules_id"]);
            // The full Schedule object comes from GetSchedule, so TariffScaleId has to be set
            // again from the row. The plan's tariff grid is kept in the plan row, not in the
            // schedule.
            mediaPlan.Schedule.TariffScaleId = (int)row["tariff_scales_id"];
            mediaPlan.UserCreator = GetUser((int)row["users_id"]);
            mediaPlan.Network = GetNetwork((int)row["network_id"]);
            mediaPlan.UsedDiscounts = GetUsedDiscounts(mediaPlan);
            if (!row.IsNull("payment_way"))
                mediaPlan.Payment = GetPaymentType((short)row["payment_way"]);
            if (!row.IsNull("organization_id"))
                mediaPlan.Organization = GetOrganization(Convert.ToInt32(row["organization_id"]));
            if (!row.IsNull("creation_date"))
                mediaPlan.CreationDate = (DateTime)row["creation_date"];

            #region получение расписа/медиаплана только ДЛЯ МУЛЬТИЛОКАЛЬНОГО медиаплана
            // Only multi-region plans get ScheduleItems filled in. For other plan types it is left
            // as MediaPlan sets it.
            if (mediaPlan.PlanType != MediaPlanType.MultiLocal)
                return mediaPlan;
            // по-идее надо создавать отдельный объект для мультилокального медиаплана и устанавливать расписания уже в него, т.к. это логично, но тогда столкнемся с проблемой, когда придется как-то сериализирвать объект и десериализировать из объекта MediaPlan
            List<Schedule> schedules = GetMediaplanSchedules(mediaPlan.Id);
            // This runs before ScheduleItems is assigned, so the root schedule is prepared
            // together with the loaded list.
            MediaPlannerControlHelper.PrepareRootScheduleForMultilocal(schedules, mediaPlan.Schedule);
            mediaPlan.ScheduleItems = schedules;
            #endregion
            return mediaPlan;
        }

        private MediaPlan RowToSimpleMediaPlan(DataRow row)
        {
            return RowToSimpleMediaPlan(row, false);
        }
        
        private MediaPlan RowToSimpleMediaPlan(DataRow row, bool prepare_owners)
        {
            int id = (int)row["id"];
            MediaPlan mediaPlan = new MediaPlan(this, id, prepare_owners);
            // When owners are prepared, the plan goes into the cache before its fields are filled
            // in and replaces any earlier cached instance for the same id. Simple loads, which
            // hold only id stubs, are not cached.
            if (prepare_owners)
                mediaPlansCache[id] = mediaPlan;
            mediaPlan.Name = (string)row["name"];
            mediaPlan.BeginDate = (DateTime)row["begin_date"];
            mediaPlan.EndDate = (DateTime)row["end_date"];
            mediaPlan.ModifyDate = (DateTime)row["modify_date"];
            mediaPlan.Status = (MediaPlanStatus)((short)row["status"]);
            mediaPlan.Covenantee = new Covenantee((int)row["covenantees_id"]);
            mediaPlan.Schedule = new Schedule((int)row["schedules_id"]);
            mediaPlan.Schedule.TariffScaleId = (int)row["tariff_scales_id"];
            mediaPlan.UserCreator = new User((int)row["users_id"]);
            if (!row.IsNull("cost"))
                mediaPlan.Cost = (decimal)row["cost"];
            if (!row.IsNull("releasedCost"))
                mediaPlan.ReleasedCost = (decimal)row["releasedCost"];
            if (!row.IsNull("payment_way"))
                mediaPlan.Payment = new PaymentType((short)row["payment_way"]);
            if (!row.IsNull("reserv_term"))
                mediaPlan.ReservTerm = (int)row["reserv_term"];
            if (!row.IsNull("reserv_from"))
                mediaPlan.ReservDateFrom = (DateTime)row["reserv_from"];
            if (!row.IsNull("prev_status"))
                mediaPlan.PrevStatus = (MediaPlanStatus)((short)row["prev_status"]);
            if (!row.IsNull("settings"))
                mediaPlan.Settings = MediaPlan.DeSerializSettings((byte[])row["settings"]);
            mediaPlan.PlanType = (MediaPlanType)((int)row["type"]);
            mediaPlan.Network = new Network((int)row["network_id"]);
            if (!row.IsNull("description"))
                mediaPlan.Description = (string)row["description"];
            if (!row.IsNull("organization_id"))
                mediaPlan.Organization = new Organization((int)row["organization_id"]);
            if (!row.IsNull("name_detailed"))
                mediaPlan.NameDetailed = (string)row["name_detailed"];
                
            return mediaPlan;
        }
        /// <summary>
        /// Проверяем используется ли тип оплаты в каких либо медиапланах
        /// </summary>
        /// <param name="paymentType"></param>
        /// <returns></returns>
        public bool IsPaymentTypeUsed(PaymentType paymentType)
        {
            DataTable queryResult = Select(string.Format("SELECT id FROM {0} WHERE payment_way={1}", MediaPlansTable, paymentType.Id));
            
            return queryResult.Rows.Count > 0;
        }

        public bool MediaplanNameExists(int mpId, string name)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("id", mpId);
            // Only the argument is lowercased and trimmed. The stored name is compared as it is,
            // so whether the match ignores case depends on the database collation. The plan's own
            // id is excluded so that renaming a plan to its current name does not count as a
            // clash.
            parameters.Add("name", name.ToLower().Trim());
            DataTable queryResult = Select(string.Format("SELECT id FROM {0} WHERE id <> @id and name = @name", MediaPlansTable), parameters);

            return queryResult.Rows.Count > 0;
        }

        #region mediaplan schedules

        /// <summary>
        /// Добавляение расписаний для медиаплана 
        /// </summary>
        /// <param name="plan">медиаплан</param>
        /// <returns>id медиаплана</returns>
        public int AddMediaPlanSchedule(MediaPlan plan)
        {
            return ExecuteMultiInsertQuery(MediaplanSchedulesTable, GetMediaplanSchedulesParams(plan, plan.ScheduleItems));
        }

        public int AddMediaPlanSchedule(MediaPlan plan, List<Schedule> schedules)
        {
            return ExecuteMultiInsertQuery(MediaplanSchedulesTable, GetMediaplanSchedulesParams(plan, schedules));
        }

        /// <summary>
        /// Обновление расписаний для медиаплана
        /// Удаляет старые расписания
        /// и добавляем новые
        /// </summary>
        /// <param name="plan">медиаплан</param>
        public void UpdateMediaPlanSchedules(MediaPlan plan)
        {
            var dbSchedules = GetMediaplanSchedules(plan.Id);
            var currentSchedules = new List<Schedule>(plan.ScheduleItems);
            //исключаем федеральные расписания
            currentSchedules.RemoveAll(x => x.IsFederalSchedule);
            
            List<Schedule> schedulesForInsert = new List<Schedule>();
            List<Schedule> schedulesForDelete = new List<Schedule>();
            
            //выбираем расписания для вставки
            foreach (var schedule in currentSchedules)
            {
                // Schedules are matched by Id only, so a schedule whose other fields changed but
                // whose Id did not is neither deleted nor reinserted.
                if (!dbSchedules.Exists(comp => comp.Id == schedule.Id))
                {
                    schedulesForInsert.Add(schedule);
                }

            }
            
            //выбираем расписания для удаления
            foreach (var schedule in dbSchedules)
            {
                if (!currentSchedules.Exists(comp => comp.Id == schedule.Id))
                {
                    schedulesForDelete.Add(schedule);
                }
            }
            
            //удаляем расписания
            foreach (Schedule scheduleToDelete in schedulesForDelete)
            {
                // Deletions run one at a time, before the inserts. If one fails part way through,
                // the link table is left with some old rows removed and no new ones added.
                DeleteMediaPlanSchedules(plan, scheduleToDelete);
            }

            //добавляём расписания
            if (schedulesForInsert.Count == 0)
                return;
            ExecuteMultiInsertQuery(MediaplanSchedulesTable, GetMediaplanSchedulesParams(plan, schedulesForInsert));
        }

        /// <summary>
        /// Удаление расписаний для медиаплана
        /// </summary>
        /// <param name="mediaPlan">медиаплан</param>
        public void DeleteMediaPlanSchedules(MediaPlan mediaPlan)
        {
            ExecuteDeleteQuery(MediaplanSchedulesTable, "mediaplan_id = " + mediaPlan.Id);
        }

        /// <summary>
        /// Удаление расписаний для медиаплана
        /// </summary>
        /// <param name="mediaPlan">медиаплан</param>
        /// <param name="schedule"></param>
        public void DeleteMediaPlanSchedules(MediaPlan mediaPlan, Schedule schedule)
        {
            ExecuteDeleteQuery(MediaplanSchedulesTable, string.Format("mediaplan_id = {0} and schedule_id = {1}", mediaPlan.Id, schedule.Id));
        }
        #endregion
    }
}
