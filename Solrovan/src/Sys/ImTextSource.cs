/*
 * Returns text for a named field.
 */
using System;

namespace Solrovan.Sys
{
    public interface ImTextSource
    {
        string GetText(String filed_name);
    }
}
