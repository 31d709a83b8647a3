using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MediaPlanner.ObjectModel;
using MediaPlanner.Properties;

namespace MediaPlanner
{
    /// <summary>
    /// The planner's small helpers: the days of a period, the controls of a form, and the display names
    /// and default colours of its enums.
    /// </summary>
    public static class MediaPlannerUtils
    {
        /// <summary>Every day from the date of from to the date of to, both included.</summary>
        public static IEnumerable<DateTime> EachDay(DateTime from, DateTime to)
        {
            for (DateTime day = from.Date; day <= to.Date; day = day.AddDays(1))
                yield return day;
        }

        /// <summary>The controls inside a control, at every depth.</summary>
        public static IEnumerable<Control> GetControls(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                yield return control;
                foreach (Control child in GetControls(control))
                    yield return child;
            }
        }

        public static Color GetPaymentTypeDefaultColor(PaymentWay paymentWay)
        {
            switch (paymentWay)
            {
                case PaymentWay.Barter: return Color.LightSkyBlue;
                case PaymentWay.Promo: return Color.LightGreen;
                case PaymentWay.Agency: return Color.Khaki;
                case PaymentWay.RegionalSale: return Color.Thistle;
                default: return Color.White;
            }
        }

        public static string PaymentWayToString(PaymentWay paymentWay)
        {
            switch (paymentWay)
            {
                case PaymentWay.Barter: return Resources.Str_Barter;
                case PaymentWay.Promo: return Resources.Str_Promo;
                case PaymentWay.Agency: return Resources.Str_Agency;
                case PaymentWay.RegionalSale: return Resources.Str_RegionalSale;
                default: return Resources.Str_DirectSale;
            }
        }

        public static string MediaPlanStatusToString(MediaPlanStatus status)
        {
            switch (status)
            {
                case MediaPlanStatus.Agreed: return Resources.Str_MediaPlanAgreedStatus;
                case MediaPlanStatus.Approved: return Resources.Str_MediaPlanApprovedStatus;
                case MediaPlanStatus.Reserved: return Resources.Str_MediaPlanReservedStatus;
                case MediaPlanStatus.ToAir: return Resources.Str_MediaPlanToAirStatus;
                case MediaPlanStatus.Closed: return Resources.Str_MediaPlanClosedStatus;
                case MediaPlanStatus.Blocked: return Resources.Str_MediaPlanBlockedStatus;
                default: return Resources.Str_MediaPlanNoneStatus;
            }
        }

        public static string PlacementMethodToString(TrailerPlacementMethod method)
        {
            switch (method)
            {
                case TrailerPlacementMethod.FirstInBlock: return Resources.Str_FirstInBlock;
                case TrailerPlacementMethod.SecondInBlock: return Resources.Str_SecondInBlock;
                case TrailerPlacementMethod.ThirdInBlock: return Resources.Str_ThirdInBlock;
                case TrailerPlacementMethod.LastInBlock: return Resources.Str_LastInBlock;
                default: return Words(method.ToString());
            }
        }

        public static string MediaplanTypeToString(MediaPlanType type) { return Words(type.ToString()); }

        public static string GridBlockTypeToString(GridBlockType type) { return Words(type.ToString()); }

        public static string ConflictToString(Conflicts conflict) { return Words(conflict.ToString()); }

        /// <summary>A member name as words: "LengthOverflow" gives "Length overflow".</summary>
        private static string Words(string name)
        {
            string words = Regex.Replace(name, "(?<=[a-z0-9])(?=[A-Z])", " ");
            return words.Length == 0 ? words : words.Substring(0, 1) + words.Substring(1).ToLowerInvariant();
        }
    }
}
