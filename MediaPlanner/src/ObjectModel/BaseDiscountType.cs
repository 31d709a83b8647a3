namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// The kind of a discount type of a tariff scale.
    /// </summary>
    public enum BaseDiscountType
    {
        SpotDiscount = 0,
        VolumeDiscount = 1
    }
}
