namespace Solrovan.UICommands
{
    using Solrovan.Actions;

    /// <summary>
    /// Defines the interface for a class that provides command UI representation for an action.
    /// </summary>
    public interface IUICommand
    {
        /// <summary>
        /// Gets the display name of the command for the specified target or actions.
        /// </summary>
        /// <param name="target">The command target object for which the command is to be generated or <c>null</c>, if the command will be targetless.</param>
        /// <param name="arguments">Additional arguments for the action, or <c>null</c>, if no such arguments are available.</param>
        /// <returns>The display name of the command to use.</returns>
        string GetDisplayNameForActionTarget(object target, object arguments);

        /// <summary>
        /// Gets the command group to use.
        /// </summary>
        string Group { get; }
    }

    /// <summary>
    /// Defines the interface for a class that extends the <see cref="T:ActionExtensionManager"/> object to
    /// display command user interface against elements that provide actions.
    /// </summary>
    public interface IUICommandExtender : IActionExtender
    {
        /// <summary>
        /// Gets the UI Command to use with the specified action.
        /// </summary>
        /// <param name="action">The action to query for the match.</param>
        /// <returns>An object that implements the <see cref="T:IUICommand"/> interface to provide command facilities.</returns>
        IUICommand GetUICommandForAction(IAction action);
    }
}
