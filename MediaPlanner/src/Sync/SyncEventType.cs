namespace MediaPlanner
{
    /// <summary>
    /// What another running planner changed (mp_sync_events.event_type).
    /// </summary>
    public enum SyncEventType
    {
        ContractorSync = 1
    }
}
