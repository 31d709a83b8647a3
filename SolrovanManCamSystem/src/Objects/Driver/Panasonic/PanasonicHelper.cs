/*
 * Converts between user speeds and protocol speeds centred on 50, where Left maps below 50, Right
 * above it, and Stop to 50 itself.
 */
namespace Solrovan.ManCamSystem.Objects.Driver.Panasonic
{
    public class PanasonicHelper
    {
        /// <summary>
        /// Returns the distance from 50, e.g. 26 and 74 both give 24, and exactly 50 also gives 24.
        /// </summary>
        public static int ConvertSpeedValueToUser(int speed)
        {
            if (speed < 50)
            {
                speed = 50 - speed;
            }
            else if (speed > 50)
            {
                speed = speed - 50;
            }
            else
            {
                speed = 24;
            }

            return speed;
        }

        public static int ConvertSpeedValueToProtocol(int speed, SpeedType speed_type)
        {
            switch (speed_type)
            {
                case SpeedType.Left:
                    return 50 - speed;
                case SpeedType.Right:
                    return 50 + speed;
                case SpeedType.Stop:
                    return 50;
                default:
                    return speed;
            }
        }
    }
}
