namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// A view of a tariffication.
    /// </summary>
    public interface ITariffication
    {
    }
}
