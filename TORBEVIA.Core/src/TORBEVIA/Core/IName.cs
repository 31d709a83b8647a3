namespace TORBEVIA.Core
{
    /// <summary>
    /// Name interface
    /// </summary>
    public interface IName
    {
        /// <summary>
        /// Name of object
        /// </summary>
        string Name
        {
            // Used as the lookup key by containers, compared ordinally.
            get;
        }
    }
}
