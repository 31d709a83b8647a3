/*
 * Cloneable gain point: an integer position with a float gain.
 */
namespace TORBEVIA.Schedule.Types
{
    using System;

    public interface IMediaGainElem : ICloneable
    {
        int Pos { get; set; }
        float Gain { get; set; }
    }
}
