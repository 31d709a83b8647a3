/*
 * Builds, once, a shared list of three built-in spot show types and adds a lookup that finds a
 * type in a list by its ShowType code.
 */
using System.Collections.Generic;
using System.Linq;

namespace MediaPlanner.ObjectModel
{
    public class SpotShowTypes
    {
        
        private static readonly List<SpotShowType> _defaultSpotShowTypes;

        /// <summary>
        /// All three are given template ShowSpot, yet ChangeTemplate keeps the built-in kind for
        /// codes 1 and 2, so their templates become SponsoringSpot and DirectInclusionSpot.
        /// </summary>
        static SpotShowTypes()
        {
            _defaultSpotShowTypes = new List<SpotShowType>();
            _defaultSpotShowTypes.Add(new SpotShowType(1, (int)SpotType.ShowSpot, Properties.Resources.Str_PhonogramType_BlockShow,
                                                    true, SpotType.ShowSpot));
            _defaultSpotShowTypes.Add(new SpotShowType(2, 1, Properties.Resources.Str_PhonogramType_Sponsoring,
                                                   true, SpotType.ShowSpot));
            _defaultSpotShowTypes.Add(new SpotShowType(3, 2, Properties.Resources.Str_PhonogramType_DirectInclusion,
                                                   true, SpotType.ShowSpot));
        }

        public static List<SpotShowType> DefaultSpotShowTypes
        {
            // Hands out the shared list itself, so any caller's changes are seen by all later
            // callers.
            get { return _defaultSpotShowTypes; }
        }
    }
    public static class SpotShowTypeExt
    {
        public static SpotShowType GetCustomSpotShowType(this List<SpotShowType>
            spot_show_types,int show_type)
        {
            // First match wins; null when no entry has the code.
            return spot_show_types.FirstOrDefault(x => x.ShowType == show_type);
        }

    }
}
