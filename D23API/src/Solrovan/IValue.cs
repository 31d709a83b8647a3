namespace Solrovan
{
    /// <summary>
    /// Represents key-value pair.
    /// </summary>
    public interface IValue
    {
        /// <summary>
        /// The name and value pair is read-only.
        /// </summary>
        string Name { get; }
        object Value { get; }
    }
}
