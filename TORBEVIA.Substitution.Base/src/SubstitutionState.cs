/*
 * Lists the states a substitution can report, each shown through the localized resource key in its
 * attribute.
 */
using NetHelpers.Localized;


namespace TORBEVIA.Substitution.Base
{
    public enum SubstitutionState
    {
        /// <summary>
        /// Unknown is value 0, so default and uninitialized values read as Unknown.
        /// </summary>
        [LocalizedDisplayName("SUBST_STATE_UNKNOWN", typeof (Properties.Resources))]
        Unknown,

        [LocalizedDisplayName("SUBST_STATE_OK", typeof (Properties.Resources))]
        OK,

        [LocalizedDisplayName("SUBST_STATE_WARNING", typeof (Properties.Resources))]
        Warning,

        [LocalizedDisplayName("SUBST_STATE_ERROR", typeof (Properties.Resources))]
        Error,
    }
}
