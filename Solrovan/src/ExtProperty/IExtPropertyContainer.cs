/*
 * Gets and sets extra properties by string key.
 */
namespace Solrovan.ExtProperty
{
    public interface IExtPropertyContainer
    {
        object GetProperty(string index);
        void SetProperty(string index, object value);
    }
}
