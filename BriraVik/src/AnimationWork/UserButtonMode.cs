/*
 * Two modes, dependent and independent, each tagged with an EnumDisplayName resource key in
 * Properties.Resources.
 */
using NetHelpers;

namespace BriraVik.AnimationWork
{
    public enum UserButtonMode
    {
        [EnumDisplayName("UserButtonMode_Dependent", typeof(Properties.Resources))]
        Dependent,
        [EnumDisplayName("UserButtonMode_Independent", typeof(Properties.Resources))]
        Independent,
    }
}
