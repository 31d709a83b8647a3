/*
 * Contract for a page of buttons: the page's buttons, grid size, button colors and fonts, content
 * alignment, background, and fade and balance settings. The attributes on the interface declare
 * one tab, TabCommon, and six groups. Properties tagged with GroupForItem are placed in those
 * groups, using PropertyItem or ExtractProperties with resource keys. Properties with no such
 * attributes, such as Buttons, the margins, TmStamp, MasterId and IndependentMode, carry no editor
 * metadata. Because the interface inherits INotifyPropertyChanged, implementers are expected to
 * raise change events.
 */
using System.Collections.Generic;
using System.ComponentModel;
using CommonAttributes.PropertyEditor;

namespace NJM.Model
{
	/// <summary>
	/// Each GroupForTab names TabCommon, the same key as the Tab attribute, and the strings passed
	/// to GroupForItem below must match one of these group keys.
	/// </summary>
	[Tab("TabCommon", typeof(Properties.Resources))]
    [GroupForTab("GroupCommon", typeof(Properties.Resources), "TabCommon")]
    [GroupForTab("GroupTitleFontSettings", typeof(Properties.Resources), "TabCommon")]
    [GroupForTab("GroupFaderSettings", typeof(Properties.Resources), "TabCommon")]
    [GroupForTab("GroupCounterFontSettings", typeof(Properties.Resources), "TabCommon")]
    [GroupForTab("GroupContentAlignment", typeof(Properties.Resources), "TabCommon")]
    [GroupForTab("GroupPlaybackSettings", typeof(Properties.Resources), "TabCommon")]
    public interface IPage : INamedUnique, INotifyPropertyChanged
    {
        /// <summary>
        /// The setter takes any IEnumerable, so the interface does not fix which collection type an
        /// implementer stores.
        /// </summary>
        IEnumerable<IButton> Buttons { get; set; }

        [GroupForItem("GroupCommon")]
        [PropertyItem("PageReadyForAir", typeof(Properties.Resources))]
        bool ReadyForAir { get; set; }

        [PropertyItem("BeatPlayerChannel", typeof(Properties.Resources))]
		[GroupForItem("GroupPlaybackSettings")]
        BeatPlayerChannelEnum BeatPlayerChannel { get; set; }

        /// <summary>
        /// GridWidth and GridHeight are shown under the keys PageWidth and PageHeight; being uint,
        /// they cannot be negative, but the type does not rule out zero.
        /// </summary>
        [PropertyItem("PageWidth", typeof(Properties.Resources))]
        [GroupForItem("GroupCommon")]
        uint GridWidth { get; set; }

        [PropertyItem("PageHeight", typeof(Properties.Resources))]
        [GroupForItem("GroupCommon")]
        uint GridHeight { get; set; }

        [GroupForItem("GroupCommon")]
        [PropertyItem("TimeStretch", typeof(Properties.Resources))]
        bool TimeStretch { get; set; }

        /// <summary>
        /// Colors are held as a single uint and edited through a dedicated color editor id given in
        /// EditorId.
        /// </summary>
        [GroupForItem("GroupCommon")]
        [PropertyItem("PageButtonsBackground", typeof(Properties.Resources), EditorId = "BriraVikColorEditorFactory")]
        uint ButtonBackColor { get; set; }

        [GroupForItem("GroupCommon")]
        [PropertyItem("PageButtonsForeground", typeof(Properties.Resources), EditorId = "BriraVikColorEditorFactory")]
        uint ButtonTextColor { get; set; }

        /// <summary>
        /// ButtonTextFont and ButtonCounterFont share the FontInfo type and differ only in group
        /// and in postfix resource key.
        /// </summary>
        [GroupForItem("GroupTitleFontSettings")]
        [ExtractProperties("Postfix_Buttons", typeof(Properties.Resources))]
        FontInfo ButtonTextFont { get; set; }

		[GroupForItem("GroupCounterFontSettings")]
		[ExtractProperties("Postfix_Counter", typeof(Properties.Resources))]
        FontInfo ButtonCounterFont { get; set; }

        /// <summary>
        /// Buttons3d, Buttons3dDepth and the four margins carry no editor attributes, and the int
        /// type places no limit on their sign.
        /// </summary>
        bool Buttons3d { get; set; }

        int Buttons3dDepth { get; set; }

        [GroupForItem("GroupCommon")]
        [PropertyItem("PageCornerRoundness", typeof(Properties.Resources))]
        int ButtonsCornerRound { get; set; }

        [GroupForItem("GroupContentAlignment")]
        [PropertyItem("PageButtonIconTitlePosition", typeof(Properties.Resources))]
        PageButtonIconTitlePositionEnum IconTitlePosition { get; set; }

        [GroupForItem("GroupContentAlignment")]
        [PropertyItem("PageButtonTitleHorizontalAlignment", typeof(Properties.Resources))]
        PageButtonContentHorizontalAlignmentEnum TitleHorizontalAlignment { get; set; }

        [GroupForItem("GroupContentAlignment")]
        [PropertyItem("PageButtonIconHorizontalAlignment", typeof(Properties.Resources))]
        PageButtonContentHorizontalAlignmentEnum IconHorizontalAlignment { get; set; }

        [GroupForItem("GroupContentAlignment")]
        [PropertyItem("PageButtonIconVerticalAlignment", typeof(Properties.Resources))]
        PageButtonContentVerticalAlignmentEnum IconVerticalAlignment { get; set; }

        int MarginTop { get; set; }

        int MarginLeft { get; set; }

        int MarginBottom { get; set; }

        int MarginRight { get; set; }

        /// <summary>
        /// The gradient is typed as object, so the interface accepts a value of any type here.
        /// </summary>
        object BackgroundGradient { get; set; }

        /// <summary>
        /// The image is a string, edited through its own background editor id.
        /// </summary>
        [GroupForItem("GroupCommon")]
        [PropertyItem("PageBackgroundImage", typeof(Properties.Resources), EditorId = "BriraVikBackgroundEditorFactory")]
        string BackgroundImage { get; set; }

        [GroupForItem("GroupCommon")]
        [PropertyItem("PageBackgroundColor", typeof(Properties.Resources), EditorId = "BriraVikColorEditorFactory")]
        uint BackgroundColor { get; set; }

        [GroupForItem("GroupCommon")]
        [PropertyItem("PageBackgroundStretch", typeof(Properties.Resources))]
        PictStretch BackgroundStretch { get; set; }

        /// <summary>
        /// TmStamp is a raw byte array with no editor attributes.
        /// </summary>
        byte[] TmStamp { get; set; }

        /// <summary>
        /// FadeOutMs is nullable and marked IsNullable, so null, meaning unset, is distinct from 0
        /// ms.
        /// </summary>
        [GroupForItem("GroupFaderSettings")]
		[PropertyItem("FadeOutMs", typeof(Properties.Resources), Order = 220, IsNullable = true)]
		uint? FadeOutMs { get; set; }

		/// <summary>
		/// FadeOutNextMs and BalanceDbSec continue the Order sequence after FadeOutMs, with 221 and
		/// 222, which keeps the three fader settings in that order.
		/// </summary>
		[GroupForItem("GroupFaderSettings")]
		[PropertyItem("FadeOutNextMs", typeof(Properties.Resources), Order = 221, IsNullable = true)]
		uint? FadeOutNextMs { get; set; }

		/// <summary>
		/// Signed, from -240 to 240 tenths of a decibel. Null means unset.
		/// </summary>
		[GroupForItem("GroupFaderSettings")]
		[PropertyItem("BalanceDbSec", typeof(Properties.Resources), Order = 222, IsNullable = true)]
		int? BalanceDbSec { get; set; }

        /// <summary>
        /// MasterId and IndependentMode carry no editor attributes, and a null MasterId is allowed
        /// by the type.
        /// </summary>
        int? MasterId { get; set; }

        bool IndependentMode { get; set; }
    }
}
