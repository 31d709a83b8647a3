using NetHelpers;

namespace BELTEZO
{
    /// <summary>
    /// Ways to open a protected file.
    /// </summary>
    public enum OpenModes
    {
        CreateNew = 0,
        Open = 1,
        OpenOrCreate = 2,
        // The names the schedule manager opens block files with: a new block file, a block file written whether or
        // not it is there yet, an existing block file changed in place.
        Create = CreateNew,
        Write = OpenOrCreate,
        FOR_CHANGE = Open,
        // The settings provider's mode for the station's remote list: written whether or not it is there yet.
        DontSaveToPFN = OpenOrCreate
    }

    /// <summary>
    /// Access kinds for a protected file.
    /// </summary>
    public enum Operations
    {
        Read = 0,
        Write = 1
    }
}
