/*
 * Chooses simple or XDR form when saving XML.
 */
namespace Solrovan
{
    public enum XmlSaveType
    {
        Simple = 0x00000001,
        Xdr = 0x00000002
    }
}
