namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// A step of a step tariff scale (mp_step_tariffing_values): spots from MinDuration to
    /// MaxDuration seconds cost Ratio times the base price.
    /// </summary>
    public class StepTariffingItem
    {
        public StepTariffingItem() : this(0) { }

        public StepTariffingItem(int id)
        {
            Id = id;
        }

        public int Id { get; set; }

        public int TariffScaleId { get; set; }

        public decimal MinDuration { get; set; }

        public decimal MaxDuration { get; set; }

        public decimal Ratio { get; set; }

        /// <summary>Whether a spot of the duration (in seconds) falls in this step.</summary>
        public bool IsBorder(decimal duration)
        {
            return MinDuration <= duration && duration <= MaxDuration;
        }

        public StepTariffingItem CreateCopy()
        {
            return (StepTariffingItem)MemberwiseClone();
        }
    }
}
