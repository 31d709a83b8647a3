namespace MediaPlanner
{
    /// <summary>
    /// A change made by another running planner that this one must take up.
    /// </summary>
    public class SyncEvent
    {
        public SyncEvent(SyncEventType syncEventType)
        {
            SyncEventType = syncEventType;
        }

        public SyncEventType SyncEventType { get; private set; }
    }
}
