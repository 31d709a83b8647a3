/*
 * Declares an editor view model that accepts and returns a source object.
 */
namespace Contracts.Editors
{
    public interface IEditorTypeViewModel
    {
        bool SetSource(object data);
        object GetSource();
    }
}
