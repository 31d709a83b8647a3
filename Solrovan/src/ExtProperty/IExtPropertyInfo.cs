
/*
 * Describes one extended property: a unique identity plus an editable user name.
 */
namespace Solrovan.ExtProperty
{
    public interface IExtPropertyInfo : IUnique
    {
        string UserName { get; set; }
    }
}
