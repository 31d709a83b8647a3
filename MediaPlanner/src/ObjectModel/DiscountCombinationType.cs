namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// How a discount joins the discounts before it: added to them or multiplied.
    /// </summary>
    public enum DiscountCombinationType
    {
        Addition = 0,
        Multiplication = 1
    }
}
