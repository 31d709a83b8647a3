namespace IntegrationService.DbSync
{
    /// <summary>
    /// Container class for synchronization settings.
    /// </summary>
    public class DbSyncSettings
    {
        /// <summary>
        /// Whether need to apply MDB or EDB changes, when collision occurs.
        /// </summary>
        public ApplyChangesTypes MoveSideAboutConflicts { get; set; }

        /// <summary>
        /// Determines how EXT item need to be handle
        /// </summary>
        public ExternalItemsControlMode ExternalItemsControlMode { get; set; }

        /// <summary>
        /// Remove from sync categories when State flag is changed (EXT items can't be logically deleted anymore, Physicaly deleted only)
        /// </summary>
        public bool RemoveFromSyncCategoryWhenDeleted { get; set; }
    }
}
