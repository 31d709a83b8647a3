/*
 * Runs one call on a fresh channel from a factory and then releases the channel. The channel is
 * closed if it is still open, or aborted if the call failed. SafeCallWCF swallows exceptions and
 * passes them to an optional callback. SafeCallWCFThrow uses that callback to capture the
 * exception, logs it together with the endpoint, and rethrows it with its original stack trace.
 */
using System;
using System.Runtime.ExceptionServices;
using System.ServiceModel;
using TORBEVIA.Core;

namespace D3Services.Base
{
    public static class SafeCallerHelper
    {
        public static void SafeCallWCF<T>(
          ChannelFactory<T> factory,
          Action<T> try_action,
          Action<Exception> catch_action = null) where T : class
        {
            T channel = default (T);
            try
            {
                // If CreateChannel throws, channel stays null, so neither Abort nor Close runs.
                channel = factory.CreateChannel();
                if (try_action != null)
                    try_action(channel);
            }
            catch (Exception ex)
            {
                // The callback runs before Abort, while the channel is still in its failed state.
                if (catch_action != null)
                    catch_action(ex);
                // Abort leaves the channel Closed, so the finally block skips its own Close.
                if (channel != null)
                    ((ICommunicationObject) channel).Abort();
            }
            finally
            {
                if (channel != null)
                {
                    ICommunicationObject communicationObject = (ICommunicationObject) channel;
                    if (communicationObject.State == CommunicationState.Opened)
                        communicationObject.Close();
                }
            }
        }

        public static void SafeCallWCFThrow<T>(
          IDebugLogStream log,
          ChannelFactory<T> factory,
          Action<T> try_action) where T : class
        {
            Exception exception = null;
            SafeCallWCF<T>(factory, try_action, ex => exception = ex);
            if (exception == null)
                return;
            // Building the message can throw too, for example while reading the endpoint. The
            // fallback then logs only the formatting failure, and the original exception is still
            // rethrown below.
            try
            {
                log.LogError("WCF call failed", "Endpoint: {0}\n{1}", factory.Endpoint.ToString(), log.ExpandException(exception));
            }
            catch (Exception ex)
            {
                log.LogError("WCF call failed", "Can not create error message:" + log.ExpandException(ex));
            }
            // Rethrows the captured exception with its original stack trace instead of starting a
            // new one.
            ExceptionDispatchInfo.Capture(exception).Throw();
        }
    }
}
