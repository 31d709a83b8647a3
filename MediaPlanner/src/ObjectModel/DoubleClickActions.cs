namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// What a double click on the advertising schedule grid does.
    /// </summary>
    public enum DoubleClickActions
    {
        NoneAction = 0,
        AddSpotAction = 1,
        SpotPlayAction = 2,
        SpotPropertyAction = 3,
        OpenMediaplanAction = 4
    }
}
