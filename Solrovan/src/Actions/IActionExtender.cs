/*
 * Supplies the actions that apply to any given object.
 */
using System.Collections.Generic;

namespace Solrovan.Actions
{
    public interface IActionExtender
    {
        IEnumerable<IAction> GetActionsFor(object any_object);
    }
}
