namespace Solrovan
{
    /// <summary>
    /// An editor (or object) whose settings object the host edits and hands back.
    /// </summary>
    public interface ITunable
    {
        object TunableSettings { get; set; }
    }

    /// <summary>
    /// Settings that check themselves before an editor accepts them; message says what is wrong.
    /// </summary>
    public interface IValidable
    {
        bool Validate(out string message);
    }

    /// <summary>
    /// An object that states its Requirement attributes at run time (for example the thread an
    /// action must run in).
    /// </summary>
    public interface IRequirementSource
    {
        Requirement[] Requirements { get; }
    }
}
