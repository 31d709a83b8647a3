/*
 * Copies the two implementations from its public fields into the EventManager and DebugLog
 * facades. This happens only on the first Init call; later calls do nothing, so both fields must
 * be set before that first call.
 */
namespace Solrovan
{
	public static class D23Environment
	{
	    public static Solrovan.Events.IEventManager EventManagerImpl;
	    public static Solrovan.Sys.IDebugLog DebugLogImpl;

	    private static bool Initialized = false;

		public static void Init()
		{
            if (Initialized) return;
            
            Solrovan.Events.EventManager.Implementation = EventManagerImpl;
            Solrovan.Sys.DebugLog.Implementation = DebugLogImpl;

            Initialized = true;
		}
	}
}
