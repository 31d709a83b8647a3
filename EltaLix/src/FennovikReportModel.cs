/*
 * Holds the data for one report as settable objects. FennovikReportModel carries the contract and
 * period details, the media list, regions, table rows, extra columns and the closing totals table.
 * Each ReportRow gathers the spots placed on one table line together with its tariff parts and
 * cost figures. SpotCellInfo ties a grid block to the phonogram reference placed in it. No class
 * here computes prices; only Position and MonthOrder are derived, and the other values are
 * assigned by callers.
 */
using System;
using System.Collections.Generic;
using ReportService.Interfaces;
using MediaPlanner.ObjectModel;

namespace EltaLix
{
    public class FennovikReportModel : IReportModel
    {
        public string Name { get; set; }
        public string ContractNum { get; set; }
        public DateTime ContractDate { get; set; }
        public string CovenanteeName { get; set; }
        public string TM { get; set; }
        public string Position { get; set; }
        public string Reading { get; set; }
        public IEnumerable<MediaInfo> MediaList { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
        public List<string> Regions { get; set; }
        public List<ReportRow> Rows { get; set; }
        public List<AdditionalInfoColumn> AdditionalColumns { get; set; }
        public BottomTableInfo BottomTableInfo { get; set; }
    }

    /// <summary>
    /// One line of the report table; its numeric fields are stored as given, and nothing here
    /// checks that Cost, Discount and NetCost agree with each other.
    /// </summary>
    public class ReportRow
    {
        public bool IsWeekend { get; set; }

        public bool IsBonus { get; set; }

        public TimeSpan Time { get; set; }

        public int BaseCostId { get; set; }

        public UsedDiscount SeasonDiscount { get; set; }

        public string Position
        {
            // Appends the bonus marker only when IsBonus is set, so "X" becomes "X (Бонусный
            // прокат)"; read PositionWithoutBonus to get the bare text.
            get { return !IsBonus ? PositionWithoutBonus : PositionWithoutBonus + " (Бонусный прокат)"; }
        }

        public string PositionWithoutBonus { get; set; }
        public List<SpotCellInfo> SpotCellInfos { get; set; }
        public List<int> SpotDiscountIds { get; set; }
        public int MediaCount { get; set; }
        public double Tariff { get; set; }
        public double Positional { get; set; }
        public double Additional { get; set; }
        public double Seasonal { get; set; }
        public double Regional { get; set; }

        public double Cost { get; set; }
        public double Discount { get; set; }
        public double NetCost { get; set; }

        /// <summary>
        /// Both lists start empty rather than null, so code filling a row can add spots and
        /// discount ids straight away.
        /// </summary>
        public ReportRow()
        {
            SpotCellInfos = new List<SpotCellInfo>();
            SpotDiscountIds = new List<int>();
        }
    }

    public class SpotCellInfo
    {
        public GridBlock Block { get; set; }
        public ReferenceSet<Phonogram>.ReferenceItem Spot { get; set; }
        public string LiveNumber { get; set; }
        public int MonthOrder { get; private set; }

        /// <summary>
        /// The block must not be null, because its Date is read at once to compute MonthOrder.
        /// </summary>
        public SpotCellInfo(GridBlock block, ReferenceSet<Phonogram>.ReferenceItem spot, string live_number)
        {
            Block = block;
            Spot = spot;
            LiveNumber = live_number;
            // Counts months from year zero so that months compare and sort in calendar order
            // across years: year Y month M gives Y*12+M, so month 12 of Y gives Y*12+12, which is
            // one less than (Y+1)*12+1 for month 1 of the next year.
            MonthOrder = block.Date.Year * 12 + block.Date.Month;
        }
    }

    public class AdditionalInfoColumn
    {
        public string Title { get; set; }
        public List<double> ColumnCellValues { get; set; }
        /// <summary>
        /// Nullable, so a column can have no total at all, which is kept apart from a total of
        /// zero.
        /// </summary>
        public double? Total { get; set; }
        public bool IsPercentValue { get; set; }

        public AdditionalInfoColumn(string title)
        {
            Title = title;
            ColumnCellValues = new List<double>();
        }
    }

    public class BottomTableInfo
    {
        public List<VolumeDiscountInfo> Discounts { get; set; }
        public double FinalDiscount { get; set; }
        public double TotalCostWoVat { get; set; }
        public double VatRate { get; set; }
        public double VatPrice { get; set; }
        public double TotalCostWithVat { get; set; }

        /// <summary>
        /// Discounts starts empty so volume discounts can be appended without a null check; the
        /// other totals stay at zero until set.
        /// </summary>
        public BottomTableInfo()
        {
            Discounts = new List<VolumeDiscountInfo>();
        }
    }

    public class VolumeDiscountInfo
    {
        public string Title { get; set; }
        public double Value { get; set; }
        public bool IsPercentValue { get; set; }
    }

    public class MediaInfo
    {
        public string Name { get; set; }
        public int Duration { get; set; }
        public string Position { get; set; }
        public int LiveNumber { get; set; }
        public int PhId { get; set; }
        public int Count { get; set; }
    }
}
