/*
 * Declares an editor that takes a controller and an object, and updates on request.
 */
namespace Contracts.Settings
{
    public interface ISwitchableEditor
    {
        bool SetController(ISwitchableController controller);
        void SetObject(object obj);
        void UpdateObject();
    }
}
