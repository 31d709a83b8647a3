/*
 * Holds one base price entry, a cost for a tariff scale, day and hour, along with its show type,
 * tariff type, spot duration and broadcast.
 */
namespace MediaPlanner.ObjectModel
{
    public class BaseCost : BusinessEntity
    {
        /// <summary>
        /// The id constructor does not set these defaults, so ShowType stays null and TariffType
        /// stays at its enum default.
        /// </summary>
        public BaseCost() { ShowType = SpotShowTypes.DefaultSpotShowTypes[0]; TariffType = TariffScaleType.PerSecond; }

        public BaseCost(int id) : base(id)
        {
        }

        public TariffScale TariffScale { get; set; }
        public Day Day { get; set; }
        public short Hour { get; set; }
        public decimal Cost { get; set; }
        public SpotShowType ShowType { get; set; }
        public TariffScaleType TariffType { get; set; }
        public int SpotDuration { get; set; }
        public D23API.Broadcasts.Models.IBroadcast Broadcast { get; set; }
    }
}
