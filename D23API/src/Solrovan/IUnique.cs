namespace Solrovan
{
    /// <summary>
    /// Represents unique identifiable objects.
    /// </summary>
    public interface IUnique
    {
        /// <summary>
        /// Gets an unique identifier of target object.
        /// </summary>
        string UID { get; }
    }
}
