namespace IntegrationService.DbSync
{
    /// <summary>
    /// Zero is the default value and neither deletes nor creates items.
    /// </summary>
    public enum ExternalItemsControlMode
    {
        NonDeleteNonCreate = 0, //Don't delete items found only in external system
        DeleteCreate = 1, //Delete items from MDB which can't be found in external system and create new
        NonDeleteCreate = 2, //Don't delete items found only in external system but create new ones
    }
}
