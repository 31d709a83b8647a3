/*
 * Read-only record shape: a string-to-string Data map, a RecordTime timestamp and a StartNewFile
 * flag.
 */
using System;
using System.Collections.Generic;

namespace Bribenor
{
    /// <summary>
    /// Запись журнала.
    /// </summary>
    internal interface IRecordObject
    {
        Dictionary<string, string> Data { get; }

        DateTime RecordTime { get; }

        bool StartNewFile { get; }
    }
}
