/*
 * Builds a media plan report as a list of page models and passes them to a document builder that
 * writes the report file. CreateReport loads the plan, builds a grid view and a Tariffication over
 * it, then asks GeneratePage for a whole-period page, one page per calendar month slice and one
 * page per phonogram type. Each page collects the grid blocks in its date range, groups their
 * spots into report rows, derives cost and discount columns from those rows, and sums the net
 * total with VAT into a bottom table. Every page shares the same grid view and Tariffication
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using MediaPlanner;
using MediaPlanner.ObjectModel;
using MediaPlanner.Properties;
using MediaPlanner.ReportProcessors;
using ReportService.Interfaces;

// ReSharper disable once CheckNamespace
namespace EltaLix
{
	/// <summary>
	/// Report processor whose pages all come from GeneratePage, differing only in date range, title
	/// and optional spot type filter.
	/// </summary>
	public class Processor : IReportProcessor
	{
		/// <summary>
		/// Twelve season coefficient discount names, January first, indexed by month number minus
		/// one. GetSpotSeasonDiscount uses them to pick a block's season discount, and
		/// GenerateDiscountColumns uses them to separate per-month season columns from other
		/// discount columns.
		/// </summary>
		private static readonly List<string> _customSeasonDiscounts = new List<string>
		                                                              {
			                                                              "Сезонный коэффициент январь",
			                                                              "Сезонный коэффициент февраль",
			                                                              "Сезонный коэффициент март",
			                                                              "Сезонный коэффициент апрель",
			                                                              "Сезонный коэффициент май",
			                                                              "Сезонный коэффициент июнь",
			                                                              "Сезонный коэффициент июль",
			                                                              "Сезонный коэффициент август",
			                                                              "Сезонный коэффициент сентябрь",
			                                                              "Сезонный коэффициент октябрь",
			                                                              "Сезонный коэффициент ноябрь",
			                                                              "Сезонный коэффициент декабрь"
		                                                              };
		/// <summary>
		/// Создает отчет по выбранному медиаплану
		/// </summary>
		/// <param name="mediaplan_id">Id медиаплана</param>
		public string CreateReport(IMediaPlannerComponent component, int mediaplan_id, ReportProcessorConfig config, CancellationToken token)
		{
			var mediaplan = component.DataAccessor.GetMediaPlan(mediaplan_id, true);

			var mediaGrid = new MediaGrid(component, mediaplan.Network);
			// The view covers the whole plan period, not the configured range; each page filters
			// blocks by its own dates later.
			var media_grid_view = MediaGridView.Build(mediaGrid, mediaplan, null, mediaplan.BeginDate, mediaplan.EndDate);
			var tariffication = new Tariffication(component)
			                    {
				                    MediaPlan = mediaplan, MediaGridView = media_grid_view, Schedule = mediaplan.Schedule
			                    };

			// Cancellation is checked here before any page is built; after that, only PrintReport
			// receives the token.
			if (token.IsCancellationRequested)
				throw new OperationCanceledException(token);
			
			var xml_document_builder = new FennovikXDocumentBuilder();
			var report_models = new List<IReportModel>();
			
			// Summary page over the configured range; a null type id keeps spots of every type.
			var main_page = GeneratePage(
					component,
					config,
					media_grid_view,
					mediaplan,
					tariffication,
					"Отчет медиаплана",
					config.BeginDate,
					config.EndDate,
					default(int?));
			report_models.Add(main_page);
			
			var month_pages = GenerateMonthPages(component, config, media_grid_view, mediaplan, tariffication);
			report_models.AddRange(month_pages);

			var position_pages = GeneratePositionPages(
					component,
					config,
					mediaplan,
					media_grid_view,
					tariffication);
			report_models.AddRange(position_pages);
			
			// The order of report_models is the page order passed to the builder: summary, then
			// months, then spot types.
			xml_document_builder.PrintReport(report_models, config.TemplateFolder, config.ReportFilePath, token);

			return config.ReportFilePath;
		}

		private FennovikReportModel GeneratePage(
				IMediaPlannerComponent component,
				ReportProcessorConfig config,
				MediaGridView media_grid_view,
				MediaPlan mediaplan,
				Tariffication tariffication,
				string page_name,
				DateTime config_begin_date,
				DateTime config_end_date,
				int? show_type_id)
		{
			var blocks = new List<GridBlock>();
			// Visits every cell of the grid, row by row; GetBlock may return null for an empty
			// cell.
			for (int y = 0; y != media_grid_view.Rows.Count; ++y)
			{
				for (int x = 0; x != media_grid_view.ColumnsCount; ++x)
				{
					var block = media_grid_view.GetBlock(x, y);

					// Keeps only blocks with at least one phonogram whose date lies within the
					// page range, inclusive at both ends.
					if (block != null && block.Phonograms != null && block.Phonograms.Any() &&
					    block.Date >= config_begin_date && block.Date <= config_end_date)
						blocks.Add(block);
				}
			}

			// Filled by GenerateRows as a side effect, so it must be created before that call and
			// read only after it.
			List<MediaInfo> media_list = new List<MediaInfo>();
			var report_rows = GenerateRows(config, mediaplan, tariffication, blocks, media_list, show_type_id);

			decimal total_net_cost;
			// The net total comes out of the column pass and feeds the bottom table, so the
			// columns must be built before GenerateBottomTableInfo runs.
			var additional_columns = GenerateAdditionalColumns(report_rows, mediaplan, tariffication, out total_net_cost);

			var bottom_table_info = GenerateBottomTableInfo(component, mediaplan, tariffication, total_net_cost);

			// The media list is ordered by plan number, then by spot type name.
			var report = new FennovikReportModel
			             {
				             Name = page_name,
				             ContractNum = "             ",
				             ContractDate = config.BeginDate,
				             CovenanteeName = mediaplan.Covenantee == null ? string.Empty : mediaplan.Covenantee.Name,
				             TM = "",
				             Reading = "",
				             MediaList = media_list.OrderBy(x => x.LiveNumber).ThenBy(x => x.Position).ToList(),
				             BeginDate = config_begin_date,
				             EndDate = config_end_date,
				             Position = mediaplan.Schedule.Name,
				             Rows = report_rows,
				             AdditionalColumns = additional_columns,
				             BottomTableInfo = bottom_table_info,
				             Regions = GetRegions(config, mediaplan)
			             };

			return report;
		}

	    private static List<string> GetRegions(ReportProcessorConfig config, MediaPlan mediaplan)
	    {
	        // A local plan reports only its own schedule name as the region.
	        if (mediaplan.PlanType == MediaPlanType.Local)
	            return new List<string> {mediaplan.Schedule.Name};

	        // Other plans list schedule items with a positive Id and a non-empty name; config is
	        // not read here.
	        var regions = mediaplan.ScheduleItems.Where(x => x.Id > 0).Select(x => x.Name).Where(x=>!string.IsNullOrEmpty(x)).ToList();
	        return regions;
	    }

		private List<IReportModel> GenerateMonthPages(
				IMediaPlannerComponent component,
				ReportProcessorConfig config,
				MediaGridView media_grid_view,
				MediaPlan mediaplan,
				Tariffication tariffication)
		{
			var pages = new List<IReportModel>();
			int i = 0;
			DateTime begin = new DateTime();
			DateTime end = new DateTime();
			// Each pass produces one page from begin to the end of begin's month, clipped to the
			// configured end date.
			do
			{
				// The first page starts at the configured begin date; later ones start on the
				// first day of the following months. Example: begin 2023-03-15, end 2023-05-10
				// gives 03-15..03-31, 04-01..04-30, and 05-01..05-10, after which the loop stops.
				// A December start rolls correctly into January because AddMonths carries the
				// year.
				begin = i == 0 ? config.BeginDate : new DateTime(config.BeginDate.Year, 1, 1).AddMonths(config.BeginDate.Month + i - 1);
				// January 1 plus begin's month number lands on the first day of the next month;
				// subtracting one day gives the last day of begin's month.
				end = new DateTime(begin.Year, 1, 1).AddMonths(begin.Month).AddDays(-1);
				end = end > config.EndDate ? config.EndDate : end;

				var page = GeneratePage(
						component,
						config,
						media_grid_view,
						mediaplan,
						tariffication,
						begin.ToString("MMMM yyyy"),
						begin,
						end,
						default(int?));
				pages.Add(page);

				++i;
			} while (end < config.EndDate);

			return pages;
		}

		private List<IReportModel> GeneratePositionPages(
				IMediaPlannerComponent component,
				ReportProcessorConfig config,
				MediaPlan mediaplan,
				MediaGridView media_grid_view,
				Tariffication tariffication)
		{
			var pages = new List<IReportModel>();

			// One page per phonogram type on the plan, over the full configured range, filtered to
			// spots of that type id.
			foreach (var type in mediaplan.PhonogramTypes)
			{
				var page = GeneratePage(
						component,
						config,
						media_grid_view,
						mediaplan,
						tariffication,
						type.Name,
						config.BeginDate,
						config.EndDate,
						type.Id);

				pages.Add(page);
			}

			return pages;
		}

		private static BottomTableInfo GenerateBottomTableInfo(
				IMediaPlannerComponent component,
				MediaPlan mediaplan,
				Tariffication tariffication,
				decimal total_net_cost)
		{
			BottomTableInfo bottom_table_info = new BottomTableInfo();

			// Enabled volume discounts, excluding the general main and package non-main ones,
			// sorted by combination type and then by Id. The order fixes both the listing below
			// and the input to GetCmnDiscountRatio.
			var volume_discounts = mediaplan.UsedDiscounts
					.Where(x => x.Enabled
					            && x.Discount != null
					            && x.Discount.Type != null
					            && x.Discount.Type.BaseDiscountType == BaseDiscountType.VolumeDiscount
					            && x.Discount.Type.Id != (int)DiscountTypeIdentifiers.GeneralMainVolumeDiscount
					            && x.Discount.Type.Id != (int)DiscountTypeIdentifiers.PackageNonMainVolumeDiscount)
					.OrderBy(x => x.Discount.DiscountCombinationType)
					.ThenBy(x => x.Id).ToList();

			foreach (var discount in volume_discounts)
			{
				// Discount values are stored as percents; dividing by 100 turns 15 into 0.15.
				bottom_table_info.Discounts.Add(new VolumeDiscountInfo
				                                {
					                                Title = discount.Discount.Name,
					                                Value = discount.Value / 100
				                                });
			}

			// FinalDiscount is one minus the ratio returned by GetCmnDiscountRatio for these
			// discounts.
			var general_common_discount_ratio = (decimal)1 - Tariffication.GetCmnDiscountRatio(volume_discounts, null, (decimal)0, (decimal)0);
			bottom_table_info.FinalDiscount = (double)general_common_discount_ratio;
			
			// Multiplying by one minus that value applies the returned ratio directly. Example: a
			// ratio of 0.9 gives FinalDiscount 0.1 and turns a net total of 1000 into 900.
			var total_cost_wo_vat = total_net_cost * ((decimal)1 - general_common_discount_ratio);
			bottom_table_info.TotalCostWoVat = (double)total_cost_wo_vat;
			bottom_table_info.VatRate = (double)component.Settings.VatCoeff;
			// The VAT amount and the total with VAT are rounded with the component's precision
			// settings; the amount without VAT is left unrounded. With VatCoeff 0.2 and 900 net,
			// VAT is 180 and the total is 1080, each before rounding.
			bottom_table_info.VatPrice = 
				(double)Tariffication.Round(total_cost_wo_vat * component.Settings.VatCoeff, component.Settings.RoundPrecission, component.Settings.PrecissionType);
			bottom_table_info.TotalCostWithVat = (double)Tariffication.Round(total_cost_wo_vat * (1 + component.Settings.VatCoeff), component.Settings.RoundPrecission, component.Settings.PrecissionType);

			return bottom_table_info;
		}

		private static List<ReportRow> GenerateRows(
				ReportProcessorConfig report_config,
				MediaPlan mediaplan,
				Tariffication tariffication,
				List<GridBlock> blocks,
				List<MediaInfo> media_list,
				int? show_type_id)
		{
			int schedule_id = mediaplan.Schedule.Id;

			var report_rows = new List<ReportRow>();
			foreach (var block in blocks)
			{
				// Only spots that belong to this media plan and match the configured version are
				// reported.
				var spots = block.Phonograms.Where(x => x.Value.MediaPlan.Id == mediaplan.Id && x.Version == report_config.Version);

				// The weekend flag is part of the row key, so weekday and weekend airings of the
				// same slot fall into separate rows.
				bool is_weekend = block.Date.DayOfWeek == DayOfWeek.Saturday || block.Date.DayOfWeek == DayOfWeek.Sunday;
				foreach (var spot in spots)
				{
					// On spot type pages, spots of other types are skipped.
					if (show_type_id != null && spot.Value.Type.Id != show_type_id.Value)
						continue;

					// The spot's attributes for the plan's schedule carry the bonus flag, the
					// discount ids and the placement.
					var position_attribute = spot[schedule_id];

					bool is_bonus = position_attribute.Bonus ?? false;

					var season_discount = GetSpotSeasonDiscount(block, spot, schedule_id, mediaplan);

					List<int> discounts_ids = new List<int>();
					StringBuilder position_sb = new StringBuilder(spot.Value.Type.Name);
					// The month's season discount is left out of the position text, since rows
					// already keep it apart through SeasonDiscount.
					foreach (int discount_id in GetDiscountsIds(position_attribute))
					{
						if (season_discount != null && season_discount.Discount.Type.Id == discount_id)
							continue;

						// Discount ids not found in the tariff scale's discount values are dropped
						// from both the row's id list and the position text. Because the ids come
						// sorted, equal discount sets always produce the same text.
						var discount_value = mediaplan.TariffScale.DiscountValues.FirstOrDefault(x => x.Type.Id == discount_id);
						if (discount_value != null)
						{
							discounts_ids.Add(discount_value.Type.Id);
							position_sb.Append($", {discount_value.Name}");
						}
					}

					// The base cost id of this spot becomes part of the row key.
					var spot_cost_info = tariffication.GetSeparateSpotCost(block, spot.Id);

					int base_cost_id = spot_cost_info.BaseCostId;

					// A row groups spots that share weekend flag, bonus flag, time of day, base
					// cost, position text and season discount. The season discount is compared by
					// reference, which works because GetSpotSeasonDiscount returns instances from
					// the plan's UsedDiscounts list.
					var existing_row = report_rows.FirstOrDefault(x =>
							x.IsWeekend == is_weekend &&
							x.IsBonus == is_bonus &&
							x.Time == block.DayOffset &&
							x.BaseCostId == base_cost_id &&
							x.PositionWithoutBonus.Equals(position_sb.ToString()) &&
							ReferenceEquals(x.SeasonDiscount, season_discount));

					if (existing_row == null)
					{
						// The discount ids of the first spot in a row are stored on it; later
						// spots match only when their position text matches as well.
						existing_row = new ReportRow
						               {
							               IsWeekend = is_weekend,
							               IsBonus = is_bonus,
							               Time = block.DayOffset,
							               PositionWithoutBonus = position_sb.ToString(),
							               SpotDiscountIds = discounts_ids,
							               BaseCostId = base_cost_id,
							               SeasonDiscount = season_discount
						               };
						report_rows.Add(existing_row);
					}

					// Counts the spot in the page's media list; its plan number then labels the
					// spot cell.
					var media_info = UpdateMediaInfos(media_list, spot);

					string live_number = media_info == null ? "*" : media_info.LiveNumber.ToString();
					existing_row.SpotCellInfos.Add(new SpotCellInfo(block, spot, live_number));
				}
			}
			// Rows are ordered weekdays first, then by the month order of their first spot,
			// position text, season discount descending, time, base cost and bonus flag. A row is
			// created only when a spot is added to it, so First() always has an element.
			report_rows = report_rows
					.OrderBy(x => x.IsWeekend)
					.ThenBy(x => x.SpotCellInfos.First().MonthOrder)
					.ThenBy(x => x.PositionWithoutBonus)
					.ThenByDescending(x => x.SeasonDiscount)
					.ThenBy(x => x.Time)
					.ThenBy(x => x.BaseCostId)
					.ThenBy(x => x.IsBonus)
					.ToList();

			return report_rows;
		}

		private static UsedDiscount GetSpotSeasonDiscount(
				GridBlock block,
				ReferenceSet<Phonogram>.ReferenceItem spot,
				int schedule_id,
				MediaPlan media_plan)
		{
			// Looks up the season discount by name for the block's month, for example the March
			// name when the block date is in March.
			string season_discount_name = _customSeasonDiscounts[block.Date.Month - 1];
			var discount = media_plan.UsedDiscounts.FirstOrDefault(x => x.Discount != null
			                                                            && x.Discount.Type != null
			                                                            && x.Discount.Type.BaseDiscountID == (int)BaseDiscounts.SeasonDiscount
			                                                            && x.Discount.Name.Equals(season_discount_name));

			if (discount == null)
				return null;

			var position_attribute = spot[schedule_id];
			// The plan's discount counts only if this spot's attributes list its type id;
			// otherwise the spot has no season discount.
			if (position_attribute.DiscountsIdentifiers == null ||
			    !position_attribute.DiscountsIdentifiers.Contains(discount.Discount.Type.Id))
				return null;
			
			return discount;
		}

		private static MediaInfo UpdateMediaInfos(List<MediaInfo> media_infos, ReferenceSet<Phonogram>.ReferenceItem spot)
		{
			int live_number = spot.Value.PlanNumber;
			string name = spot.Value.Text;
			string position = spot.Value.Type.Name;

			// Media entries are keyed by plan number, text and type name, so the same phonogram
			// under two types gives two entries.
			var existing_mi = media_infos.FirstOrDefault(x => x.LiveNumber == live_number
			                                                  && x.Name.Equals(name)
			                                                  && x.Position.Equals(position));
			if (existing_mi == null)
			{
				existing_mi = new MediaInfo
				              {
					              LiveNumber = live_number,
					              Name = name,
					              Position = position,
					              PhId = spot.Value.Id,
					              Duration = spot.Value.Duration
				              };
				media_infos.Add(existing_mi);
			}

			// Count grows once per airing on this page, since media_list is rebuilt for every
			// page.
			existing_mi.Count += 1;

			return existing_mi;
		}

		private static List<int> GetDiscountsIds(PositionAttribute position_attribute)
		{
			var discounts_ids = position_attribute.DiscountsIdentifiers == null
					? new List<int>()
					: position_attribute.DiscountsIdentifiers.ToList();

			// Each placement method adds its matching spot packing discount id; placements not
			// listed here add nothing.
			switch (position_attribute.Placement)
			{
				case TrailerPlacementMethod.MailingList:
					discounts_ids.Add((int)DiscountTypeIdentifiers.SpotPacking_X2);
					break;
				case TrailerPlacementMethod.RightBorder:
					discounts_ids.Add((int)DiscountTypeIdentifiers.SpotPacking_X3);
					break;
				case TrailerPlacementMethod.InBreak:
					discounts_ids.Add((int)DiscountTypeIdentifiers.SpotPacking_X4);
					break;
				case TrailerPlacementMethod.ManyInBreak:
					discounts_ids.Add((int)DiscountTypeIdentifiers.SpotPacking_X5);
					break;
			}

			// Duplicates are removed and ids sorted ascending, which fixes the order of discount
			// names in the position text.
			return discounts_ids.Distinct().OrderBy(x => x).ToList();
		}

		private static List<AdditionalInfoColumn> GenerateAdditionalColumns(
				List<ReportRow> rows,
				MediaPlan mediaplan,
				Tariffication tariffication,
				out decimal total_net_cost)
		{
			var additional_columns = new List<AdditionalInfoColumn>();
			
			// Column order here is the order shown in the report: duration, tariff, discounts,
			// total cost, main discount, net cost.
			var total_duration_col = GenerateTotalDurationColumn(rows);
			additional_columns.Add(total_duration_col);

			var base_cost_col = GenerateBaseCostColumn(rows, mediaplan, tariffication);
			additional_columns.Add(base_cost_col);

			var discount_cols = GenerateDiscountColumns(rows, mediaplan);
			additional_columns.AddRange(discount_cols);

			var common_cost_col = GenerateCommonCostColumn(rows, mediaplan, tariffication);
			additional_columns.Add(common_cost_col);

			var general_discount_col = GenerateGeneralDiscountColumn(rows, mediaplan, tariffication);
			additional_columns.Add(general_discount_col);

			var net_cost_col = GenerateNetCostColumn(common_cost_col, general_discount_col);
			additional_columns.Add(net_cost_col);

			// A null total counts as zero for the bottom table.
			total_net_cost = net_cost_col.Total.HasValue ? (decimal)net_cost_col.Total.Value : 0;

			return additional_columns;
		}

		private static AdditionalInfoColumn GenerateTotalDurationColumn(List<ReportRow> rows)
		{
			AdditionalInfoColumn total_duration_col = new AdditionalInfoColumn("Общий объем минут");
			foreach (var row in rows)
			{
				// Durations are summed as seconds and converted to minutes; three 20-second spots
				// give 1.0.
				var res = TimeSpan.FromSeconds(row.SpotCellInfos.Sum(x => x.Spot.Value.Duration)).TotalMinutes;
				total_duration_col.ColumnCellValues.Add(res);
			}

			total_duration_col.Total = total_duration_col.ColumnCellValues.Sum();
			return total_duration_col;
		}
		private static AdditionalInfoColumn GenerateBaseCostColumn(List<ReportRow> rows, MediaPlan mediaplan, Tariffication tariffication)
		{
			AdditionalInfoColumn col = new AdditionalInfoColumn("Тариф, бел. руб.");
			foreach (var row in rows)
			{
				// The tariff comes from the row's first spot only, which is enough because every
				// spot in a row shares the same base cost id. NaN marks rows whose cost cannot be
				// resolved.
				var spot_info = row.SpotCellInfos.FirstOrDefault();
				if (spot_info == null)
				{
					col.ColumnCellValues.Add(double.NaN);
					continue;
				}

				var spot_cost = tariffication.GetSeparateSpotCost(spot_info.Block, spot_info.Spot.Id);
				var base_cost = mediaplan.TariffScale.BaseCosts.FirstOrDefault(x => x.Id == spot_cost.BaseCostId);
				if (base_cost == null)
				{
					col.ColumnCellValues.Add(double.NaN);
					continue;
				}

				// The base cost is multiplied by 60 and rounded to a whole number; a cost of 2.5
				// shows as 150.
				decimal cost = base_cost.Cost * 60;
				col.ColumnCellValues.Add(Math.Round((double)cost));
			}

			return col;
		}
		private static List<AdditionalInfoColumn> GenerateDiscountColumns(List<ReportRow> rows, MediaPlan mediaplan)
		{
			var additional_columns = new List<AdditionalInfoColumn>();
			// Candidates are enabled discounts whose base discount is the season discount,
			// excluding the two main volume types.
			var discounts = mediaplan.UsedDiscounts
					.Where(x => x.Enabled
					            && x.Discount.Type.BaseDiscountID == (int)BaseDiscounts.SeasonDiscount
					            && x.Discount.Type.Id != (int)DiscountTypeIdentifiers.GeneralMainVolumeDiscount
					            && x.Discount.Type.Id != (int)DiscountTypeIdentifiers.PackageNonMainVolumeDiscount)
					.OrderBy(x => x.Discount.DiscountCombinationType)
					.ThenBy(x => x.Id).ToList();

			// Discounts named after a month go to per-month columns; the rest are handled first.
			var season_discounts = discounts.Where(x => _customSeasonDiscounts.Any(s => s.Equals(x.Name))).ToList();
			foreach (var discount in discounts.Where(x => !season_discounts.Contains(x)))
			{
				string name;
				// Column names get a suffix for additive or multiplicative combination; discounts
				// of any other combination type get no column.
				switch (discount.Discount.DiscountCombinationType)
				{
					case DiscountCombinationType.Addition:
						name = discount.Discount.Name + " (сложение)";
						break;
					case DiscountCombinationType.Multiplication:
						name = discount.Discount.Name + " (умножение)";
						break;
					default:
						continue;
				}

				var col = new AdditionalInfoColumn(name);
				bool is_column_enabled = false;
				foreach (var row in rows)
				{
					bool row_discount_enabled = row.SpotDiscountIds.Contains(discount.Discount.Type.Id);
					is_column_enabled |= row_discount_enabled;

					// A row without the discount shows 1, so the cell can be read as a neutral
					// multiplier.
					decimal rate = row_discount_enabled ? discount.DiscountRate : 1;
					col.ColumnCellValues.Add((double)rate);
				}

				// A column is added only if at least one row carries the discount.
				if (is_column_enabled)
					additional_columns.Add(col);
			}

			// Per-month season columns, ordered by Id, follow the same rule: rate where the row
			// lists the id, 1 elsewhere, shown only if used.
			foreach (var seasion_discount in season_discounts.OrderBy(x => x.Id))
			{
				var col = new AdditionalInfoColumn(seasion_discount.Discount.Name);
				bool is_column_enabled = false;
				foreach (var row in rows)
				{
					if (row.SpotDiscountIds.Contains(seasion_discount.Discount.Type.Id))
					{
						col.ColumnCellValues.Add((double)seasion_discount.DiscountRate);
						is_column_enabled = true;
					}
					else
					{
						col.ColumnCellValues.Add(1);
					}
				}

				if (is_column_enabled)
					additional_columns.Add(col);
			}

			// This combined column is always added, showing each row's own season rate or 1 when
			// the row has none.
			var seasonal_coeff_col = new AdditionalInfoColumn("Сезонный коэффициент");
			foreach (var row in rows)
			{
				seasonal_coeff_col.ColumnCellValues.Add(row.SeasonDiscount == null ? 1 : (double)row.SeasonDiscount.DiscountRate);
			}
			additional_columns.Add(seasonal_coeff_col);
			
			return additional_columns;
		}
		private static AdditionalInfoColumn GenerateCommonCostColumn(List<ReportRow> rows, MediaPlan mediaplan, Tariffication tariffication)
		{
			AdditionalInfoColumn common_cost_col = new AdditionalInfoColumn("Общая стоимость");
			// For a federal schedule the cost is repeated once per non-federal schedule item, with
			// at least one; with three such items a spot cost of 100 counts as 300.
			int multiplicator = mediaplan.Schedule.IsFederalSchedule
					? Math.Max(mediaplan.ScheduleItems.Count(x => !x.IsFederalSchedule), 1)
					: 1;
			foreach (var row in rows)
			{
				decimal res = 0;
				foreach (var cell_info in row.SpotCellInfos)
				{
					var spot_cost = tariffication.GetSeparateSpotCost(cell_info.Block, cell_info.Spot.Id);
					res += spot_cost.CostAfterDiscounts * multiplicator;
				}
				common_cost_col.ColumnCellValues.Add((double)res);
			}

			common_cost_col.Total = common_cost_col.ColumnCellValues.Sum();
			return common_cost_col;
		}
		private static AdditionalInfoColumn GenerateGeneralDiscountColumn(List<ReportRow> rows, MediaPlan mediaplan, Tariffication tariffication)
		{
			AdditionalInfoColumn general_discount_col = new AdditionalInfoColumn("Основная скидка") {IsPercentValue = true};

			// Both lookups search all used discounts, enabled or not; the Enabled check happens
			// per row below.
			var main_discount = mediaplan.UsedDiscounts.FirstOrDefault(x => x.Discount.Type.Id == (int) DiscountTypeIdentifiers.GeneralMainVolumeDiscount);
			var main_non_discount = mediaplan.UsedDiscounts.FirstOrDefault(x => x.Discount.Type.Id == (int)DiscountTypeIdentifiers.PackageNonMainVolumeDiscount);

			double main_discount_value = main_discount == null ? 0 : main_discount.Value / 100;
			double main_non_discount_value = main_non_discount == null ? 0 : main_non_discount.Value / 100;
			foreach (var row in rows)
			{
				double res = 0;
				// Bonus rows get the general main discount, other rows the package non-main one; a
				// disabled or absent discount gives 0. A value of 20 becomes 0.2.
				if (row.IsBonus)
				{
					if (main_discount != null && main_discount.Enabled)
						res = main_discount_value;
				}
				else
				{
					if (main_non_discount != null && main_non_discount.Enabled)
						res = main_non_discount_value;
				}
				general_discount_col.ColumnCellValues.Add(res);
			}

			return general_discount_col;
		}
		private static AdditionalInfoColumn GenerateNetCostColumn(AdditionalInfoColumn common_cost_col, AdditionalInfoColumn general_discount_col)
		{
			AdditionalInfoColumn net_cost_col = new AdditionalInfoColumn("Net стоимость");
			// Both columns were built from the same rows list, so their cells align index by
			// index.
			for (int i = 0; i < common_cost_col.ColumnCellValues.Count; ++i)
			{
				// Net cost is the total cost minus its general discount share; 1000 with 0.15
				// gives 850.
				var val = common_cost_col.ColumnCellValues[i] - (common_cost_col.ColumnCellValues[i] * general_discount_col.ColumnCellValues[i]);
				net_cost_col.ColumnCellValues.Add(val);
			}

			// This sum becomes total_net_cost for the bottom table.
			net_cost_col.Total = net_cost_col.ColumnCellValues.Sum();
			return net_cost_col;
		}
	}
}
