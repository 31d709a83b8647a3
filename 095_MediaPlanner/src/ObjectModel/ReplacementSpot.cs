namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// The spot that stands in for a federal spot on one schedule (mp_replacement).
    /// </summary>
    public class ReplacementSpot
    {
        public ReplacementSpot() { }

        public ReplacementSpot(Phonogram spot)
        {
            Spot = spot;
        }

        public int Id { get; set; }

        public int ScheduleId { get; set; }

        public int SpotId { get; set; }

        public Phonogram Spot { get; set; }

        public bool LocalSpotUsed { get; set; }
    }
}
