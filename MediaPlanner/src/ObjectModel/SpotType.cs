namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// The template of a spot: a plain spot, a sponsoring spot, a show spot with inner spots, a direct inclusion, or a custom type.
    /// </summary>
    public enum SpotType
    {
        Standard = 0,
        SponsoringSpot = 1,
        ShowSpot = 2,
        DirectInclusionSpot = 3,
        CustomSpot = 4
    }
}
