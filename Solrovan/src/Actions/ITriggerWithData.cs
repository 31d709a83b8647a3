/*
 * A trigger whose event also carries one object of data.
 */
using System;

namespace Solrovan.Actions
{
    public interface ITriggerWithData : ITrigger
    {
        event Action<object> HappendWithData;
    }
}
