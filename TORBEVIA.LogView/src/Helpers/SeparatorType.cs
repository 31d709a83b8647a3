/*
 * Names three separator positions: start of a line, between sub-items, and end of a line.
 */
using TORBEVIA.LogView.Models;

namespace TORBEVIA.LogView.Helpers
{
    internal enum SeparatorType
    {
        StartOfLine,
        SubItem,
        EndOfLine
    }
}
