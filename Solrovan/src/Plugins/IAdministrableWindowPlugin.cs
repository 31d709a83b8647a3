namespace Solrovan.Plugins
{
    /// <summary>
    /// Uses for notification about admin workplace changing user
    /// </summary>
    public interface IAdministrableWindowPlugin
    {
        /// <summary>
        /// The user name of the new user on the admin workplace.
        /// </summary>
        void UserChanged(string user);
    }
}
