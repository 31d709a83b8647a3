namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// The tariff scale of a schedule (mp_schedule_tariff_scale).
    /// </summary>
    public class ScheduleTariffScale
    {
        public int Id { get; set; }

        public int ScheduleId { get; set; }

        public int TariffScaleId { get; set; }
    }
}
