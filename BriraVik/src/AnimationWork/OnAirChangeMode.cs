/*
 * Three choices for an on-air state: set on air, set not on air, or leave it unchanged, each with
 * a resource display key.
 */
using NetHelpers;

namespace BriraVik.AnimationWork
{
    public enum OnAirChangeMode
    {
        [EnumDisplayName("OnAirChangeMode_OnAir", typeof(Properties.Resources))]
        OnAir,
        [EnumDisplayName("OnAirChangeMode_NotOnAir", typeof(Properties.Resources))]
        NotOnAir,
        [EnumDisplayName("OnAirChangeMode_Unchanged", typeof(Properties.Resources))]
        Unchanged
    }
}
