/*
 * Holds the string keys for configuration node values and property-change names in the model; for
 * example, VirtualLine reads and writes "Name", "MatrixId", "Cue", "SuffixIn" and "SuffixOut"
 * through these fields.
 */
using System.Resources;

namespace MatrixConfigurator.Model
{
    /// <summary>
    /// The fields are static readonly rather than const, so other assemblies read each value at run
    /// time instead of compiling in a copy.
    /// </summary>
    public class ConstantLibrary
    {
        #region properties

        /// <summary>
        /// These are the keys for a line's identity and suffixes. InputsProperty is also the
        /// property-change name raised when VirtualInputGroup.Inputs is replaced.
        /// </summary>
        public static readonly string MatrixIdProperty = "MatrixId";
        public static readonly string DeviceIdProperty = "DeviceId"; 
        public static readonly string InputsProperty = "Inputs";
        public static readonly string OutputsProperty = "Outputs";
        public static readonly string SuffixInProperty = "SuffixIn";
        public static readonly string SuffixOutProperty = "SuffixOut";
        public static readonly string AutomationProperty = "Automation";
        public static readonly string VirtualLinesProperty = "VirtualLines";


        public static readonly string MatrixConfigProperty = "MatrixConfig";
        public static readonly string DeviceConfigProperty = "DeviceConfig";
        public static readonly string DevicesProperty = "Devices";
        public static readonly string MatrixUnitProperty = "MatrixUnit";

        public static readonly string NameProperty = "Name";
        public static readonly string PinProperty = "Pin";
        public static readonly string DeviceNameProperty = "DeviceName";

        public static readonly string DeviceTypeTagProperty = "DeviceTypeTag";

        public static readonly string axiaProperty = "axia";
        public static readonly string IdProperty = "Id";
        public static readonly string IpProperty = "Ip";
        public static readonly string LoginProperty = "Login";
        public static readonly string PasswordProperty = "Password";
        public static readonly string PeekMeterOffsetProperty = "PeekMeterOffset";

        public static readonly string NumberProperty = "Number";
        public static readonly string TypeProperty = "Type";
        /// <summary>
        /// DetectTresholdProperty and DetectThresholdCorrectProp hold different strings, so a value
        /// written under one key is not found under the other.
        /// </summary>
        public static readonly string DetectTresholdProperty = "DetectTreshold";
        public static readonly string DetectThresholdCorrectProp = "DetectThreshold";
        public static readonly string DetectOffTimeProperty = "DetectOffTime";
        public static readonly string ClipDetectOffTimeProperty = "ClipDetectOffTime";
        public static readonly string ClipDetectThresholdProperty = "ClipDetectThreshold";
        public static readonly string ClearDisabledMetersProperty = "ClearDisabledMeters";

        /// <summary>
        /// VirtualLine writes this key on every Save and reads it with a default of false.
        /// </summary>
        public static readonly string CueProperty = "Cue";

        #endregion
    }
}
