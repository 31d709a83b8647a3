namespace Solrovan
{
    /// <summary>
    /// A value container that can also be written to and read from an XML string.
    /// </summary>
    public interface IValueContainerXmlSerialize : IValueContainer, IXmlSerialize
    {
    }
}
