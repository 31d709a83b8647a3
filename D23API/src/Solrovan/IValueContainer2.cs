/*
 * Extends value containers with adding named values and child nodes by name.
 */
namespace Solrovan
{
    public interface IValueContainer2 : IValueContainer
    {
        void AddValue(string name, object value);
        IValueContainer2 AddNode(string name);
    }
}
