/*
 * Bit flags for database browsing: None, fixed media type and multiple selection can combine.
 */
using System;

namespace Solrovan.Sys
{
    [Flags]
    public enum BrowseDbFlags
    {
        None = 0,
        FixedMediaType = 1,
        MultipleSelection = 2,
    }
}
