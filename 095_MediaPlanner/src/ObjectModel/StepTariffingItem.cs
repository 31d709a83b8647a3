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
    }
}
