/*
 * Read-only location id; the protocol's GetValuesList takes this type to choose which values to
 * list.
 */
namespace RouterManualControl
{
    public interface ICommonValueLocation
    {
        string LocationId { get; }
    }
}
