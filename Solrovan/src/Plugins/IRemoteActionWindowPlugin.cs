namespace Solrovan.Plugins
{
    /// <summary>
    /// Uses for notification about external start of action
    /// </summary>
    public interface IRemoteActionWindowPlugin
    {
        /// <summary>
        /// action_uid is the UID of the action to start.
        /// </summary>
        void DoAction(string action_uid);
    }
}
