namespace TORBEVIA.Schedule.Types
{
    /// <summary>
    /// Block commands come first, then element commands; UndefinedCmd is zero and so is the
    /// default.
    /// </summary>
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

        // The names the schedule manager gives the same commands.
        ecmdtUndefined = UndefinedCmd,
        ecmdtAddBlock = AddBlockCmd,
        ecmdtUpdateBlock = UpdateBlockCmd,
        ecmdtRemoveBlock = RemoveBlockCmd,
        RemoveBlock = RemoveBlockCmd,
        ecmdtSplitBlock = SplitBlockCmd,
        ecmdtInsertScheduleItem = AddElementCmd,
        UpdateScheduleItem = UpdateElementCmd,
        RemoveScheduleItem = RemoveElementCmd,
        MoveScheduleItem = MoveElementCmd,
    }
}
