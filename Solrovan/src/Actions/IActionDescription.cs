namespace Solrovan.Actions
{
    /// <summary>
    /// What IAction.Info tells about an action: its UID, title and description.
    /// </summary>
    public interface IActionDescription : IDescription, IUnique
    {
    }
}
