/*
 * Defines three enums used by the model: horizontal content alignment, beat player channel and
 * allowed beat subdivisions. Each member carries an EnumDisplayName attribute that pairs it with a
 * resource key and the Properties.Resources type. That class exposes a property of the same name
 * for each key, which returns the localized string for the current resource culture.
 */
using NetHelpers;

namespace NJM.Model {
    /// <summary>
    /// Default has value 0, so a field of this type that has not been set reads as Default.
    /// </summary>
    public enum ButtonContentHorizontalAlignmentEnum {
        /// <summary>
        /// Default uses the shared Default resource key, not one with a HorizontalAlignmentEnum_
        /// prefix.
        /// </summary>
        [EnumDisplayName( "Default", typeof( Properties.Resources ) )]
        Default,
        [EnumDisplayName( "HorizontalAlignmentEnum_Left", typeof( Properties.Resources ) )]
        Left,
        [EnumDisplayName( "HorizontalAlignmentEnum_Center", typeof( Properties.Resources ) )]
        Center,
        [EnumDisplayName( "HorizontalAlignmentEnum_Right", typeof( Properties.Resources ) )]
        Right,
    }

    /// <summary>
    /// BeatPlayerChannelDefault is 0 and is therefore the value of an unset field.
    /// </summary>
    public enum BeatPlayerChannelEnum {
        [EnumDisplayName( "BeatPlayerChannelDefault", typeof( Properties.Resources ) )]
        BeatPlayerChannelDefault,
        [EnumDisplayName( "BeatPlayerChannelA", typeof( Properties.Resources ) )]
        BeatPlayerChannelA,
        [EnumDisplayName( "BeatPlayerChannelB", typeof( Properties.Resources ) )]
        BeatPlayerChannelB,
        [EnumDisplayName( "BeatPlayerChannelC", typeof( Properties.Resources ) )]
        BeatPlayerChannelC,
        [EnumDisplayName( "BeatPlayerChannelD", typeof( Properties.Resources ) )]
        BeatPlayerChannelD,
    }

    /// <summary>
    /// Values are implicit, from None = 0 to ThirtySecond = 6, so inserting or reordering members
    /// shifts every later value.
    /// </summary>
    public enum AllowedBeatsEnum {
        [EnumDisplayName( "AllowedBeatsEnum_None", typeof( Properties.Resources ) )]
        None,
        [EnumDisplayName( "AllowedBeatsEnum_Full", typeof( Properties.Resources ) )]
        Full,
        [EnumDisplayName( "AllowedBeatsEnum_Half", typeof( Properties.Resources ) )]
        Half,
        [EnumDisplayName( "AllowedBeatsEnum_Quarter", typeof( Properties.Resources ) )]
        Quarter,
        [EnumDisplayName( "AllowedBeatsEnum_Eighth", typeof( Properties.Resources ) )]
        Eighth,
        [EnumDisplayName( "AllowedBeatsEnum_Sixteenth", typeof( Properties.Resources ) )]
        Sixteenth,
        [EnumDisplayName( "AllowedBeatsEnum_ThirtySecond", typeof( Properties.Resources ) )]
        ThirtySecond,
    }
}
