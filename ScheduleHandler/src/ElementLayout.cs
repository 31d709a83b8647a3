namespace ScheduleHandler
{
    /// <summary>
    /// Whose audio marks a swapped element keeps (IdJingleSubstSettings.ElementLayout): the new
    /// element's, the old element's, or the new element's only when the runtimes differ by no more
    /// than DurationDifference seconds.
    /// </summary>
    public enum ElementLayout
    {
        NewElement,
        OldElement,
        OldElementByQuery
    }
}
