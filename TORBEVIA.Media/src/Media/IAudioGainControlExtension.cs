namespace TORBEVIA.Media
{
	public static class IAudioGainControlExtension
	{
        /// <summary>
        /// Set gain for media with fading constant 1/20 sec
        /// </summary>
        public static void SetGain(this IAudioGainControl control, double gain)
        {
            // Fade lasts one unit at a 1/20 s period, so 50 ms, which keeps a level change from
            // clicking.
            control.SetGain(gain, 
                new MediaTime(), 
                new MediaTime(1, new Fractional(1, 20)));
        }

        /// <summary>
        /// Set gain for media with fading 0 sec
        /// </summary>
        public static void SetGainNow(this IAudioGainControl control, double gain)
        {
            // Zero-length fade applies the gain at once.
            control.SetGain(gain, 
                new MediaTime(), 
                new MediaTime());
        }


    }
}
