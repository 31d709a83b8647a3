/*
 * Returns the IController for items of one type, looked up by a string uid.
 */
namespace D23API.Crud
{
    public interface IControllerFactory<TItem>
    {
        IController<TItem> Get(string uid);
    }
}
