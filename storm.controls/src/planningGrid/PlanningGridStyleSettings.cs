/*
 * Keys for five planning grid styles, mostly for trailer kinds.
 */
namespace storm.controls.planningGrid
{
    public enum PlanningGridStyleSettings
    {
        ReleasedTrailer,
        NotReleasedTrailer,
        UnknownTrailer,
        BonusTrailer,
        MediaPlanTrailerInTimeState
    };
}
