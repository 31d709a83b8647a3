/*
 * A switchable event source with a description that raises OnHappend when it fires.
 */
using System;

namespace Solrovan.Actions
{
    public interface ITrigger
    {
        event Action OnHappend;

        bool Enabled { get; set; }

        string Description { get; }
    }
}
