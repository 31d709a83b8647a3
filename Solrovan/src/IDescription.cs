namespace Solrovan
{
    /// <summary>
    /// Title and description text of a component, action or trigger.
    /// </summary>
    public interface IDescription
    {
        string Title { get; }

        string Description { get; }
    }
}
