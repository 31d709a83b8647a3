namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// The spot that stands in for a federal spot on one schedule (mp_replacement).
    /// </summary>
    public class ReplacementSpot : System.ICloneable
    {
        public ReplacementSpot() { }

        public ReplacementSpot(Phonogram spot)
        {
            Spot = spot;
        }

        public int Id { get; set; }

        public int ScheduleId { get; set; }

        public int SpotId { get; set; }

        /// <summary>The id of the replacing spot (new_spot_id), 0 while it has none.</summary>
        public int NewSpotId
        {
            get { return Spot != null ? Spot.Id : 0; }
        }

        public Phonogram Spot { get; set; }

        public bool LocalSpotUsed { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
