using Solrovan.Plugins;

namespace Solrovan.Actions
{
    /// <summary>
    /// Used in IServiceFactory to create Trigger objects and identify itself in collection
    /// </summary>
    public interface ITriggerFactory : IDescription, IUid, IUnique
    {
        /// <summary>
        /// create an instance of Trigger object
        /// </summary>
        /// <param name="UID">The action UID</param>
        /// <returns>newly created Trigger object</returns>
        ITrigger CreateTrigger(string UID);
    }
}
