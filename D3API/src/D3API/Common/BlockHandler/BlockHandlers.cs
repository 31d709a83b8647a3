/*
 * Holds the extender set that a block handler can draw actions from, the handler type, and the
 * list of actions with arguments to run when a block is not executed.
 */
using System.Collections.Generic;
using D3API.Common.BlockHandler;
using Solrovan.Plugins;
using Solrovan.Actions;




namespace D3API.Common.BlockHandler
{
    /// <summary>
    /// Обработчик времени выполнения блоков
    /// </summary>
    public class BlockHandlers
    {
        /// <summary>
        /// Доступные расширения
        /// </summary>
        public IExtenderSet AvailableExtenders { get; set; }

        /// <summary>
        /// Действия при невыполнении
        /// </summary>
        public List<ActionWithArgument> ExtenderActions
        {
            // Returns the live list, so callers add or remove actions on it directly; there is no
            // setter, and the list is created with the object, so it is not null.
            get { return _ExtenderActions; }
        }

        public HandlerType HandlerType { get; set; }

        List<ActionWithArgument> _ExtenderActions = new List<ActionWithArgument>();
        public BlockHandlers(IExtenderSet extender_set)
        {
            AvailableExtenders = extender_set;
        }

    }

}
