namespace MediaPlanner.Forms
{
    /// <summary>
    /// The items of the advertising schedule's context menus that are not shortcut commands (their Tag).
    /// </summary>
    public enum AdditionalMenuItems
    {
        PositionCap,
        OpenMediaplan,
        SelectMediaplan,
        SpotProperties,
        CopySpots,
        PasteSpot
    }
}
