namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// A column of the advertising schedule grids, with its visibility.
    /// </summary>
    public interface IAdvertisingGridColumn
    {
        bool Visible { get; set; }

        /// <summary>The column's type as a number (the value of its column enum).</summary>
        int GridColumnTypeInt { get; }
    }
}
