namespace EltaLix
{
    /// <summary>
    /// The discount types (mp_discount_types ids) that the Fennovik workbook treats apart: the main
    /// volume discount of the plan and of a package, and the packing discounts of spots that go out
    /// two to five times in a block.
    /// </summary>
    public enum DiscountTypeIdentifiers
    {
        GeneralMainVolumeDiscount = 1,
        PackageNonMainVolumeDiscount = 2,
        SpotPacking_X2 = 3,
        SpotPacking_X3 = 4,
        SpotPacking_X4 = 5,
        SpotPacking_X5 = 6
    }
}
