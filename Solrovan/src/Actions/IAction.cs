/*
 * Contract for an action that checks with CanDo, then runs Do, on a target with arguments.
 */
using System;

namespace Solrovan.Actions
{
    public interface IAction
    {
        IActionDescription Info { get; }
        bool CanDo(Object target, Object arguments);
        void Do(Object target, Object arguments);
    }
}
