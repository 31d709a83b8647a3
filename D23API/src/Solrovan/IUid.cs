/*
 * Redeclares UID as settable, hiding the read-only IUnique member.
 */
namespace Solrovan
{
    public interface IUid : IUnique
    {
        new string UID { get; set; }
    }
}
