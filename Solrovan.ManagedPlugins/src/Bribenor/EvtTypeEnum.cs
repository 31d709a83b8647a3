namespace Bribenor
{
    /// <summary>
    /// Тип записываемого события.
    /// </summary>
    internal enum EvtTypeEnum
    {
        /// <summary>
        /// Each value is set explicitly, so reordering members does not change the numbers.
        /// </summary>
        EvtInitialState = 0,
        EvtReserve = 1,
        EvtSwitch = 2,
        EvtAbnormal = 3,
        EvtSetup = 4,
    }
}
