/*
 * UndefinedCmd is 0, block commands take 1 to 4 and element commands 5 to 8; inserting a member
 * renumbers the later ones.
 */
namespace TORBEVIA.Schedule.Types
{
    public enum EditCommandType
    {
        UndefinedCmd,

        AddBlockCmd,
        UpdateBlockCmd,
        RemoveBlockCmd,
        SplitBlockCmd,

        AddElementCmd,
        UpdateElementCmd,
        RemoveElementCmd,
        MoveElementCmd,
    }
}
