namespace RouterManualControl
{
    /// <summary>
    /// An item that the matrix stores and runs (preset, macro): the protocol writes it with Save,
    /// Remove and Execute into its request events.
    /// </summary>
    public interface IItemEvent : ISpecifyItemEvent
    {
    }
}
