/*
 * Lists the kinds of block handler, with None as the zero value.
 */
namespace D3API.Common.BlockHandler
{
    public enum HandlerType
    {
        None,
        TransmitHandler,
        ReceiveHandler,
        LocalScheduleHandler,
        BlockAdaptToPlayer
    }
}
