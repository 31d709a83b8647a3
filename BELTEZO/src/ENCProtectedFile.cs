/*
 * Declares the file open modes and the read or write operation codes.
 */
using NetHelpers;

namespace BELTEZO
{
    public enum OpenModes
    {
        CreateNew = 0,
        Open = 1,
        OpenOrCreate = 2
    }

    public enum Operations
    {
        Read = 0,
        Write = 1
    }
}
