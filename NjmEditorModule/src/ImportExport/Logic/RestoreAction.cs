namespace NjmEditorModule.ImportExport.Logic
{
    /// <summary>
    /// This is how a name conflict between imported and existing data is resolved. Unknown is the
    /// default (zero) value and means no choice has been made.
    /// </summary>
    public enum RestoreAction
    {
        /// <summary>
        /// Unknown action.
        /// </summary>
        Unknown,

        /// <summary>
        /// Keep existing.
        /// </summary>
        Keep,

        /// <summary>
        /// Replace with exported.
        /// </summary>
        Replace,

        /// <summary>
        /// Rename exported and restore with new name.
        /// </summary>
        Rename
    }
}
