using System;

namespace D3API.Tunable
{
    /// <summary>
    /// Names the settings type that an ITunable editor edits (TunableHelpers.GetDataTypeTypeForTunable).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TuneSettingsAttribute : Attribute
    {
        public Type TuneSettingsType { get; private set; }

        public TuneSettingsAttribute(Type tune_settings_type)
        {
            TuneSettingsType = tune_settings_type;
        }
    }
}
