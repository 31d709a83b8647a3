namespace Solrovan
{
    /// <summary>
    /// Marks a class that can be serialized to a value container
    /// </summary>
    public interface IVCSerializable
    {
        /// <summary>
        /// The options control what is written to the destination container.
        /// </summary>
        void SaveTo(IValueContainer dst, ISerializeOptions options);
    }
}
