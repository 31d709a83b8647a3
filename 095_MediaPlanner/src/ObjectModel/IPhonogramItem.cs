namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// A spot (phonogram) as a media plan's show spot holds it.
    /// </summary>
    public interface IPhonogramItem
    {
    }
}
