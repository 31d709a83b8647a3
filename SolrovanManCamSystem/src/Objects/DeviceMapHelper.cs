/*
 * Maps a DetectorPriority to its display text from the project resources; the private constructor
 * leaves only the static method usable. Any value outside the five named members, such as a cast
 * integer, yields an empty string.
 */
using Solrovan.ManCamSystem.Properties;

namespace Solrovan.ManCamSystem.Objects
{
    public class DeviceMapHelper
    {
        private DeviceMapHelper()
        {
        }

        public static string GetPriorityNameByType(DetectorPriority priority)
        {
            switch (priority)
            {
                case DetectorPriority.Low: return Resources.Str_PriorityLow; 
                case DetectorPriority.BelowMiddle: return Resources.Str_PriorityBelowMiddle; 
                case DetectorPriority.Middle: return Resources.Str_PriorityMiddle; 
                case DetectorPriority.AboveMiddle: return Resources.Str_PriorityAboveMiddle; 
                case DetectorPriority.High: return Resources.Str_PriorityHigh; 
            }
            return "";
        }
    }
}
