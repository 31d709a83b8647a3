/*
 * Holds a media plan's identity, dates, status, schedules and pricing, with tariff scales,
 * phonograms and the plan-number map loaded on first use through the MediaPlanDBAccessor and
 * cached until reset. Owners live in a dictionary keyed by user id, filled from the database at
 * construction unless that is turned off, replaced by SetOwners, or seeded from the covenantee's
 * responsible manager when empty. ScheduleExists tells whether schedules overlap for Local and
 * MultiLocal plans. MpSettings is written to bytes with BinaryFormatter and read back through a
 * binder that accepts only listed types, falling back to default settings whenever the read fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Solrovan.Sys;
using MediaPlanner.DataAccess;

namespace MediaPlanner.ObjectModel
{
    //Медиа-план Solrovan.CommonEntities.MediaPlan по сути является заявкой.
    //Поэтому, чтобы не путать его с заявкой, принято решение назвать его модально: "медиа-план".
    public class MediaPlan : BusinessEntity, IMediaPlan
    {
        public const string USER_TEXT_TEMPLATE = "<USER_TEXT>";
        public const string COUNTER_TEMPLATE = "<COUNTER>";
        public const string COUNTER2_TEMPLATE = "<COUNTER2>";
        public const string COUNTER3_TEMPLATE = "<COUNTER3>";
        public const string COUNTER4_TEMPLATE = "<COUNTER4>";
        public const string COVENANTEE_NAME_TEMPLATE = "<COV_NAME>";
        public const string TRARIFF_SCALE_TEMPLATE = "<TS_NAME>";
        public const string NETWORK_TEMPLATE = "<NETWORK>";
        public const string DAY_TEMPLATE = "<DD>";
        public const string MONTH_TEMPLATE = "<MM>";
        public const string MONTH_NAME_TEMPLATE = "<MM_NAME>";
        public const string YEAR2_TEMPLATE = "<YY>";
        public const string YEAR4_TEMPLATE = "<YYYY>";

        /// <summary>
        /// Owners keyed by user id; readonly, so SetOwners clears and refills this same dictionary
        /// rather than replacing it.
        /// </summary>
        private readonly Dictionary<int, User> _dicOwners = new Dictionary<int, User>();
        private readonly MediaPlanDBAccessor _dataAccessor;

        /// <summary>
        /// Cache behind TariffScales, keyed by schedule id; null means it is built on next access.
        /// </summary>
        private Dictionary<int, TariffScale> _tariffScales;
        private Covenantee _covenantee;
        /// <summary>
        /// Null means load through the data accessor on next access; the empty-plan constructor
        /// sets an empty array, so a new plan does no load until ReloadPhonograms.
        /// </summary>
        private IEnumerable<Phonogram> _phonograms;
        /// <summary>
        /// Derived from the phonogram list and reset together with it by ReloadPhonograms.
        /// </summary>
        private IDictionary<Int16, Phonogram> _numberPhonogramsMap;
        private IEnumerable<UsedDiscount> _usedDiscounts;

       
        /// <summary>Создает пустой план</summary>
        public MediaPlan(MediaPlanDBAccessor data_accessor, Boolean prepare_owners = true)
        {
            // Defaults for a new plan: Local type, no schedule items, status None, name Untitled,
            // running three months from today.
            Settings = new MpSettings();
            this.PlanType = MediaPlanType.Local;
            ScheduleItems = new List<Schedule>();
            _phonograms = new Phonogram[] { };
            Status = MediaPlanStatus.None;
            Name = "Untitled";
            BeginDate = DateTime.Today;
            EndDate = BeginDate.AddMonths(3);
            _dataAccessor = data_accessor;
            if (prepare_owners)
            {
                // Passing false skips this database call, leaving no owners until SetOwners or the
                // Covenantee setter adds some.
                PrepareOwnersFromDb();
            }
        }
        
        /// <summary>
        /// Заполняет вспомогательные поля плана (клиент, исп-ль и т.п.)
        /// </summary>
        /// <param name="data_accessor">Поставщик данных</param>
        /// <param name="id">ID медиы</param>
        public MediaPlan(MediaPlanDBAccessor data_accessor, Int32 id, Boolean prepare_owners = true)
            : base(id)
        {
            // Unlike the empty-plan constructor, status, name and dates stay at their defaults and
            // _phonograms stays null, so Phonograms loads from the database on first access.
            Settings = new MpSettings();
            PlanType = MediaPlanType.Local;
            ScheduleItems = new List<Schedule>();
            _dataAccessor = data_accessor;
            if (prepare_owners)
            {
                PrepareOwnersFromDb();
            }
        }

        public User UserCreator { get; set; }

        public Dictionary<Int32, TariffScale> TariffScales
        {
            // Built once: the main Schedule's scale first, then for MultiLocal plans one per
            // ScheduleItems entry, where an entry with the main schedule's id overwrites it.
            // Schedule must be set because its Id is read here; the result stays cached until the
            // setter replaces it.
            get
            {
                if (_tariffScales != null) return _tariffScales;
                _tariffScales = new Dictionary<int, TariffScale> { { this.Schedule.Id, _dataAccessor.GetTariffScale(this.Schedule.TariffScaleId) } };
                if (this.PlanType == MediaPlanType.MultiLocal)
                {
                    foreach (var sched in ScheduleItems)
                    {
                        _tariffScales[sched.Id] = _dataAccessor.GetTariffScale(sched.TariffScaleId);
                    }
                }
                return _tariffScales;
            }
            set
            {
                _tariffScales = value;
            }
        }
        public TariffScale TariffScale
        {
            get
            {
                // Reads the main Schedule's entry; a dictionary assigned through the setter
                // without that key throws KeyNotFoundException.
                return TariffScales[this.Schedule.Id];
            }
            set
            {
                TariffScales[this.Schedule.Id] = value;
            }
        }

        public TariffScale GetTariffScaleBySchedule(int schedule_id)
        {
            // Throws KeyNotFoundException for a schedule id with no loaded scale, such as any id
            // other than the main schedule's in a Local plan.
            return TariffScales[schedule_id];
        }

        /// <summary>Исполнитель</summary>
        public Covenantee Covenantee
        {
            get
            { return _covenantee; }
            set
            {
                _covenantee = value;
                // The responsible manager becomes an owner only when no owners are recorded yet,
                // so owners loaded or set earlier are kept as they are.
                if (_dicOwners.Count <= 0 && _covenantee.ResponsibleManager != null)
                    _dicOwners[_covenantee.ResponsibleManager.Id] = _covenantee.ResponsibleManager;
            }
        }
        /// <summary>Заказчик</summary>
        public Organization Organization { get; set; }
        /// <summary>Расценочный период</summary>
        public Schedule Schedule { get; set; }
        /// <summary>Вещательная сеть</summary>
        public Network Network { get; set; }
        /// <summary>Номер медиа-плана в которой включена заявка</summary>
        public String Name { get; set; }
        /// <summary>Детальный номер медиа-плана в которой включена заявка (без нумерации)</summary>
        public String NameDetailed { get; set; }
        /// <summary>Дата начала действия медиа-плана</summary>
        public DateTime BeginDate { get; set; }
        /// <summary>Дата окончания действия медиа-плана</summary>
        public DateTime EndDate { get; set; }
        /// <summary>Дата последних изменений</summary>
        public DateTime ModifyDate { get; set; }
        /// <summary>Дата создания</summary>
        public DateTime? CreationDate { get; set; }
        /// <summary>Статус заявки</summary>
        public MediaPlanStatus Status
        {
            get;
            set;
        }
        /// <summary>Версия, в которой выполнено размещение</summary>
        public Int32 Version
        {
            get
            {
                // Relies on the enum's order: statuses after Approved give version 1, Approved and
                // every earlier status give 0.
                return Status > MediaPlanStatus.Approved ? 1 : 0;
            }
        }
        /// <summary>Прайсовая политика (наценки и финальный коэфффициент)</summary>
        public PaymentType Payment { get; set; }
        /// <summary>Срок резервирования медиа-плана</summary>
        public Int32? ReservTerm { get; set; }
        /// <summary>Дата резервирования медиа-плана</summary>
        public DateTime? ReservDateFrom { get; set; }
        /// <summary>Прежний статус заявки</summary>
        public MediaPlanStatus? PrevStatus { get; set; }
        /// <summary>Настройки МР</summary>
        public MpSettings Settings { get; set; }

        /// <summary>Проверка на то, является ли указанный ID ответственным за план</summary>
        public Boolean ContainsOwner(Int32 id)
        {
            return _dicOwners.ContainsKey(id);
        }

        /// <summary>
        /// Возвращает текущих ответственных
        /// </summary>
        public IEnumerable<User> GetOwners()
        {
            return _dicOwners.Values;
        }

        /// <summary>
        /// Задает свойства ответственных за план
        /// </summary>
        /// <param name="owners_new">Пользователи - ответственные за план</param>
        public void SetOwners(IEnumerable<User> owners_new)
        {
            // Replaces the whole owner set; users sharing an Id leave only the last one.
            _dicOwners.Clear();
            foreach (User user in owners_new)
            {
                _dicOwners[user.Id] = user;
            }
        }

        /// <summary>
        /// Получает манагеров из БД
        /// </summary>
        public void PrepareOwnersFromDb()
        {
            // Loads by this plan's Id and replaces any owners already held.
            var owners = _dataAccessor.OwnersGet(this.Id);
            this.SetOwners(owners);
        }

        /// <summary>Список фонограмм, размещенных в медиа-плане, ленивая загрузка</summary>
        public IEnumerable<Phonogram> Phonograms
        {
            get
            {
                // Loads on the first read and keeps the result until ReloadPhonograms clears it.
                return _phonograms ?? (_phonograms = _dataAccessor.GetPhonograms(this));
            }
        }

        public void UpdatePhonograms(IEnumerable<Phonogram> phonograms)
        {
            // Clearing both caches first makes NumberPhonogramsMap rebuild from the new list; the
            // list is copied, so later changes to the argument do not show here.
            this.ReloadPhonograms();
            _phonograms = new List<Phonogram>(phonograms);
        }

        // список версий фонограмм в медиа плане
        public IEnumerable<SpotShowType> PhonogramTypes
        {
            get
            {
                // Yields each phonogram type once in first-seen order, telling types apart by Id;
                // as an iterator it reads Phonograms, and may hit the database, only when
                // enumerated.
                var pset = new HashSet<Int32>();
                foreach (var ph in this.Phonograms)
                {
                    Int32 phonogram_type_id = ph.Type.Id;
                    if (pset.Add(phonogram_type_id))
                        yield return ph.Type;
                }
            }
        }

        /// <summary>Сбрасывает загруженный список фонограмм</summary>
        public void ReloadPhonograms()
        {
            // Both caches go together because the map is built from the phonogram list.
            _phonograms = null;
            _numberPhonogramsMap = null;
        }
        /// <summary>Карта номер плана для фонограмм: PLAN_NUMBER=>Phonogram</summary>
        public IDictionary<Int16, Phonogram> NumberPhonogramsMap
        {
            get
            {
                // Built on first read; phonograms sharing a PlanNumber leave only the last one in
                // the map.
                if (_numberPhonogramsMap != null) return _numberPhonogramsMap;
                _numberPhonogramsMap = new Dictionary<Int16, Phonogram>();
                foreach (var phonogram in this.Phonograms)
                {
                    this._numberPhonogramsMap[phonogram.PlanNumber] = phonogram;
                }
                return _numberPhonogramsMap;
            }
        }

        /// <summary>Использованные скидки</summary>
        public IEnumerable<UsedDiscount> UsedDiscounts
        {
            get
            {
                // Never returns null: when nothing was set, a new empty array is returned each
                // time.
                return _usedDiscounts ?? new UsedDiscount[] { };
            }
            set
            {
                _usedDiscounts = value;
            }
        }
        /// <summary>Текущая стоимость размещения мдеиа-плана</summary>
        public Decimal? Cost { get; set; }
        /// <summary>Оценочная стоимость размещения мдеиа-плана</summary>
        public Decimal? ReleasedCost { get; set; }
        /// <summary>Комментарий</summary>
        public String Description { get; set; }
        /// <summary>Тип заявки</summary>
        public MediaPlanType PlanType { get; set; }
        /// <summary>Коллекция хронометражей медиа-плана</summary>
        public List<Schedule> ScheduleItems { get; set; }
        /// <summary>Является ли сетка вещания одной из хронометражей медиа-плана</summary>
        /// <param name="schedule_id">ID хронометража</param>
        public bool ScheduleExists(Int32 schedule_id)
        {
            // A Local plan checks only its main Schedule; every other plan type checks
            // ScheduleItems.
            if (this.PlanType == MediaPlanType.Local)
            {
                return (this.Schedule != null && this.Schedule.Id == schedule_id);
            }
            else
            {
                return this.ScheduleItems.Exists(sched => sched.Id == schedule_id);
            }
        }

        /// <summary>Пересекаются ли хронометркаже двух медиа-планов</summary>
        public bool ScheduleExists(MediaPlan other_mp)
        {
            // Picks where to search by plan types: two Local plans compare main schedules, a mixed
            // pair looks the Local plan's schedule up in the other plan's list, and any other pair
            // tries each of this plan's ScheduleItems against the other plan. Example: MultiLocal
            // with items 3 and 7 against a Local plan on schedule 7 gives true.
            if (this.PlanType == MediaPlanType.Local && other_mp.PlanType == MediaPlanType.Local)
            {
                return (this.Schedule != null && this.Schedule.Id == other_mp.Schedule.Id);
            }
            else if (this.PlanType == MediaPlanType.MultiLocal && other_mp.PlanType == MediaPlanType.Local)
            {
                return this.ScheduleItems.Exists(sched => sched.Id == other_mp.Schedule.Id);
            }
            else if (this.PlanType == MediaPlanType.Local && other_mp.PlanType == MediaPlanType.MultiLocal)
            {
                return other_mp.ScheduleExists(this.Schedule.Id);
            }
            else
            {
                foreach (var sched in ScheduleItems)
                {
                    if (other_mp.ScheduleExists(sched.Id))
                        return true;
                }
                return false;
            }
        }

        public static Byte[] SerializSettings(MpSettings settings) 
        {
            // Writes the settings object graph with BinaryFormatter; DeSerializSettings reads
            // these bytes back.
            MemoryStream ms = new MemoryStream();
            BinaryFormatter bf = new BinaryFormatter();
            bf.Serialize(ms, settings);
            return ms.ToArray();
        }

        public static MpSettings DeSerializSettings(Byte[] data)
        {
            // Starts from default settings, which are returned for null data, a failed read or a
            // result that is not MpSettings.
            MpSettings settings = new MpSettings();
            if (data == null)
                return settings;
            MemoryStream ms = new MemoryStream(data);
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new SettingsBinder();
            object obj = null;
            try
            {
                // SettingsBinder makes any type outside its list throw during this call, and the
                // catch turns that into default settings.
                obj = bf.Deserialize(ms);
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine(e.Message);
            }
            if (obj == null)
                return settings;
            else
                ms.Close();
            try
            {
                // The cast sits inside try so a wrong top-level type also ends in defaults.
                settings = (MpSettings)obj;
            }
            catch (Exception) { }
            return settings;
        }

        /// <summary>Допускает при чтении настроек только типы самих настроек</summary>
        private sealed class SettingsBinder : SerializationBinder
        {
            /// <summary>
            /// Lists the settings class with TrailerPlacementMethod and DateTime, the types of its
            /// non-integer fields; a type missing from this list makes the whole read fall back to
            /// defaults.
            /// </summary>
            private static readonly Type[] AllowedTypes = { typeof(MpSettings), typeof(TrailerPlacementMethod), typeof(DateTime) };

            public override Type BindToType(string assemblyName, string typeName)
            {
                // Matches on short assembly name and full type name, so the version or culture
                // recorded in the stream does not matter.
                string assemblyShortName = new AssemblyName(assemblyName).Name;
                foreach (Type allowed in AllowedTypes)
                {
                    if (allowed.FullName == typeName && allowed.Assembly.GetName().Name == assemblyShortName)
                        return allowed;
                }
                // Throwing rather than returning null stops Deserialize at the first unexpected
                // type.
                throw new SerializationException("Unexpected type in settings: " + typeName);
            }
        }

    }

    /// <summary>
    /// Stored through SerializSettings; BinaryFormatter records these private fields by name, so
    /// renaming or retyping them changes how earlier saved bytes read back.
    /// </summary>
    [Serializable]
    public class MpSettings
    {
        private TrailerPlacementMethod placementMethod;
        private int currentRow;

      
        
        private DateTime currentBlockDate;
        public MpSettings()
        {
            // Defaults are clock-bound placement and row 0; currentBlockDate keeps
            // default(DateTime), which is DateTime.MinValue.
            placementMethod = TrailerPlacementMethod.ClockBound;
            currentRow = 0;
        }
        public TrailerPlacementMethod PlacementMethod { get { return placementMethod; } set { placementMethod = value; } }

        /// <summary>
        /// Текущая строка для размещения фонограмм
        /// </summary>
        public int CurrentRow
        {
            get { return currentRow; }
            set
            {
                currentRow = value;
            }
        }
        /// <summary>
        /// Дата текущего блока
        /// </summary>
        public DateTime CurrentBlockDate
        {
            get { return currentBlockDate; }
            set { currentBlockDate = value; }
        }
    }
}
