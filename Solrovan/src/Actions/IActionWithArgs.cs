/*
 * Lets an action create a cloneable argument object for its calls.
 */
using System;

namespace Solrovan.Actions
{
    public interface IActionWithArgs
    {
        ICloneable CreateArgObject();
    }
}
