/*
 * Reads and writes media-planner data held in the database: attribute value colors, replacement
 * spots, schedule tariff scales, tariff scale copies, used discounts, position attributes,
 * external phonograms, attributes, settings and report templates. Public methods build a column
 * dictionary with a private Get...Params method and pass it to the insert, update and delete
 * helpers, while private RowTo... methods turn a DataRow back into an object. Several readers call
 * further lookups such as GetSponsoringSpot, GetDiscountValue or GetMediaPlan for each row, so one
 * read can issue many queries. The connection string and the component, set through the
 * constructors or properties, are shared across calls: CreateConnection uses the string, and
 * several error paths report through component.CallbackTable.
 */
using System;
using System.Collections.Generic;
using MediaPlanner.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using IO = System.IO;
using MediaPlanner.Collections;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.Drawing;
using Solrovan.Sys;

namespace MediaPlanner.DataAccess
{
    /// <summary>
    /// Класс для работы с БД в медиапланере
    /// </summary>
    public partial class MediaPlanDBAccessor : IDisposable
    {
        /// <summary>
        /// Функция обновляет в коллекции значение aктивностей
        /// </summary>
        public void UpdateAttributeValueColors(IEnumerable<PhonogramAttributeValue> attribute_values)
        {
            // Only rows whose color differs from 0xFFFFFF are fetched. string.Format writes the
            // constant into the SQL as its decimal number, not as hex text.
            string query = string.Format(@"
                SELECT  id, color
                FROM ATTRIB_VALS
                WHERE Color <> {0}", 0xFFFFFF);
            DataTable table = Select(query);
            #region Заполнение
            // Maps attribute value id to stored color. The ContainsKey check keeps the first color
            // seen if the query returns the same id twice, so a duplicate row cannot make Add
            // throw.
            Dictionary<int, int> temp = new Dictionary<int, int>();
            foreach (DataRow row in table.Rows)
            {
                int id = (int)row["id"];
                int color = (int)row["color"];
                if (!temp.ContainsKey(id))
                {
                    temp.Add(id, color);
                }
            }
            #endregion

            #region Обновление полей
            // Every value in the collection is overwritten, not just the ones found. For example,
            // with values 3 and 5 and only id 3 in the table, value 3 gets its stored color and
            // value 5 is reset to 0xFFFFFF. A color removed from the database is therefore also
            // removed from memory.
            foreach (PhonogramAttributeValue value in attribute_values)
            {
                if (temp.ContainsKey(value.Id))
                {
                    value.Color = temp[value.Id];
                }
                else
                {
                    value.Color = 0xFFFFFF;
                }
            }
            #endregion
        }

        /// <summary>
        /// Builds the columns of a replacement spot row. The row id is not included. item.Spot has
        /// to be set, because its Id is read for new_spot_id.
        /// </summary>
        private Dictionary<string, object> GetReplacementSpotsParams(ReplacementSpot item)
        {
            return new Dictionary<string, object>()
            {
                { "schedule_id", item.ScheduleId },
                { "spot_id", item.SpotId },
                { "new_spot_id", item.Spot.Id },
                {"used", item.LocalSpotUsed }
            };
        }
        /// <summary>
        /// Loads every replacement row for one spot id. The passed spot's own template type decides
        /// whether each new_spot_id is loaded with GetSponsoringSpot or with GetSimpleSpot.
        /// </summary>
        private List<ReplacementSpot> GetReplacementSpots(Phonogram spot)
        {
            List<ReplacementSpot> list = new List<ReplacementSpot>();
            string query = string.Format("SELECT *FROM {0} WHERE spot_id={1}", ReplacementPhTable, spot.Id);
            DataTable table = Select(query);

            ReplacementSpot item;
            int spotId;

            foreach (DataRow row in table.Rows)
            {
                item = new ReplacementSpot();

                item.Id = (int)row["id"];
                item.ScheduleId = (int)row["schedule_id"];
                item.SpotId = (int)row["spot_id"];
                spotId = (int)row["new_spot_id"];
                // A new_spot_id of zero or below leaves item.Spot unset, so no lookup runs for
                // that row.
                if (spotId > 0)
                {
                    item.Spot = SpotType.SponsoringSpot == spot.Type.Template ?
                        GetSponsoringSpot(spotId) : GetSimpleSpot(spotId);
                }
                item.LocalSpotUsed = (bool)row["used"];

                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// Joins the replacement rows with the phonograms table on new_spot_id, which keeps only
        /// replacements whose new spot belongs to the given media plan. The template type comes
        /// from the joined phonogram row, because there is no single spot to take it from.
        /// </summary>
        private List<ReplacementSpot> GetReplacementSpots(int mediaplanId)
        {
            List<ReplacementSpot> list = new List<ReplacementSpot>();
            string query = string.Format("select mp_rep.*, mp_ph.template_type as template_type from " +
                                         "mp_phonograms as mp_ph, mp_replacement as mp_rep where " +
                                         "mp_rep.new_spot_id = mp_ph.id and mp_ph.mediaplan_id={0}",
                mediaplanId);
            DataTable table = Select(query);

            ReplacementSpot item;
            int spotId;
            SpotType template_type;

            foreach (DataRow row in table.Rows)
            {
                item = new ReplacementSpot();

                item.Id = (int)row["id"];
                item.ScheduleId = (int)row["schedule_id"];
                item.SpotId = (int)row["spot_id"];
                spotId = (int)row["new_spot_id"];
                // Convert.ToInt32 accepts any numeric type the reader returns for template_type
                // before the enum cast. A direct (int) unboxing cast would throw for a short or
                // byte column.
                template_type = (SpotType)Convert.ToInt32(row["template_type"]);
                if (spotId > 0)
                {
                    item.Spot = SpotType.SponsoringSpot == template_type ?
                        GetSponsoringSpot(spotId) : GetSimpleSpot(spotId);
                }
                item.LocalSpotUsed = (bool)row["used"];

                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// Функция добавляет новую тарифную сетку продолжительности
        /// </summary>
        /// <param name="scheduleTariffScale">Тарифная сетка продолжительности блоков продолжительности трансляций</param>
        /// <returns>Возвращает  код строки</returns>
        public int AddScheduleTariffScale(ScheduleTariffScale scheduleTariffScale)
        {
            // Returns whatever ExecuteInsertQuery yields for the new row. The columns come from
            // GetScheduleTariffScaleParams, so the id is left to the database.
            return this.ExecuteInsertQuery(ScheduleTariffScaleTable, GetScheduleTariffScaleParams(scheduleTariffScale));
        }

        /// <summary>
        /// Получение всех строк в таблице "тарифных сеток продолжительности трансляций" 
        /// </summary>
        /// <returns>Возвращает объект ScheduleTariffScale</returns>
        public List<ScheduleTariffScale> GetScheduleTariffScale()
        {
            return this.GetAllRows<ScheduleTariffScale>(
                ScheduleTariffScaleTable,
                this.RowToScheduleTariffScale);
        }

        /// <summary>
        /// Удаление строки в таблице "тарифных сеток продолжительности трансляций"
        /// </summary>
        /// <param name="scheduleTariffScale">Тарифная сетка продолжительности блоков продолжительности трансляций</param>
        public void DeleteScheduleTariffScale(ScheduleTariffScale scheduleTariffScale)
        {
            // Deletes by id alone. The condition is the integer id appended to "id = ".
            this.ExecuteDeleteQuery(ScheduleTariffScaleTable, "id = " + scheduleTariffScale.Id);
        }

        /// <summary>
        /// Обновление строки в таблице "тарифных сеток продолжительности трансляций"
        /// </summary>
        /// <param name="scheduleTariffScale">Тарифная сетка продолжительности блоков продолжительности трансляций</param>
        public void UpdateScheduleTariffScale(ScheduleTariffScale scheduleTariffScale)
        {
            ExecuteUpdateQuery(ScheduleTariffScaleTable, "id = " + scheduleTariffScale.Id, GetScheduleTariffScaleParams(scheduleTariffScale));
        }

        /// <summary>
        /// Получение объекта тарифной сетки продолжительности ScheduleTariffScale
        /// Метод вызывается внутри методов GetAllRows
        /// </summary>
        /// <param name="row">Строка в таблице "тарифных сеток продолжительности трансляций"</param>
        /// <returns>Возвращает  объект ScheduleTariffScale</returns>
        private ScheduleTariffScale RowToScheduleTariffScale(DataRow row)
        {
            // Maps the three integer columns. A DBNull in any of them makes its cast throw.
            ScheduleTariffScale scheduleTariffScale = new ScheduleTariffScale()
            {
                Id = (int)row["id"],
                ScheduleId = (int)row["schedule_id"],
                TariffScaleId = (int)row["tariff_scale_id"],
            };

            return scheduleTariffScale;
        }

        /// <summary>
        /// функция создает словарь атрибутов тарифной сетки продолжительности
        /// </summary>
        /// <param name="scheduleTariffScale">Тарифная сетка продолжительности блоков продолжительности трансляций</param>
        /// <returns>возвращает  словарь</returns>
        private static Dictionary<string, object> GetScheduleTariffScaleParams(ScheduleTariffScale scheduleTariffScale)
        {
            return new Dictionary<string, object>()
		    {
			    { "schedule_id", scheduleTariffScale.ScheduleId },
			    { "tariff_scale_id", scheduleTariffScale.TariffScaleId },
		    };
        }

        /// <summary>
        /// Функция выполняет копирование тарифной сетки.
        /// </summary>
        /// <param name="template_tariff_scale">Тарифная сетка, которая подлежит копированию</param>
        /// <param name="name">Имя новой тарифной сетки</param>
        /// <param name="begin_date">начальная дата для новой тарифной сетки</param>
        /// <param name="end_date">конечная дата новой тарифной сетки</param>
        /// <returns>Скопированная тарифная сетка</returns>
        public TariffScale CopyTariffScale(TariffScale template_tariff_scale, string name, Network network, DateTime begin_date, DateTime? end_date)
        {
            // Starts from the template's own column dictionary and replaces name, network, dates
            // and the default flag, so every other column is copied from the template.
            // default_scale is set to 0, so the copy is never created as the default scale.
            Dictionary<string, object> dictionary = GetTariffScaleParams(template_tariff_scale);
            dictionary["name"] = name;
            dictionary["network_id"] = network.Id;
            dictionary["begin_date"] = begin_date;
            dictionary["end_date"] = end_date;
            dictionary["default_scale"] = 0;

            // The scale row is inserted before any child rows, because the new id is needed to
            // build new_tariff_scale, which the copied discount values and base costs then point
            // to.
            int id = ExecuteInsertQuery(TariffScalesTable, dictionary);
            TariffScale new_tariff_scale = new TariffScale(id, this);

            // Each discount value read for the template is pointed at the new scale and inserted
            // as a new row. The same objects are changed in place, so after this loop they refer
            // to the copy, not to the template.
            List<DiscountValue> discount_values = GetDiscountValues(template_tariff_scale);
            foreach (DiscountValue discount_value in discount_values)
            {
                discount_value.TariffScale = new_tariff_scale;
                AddDiscountValue(discount_value);
            }

            List<BaseCost> base_costs = GetBaseCosts(template_tariff_scale);
            foreach (BaseCost base_cost in base_costs)
            {
                base_cost.TariffScale = new_tariff_scale;
                AddBaseCost(base_cost);
            }

            // This path copies discount values and base costs only. Step tariffing values are
            // copied by CopyTariffScaleFast, not here.
            return new_tariff_scale;
        }

        /// <summary>
        /// Makes the same kind of copy as CopyTariffScale in one server-side batch of INSERT ...
        /// SELECT statements: the scale row, then its discount values, step tariffing values and
        /// base costs. It returns only whether the call reported more than zero, not the new scale
        /// object.
        /// </summary>
        public bool CopyTariffScaleFast(TariffScale template_tariff_scale, string name, Network network, DateTime begin_date, DateTime? end_date)
        {
            // Step 1 must stay first and directly before the SCOPE_IDENTITY line. SCOPE_IDENTITY
            // returns the last identity inserted in this scope, and the three child inserts depend
            // on @scaleId to attach their rows to the new scale.
            string query = @"
                  --1. создание новой тарифной сетки из старой
                    insert into mp_tariff_scales(schedules_id, begin_date, type, max_persent, exchange, network_id, name, end_date, default_scale, max_bonus_spots, default_payment_type_id)
                    select schedules_id, @begin_date, type, max_persent, exchange, @network_id, @name, @end_date, 0, max_bonus_spots, default_payment_type_id from mp_tariff_scales
                    where id=@oldScaleId

                    declare @scaleId int
                    set @scaleId = SCOPE_IDENTITY()

                    --2. копирование DiscountValue
                    insert into mp_discount_values(tariff_scales_id, default_value, min_value, max_value, apply_method, name, type_id, apply_type, combination_type, 
                    default_value_f, min_value_f, max_value_f, use_in_max_discount_calculation) select @scaleId, default_value, min_value, max_value, apply_method, name, type_id, apply_type, combination_type, 
                    default_value_f, min_value_f, max_value_f, use_in_max_discount_calculation from mp_discount_values where tariff_scales_id=@oldScaleId

                    --3. копирование StepValues
                    insert into mp_step_tariffing_values(tariff_scales_id, min_spot_duration, max_spot_duration, ratio)
                    select @scaleId, min_spot_duration, max_spot_duration, ratio from mp_step_tariffing_values where tariff_scales_id=@oldScaleId


                    --4. копирование BaseCost
                    insert into mp_base_costs(tariff_scales_id, date, day, cost, hour, show_type, tariff_type, spot_duration, broadcast_id)
                    select @scaleId, date, day, cost, hour, show_type, tariff_type, spot_duration, broadcast_id from mp_base_costs where tariff_scales_id=@oldScaleId
            ";

            // The keys match the placeholders in the batch without the @ sign. @oldScaleId selects
            // the source rows in all four statements.
            Dictionary<string, object> dict = new Dictionary<string, Object>();
            dict.Add("oldScaleId", template_tariff_scale.Id);
            dict.Add("name", name);
            dict.Add("network_id", network.Id);
            dict.Add("begin_date", begin_date);
            dict.Add("end_date", end_date);
            
            // A result above zero is treated as success, and anything else gives false.
            return SafeExecuteQuery(query, dict) > 0;
        }

        #region UsedDiscount

        /// <summary>
        /// Функция добавляет новую активность в таблицу используемых скидок
        /// </summary>
        /// <param name="used_discount">Используемая скидка</param>
        /// <returns>Возвращает код добавленной строки</returns>
        public int AddUsedDiscount(UsedDiscount used_discount)
        {
            // Uses GetUsedDiscountParams, so Discount and MediaPlan must be set on the object
            // because their Ids are read.
            return ExecuteInsertQuery(USED_DISCOUNTS_TABLE, GetUsedDiscountParams(used_discount));
        }

        /// <summary>
        /// Функция удаляет  строку из таблицы используемых скидок
        /// </summary>
        /// <param name="discount">Используемая скидка</param>
        public void DeleteUsedDiscount(UsedDiscount discount)
        {
            // Removes the single row with this id. Other rows that point to the same discount
            // value or media plan stay in place.
            ExecuteDeleteQuery(USED_DISCOUNTS_TABLE, "id = " + discount.Id);
        }

        /// <summary>
        /// Функция обновляет строки в таблице используемых скидок
        /// </summary>
        /// <param name="used_discount">Используемая скидка</param>
        public void UpdateUsedDiscount(UsedDiscount used_discount)
        {
            // Rewrites every column from GetUsedDiscountParams for the row with this id, using the
            // object's current state.
            ExecuteUpdateQuery(USED_DISCOUNTS_TABLE, "id = " + used_discount.Id, GetUsedDiscountParams(used_discount));
        }

        /// <summary>
        /// Функция получает активности из таблицы используемых скидок в медиаплане
        /// </summary>
        /// <param name="plan">Медиаплан</param>
        /// <returns>Возвращает активности, используемых активностей в медиаплане</returns>
        private List<UsedDiscount> GetUsedDiscounts(MediaPlan plan)
        {
            // Filters by mediaplans_id and sets MediaPlan to the passed plan on each result. The
            // plan is not loaded again for every row.
            return GetAllRows<UsedDiscount>(USED_DISCOUNTS_TABLE,
                                            delegate(DataRow row)
                                                {
                                                    UsedDiscount discount = RowToUsedDiscount(row);
                                                    discount.MediaPlan = plan;
                                                    return discount;
                                                },
                                            "mediaplans_id = " + plan.Id);
        }

        /// <summary>
        /// Функция составляет словарь атрибутов активности 
        /// </summary>
        /// <param name="used_discount">Используемая скидка</param>
        /// <returns>Возвращает словарь атрибутов</returns>
        private Dictionary<string, object> GetUsedDiscountParams(UsedDiscount used_discount)
        {
            // The value is written twice: cast to short for manager_value and at full precision
            // for manager_value_f. For example, 12.7 is stored as 12 and as 12.7.
            // RowToUsedDiscount reads back only manager_value_f.
            Dictionary<string, object> dict = new Dictionary<string, object>() {
				{ "manager_value", (short)used_discount.Value},
				{ "manager_value_f", used_discount.Value},
				{ "discount_values_id", used_discount.Discount.Id },
				{ "mediaplans_id", used_discount.MediaPlan.Id },
                { "schedule_id", used_discount.ScheduleId },
				{"apply_type", used_discount.ApplyType },
                {"discount_enabled", used_discount.Enabled},
			};
            return dict;
        }

        /// <summary>
        /// Функция получает активность из строки таблицы используемых активностей
        /// </summary>
        /// <param name="row">Строка таблицы используемых активностей</param>
        /// <returns>Возвращает используемую активность</returns>
        private UsedDiscount RowToUsedDiscount(DataRow row)
        {
            // Each row makes one GetDiscountValue call for its discount_values_id, so loading n
            // rows makes n extra lookups. MediaPlan itself is left for callers to fill in.
            int id = (int)row["id"];
            UsedDiscount discount = new UsedDiscount(id);
            discount.Discount = GetDiscountValue((int)row["discount_values_id"]);
            discount.MediaplanId = (int)row["mediaplans_id"];
            discount.Value = (double)row["manager_value_f"];
            // schedule_id may be NULL. In that case ScheduleId keeps whatever value the
            // UsedDiscount constructor gives it.
            if (!row.IsNull("schedule_id"))
            {
                discount.ScheduleId = (int)row["schedule_id"];
            }
            discount.Enabled = (bool)row["discount_enabled"];
            // The "as short?" conversion gives null both for DBNull and for a value boxed as
            // another integer type. In either case ApplyType keeps its initial value.
            Nullable<short> applyType = row["apply_type"] as short?;
            if (applyType != null)
            {
                discount.ApplyType = (DiscountApplyType)applyType.Value;
            }
            return discount;
        }

        /// <summary>
        /// Функция получает активности из таблицы используемых активностей по ID
        /// </summary>
        /// <param name="value">Активность</param>
        public List<UsedDiscount> GetUsedDiscounts(DiscountValue value)
        {
            // Each row also loads its media plan with GetMediaPlan(id, true), so the results can
            // span many plans and cost one plan lookup per row on top of the discount lookup.
            return GetAllRows<UsedDiscount>(USED_DISCOUNTS_TABLE,
                                            delegate(DataRow row)
                                                {
                                                    UsedDiscount discount = RowToUsedDiscount(row);
                                                    discount.MediaPlan = GetMediaPlan((int)row["mediaplans_id"], true);
                                                    return discount;
                                                },
                                            "discount_values_id = " + value.Id);
        }

        /// <summary>
        /// Функция получает все активности из таблицы используемых активностей
        /// </summary>
        /// <returns>Возвращает списки используемых активностей</returns>
        public List<UsedDiscount> GetUsedDiscounts()
        {
            // Rows returned here have only MediaplanId filled. MediaPlan is not set, unlike the
            // two filtered overloads.
            return GetAllRows<UsedDiscount>(USED_DISCOUNTS_TABLE, RowToUsedDiscount);
        }

        #endregion UsedDiscount

        #region Properties
        /// <summary>
        /// Объект компонента
        /// </summary>
        public IMediaPlannerComponent Component
        {
            get { return component; }
            set { component = value; }
        }
        #endregion Properties

        #region Private members

        /// <summary>
        /// Словарь соответствовитя между id и объектом Covenantee
        /// </summary>
        private Dictionary<int, Covenantee> covenanteeCache = new Dictionary<int, Covenantee>();

        /// <summary>
        /// Словарь соответствовитя между id и объектом MediaPlan
        /// </summary>
        private Dictionary<int, MediaPlan> mediaPlansCache = new Dictionary<int, MediaPlan>();

        /// <summary>
        /// Строка подключения
        /// </summary>
        private string connectionString = string.Empty;

        /// <summary>Словарь соответствовитя между id и объектом User
        /// </summary>
        private Dictionary<int, User> usersCache = new Dictionary<int, User>();

        /// <summary>
        /// Maps tariff scale id to a TariffScale object, alongside the covenantee, media plan and
        /// user caches above.
        /// </summary>
        private Dictionary<int, TariffScale> tariffScaleCache = new Dictionary<int, TariffScale>();
        #endregion Private members

        #region Constructors
        /// <summary>
        /// Конструктор без параметров
        /// </summary>
        public MediaPlanDBAccessor()
        { }

        /// <summary>
        /// Конструктор с параметрами
        /// </summary>
        /// <param name="component">Компонент</param>
        public MediaPlanDBAccessor(IMediaPlannerComponent component)
        {
            // connectionString stays empty until ConnectionString is set, so connections created
            // before that use an empty string.
            this.component = component;
        }

        /// <summary>
        /// Sets both pieces of shared state: the component for error reporting and the string that
        /// CreateConnection uses.
        /// </summary>
        public MediaPlanDBAccessor(IMediaPlannerComponent component, string connectionString)
        {
            this.component = component;
            this.connectionString = connectionString;
        }
        #endregion Constructors

        public string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value; }
        }

        /// <summary>
        /// Проверка соединения с БД
        /// </summary>
        /// <returns>
        /// True, false
        /// </returns>
        public bool CheckConnection()
        {
            // Opens and closes a fresh connection only to test it. The using block disposes the
            // connection on the early return as well.
            using (SqlConnection dbConnection = CreateConnection())
            {
                if(!OpenConnection(dbConnection))
                    return false;
                CloseConnection(dbConnection);
            }
            return true;
        }

        #region Acces methods

        /// <summary>
        /// Создает соединение к БД
        /// </summary>
        /// <returns>Соединение к БД</returns>
        private SqlConnection CreateConnection()
        {
            // Each call builds a new SqlConnection from the current string, so a change to
            // ConnectionString applies to connections created after it.
            return new SqlConnection(this.connectionString);
        }

        /// <summary>
        /// Открывает соединение к БД
        /// </summary>
        /// <param name="dbConnection">Соединение к БД</param>
        /// <returns>
        /// True, false
        /// </returns>
        private bool OpenConnection(SqlConnection dbConnection)
        {
            // Failures do not propagate. A null connection is logged through DebugLog, and an
            // exception from Open is reported through component.CallbackTable; both cases return
            // false. The exception path therefore requires component to be set.
            try
            {
                if (dbConnection == null)
                {
                    Solrovan.Sys.DebugLog.DoDbgLog("MEDIA_PLANNER", "MSG", "Can`t create connection", Solrovan.Sys.EVT_LOG_TYPE.DL_ERROR);
                    return false;
                }
                dbConnection.Open();
            }
            catch (Exception ex)
            {
                string s = String.Format("Error connecting to database: {0}\n{1}", ex.Message, ex.StackTrace);
                component.CallbackTable.SendMessage(EVT_LOG_TYPE.DL_ERROR, s);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Закрывает соединение к БД
        /// </summary>
        /// <param name="dbConnection">Соединение к БД</param>
        private void CloseConnection(SqlConnection dbConnection)
        {
            // A null connection is logged and then ignored instead of throwing.
            if (dbConnection == null)
            {
                Solrovan.Sys.DebugLog.DoDbgLog("MEDIA_PLANNER", "MSG", "Can`t close connection", Solrovan.Sys.EVT_LOG_TYPE.DL_ERROR);
                return;
            }

            dbConnection.Close();
        }

        /// <summary>
        /// Получение актуальной версии БД
        /// </summary>
        /// <returns>int</returns>
        public int GetActualDbVersion()
        {
            // Takes the highest veri recorded for the MediaPlannerComponent name. A null table or
            // an empty result gives 0.
            DataTable table = Select(string.Format("select top 1 veri from {0} where name = '{1}'  order by veri desc", DbVersions, "MediaPlannerComponent"));
            if (table == null)
                return 0;
            if (table.Rows.Count == 0)
                return 0;
            int result = 0;
            // The empty catch turns a NULL or non-numeric veri into 0 instead of an exception.
            try
            {
                result = Convert.ToInt32(table.Rows[0]["veri"]);
            }
            catch
            {
            }
            return result;
        }
        #endregion

        #region positions operations

        /// <summary>
        /// Получение количества позиций медиаплана
        /// </summary>
        /// <param name="mediaPlan">Медиаплан</param>
        /// <returns>Возвращает количество элементов списка</returns>
        public int GetCountPositions(MediaPlan mediaPlan)
        {
            // Counts by loading every matching row and taking Rows.Count, so the cost grows with
            // the number of positions.
            DataTable table = Select("SELECT * FROM " + PositionsTable + " WHERE mediaplans_id = " + mediaPlan.Id);
            return table.Rows.Count;
        }

        /// <summary>
        /// Обновления информации о местоположении
        /// </summary>
        /// <param name="positionId">Id позиции</param>
        /// <param name="item">элемент таблицы</param>
        public void UpdatePositionAttribute(int positionId, ReferenceSet<Phonogram>.ReferenceItem item)
        {
            // Collects the schedule ids that were saved, in text form. They are used afterwards to
            // delete rows for every other schedule of this position.
            List<string> sched_ids = new List<string>();
            foreach (int schedule in item.Parameters)
            {
                // Schedule ids are checked against the item's media plan. A Local plan accepts
                // only its own schedule id. Other plans that have a Network accept -1 or an id
                // found in ScheduleItems. Skipped ids are logged and not added to sched_ids. For
                // example, a Local plan on schedule 7 with parameters 7 and 9 saves 7 and skips 9,
                // so the delete below removes any stored row for 9.
                if (item.Value != null &&
                    item.Value.MediaPlan != null)
                {
                    if (item.Value.MediaPlan.PlanType == MediaPlanType.Local)
                    {
                        if (item.Value.MediaPlan.Schedule != null &&
                            item.Value.MediaPlan.Schedule.Id != schedule)
                        {
                            Solrovan.Sys.DebugLog.DoDbgLog(
                                "MEDIA_PLANNER", "MSG",
                                string.Format("Mediaplan {0} contains other schedule (scheduleId:{1}) data",
                                              item.Value.MediaPlan.Name, schedule),
                                Solrovan.Sys.EVT_LOG_TYPE.DL_WARN);
                            continue;
                        }
                    }
                    else if (schedule != -1 && item.Value.MediaPlan.Network != null &&
                        !item.Value.MediaPlan.ScheduleItems.Exists(delegate(Schedule testSched) { return testSched.Id == schedule; }))
                    {
                        Solrovan.Sys.DebugLog.DoDbgLog(
                            "MEDIA_PLANNER", "MSG",
                            string.Format("Mediaplan {0} contains other schedule (scheduleId:{1}) data",
                                          item.Value.MediaPlan.Name, schedule),
                            Solrovan.Sys.EVT_LOG_TYPE.DL_WARN);
                        continue;
                    }
                }
                // The attribute for this schedule is stamped with the schedule and position ids
                // before saving. An Id of zero or more is updated in place. A negative Id is
                // inserted, and the new id is stored back on the attribute so the next call
                // updates it.
                PositionAttribute attribute = item[schedule];
                attribute.ScheduleId = schedule;
                attribute.PositionId = positionId;
                Dictionary<string, object> columns = GetPositionAttribute(attribute);
                if (attribute.Id >= 0)
                {
                    ExecuteUpdateQuery(PositionReplacementTable, "id = " + attribute.Id, columns);
                }
                else
                {
                    attribute.Id = ExecuteInsertQuery(PositionReplacementTable, columns);
                }
                sched_ids.Add(schedule.ToString());
            }
            // When nothing was saved, the delete is skipped, so an item with no valid schedules
            // leaves existing rows untouched. Otherwise, rows of this position whose schedules_id
            // is not in the list are removed. For example, saved ids 7 and 12 give "not in (7,
            // 12)".
            if (sched_ids.Count > 0)
            {
                string sched_ids_str = string.Join(", ", sched_ids.ToArray());
                ExecuteDeleteQuery(PositionReplacementTable, string.Format("position_id = {0} and schedules_id not in ({1})", positionId, sched_ids_str));
            }
            //Delete all places which are not defined in attributes.
        }

        /// <summary>
        /// Builds the columns of a block row. item.Number is cast to short, and item.Value must be
        /// set because its PlanNumber is read.
        /// </summary>
        private Dictionary<string, object> GetBlockItemParams(MediaPlanBlock block, ReferenceSet<Phonogram>.ReferenceItem item)
        {
            return new Dictionary<string, object>() { 
                { "grid_blocks_id", block.GridBlock.Id },
                { "mediaplans_id", block.MediaPlan.Id },
                { "users_id", block.User.Id },
                { "grid_clock_pos_id", block.PositionId },
                { "date", block.Date },
                { "block_number", (short)item.Number },
                { "plan_number", item.Value.PlanNumber },
                { "first", block.First },
				{"version", item.Version}
            };  
        }



        /// <summary>
        /// discounts_enum is added only when identifiers exist. With an empty list the column is
        /// not written, so an update keeps the stored text. Identifiers are joined with ';', for
        /// example ids 3 and 8 give "3;8".
        /// </summary>
        private Dictionary<string, object> GetPositionAttribute(PositionAttribute attr)
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("position_id", attr.PositionId);
            dict.Add("schedules_id", attr.ScheduleId);
            dict.Add("release_date", attr.ReleaseDate);
            dict.Add("placementMethod", attr.Placement);
            dict.Add("released", attr.Released);
            dict.Add("is_bonus", attr.Bonus);
            dict.Add("sort_position", attr.SortPosition);

            //Add discount enum string
            if (attr.DiscountsIdentifiers.Count > 0)
            {
            dict.Add("discounts_enum", string.Join(";", attr.DiscountsIdentifiers.ToArray()));
            }
            
            return dict;
        }

        #endregion Positions

        #region Version Control

        /// <summary>
        /// A spot matches a version when a positions row has the same media plan, plan number and
        /// version number.
        /// </summary>
        public bool SpotExistsInVersion(Phonogram ph, int version)
        {
            DataTable table = Select(string.Format(@"SELECT id FROM {0} WHERE mediaplans_id={1} and plan_number={2} and version={3}",
                PositionsTable, ph.MediaPlan.Id, ph.PlanNumber, version));
            return table.Rows.Count > 0;
        }

        /// <summary>
        /// Deletes every positions row with this media plan, plan number and version. Rows of other
        /// versions stay in place.
        /// </summary>
        public void RemoveAllSpotFromVersion(Phonogram ph, int version)
        {
            this.ExecuteDeleteQuery(PositionsTable, string.Format("mediaplans_id={0} and plan_number={1} and version={2}",
                ph.MediaPlan.Id, ph.PlanNumber, version));
        }

        #endregion

        /// <summary>
        /// Reads one row of table ph by id. When no row exists, an ExternalPhonogram carrying only
        /// the id is returned instead of null.
        /// </summary>
        public ExternalPhonogram GetExternalPhonogram(int id)
        {
            DataTable table = Select("SELECT * FROM ph WHERE id = " + id);
            if (table.Rows.Count > 0)
            {
                return RowToExternalPhonogram(table.Rows[0]);
            }
            return new ExternalPhonogram(id);
        }

        public List<ExternalPhonogram> GetExternalPhonograms(Control control)
        {
            // The trailer ids come from the callback table, keyed by the control's window handle
            // as an int. A null or empty array gives an empty list.
            int[] boardTrailers = component.CallbackTable.GetTrailers(control.Handle.ToInt32());
            if (boardTrailers != null && boardTrailers.Length > 0)
            {
                string filter = "";
                foreach (int id in boardTrailers)
                {
                    filter += "id = " + id.ToString() + " OR ";
                }
                // Every id adds "id = n OR ", and Substring removes the last four characters,
                // which is the trailing " OR ". For example, ids 4 and 9 give "id = 4 OR id = 9".
                filter = filter.Substring(0, filter.Length - 4);
                return GetAllRows<ExternalPhonogram>(PHTable, RowToExternalPhonogram, filter);
            }
            return new List<ExternalPhonogram>();
        }

        /// <summary>
        /// Maps the ph row, then runs one more query joining the phonogram's attribute values with
        /// their attributes to fill the text fields.
        /// </summary>
        private ExternalPhonogram RowToExternalPhonogram(DataRow row)
        {
            int id = (int)row["id"];
            ExternalPhonogram ph = new ExternalPhonogram(id);
            ph.Name = (string)row["Name"];
            // Any non-zero Deleted value sets RemovedFlag.
            ph.RemovedFlag = ((int)row["Deleted"] == 0 ? false : true);
            ph.FileName = (string)row["FileName"];
            // Integer division drops the remainder. For example, 30500 becomes 30.
            ph.PlannedDuration = (int)row["Duration"] / 1000;
            ph.SampleSize = (int)row["SmplSize"];
            ph.Frequency = (int)row["Freq"];
            ph.PhStart = (int)row["Ph_Start"];
            ph.PhStop = (int)row["Ph_Stop"];
            ph.PhStartThis = (int)row["StartThis"];
            ph.PhStartNext = (int)row["StartNext"];
            ph.DDB_ID = (int)row["DDB_ID"];
            // The "as string" conversion gives null for DBNull, where the direct string casts
            // above would throw.
            ph.ID_Number = row["ID_Number"] as string;

            DataTable attrs = Select(@"select ATTRIBS.Type, ATTRIBS.NICK, ATTRIB_VALS.Name,ATTRIB_VALS.attr_id from PH_TO_ATTRVALS JOIN ATTRIB_VALS on PH_TO_ATTRVALS.attrval_id = ATTRIB_VALS.id JOIN ATTRIBS on ATTRIB_VALS.attr_id = ATTRIBS.id where PH_TO_ATTRVALS.ph_id = " + id);
            foreach (DataRow attr in attrs.Rows)
            {
                // Attributes are handled by NICK. CATEGORY and ARTIST keep the last value seen.
                // VOCAL and ACTIVITY collect every value joined with ';', so vocal values A then B
                // give "A;B". A NULL, empty or other NICK is ignored.
                string nick = attr.IsNull("NICK") ? String.Empty : (string)attr["NICK"];
                if (!String.IsNullOrEmpty(nick))
                {
                    switch (nick)
                    {
                        case "CATEGORY":
                            ph.Category = (string)attr["Name"];
                            break;
                        case "ARTIST":
                            ph.Cast = (string)attr["Name"];
                            break;
                        case "VOCAL":
                            if (!string.IsNullOrEmpty(ph.Voice))
                            {
                                ph.Voice += ";";
                            }
                            ph.Voice += (string)attr["Name"];
                            break;
                        case "ACTIVITY":
                            if (!string.IsNullOrEmpty(ph.Activity))
                            {
                                ph.Activity += ";";
                            }
                            ph.Activity += (string)attr["Name"];
                            break;
                    }
                }
            }
            return ph;
        }

        /// <summary>
        /// создает новый атрибут, если атрибут с таким ник и типом уже есть, то добавлется не будет
        /// </summary>
        /// <param name="name">имя атрибута</param>
        /// <param name="nick">ник</param>
        /// <param name="type">тип</param>
        public void CreateAttribute(string name, string nick, int type)
        {
            // The existence check and the insert run as one batch, so a NICK already present with
            // the same TYPE adds nothing. name and nick are passed as parameters, while type is
            // written into the text as an integer.
            string query = string.Format(@"IF NOT EXISTS (SELECT ID FROM {0} WHERE NICK=@nick AND TYPE={1}) ", AttributesTable, type);
            query += "BEGIN ";
            query += string.Format(@"INSERT INTO {0} (Name,Type,Nick) VALUES (@name,{1},@nick) ", AttributesTable, type);
            query += "END";
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("name", name);
            parameters.Add("nick", nick);
            SafeExecuteQuery(query.ToString(), parameters);
        }

        /// <summary>
        /// Обновление Setting
        /// </summary>
        /// <typeparam name="T">Тип значения в Setting</typeparam>
        /// <param name="setting">Настройка</param>
        public void UpdateSetting<T>(Setting<T> setting)
        {
            // A null Value saves nothing at all, so the stored row keeps its previous value.
            if (setting.Value == null)
                return;
            
            Dictionary<string, object> settingParams = GetSettingParams(setting);
            // Single quotes in the name are doubled to fit the SQL literal, for example a'b
            // becomes 'a''b'. The row is updated by name first, and only when no row was updated
            // is a new row inserted, with its id stored on the setting.
            string where = "name = '" + (setting.Name ?? string.Empty).Replace("'", "''") + "'";
            if (ExecuteUpdateQuery(SettingsTable, where, settingParams) == 0)
            {
                setting.Id = ExecuteInsertQuery(SettingsTable, settingParams);
            }
        }

        /// <summary>
        /// Получение Setting из БД
        /// </summary>
        /// <typeparam name="T">Тип значения в Setting</typeparam>
        /// <param name="name">Имя настройки</param>
        /// <returns>
        /// Возвращает Setting
        /// </returns>
        public Setting<T> GetSetting<T>(string name)
        {
            // Looks up by name with the same quote doubling and maps the first matching row.
            // Returns null when no row matches.
            DataTable table = Select("SELECT * FROM mp_settings WHERE name = '" + (name ?? string.Empty).Replace("'", "''") + "'");
            if (table.Rows.Count > 0)
            {
                return RowToSetting<T>(table.Rows[0]);
            }
            return null;
        }

        #region параметры устанавливаемые в БД

        /// <summary>
        /// The value is stored as BinaryFormatter bytes in the value column, and RowToSetting reads
        /// it back with the same formatter. Name and enabled are stored as plain columns.
        /// </summary>
        private static Dictionary<string, object> GetSettingParams<T>(Setting<T> setting)
        {
            Dictionary<string, object> dict = new Dictionary<string, object>() {
                { "name", setting.Name },
                { "enabled", setting.Enabled },
            };
            using (IO.MemoryStream stream = new IO.MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(stream, setting.Value);
                dict.Add("value", stream.ToArray());
            }
            return dict;
        }

        #endregion

        #region Обработка параметров получаемых из БД

        private Setting<T> RowToSetting<T>(DataRow row)
        {
            int id = (int)row["id"];
            string name = (string)row["name"];
            Setting<T> setting = new Setting<T>(id, name);
            setting.Enabled = (bool)row["enabled"];
            byte[] bytes = (byte[])row["value"];
            // An empty byte array gives default(T) without calling the formatter.
            if (bytes.Length == 0)
            {
                setting.Value = default(T);
            }
            else
            {
                using (IO.MemoryStream stream = new IO.MemoryStream(bytes))
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    // The binder is set before Deserialize so that SettingSerializationBinder
                    // controls how the stored type names are resolved.
                    formatter.Binder = new SettingSerializationBinder();
                    try
                    {
                        setting.Value = (T)formatter.Deserialize(stream);
                    }
                    catch (SerializationException)
                    {
                        setting.Value = default(T);
                    }
                    catch (Exception ex)
                    {
                        component.CallbackTable.SendMessage(EVT_LOG_TYPE.DL_ERROR, "Deserialize Exception: " + ex.Message + "\n" + ex.StackTrace);
                    }
                }
            }
            return setting;
        }
        #endregion

        #region отчёты

        /// <summary>
        /// Добавление шаблона отчёта в БД
        /// </summary>
        /// <param name="rt">шаблон отчёта</param>
        /// <returns>id вставленной записи</returns>
        public int AddReportTemplate(ReportTemplate rt, ReportApplication rapp)
        {
            // The columns come from both the template and the application, and the returned id
            // belongs to that application's row.
            return ExecuteInsertQuery(ReportsTable, GetReportTemplateParams(rt, rapp));
        }

        /// <summary>
        /// Удаление шаблона отчёта из БД
        /// </summary>
        /// <param name="rt">шаблон отчёта</param>
        public void DeleteReportTemplate(ReportTemplate rt)
        {
            // A template is stored as one ReportsTable row per ReportApplication, so delete and
            // update loop over the applications by their ids.
            foreach (ReportApplication rapp in rt.ReportApplications)
            {
                ExecuteDeleteQuery(ReportsTable, String.Format("id = {0}", rapp.Id));
            }
        }

        public void UpdateReportTemplate(ReportTemplate rt)
        {
            foreach (ReportApplication rapp in rt.ReportApplications)
            {
                ExecuteUpdateQuery(ReportsTable, String.Format("id = {0}", rapp.Id), GetReportTemplateParams(rt, rapp));
            }
            
        }

        /// <summary>
        /// Looks up a single report row by application id with SELECT_BY_ID and maps Rows[0], so at
        /// least one row must exist.
        /// </summary>
        public ReportTemplate GetReportTemplate(int applicationId)
        {
            DataTable table = Select(string.Format(SELECT_BY_ID, ReportsTable, applicationId));
            return RowToReportTemplate(table.Rows[0]);
        } 
        #endregion
    }
}
