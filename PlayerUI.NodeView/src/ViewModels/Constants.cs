/*
 * Holds the property keys used with the node items' string indexer, plus two time format strings.
 */
namespace PlayerUI.NodeView.ViewModels
{
    class Constants
    {
        internal const string IsBlockProp = "IsBlock";
        internal const string IsLastItemInBlockProp = "IsLastItemInBlock";
        internal const string TypeProp = "Type";
        internal const string TitleProp = "Title";
        internal const string AirTimeProp = "AirTime";
        internal const string ProgressProp = "Progress";
        internal const string DurationProp = "Duration";

        /// <summary>
        /// The colon is escaped because TimeSpan custom format strings accept it only as an escaped
        /// literal.
        /// </summary>
        internal const string TimeSpanFormat = @"mm\:ss";
        internal const string DateTimeFormat = @"HH:mm:ss";
    }
}
