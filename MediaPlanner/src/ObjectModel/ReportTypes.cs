namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// The kinds of report templates kept in mp_reports.
    /// </summary>
    public enum ReportTypes
    {
        MediaPlan = 0,
        AirCertificate = 1,
        RequestOnAccount = 2,
        Schedule = 3,
        Technical = 4,
        CovenanteeBalance = 5,
        PlaylistForPeriod = 6,
        PlaceForPeriod = 7,
        OrdersForPeriod = 8,
        CustomReport = 9
    }
}
