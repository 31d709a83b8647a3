namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// Where a spot is placed in its block: anywhere, at a numbered position, last, or bound to a clock time.
    /// </summary>
    public enum TrailerPlacementMethod
    {
        Unbound = 0,
        FirstInBlock = 1,
        SecondInBlock = 2,
        ThirdInBlock = 3,
        LastInBlock = 4,
        ClockBound = 5,
        LastPosition = 6,
        // Packed placements: the spot goes out two, three, four or more times in the block.
        MailingList = 7,
        RightBorder = 8,
        InBreak = 9,
        ManyInBreak = 10
    }
}
