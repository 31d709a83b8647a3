/*
 * Maps discount types, discount values, organization attributes, payments and phonograms between
 * database rows and object-model instances. Each entity follows the same pattern. A Get...Params
 * method builds a column-to-value dictionary for the shared insert and update helpers, a RowTo...
 * method turns a DataRow back into an object, and reads build their WHERE text by concatenating
 * ids. Several row mappers resolve foreign keys by calling other getters (GetTariffScale,
 * GetDiscountType, GetOrganization, GetAccount, GetMediaPlan), so reading one row also builds its
 * related objects. Phonogram loading folds rows that share a media plan and plan number into one
 * Phonogram, deletes or rewrites inconsistent rows in the database, and then loads attributes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MediaPlanner.ObjectModel;
using MediaPlanner.DataAccess;
using MediaPlanner.Collections;
using Wintellect.PowerCollections;
using NetHelpers;
using System.ComponentModel;
using System.Linq;
using Solrovan.Sys;

namespace MediaPlanner.DataAccess
{
    public partial class MediaPlanDBAccessor : IDisposable
    {
        #region Discounts
        /// <summary>
        /// Обновляет тип скидки/доплаты
        /// </summary>
        /// <param name="type">Объект типа</param>
        public void UpdateDiscountType(DiscountType type)
        {
            // The parameter dictionary for types includes the id column, unlike the one for
            // discount values, so the id is among the values handed to the update as well as being
            // in the WHERE text.
            ExecuteUpdateQuery(DISCOUNT_TYPES_TABLE, "id = " + type.Id, GetDiscountTypeParams(type));
        }

        /// <summary>
        /// Прочитать тип скидки/доплаты
        /// </summary>
        /// <param name="id">Id типа</param>
        public DiscountType GetDiscountType(int id)
        {
            DataTable dt = Select("SELECT * FROM mp_discount_types WHERE id = " + id);
            // When no row matches, Rows[0] throws instead of returning null, unlike
            // GetDiscountValue.
            DataRow row = dt.Rows[0];
            return RowToDiscountType(row);
        }

        /// <summary>
        /// Reads every discount type with no filter.
        /// </summary>
        public List<DiscountType> GetDiscountTypes()
        {
            return GetAllRows<DiscountType>(DISCOUNT_TYPES_TABLE, row => RowToDiscountType(row));
        }

        public List<DiscountType> GetDiscountTypes(List<string> discounts_id)
        {
            // Ids that do not parse as integers are silently dropped. If none remain, an empty
            // list is returned.
            string ids = String.Join(", ", discounts_id
                .Select(s => { int n; return int.TryParse(s, out n) ? n.ToString() : null; })
                .Where(s => s != null).ToArray());
            if (ids.Length == 0)
                return new List<DiscountType>();
            // Example: ids {"3", "x", "7"} become "3, 7", giving the filter "id in (3, 7)"; "x"
            // does not take part.
            return GetAllRows<DiscountType>(DISCOUNT_TYPES_TABLE, row => RowToDiscountType(row), String.Format("id in ({0})", ids));
        }

        /// <summary>
        /// Keys are column names; apply_method is stored as the raw Value of the
        /// DiscountApplyMethod, and base_discount_id carries the nullable BaseDiscountID as is.
        /// </summary>
        private static Dictionary<string, object> GetDiscountTypeParams(DiscountType type)
        {
            Dictionary<string, object> props = new Dictionary<string, object> 
            {
                {"id", type.Id},
                {"name", type.Name},
                {"apply_method", type.ApplyMethod.Value},
                {"base_discount_id", type.BaseDiscountID}
            };

            return props;
        }

        /// <summary>
        /// Only base_discount_id is null-checked; a NULL name or apply_method makes the cast throw
        /// InvalidCastException, and apply_method must come back as a short.
        /// </summary>
        private static DiscountType RowToDiscountType(DataRow row)
        {
            int id = (int)row["id"];
            return new DiscountType(id)
            {
                Name = (string)row["name"],
                ApplyMethod = DiscountApplyMethod.FromValue((short)row["apply_method"]),
                BaseDiscountID = row.IsNull("base_discount_id") ? (int?)null : (int)row["base_discount_id"]
            };
        }

        /// <summary>
        /// Получить новый идентификатор типа скидки
        /// </summary>
        /// <returns>Идентификатор</returns>
        public int GetNewDiscountTypeIdentity()
        {
            // The next id is the current maximum plus one: with ids 1, 4 and 9 it returns 10.
            try
            {
                DataTable dt = Select("select (MAX(id)) as MaxId from mp_discount_types");
                return Convert.ToInt32(dt.Rows[0]["MaxId"]) + 1;
            }
            catch (Exception)
            {
            }
            // Reached when anything in the try throws, including an empty table, where MAX yields
            // NULL and Convert.ToInt32 on DBNull throws, so callers get -1 instead of an id.
            return -1;
        }

        /// <summary>
        /// Deletes the row by id only.
        /// </summary>
        internal void DeleteDiscountType(DiscountType type)
        {
            ExecuteDeleteQuery(DISCOUNT_TYPES_TABLE, "id = " + type.Id);
        }

        public int AddDiscountValue(DiscountValue value)
        {
            // The params carry no id column, so the returned int comes from the insert helper and
            // the value's own Id is not written.
            return ExecuteInsertQuery(DISCOUNT_VALUES_TABLE, GetDiscountValueParams(value));
        }

        public void UpdateDiscountValue(DiscountValue value)
        {
            ExecuteUpdateQuery(DISCOUNT_VALUES_TABLE, "id = " + value.Id, GetDiscountValueParams(value));
        }

        /// <summary>
        /// Bounds are written twice: cast to short for the integer columns, where 2.7 becomes 2,
        /// and as doubles for the _f columns. RowToDiscountValue reads only the _f columns, so
        /// those are the ones that survive a round trip. A null Type writes DBNull for both
        /// apply_type and type_id.
        /// </summary>
        private static Dictionary<string, object> GetDiscountValueParams(DiscountValue value)
        {
            Dictionary<string, object> props = new Dictionary<string, object> 
            {
                {"name", value.Name},
                {"tariff_scales_id", value.TariffScale.Id},
                {"default_value", (short)value.DefaultValue},
                {"min_value", (short)value.MinValue},
                {"max_value", (short)value.MaxValue},
                {"apply_method", value.ApplyMethod.Value},
                {"apply_type", value.Type == null ? (object)DBNull.Value : Convert.ToInt32(value.Type.ApplyType)},
                {"type_id", value.Type == null ? (object)DBNull.Value : value.Type.Id},
                {"combination_type", Convert.ToInt32(value.DiscountCombinationType)},
                {"default_value_f", value.DefaultValue},
                {"min_value_f", value.MinValue},
                {"max_value_f", value.MaxValue},
                {"use_in_max_discount_calculation", value.UseInMaxDiscountCalculation}
            };

            return props;
        }

        /// <summary>
        /// Прочитать размер скидки/доплаты по идентификатору
        /// </summary>
        /// <param name="id">Идентификатор</param>
        public DiscountValue GetDiscountValue(int id)
        {
            DataTable dt = Select("SELECT * FROM mp_discount_values WHERE id = " + id);
            // Returns null for an unknown id rather than throwing.
            if (dt.Rows.Count == 0)
                return null;
            else
                return RowToDiscountValue(dt.Rows[0]);
        }

        public List<DiscountValue> GetDiscountValues(TariffScale tariff_scale)
        {
            // tariff_scale must be non-null because its Id is read to build the filter.
            return GetAllRows<DiscountValue>(DISCOUNT_VALUES_TABLE, row => RowToDiscountValue(row), "tariff_scales_id = " + tariff_scale.Id);
        }

        /// <summary>
        /// Each row calls GetTariffScale and, when type_id is set, GetDiscountType, which throws if
        /// that type row no longer exists.
        /// </summary>
        private DiscountValue RowToDiscountValue(DataRow row)
        {
            int id = (int)row["id"];
            DiscountValue value = new DiscountValue(id);
            value.Name = (string)row["name"];
            value.TariffScale = GetTariffScale((int)row["tariff_scales_id"]);
            value.DefaultValue = (double)row["default_value_f"];
            value.MinValue = (double)row["min_value_f"];
            value.MaxValue = (double)row["max_value_f"];
            value.ApplyMethod = DiscountApplyMethod.FromValue((short)row["apply_method"]);
            // A NULL flag leaves UseInMaxDiscountCalculation at whatever value DiscountValue
            // starts with.
            if ( !row.IsNull( "use_in_max_discount_calculation" ) )
                value.UseInMaxDiscountCalculation = (bool)row["use_in_max_discount_calculation"];
            int? typeID = row["type_id"] == DBNull.Value ? (int?)null : (int?)row["type_id"];
            value.Type = typeID == null ? null : GetDiscountType(typeID.Value);
            // RowToDiscountType returns a new DiscountType each time, so writing apply_type onto
            // it changes only the instance attached to this value; apply_type is ignored when the
            // value has no type.
            short? applyType = row["apply_type"] == DBNull.Value ? (short?)null : (short?)row["apply_type"];
            if (value.Type != null && applyType != null)
                value.Type.ApplyType = (DiscountApplyType)applyType.Value;
            // A NULL combination_type maps to the enum member with value 0.
            value.DiscountCombinationType = (DiscountCombinationType)
                (row["combination_type"] == DBNull.Value ? 0 : Convert.ToInt32(row["combination_type"]));
            return value;
        }

        /// <summary>
        /// Удалить размер скидки/доплаты
        /// </summary>
        /// <param name="value">Размер скидки/доплаты</param>
        public void DeleteDiscountValue(DiscountValue value)
        {
            ExecuteDeleteQuery(DISCOUNT_VALUES_TABLE, "id = " + value.Id);
        }
        #endregion

        #region Organization attribute
        internal OrganizationAttribute GetOrganizationAttribute(int id)
        {
            // Throws on Rows[0] when the id is not found.
            DataTable dt = Select("SELECT * FROM mp_organization_attributes WHERE id = " + id);
            DataRow row = dt.Rows[0];
            return RowToOrganizationAttrbute(row);
        }
        internal List<OrganizationAttribute> GetOrganizationAttributes(Organization organization)
        {
            // organization must be non-null; each returned attribute gets its own GetOrganization
            // result.
            return GetAllRows<OrganizationAttribute>(OrganizationAttributesTable, row => RowToOrganizationAttrbute(row), "organization_id = " + organization.Id);
        }
        private OrganizationAttribute RowToOrganizationAttrbute(DataRow row)
        {
            int id = (int)row["id"];
            // A NULL value is read as an empty string, so saving the object back writes "" rather
            // than NULL.
            return new OrganizationAttribute(id) { Name = (string)row["name"],
                                                   Value = row["value"] == DBNull.Value ? string.Empty : (string)row["value"],
                                                   Organization = GetOrganization((int)row["organization_id"]) };
        }
        internal int AddOrganizationAttribute(OrganizationAttribute attribute)
        {
            return ExecuteInsertQuery(OrganizationAttributesTable, GetOrganizationAttributeParams(attribute));
        }
        /// <summary>
        /// No id column; attribute.Organization must be set or reading its Id throws.
        /// </summary>
        private Dictionary<string, object> GetOrganizationAttributeParams(OrganizationAttribute attribute)
        {
            return new Dictionary<string,object>(){ {"organization_id", attribute.Organization.Id},
                                                    {"name", attribute.Name},
                                                    {"value", attribute.Value}
                                                  };
        }
        internal void UpdateOrganizationAttribute(OrganizationAttribute attribute)
        {
            ExecuteUpdateQuery(OrganizationAttributesTable, "id = " + attribute.Id, GetOrganizationAttributeParams(attribute));
        }

        internal void DeleteOrganizationAttribute(OrganizationAttribute attribute)
        {
            ExecuteDeleteQuery(OrganizationAttributesTable, "id = " + attribute.Id);
        }

        #endregion

        #region Payment
        /// <summary>
        /// Получить таблицу плтатежей для просмотра
        /// C присоединёнными доп. данными
        /// </summary>
        /// <returns></returns>
        internal DataTable CreatePaymentsTableView()
        {
            // The inner join drops payments whose account row is missing. The left join keeps
            // accounts with no media plan, giving a null mediaplan_id, and repeats a payment once
            // for each media plan linked to its account.
            var sql = @"select mp_payments.id,
                         mp_payments.payment_date,
                         mp_payments.price,
                         mp_payments.order_number,
                         mp_accounts.number as account_number,
                         mp_account_mediaplans.mediaplan_id as mediaplan_id
                         from mp_payments INNER JOIN mp_accounts ON mp_payments.account_id = mp_accounts.id
                         left join mp_account_mediaplans on mp_accounts.id = mp_account_mediaplans.account_id";
            return Select(sql);
        }

        /// <summary>
        /// Получить таблицу плтатежей для просмотра
        /// C присоединёнными доп. данными
        /// </summary>
        /// <returns></returns>
        internal DataTable CreatePaymentsTableView(int? accountId) 
        {
            // A null accountId becomes -1, so the filter matches no account unless one has id -1.
            if ( !accountId.HasValue )
                accountId = -1;
            var sql = @"select mp_payments.id,
                         mp_payments.payment_date,
                         mp_payments.price,
                         mp_payments.order_number,
                         mp_accounts.number as account_number,
                         mp_account_mediaplans.mediaplan_id as mediaplan_id
                         from mp_payments INNER JOIN mp_accounts ON mp_payments.account_id = mp_accounts.id
                         left join mp_account_mediaplans on mp_accounts.id = mp_account_mediaplans.account_id
                         where mp_accounts.id = "+accountId;
            return Select(sql);
        }

        /// <summary>
        /// Получить таблицу плтатежей для просмотра
        /// C присоединёнными доп. данными
        /// </summary>
        /// <returns></returns>
        internal DataTable CreatePaymentsTableView(long covenanteeId, long accountId)
        {
            // Unlike the other overloads, this one has no media plan column and filters on both
            // the covenantee and the account.
            var sql = @"select mp_payments.id,
                         mp_payments.payment_date,
                         mp_payments.price,
                         mp_payments.order_number,
						 mp_accounts.number as account_number
                         from mp_payments INNER JOIN mp_accounts 
                         ON mp_payments.account_id = mp_accounts.id 
                         where mp_accounts.covenantee_id = "+covenanteeId+@"and mp_accounts.id = "+accountId;
            return Select(sql);
        }

        /// <summary>
        /// Получить платеж по его идентификатору
        /// </summary>
        internal Payment GetPayment(int id)
        {
            DataTable dt = Select("SELECT * FROM mp_payments WHERE id = " + id);
            // Throws on Rows[0] when the id is not found.
            DataRow row = dt.Rows[0];
            return RowToPayment(row);
        }

        public List<Payment> GetPayments(Account account)
        {
            return GetAllRows<Payment>(PaymentsTable, row => RowToPayment(row), "account_id = " + account.Id);
        }

        private Payment RowToPayment(DataRow row)
        {
            int id = (int)row["id"];
            // order_number is cast directly, so a NULL there throws; a NULL barter counts as
            // false.
            return new Payment(id) { 
                                     Account = GetAccount((int)row["account_id"]), 
                                     PaymentDate = (DateTime)row["payment_date"], 
                                     Price = (decimal)row["price"],
                                     OrderNumber = (string)row["order_number"],
                                     Barter = !row.IsNull("barter") && (bool)row["barter"]
                                   };
        }
        /// <summary>
        /// Удалить платеж
        /// </summary>
        internal void DeletePayment(Payment payment)
        {
            ExecuteDeleteQuery(PaymentsTable, "id = " + payment.Id);
        }
        /// <summary>
        /// Добавить платеж
        /// </summary>
        /// <param name="payment">Платеж, который будет добавлен</param>
        /// <returns></returns>
        internal int AddPayment(Payment payment)
        {
            return ExecuteInsertQuery(PaymentsTable, GetPaymentParams(payment));
        }
        private Dictionary<string, object> GetPaymentParams(Payment payment)
        {
            // No id column; payment.Account must be set.
            return new Dictionary<string, object>(){ {"account_id", payment.Account.Id},
                                                    {"payment_date", payment.PaymentDate},
                                                    {"price", payment.Price},
                                                    {"order_number", payment.OrderNumber},
                                                    {"barter", payment.Barter}
                                                  };
        }
        /// <summary>
        /// Сохранить платеж
        /// </summary>
        internal void UpdatePayment(Payment payment)
        {
            ExecuteUpdateQuery(PaymentsTable, "id = " + payment.Id, GetPaymentParams(payment));
        }

        #endregion

        #region Phonogram attributes
            /// <summary>
        /// Получить максимальный порядковый номер ролика для всех программ
        /// 
        /// </summary>
        /// <returns></returns>
        public short GetMaxPlanNumber()
        {
            // Goes through component.DataAccessor.SelectScalar rather than this class's Select and
            // takes the maximum across every media plan.
            return Convert.ToInt16(component.DataAccessor.SelectScalar("select max(plan_number) from mp_phonograms", null));
        }

        /// <summary>
        /// Получить максимальный порядковый номер ролика для искомой программы
        /// 
        /// </summary>
        /// <param name="mp">МедиаПлан, для которого вычисляется порядковый номер</param>
        /// <returns></returns>
        public short GetMaxPlanNumber(MediaPlan mp)
        {
            // A null mp drops the WHERE clause, giving the same result as the parameterless
            // overload.
            return Convert.ToInt16(component.DataAccessor.SelectScalar("select max(plan_number) from mp_phonograms" 
                + (mp != null ?  " where mediaplan_id = " + mp.Id : "") , null));
        }

        #endregion

        #region Phonograms
        /// <summary>
        /// Получение списка фонограмм
        /// </summary>
        public List<Phonogram> GetPhonograms(int covenanteeId)
        {
            List<Phonogram> phonograms = new List<Phonogram>();

            string attrPredicate;
            DataTable dt;
            // -1 means all covenantees. Rows with template_type 1 go to TableToSponsoringSpots and
            // all others to TableToPhonograms, with ordinary phonograms first in the list. The
            // predicate limits the attribute load to the same covenantee scope, and "0 = 0"
            // matches every row.
            if (covenanteeId != -1) {
                attrPredicate = string.Format("covenantee_id = {0}", covenanteeId);
                dt = Select(string.Format("SELECT * FROM {0} WHERE covenantee_id = {1} and template_type <> 1", PhonogramsTable, covenanteeId));
                phonograms.AddRange(TableToPhonograms(dt, attrPredicate, false));
                dt = Select(string.Format("SELECT * FROM {0} WHERE covenantee_id = {1} and template_type = 1", PhonogramsTable, covenanteeId));
                phonograms.AddRange(TableToSponsoringSpots(dt, attrPredicate, false));
            } else {
                attrPredicate = "0 = 0";
                dt = Select(string.Format("SELECT * FROM {0} where template_type <> 1", PhonogramsTable));
                phonograms.AddRange(TableToPhonograms(dt, "0 = 0", false));
                dt = Select(string.Format("SELECT * FROM {0} where template_type = 1", PhonogramsTable));
                phonograms.AddRange(TableToSponsoringSpots(dt, "0 = 0", false));
            }

            return phonograms;
        }

        /// <summary>
        /// Создание списка фонограмм, заполнение их их значимыми полями
        /// </summary>
        private List<Phonogram> TableToPhonograms(DataTable dt, string attrPredicate, bool isReplacement)
        {
            // The key is (mediaplan_id, plan_number): all accepted rows with the same key form one
            // Phonogram, each row adding one inner item. deleteIDs and modifyIDs collect ids for
            // database fixes applied after the loop.
            Dictionary<Pair<int?, short>, Phonogram> result = new Dictionary<Pair<int?, short>, Phonogram>();

            Set<int> deleteIDs = new Set<int>();
            Set<int> modifyIDs = new Set<int>();

            // Broadcasts are read once per call and then looked up by id for each new phonogram.
            List<BroadcastFilter> broadcasts = BroadcastUtils.GetBroadcasts(null);

            foreach (DataRow row in dt.Rows)
            {
                short number = (short)row["plan_number"];
                int? mediaPlanId = row.IsNull("mediaplan_id") ? (int?)null : (int)row["mediaplan_id"];
                int? parentId = row["parent_id"] == DBNull.Value ? (int?) null : (int?)row["parent_id"];

                // Rows with plan_number 0 and no parent_id are skipped unless isReplacement is
                // set. For example, number 0 with a NULL parent and isReplacement false is
                // ignored.
                if (isReplacement || number != 0 || parentId.HasValue)
                {
                    Pair<int?, short> key = new Pair<int?, short>(mediaPlanId, number);
                    // The first row for a key builds the Phonogram, and that row's id becomes the
                    // Phonogram's Id.
                    if (!result.ContainsKey(key))
                    {
                        var p = new Phonogram(component);
                        p.Id = (int)row["id"];
                        p.MediaPlan = (mediaPlanId == null) ? null : GetMediaPlan((int)mediaPlanId, true);
                        p.PlanNumber = number;
                        if (row.IsNull("covenantee_id"))
                        {
                            p.CovenanteeID = null;
                        }
                        else
                        {
                            int covenanteeId = (int)row["covenantee_id"];
                            p.Covenantee = GetCovenantee(covenanteeId);
                            p.CovenanteeID = covenanteeId;
                        }
                        p.Type = SpotShowTypeExt.GetCustomSpotShowType(component.SpotShowTypes, Convert.ToInt32(row["type"]));
                        // A show-spot type with no physical phonogram is logged, turned into a
                        // sponsoring spot in memory, and its id is queued so the database row is
                        // rewritten the same way after the loop.
                        if ((p.Type.IsShowSpot()) && row.IsNull("ph_id"))
                        {
                            component.CallbackTable.SendMessage(EVT_LOG_TYPE.DL_ERROR, string.Format("Ошибка в БД: ролику {0}, имеющему тип 'Прокат ролика', не назначен физический ролик.Преобразован в тип 'Спонсорский прокат'", p.Id));
                            modifyIDs.Add(p.Id);
                            p.Type = SpotShowTypeExt.GetCustomSpotShowType(component.SpotShowTypes, (int)SpotType.SponsoringSpot);
                        }
                        // Text is kept only for sponsoring spots; other types get an empty string.
                        p.Text = (p.Type.Template == SpotType.SponsoringSpot && !row.IsNull("text") ? (string)row["text"] : string.Empty);
                        p.PlacementMethod = (!row.IsNull("placement_method") ? (TrailerPlacementMethod)(int)row["placement_method"] : TrailerPlacementMethod.Unbound);
                        p.UsePlannedDuration = !row.IsNull("use_planned_duration") ? (bool)row["use_planned_duration"] : false;
                        int planMediaPlanId = p.MediaPlan != null ? p.MediaPlan.Id : 0;
                        // Without a media plan, plan id 0 and flag 0 are passed. Otherwise the
                        // flag is 1 when the plan's status is Reserved or later, and 0 before
                        // that.
                        p.SpotsCount = GetSpotsCount(planMediaPlanId, (int)p.PlanNumber, p.MediaPlan != null ? (p.MediaPlan.Status < MediaPlanStatus.Reserved ? 0 : 1) : 0);
                        p.SubstSpots = this.GetReplacementSpots(p);
                        if (!row.IsNull("broadcast_id")) {
	                        int broadcast_id = (int)row["broadcast_id"];
	                        p.Broadcast = broadcasts.FirstOrDefault(x => x.Id == broadcast_id);
                        }
                        result.Add(key, p);
                    }
                    else
                    {
                        // A later row with an existing key is a duplicate unless its template type
                        // is sponsoring spot. Duplicates are logged with the first phonogram's id
                        // and queued for deletion, while sponsoring rows join silently.
                        var templateType = (SpotType)Convert.ToInt32(row["template_type"]);
                        if (templateType != SpotType.SponsoringSpot) {
                            Phonogram phonogram = result[key];
                            deleteIDs.Add((int)row["id"]);
                            component.CallbackTable.SendMessage(EVT_LOG_TYPE.DL_ERROR, string.Format("Ошибка в БД: найдены ролики с дублирующимися номерами. Id исходного ролика - {0}", phonogram.Id));
                        }
                    }
                    // Every accepted row, whether it created the phonogram or joined an existing
                    // one, adds one inner item.
                    var item = new ReferenceSet<IPhonogramItem>.ReferenceItem();
                    // The "as" cast turns DBNull into null. With ph_id set, the item wraps the
                    // external phonogram; otherwise it is a text phonogram whose duration defaults
                    // to 0.
                    int? ph_id = row["ph_id"] as int?;
                    if (ph_id != null)
                    {
                        item.Value = GetExternalPhonogram((int)ph_id);
                        item.PhId = (int)ph_id;
                    }
                    else
                    {
                        item.Value = new TextPhonogram {
                            Text = row["text"] as string,
                            Duration = row.IsNull("duration") ? 0 : (int)row["duration"]
                        };
                    }
                    item.Id = (int)row["id"];
                    // plan_number_pos gives the item's position within the phonogram.
                    item.Number = (short)row["plan_number_pos"];
                    result[key].InnerPhonograms.Add(item);
                }
            }
            // Each fix runs as one statement over all collected ids: {12, 15} becomes "id IN (12,
            // 15)". Modified ids come only from first rows and deleted ids only from later rows,
            // so the two sets never overlap.
            if (deleteIDs.Count > 0) {
                List<string> ids = new List<string>();
                foreach (var id in deleteIDs) {
                    ids.Add(id.ToString());
                }
                ExecuteDeleteQuery(PhonogramsTable, string.Format("id IN ({0})", string.Join(", ", ids.ToArray())));
            }
            if (modifyIDs.Count > 0) {
                List<string> ids = new List<string>();
                foreach (var id in modifyIDs) {
                    ids.Add(id.ToString());
                }
                // Rewrites type and template_type to sponsoring spot and clears text, matching the
                // in-memory change made in the loop.
                ExecuteUpdateQuery(PhonogramsTable, "id IN (" + string.Join(", ", ids.ToArray()) + ")",
                    new Dictionary<string, object> { { "type", Convert.ToInt32(SpotType.SponsoringSpot) }, { "template_type", Convert.ToInt32(SpotType.SponsoringSpot) }, { "text", "" } });
            }

            // Attributes are loaded for every phonogram built here using the caller's predicate,
            // and ClearCovenanteeCache runs at the end of every call.
            GetPhonogramsAtrributes(attrPredicate, result.Values);
            ClearCovenanteeCache();

            return new List<Phonogram>(result.Values);
        }
        #endregion
    }
}
