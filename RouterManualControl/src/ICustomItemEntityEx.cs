/*
 * Item entity that also carries an ICommonValueLocation.
 */
namespace RouterManualControl
{
    public interface ICustomItemEntityEx : ICustomItemEntity
    {
        ICommonValueLocation Location { get; set; }
    }
}
