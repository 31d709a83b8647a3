/*
 * Enumerations for page buttons, page backgrounds, playback start timing, preroll, fader position
 * and visual effects. Every member except those of VisualEffects carries an EnumDisplayName
 * attribute that pairs it with a key in Properties.Resources. None of the enums assigns explicit
 * values except SjmFaderPos, so their values follow declaration order from 0.
 */
using NetHelpers;

namespace NJM.Model
{
    /// <summary>
    /// Start is 0, End is 1 and Outro is 2, and Start is the default value of an unset field of
    /// this type.
    /// </summary>
    public enum IndicatorFireEnum
    {
    	[EnumDisplayName("IndicatorFireEnum_Start", typeof(Properties.Resources))]
    	Start, 
    	[EnumDisplayName("IndicatorFireEnum_End", typeof(Properties.Resources))]
    	End, 
    	[EnumDisplayName("IndicatorFireEnum_Outro", typeof(Properties.Resources))]
        Outro
    }

    /// <summary>
    /// The resource keys start with ButtonIconTitlePositionEnum_ rather than with this enum's full
    /// name.
    /// </summary>
    public enum PageButtonIconTitlePositionEnum
    {
		[EnumDisplayName("ButtonIconTitlePositionEnum_TitleAboveIcon", typeof(Properties.Resources))] 
		TitleAboveIcon,
		[EnumDisplayName("ButtonIconTitlePositionEnum_IconAboveTitle", typeof(Properties.Resources))] 
		IconAboveTitle
    }

    public enum PageButtonContentHorizontalAlignmentEnum
    {
		[EnumDisplayName("HorizontalAlignmentEnum_Left", typeof(Properties.Resources))] 
		Left,
		[EnumDisplayName("HorizontalAlignmentEnum_Center", typeof(Properties.Resources))] 
		Center, 
		[EnumDisplayName("HorizontalAlignmentEnum_Right", typeof(Properties.Resources))] 
		Right
    }

    /// <summary>
    /// Top, Center and Bottom use the same resource keys as the first three members of
    /// VerticalAlignmentEnum, so changing one of those strings changes the text for both enums.
    /// </summary>
    public enum PageButtonContentVerticalAlignmentEnum
    {
		[EnumDisplayName("VerticalAlignmentEnum_Top", typeof(Properties.Resources))] 
		Top,
		[EnumDisplayName("VerticalAlignmentEnum_Center", typeof(Properties.Resources))] 
		Center, 
		[EnumDisplayName("VerticalAlignmentEnum_Bottom", typeof(Properties.Resources))] 
		Bottom
    }

    /// <summary>
    /// Fill is 0 and None is 1, so converting to any other stretch type with a different member
    /// order should map members by name, not by number.
    /// </summary>
    public enum PictStretch
    {
		[EnumDisplayName("PictStretch_Fill", typeof(Properties.Resources))] 
		Fill, 
		[EnumDisplayName("PictStretch_None", typeof(Properties.Resources))] 
		None, 
		[EnumDisplayName("PictStretch_Uniform", typeof(Properties.Resources))] 
		Uniform, 
		[EnumDisplayName("PictStretch_UniformToFill", typeof(Properties.Resources))] 
		UniformToFill
    }

    /// <summary>
    /// ByPrev is 0, so it is the value of any StartTypeEnum field that is never assigned; the
    /// beat-based members come in First and Any forms, each with beat, half-beat and
    /// beat-or-half-beat variants.
    /// </summary>
    public enum StartTypeEnum
	{
    	[EnumDisplayName("ButtonStartTypeByPrev", typeof(Properties.Resources))]
        ByPrev,
    	[EnumDisplayName("ButtonStartTypeImmediatelly", typeof(Properties.Resources))]
        Immediatelly,
    	[EnumDisplayName("ButtonStartTypeFirstBeat", typeof(Properties.Resources))]
        FirstBeat,
    	[EnumDisplayName("ButtonStartTypeFirstHalfBeat", typeof(Properties.Resources))]
        FirstHalfBeat,
    	[EnumDisplayName("ButtonStartTypeFirstBeatOrHalfBeat", typeof(Properties.Resources))]
        FirstBeatOrHalfBeat,
    	[EnumDisplayName("ButtonStartTypeAnyBeat", typeof(Properties.Resources))]
        AnyBeat,
    	[EnumDisplayName("ButtonStartTypeAnyHalfBeat", typeof(Properties.Resources))]
        AnyHalfBeat,
    	[EnumDisplayName("ButtonStartTypeAnyBeatOrHalfBeat", typeof(Properties.Resources))]
        AnyBeatOrHalfBeat
    }
    
    /// <summary>
    /// The members are named like constants, and PREROLL_MODE_COMPLETE, at 0, is the default.
    /// </summary>
    public enum PrerollModes
    {
    	[EnumDisplayName("PREROLL_MODE_COMPLETE", typeof(Properties.Resources))]
    	PREROLL_MODE_COMPLETE,
    	[EnumDisplayName("PREROLL_MODE_CAN_COMPLETE", typeof(Properties.Resources))]
    	PREROLL_MODE_CAN_COMPLETE,
    	[EnumDisplayName("PREROLL_MODE_NO_PREV", typeof(Properties.Resources))]
    	PREROLL_MODE_NO_PREV,
    	[EnumDisplayName("PREROLL_MODE_NEVER", typeof(Properties.Resources))]
    	PREROLL_MODE_NEVER
    }

    /// <summary>
    /// This enum is the same as PageButtonContentVerticalAlignmentEnum plus Stretch, which has the
    /// value 3.
    /// </summary>
    public enum VerticalAlignmentEnum
    {
		[EnumDisplayName("VerticalAlignmentEnum_Top", typeof(Properties.Resources))] 
		Top, 
		[EnumDisplayName("VerticalAlignmentEnum_Center", typeof(Properties.Resources))] 
		Center, 
		[EnumDisplayName("VerticalAlignmentEnum_Bottom", typeof(Properties.Resources))] 
		Bottom, 
		[EnumDisplayName("VerticalAlignmentEnum_Stretch", typeof(Properties.Resources))] 
		Stretch
    }

    /// <summary>
    /// The values are explicit and not contiguous: CENTER is 0, so it is the default, while LEFT
    /// and RIGHT sit at -1000 and 1000. A cast such as (SjmFaderPos)500 is still legal C#, but it
    /// matches no named member.
    /// </summary>
    public enum SjmFaderPos
    {
    	[EnumDisplayName("SJM_FADER_POS_CENTER", typeof(Properties.Resources))]
    	SJM_FADER_POS_CENTER = 0,
    	[EnumDisplayName("SJM_FADER_POS_LEFT", typeof(Properties.Resources))]
    	SJM_FADER_POS_LEFT = -1000,
    	[EnumDisplayName("SJM_FADER_POS_RIGHT", typeof(Properties.Resources))]
    	SJM_FADER_POS_RIGHT = 1000
    }

	/// <summary>
	/// This is the only enum here with no display-name attributes, and Off, at 0, is its default.
	/// </summary>
	public enum VisualEffects
	{
		Off, Waver, Bubbles
	}

}
