/*
 * Wraps a per-channel float array for one indicator reading; it rejects null and keeps the given
 * array itself.
 */
using System;

namespace TORBEVIA.Media
{
	public class AudioIndicatorValue: IAudioIndicatorValue 
	{
        public float[] Channels { get { return _channels; } }
        public AudioIndicatorValue(float[] channels) { if ((_channels = channels) == null) throw new ArgumentNullException(); }
        private float[] _channels;
    }
}
