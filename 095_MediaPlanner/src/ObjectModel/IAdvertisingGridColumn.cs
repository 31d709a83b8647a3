namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// A column of the advertising schedule grids, with its visibility.
    /// </summary>
    public interface IAdvertisingGridColumn
    {
    }
}
