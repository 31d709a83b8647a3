/*
 * Turns one media plan into the named values and XML tables that a report template reads.
 * Construction loads every schedule and applies the plan's schedule, which caches joined schedule
 * names and a schedule count. It then builds the grid view for the plan's dates and version, and
 * only after that creates the tariffication object, which shares the plan, schedule and grid view.
 * GetValue answers single named fields, and GetTable builds one XmlDocument with several tables
 * from the grid and the tariffication costs. UpdateWindowParams reads switches from the template
 * so that later GetValue and GetTable calls hide empty rows or columns, keep one month, or add
 * discounts. Money is formatted with the Windows user-default culture.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Reflection;
using System.Globalization;
using System.Diagnostics;
using System.Linq;
using System.Security;
using System.Runtime.InteropServices;
using MediaPlanner;
using MediaPlanner.Properties;
using MediaPlanner.ObjectModel;

using MediaPlanner.Forms;
namespace MediaPlanner.Reports
{
    /// <summary>
    /// Serves both as report parameters (GetValue, GetTable, UpdateWindowParams, ReportName) and as
    /// the editor the grid view is built against, since RebuildMediaGridView passes this instance
    /// to MediaGridView.Build. The flag properties are public mutable state that GetValue and
    /// GetTable read, so set them before calling either.
    /// </summary>
    public class MediaPlanReport : IReportParams, IMediaPlanEditor
    {
        /// <summary>
        /// The plan being reported. GetTable overwrites its BeginDate and EndDate while costing
        /// each discount period and puts them back after the loop.
        /// </summary>
        MediaPlanner.ObjectModel.MediaPlan _mediaplan;
        /// <summary>
        /// Costing engine. It is created in Init after the grid view exists, because it is handed
        /// that view, so it is still null during the first SetSchedule call.
        /// </summary>
        Tariffication _tariffication;

        /// <summary>
        /// Grid of blocks by column (day) and row (time slot); costs, emptiness checks and spot
        /// counts in GetTable all read from it.
        /// </summary>
        MediaGridView _mediaGridView;
        /// <summary>
        /// Culture from the Windows user-default locale, used for every "F" money format; the "N2"
        /// and {0:0.000} formats use the current thread culture instead.
        /// </summary>
        CultureInfo _localCulture;

        private readonly IMediaPlannerComponent _component;

        /// <summary>
        /// Positions for the schedule, plan id and version current at the first GetValue call. It
        /// is filled lazily there and nothing in this class clears it, so later SetSchedule or
        /// ChangeVersion calls don't change the counts it feeds.
        /// </summary>
        List<PositionAttribute> _positionsCache;
        /// <summary>
        /// Every schedule known to the data accessor, replaced in Init; GetScheduleUserName
        /// searches it when a schedule object carries no user name.
        /// </summary>
        List<Schedule> _allSchedulesList = new List<Schedule>();

        /// <summary>
        /// For a federal schedule, the local schedule items' names joined with "; "; otherwise the
        /// schedule's own name.
        /// </summary>
        string _schedulesNames;
        /// <summary>
        /// The names of the non-federal schedule items whenever the plan has any schedule items,
        /// regardless of the schedule type; set in SetSchedule.
        /// </summary>
        string _allSchedulesNames;
        /// <summary>
        /// Same rule as _schedulesNames but built from UserName values.
        /// </summary>
        string _schedulesUserNames;
        /// <summary>
        /// How many local schedules a federal plan spans, never below 1. SerializeSpotCostInfo
        /// multiplies every cost and duration figure by it.
        /// </summary>
        int _schedulesCount;

        /// <summary>
        /// Loads the plan by id from the data accessor, then runs the same Init as the other
        /// constructor.
        /// </summary>
        public MediaPlanReport(IMediaPlannerComponent component, int mediaplan_id)
        {
            _component = component;
            _mediaplan = _component.DataAccessor.GetMediaPlan(mediaplan_id, true);

            Init();
        }

        /// <summary>
        /// Uses the given plan object directly. Init stores its Schedule back through SetSchedule,
        /// and the grid view reads its dates and version.
        /// </summary>
        public MediaPlanReport(IMediaPlannerComponent component, MediaPlanner.ObjectModel.MediaPlan mediaplan)
        {
            _component = component;
            _mediaplan = mediaplan;

            Init();
        }

        /// <summary>
        /// Order matters here. SetSchedule runs while _tariffication is still null, which is why it
        /// checks for null. The grid view must exist before it is handed to the tariffication
        /// object. The flags come last, with these defaults: hide empty rows and columns, show
        /// discounts and roll info, and keep all months.
        /// </summary>
        private void Init()
        {
            // Must be loaded before any output is built, because GetScheduleUserName searches this
            // list.
            _allSchedulesList = _component.DataAccessor.GetSchedules();

            // Re-applies the plan's own schedule so that the cached name strings and
            // _schedulesCount get computed.
            SetSchedule(_mediaplan.Schedule);

            RebuildMediaGridView();

            _tariffication = new Tariffication(_component);

            _tariffication.MediaPlan = _mediaplan;
            _tariffication.Schedule = _mediaplan.Schedule;
            _tariffication.MediaGridView = _mediaGridView;

            // GetUserDefaultLCID returns the locale id of the current Windows user, and the
            // CultureInfo built from it formats all "F" money columns.
            _localCulture = new CultureInfo(GetUserDefaultLCID());

            HideEmptyCells = true;
            HideEmptyRows = true;
            ShowDiscounts = true;
            ShowOneMonthOnly = false;
            ShowRollInfo = true;
        }

        /// <summary>
        /// Builds a fresh media grid for the plan's network and wraps it in a view limited to the
        /// plan's begin and end dates, with this report as the editor. ChangeVersion then pins the
        /// view to the plan's version, which ColumnIsEmpty and StringsIsEmpty compare references
        /// against.
        /// </summary>
        void RebuildMediaGridView()
        {
            var mediaGrid = new MediaGrid(_component, _mediaplan.Network);
            _mediaGridView = MediaGridView.Build(mediaGrid,
                _mediaplan, this, _mediaplan.BeginDate, _mediaplan.EndDate);
            _mediaGridView.MediaGridViewType = MediaGridView.MediaGridType.MediaplanGrid;

            ChangeVersion(_mediaplan.Version);

        }

        public MediaPlanner.ObjectModel.MediaPlan Mediaplan
        {
            get { return _mediaplan; }
        }

        /// <summary>
        /// GetTable reads this to skip time-slot rows that have no spot of this plan and version
        /// anywhere in the plan's dates. It is exchanged with templates as "can_hide_strings".
        /// </summary>
        public bool HideEmptyCells { get; set; }

        /// <summary>
        /// GetTable reads this to skip day columns that have no spot of this plan and version. It
        /// is set from the template field "can_hide_columns".
        /// </summary>
        public bool HideEmptyRows { get; set; }

        /// <summary>
        /// When true, GetTable adds a Discounts table for each period and spot type, plus the
        /// discounts-grid tariff table.
        /// </summary>
        public bool ShowDiscounts { get; set; }

        /// <summary>
        /// When true, GetTable keeps only days in the month of BeginDate. Later months still get
        /// their year and month nodes, the summary header captions and one row per slot, but no day
        /// cells, so their totals stay zero.
        /// </summary>
        public bool ShowOneMonthOnly { get; set; }

        /// <summary>
        /// When false, the inforoll table is still built but never attached to the document, so it
        /// is absent from the output.
        /// </summary>
        public bool ShowRollInfo { get; set; }


        /// <summary>
        /// Sets the view's current version and its version range to the same single version, so
        /// only that version is shown and filtered on.
        /// </summary>
        public void ChangeVersion(int version)
        {
            _mediaGridView.CurrentVersion = version; //установить версию в медиаплане
            _mediaGridView.SetVersionRange(version, version);    //установить версию в рабочей таблице
        }

        /// <summary>
        /// Stores the schedule on the plan and, once it exists, on the tariffication object, then
        /// recomputes the cached names and count. Example: a federal schedule whose items are local
        /// A and B plus a federal entry gives names "A; B" and count 2. A local schedule gives its
        /// own name and count 1.
        /// </summary>
        public void SetSchedule(MediaPlanner.ObjectModel.Schedule schedule)
        {
            _mediaplan.Schedule = schedule;

            if (_tariffication != null)
            {
                _tariffication.Schedule = schedule;
            }

            // A federal schedule with no local items gives empty joined strings, and Math.Max
            // keeps the count at 1.
            _schedulesNames = _mediaplan.Schedule.IsFederalSchedule ? string.Join("; ",
                _mediaplan.ScheduleItems.Where(x => x.IsFederalSchedule == false).Select(x => x.Name)) : _mediaplan.Schedule.Name;

            _schedulesUserNames = _mediaplan.Schedule.IsFederalSchedule ? string.Join("; ",
                _mediaplan.ScheduleItems.Where(x => x.IsFederalSchedule == false).Select(x => x.UserName)) : _mediaplan.Schedule.UserName;

            _schedulesCount = _mediaplan.Schedule.IsFederalSchedule ?
                Math.Max(_mediaplan.ScheduleItems.Count(x => x.IsFederalSchedule == false), 1) : 1;

            // This string depends on whether the plan has schedule items at all, not on the
            // schedule type. Any items give the joined local names, which are empty if every item
            // is federal. No items give the schedule's own name.
            _allSchedulesNames = _mediaplan.ScheduleItems.Count > 0 ? string.Join("; ", _mediaplan.ScheduleItems.Where(x => x.IsFederalSchedule == false)
               .Select(x => x.Name)) : _mediaplan.Schedule.Name;
        }

        public MediaPlanner.ObjectModel.Phonogram GetPhonogram(int number)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Pure cost of one block as computed by the tariffication object, with its second argument
        /// set to false.
        /// </summary>
        public decimal GetBlockPureCost(GridBlock block)
        {
            return _tariffication.GetBlockPureCost(block, false);
        }

        /// <summary>
        /// Windows API import; its result feeds the CultureInfo created in Init.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern int GetUserDefaultLCID();


        /// <summary>
        /// Resolves one named template field and returns null for unknown keys. Every call first
        /// makes sure the position cache is loaded and counts released and not-released positions
        /// from it, even for keys that don't use the counts. Some text values go through
        /// SecurityElement.Escape, which replaces the five XML special characters with entities.
        /// Others, such as covenantee, brand and description, are returned exactly as stored.
        /// </summary>
        public string GetValue(string key)
        {
            DateTime dateFrom = _mediaplan.BeginDate;
            DateTime dateTo = _mediaplan.EndDate;

            int totalReleasedPhonogramsCount = 0;
            int totalNotReleasedPhonogramsCount = 0;
            int totalPhonogramsCount = 0;

            const string NumberFormat = "N2";

            // Loaded once per instance, so the schedule, plan id and version at this moment decide
            // what the cache holds.
            if (null == _positionsCache)
            {
                _positionsCache = _component.DataAccessor.GetPositions(
                    _mediaplan.Schedule.Id, _mediaplan.Id, _mediaplan.Version);
            }

            // A position whose Released is null counts toward neither total. Example: statuses
            // true, false, null and true give 2 released, 1 not released and 3 in total.
            foreach (PositionAttribute pos in _positionsCache)
            {
                if (pos.Released != null)
                {
                    if (pos.Released.Value)
                    {
                        ++totalReleasedPhonogramsCount;
                    }
                    else
                    {
                        ++totalNotReleasedPhonogramsCount;
                    }
                }
            }

            totalPhonogramsCount = totalReleasedPhonogramsCount + totalNotReleasedPhonogramsCount;

            switch (key)
            {
                case "brand":
                    return _mediaplan.Schedule.Name;
                case "manager":
                    return _mediaplan.Covenantee.ResponsibleManager.FullName;
                case "order-num":
                    return SecurityElement.Escape(_mediaplan.Name);
                case "covenantee":
                    return _mediaplan.Covenantee.Name;
                case "payer":
                    // Uses the plan's own organization first. If there is none, it falls back to
                    // the covenantee's default organization from the data accessor, and if that is
                    // missing too, to an empty string.
                    if (_mediaplan.Organization != null)
                    {
                        return _mediaplan.Organization.Name;
                    }
                    else
                    {
                        var defaultOrganization = _component.DataAccessor.GetDefaultOrganization(_mediaplan.Covenantee);
                        if (defaultOrganization != null)
                        {
                            return defaultOrganization.Name;
                        }
                        else
                        {
                            return string.Empty;
                        }
                    }
                case "from-date":
                    return dateFrom.ToShortDateString();
                case "to-date":
                    return dateTo.ToShortDateString();
                case "released-count":
                    // The end passed is midnight of the day after EndDate, so the whole last day
                    // lies inside the range given to GetPhonogramsCount; the plan's current
                    // version is used.
                    return MediaGridView.GetPhonogramsCount(_mediaplan, _component,
                        dateFrom.Date, dateTo.Date.AddDays(1), _mediaplan.Version).ToString();
                case "sum-released-count":
                    // Same date range as released-count, but with version 1 instead of the plan's
                    // current version.
                    return MediaGridView.GetPhonogramsCount(_mediaplan, _component,
                        dateFrom.Date, dateTo.Date.AddDays(1), 1).ToString();
                case "bonus-count":
                    // The flag is on only for this count and is reset right after, so later
                    // tariffication calls run with it off.
                    _tariffication.CountReleasedOnly = true;
                    int bonus_count = _tariffication.GetBonusCount();
                    _tariffication.CountReleasedOnly = false;
                    return bonus_count.ToString();
                case "image-path":
                    return GetImagePath();
                case "schedule":
                    return _schedulesNames;
                case "all_schedules":
                    return _allSchedulesNames;
                case "schedule_user_names":
                    return _schedulesUserNames;
                case "vat-size":
                    {
                        // Gives the coefficient when VAT is enabled and 0 otherwise, formatted "F"
                        // in the user culture. For example, 0.2 prints as 0.20 in a culture with
                        // two decimal digits and a dot separator.
                        decimal vat = _component.Settings.VatEnabled ? _component.Settings.VatCoeff : 0;
                        return vat.ToString(@"F", _localCulture);
                    }
                case "is-multi-local":
                    {
                        // Lower-case "true" or "false" text, unlike the capitalised output of
                        // bool.ToString.
                        return _mediaplan.Schedule.IsFederalSchedule ? "true" : "false";
                    }
                case "network":
                    return SecurityElement.Escape(_mediaplan.Network.Name);
                case "schedule_user_name":
                    return _mediaplan.Schedule.UserName;
                case "media-plan":
                    return SecurityElement.Escape(_mediaplan.Name);
                case "total-phonograms":
                    return totalPhonogramsCount.ToString();
                case "total-released":
                    return totalReleasedPhonogramsCount.ToString();
                case "total-not-released":
                    return totalNotReleasedPhonogramsCount.ToString();
                case "releases-cost":
                    {
                        // A null released cost is reported as 0.00. N2 adds group separators and
                        // uses the current thread culture, not _localCulture.
                        decimal releasedCost = _mediaplan.ReleasedCost ?? 0;
                        return releasedCost.ToString(NumberFormat);
                    }
                case "can_hide_strings":
                    // Flags are sent as 1 or 0, the same encoding UpdateWindowParams reads back.
                    return Convert.ToInt32(HideEmptyCells).ToString();
                case "show_discounts":
                    return Convert.ToInt32(ShowDiscounts).ToString();
                case "description":
                    return _mediaplan.Description;
                case "show_only_month":
                    return Convert.ToInt32(ShowOneMonthOnly).ToString();
                case "total-after-max-discount":
                    {
                        // Detailed cost over all phonograms (a null list), using the plan's
                        // current dates and the tariffication object's current schedule.
                        Tariffication.DetailedCost cost = _tariffication.GetDetailedCost(null);
                        return cost.Cost.AfterMaxDiscount.ToString(
                            @"F", _localCulture);
                    }
                default:
                    return null;
            }
        }

        /// <summary>
        /// Builds the whole report data set as one XmlDocument, returned under an empty-string key.
        /// Under the root it appends, in order: an unnamed table of year and month sections with a
        /// slot-by-day grid and per-row totals; the aircertif list of placed spots; the fullgrid
        /// table of per-cell spot and cost details; the inforoll table (attached only when
        /// ShowRollInfo is set); and the infotyperoll table. When ShowDiscounts is set, it also
        /// adds the Discounts tables and the discounts-grid tariff table.
        /// </summary>
        public Dictionary<string, XmlDocument> GetTable()
        {
            DateTime dateFrom = _mediaplan.BeginDate;
            DateTime dateTo = _mediaplan.EndDate;

            XmlDocument doc = new XmlDocument();

            // The root element binds the tractt prefix to the report-template namespace. The
            // report-data elements below are created with that qualified name and an empty
            // namespace argument.
            XmlElement docEl = doc.CreateElement(@"tractt:tract-data", @"urn:www.tract.ru:solrovan2:report-template");
            doc.AppendChild(docEl);

            XmlElement dataEl = doc.CreateElement(@"tractt:report-data", string.Empty);
            docEl.AppendChild(dataEl);

            TimeSpan timespan = dateTo - dateFrom;
            int allDays = timespan.Days + 1;

            int columns_count = allDays;
            if (_mediaGridView.ColumnsCount < columns_count)
            {
                columns_count = _mediaGridView.ColumnsCount;
            }

            decimal totalCost = 0;

            DateTime dt = dateFrom;
            DateTime endDate = dateTo;

            // Total of the report-visible discount percentages, applied below to each row's cost
            // and one-second cost.
            decimal ds = GetDiscount();

            // Column offset of the current month section. The grid column for day dt+i is
            // addressed as i + colMax, so column 0 is the plan's first day.
            int colMax = 0;

            // Each pass handles one calendar month. Example: for 20 January to 10 February, the
            // first pass covers 12 days (columns 0 to 11). With colMax then 12 and dt on 1
            // February, the second pass covers 10 days (columns 12 to 21).
            while (dt <= endDate)
            {
                // Days from dt to the end of its month or to endDate, whichever comes first; a
                // count of zero or less ends the loop.
                int days = GetAllowDays(dt, endDate);

                if (days <= 0)
                {
                    break;
                }

                // A new year node is created on every pass, so a plan crossing months gets one
                // year element per month rather than one per year. The month node records the day
                // count and the year as attributes.
                XmlNode node_layout = CreateAttributedElement(doc, "year", "value", dt.Year.ToString());
                XmlNode node_set = CreateAttributedElement(doc, "month", "value", dt.Month.ToString());
                CreateAttribute(doc, node_set, "days_count", days.ToString());
                CreateAttribute(doc, node_set, "year", dt.Year.ToString());

                // Header row: a time caption, one day column per shown date, then nine fixed
                // summary captions. Their order must match the values appended to each data row
                // below.
                XmlNode node_row = doc.CreateNode(XmlNodeType.Element, "row", "urn:www.tract.ru:solrovan2:report-template");
                node_row.AppendChild(ReportHelper.CreateColumn(doc, "time", Resources.Str_TimeDate));
                for (int i = 0; i != days; i++)
                {
                    DateTime workingDate = dt.AddDays(i);

                    // These skip rules must match the ones in the data loop below, or the header's
                    // day columns would stop lining up with the data cells.
                    if (ShowOneMonthOnly && workingDate.Month != dateFrom.Month)
                        continue;

                    if (HideEmptyRows && ColumnIsEmpty(_mediaGridView, workingDate))
                        continue;

                    XmlNode colValue = ReportHelper.CreateColumn(doc, "day", workingDate.ToShortDateString());
                    CreateAttribute(doc, colValue, "day_of_week", ((int)workingDate.DayOfWeek).ToString());
                    CreateAttribute(doc, colValue, "month", workingDate.Month.ToString());
                    CreateAttribute(doc, colValue, "day", workingDate.Day.ToString());
                    node_row.AppendChild(colValue);
                }
                node_row.AppendChild(ReportHelper.CreateColumn(doc, "translation-count", Resources.Str_TranslationCount));
                node_row.AppendChild(ReportHelper.CreateColumn(doc, "durations", Resources.Str_TrailersDuration));
                node_row.AppendChild(ReportHelper.CreateColumn(doc, "translation-price", Resources.Str_TranslationPrice));
                node_row.AppendChild(ReportHelper.CreateColumn(doc, "total", Resources.Str_Total));
                node_row.AppendChild(ReportHelper.CreateColumn(doc, "nds", Resources.Str_VAT));
                node_row.AppendChild(ReportHelper.CreateColumn(doc, "total-with-nds", Resources.Str_TotalWithVAT));
                node_row.AppendChild(ReportHelper.CreateColumn(doc, "one-sec-cost", Resources.Str_OneSecondCost));
                node_row.AppendChild(ReportHelper.CreateColumn(doc, "discount-one-sec-cost", Resources.Str_DiscountSecondCost));
                node_row.AppendChild(ReportHelper.CreateColumn(doc, "discount-total", Resources.Str_DiscountTotal));

                node_set.AppendChild(node_row);
                // One data row per grid time slot; the RowsCount check stops the loop if Rows
                // holds more entries than the view reports.
                for (int r = 0; r != _mediaGridView.Rows.Count; r++)
                {
                    if (_mediaGridView.RowsCount <= r) break;

                    // Row hiding checks the plan's whole date range, not only this month, so a
                    // slot with spots in any month is kept in every month section.
                    if (HideEmptyCells && StringsIsEmpty(_mediaGridView, dateFrom, dateTo, r))
                        continue;

                    XmlNode str_node = doc.CreateNode(XmlNodeType.Element, "row", "urn:www.tract.ru:solrovan2:report-template");
                    str_node.AppendChild(ReportHelper.CreateColumn(doc, "time", GetTimePeriod(r)));
                    decimal stringCost = 0;
                    int stringDuration = 0;
                    decimal translationCount = 0;
                    decimal vat = 0;
                    decimal totalWithVat = 0;
                    // The base cost of the row's hour, from the last day whose spots have one.
                    decimal oneSecondCost = 0;

                    for (int i = 0; i != days; i++)
                    {
                        // Stops once the column index runs past the grid, which happens when the
                        // grid has fewer columns than the plan has days.
                        if (_mediaGridView.RowsCount <= r || _mediaGridView.ColumnsCount <= i + colMax) break;

                        DateTime column_date = dt.AddDays(i);

                        if (ShowOneMonthOnly && column_date.Month != dateFrom.Month)
                            continue;

                        if (HideEmptyRows && ColumnIsEmpty(_mediaGridView, column_date))
                            continue;

                        // The block is null for an empty cell. GetBlockInfo then returns empty
                        // strings and zero counts, so the day node still appears, with an empty
                        // duration.
                        GridBlock grid_spot = _mediaGridView.GetBlock(i + colMax, r);
                        BlockInfo block_info = GetBlockInfo(grid_spot);
                        stringDuration += block_info.iDuration;
                        translationCount += block_info.TranslationCount;
                        if (block_info.OneSecondCost != 0)
                            oneSecondCost = block_info.OneSecondCost;

                        // The cell text is the comma list of plan numbers, and the duration
                        // attribute is the matching comma list of durations, both from
                        // GetBlockInfo.
                        XmlNode trailers_node = CreateAttributedElement(doc, "day", "duration", block_info.sDuration);
                        if (grid_spot != null)
                        {
                            CreateAttribute(doc, trailers_node, "day_of_week", ((int)grid_spot.Date.DayOfWeek).ToString());
                            // True when at least one reference in the block is at the plan's
                            // version, has parameters for the current schedule, and is marked as a
                            // bonus.
                            bool oneSpotIsBonus = grid_spot.Phonograms.Any(x => x.Version == _mediaplan.Version && x.ContainsParam(_mediaplan.Schedule.Id)
                                && x[_mediaplan.Schedule.Id].Bonus == true);
                            CreateAttribute(doc, trailers_node, "one_of_spot_is_bonus", oneSpotIsBonus.ToString());
                        }

                        trailers_node.InnerText = block_info.sTrailers;
                        str_node.AppendChild(trailers_node);

                        // Only shown columns add to the row cost, so with ShowOneMonthOnly the
                        // totals cover only days in the first month.
                        stringCost += _mediaGridView.GetCost(r, i + colMax);
                    }

                    // VAT per row. Example: a cost of 1000 with VatCoeff 0.2 gives VAT 200 and
                    // 1200 with VAT. With VAT disabled, both totals equal the cost.
                    if (_component.Settings.VatEnabled)
                    {
                        vat = stringCost * _component.Settings.VatCoeff;
                    }
                    else
                    {
                        vat = 0;
                    }

                    totalWithVat = stringCost + vat;

                    // A dash replaces the spot count and the price per spot when the row has no
                    // spots; the guard below also keeps the division from dividing by zero.
                    str_node.AppendChild(ReportHelper.CreateColumn(doc, "translation-count",
                        (translationCount == 0) ? "-" : translationCount.ToString()));
                    str_node.AppendChild(ReportHelper.CreateColumn(doc, "durations", stringDuration.ToString()));
                    decimal translationPrice = 0;
                    // Average price per spot: a cost of 1000 over 4 spots gives 250.00.
                    if (translationCount > 0)
                        translationPrice = stringCost / translationCount;
                    str_node.AppendChild(ReportHelper.CreateColumn(doc, "translation-price", (translationCount == 0) ? "-" : translationPrice.ToString(@"F", _localCulture)));
                    str_node.AppendChild(ReportHelper.CreateColumn(doc, "total", stringCost.ToString(@"F", _localCulture)));
                    str_node.AppendChild(ReportHelper.CreateColumn(doc, "nds", vat.ToString(@"F", _localCulture)));
                    str_node.AppendChild(ReportHelper.CreateColumn(doc, "total-with-nds", totalWithVat.ToString(@"F", _localCulture)));
                    // Both one-second figures use three decimals in the current thread culture.
                    // The discounted one treats ds as a percentage, so 2.500 with ds 10 becomes
                    // 2.250.
                    str_node.AppendChild(ReportHelper.CreateColumn(doc, "one-sec-cost", string.Format(@"{0:0.000}", oneSecondCost)));
                    str_node.AppendChild(ReportHelper.CreateColumn(doc, "discount-one-sec-cost", string.Format(@"{0:0.000}", oneSecondCost - (oneSecondCost * ds / 100))));
                    // Same percentage applied to the row cost: 1000 with ds 10 gives 900.00.
                    decimal discount_total = stringCost - (stringCost * ds / 100);
                    str_node.AppendChild(ReportHelper.CreateColumn(doc, "discount-total", discount_total.ToString(@"F", _localCulture)));

                    node_set.AppendChild(str_node);
                    totalCost += stringCost;
                }

                // Advances the offset by every day of the month, skipped days included, so the
                // next month starts at the correct grid column.
                colMax += days;

                node_layout.AppendChild(node_set);

                dataEl.AppendChild(node_layout);

                dt = dt.AddDays(days);

            }

            // The aircertif table. dataEl keeps pointing at it until the inforoll table is
            // created, and the spot loop further down fills it through that variable.
            dataEl = doc.CreateElement(@"tractt:report-data", string.Empty);
            dataEl.SetAttribute("tableName", "aircertif");
            docEl.AppendChild(dataEl);

            // The fullgrid table, filled by the next loop with one item per time slot.
            XmlElement rel_el = doc.CreateElement(@"tractt:report-data", string.Empty);
            rel_el.SetAttribute("tableName", "fullgrid");
            docEl.AppendChild(rel_el);  

            // The outer loop walks columns, and after the first column whose pass produced any
            // item it stops, so all fullgrid rows come from that one pass over the slots. A slot
            // whose block in that column is null is looked up in later columns. A slot for which
            // HasBlock is false in that column gets no row.
            bool parsed = false;
            GetAllowDays(dt, endDate);
            for (int k = 0; k < _mediaGridView.ColumnsCount; k++)
            {
                for (int j = 0; j < _mediaGridView.RowsCount; j++)
                {
                    if (_mediaGridView.HasBlock(k, j))
                    {
                        GridBlock grid_block = _mediaGridView.GetBlock(k, j);

                        if (grid_block == null) 
                        {
                            // zero hour
                            grid_block = TryToGetBlockInNextColumn(k + 1, j);
                        }

                        if (grid_block == null)
                        {

                            continue;
                        }

                        // Empty-slot hiding here uses the same whole-range test as the month grid.
                        if (HideEmptyCells)
                        {
                            if (StringsIsEmpty(_mediaGridView, dateFrom, dateTo, j)) continue;
                        }

                        XmlNode item_node = doc.CreateNode(XmlNodeType.Element, "item", "urn:www.tract.ru:solrovan2:report-template");
                        // The item's time comes from the block found for this slot, which may
                        // belong to a later day when the first column had none.
                        item_node.AppendChild(ReportHelper.CreateColumn(doc, "time", grid_block.DateTime.ToShortTimeString()));
                        item_node.AppendChild(ReportHelper.CreateColumn(doc, "timePeriod", GetTimePeriod(j)));

                        List<BlockInfo> blocks_info = new List<BlockInfo>();

                        XmlNode node_row = doc.CreateNode(XmlNodeType.Element, "row", "urn:www.tract.ru:solrovan2:report-template");
                        // Inner pass over every column of the slot. Each cell where HasBlock is
                        // true becomes a day node with block_exists, and its details also go into
                        // blocks_info for the cost totals below, as empty info when the block is
                        // null.
                        for (int g = 0; g < _mediaGridView.ColumnsCount; g++)
                        {
                            if (_mediaGridView.HasBlock(g, j))
                            {
                                GridBlock day_block = _mediaGridView.GetBlock(g, j);
                                BlockInfo day_block_info = GetBlockInfo(day_block);
                                blocks_info.Add(day_block_info);
                                XmlNode block_node = CreateAttributedElement(doc, "day", "block_exists", (day_block != null).ToString());
                                if (day_block != null)
                                {
                                    // The spots and duration attributes are parallel comma lists,
                                    // with one entry per spot of this plan and version.
                                    CreateAttribute(doc, block_node, "spots", day_block_info.sTrailers);
                                    CreateAttribute(doc, block_node, "duration", day_block_info.sDuration);
                                    CreateAttribute(doc, block_node, "day_of_week", ((int)day_block.Date.DayOfWeek).ToString());
                                    CreateAttribute(doc, block_node, "month", day_block.Date.Month.ToString());
                                    CreateAttribute(doc, block_node, "day", day_block.Date.Day.ToString());
                                    bool oneSpotIsBonus = day_block.Phonograms.Any(x => x.Version == _mediaplan.Version && x.ContainsParam(_mediaplan.Schedule.Id)
                                        && x[_mediaplan.Schedule.Id].Bonus == true);
                                    CreateAttribute(doc, block_node, "one_of_spot_is_bonus", oneSpotIsBonus.ToString());
                                    CreateAttribute(doc, block_node, "spot_type", day_block_info.sType);
                                    CreateAttribute(doc, block_node, "is_holiday", day_block_info.IsHoliday.ToString());

                                    // One spot_info child per spot, in the cell's order, labelled
                                    // with its plan number.
                                    foreach (Tuple<short, Tariffication.SpotCostInfo> tuple in day_block_info.Spots)
                                    {
                                        block_node.AppendChild(SerializeSpotCostInfo(doc, tuple.Item2, tuple.Item1));
                                    }
                                }

                                
                                node_row.AppendChild(block_node);
                            }
                        }

                        // computing cost info for the whole media plan line
                        XmlNode line_cost_info = doc.CreateNode(XmlNodeType.Element, "cost_info", "urn:www.tract.ru:solrovan2:report-template");
                        // Three accumulators over the whole slot row: all spots, bonus spots only,
                        // and one per plan number. A plan number that recurs on several days is
                        // summed into a single entry.
                        Tariffication.SpotCostInfo result_info = new Tariffication.SpotCostInfo();
                        Tariffication.SpotCostInfo result_bonus_only_info = new Tariffication.SpotCostInfo();
                        Dictionary<short, Tariffication.SpotCostInfo> separate_spots = new Dictionary<short, Tariffication.SpotCostInfo>();
                        foreach (BlockInfo block_info in blocks_info)
                        {
                            // enumerating spots in every media plan line "cell" 
                            foreach (KeyValuePair<short, Tariffication.SpotCostInfo> pair in block_info.SpotsCostInfo)
                            {
                                // The entry is created even when the spot's cost info is null, so
                                // every plan number seen gets a spot_info node, possibly with zero
                                // figures.
                                if (!separate_spots.ContainsKey(pair.Key)) 
                                {
                                    separate_spots[pair.Key] = new Tariffication.SpotCostInfo();
                                }

                                if (pair.Value != null)
                                {
                                    result_info.Cost += pair.Value.Cost;
                                    result_info.CostAfterDiscounts += pair.Value.CostAfterDiscounts;
                                    result_info.CostAfterDiscountsWithBonus += pair.Value.CostAfterDiscountsWithBonus;

                                    if (pair.Value.IsBonus)
                                    {
                                        result_bonus_only_info.Cost += pair.Value.Cost;
                                        result_bonus_only_info.CostAfterDiscounts += pair.Value.CostAfterDiscounts;
                                        result_bonus_only_info.CostAfterDiscountsWithBonus += pair.Value.CostAfterDiscountsWithBonus;
                                    }

                                    separate_spots[pair.Key].Cost += pair.Value.Cost;
                                    separate_spots[pair.Key].CostAfterDiscounts += pair.Value.CostAfterDiscounts;
                                    separate_spots[pair.Key].CostAfterDiscountsWithBonus += pair.Value.CostAfterDiscountsWithBonus;
                                }
                            }
                        }

                        // Writes the per-plan-number totals first, then the all-spot and
                        // bonus-only totals, each wrapped in its own column element.
                        foreach (KeyValuePair<short, Tariffication.SpotCostInfo> pair in separate_spots)
                        {
                            line_cost_info.AppendChild(SerializeSpotCostInfo(doc, pair.Value, pair.Key));
                        }

                        XmlNode node_result = ReportHelper.CreateColumn(doc, "spot_result_info", "");
                        node_result.AppendChild(SerializeSpotCostInfo(doc, result_info));
                        line_cost_info.AppendChild(node_result);

                        XmlNode node_result_bonus_only = ReportHelper.CreateColumn(doc, "bonus_spot_result_info", "");
                        node_result_bonus_only.AppendChild(SerializeSpotCostInfo(doc, result_bonus_only_info));
                        line_cost_info.AppendChild(node_result_bonus_only);

                        node_row.AppendChild(line_cost_info);

                        item_node.AppendChild(node_row);

                        rel_el.AppendChild(item_node);
                        parsed = true;
                    }
                }

                if (parsed)
                {
                    break;
                }
            }

            // Builds the aircertif spot list: every block inside the plan's dates and every
            // reference of this plan at its current version, in column-then-row order.
            for (int i = 0; i != _mediaGridView.ColumnsCount; i++)
            {
                for (int j = 0; j != _mediaGridView.RowsCount; j++)
                {
                    if (_mediaGridView.HasBlock(i, j))
                    {
                        GridBlock grid_block = _mediaGridView.GetBlock(i, j);
                        if (grid_block != null)
                        {
                            // The upper bound is the last second of the end day. An EndDate of 10
                            // February at midnight admits blocks up to 10 February 23:59:59.
                            if (grid_block.DateTime < dateFrom || grid_block.DateTime > dateTo.AddDays(1).AddSeconds(-1))
                            {
                                continue;
                            }

                            string timePeriod = GetTimePeriod(j);

                            foreach (ReferenceSet<Phonogram>.ReferenceItem ph_ref in grid_block.Phonograms)
                            {
                                Phonogram ph = ph_ref.Value;
                                if (ph != null && ph.MediaPlan.Id == _mediaplan.Id)
                                {
                                    // If the reference has a substitute local spot for the current
                                    // schedule with LocalSpotUsed set, the item describes the
                                    // substitute; otherwise it describes the reference's own spot.
                                    if (ph_ref.Version == _mediaplan.Version)
                                    {
                                        List<ReplacementSpot> replSpots = ph.SubstSpots;
                                        ReplacementSpot withSubstSpot = replSpots.Find(
                                            delegate(ReplacementSpot replSpot)
                                            {
                                                return
                                                    replSpot.ScheduleId == _mediaplan.Schedule.Id &&
                                                    replSpot.LocalSpotUsed;
                                            }
                                        );

                                        Phonogram mainSpot = (withSubstSpot != null ? withSubstSpot.Spot : ph);

                                        // The shown spot takes the reference's plan number. For a
                                        // substitute, this writes to the Phonogram object held by
                                        // the substitution.
                                        mainSpot.PlanNumber = ph.PlanNumber;

                                        // Position data (released flag, release date, placement
                                        // and bonus) is read from the reference at the schedule of
                                        // the spot actually shown.
                                        PositionAttribute posAttrib = ph_ref[mainSpot.CurrentSchedule.Id];

                                        bool? released = posAttrib.Released;
                                        DateTime? releaseDate = posAttrib.ReleaseDate;

                                        XmlNode item_node = doc.CreateNode(XmlNodeType.Element, "item", "urn:www.tract.ru:solrovan2:report-template");
                                        item_node.AppendChild(ReportHelper.CreateColumn(doc, "planDate", grid_block.DateTime.ToShortDateString() + " " + grid_block.DateTime.ToLongTimeString()));
                                        item_node.AppendChild(ReportHelper.CreateColumn(doc, "blockType", System.Convert.ToInt32(grid_block.Type).ToString()));
                                        item_node.AppendChild(ReportHelper.CreateColumn(doc, "day", grid_block.DateTime.Day.ToString()));
                                        item_node.AppendChild(ReportHelper.CreateColumn(doc, "month", grid_block.DateTime.Month.ToString()));
                                        item_node.AppendChild(ReportHelper.CreateColumn(doc, "time", grid_block.DateTime.ToShortTimeString()));
                                        item_node.AppendChild(ReportHelper.CreateColumn(doc, "roll", SecurityElement.Escape(mainSpot.Text)));
                                        item_node.AppendChild(ReportHelper.CreateColumn(doc, "rollNumber", mainSpot.PlanNumber.ToString()));
                                        // Uses the DDB_ID when present and the plan number
                                        // otherwise, the same rule as roll-id in the inforoll
                                        // table.
                                        item_node.AppendChild(ReportHelper.CreateColumn(doc, "rollID", mainSpot.DDB_ID != null ? mainSpot.DDB_ID.ToString() : mainSpot.PlanNumber.ToString()));
                                        item_node.AppendChild(ReportHelper.CreateColumn(doc, "rollRuntime", mainSpot.Duration.ToString()));
                                        item_node.AppendChild(ReportHelper.CreateColumn(doc, "rollPlacementName", MediaPlannerUtils.PlacementMethodToString(posAttrib.Placement)));
                                        item_node.AppendChild(ReportHelper.CreateColumn(doc, "rollPlacementType", System.Convert.ToInt32(posAttrib.Placement).ToString()));
                                        // An unknown bonus is written as 0; otherwise 1 or 0.
                                        item_node.AppendChild(ReportHelper.CreateColumn(doc, "bonus", posAttrib.Bonus == null ? "0" : (System.Convert.ToInt32(posAttrib.Bonus.Value).ToString())));
                                        item_node.AppendChild(ReportHelper.CreateColumn(doc, "covenantee", _mediaplan.Covenantee.Name));
                                        item_node.AppendChild(ReportHelper.CreateColumn(doc, "mediaplan", SecurityElement.Escape(_mediaplan.Name)));
                                        item_node.AppendChild(ReportHelper.CreateColumn(doc, "network", SecurityElement.Escape(_mediaplan.Network.Name)));
                                        item_node.AppendChild(ReportHelper.CreateColumn(doc, "schedule", SecurityElement.Escape(_schedulesNames)));
                                        // Writes the literal text null when the released flag is
                                        // unknown, otherwise True or False from bool.ToString.
                                        item_node.AppendChild(ReportHelper.CreateColumn(doc, "released", (released == null) ? "null" : released.ToString()));
                                        // Only the release's time of day is written, in the
                                        // current culture's long time format.
                                        item_node.AppendChild(ReportHelper.CreateColumn(doc, "releasedDate", (releaseDate != null) ? releaseDate.Value.ToLongTimeString() : ""));
                                        item_node.AppendChild(ReportHelper.CreateColumn(doc, "releaseType", mainSpot.Type.ToString()));
                                        item_node.AppendChild(ReportHelper.CreateColumn(doc, "timePeriod", timePeriod));

                                        dataEl.AppendChild(item_node);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // New inforoll element. From here on dataEl refers to it, so the aircertif loop above
            // must stay before this assignment.
            dataEl = doc.CreateElement(@"tractt:report-data", string.Empty);
            dataEl.SetAttribute("tableName", "inforoll");
            if (ShowRollInfo)
                docEl.AppendChild(dataEl);

            int selectedSchedId = _mediaplan.Schedule.Id;

            // One item per phonogram, or one per substitute local spot it has for the selected
            // schedule. With substitutes, the federal phonogram is passed as federalSpot and the
            // substitute as the spot described.
            foreach (Phonogram ph in _mediaplan.Phonograms)
            {
                List<ReplacementSpot> replSpots = ph.SubstSpots;

                List<ReplacementSpot> withSubstSpots = replSpots.FindAll(delegate(ReplacementSpot spot)
                {
                    return spot.ScheduleId == selectedSchedId && spot.LocalSpotUsed;
                });

                if (withSubstSpots.Count == 0)
                {
                    AppentRollInfo(_mediaGridView, doc, dataEl, null, ph, selectedSchedId);
                }

                foreach (ReplacementSpot spot in withSubstSpots)
                {
                    AppentRollInfo(_mediaGridView, doc, dataEl, ph, spot.Spot, spot.ScheduleId);
                }
            }

            // Lists every spot type the plan uses, with its id and display text.
            dataEl = doc.CreateElement(@"tractt:report-data", string.Empty);
            dataEl.SetAttribute("tableName", "infotyperoll");
            docEl.AppendChild(dataEl);

            foreach (SpotShowType ph_type in _mediaplan.PhonogramTypes)
            {
                AppentRollTypeInfo(doc, dataEl, ph_type);
            }

            decimal cost = 0;


            // Discount section. The periods are the whole plan, each month, and one whole-plan
            // entry per spot type. For each period the plan's dates are narrowed, costs come from
            // the tariffication object, and a table of amount, discount and VAT rows is written.
            if (ShowDiscounts)
            {
                DateTime full_begin = Mediaplan.BeginDate;
                DateTime full_end = Mediaplan.EndDate;

                // The whole-plan period plus one per month; see GetSeparatePeriods.
                List<SeparateItem> priods = GetSeparatePeriods();

                foreach (Phonogram ph in Mediaplan.Phonograms)
                {
                    // Adds one whole-plan period per spot type, using the first phonogram met of
                    // that type. Its table carries period cmn and the type's id.
                    if (!priods.Exists(x => x.Phonogram != null && x.Phonogram.Type.Id == ph.Type.Id))
                        priods.Add(new SeparateItem() { Begin = full_begin, End = full_end, Phonogram = ph });
                }

                foreach (SeparateItem period in priods)
                {
                    XmlElement elem = doc.CreateElement("tractt:report-data", string.Empty);

                    XmlAttribute id_attrib = doc.CreateAttribute("tableName");
                    id_attrib.Value = "Discounts";

                    XmlAttribute period_attrib = doc.CreateAttribute("period");
                    period_attrib.Value = period.PeriodId;

                    XmlAttribute roll_type_attrib = doc.CreateAttribute("roll_type_id");
                    roll_type_attrib.Value = period.PhTypeId;
						
                    elem.Attributes.Append(id_attrib);
                    elem.Attributes.Append(period_attrib);
                    elem.Attributes.Append(roll_type_attrib);
                    docEl.AppendChild(elem);

                    // The plan's dates are narrowed to this period here and only put back after
                    // the whole loop, from full_begin and full_end.
                    Mediaplan.BeginDate = period.Begin;
                    Mediaplan.EndDate = period.End;

                    // A single-phonogram list limits costing to that phonogram's entry; null costs
                    // all phonograms.
                    List<Phonogram> separatePhonogram = period.Phonogram != null ? new List<Phonogram>(new Phonogram[] { period.Phonogram }) : null;
                    Tariffication.DetailedCost sumCost = _tariffication.GetDetailedCost(separatePhonogram);

                    decimal cost_without_max_discount = 0;
                    decimal cost_after_max_discount = 0;
                    // For a federal schedule, the totals are summed over each local schedule item
                    // by pointing the tariffication object at each in turn. Its original schedule
                    // is then restored so later calls cost against it again. Example: local costs
                    // after maximum discount of 400 and 600 give 1000.
                    if (_mediaplan.Schedule.IsFederalSchedule)
                    {
                        Schedule buf_sched = _tariffication.Schedule;

                        _ = _mediaplan.TariffScale;                        

                        foreach (Schedule sch in _mediaplan.ScheduleItems)
                        {
                            if (!sch.IsFederalSchedule)
                            {
                                _tariffication.Schedule = sch;
                                Tariffication.DetailedCost detCost = _tariffication.GetDetailedCost(separatePhonogram);
                                cost_without_max_discount += detCost.FullCost.Pure;
                                cost_after_max_discount += detCost.Cost.AfterMaxDiscount;
                            }
                        }
                        _tariffication.Schedule = buf_sched;

                        cost = cost_after_max_discount;
                    }
                    else
                    {
                        // For a local schedule, the full pure cost goes into the first row, and
                        // cost is set from AfterMaxDiscount further down.
                        cost_without_max_discount = sumCost.FullCost.Pure;
                    }

                    XmlElement rowbase = doc.CreateElement("item", "urn:www.tract.ru:solrovan2:report-template");
                    // First row of every period table: the item count and the cost before
                    // discounts.
                    rowbase.AppendChild(ReportHelper.CreateColumn(doc, "discount-name", Resources.Str_Amount));
                    rowbase.AppendChild(ReportHelper.CreateColumn(doc, "discount-value", string.Empty));
                    rowbase.AppendChild(ReportHelper.CreateColumn(doc, "discount-count", sumCost.FullItemsCount.ToString()));
                    rowbase.AppendChild(ReportHelper.CreateColumn(doc, "total", cost_without_max_discount.ToString(@"F", _localCulture)));

                    elem.AppendChild(rowbase);

                    // A federal plan gets one more fixed row with the summed cost after discounts,
                    // instead of the detailed breakdown.
                    if (_mediaplan.Schedule.IsFederalSchedule)
                    {
                        rowbase = doc.CreateElement("item", "urn:www.tract.ru:solrovan2:report-template");
                        rowbase.AppendChild(ReportHelper.CreateColumn(doc, "discount-name", "Сумма со скидкой"));
                        rowbase.AppendChild(ReportHelper.CreateColumn(doc, "discount-value", string.Empty));
                        rowbase.AppendChild(ReportHelper.CreateColumn(doc, "discount-count", sumCost.FullItemsCount.ToString()));
                        rowbase.AppendChild(ReportHelper.CreateColumn(doc, "total", cost_after_max_discount.ToString(@"F", _localCulture)));

                        elem.AppendChild(rowbase);
                    }
                    else
                    {

                        // Spot discounts whose percentage is effectively zero (absolute value at
                        // most 0.0000001) are left out. Each remaining row shows the discount
                        // value and its cost impact.
                        foreach (Tariffication.DiscountStatistics dsc in 
                            sumCost.SpotDiscounts.Where(d => Math.Abs(d.ValuePercent) > 0.0000001))
                        {
                            rowbase = doc.CreateElement("item", "urn:www.tract.ru:solrovan2:report-template");
                            rowbase.AppendChild(ReportHelper.CreateColumn(doc, "discount-name", dsc.Name));
                            rowbase.AppendChild(ReportHelper.CreateColumn(doc, "discount-value", dsc.GetDiscountValueString(_localCulture)));
                            rowbase.AppendChild(ReportHelper.CreateColumn(doc, "discount-count", dsc.ItemsCount.ToString()));
                            rowbase.AppendChild(ReportHelper.CreateColumn(doc, "total", dsc.GetCostImpactString(_localCulture)));

                            elem.AppendChild(rowbase);
                        }

                        // Subtotal before volume discounts. Its count sums ItemsCount over all
                        // spot discounts, including the near-zero ones filtered out above.
                        rowbase = doc.CreateElement("item", "urn:www.tract.ru:solrovan2:report-template");
                        rowbase.AppendChild(ReportHelper.CreateColumn(doc, "discount-name", "Итого без скидок за объём"));
                        rowbase.AppendChild(ReportHelper.CreateColumn(doc, "discount-value", string.Empty));
                        rowbase.AppendChild(ReportHelper.CreateColumn(doc, "discount-count",
                            sumCost.SpotDiscounts.Sum(x => x.ItemsCount).ToString()));
                        rowbase.AppendChild(ReportHelper.CreateColumn(doc, "total",
                            sumCost.Cost.AfterSpecialDiscounts.ToString(@"F", _localCulture)));

                        elem.AppendChild(rowbase);

                        // volume discounts
                        foreach (Tariffication.DiscountStatistics dsc in 
                            sumCost.VolumeDiscounts.Where(d => Math.Abs(d.ValuePercent) > 0.0000001))
                        {
                            rowbase = doc.CreateElement("item", "urn:www.tract.ru:solrovan2:report-template");
                            rowbase.AppendChild(ReportHelper.CreateColumn(doc, "discount-name", dsc.Name));
                            rowbase.AppendChild(ReportHelper.CreateColumn(doc, "discount-value", dsc.GetDiscountValueString(_localCulture)));
                            rowbase.AppendChild(ReportHelper.CreateColumn(doc, "discount-count", sumCost.FullItemsCount.ToString()));
                            rowbase.AppendChild(ReportHelper.CreateColumn(doc, "total", "*"));

                            elem.AppendChild(rowbase);
                        }

                        rowbase = doc.CreateElement("item", "urn:www.tract.ru:solrovan2:report-template");
                        rowbase.AppendChild(ReportHelper.CreateColumn(doc, "discount-name", "Итого с учетом скидок за объем"));
                        rowbase.AppendChild(ReportHelper.CreateColumn(doc, "discount-value", string.Empty));
                        rowbase.AppendChild(ReportHelper.CreateColumn(doc, "discount-count", sumCost.FullItemsCount.ToString()));
                        rowbase.AppendChild(ReportHelper.CreateColumn(doc, "total",
                            sumCost.Cost.AfterVolumeDiscounts.ToString(@"F", _localCulture)));

                        elem.AppendChild(rowbase);

                        rowbase = doc.CreateElement("item", "urn:www.tract.ru:solrovan2:report-template");
                        rowbase.AppendChild(ReportHelper.CreateColumn(doc, "discount-name", "Итого с учетом максимальной скидки"));
                        rowbase.AppendChild(ReportHelper.CreateColumn(doc, "discount-value", string.Empty));
                        rowbase.AppendChild(ReportHelper.CreateColumn(doc, "discount-count", sumCost.FullItemsCount.ToString()));
                        rowbase.AppendChild(ReportHelper.CreateColumn(doc, "total",
                            sumCost.Cost.AfterMaxDiscount.ToString(@"F", _localCulture)));

                        elem.AppendChild(rowbase);

                        cost = sumCost.Cost.AfterMaxDiscount;
                    }

                    // The VAT rows use whichever cost the branch above set. Example: a cost of
                    // 1000 and coefficient 0.2 give rows of 1000.00, 200.00 and 1200.00.
                    if (_component.Settings.VatEnabled)
                    {
                        rowbase = doc.CreateElement("item", "urn:www.tract.ru:solrovan2:report-template");
                        rowbase.AppendChild(ReportHelper.CreateColumn(doc, "discount-name", Resources.Str_TotalWithoutVAT));
                        rowbase.AppendChild(ReportHelper.CreateColumn(doc, "discount-value", 0.ToString()));
                        rowbase.AppendChild(ReportHelper.CreateColumn(doc, "total", cost.ToString(@"F", _localCulture)));

                        elem.AppendChild(rowbase);

                        rowbase = doc.CreateElement("item", "urn:www.tract.ru:solrovan2:report-template");
                        rowbase.AppendChild(ReportHelper.CreateColumn(doc, "discount-name", string.Format(@"{0} {1}%", Resources.Str_VAT, _component.Settings.VatValue)));
                        rowbase.AppendChild(ReportHelper.CreateColumn(doc, "discount-value", _component.Settings.VatValue.ToString()));
                        // VAT and the total with VAT are each rounded on their own with the
                        // configured precision and type. The total can therefore differ from cost
                        // plus rounded VAT by one rounding step.
                        decimal cstNds = Tariffication.Round(cost * _component.Settings.VatCoeff,
                                  _component.Settings.RoundPrecission, 
                                  _component.Settings.PrecissionType);
                        rowbase.AppendChild(ReportHelper.CreateColumn(doc, "total", cstNds.ToString(@"F", _localCulture)));

                        elem.AppendChild(rowbase);

                        rowbase = doc.CreateElement("item", "urn:www.tract.ru:solrovan2:report-template");
                        rowbase.AppendChild(ReportHelper.CreateColumn(
                            doc, "discount-name", Resources.Str_TotalWithVAT));
                        rowbase.AppendChild(ReportHelper.CreateColumn(doc, "discount-value", " - "));
                        decimal cstNdsTotal = Tariffication.Round((cost * (1 + _component.Settings.VatCoeff)),
                             _component.Settings.RoundPrecission,
                             _component.Settings.PrecissionType);
                        rowbase.AppendChild(ReportHelper.CreateColumn(doc, "total", cstNdsTotal.ToString(@"F", _localCulture)));

                        elem.AppendChild(rowbase);
                    }
                }

                // Restores the full plan dates after all periods, so everything after this point,
                // and later GetValue calls, see the full range again.
                Mediaplan.BeginDate = full_begin;
                Mediaplan.EndDate = full_end;

                // Tariff table: for every spot show type known to the component, its base costs
                // grouped by hour and then by day.
                XmlElement grid_subreport_node = doc.CreateElement("tractt:report-data", string.Empty);
                grid_subreport_node.SetAttribute("tableName", "discounts-grid");
                docEl.AppendChild(grid_subreport_node);

                List<BaseCost> costs = _mediaplan.TariffScale.BaseCosts;

                foreach (SpotShowType showType in _component.SpotShowTypes)
                {
                    XmlElement rowbase = doc.CreateElement("tariff-type-item", "urn:www.tract.ru:solrovan2:report-template");
                    rowbase.AppendChild(ReportHelper.CreateColumn(doc, "show-type-id", showType.ShowType.ToString()));
                    rowbase.AppendChild(ReportHelper.CreateColumn(doc, "show-type-name", showType.ToString()));

                    grid_subreport_node.AppendChild(rowbase);

                    // Base costs of this show type, sorted by hour. List.Sort is not stable, so
                    // entries that share an hour may come out in any order.
                    List<BaseCost> show_type_costs = costs.FindAll(
                        delegate(BaseCost x)
                        {
                            return x.ShowType == showType;
                        });

                    show_type_costs.Sort((baseCost1, baseCost2) => baseCost1.Hour.CompareTo(baseCost2.Hour));

                    if (show_type_costs.Count > 0)
                    {
                        // The tariff type of the lowest-hour cost stands for the whole show type.
                        BaseCost anchor_item = show_type_costs[0];
                        rowbase.AppendChild(ReportHelper.CreateColumn(doc, "scale-type-id", anchor_item.TariffType.Value.ToString()));
                        rowbase.AppendChild(ReportHelper.CreateColumn(doc, "scale-type-name", anchor_item.TariffType.ToString()));

                        //парсинг ступенчатого тарифа
                        if (anchor_item.TariffType == TariffScaleType.ForStepping)
                        {
                            // The step table for the plan's tariff scale; each item is a duration
                            // range and a ratio.
                            List<StepTariffingItem> stepTariffingList = _component.DataAccessor.GetStepTariffingList(_mediaplan.TariffScale.Id);

                            XmlNode ndStepScale = doc.CreateNode(XmlNodeType.Element, "step-scale", string.Empty);
                            foreach (StepTariffingItem stepItem in stepTariffingList)
                            {
                                XmlNode ndScaleItem = doc.CreateNode(XmlNodeType.Element, "scale-item", string.Empty);
                                ndScaleItem.AppendChild(ReportHelper.CreateColumn(doc, "min-duration", stepItem.MinDuration.ToString()));
                                ndScaleItem.AppendChild(ReportHelper.CreateColumn(doc, "max-duration", stepItem.MaxDuration.ToString()));
                                ndScaleItem.AppendChild(ReportHelper.CreateColumn(doc, "ratio", stepItem.Ratio.ToString()));
                                ndStepScale.AppendChild(ndScaleItem);
                            }

                            rowbase.AppendChild(ndStepScale);
                        }
                    }

                    // hour cost contains list of base costs
                    Dictionary<int, List<BaseCost>> hour_costs = new Dictionary<int, List<BaseCost>>();

                    // Groups by whole hour. Keys are added in sorted hour order, and the hour
                    // nodes are written in the dictionary's enumeration order.
                    foreach (BaseCost cst in show_type_costs)
                    {
                        if (!hour_costs.ContainsKey((int)cst.Hour))
                        {
                            hour_costs[(int)cst.Hour] = new List<BaseCost>();
                        }

                        hour_costs[(int)cst.Hour].Add(cst);
                    }

                    foreach (KeyValuePair<int, List<BaseCost>> pair in hour_costs)
                    {
                        XmlNode node_layout = CreateAttributedElement(doc, "hour", "value", pair.Key.ToString());
                        
                        foreach (BaseCost cst in pair.Value)
                        {
                            // The day entry's date, or empty when it has none; the type attribute
                            // holds the day's value and is_holiday its holiday flag.
                            XmlNode node_set = CreateAttributedElement(doc, "day", "value", cst.Day.DateTime == null ? "" : cst.Day.DateTime.Value.ToShortDateString());
                            XmlAttribute day_attrib = doc.CreateAttribute("type");
                            day_attrib.Value = cst.Day.Value.ToString();
                            node_set.Attributes.Append(day_attrib);


                            XmlAttribute is_holiday_attr = doc.CreateAttribute("is_holiday");
                            is_holiday_attr.Value = cst.Day.IsHoliday.ToString();
                            node_set.Attributes.Append(is_holiday_attr);

                            node_set.AppendChild(ReportHelper.CreateColumn(doc, "cost", cst.Cost.ToString(@"F", _localCulture)));
                            // Sixty times the base cost, the value this class uses elsewhere as
                            // the one-second cost; 2.50 gives 150.00.
                            node_set.AppendChild(ReportHelper.CreateColumn(doc, "min-cost", (cst.Cost * 60).ToString(@"F", _localCulture)));
                            node_layout.AppendChild(node_set);
                        }

                        rowbase.AppendChild(node_layout);
                    }
                }
            }

            return new Dictionary<string, XmlDocument>() { { string.Empty, doc } };
        }

        /// <summary>
        /// Reads the tractt:field variables declared in the report's XSLT template and sets the
        /// matching flags. A value of 1 turns a flag on and any other value turns it off. Flags
        /// without a field keep their current value, and ShowRollInfo is never set here.
        /// </summary>
        public void UpdateWindowParams(Report report)
        {
            XmlDocument doc = report.XSLTTemplate;
            Dictionary<string, string> vars = new Dictionary<string, string>();

            ReportHelper.GetVars(doc.ChildNodes, "tractt:field", ref vars);

            foreach (KeyValuePair<string, string> pair in vars)
            {
                switch (pair.Key)
                {
                    case "can_hide_strings":
                        HideEmptyCells = pair.Value == "1";
                        break;
                    case "can_hide_columns":
                        HideEmptyRows = pair.Value == "1";
                        break;
                    case "show_only_month":
                        ShowOneMonthOnly = pair.Value == "1";
                        break;
                    case "show_discounts":
                        ShowDiscounts = pair.Value == "1";
                        break;
                    default:
                        continue;
                }
            }
        }

        /// <summary>
        /// Always false in this class.
        /// </summary>
        public bool IsDevided
        {
            get { return false; }
        }

        /// <summary>
        /// Built from the covenantee and plan names; covenantee C and plan P give Report_C_P.
        /// </summary>
        public string ReportName
        {
            get { return string.Format("Report_{0}_{1}", _mediaplan.Covenantee.Name, _mediaplan.Name); }
        }
       
        /// <summary>
        /// One costing period for the Discounts tables. Without a phonogram it covers all spot
        /// types and reports roll_type_id cmn. PeriodId stays cmn for whole-plan periods and holds
        /// the month number for monthly ones.
        /// </summary>
        class SeparateItem
        {
            public DateTime Begin;
            public DateTime End;
            public Phonogram Phonogram;
            public string PhTypeId 
            {
                get 
                {
                    if (Phonogram == null)
                        return "cmn";
                    return Phonogram.Type.Id.ToString(); 
                }
            }
            public string PeriodId = "cmn";
        }

        /// <summary>
        /// Builds the whole-plan period, then one period per calendar month, splitting on the first
        /// date whose month differs from the running start. Example, if EachDay yields every day:
        /// 20 January to 5 March gives cmn (20 Jan to 5 Mar), 1 (20 to 31 Jan), 2 (1 Feb to the
        /// last day of February) and 3 (1 to 5 Mar). A plan inside a single month also gets a month
        /// period with the same dates as cmn.
        /// </summary>
        List<SeparateItem> GetSeparatePeriods()
        {
            List<SeparateItem> periods = new List<SeparateItem>();
            periods.Add(new SeparateItem() { Begin = Mediaplan.BeginDate, End = Mediaplan.EndDate });
            DateTime dtBegin = Mediaplan.BeginDate;

            foreach (DateTime dayDate in MediaPlannerUtils.EachDay(Mediaplan.BeginDate, Mediaplan.EndDate))
            {
                if (dtBegin.Month != dayDate.Month)
                {
                    DateTime date = dayDate.AddDays(-1);
                    periods.Add(new SeparateItem() { PeriodId = date.Month.ToString(), Begin = dtBegin, End = date });
                    dtBegin = dayDate;
                }
            }

            if (dtBegin < Mediaplan.EndDate)
            {
                periods.Add(new SeparateItem() { PeriodId = dtBegin.Month.ToString(), Begin = dtBegin, End = Mediaplan.EndDate });
            }

            return periods;
        }

        /// <summary>
        /// Directory of the executing assembly, cut at the last backslash, so a location of
        /// C:\app\x.dll gives C:\app. Any exception, such as Substring failing on a location
        /// without a backslash, is written to debug output and an empty string is returned.
        /// </summary>
        string GetImagePath()
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            if (asm != null)
            {
                try
                {
                    string asmpath = asm.Location;
                    return asmpath.Substring(0, asmpath.LastIndexOf(@"\"));
                }
                catch (Exception ex)
                {
                    Debug.WriteLine(ex.Message);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Creates an element with no namespace that carries one attribute.
        /// </summary>
        private XmlNode CreateAttributedElement(XmlDocument doc, string sElemName, string sAttrName, string sAttrValue)
        {
            XmlNode layout_node = doc.CreateNode(XmlNodeType.Element, sElemName, string.Empty);
            CreateAttribute(doc, layout_node, sAttrName, sAttrValue);
            return layout_node;
        }

        private void CreateAttribute(XmlDocument doc, XmlNode node, string sAttrName, string sAttrValue)
        {
            XmlAttribute attr = doc.CreateAttribute(sAttrName);
            attr.Value = sAttrValue;
            node.Attributes.Append(attr);
        }

        /// <summary>
        /// True when no block in the view's column for that date holds a reference at the view's
        /// current version belonging to this plan. A null row list counts as not empty, so the
        /// column is kept.
        /// </summary>
        bool ColumnIsEmpty(MediaGridView mediaPlanEditor, DateTime date)
        {
            IList<storm.controls.planningGrid.MediaPlanRow> rows = mediaPlanEditor.Rows;
            if (rows == null)
            {
                return false;
            }

            GridBlockList column = mediaPlanEditor.MediaGrid[date.Date];
            foreach (GridBlock block in column)
            {
                if (block != null)
                {
                    int count = block.Phonograms.Count(
                        delegate(ReferenceSet<Phonogram>.ReferenceItem x)
                        {
                            return
                                x.Version == _mediaGridView.CurrentVersion &&
                                x.Value.MediaPlan.Id == Mediaplan.Id;
                        }
                    );

                    if (count > 0)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Row counterpart of ColumnIsEmpty. It checks every block in the row whose time falls
        /// between date_from and the last second of date_to, and reports not empty on the first
        /// reference at the current version that belongs to this plan.
        /// </summary>
        private bool StringsIsEmpty(MediaGridView mediaGridView, DateTime date_from, DateTime date_to, int row)
        {
            for (int index = 0; index != mediaGridView.ColumnsCount; index++)
            {
                if (mediaGridView.HasBlock(index, row))
                {
                    GridBlock grid_block = _mediaGridView.GetBlock(index, row);
                    if (grid_block != null)
                    {
                        if (grid_block.DateTime < date_from)
                        {
                            continue;
                        }

                        if (grid_block.DateTime > date_to.AddDays(1).AddSeconds(-1))
                        {
                            continue;
                        }

                        int count = grid_block.Phonograms.Count(
                            delegate(ReferenceSet<Phonogram>.ReferenceItem x)
                            {
                                return
                                    x.Version == _mediaGridView.CurrentVersion &&
                                    x.Value.MediaPlan.Id == Mediaplan.Id;
                            }
                        );

                        if (count > 0)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Days from beginDate to the end of its month, capped at endDate. Examples: 20 to 25
        /// January gives 6; 20 January to 5 March gives 12, the rest of January.
        /// </summary>
        int GetAllowDays(DateTime beginDate, DateTime endDate)
        {
            int days = 0;

            if (beginDate.Month == endDate.Month)
            {
                days = (endDate.Day - beginDate.Day) + 1;
            }
            else
            {
                int tdays = DateTime.DaysInMonth(beginDate.Year, beginDate.Month);
                DateTime date = beginDate.AddDays(tdays - beginDate.Day);

                if (date <= endDate)
                {
                    days = (tdays - beginDate.Day) + 1;
                }
                else
                {
                    days = endDate.Day;
                }
            }

            return days;
        }

        /// <summary>
        /// Formats the row's slot as "from - to", dropping whole days from the end time so that an
        /// end of 24 hours reads 00:00:00. Example: From 23:00 and To 1.00:00:00 give 23:00:00 -
        /// 00:00:00. A row number past the list gives an empty string.
        /// </summary>
        string GetTimePeriod(int rowNum)
        {
            if (rowNum >= _mediaGridView.Rows.Count)
                return "";

            TimeSpan from = _mediaGridView.Rows[rowNum].From;
            TimeSpan to = _mediaGridView.Rows[rowNum].To;
            TimeSpan to1 = _mediaGridView.Rows[rowNum].To - new TimeSpan(_mediaGridView.Rows[rowNum].To.Days, 0, 0, 0);

            return string.Format(@"{0} - {1}", from.ToString(), to1.ToString());           
        }

        /// <summary>
        /// Returns the first non-null block in the row at or after the given column, or null, so a
        /// slot whose first-day block is null can still be listed.
        /// </summary>
        GridBlock TryToGetBlockInNextColumn(int column, int row)
        {
            for (; column < _mediaGridView.ColumnsCount; column++)
            {
                GridBlock day_block = _mediaGridView.GetBlock(column, row);
                if (day_block != null)
                    return day_block;
            }

            return null;
        }

        /// <summary>
        /// One infotyperoll item: the type id and its display text.
        /// </summary>
        private void AppentRollTypeInfo(XmlDocument doc, XmlElement table, SpotShowType ph_type)
        {
            XmlElement item_node = doc.CreateElement("item", "urn:www.tract.ru:solrovan2:report-template");
            item_node.AppendChild(ReportHelper.CreateColumn(doc, "roll-type-id", ph_type.Id.ToString()));
            item_node.AppendChild(ReportHelper.CreateColumn(doc, "roll-type", ph_type.ToString()));

            table.AppendChild(item_node);
        }

        /// <summary>
        /// One inforoll item for spot ph. When federalSpot is given, which happens for a
        /// substitution, the plan number and count come from the federal spot; otherwise from ph.
        /// roll-count is the number of grid references matching that spot at the plan's version,
        /// counted by GetReleasedSpotsCount.
        /// </summary>
        private void AppentRollInfo(MediaGridView mediaPlanEditor, XmlDocument doc, XmlElement table, Phonogram federalSpot, Phonogram ph, int sheduleId)
        {
            XmlElement item_node = doc.CreateElement("item", "urn:www.tract.ru:solrovan2:report-template");
            item_node.AppendChild(ReportHelper.CreateColumn(doc, "roll-id", ph.DDB_ID != null ? ph.DDB_ID.ToString() : ph.PlanNumber.ToString()));
            item_node.AppendChild(ReportHelper.CreateColumn(doc, "roll-number", federalSpot != null ? federalSpot.PlanNumber.ToString() : ph.PlanNumber.ToString()));
            item_node.AppendChild(ReportHelper.CreateColumn(doc, "roll-name", SecurityElement.Escape(ph.Text)));
            item_node.AppendChild(ReportHelper.CreateColumn(doc, "roll-idnumber", ph.ID_Number));
            item_node.AppendChild(ReportHelper.CreateColumn(doc, "roll-length", ph.Duration.ToString()));
            item_node.AppendChild(ReportHelper.CreateColumn(doc, "roll-type-id", ph.Type.Id.ToString()));
            item_node.AppendChild(ReportHelper.CreateColumn(doc, "roll-type", ph.Type.ToString()));
            item_node.AppendChild(ReportHelper.CreateColumn(doc, "roll-count", federalSpot != null ? GetReleasedSpotsCount(mediaPlanEditor, federalSpot).ToString() : GetReleasedSpotsCount(mediaPlanEditor, ph).ToString()));

            string scheds1 = string.Empty;
            string scheds2 = string.Empty;
            Schedule spotSched = ph.MediaPlan.Schedule;

            // When the plan's schedule has id -1, names are gathered from its schedule items other
            // than -1. A specific sheduleId lists just that schedule; -1 lists every item without
            // a substitution for this spot. Example: items 1, 2 and 3 with a substitution for 2
            // give the names of 1 and 3, each followed by ;.
            if (spotSched.Id == -1)
            {
                foreach (Schedule sh in ph.MediaPlan.ScheduleItems)
                {
                    if (sh.Id != -1)
                    {
                        // достаем для конкретного графика
                        if (sheduleId != -1 && sheduleId == sh.Id)
                        {
                            scheds1 += string.Format("{0};", sh.Name);
                            scheds2 += string.Format("{0};", GetScheduleUserName(sh));
                            break;
                        }

                        // для федерального
                        if (sheduleId == -1)
                        {
                            if (!ph.SubstSpots.Exists(delegate(ReplacementSpot replSpot) { return replSpot.ScheduleId == sh.Id; }))
                            {
                                scheds1 += string.Format("{0};", sh.Name);
                                scheds2 += string.Format("{0};", GetScheduleUserName(sh));
                            }
                        }
                    }
                }
            }
            else
            {
                scheds1 = spotSched.Name;
                scheds2 += GetScheduleUserName(spotSched);
            }

            item_node.AppendChild(ReportHelper.CreateColumn(doc, "roll-scheme", scheds1));
            item_node.AppendChild(ReportHelper.CreateColumn(doc, "roll-scheme-user-name", scheds2));

            table.AppendChild(item_node);
        }

        /// <summary>
        /// User-facing schedule name, tried in this order: the object's own UserName; the UserName
        /// of the matching entry in the full schedule list; that entry's Name; and the object's
        /// Name when no entry matches. Null gives an empty string.
        /// </summary>
        private string GetScheduleUserName(Schedule selSched)
        {
            if (selSched == null)
                return string.Empty;

            if (!string.IsNullOrEmpty(selSched.UserName))
                return selSched.UserName;

            //берем из списка всех графиков
            var sched = _allSchedulesList.FirstOrDefault(x => x.Id == selSched.Id);
            if (sched == null)
            {
                return selSched.Name;
            }

            if (!string.IsNullOrEmpty(sched.UserName))
                return sched.UserName;
            return sched.Name;
        }

        // Kind of 'knowledge violation': is gridView column, whiteout. We can move it to the gridView class and
        // store readily computed information about used phonograms for every media plan
        private int GetReleasedSpotsCount(MediaGridView gridView, Phonogram phonogram)
        {
            // calculate released spots
            int bonus_spots_count = 0;
            // Scans every cell row by row. Each reference is mapped to its substitute for the
            // current schedule when one exists, here without a LocalSpotUsed check. It is counted
            // when the mapped spot is in this plan, the reference is at the plan's version, and it
            // is the same spot: equal DDB_IDs when both have one, or equal Ids when neither has
            // one. Every match counts, bonus or not.
            for (int row = 0; row != gridView.Rows.Count; row++) // selecting row, start from 00:00:00
            {
                for (int col = 0; col != gridView.ColumnsCount; col++) //selecting column - day
                {
                    GridBlock column = gridView.GetBlock(col, row);
                    if (column == null) continue;

                    foreach (ReferenceSet<Phonogram>.ReferenceItem item in column.Phonograms)
                    {
                        // count bonus spot to calculate total number
                        if (item != null)
                        {
                            if (item.Value != null)
                            {
                                List<ReplacementSpot> replSpots = item.Value.SubstSpots;
                                ReplacementSpot withSubstSpot = replSpots.Find(
                                        delegate(ReplacementSpot replSpot)
                                        {
                                            return replSpot.ScheduleId == _mediaplan.Schedule.Id;
                                        }
                                );

                                Phonogram mainSpot = (withSubstSpot != null ? withSubstSpot.Spot : item.Value);

                                if (_mediaplan.Id == mainSpot.MediaPlan.Id)
                                {
                                    if (mainSpot.DDB_ID != null && phonogram.DDB_ID != null && mainSpot.DDB_ID == phonogram.DDB_ID
                                        && item.Version == _mediaplan.Version)
                                    {
                                        bonus_spots_count++;
                                    }
                                    else if (mainSpot.DDB_ID == null
                                        && (!phonogram.DDB_ID.HasValue && mainSpot.Id == phonogram.Id)
                                        && item.Version == _mediaplan.Version)
                                    {
                                        bonus_spots_count++;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return bonus_spots_count;
        }

        /// <summary>
        /// Sums the Value of every used discount whose type is missing or marked ShowInReport;
        /// GetTable treats the sum as a percentage. Values 5 and 3 give 8, so a row cost of 1000
        /// shows as 920 after discount.
        /// </summary>
        decimal GetDiscount()
        {
            decimal result = 0;
            foreach (UsedDiscount discount in _tariffication.Discounts)
            {
                if (discount.Discount.Type == null || discount.Discount.Type.ShowInReport)
                {
                    result += (decimal)discount.Value;
                }
            }

            return result;
        }

        /// <summary>
        /// Per-cell summary filled by GetBlockInfo. It holds comma lists of plan numbers, durations
        /// and type names in spot order, plus the total duration and the spot count. It also keeps
        /// the one-second cost and holiday flag of the last spot with a base cost, and cost info
        /// per spot, both by plan number and as an ordered list.
        /// </summary>
        class BlockInfo
        {
            public decimal OneSecondCost;
            public string sTrailers;
            public string sDuration;
            public string sType;
            public int iDuration;
            public int TranslationCount;
            public bool IsHoliday;

            public Dictionary<short, Tariffication.SpotCostInfo> SpotsCostInfo;
            public List<Tuple<short, Tariffication.SpotCostInfo>> Spots;

            public BlockInfo()
            {
                sTrailers = string.Empty;
                sDuration = string.Empty;
                sType = string.Empty;
                IsHoliday = false;
                SpotsCostInfo = new Dictionary<short, Tariffication.SpotCostInfo>();
                Spots = new List<Tuple<short, Tariffication.SpotCostInfo>>();
            }
        }

        /// <summary>
        /// Keeps only references of this plan at its version. Example: spots with plan numbers 3
        /// and 7 and durations 20 and 15 give sTrailers 3,7, sDuration 20,15, iDuration 35 and
        /// TranslationCount 2. Plan numbers come from the reference's own spot, while duration and
        /// type come from its substitute when LocalSpotUsed is set for the current schedule.
        /// </summary>
        BlockInfo GetBlockInfo(GridBlock block)
        {
            BlockInfo info = new BlockInfo();

            if (block == null) return info;

            // Filter by our media plan and version
            List<ReferenceSet<Phonogram>.ReferenceItem> phonograms = block.Phonograms.Where(x => x.Version == _mediaplan.Version && x.Value.MediaPlan.Id == _mediaplan.Id).ToList();

            for (int phIndex = 0; phIndex < phonograms.Count; ++phIndex)
            {
                ReferenceSet<Phonogram>.ReferenceItem ph_ref = phonograms[phIndex];

                // Finds the base cost matching the spot's show type, the block's hour and the
                // block's day; when several spots find one, the last wins.
                BaseCost baseСost = ph_ref.Value.MediaPlan.TariffScale.BaseCosts.Find(
                    delegate(BaseCost baseCost)
                    {
                        return baseCost.ShowType == ph_ref.Value.Type &&
                            baseCost.Hour == block.Hour &&
                            baseCost.Day.IsThatDate(block.Date);
                    }
                );
                if (baseСost != null)
                {
                    info.OneSecondCost = baseСost.Cost;
                    info.IsHoliday = baseСost.Day.IsHoliday;
                }

                List<ReplacementSpot> replSpots = ph_ref.Value.SubstSpots;
                ReplacementSpot withSubstSpot = replSpots.Find(
                    delegate(ReplacementSpot replSpot)
                    {
                        return replSpot.ScheduleId == _mediaplan.Schedule.Id && replSpot.LocalSpotUsed;
                    }
                );

                Phonogram mainSpot = (withSubstSpot != null ? withSubstSpot.Spot : ph_ref.Value);

                info.sTrailers += ph_ref.Value.PlanNumber.ToString();
                info.sDuration += mainSpot.Duration.ToString();
                info.sType += (mainSpot.Type != null) ? mainSpot.Type.Name : string.Empty;
                info.iDuration += mainSpot.Duration;

                Tariffication.SpotCostInfo spotInfo = _tariffication.GetSeparateSpotCost(block, ph_ref.Id);

                // The dictionary keeps one entry per plan number, so a repeated plan number in one
                // block overwrites the earlier cost there, while the Spots list keeps both.
                info.SpotsCostInfo[ph_ref.Value.PlanNumber] = spotInfo;
                info.Spots.Add(new Tuple<short, Tariffication.SpotCostInfo>(ph_ref.Value.PlanNumber, spotInfo));


                // Separators go only between entries, which keeps the three lists parallel.
                if (phIndex != phonograms.Count - 1)
                {
                    info.sTrailers += @",";
                    info.sDuration += @",";
                    info.sType += @",";
                }
            }

            info.TranslationCount += phonograms.Count;

            return info;
        }


        /// <summary>
        /// Writes a spot_info column. A null info gives an empty element, and plan number 0 leaves
        /// out plan_number. Every figure is multiplied by _schedulesCount, so for a federal plan
        /// over 3 local schedules a cost of 100 and a duration of 20 are written as 300 and 60.
        /// </summary>
        private XmlNode SerializeSpotCostInfo(XmlDocument doc, Tariffication.SpotCostInfo spot_info, short plan_number = 0)
        {
            XmlNode node = ReportHelper.CreateColumn(doc, "spot_info", string.Empty);
            if (spot_info == null) return node;

            if (plan_number != 0)
            {
                node.AppendChild(ReportHelper.CreateColumn(doc, "plan_number", plan_number.ToString()));
            }

            if (spot_info.Phonogram != null)
            {
                node.AppendChild(ReportHelper.CreateColumn(doc, "ph_type", spot_info.Phonogram.Type.Name));
            }

            node.AppendChild(ReportHelper.CreateColumn(doc, "cost", (spot_info.Cost * _schedulesCount).ToString()));
            node.AppendChild(ReportHelper.CreateColumn(doc, "duration", (spot_info.Duration * _schedulesCount).ToString()));
            node.AppendChild(ReportHelper.CreateColumn(doc, "cost_after_discounts", (spot_info.CostAfterDiscounts * _schedulesCount).ToString()));
            node.AppendChild(ReportHelper.CreateColumn(doc, "final_cost", (spot_info.FinalCost * _schedulesCount).ToString()));
            node.AppendChild(ReportHelper.CreateColumn(doc, "cost_after_discounts_with_bonus", (spot_info.CostAfterDiscountsWithBonus * _schedulesCount).ToString()));


            return node;
        }
    }
}
