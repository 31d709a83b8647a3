/*
 * Event data that carries one audio meter reading to handlers; the constructor stores it and
 * throws ArgumentNullException when it is null.
 */
using System;
using TORBEVIA.Schedule.Types;

namespace TORBEVIA.Media
{
    public class AudioMeterEventArgs : EventArgs
    {
        public readonly IAudioMeterValue MeterValue;

        public AudioMeterEventArgs(IAudioMeterValue meterValue)
        {
            if ((MeterValue = meterValue) == null)
            {
                throw new ArgumentNullException("IAudioMeterValue can not be a null");
            }
        }
    }
}
