/*
 * Reads media plans, covenantees, organizations and users through a MediaPlanDBAccessor and turns
 * them into export models. It also writes covenantees, organizations and a stored sync timestamp
 * back. Init must run before the other methods, apart from DeleteReportFile, because it creates
 * the component and accessor they rely on. FillSpots reads only MdbId from each incoming record,
 * so it works on lists such as GetMediaplansWithoutSpots returns and completes them in place with
 * spots and discounts priced by Tariffication. The sync timestamp is kept as ticks under a
 * parameter named by the settings' ConnectionString.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Solrovan.Actions;
using System.Diagnostics;
using Solrovan.Sys;
using D3API.Common.Helpers;
using MediaPlanner;
using MediaPlanner.DataAccess;
using MediaPlanner.ObjectModel;
using NetHelpers;
using BPMIntegrationPlugin.Models;

namespace BPMIntegrationPlugin
{
    class DataLayer
    {
        private readonly D2LogStream _logStream;
        /// <summary>
        /// Polled only in FillSpots, around each media plan load.
        /// </summary>
        private readonly IProgressCallback _callback;
        /// <summary>
        /// Only ConnectionString is read here, as the name of the stored sync-date parameter.
        /// </summary>
        private readonly IntegrationSettings _integrationSettings;
        /// <summary>
        /// Set by Init; it stays null until then, so data calls made before Init fail with
        /// NullReferenceException.
        /// </summary>
        private MediaPlanDBAccessor _dbAccessor;
        /// <summary>
        /// Shared by every grid, tariffication and report built here; CreateMediaplanReport changes
        /// its Settings, and the change stays for later calls.
        /// </summary>
        private BaseMediaPlannerComponent _baseComponent;

        /// <summary>
        /// Only stores the dependencies; no database work happens until Init.
        /// </summary>
        public DataLayer(D2LogStream log_stream, IProgressCallback callback, IntegrationSettings integration_settings)
        {
            _logStream = log_stream;
            _callback = callback;
            _integrationSettings = integration_settings;
        }

        /// <summary>
        /// The accessor is given the component before the component's Init receives that accessor.
        /// Returning this lets construction and Init be chained.
        /// </summary>
        public DataLayer Init(string connection_string)
        {
            _baseComponent = new BaseMediaPlannerComponent(false);
            _dbAccessor = new MediaPlanDBAccessor {ConnectionString = connection_string, Component = _baseComponent};
            _baseComponent.Init(_dbAccessor);
            return this;
        }

        /// <summary>
        /// Makes one header record per media plan of each covenantee, in input order, with no spots
        /// or discounts. An empty input list gives an empty result. The elapsed time and the total
        /// count are logged.
        /// </summary>
        public List<ExportMediaPlan> GetMediaplansWithoutSpots(List<Covenantee> covenanties)
        {
            var t = Stopwatch.StartNew();
            var return_list = new List<ExportMediaPlan>();

            foreach (var covenantee in covenanties)
            {
                var db_exitsting_mediaplans_list = _dbAccessor.GetMediaPlans(covenantee);

                foreach (var mediaplan in db_exitsting_mediaplans_list)
                {
                    var export_mediaplan = new ExportMediaPlan();

                    //Для медиапланов не привязанных к заказчику искать заказчика запрещено, так как это может замедлить синхронизацию.
                    //Заказчика будет искать на стороне BPM по ссылке на медиаплан.
                    if (!string.IsNullOrEmpty(covenantee.ID_number))
                    {
                        // Guid.Parse throws FormatException on a non-empty ID_number that is not a
                        // GUID, which aborts the whole call; a null or empty ID leaves
                        // CovenanteeId unset.
                        export_mediaplan.CovenanteeId = Guid.Parse(covenantee.ID_number);
                    }

                    export_mediaplan.MdbId = mediaplan.Id;
                    export_mediaplan.Title = mediaplan.Name;
                    // The status enum is exported as its integer value.
                    export_mediaplan.Status = (int)mediaplan.Status;
                    export_mediaplan.BeginDate = mediaplan.BeginDate;
                    export_mediaplan.EndDate = mediaplan.EndDate;
                    export_mediaplan.ModifyDate = mediaplan.ModifyDate;

                    return_list.Add(export_mediaplan);
                }
            }

            _logStream.Log("Sync mediaplans", "Selecting mediaplans time {0} all mediaplans {1}", t.Elapsed.ToString(), return_list.Count);
            return return_list;
        }

        /// <summary>
        /// Reloads each record's plan by MdbId and gives it fresh Spots and Discounts lists, so
        /// running it twice does not duplicate entries. Records whose plan comes back null are
        /// skipped unchanged. On cancellation it returns at once, leaving earlier records filled
        /// and later ones untouched, and writes no timing log.
        /// </summary>
        public void FillSpots(List<ExportMediaPlan> mediaplans)
        {
            var t = Stopwatch.StartNew();
            // Maps a spot's placement method to the base discount that applies to it. Clock-bound
            // spots share the free-position discount. A placement missing here makes the
            // lookup below throw KeyNotFoundException.
            var discounts = new Dictionary<TrailerPlacementMethod, BaseDiscounts>
            {
                {TrailerPlacementMethod.LastInBlock, BaseDiscounts.LastPositionMarkup},
                {TrailerPlacementMethod.FirstInBlock, BaseDiscounts.FirstPositionMarkup},
                {TrailerPlacementMethod.SecondInBlock, BaseDiscounts.SecondPositionMarkup},
                {TrailerPlacementMethod.ThirdInBlock, BaseDiscounts.ThirdPositionMarkup},
                {TrailerPlacementMethod.Unbound, BaseDiscounts.FreePositionDiscount},
                {TrailerPlacementMethod.ClockBound, BaseDiscounts.FreePositionDiscount}
            };

            foreach (var export_mediaplan in mediaplans)
            {
                // Checked on both sides of the load, so a cancel during the load stops before any
                // pricing work.
                if (_callback.IsCancelled())
                    return;

                var media_plan = _dbAccessor.GetMediaPlan(export_mediaplan.MdbId, true);

                if (_callback.IsCancelled())
                    return;

                if (media_plan == null)
                    continue;

                //В базе может быть более одного медиаплана с одинаковым названием.
                //В таком случае к объекту applyEdits может попасться чужой медиаплан и для корректности импорта нужно заменить MdbId полученного,
                //чтобы выполнять импорт по нужным данным.
                export_mediaplan.MdbId = media_plan.Id;

                // Title and ModifyDate are refreshed from the fully loaded plan.
                export_mediaplan.Title = media_plan.Name;
                export_mediaplan.ModifyDate = media_plan.ModifyDate;
                export_mediaplan.Spots = new List<ExportSpot>();
                export_mediaplan.Discounts = new List<ExportDiscount>();

                var media_grid = new MediaGrid(_baseComponent, media_plan.Network);
                // The view spans the plan's own dates and is pinned to its current version,
                // matching the version filter applied to phonograms below.
                var grid_view = MediaGridView.Build(media_grid, media_plan, null, media_plan.BeginDate, media_plan.EndDate);
                grid_view.MediaGridViewType = MediaGridView.MediaGridType.MediaplanGrid;
                grid_view.CurrentVersion = media_plan.Version;
                grid_view.SetVersionRange(media_plan.Version, media_plan.Version);

                var tariffication = new Tariffication(_baseComponent) {MediaPlan = media_plan, MediaGridView = grid_view};
                // Regional schedules are priced one by one; a plan without ScheduleItems falls
                // back to its single Schedule.
                var schedules = new List<Schedule>(media_plan.ScheduleItems);

                if (!schedules.Any())
                {
                    schedules.Add(media_plan.Schedule);
                }

                foreach (var schedule in schedules)
                {
                    // Federal schedules add no spots and no discounts.
                    if(schedule.IsFederalSchedule)
                        continue;

                    // Both the plan and the tariffication are switched to this schedule before its
                    // discounts and costs are read, so each region is priced on its own schedule.
                    media_plan.Schedule = schedule;
                    tariffication.Schedule = schedule;

                    // Only enabled discounts feed the per-spot lists, while the plan-level list
                    // below exports every discount, disabled ones included, tagged with the
                    // region.
                    var discounts_list = tariffication.Discounts.Where(x => x.Enabled).ToList();

                    export_mediaplan.Discounts.AddRange(tariffication.Discounts.Select(x => new ExportDiscount {Title = x.Name, Type = x.ApplyType.GetDisplayName(), Value = x.Value, Enabled = x.Enabled, Combination = x.Discount.DiscountCombinationType.GetDisplayName(), Region = schedule.Name}));

                    // The grid is built once per plan, so the same blocks are walked for every
                    // regional schedule and each spot is exported once per region, with that
                    // region's prices.
                    foreach (var grid_blocks_collection in media_grid.Blocks.Values)
                    {
                        foreach (var grid_block in grid_blocks_collection)
                        {
                            if (grid_block == null)
                                continue;

                            // The offset inside the block grows by each exported spot's duration,
                            // so this plan's spots are laid end to end from the block start.
                            // Example: for a block at 10:00 with spots of 30 s and 20 s, they air
                            // at 10:00:00 and 10:00:30.
                            var spotTime = new TimeSpan();

                            foreach (var phonogramItem in grid_block.Phonograms)
                            {
                                // Skips phonograms of other versions or of other media plans in
                                // the block; skipped ones do not advance the offset.
                                if (phonogramItem.Version != media_plan.Version || phonogramItem.Value.MediaPlan.Id != media_plan.Id)
                                    continue;

                                var corrected_duration = TimeSpan.FromSeconds(phonogramItem.Value.Duration);

                                var export_spot = new ExportSpot
                                {
                                    Region = schedule.Name,
                                    SpotTitle = phonogramItem.Value.Text,
                                    AirTime = (grid_block.DateTime + spotTime),
                                    AirDuration = corrected_duration,
                                    SpotType = phonogramItem.Value.Type.Name
                                };

                                // Gives the cost before and after discounts for this one spot in
                                // this block.
                                var cost_info = tariffication.GetSeparateSpotCost(grid_block, phonogramItem.Id);
                                // A missing Bonus flag counts as non-bonus.
                                var is_bonus = phonogramItem[schedule.Id].Bonus ?? false;

                                export_spot.ValueBeforeDiscounts = cost_info.Cost;
                                export_spot.ValueAfterDiscounts = cost_info.FinalCost;

                                spotTime += corrected_duration;

                                // Each spot gets its own copy, so the removals below never shrink
                                // the shared enabled list.
                                var spot_discounts = discounts_list.ToList();

                                if (!is_bonus)
                                {
                                    // For a non-bonus spot the bonus discount goes, and then every
                                    // other base discount except the one mapped from the spot's
                                    // placement. Discounts without a BaseDiscountID stay. Example:
                                    // a FirstInBlock spot keeps FirstPositionMarkup plus its
                                    // non-base discounts.
                                    spot_discounts.RemoveAll(x => x.Discount.Type.BaseDiscountID != null && x.Discount.Type.BaseDiscountID.Value == (int)BaseDiscounts.BonusDiscount); //Удаляем из спота стоимость бонусной скидки.

                                    //Удаляем из спота стоимости всех остальныз скидок
                                    var current_discount = discounts[phonogramItem[schedule.Id].Placement];
                                    spot_discounts.RemoveAll(x => x.Discount.Type.BaseDiscountID != null && !((int)current_discount == x.Discount.Type.BaseDiscountID.Value));
                                }
                                else //Удаляем из спота стоимость всех бонусных скидок
                                {
                                    // For a bonus spot, only the bonus discount is kept among the
                                    // base discounts; discounts without a BaseDiscountID stay.
                                    spot_discounts.RemoveAll(x => x.Discount.Type.BaseDiscountID != null && x.Discount.Type.BaseDiscountID.Value != (int)BaseDiscounts.BonusDiscount);
                                }

                                // Per-spot discounts carry only Title and Value.
                                export_spot.Discounts = spot_discounts.Select(y => new ExportDiscount { Title = y.Name, Value = y.Value }).ToList();

                                export_mediaplan.Spots.Add(export_spot);
                            }
                        }
                    }
                }
            }

            // The count is the size of the input list, including records skipped because their
            // plan came back null.
            _logStream.Log("Sync mediaplans", "Selecting spots time {0} Added or updated {1} mediaplans", t.Elapsed.ToString(), mediaplans.Count);
        }

        public List<Covenantee> GetCovenanties()
        {
            // The condition text is handed to the accessor so that only covenantees whose
            // ID_NUMBER is set come back.
            var return_list = _dbAccessor.GetCovenantees("ID_NUMBER is not null");
            _logStream.Log("Sync covenanties", "Selected {0} covenanties", return_list.Count);
            return return_list;
        }

        /// <summary>
        /// Makes one accessor call per covenantee. An exception stops the loop and skips the log,
        /// and the logged count is the input size.
        /// </summary>
        public void AddCovenanties(List<Covenantee> covenanties)
        {
            foreach (var covenantee in covenanties)
            {
                _dbAccessor.AddCovenantee(covenantee);
            }

            _logStream.Log("Sync covenanties", "Added {0} covenanties", covenanties.Count);
        }

        /// <summary>
        /// Works the same way as AddCovenanties, with one update call per covenantee.
        /// </summary>
        public void UpdateCovenanties(List<Covenantee> covenanties)
        {
            foreach (var covenantee in covenanties)
            {
                _dbAccessor.UpdateCovenantee(covenantee);
            }

            _logStream.Log("Sync covenanties", "Updated {0} covenanties", covenanties.Count);
        }

        public List<Organization> GetOrganizatios()
        {
            var return_list = _dbAccessor.GetSimpleOrganizations();
            _logStream.Log("Sync covenanties", "Selected {0} organizations", return_list.Count);
            return return_list;
        }

        public void AddOrganizations(List<Organization> organiozations)
        {
            foreach (var organization in organiozations)
            {
                _dbAccessor.AddOrganization(organization);
            }

            _logStream.Log("Sync organizations", "Added {0} organizations", organiozations.Count);
        }

        /// <summary>
        /// Turns off auto-opening and points the report folder at the system temp path on the
        /// shared component; both settings stay for later calls. It then generates a media plan
        /// report for the given id with empty cells and rows kept and with discounts and roll info
        /// shown, and returns the file name that GenerateReport gives back through its out
        /// parameter.
        /// </summary>
        public string CreateMediaplanReport(int id)
        {
            _baseComponent.Settings.AutoOpenReport = false;
            _baseComponent.Settings.ReportCatalog = Path.GetTempPath();
            var params_report = new MediaPlanner.Reports.MediaPlanReport(_baseComponent, id) { HideEmptyCells = false, HideEmptyRows = false, ShowDiscounts = true, ShowRollInfo = true};
            var report_setting = new MediaPlanner.Reports.ReportSettings { Component = _baseComponent, ReportType = ReportTypes.MediaPlan, ReportParams = params_report, ReportName = string.Empty, ShowReportView = false };
            var report_file_name = string.Empty;
            MediaPlanner.Reports.ReportHelper.GenerateReport(report_setting, out report_file_name);
            return report_file_name;
        }

        /// <summary>
        /// Deletes the file named in Item2, such as a name from CreateMediaplanReport;
        /// FileInfo.Delete does nothing when the file is absent. Any exception is caught and logged
        /// twice, once as detail and once as an error naming Item1, so a failed delete never
        /// reaches the caller.
        /// </summary>
        public void DeleteReportFile(Tuple<ExportMediaPlan, string> result)
        {
            try
            {
                var file_info = new FileInfo(result.Item2);
                file_info.Delete();
            }
            catch (Exception ex)
            {
                _logStream.Log("Error", "Error {0}", ex.GetExpandedException());
                _logStream.Error("Sync reports", "Sync reports. Delete report {0} failed", result.Item1);
            }
        }

        public List<ExportUser> GetUsers()
        {
            // Maps each user to its id and full name.
            return _dbAccessor.GetUsers().Select(x => new ExportUser { Id = x.Id, Name = x.FullName}).ToList();
        }

        /// <summary>
        /// Returns the stored sync time decoded from ticks. On the first call for a
        /// ConnectionString, the parameter is created with DateTime.MinValue ticks, so the result
        /// is DateTime.MinValue. A stored value that is not a long makes Int64.Parse throw
        /// FormatException.
        /// </summary>
        public DateTime GetSynchronizedModifyDate()
        {
            var parameter = _dbAccessor.GetSolrovanParameter(_integrationSettings.ConnectionString);

            if (parameter != null)
            {
                return new DateTime(Int64.Parse(parameter.Value));
            }

            parameter = new SolrovanParameter {Name = _integrationSettings.ConnectionString, Value = DateTime.MinValue.Ticks.ToString()};
            _dbAccessor.AddSolrovanParameter(parameter);

            return new DateTime(Int64.Parse(parameter.Value));
        }

        /// <summary>
        /// Stores the time as ticks under the same name GetSynchronizedModifyDate reads.
        /// DateTimeKind is not kept, so a later read returns Kind Unspecified.
        /// </summary>
        public void SetSynchronizedModifyDate(DateTime time)
        {
            _dbAccessor.UpdateSolrovanParameter(new SolrovanParameter { Name = _integrationSettings.ConnectionString, Value = time.Ticks.ToString()});
            _logStream.Log("Sync mediaplans", "ModifyDate {0} saved", time);
        }
    }
}
