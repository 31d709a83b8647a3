namespace IntegrationService.DbSync
{
    /// <summary>
    /// How to link items
    /// </summary>
    internal enum MergeItemsByEnum
    {
        /// <summary>
        /// Matching by secondary UID is zero, so it is the default when unset.
        /// </summary>
        BySecondaryUID = 0,
        ById = 1,
    }
}
