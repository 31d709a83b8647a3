namespace RouterManualControl
{
    /// <summary>
    /// направление переключения страниц
    /// </summary>
    public enum MainPanelViewDirection
    {
        /// <summary>
        /// Direct означает переход вперёд, Back — назад.
        /// </summary>
        Direct,
        Back
    }
}
