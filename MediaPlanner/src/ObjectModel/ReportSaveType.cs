namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// What is done when a report file already exists.
    /// </summary>
    public enum ReportSaveType
    {
        CreateNewReport = 0,
        OverrideReport = 1,
        SendQuestionReport = 2
    }
}
