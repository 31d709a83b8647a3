namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// A tariff scale being edited.
    /// </summary>
    public interface ITariffScale
    {
        TariffScale TariffScale { get; }

        MediaPlannerControl Component { get; }
    }
}
