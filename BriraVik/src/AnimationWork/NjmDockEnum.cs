/*
 * Four dock edges (left, top, right and bottom); each value carries an EnumDisplayName attribute
 * naming a key in Properties.Resources.
 */
using NetHelpers;

namespace BriraVik.AnimationWork
{
    public enum NjmDockEnum
    {
        [EnumDisplayName("NjmDockEnum_Left", typeof(Properties.Resources))]
        Left,
        [EnumDisplayName("NjmDockEnum_Top", typeof(Properties.Resources))]
        Top,
        [EnumDisplayName("NjmDockEnum_Right", typeof(Properties.Resources))]
        Right,
        [EnumDisplayName("NjmDockEnum_Bottom", typeof(Properties.Resources))]
        Bottom
    }
}
