using System;

namespace D23API.Fields
{
    /// <summary>
    /// These are flags, so new members need power-of-two values.
    /// </summary>
    [Flags]
    public enum FieldOptions
    {
        None = 0,
        EnumerableValues = 1,
        /// <summary>
        /// More than one of the field's values may be chosen (the GSelector adapter's category groups of a report).
        /// </summary>
        Multiselect = 2
    }

    public enum FieldPurposes
    {
        Information = 0,
        /// <summary>
        /// This member takes the value 1, following Information.
        /// </summary>
        Filtering,
        /// <summary>
        /// Fields that an edit of a schedule item may change.
        /// </summary>
        ForChange,
        /// <summary>
        /// Fields that a report filters on (the GSelector adapter gives its category groups).
        /// </summary>
        ReportField,
        /// <summary>
        /// No purpose named: the integration service asks for every field of a station this way.
        /// </summary>
        None
    }
}
