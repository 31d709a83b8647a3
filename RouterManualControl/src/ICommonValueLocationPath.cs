/*
 * Adds a path to the location id; the protocol's RemoveValue and RemoveValues take this type.
 */
namespace RouterManualControl
{
    public interface ICommonValueLocationPath : ICommonValueLocation
    {
        string LocationPath { get; }
    }
}
