/*
 * Gathers the fixed type-name strings for custom values as static read-only properties. The
 * private constructor prevents instances, so the names are reached only through the type.
 */
namespace RouterManualControl
{
    public class CustomValueTypeName
    {
        private CustomValueTypeName() { }

        /// <summary>
        /// Each property returns a constant literal, so callers can compare the results with
        /// ordinary string equality.
        /// </summary>
        public static string Layout
        {
            get { return "layout"; }
        }
        public static string MatrixLayout
        {
            get { return "matrix_layout"; }
        }
        public static string Configuration
        {
            get { return "configuration"; }
        }

        public static string IndicatorSettings
        {
            get { return "cmn_indicator_settings"; }
        }
        public static string PresetSettings
        {
            get { return "preset_settings"; }
        }
        public static string MacrosSettings
        {
            get { return "macros_settings"; }
        }
        public static string TemplateSettings
        {
            get { return "template_settings"; }
        }
        public static string MeterSettings
        {
            get { return "meter_settings"; }
        }
        public static string ScheduleItemValues
        {
            get { return "schedule_item_values"; }
        }
    }
}
