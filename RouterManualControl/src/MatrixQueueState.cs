/*
 * Queue state values covering connection, several loaded or updated stages, timeout and error;
 * None is the default value.
 */
namespace RouterManualControl
{
    public enum MatrixQueueState
    {
        None,

        Connected,

        Disconnected,

        ConfigLoaded,

        ItemsLoaded,

        NotifyItem,

        PflItemsLoaded,

        LayoutItemsLoaded,

        FullUpdated,

        PartialUpdated,

        IndicatorSettings,

        PartialPeriodLoaded,

        Timeout,

        Error,
    }
}
