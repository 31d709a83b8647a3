namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// How money amounts are rounded.
    /// </summary>
    public enum PrecissionType
    {
        BankingPrecission = 0
    }
}
