/*
 * Edits or deletes an item through a supplied channel factory, reporting success as a bool and
 * logging to the given stream.
 */
using System.ServiceModel;
using TORBEVIA.Core;

namespace D3Services.Base
{
    public interface ICRUDFactory<T>
    {
        bool Edit(ChannelFactory<T> factory, string oper, IDebugLogStream debug_log_stream);

        bool Delete(ChannelFactory<T> factory, string uid, IDebugLogStream debug_log_stream);
    }
}
