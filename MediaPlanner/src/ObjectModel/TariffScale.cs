/*
 * Represents a tariff scale: validity dates, bonus and discount limits, exchange rate and network.
 * Base costs and discount values are loaded once on demand through the MediaPlanDBAccessor given
 * at construction, then kept sorted. The names of schedules linked to the scale come from two
 * static caches shared by all instances; these are filled on first use and dropped by
 * UpdateScheduleNames. Several string properties turn flags into localized yes or no text, and
 * properties marked Browsable(false) are hidden from property grids.
 */
using System;
using System.Collections.Generic;
using MediaPlanner.DataAccess;
using MediaPlanner.ObjectModel;
using System.ComponentModel;
using System.Linq;
using MediaPlanner.Properties;

namespace MediaPlanner.ObjectModel
{
    public class TariffScale : BusinessEntity
    {
        public const int DEFAULT_PAYMENT_TYPE_ID = 1;

        public string Name { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime? EndDate { get; set; }
        [Browsable(false)]
        public bool InUse { get; set; }
        [Browsable(false)]
        public bool DefaultScale { get; set; }
        [Browsable(false)]
        public int DefaultPaymentTypeId { get; set; }
        [Browsable(false)]
        public bool IsActive
        {
            // Active until the end of EndDate's day, or always when there is no end date;
            // BeginDate is not considered. Example: an EndDate of today gives true, one of
            // yesterday gives false.
            get { return EndDate == null || DateTime.Now.Date <= EndDate.Value; }
        }
        [Browsable(false)]
        public bool Hidden { get; set; }
        public Network Network { get; set; }
        public decimal MaxDiscountPercent { get; set; }

        /// <summary>
        /// Read as a plain count, or as a percentage when it contains "%".
        /// </summary>
        [Browsable(false)]
        public string MaxBonusSpots { get; set; }
        [Browsable(false)]
        public int MaxBonusCount
        {
            // Null or empty gives 0. With a percent sign, the last character is cut off, so "15%"
            // gives 15, and a value that still fails to parse gives 0. Without one, the whole
            // string is converted, and a non-numeric value throws.
            get
            {
                if (string.IsNullOrEmpty(MaxBonusSpots))
                    return 0;

                if (!IsMaxBonusCountPercentage)
                    return Convert.ToInt32(MaxBonusSpots);
                else
                {
                    try
                    {
                        return Convert.ToInt32(MaxBonusSpots.Substring(0, MaxBonusSpots.Length-1));
                    }
                    catch
                    {
                        return 0;
                    }
                }
            }
        }
        [Browsable(false)]
        public bool IsMaxBonusCountPercentage { get { return MaxBonusSpots.Contains("%"); } }

        public decimal ExchangeRate { get; set; }

        private List<BaseCost> _baseCosts;
        /// <summary>
        /// Loaded from the database on first read and sorted by Day; later reads return the same
        /// cached list, which is never reloaded for this instance.
        /// </summary>
        public List<BaseCost> BaseCosts
        {
            get
            {
                if (_baseCosts == null)
                {
                    _baseCosts = _dbAccessor.GetBaseCosts(this);
                    _baseCosts.Sort((bc1, bc2) => bc1.Day.CompareTo(bc2.Day));
                }
                return _baseCosts;
            }
        }

        /// <summary>
        /// Starts empty; MediaPlans exposes the list itself for callers to fill.
        /// </summary>
        private readonly List<MediaPlan> _mediaPlans = new List<MediaPlan>();

        /// <summary>
        /// Fills the shared caches if needed, then takes the names of schedules that have a
        /// ScheduleTariffScale row for this scale's Id. Returns null when there are no schedules at
        /// all, and an empty string when none is linked. Example: schedules A (id 1) and B (id 2),
        /// both linked to this scale, give "A; B".
        /// </summary>
        private string GetDefaultScheduleName()
        {
            // Определение, какие расписания ассоциированы с данной тарифной сеткой. Список расписаний разделяется ";".
            if (_scheduleTariffScales == null)
            {
                _scheduleTariffScales = _dbAccessor.GetScheduleTariffScale();
            }
            
            if (_schedules == null)
            {
                _schedules = _dbAccessor.GetSchedules();
            }

            var referncedSchedules = _schedules.Where(x => _scheduleTariffScales.Where(y => y.TariffScaleId == this.Id).Any(y=>y.ScheduleId==x.Id)).Select(x => x.Name);

            if (!_schedules.Any())
                return null;

            return string.Join("; ", referncedSchedules);
        }


        /// <summary>
        /// Drops both caches, so the next DefaultSchedule read on any instance reloads them from
        /// the database.
        /// </summary>
        public static void UpdateScheduleNames()
        {
            _scheduleTariffScales = null;
            _schedules = null;
        }

        public string DefaultSchedule
        {
            get
            {
                return GetDefaultScheduleName();
            }
        }

        private List<DiscountValue> _discountValues;
        [Browsable(false)]
        public List<DiscountValue> DiscountValues
        {
            // Loaded once and sorted by DiscountCombinationType; later reads return the cached
            // list.
            get
            {
                if (_discountValues != null)
                {
                    return _discountValues;
                }
                _discountValues = _dbAccessor.GetDiscountValues(this);
                _discountValues.Sort(delegate(DiscountValue left_discount, DiscountValue right_discount)
                {
                    return left_discount.DiscountCombinationType.CompareTo(right_discount.DiscountCombinationType);
                });
                return _discountValues;
            }
        }

        [Browsable(false)]
        public IList<MediaPlan> MediaPlans
        {
            get { return _mediaPlans; }
        }

        private readonly MediaPlanDBAccessor _dbAccessor;
        /// <summary>
        /// Static, so one load serves every TariffScale until UpdateScheduleNames clears it.
        /// </summary>
        private static List<ScheduleTariffScale> _scheduleTariffScales;
        private static List<Schedule> _schedules;

        /// <summary>
        /// A new scale starts today, with no end date, an exchange rate of 1, the default payment
        /// type and not hidden.
        /// </summary>
        public TariffScale(MediaPlanDBAccessor db_accessor)
        {
            DefaultPaymentTypeId = DEFAULT_PAYMENT_TYPE_ID;
            BeginDate = DateTime.Now.Date;
            EndDate = null;
            DefaultScale = false;
            ExchangeRate = 1;
            _dbAccessor = db_accessor;
            Hidden = false;
        }

        /// <summary>
        /// Sets only the payment type and the accessor; the rest keep type defaults until filled
        /// in, so BeginDate is DateTime.MinValue and ExchangeRate is 0.
        /// </summary>
        public TariffScale(int id, MediaPlanDBAccessor db_accessor) : base(id)
        {
            DefaultPaymentTypeId = DEFAULT_PAYMENT_TYPE_ID;
            _dbAccessor = db_accessor;
        }

        /// <summary>
        /// Localized yes or no text for DefaultScale; InUseString and HiddenScale do the same for
        /// their flags.
        /// </summary>
        public string DefaultScaleUsed
        {
            get
            {
                if (DefaultScale == false)
                {
                    return Resources.Str_No;
                }
                return Resources.Str_Yes;
            }
        }

        public string InUseString
        {
            get
            {
                if (this.InUse == false)
                {
                    return Resources.Str_No;
                }
                return Resources.Str_Yes;
            }
        }

        public string HiddenScale
        {
            get
            {
                if (!Hidden)
                {
                    return Resources.Str_No;
                }
                return Resources.Str_Yes;
            }
        }
    }
}
