namespace IntegrationService.DbSync
{
    /// <summary>
    /// Types of applying changes.
    /// </summary>
    public enum ApplyChangesTypes
    {
        /// <summary>
        /// No explicit values, so reordering members changes ToExternal (0) and ToMdb (1).
        /// </summary>
        ToExternal,
        ToMdb
    }
}
