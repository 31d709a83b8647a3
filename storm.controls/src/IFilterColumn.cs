/*
 * A column exposes its filter kind and signals when its filter changes.
 */
using System;

namespace storm.controls
{
    public interface IFilterColumn
    {
        FilterType FilterType { get;}
        event EventHandler FilterChanged;
    }
}
