/*
 * Wraps the named stream of a debug log in a new throttling lazy stream; each call creates a
 * separate wrapper with its own repeat state.
 */
namespace TORBEVIA.Core {
    public static class DebugLogLazyStreamExtension {
        public static IDebugLogLazyStream GetLazyStream(this IDebugLog debugLog, string streamId, int repeatStep, int timeoutMs) {
            var stream = debugLog.GetStream(streamId);
            var lazyStream = new DebugLogLazyStream(stream, repeatStep, timeoutMs);
            return lazyStream;
        }
    }
}
