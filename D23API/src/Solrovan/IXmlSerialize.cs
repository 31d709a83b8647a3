namespace Solrovan
{
    /// <summary>
    /// Serializes a value container structure into XML document
    /// </summary>
    public interface IXmlSerialize
    {
        /// <summary>
        /// Serializes all containers and values into Xml string
        /// </summary>
        string SaveToXmlStr();

        /// <summary>
        /// Returns whether the string was loaded.
        /// </summary>
        bool LoadFromXmlStr(string str);
    }
}
