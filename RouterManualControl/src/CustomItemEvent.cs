/*
 * Callbacks over a whole item entity; the Ex form also passes the raw reply object alongside the
 * entity.
 */
namespace RouterManualControl
{
    public delegate void CustomItemEvent(ICustomItemEntity entity);
    public delegate void CustomItemReplyEvent(ICustomItemEntity entity);
    public delegate void CustomItemReplyEventEx(object reply, ICustomItemEntity entity);
}
