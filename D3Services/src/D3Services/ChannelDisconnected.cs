/*
 * Declares a generic callback that is handed a ServiceChannel of the same type parameter.
 */
namespace D3Services
{
    public delegate void ChannelDisconnected<T>(ServiceChannel<T> channel);
}
