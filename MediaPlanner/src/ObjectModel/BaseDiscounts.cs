namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// The discounts and markups the tariffication knows by itself.
    /// </summary>
    public enum BaseDiscounts
    {
        CovenanteeDiscount = 10,
        BonusDiscount = 1,
        FreePositionDiscount = 2,
        FirstPositionMarkup = 3,
        SecondPositionMarkup = 4,
        ThirdPositionMarkup = 5,
        LastPositionMarkup = 6,
        SeasonDiscount = 7,
        AmountDiscount = 8,
        CustomSpotDiscount = 9
    }
}
