using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MediaPlanner.ObjectModel;

namespace MediaPlanner
{
	/// <summary>
	/// Отвечает за тарификацию медиаплана
	/// </summary>
	public class Tariffication
	{
		/// <summary>
		/// Информация об одном организационном элементе (день, размещение)
		/// </summary>
		private class DayInfo
		{

			/// <summary>
			/// Стоимость без скидок
			/// </summary>
			public ItemCost Cost { get; private set; }

			/// <summary>
			/// Полная стоимость (с бонусными)
			///  Cost равно FullCost минус bonus_cost
			///  Cost.Pure равно FullCost.Pure минус бонусные размещения
			///  Cost.AfterSpecialDiscounts равно FullCost.AfterSpecialDiscounts - bonus_cost
			/// </summary>
			public ItemCost FullCost { get; private set; }

			/// <summary>
			/// Количество бонусных размещений
			/// </summary>
			public int BonusCount { get; private set; }

			/// <summary>
			/// Количество фонограмм
			/// </summary>
			public int PhonogramsCount { get; private set; }

			/// <summary>
			/// Информация о стоимости размещения отдельной фонограммы
			/// </summary>
			public Dictionary<int, SpotCostInfo> SeparateSpotsInfo { get; private set; }

			public DayInfo(ItemCost cost, ItemCost full_cost, int bonus_count, int phonograms_count)
			{
				Cost = cost;
				FullCost = full_cost;
				BonusCount = bonus_count;
				PhonogramsCount = phonograms_count;
				// The four-argument constructor always gets an empty spot map, so looking up a
				// spot in it finds nothing.
				SeparateSpotsInfo = new Dictionary<int, SpotCostInfo>();
			}

			public DayInfo(ItemCost cost, ItemCost full_cost, int bonus_count, int phonograms_count, Dictionary<int, SpotCostInfo> separate_info)
				: this(cost, full_cost, bonus_count, phonograms_count)
			{
				SeparateSpotsInfo = separate_info;
			}

		}


		/// <summary>
		///  Набор информации об отдельной скидке
		/// </summary>
		public class DiscountStatistics
		{
			/// <summary>
			/// Идентификатор скидки
			/// </summary>
			public int Id { get; set; }
			
			/// <summary>
			/// Название скидки
			/// </summary>
			public string Name { get; set; }

			/// <summary>
			/// Размер скидки в процентах
			/// </summary>
			public double ValuePercent { get; set; }

			public int ItemsCount { get; set; }

			public decimal CostImpact { get; set; }

			public DiscountType Type { get; set; }

			public DiscountApplyType ApplyType { get; set; }

			public DiscountCombinationType DiscountCombinationType { get; set; }

			public int SpecialDiscountsId { get; set; }

			public string GetDiscountValueString(System.Globalization.CultureInfo culture_info)
			{
				// Additive discounts show + for a margin and - for a discount; multiplicative ones
				// show x.
				return string.Format("{0}{1}{2}", DiscountCombinationType == DiscountCombinationType.Addition ? ApplyType == DiscountApplyType.Margin  ? "+" : "-" : "x", ValuePercent.ToString("F", culture_info), "%");
			}

			public string GetCostImpactString(System.Globalization.CultureInfo culture_info)
			{
				return string.Format("{0}{1}", ApplyType == DiscountApplyType.Margin ? "+" : "-", CostImpact.ToString("F", culture_info));
			}
		}

		/// <summary>
		/// Стоимость
		/// </summary>
		public class ItemCost
		{
			/// <summary>
			/// Чистая стоимость
			/// </summary>
			public decimal Pure { get; set; }

			/// <summary>
			/// Стоимость со всеми специальными скидками
			/// </summary>
			public decimal AfterSpecialDiscounts { get; set; }

			/// <summary>
			/// Стоимость размещений, отмеченных как бонусные
			/// </summary>
			public decimal BonusCost { get; set; }

			public virtual void Reset()
			{
				Pure = 0;
				AfterSpecialDiscounts = 0;
				BonusCost = 0;
			}

			public ItemCost Clone()
			{
				return new ItemCost { 
					Pure = Pure,
					AfterSpecialDiscounts = AfterSpecialDiscounts,
					BonusCost = BonusCost 
				};
			}
		}

		/// <summary>
		/// Стоимость с учётом всех скидок
		/// </summary>
		public class TarifficationCost : ItemCost
		{
			/// <summary>
			/// Стоимость после объёмных скидок
			/// </summary>
			public decimal AfterVolumeDiscounts { get; set; }

			/// <summary>
			/// Стоимость после максимальной скидки
			/// </summary>
			public decimal AfterMaxDiscount { get; set; }

			public override void Reset()
			{
				base.Reset();
				AfterVolumeDiscounts = 0;
				AfterMaxDiscount = 0;
			}

			public new TarifficationCost Clone()
			{
				return new TarifficationCost {
					Pure = Pure,
					AfterSpecialDiscounts = AfterSpecialDiscounts,
					BonusCost = BonusCost,
					AfterVolumeDiscounts = AfterVolumeDiscounts,
					AfterMaxDiscount = AfterMaxDiscount
				};
			}
		}

		/// <summary>
		/// Информация о размещении отдельной фонограммы
		/// </summary>
		public class SpotCostInfo
		{
			public decimal Cost { get; set; }
			public decimal CostAfterDiscounts { get; set; }
			public decimal CostAfterDiscountsWithBonus { get; set; }
			public decimal FinalCost { get; set; }
			public int Duration { get; set; }
			public bool IsBonus { get; set; }
			public int BaseCostId { get; set; }
			public Phonogram Phonogram { get; set; }

			public SpotCostInfo()
			{
				Cost = 0;
				CostAfterDiscounts = 0;
				CostAfterDiscountsWithBonus = 0;
				FinalCost = 0;
				Duration = 0;
				IsBonus = false;
				// -1 means no base cost matched the spot.
				BaseCostId = -1;
			}
		}

		/// <summary>
		/// Расширенная информация о тарификации медиаплана
		/// </summary>
		public class DetailedCost
		{
			public int FullItemsCount { get; set; }
			public int BonusItemsCount { get; set; }

			/// <summary>
			/// Без учёта объёмных скидок
			/// </summary>
			public TarifficationCost Cost { get; set; }

			/// <summary>
			/// С учётом объёмных скидок
			/// </summary>
			public TarifficationCost FullCost { get; set; }

			/// <summary>
			/// Специальные скидки
			/// </summary>
			public List<DiscountStatistics> SpotDiscounts { get; set; }

			/// <summary>
			/// Объёмные скидки
			/// </summary>
			public List<DiscountStatistics> VolumeDiscounts { get; set; }

			public DetailedCost()
			{
				SpotDiscounts = new List<DiscountStatistics>();
				VolumeDiscounts = new List<DiscountStatistics>();
			}

			/// <summary>
			/// Сортирует СКИДКИ (объёмные и специальные) в том порядке, в котором они должны отображаться в отчёте
			/// </summary>
			public void SortDiscountStatistics()
			{
				// специальные скидки
				if (SpotDiscounts != null)
				{
					var result = new List<DiscountStatistics>();							

					// вначале идут скидки за первое размещение, second, third, last
					AddIfTypeExist(result, SpotDiscounts, BaseDiscounts.FirstPositionMarkup);
					AddIfTypeExist(result, SpotDiscounts, BaseDiscounts.SecondPositionMarkup);
					AddIfTypeExist(result, SpotDiscounts, BaseDiscounts.ThirdPositionMarkup);
					AddIfTypeExist(result, SpotDiscounts, BaseDiscounts.LastPositionMarkup);					

					// потом бонусная скидка
					AddIfTypeExist(result, SpotDiscounts, BaseDiscounts.BonusDiscount);

					// потом свободная скидка
					AddIfTypeExist(result, SpotDiscounts, BaseDiscounts.FreePositionDiscount);

					// Spot discounts outside the fixed order keep their original order after it.
					result.AddRange(SpotDiscounts.Where(x => !result.Contains(x)));

					SpotDiscounts = result;
				}

				if (VolumeDiscounts != null)
				{
					var result = new List<DiscountStatistics>();

					// Additive volume discounts are listed before multiplicative ones, the order
					// GetCmnDiscountRatio applies them in.
					result.AddRange(VolumeDiscounts.Where(x => x.DiscountCombinationType == DiscountCombinationType.Addition));
					result.AddRange(VolumeDiscounts.Where(x => x.DiscountCombinationType == DiscountCombinationType.Multiplication));

					VolumeDiscounts = result;
				}
			}

			/// <summary>
			/// Добавляет специальную скидку type, если она присутствует в списке special_discounts
			/// </summary>
			private static void AddIfTypeExist(ICollection<DiscountStatistics> list, IEnumerable<DiscountStatistics> special_discounts, BaseDiscounts type)
			{
				// Only the first statistic with this base id is placed; any others go to the tail
				// of the list.
				var d = special_discounts.FirstOrDefault(x => x.SpecialDiscountsId == (int)type);
				if (d != null)
				{
					list.Add(d);
				}
			}
		}

		private IMediaPlannerComponent _component;

		public Tariffication(IMediaPlannerComponent component)
		{
			_component = component;
		}

		#region fully private fields
		private readonly Dictionary<DateTime, DayInfo> _cachedDays = new Dictionary<DateTime, DayInfo>();
		private readonly TarifficationCost _cost = new TarifficationCost();
		private readonly TarifficationCost _fullCost = new TarifficationCost();
		private readonly Dictionary<int, List<StepTariffingItem>> _stepTariffingDictCache = new Dictionary<int, List<StepTariffingItem>>();
		#endregion

		#region semi-private fields
		private IGridView _mediaGridView;
		private Schedule _schedule;
		private List<UsedDiscount> _discounts;	// overall mediaplan discounts
		private bool _countReleasedOnly; // обмен - считать только выпущенные фонограммы
		private DetailedCost _detailedCost;
		private List<Phonogram> _detailPhonograms;

		#region calculated

		private bool _actual;
		private int _phonogramsCount;	
		private int _bonusCount;
		#endregion

		#endregion

		#region prop
		public int PhonogramsCount
		{
			get
			{
				Ensure();
				return _phonogramsCount;
			}
		}
		public int BonusCount
		{
			get
			{
				Ensure();
				return _bonusCount;
			}
		}
		#endregion

		#region public methods
		/// <summary>
		/// Data about mediaplan
		/// </summary>
		public MediaPlan MediaPlan { get; set; }

		public IGridView MediaGridView
		{
			get
			{
				return _mediaGridView;
			}
			set
			{
				if ( ReferenceEquals( _mediaGridView, value ) )
					return;

				_mediaGridView = value;
				DiscardGrid();
			}
		}

		public Schedule Schedule
		{
			get
			{
				return _schedule;
			}
			set
			{
				_schedule = value;
			}
		}

		public ICollection<UsedDiscount> Discounts
		{
			get
			{
				// An empty list is never cached, so it is built again on every read.
				if ( _discounts != null && _discounts.Count > 0 )
					return _discounts;

				var tariff_scale = MediaPlan.GetTariffScaleBySchedule(Schedule.Id);
				if (tariff_scale == null)
					return new List<UsedDiscount>();

				_discounts = new List<UsedDiscount>();

				// Federal schedules get no discounts, and this empty list is not cached.
				if ( Schedule.IsFederalSchedule )
					return _discounts;
				
				// Во-первых, посмотрим, какие скидки у нас вообще есть
				if (!MediaPlan.IsNew())
				{
					var ps = new Dictionary<string, object> {
						{"mediaplanId", MediaPlan.Id},
						{"scheduleId", Schedule.Id}
					};
					DataTable table = _component.DataAccessor.Select(
						@"select *from mp_used_discounts where mediaplans_id = @mediaplanId and schedule_id = @scheduleId", ps);
                
					foreach (DataRow row in table.Rows)
					{
						int discount_id = (int)row["discount_values_id"];
						UsedDiscount discount = new UsedDiscount((int)row["id"]) {
							Value = (double)row["manager_value_f"],
							Enabled = (bool)row["discount_enabled"],
							ScheduleId = (int)row["schedule_id"],
							MediaPlan = MediaPlan,
							Discount = tariff_scale.DiscountValues.FirstOrDefault(x => x.Id == discount_id)
						};

						short? apply_type = row["apply_type"] as short?;
						if (apply_type != null) 
							discount.ApplyType = (DiscountApplyType)apply_type;

						// disabled discounts
						if ( discount.Discount != null && discount.Discount.ApplyMethod != DiscountApplyMethod.NotApply )
							_discounts.Add(discount);
					}
				}

				// Потом досоздадим настоящих discounts
				foreach (DiscountValue dv in tariff_scale.DiscountValues)
				{
					// disabled discounts
					if ( dv.ApplyMethod == DiscountApplyMethod.NotApply )
						continue;

					if ( !_discounts.Any( x => x.Discount.Id == dv.Id ) )
					{
											
						UsedDiscount discount = new UsedDiscount(dv) {
							MediaPlan = MediaPlan,
							ScheduleId = _schedule.Id,
							Enabled = dv.ApplyMethod == DiscountApplyMethod.Auto,
						};

						// Base discount 10 takes its value and apply type from the contracting
						// party when that party has a discount enabled.
						if (dv.Type.BaseDiscountID == 10 && MediaPlan.Covenantee != null && MediaPlan.Covenantee.UseDiscount)
						{
							discount.Value = MediaPlan.Covenantee.DiscountValue;
							discount.ApplyType = MediaPlan.Covenantee.DiscountType;
						}

						_discounts.Add(discount);

					}
				}

				// Sorted by name for display; the order of sums and products does not change the
				// ratio.
				_discounts = _discounts.OrderBy(x => x.Name).ToList();
				return _discounts;
			}

		}

		public bool CountReleasedOnly
		{
			get
			{
				return _countReleasedOnly;
			}
			set
			{
				if ( _countReleasedOnly == value )
					return;

				_countReleasedOnly = value;
				DiscardGrid();
			}
		}

		private DayInfo GetDayInfo(DateTime date)
		{
			ItemCost day_cost = new ItemCost();
			ItemCost day_full_cost = new ItemCost();
			TariffScale tariff_scale = MediaPlan.GetTariffScaleBySchedule(Schedule.Id);

			// Reading Discounts loads _discounts before the day's blocks are priced.
			if ( tariff_scale == null || Discounts == null )
			{
				return new DayInfo(day_cost, day_full_cost, 0, 0);
			}

			int day_phonograms_count = 0;
			int day_phonograms_bonus = 0;

			// The block list is disposable and is released once the day has been summed.
			using ( GridBlockList list = _mediaGridView.MediaGrid[date] )
			{
				DayInfo block_info;
				foreach ( GridBlock block in list )
				{
					// tariffing
					block_info = GetBlockInfo(block);

					day_cost.Pure += block_info.Cost.Pure;
					day_cost.BonusCost += block_info.Cost.BonusCost;
					day_cost.AfterSpecialDiscounts += block_info.Cost.AfterSpecialDiscounts;
					
					day_full_cost.Pure += block_info.FullCost.Pure;
					day_full_cost.BonusCost += block_info.FullCost.BonusCost;
					day_full_cost.AfterSpecialDiscounts += block_info.FullCost.AfterSpecialDiscounts;
					
					day_phonograms_count += block_info.PhonogramsCount;
					day_phonograms_bonus += block_info.BonusCount;
				}
			}

			return new DayInfo(day_cost, day_full_cost, day_phonograms_bonus, day_phonograms_count);

		}

		/// <summary>
		/// Применяет к передаваемой в качестве параметра стоимости объёмные скидки
		/// Стоимость должна быть ПОСЛЕ специальных скидок и рассчитана с бонусной скидкой или без.
		/// 
		/// Стоимость передаётся в параметре для того, чтобы этот метод можно было использовать в 3х случаях:
		/// - при тарификации рекламного плана (_cost и _fullCost)
		/// - при тарификации рекламного блока
		/// - при тарификации ролика
		/// </summary>
		private void ApplyValueDiscounts(TarifficationCost tariffication_cost)
		{
			if ( _mediaGridView == null || Discounts == null )
				return;

			TariffScale tariff_scale = MediaPlan.GetTariffScaleBySchedule(Schedule.Id);
			if ( tariff_scale == null )
				return;

			// Считаем объёмные скидки
			var volume_discounts = _discounts
				.Where(d => d.Enabled && d.Discount.Type != null && d.Discount.Type.BaseDiscountType == BaseDiscountType.VolumeDiscount)
				.ToList();

			var common_discounts = _detailedCost == null ? null : _detailedCost.VolumeDiscounts;

			// A ratio below 1 lowers the price and a ratio above 1 raises it; 1 means no volume
			// discount.
			var discount_value = GetCmnDiscountRatio(volume_discounts, common_discounts);

			// корректируем стоимость в соответствии с объёмными скидками
			var percent = ( 1 - discount_value ) * 100;          // скидка в процентах

			var cost = tariffication_cost.AfterSpecialDiscounts;
			// Example: a ratio of 0.85 gives percent 15, so 200 becomes 170.
			tariffication_cost.AfterVolumeDiscounts = cost - cost * percent / 100;
			// BonusCost is added back after the percentage, so volume discounts never reduce the
			// remaining price of bonus spots.
			tariffication_cost.AfterVolumeDiscounts += tariffication_cost.BonusCost;

			// Максимальная скидка //

			// Чтоб не было скидки больше максимальной
			percent = Math.Min(percent, tariff_scale.MaxDiscountPercent);
			tariffication_cost.AfterMaxDiscount = cost - cost * percent / 100;
			tariffication_cost.AfterMaxDiscount += tariffication_cost.BonusCost;
		}


		/// <summary>
		/// Формула по которой будет вычислятся стоимость с учётом множества положительных скидок:
		/// Стоимость = стоимость * ( 1 - ( (Скидка1 + ... + СкидкаN ) / 100 )
		/// 
		/// Формула, по которой будет вычислятся стоимость с множества отрицательных скидок (надбавок):
		/// Стоимость = стоимость * ( 1 - ( (-Скидка1 - ... - СкидкаN ) / 100 )
		/// 
		/// Формула по которой будет вычислятся стоимость с учётом множества положительных и отрицательных скидок (надбавок):
		/// Стоимость = стоимость * ( 1 - ( (Скидка1 - Скидка2 + Скидка3 - ... + СкидкаN ) / 100 )
		/// 
		/// Формула по которой будет вычислятся стоимость с учётом сложных скидок и надбавок:
		/// Стоимость = стоимость * (1 + Скидка1 / 100) * (1 + Скидка2 / 100)* (1 + СкидкаN / 100)
		/// 
		/// Формула по которой будет вычислятся стоимость с учётом результирующей скидки и надбавки:
		/// результирующая скидка = Скидка1 * Скидка2 * СкидкаN
		/// Стоимость = стоимость * результирующая скидка
		/// 
		/// </summary>
		public static decimal GetCmnDiscountRatio(ICollection<UsedDiscount> discounts, ICollection<DiscountStatistics> volume_discounts = null, decimal base_growth = 0, decimal base_add_discount = 0)
		{
			// base_add_discount seeds the sum, so a percent already worked out, such as a position
			// discount, combines additively with the listed discounts.
			var total_discounts = base_add_discount; // общее значение в процентах
			// Special discount types are left out here; they are applied per spot through
			// SpecialUsedDiscounts.
			var list = discounts.Where(d => d.Enabled && d.Discount != null && d.Discount.Type != null && !d.Discount.Type.IsSpecialDiscount()).ToList();

			// Считаем скидки с типом вычисления Value + Value (сложение)
			var sum_discounts = list.Where(x => x.Discount.DiscountCombinationType == DiscountCombinationType.Addition);
			foreach (var discount in sum_discounts)
			{
				// Скидка со знаком минус, - тогда она повышает итоговую цену!
				var value = (decimal)discount.Value;
				var apply = discount.ApplyType;
				// A Discount counts with a negative sign, so it works against margins and
				// position markups.
				var added_discount = apply == DiscountApplyType.Margin ? value : -value;
				total_discounts += added_discount;

				// if needed: write the infomation about the discount usage to diffent collection
				if (volume_discounts != null)
					UpdateDetailedDiscounts(volume_discounts, discount, base_growth * (decimal)discount.Value / 100);
			}

			// Turns the summed percent into a multiplier before the multiplicative discounts are
			// applied. Example: +10 and +5 give 1.15, and a following DiscountRate of 0.9 gives
			// 1.035.
			total_discounts = ( total_discounts / 100 ) + 1;

			// Считаем скидки с типом вычисления Value x Value (умножение)
			var mul_discounts = list.Where(x => x.Discount.DiscountCombinationType == DiscountCombinationType.Multiplication);
			foreach (var discount in mul_discounts)
			{
				total_discounts *= discount.DiscountRate;

				// if needed: write the infomation about the discount usage to diffent collection
				if (volume_discounts != null)
					UpdateDetailedDiscounts(volume_discounts, discount, base_growth * (decimal)discount.Value / 100);
			}

			return total_discounts;
		}


		/// <summary>
		/// Пересчитывает кэш, если он был сброшен
		/// </summary>
		public void Ensure()
		{
			// check cached data before
			if ( _actual )
				return;
			// Set before computing, so a nested Ensure call during the recalculation returns at
			// once.
			_actual = true;

			if ( _mediaGridView == null )
			{
				// Without a grid, all totals are reset to zero; DiscardGrid clears _actual again,
				// so the next call retries.
				DiscardGrid();
				return;
			}

			// recalcultae cost
			DateTime begin_date = MediaPlan.BeginDate;
			DateTime end_date = MediaPlan.EndDate;

			// Only days missing from the cache are priced and added to the running totals; days
			// removed by DiscardDay are priced again here.
			foreach ( DateTime day_of_month in MediaPlannerUtils.EachDay(begin_date, end_date) )
			{
				// cache for each day
				if ( !_cachedDays.ContainsKey(day_of_month) )
				{
					var day_info = GetDayInfo(day_of_month);

					_cost.Pure += day_info.Cost.Pure;
					_cost.AfterSpecialDiscounts += day_info.Cost.AfterSpecialDiscounts;
					_cost.BonusCost += day_info.Cost.BonusCost;

					_fullCost.Pure += day_info.FullCost.Pure;
					_fullCost.AfterSpecialDiscounts += day_info.FullCost.AfterSpecialDiscounts;
					_fullCost.BonusCost += day_info.FullCost.BonusCost;

					_bonusCount += day_info.BonusCount;
					_phonogramsCount += day_info.PhonogramsCount;

					_cachedDays[day_of_month] = day_info;
				}
			}

			// Volume discounts are worked out again from the full-period totals on every
			// recalculation, never per day.
			ApplyValueDiscounts(_cost);
			ApplyValueDiscounts(_fullCost);
		}
	
		#endregion // public methods

		#region private methods

		#region tariffication methods

		// discounts for current mediaplan
		private Dictionary<BaseDiscounts, UsedDiscount> _specialUsedDiscounts;
		private Dictionary<BaseDiscounts, UsedDiscount> SpecialUsedDiscounts
		{
			get
			{
				// Like Discounts, an empty map is rebuilt on every read; GetDetailedCost clears it
				// to force a reload.
				if ( _specialUsedDiscounts != null && _specialUsedDiscounts.Count > 0 )
					return _specialUsedDiscounts;

				_specialUsedDiscounts = new Dictionary<BaseDiscounts, UsedDiscount>();
				foreach ( UsedDiscount discount in Discounts )
				{
					// Keys are the discount type Id cast to BaseDiscounts, so a later discount
					// with the same type replaces an earlier one.
					if ( discount.Discount.Type != null )
						_specialUsedDiscounts[(BaseDiscounts)discount.Discount.Type.Id] = discount;
				}

				return _specialUsedDiscounts;
			}
		}

		/// <summary>
		/// Результат тарификации рекламного блока
		/// </summary>
		/// <param name="block">Рекламный блок</param>
		/// <returns>Информация о стоимости блока</returns>
		private DayInfo GetBlockInfo(GridBlock block)
		{
			ItemCost block_cost = new ItemCost();
			ItemCost block_full_cost = new ItemCost();

			TariffScale tariff_scale = MediaPlan.GetTariffScaleBySchedule(Schedule.Id);

			if (tariff_scale == null)
			{
				return new DayInfo(block_cost, block_full_cost, 0, 0);
			}

			int phonograms_count = 0;
			int bonus_count = 0;
			var phonogram_costs_info = new Dictionary<int, SpotCostInfo>();

			foreach ( var ph_ref in block.Phonograms )
			{
				// Only references from the grid's current version that belong to this media plan
				// are priced.
				if ( ph_ref.Version != _mediaGridView.CurrentVersion
					|| ph_ref.Value.MediaPlan != MediaPlan )
				{
					continue;
				}

				Phonogram ph = ph_ref.Value;

				// Prices the schedule-local copy of the spot when one exists, so base costs match
				// by its type.
				Phonogram local_phonogram = ph.GetLocalSpot(Schedule);
				if ( !ReferenceEquals(local_phonogram, ph) )
					ph = local_phonogram;

				// When a detail filter is set, only spots whose type is in it are counted.
				if ( _detailPhonograms != null && _detailPhonograms.Count > 0 && _detailPhonograms.Exists(x => x.Type.Id == ph.Type.Id) == false )
					continue;

				var phonogram_cost_info = new SpotCostInfo();
				phonogram_cost_info.Phonogram = ph;

				int id = Schedule.Id;
				PositionAttribute attr = ph_ref.ContainsParam(id)
					? ph_ref[id]
					: new PositionAttribute();

				bool? released = attr.Released;
				// A spot with no Released value is still counted when only released spots are
				// requested.
				if ( _countReleasedOnly && released != null && released.Value == false )
					continue;

				bool bonus = attr.Bonus ?? false;
				if ( bonus )
					++bonus_count;

				// Цена за размещение
				var base_cost = tariff_scale.BaseCosts.Find(
					delegate( BaseCost item )
					{
						return item.ShowType == ph.Type
							&& item.Hour == block.Hour
							&& item.Day.IsThatDate(block.Date);
					}
				);

				if ( base_cost != null )
				{
					phonogram_cost_info.BaseCostId = base_cost.Id;
					decimal ph_cost = 0;

					phonogram_cost_info.Duration = _mediaGridView.GetPhonogramsDuration(new[] { ph }, ph.UsePlannedDuration);

					if ( base_cost.TariffType == TariffScaleType.ForPlacement )    // за размещение
					{
						ph_cost = base_cost.Cost;

					}
					else if ( base_cost.TariffType == TariffScaleType.PerSecond )  // за секунду
					{
						var duration = (decimal)phonogram_cost_info.Duration;
						ph_cost = base_cost.Cost * duration;
						// The per-second price is divided by 10000 and rounded to the configured
						// precision. GetSpotCost applies this division after the special
						// discounts, and here it is applied before them.
						ph_cost = Round(ph_cost / 10000M, _component.Settings.RoundPrecission, _component.Settings.PrecissionType);

					}
					else if ( base_cost.TariffType == TariffScaleType.ForStepping )    // по ступенчатой тарификации
					{
						// A duration with no matching step gives a ratio of 0, so the spot costs
						// nothing.
						decimal ratio = GetStepTariffingRatio(tariff_scale.Id, phonogram_cost_info.Duration);
						ph_cost = base_cost.Cost * ratio;
					}

					phonogram_cost_info.IsBonus = bonus;
					phonogram_cost_info.Cost = ph_cost;

					// Full cost includes bonus spots; Cost.Pure leaves them out, which keeps Cost
					// = FullCost minus the bonus part.
					block_full_cost.Pure += ph_cost;
					if ( !bonus )
						block_cost.Pure += ph_cost;

					decimal special_disc_growth = 0; // есть доля скидки/наценки
					if ( IsSpecialPositionDiscount(attr.Placement) )
						special_disc_growth = GetSpecialDiscountsGrowth(ph_cost, attr.Placement);
					else
						special_disc_growth = GetSpecialDiscountGrowth(ph_cost, BaseDiscounts.FreePositionDiscount);
					

					// обработка индивидуальных скидок за это конкретное размещение
					if ( attr.DiscountsIdentifiers != null )
					{

						// The position or free discount amount is turned back into a percent of
						// ph_cost so it joins the individual discounts additively. Example: a
						// growth of 10 on 200 gives 5. A zero cost gives 0 to avoid dividing by
						// zero.
						var idiscount_value = ph_cost != 0 ? special_disc_growth * 100 / ph_cost : 0;
						// Only individual discounts with base id 1001 that are listed on this
						// placement take part; their Enabled flag is checked inside
						// GetCmnDiscountRatio.
						var list = _discounts.Where(d => d.Discount.Type.BaseDiscountID == 1001 &&  attr.DiscountsIdentifiers.Contains(d.Discount.Type.Id)).ToList();
						
						var spot_discounts = _detailedCost == null ? null : _detailedCost.SpotDiscounts;

						idiscount_value = GetCmnDiscountRatio(list, spot_discounts, ph_cost, idiscount_value);
						// The ratio replaces the additive growth, so in this branch
						// special_disc_growth is never added on its own as well.
						ph_cost = ph_cost * idiscount_value;
					}
					else
					{
						ph_cost += special_disc_growth;
					}

					// use the sum of discounts for phonograms in calculation
					decimal cost_with_bonus = ph_cost;

					// чтобы бонусная скидка действовала в последнюю очередь

					if ( bonus )
					{
						decimal bonus_disc_growth = GetSpecialDiscountGrowth(ph_cost, BaseDiscounts.BonusDiscount);
						// BonusCost keeps the bonus spot's price minus its bonus discount, and the
						// spot contributes 0 to the non-bonus AfterSpecialDiscounts, so the bonus
						// discount is applied after every other special discount. Example: 100
						// with a 30% bonus discount adds 70 here.
						block_cost.BonusCost += cost_with_bonus - bonus_disc_growth;
						cost_with_bonus = 0;
					}

					block_full_cost.AfterSpecialDiscounts += ph_cost;
					block_cost.AfterSpecialDiscounts += cost_with_bonus;

					// volume discounts
					var volume_discounts = _discounts
						.Where(d => d.Enabled && d.Discount.Type != null && d.Discount.Type.BaseDiscountType == BaseDiscountType.VolumeDiscount)
						.ToList();
					var common_discounts = _detailedCost == null ? null : _detailedCost.VolumeDiscounts;
					var discount_value = GetCmnDiscountRatio(volume_discounts, common_discounts);
					
					var percent = ( 1 - discount_value ) * 100;     // скидка в процентах

					// Чтоб не было скидки больше максимальной
					percent = Math.Min(percent, tariff_scale.MaxDiscountPercent);
					// The capped percent is turned back into a ratio. Example: 20% limited to a
					// maximum of 15 gives 0.85.
					discount_value = 1 - percent / 100;

					phonogram_cost_info.CostAfterDiscounts = ph_cost;
					phonogram_cost_info.CostAfterDiscountsWithBonus = cost_with_bonus;
					// FinalCost of a bonus spot is cost_with_bonus, which is 0 at this point;
					// non-bonus spots get the volume ratio capped by MaxDiscountPercent.
					phonogram_cost_info.FinalCost = phonogram_cost_info.IsBonus ? cost_with_bonus : ph_cost * discount_value;

				} // с бонусом разобрался

				// Spots with no matching base cost are still counted and listed, with a zero cost
				// and BaseCostId -1.
				++phonograms_count;
				phonogram_costs_info[ph_ref.Id] = phonogram_cost_info;


			} // foreach spots

			return new DayInfo(block_cost, block_full_cost, bonus_count, phonograms_count, phonogram_costs_info);            
		}

		public static decimal MathRound(decimal value, int digits)
		{
			decimal f = Convert.ToDecimal(Math.Pow(10, digits));
			// Rounds half away from zero. Example: -2.345 to 2 digits gives -2.35.
			decimal v = Math.Floor(Math.Abs(value) * f + 0.5M);
			return Math.Sign(value) * v / f;
		}

		public static decimal Round(decimal value, int digits, PrecissionType precission)
		{
			// Precision type 0 rounds half away from zero; other values use Math.Round's default
			// banker's rounding.
			return (int)precission == 0 ? MathRound(value, digits) : Math.Round(value, digits);
		}

		/// <summary>
		/// Проверяет размещение на наличие скидки за первое, второе, третье, last размещение в рекламном блоке
		/// </summary>
		private bool IsSpecialPositionDiscount(TrailerPlacementMethod placement)
		{
			return placement == TrailerPlacementMethod.FirstInBlock
				   || placement == TrailerPlacementMethod.SecondInBlock
				   || placement == TrailerPlacementMethod.ThirdInBlock
				   || placement == TrailerPlacementMethod.LastInBlock;
		}


		/// <summary>
		/// Считает скидки за конкретное размещение (свободное, первое, второе, third, last или бонусное).
		/// base_growth - цена, по отношению к которой рассчитывается скидка за конкретное размещение (после скидки длительности).
		/// Если данная скидка/наценка отлючена, то скидки/наценки не применятся.
		/// </summary>
		private decimal GetSpecialDiscountsGrowth(decimal base_growth, TrailerPlacementMethod placement)
		{
			if ( SpecialUsedDiscounts == null )
				return 0;

			return GetSpecialDiscountGrowth(base_growth, GetBaseDiscountTypeByPosition(placement));
		}

		/// <summary>
		/// Возвращает тип скидки, соответствующий заданной позиции размещения
		/// </summary>
		public static BaseDiscounts GetBaseDiscountTypeByPosition(TrailerPlacementMethod placement)
		{
			switch ( placement )
			{
				case TrailerPlacementMethod.FirstInBlock:  
					return BaseDiscounts.FirstPositionMarkup;
				
				case TrailerPlacementMethod.SecondInBlock:
					return BaseDiscounts.SecondPositionMarkup;
				
				case TrailerPlacementMethod.ThirdInBlock:
					return BaseDiscounts.ThirdPositionMarkup;
				
				case TrailerPlacementMethod.LastInBlock:
					return BaseDiscounts.LastPositionMarkup;
					
				default:
					return BaseDiscounts.FreePositionDiscount;
			}		
		}

		private decimal GetSpecialDiscountGrowth(decimal base_growth, BaseDiscounts discount_type)
		{
			decimal discounts_growth = 0;

			if ( !SpecialUsedDiscounts.ContainsKey(discount_type) )
				return discounts_growth;

			UsedDiscount discount = SpecialUsedDiscounts[discount_type];

			if ( !discount.Enabled )
				return discounts_growth;

			// Returns an amount, not a ratio: Value percent of base_growth. Example: 10% of 200 is
			// 20. A Margin/Discount apply type is not taken into account here.
			discounts_growth = base_growth * (decimal)discount.Value / 100;

			// if needed: write the infomation about the discount usage to diffent collection
			if ( _detailedCost != null )
				UpdateDetailedDiscounts(_detailedCost.SpotDiscounts, discount, discounts_growth);

			return discounts_growth;
		}

		#region public tariffication methods
		/// <summary>
		/// Возвращает стоимость фонограммы в блоке
		/// </summary>
		/// <param name="block">Рекламный блок</param>
		/// <param name="ph_ref">Размещаемая фонограмма</param>
		/// <returns>Стоимость фонограммы</returns>
		public decimal GetSpotCost(GridBlock block, ReferenceSet<Phonogram>.ReferenceItem ph_ref)
		{
			// A negative -0.1 marks that no cost could be worked out: no scale, another version or
			// plan, an unreleased spot, or no base cost.
			decimal cost = -0.1M;
			TariffScale tariff_scale = MediaPlan.GetTariffScaleBySchedule(Schedule.Id);

			if ( tariff_scale == null )
				return cost;

			if ( ph_ref.Version != _mediaGridView.CurrentVersion
				|| ph_ref.Value.MediaPlan != MediaPlan )
			{
				return cost;
			}

			// use phonogram ID to search it in freelook dictionary - to avoid infinit loop
			Phonogram ph = ph_ref.Value;

			// Uses the plan's schedule when set, otherwise the spot's current one; GetBlockInfo
			// uses Schedule.
			int id = MediaPlan.Schedule != null ? MediaPlan.Schedule.Id : ph.CurrentSchedule.Id;
			PositionAttribute attr = ph_ref.ContainsParam(id)
				? ph_ref[id]
				: new PositionAttribute();

			bool? released = attr.Released;
			if ( _countReleasedOnly && released != null && released.Value == false )
				return cost;
			
			// Цена за размещение
			var base_cost = tariff_scale.BaseCosts.Find(
				delegate( BaseCost item )
				{
					return item.ShowType == ph.Type
						&& item.Hour == block.Hour
						&& item.Day.IsThatDate(block.Date);
				}
			);

			if ( base_cost == null )
				return cost;
			
			cost = 0;

			// без учета бонусных размещений
			if ( base_cost.TariffType == TariffScaleType.ForPlacement )    // за размещение
			{
				cost = base_cost.Cost;

			}
			else if ( base_cost.TariffType == TariffScaleType.PerSecond )  // за секунду
			{
				decimal duration = _mediaGridView.GetPhonogramsDuration(new[] { ph }, ph.UsePlannedDuration);
				cost = base_cost.Cost * duration;

			}
			else if ( base_cost.TariffType == TariffScaleType.ForStepping )    // по ступенчатой тарификации
			{
				decimal ratio = GetStepTariffingRatio(tariff_scale.Id, _mediaGridView.GetPhonogramsDuration(new[] { ph }, ph.UsePlannedDuration));
				cost = base_cost.Cost * ratio;
			}

			decimal special_disc_growth = GetSpecialDiscountsGrowth(cost, attr.Placement);
			cost += special_disc_growth;

			// Per-second costs include the special discount before they are divided by 10000 and
			// rounded.
			if ( base_cost.TariffType == TariffScaleType.PerSecond )
			{
				cost = Round(cost /10000M, _component.Settings.RoundPrecission, _component.Settings.PrecissionType);
			}

			return cost;
		}

		public decimal GetStepTariffingRatio(int tariff_scale_id, int ph_duration /*in milisec*/)
		{
			List<StepTariffingItem> list;
			// Only the cache is locked; the list itself is read outside the lock after it has been
			// filled.
			lock ( _stepTariffingDictCache )
			{
				if ( !_stepTariffingDictCache.ContainsKey(tariff_scale_id) )
				{
					// Загружаем и кэшируем данные
					list = _component.DataAccessor.GetStepTariffingList(tariff_scale_id);
					// Sorted by minimum duration so the first matching step is the one returned.
					list.Sort(new StepTariffingItemComparer(StepTariffingItemComparer.SortType.byMinDuration));
					_stepTariffingDictCache[tariff_scale_id] = list;
				}
				else
				{
					// Возвращаем закэшированные правила ступенчатой тарификации
					list = _stepTariffingDictCache[tariff_scale_id];
				}
			}

			foreach ( StepTariffingItem item in list )
			{
				// Integer division: 2999 ms counts as 2 s.
				if ( item.IsBorder(ph_duration / 1000) ) // div by 1000 to convert 'milisec' to 'sec'
					return item.Ratio;
			}

			return 0; // не найдено ни одно правило ступенчатой тарификации
		}

		/// <summary>
		/// Чистая стоимость блока
		/// </summary>
		/// <param name="block">Рекламный блок</param>
		/// <param name="include_bonus_discount">Учитывать бонусные фонограммы</param>
		/// <returns></returns>
		public decimal GetBlockPureCost(GridBlock block, bool include_bonus_discount)
		{
			DayInfo info = GetBlockInfo(block);

			// When include_bonus_discount is true, the result leaves bonus spots out.
			return include_bonus_discount ? info.Cost.Pure : info.FullCost.Pure;
		}

		/// <summary>
		/// Стоимость
		/// </summary>
		/// <param name="include_bonus_discount">Учитывать бонусные размещения</param>
		/// <param name="with_discounts">Учитывать все скидки</param>
		public decimal GetCost(bool include_bonus_discount, bool with_discounts)
		{
			Ensure();
			var cost = include_bonus_discount ? _cost : _fullCost;
			// With discounts, the result is the total capped by the maximum discount, bonus
			// remainder included.
			var cost_without_discount = with_discounts ? cost.AfterMaxDiscount : cost.Pure;
			return cost_without_discount;
		}

		/// <summary>
		/// Число фонограмм
		/// </summary>
		public int GetCount()
		{
			Ensure();
			return _phonogramsCount;
		}

		/// <summary>
		/// Число бонусных фонограмм
		/// </summary>
		public int GetBonusCount()
		{
			Ensure();
			return _bonusCount;
		}

		/// <summary>
		/// Стоимость бонусных фонограмм
		/// </summary>
		public decimal GetBonusCost()
		{
			Ensure();
			// Bonus cost as the full after-special total minus the non-bonus after-special total
			// minus the bonus-discounted remainder, so what is left is the bonus discount itself.
			// Example: one bonus spot at 100 with a 30% bonus discount gives full 100, non-bonus
			// 0, BonusCost 70, result 30.
			return _fullCost.AfterSpecialDiscounts - _cost.AfterSpecialDiscounts - _cost.BonusCost;
		}

		/// <summary>
		/// Создаёт тарифную сетку по строке таблицы
		/// </summary>
		private TariffScale RowToTariffScale(DataRow row, Network network)
		{
			int id = (int)row["id"];

			TariffScale scale = new TariffScale(id, _component.DataAccessor) {
				Network = network,
				BeginDate = (DateTime)row["begin_date"],
				MaxDiscountPercent = (short)row["max_persent"],
				ExchangeRate = (int)row["exchange"] / 100M            
			};

			return scale;
		}

		/// <summary>
		/// Возвращает расширенную информацию о тарификации медиаплана
		/// </summary>
		public DetailedCost GetDetailedCost( List<Phonogram> actual_phonograms = null)
		{
			// save
			_detailedCost = new DetailedCost();
			_detailPhonograms = actual_phonograms;

			// Discounts are cleared so that the recalculation reloads them and the statistics
			// start empty.
			if ( _discounts != null )
			{
				_discounts.Clear();
			}

			if ( _specialUsedDiscounts != null )
			{
				_specialUsedDiscounts.Clear();
			}

			// Every day is recalculated so that the statistics cover the whole plan, not only
			// uncached days.
			DiscardGrid();

			Ensure();

			_detailedCost.FullItemsCount = _phonogramsCount;
			_detailedCost.BonusItemsCount = _bonusCount;
			_detailedCost.Cost = _cost;
			_detailedCost.FullCost = _fullCost;

			// save cost data
			_detailedCost.Cost = _cost.Clone();
			_detailedCost.FullCost = _fullCost.Clone();
			_detailedCost.SortDiscountStatistics();

			// reset and release
			DetailedCost detail = _detailedCost;
			// Collection and filtering are switched off so later calculations neither record nor
			// filter.
			_detailedCost = null;
			_detailPhonograms = null;

			return detail;
		}

		/// <summary>
		/// Возвращает информацию о стоимости отдельной фонограммы в указанном рекламном блоке.
		/// Работает только в случае, если false == ReferenceEquals(_schedule, _mediaplan.MainSchedule).
		/// Для мастер медиапланов вернёт нули.
		/// Если указанная фонограмма не найдена, вернёт нули.
		/// </summary>
		/// <param name="block">Рекламный блок, из которого вернётся информация о размещении фонограммы.</param>
		/// <param name="spot_id">ID размещаемой фонограммы</param>
		/// <returns>Информация о стоимости фонограммы.</returns>
		public SpotCostInfo GetSeparateSpotCost(GridBlock block, int spot_id)
		{
			DayInfo block_info = GetBlockInfo(block);
			SpotCostInfo info;
			// When the spot is missing, callers get a zero-filled instance.
			if ( !block_info.SeparateSpotsInfo.TryGetValue(spot_id, out info) )
				info = new SpotCostInfo();

			return info;
		}
		#endregion // public tariffication methods
		#endregion // tariffication methods

		/// <summary>
		/// Удаляет кешированную статистику по дню указанной даты
		/// </summary>
		public void DiscardDay(DateTime date)
		{
			DayInfo info;
			if ( _cachedDays.TryGetValue(date, out info) )
			{
				// Subtracts the day from the running totals; Ensure prices it again and adds it
				// back.
				_phonogramsCount -= info.PhonogramsCount;
				_bonusCount -= info.BonusCount;

				_cost.Pure -= info.Cost.Pure;
				_cost.AfterSpecialDiscounts -= info.Cost.AfterSpecialDiscounts;
				_cost.BonusCost -= info.Cost.BonusCost;

				_fullCost.Pure -= info.FullCost.Pure;
				_fullCost.AfterSpecialDiscounts -= info.FullCost.AfterSpecialDiscounts;
				_fullCost.BonusCost -= info.FullCost.BonusCost;

				_cachedDays.Remove(date);
			}

			// Cleared even when the date was not cached, so the next read runs Ensure again.
			_actual = false;
		}

		/// <summary>
		/// Удаляет кэшированную статистику (число фонограмм, стоимость)
		/// </summary>
		public void DiscardGrid()
		{
			_phonogramsCount = 0;
			_bonusCount = 0;
			_cost.Reset();
			_fullCost.Reset();
			_cachedDays.Clear();
			_actual = false;
		}

		public TariffScale GetTariffScale(Network network)
		{
			var ps = new Dictionary<string, object> { { "networkID", network.Id } };

			DataTable table = _component.DataAccessor.Select(@"select top 1 * from mp_tariff_scales 
				where network_id = @networkID order by begin_date desc", ps);
			if ( table.Rows.Count == 0 )
			{
				return null;
			}

			var scale = RowToTariffScale(table.Rows[0], network);
			return scale;
		}

		public bool TariffScaleExists(Network network)
		{
			var ps = new Dictionary<string, object> { { "networkID", network.Id } };

			DataTable table = _component.DataAccessor.Select(@"select top 1 id from mp_tariff_scales 
				where network_id = @networkID order by begin_date desc", ps);
			return table.Rows.Count > 0;
		}
		#endregion

		#region update priate fields logic methods

		/// <summary>
		/// Пополняет список discounts информацией о конкретной скидке: id, название и пр.
		/// </summary>
		private static void UpdateDetailedDiscounts(ICollection<DiscountStatistics> discounts, UsedDiscount discount, decimal cost_impact)
		{
			if ( discounts == null || discount == null || discount.Discount == null )
				return;

			// Statistics are merged by discount Id, adding up the count of spots and the cost
			// impact.
			DiscountStatistics already_there = discounts.FirstOrDefault(x => x.Id == discount.Id);
			if ( already_there == null )
			{
				discounts.Add(new DiscountStatistics {
					ItemsCount = 1,
					CostImpact = cost_impact,
					Id = discount.Id,
					Name = discount.Name,
					ValuePercent = discount.Value,
					Type = discount.Discount.Type,
					ApplyType = discount.ApplyType,
					DiscountCombinationType = discount.Discount.DiscountCombinationType,
					SpecialDiscountsId = discount.Discount.Type.BaseDiscountID ?? -1
				});
			}
			else
			{
				++already_there.ItemsCount;
				already_there.CostImpact += cost_impact;
			}
		}
		#endregion
	}
}
