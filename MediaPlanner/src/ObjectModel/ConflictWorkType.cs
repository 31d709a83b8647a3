namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// What the planner does with a spot placement that raises a conflict.
    /// </summary>
    public enum ConflictWorkType
    {
        Disallow = 0,
        AllowWithConflict = 1,
        AllowWithoutConflict = 2,
        NoAction = 3
    }
}
