/*
 * Two header layouts; each value carries an EnumDisplayName attribute pointing at a key in
 * Properties.Resources.
 */
using NetHelpers;

namespace BriraVik.AnimationWork
{
    public enum JinglesHeaderView
    {
        [EnumDisplayName("Enum_JinglesHeaderView_StandartView", typeof(Properties.Resources))]
        StandartView,
        [EnumDisplayName("Enum_JinglesHeaderView_Inline", typeof(Properties.Resources))]
        Inline
    }
}
