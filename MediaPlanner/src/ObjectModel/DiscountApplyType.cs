namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// Whether a discount lowers the price or a margin raises it.
    /// </summary>
    public enum DiscountApplyType
    {
        Discount = 0,
        Margin = 1
    }
}
