namespace PlayerContract
{
    /// <summary>
    /// Converting database vense linear
    /// </summary>
    public class DbConverter
    {
        /// <summary>
        /// Static helpers only; no instances.
        /// </summary>
        private DbConverter()
        {
        }

        /// <summary>
        /// Converting from db to linear value
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static uint DbToLin(double value)
        {
            if (!(value < 24))
                return (uint)(System.Math.Pow(10, 24 / (double)20) * 16384 + 0.5);
            return (uint)(System.Math.Pow(10, value / 20) * 16384 + 0.5);
        }
        /// <summary>
        /// Zero maps to -100 dB instead of negative infinity; 16384 gives 0 dB.
        /// </summary>
        public static double LinToDb(uint value)
        {
            if (value >= 1)
                return 20 * System.Math.Log10(((double)value / (double)16384));
            return -100;
        }
    }

}
