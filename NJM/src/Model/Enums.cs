/*
 * Defines the shared enumerations and string constants of the button-layout model: alignment,
 * positioning, loop, figure, gain and button state choices, plus two tables of names. Most enum
 * members carry an EnumDisplayName attribute that pairs a key with typeof(Resources).
 * EditorResNames supplies the tab, group and property keys that IButton's editor attributes take.
 * ConstName holds interface-name strings and a data-contract namespace. Nothing here keeps state.
 * Enum members without explicit numbers take their values from declaration order, so inserting or
 * moving a member renumbers every member after it.
 */
using System;
using NetHelpers;
using NJM.Properties;

namespace NJM.Model
{
   /// <summary>
   /// Members take 0 to 3 in order (Default 0, Top 1, Center 2, Bottom 3), so a zero-initialized
   /// field reads as Default. IButton.IconVerticalAlignment holds this type.
   /// </summary>
   public enum ButtonContentVerticalAlignmentEnum
   {
      /// <summary>
      /// The key "Default" is shared with ButtonIconTitlePositionEnum.Default, so both display from
      /// one entry.
      /// </summary>
      [EnumDisplayName("Default", typeof(Resources))]
      Default,
      [EnumDisplayName("VerticalAlignmentEnum_Top", typeof(Resources))]
      Top,
      [EnumDisplayName("VerticalAlignmentEnum_Center", typeof(Resources))]
      Center,
      [EnumDisplayName("VerticalAlignmentEnum_Bottom", typeof(Resources))]
      Bottom,
   }


   /// <summary>
   /// Default is 0, TitleAboveIcon 1 and IconAboveTitle 2. IButton.IconTitlePosition holds it.
   /// </summary>
   public enum ButtonIconTitlePositionEnum
   {
      [EnumDisplayName("Default", typeof(Resources))]
      Default,
      [EnumDisplayName("ButtonIconTitlePositionEnum_TitleAboveIcon", typeof(Resources))]
      TitleAboveIcon,
      [EnumDisplayName("ButtonIconTitlePositionEnum_IconAboveTitle", typeof(Resources))]
      IconAboveTitle,
   }


   /// <summary>
   /// None is 0, LoopOutro 1 and LoopAll 2. IButton stores this as LoopEnumValue next to separate
   /// LoopOutro and LoopAll bool properties, and the interface does not define how the enum and the
   /// bools correspond.
   /// </summary>
   public enum ButtonLoopEnum
   {
      [EnumDisplayName("LoopEnum_None", typeof(Resources))]
      None,
      [EnumDisplayName("LoopEnum_LoopOutro", typeof(Resources))]
      LoopOutro,
      [EnumDisplayName("LoopEnum_LoopAll", typeof(Resources))]
      LoopAll,
   }

   /// <summary>
   /// Button states.
   /// </summary>
   [Flags]
   public enum ButtonStates
   {
      /// <summary>
      /// State is not determined.
      /// </summary>
      None = 0,

      /// <summary>
      /// File is awaiting for playing.
      /// </summary>
      Awaiting = 1,

      /// <summary>
      /// File is played next.
      /// </summary>
      Next = 1 << 1,

      /// <summary>
      /// File is playing.
      /// </summary>
      Playing = 1 << 2,
   }


   /// <summary>
   /// Button types.
   /// </summary>
   public enum ButtonTypes
   {
      /// <summary>
      /// Простая кнопка.
      /// </summary>
      Normal = 0,
      /// <summary>
      /// Кнопка выбороса.
      /// </summary>
      Drop = 1,
      /// <summary>
      /// Кнопка наложения до двух файлов.
      /// </summary>
      Over = 2,
   };

   /// <summary>
   /// Public const strings are copied into each referencing assembly when that assembly compiles,
   /// so changing a value takes effect there only after a rebuild. Most values here repeat an
   /// interface name, such as "IButton" and "ILayout" for the interfaces of those names.
   /// </summary>
   public static class ConstName
   {
      /// <summary>
      /// Kept as a const so it can be passed as an attribute argument, since attribute arguments
      /// must be compile-time constants.
      /// </summary>
      public const string DataContractNamespace = "vendor.example/factorylib";
      public const string ButtonName = "IButton";
      public const string DataName = "IData";
      public const string LayoutName = "ILayout";
      public const string PageName = "IPage";
      public const string PlayerName = "IPlayer";
      public const string PlayingButtonName = "IPlayingButton";
      public const string PlayingStateName = "IPlayingState";
      public const string ManagerName = "IManager";
      public const string ZoneSettingsName = "IZoneSettings";
      

      /// <summary>
      /// These three do not follow the interface-name pattern above. The identifiers are spelled
      /// Reciver and Reciever as they stand, and references must match that spelling.
      /// </summary>
      public const string D2ReciverName = "SJMEMC";
      public const string OBJID_SJM = "OBJID_SJM";
      public const string D3RecieverName = "NjmPlayer";

   }

   /// <summary>
   /// Explicit values pin Automatic to 0 and Manual to 1, so a zero-initialized field means
   /// Automatic and reordering the members leaves both numbers unchanged.
   /// </summary>
   public enum ContentPositioningModeEnum
   {
      [EnumDisplayName("ContentPositioningModeEnum_Automatic", typeof(Resources))]
      Automatic = 0,
      [EnumDisplayName("ContentPositioningModeEnum_Manual", typeof(Resources))]
      Manual = 1,
   }

   /// <summary>
   /// IButton passes these values, with typeof(Resources), to its Tab, GroupForTab, GroupForItem
   /// and PropertyItem attributes. Several PropertyItem keys there are literals equal to a value
   /// here, such as "ButtonWidth", "FontSize" and "IconColor". Changing a value here leaves those
   /// literals as they are, and the two then differ.
   /// </summary>
   public static class EditorResNames
   {

      #region Tabs

      /// <summary>
      /// TabCommon is the only tab IButton declares, and every GroupForTab on it places its group
      /// in this tab.
      /// </summary>
      public const string TabCommon = "TabCommon";
      
      #endregion // TabCommon

      #region Groups

      /// <summary>
      /// IButton's GroupForTab attributes declare eight of these ten groups; GroupTitleFontSettings
      /// and GroupCounterFontSettings are not among them.
      /// </summary>
      public const string GroupCommon = "GroupCommon";
      public const string GroupContentAlignment = "GroupContentAlignment";
      public const string GroupBackTimer = "GroupBackTimer";
      public const string GroupTitleFontSettings = "GroupTitleFontSettings";
      public const string GroupCounterFontSettings = "GroupCounterFontSettings";
      public const string GroupButtonIconSettings = "GroupButtonIconSettings";
      public const string GroupButtonRemoteSettings = "GroupButtonRemoteSettings";
      public const string GroupButtonBeatSettings = "GroupButtonBeatSettings";
      public const string GroupPlaybackSettings = "GroupPlaybackSettings";
      public const string GroupFaderSettings = "GroupFaderSettings";
      
      #endregion // Groups

      #region General Settings

      /* Page */
      public const string Name = "Name";
      /// <summary>
      /// IButton's own TimeStretch property uses ButtonTimeStretch as its key, not this page-level
      /// key.
      /// </summary>
      public const string TimeStretch = "TimeStretch";
      public const string PageBackgroundColor = "PageBackgroundColor";
      public const string PageBackgroundImage = "PageBackgroundImage";
      public const string PageBackgroundStretch = "PageBackgroundStretch";
      public const string PageCurrentEffect = "PageCurrentEffect";
      public const string PageButtonsBackground = "PageButtonsBackground";
      public const string PageButtonsForeground = "PageButtonsForeground";
      public const string PageWidth = "PageWidth";
      public const string PageHeight = "PageHeight";
      public const string PageCornerRoundness = "PageCornerRoundness";
      public const string PageReadyForAir = "PageReadyForAir";

      /* IButton */
      public const string ButtonTimeStretch = "ButtonTimeStretch";
      /// <summary>
      /// IButton refers to these keys through string literals with the same text, for example
      /// PropertyItem("ButtonType").
      /// </summary>
      public const string ButtonType = "ButtonType";
      public const string ButtonLoop = "ButtonLoop";
      public const string ButtonLoopOutro = "ButtonLoopOutro";
      public const string ButtonBackColor = "ButtonBackColor";
      public const string ButtonLocationX = "ButtonLocationX";
      public const string ButtonLocationY = "ButtonLocationY";
      public const string ButtonWidth = "ButtonWidth";
      public const string ButtonHeight = "ButtonHeight";
      public const string ButtonFigureType = "ButtonFigureType";
      public const string ButtonFigureParameter = "ButtonFigureParameter";
      public const string ButtonIconPath = "ButtonIconPath";
      public const string IconColor = "IconColor";
      public const string BeatPlayerChannel = "BeatPlayerChannel";
      public const string ButtonHorizontalTextAlignment = "ButtonHorizontalTextAlignment";
      public const string ButtonVerticalTextAlignment = "ButtonVerticalTextAlignment";
      public const string ButtonIconStretch = "ButtonIconStretch";
      public const string ButtonStartType = "ButtonStartType";
      public const string ButtonBpm = "ButtonBpm";
      public const string ButtonAllowedBeats = "ButtonAllowedBeats";

      /* ZoneSettings */
      public const string ZoneSettings = "ZoneSettings";
      public const string ZoneLocationX = "ZoneLocationX";
      public const string ZoneLocationY = "ZoneLocationY";
      public const string ZoneWidthRelative = "ZoneWidthRelative";
      public const string ZoneHeightRelative = "ZoneHeightRelative";

      /// <summary>
      /// The values equal the IButton property names ZoneText and ZoneIcon and differ from their
      /// identifiers, which end in _Postfix.
      /// </summary>
      public const string ZoneText_Postfix = "ZoneText";
      public const string ZoneIcon_Postfix = "ZoneIcon";

      public const string ZoneTextGroup = "ZoneTextGroup";
      public const string ZoneIconGroup = "ZoneIconGroup";

      // Buttons Content Alignment
      public const string ContentPositioningMode = "ContentPositioningMode";

      /// <summary>
      /// These are button-level keys. The Page-prefixed set below repeats the same five with a Page
      /// prefix; for example, ButtonTitleHorizontalAlignment pairs with
      /// PageButtonTitleHorizontalAlignment.
      /// </summary>
      public const string ButtonIconTitlePosition = "ButtonIconTitlePosition";
      public const string ButtonTitleHorizontalAlignment = "ButtonTitleHorizontalAlignment";
      public const string ButtonTitleVerticalAlignment = "ButtonTitleVerticalAlignment";
      public const string ButtonIconHorizontalAlignment = "ButtonIconHorizontalAlignment";
      public const string ButtonIconVerticalAlignment = "ButtonIconVerticalAlignment";

      public const string TitleCustomLeftOffset = "TitleCustomLeftOffset";
      public const string TitleCustomTopOffset = "TitleCustomTopOffset";
      public const string IconCustomLeftOffset = "IconCustomLeftOffset";
      public const string IconCustomTopOffset = "IconCustomTopOffset";
      public const string IconCustomHeight = "IconCustomHeight";
      public const string IconCustomWidth = "IconCustomWidth";

      public const string PageButtonIconTitlePosition = "PageButtonIconTitlePosition";
      public const string PageButtonTitleHorizontalAlignment = "PageButtonTitleHorizontalAlignment";
      public const string PageButtonTitleVerticalAlignment = "PageButtonTitleVerticalAlignment";
      public const string PageButtonIconHorizontalAlignment = "PageButtonIconHorizontalAlignment";
      public const string PageButtonIconVerticalAlignment = "PageButtonIconVerticalAlignment";

      /// <summary>
      /// IButton.TitleFontSize uses "FontSize" as a literal key, equal to this value.
      /// </summary>
      public const string FontFamily = "FontFamily";
      public const string FontSize = "FontSize";
      public const string FontBold = "FontBold";
      public const string FontItalic = "FontItalic";

      /* FONT GROUPS */
      public const string Postfix_Buttons = "Postfix_Buttons";
      public const string Postfix_Counter = "Postfix_Counter";

      /* BACK TIMER */
      public const string BackTimerEnabled = "BackTimerEnabled";
      /// <summary>
      /// IButton uses these four through EditorResNames with Order 100 to 103, in this same
      /// sequence.
      /// </summary>
      public const string BackTimerMaxValue = "BackTimerMaxValue";
      public const string BackTimerLastSeconds = "BackTimerLastSeconds";
      public const string BackTimerFontSize = "BackTimerFontSize";

      /// <summary>
      /// IButton.PrerollMode uses this key with Order 104, continuing after the back-timer keys.
      /// </summary>
      public const string PrerollMode = "PrerollMode";

      #endregion // General Settings

      #region User Buttons Common
      /* PROPS TABS */
      public const string PropsTabButtons = "PropsTabButtons_ResName";
      /// <summary>
      /// These values add a _ResName suffix to their identifiers; for example, PropsTabFader holds
      /// "PropsTabFader_ResName", while most other constants here hold their own identifier.
      /// </summary>
      public const string PropsTabUserButtons = "PropsTabUserButtons_ResName";
      public const string PropsTabFader = "PropsTabFader_ResName";
      public const string PropsTabCommon = "PropsTabCommon_ResName";
      public const string PropsTabPlayback = "PropsTabPlayback_ResName";

      /* PROPS GROUPS */
      public const string PropsGroupCommon = "PropsGroupCommon";
      public const string PropsGroupUserButtons = "PropsGroupUserButtons";

      /* PROPS GROUPS PER TAB */
      public const string PropsGroupFader = "PropsGroupFader";
      public const string PropsGroupCommonForCommon = "PropsGroupCommonForCommon";
      public const string PropsGroupIcons = "PropsGroupIcons";
      public const string PropsGroupCommonForPlayback = "PropsGroupCommonForPlayback";
      public const string PropsGroupHeader = "PropsGroupHeader";

      public const string SjmFaderPos = "SjmFaderPos";
      /// <summary>
      /// FadeOutMs, FadeOutNextMs and BalanceDbSec are used by IButton's fader properties with
      /// Order 220 to 222.
      /// </summary>
      public const string BalanceDbSec = "BalanceDbSec";
      public const string RestartBtn = "RestartBtn";
      public const string StartNextAutoBtn = "StartNextAutoBtn";
      public const string FadeOutNextMs = "FadeOutNextMs";
      public const string FadeOutMs = "FadeOutMs";

      public const string ShowIconFader = "ShowIconFader";
      public const string ShowIconTs = "ShowIconTs";
      public const string ShowIconLoop = "ShowIconLoop";
      public const string ShowIconDrop = "ShowIconDrop";
      public const string ShowIconOver = "ShowIconOver";
      public const string ShowIconNoaudio = "ShowIconNoaudio";
      public const string ShowIconHavePrev = "ShowIconHavePrev";
      public const string ShowIconHaveNext = "ShowIconHaveNext";
      #endregion // User Buttons Common

      #region Remote
      /// <summary>
      /// IButton uses these three remote keys with Order 250 to 252.
      /// </summary>
      public const string IndId = "IndId";
      public const string CmdId = "CmdId";
      public const string ByStop = "ByStop";
      #endregion //Remote

      // Manual Page Switch
      public const string ManualOnAirSwitch = "ManualOnAirSwitch";

      public const string OnAirDefaultState = "OnAirDefaultState";

      public const string ShowPflButtonMode = "ShowPflButtonMode";
      public const string ShowChannelStopButtonsMode = "ShowChannelStopButtonsMode";
   }


   /// <summary>
   /// Figures.
   /// </summary>
   public enum Figures
   {
      /// <summary>
      /// Rectangle is 0 and Circle is 9 in declaration order. The members from ChamferBlock on
      /// continue from 10 to 23 and carry no EnumDisplayName attribute.
      /// </summary>
      [EnumDisplayName("Figures_Rectangle", typeof(Resources))]
      Rectangle,
      [EnumDisplayName("Figures_TrapeciaLeft", typeof(Resources))]
      TrapeciaLeft,
      [EnumDisplayName("Figures_TrapeciaRight", typeof(Resources))]
      TrapeciaRight,
      [EnumDisplayName("Figures_ArrowLeft", typeof(Resources))]
      ArrowLeft,
      [EnumDisplayName("Figures_ArrowRight", typeof(Resources))]
      ArrowRight,
      [EnumDisplayName("Figures_ArrowTop", typeof(Resources))]
      ArrowTop,
      [EnumDisplayName("Figures_ArrowBottom", typeof(Resources))]
      ArrowBottom,
      [EnumDisplayName("Figures_TriangleRight", typeof(Resources))]
      TriangleRight,
      [EnumDisplayName("Figures_TriangleLeft", typeof(Resources))]
      TriangleLeft,
      [EnumDisplayName("Figures_Circle", typeof(Resources))]
      Circle,
      // The figures that 122's button views draw and its test data and stored defaults name.
      ChamferBlock,
      /// <summary>
      /// Values follow position, so inserting a member before this point shifts every later one;
      /// adding one right after Circle, for example, would make ChamferBlock 11 and Pentagon 24.
      /// </summary>
      DirectedChamferBlock,
      Tag,
      DirectedTag,
      RightDirectedRoundOnly,
      LeftDirectedRoundOnly,
      RightDirectedOnly,
      LeftDirectedOnly,
      Rhomb,
      Pigotina,
      Ts,
      Star,
      Hexagon,
      Pentagon,
   }


   /// <summary>
   /// High is 0, Medium 1 and Low 2, so numeric order runs opposite to the names: Low &gt; High is
   /// true on the underlying values.
   /// </summary>
   public enum GainLevels
   {
      High,
      Medium,
      Low
   }

   /// <summary>
   /// Left is 0 through Stretch 3, with no Default member, so a zero-initialized field reads as
   /// Left. IButton's horizontal alignment properties use ButtonContentHorizontalAlignmentEnum
   /// instead of this type.
   /// </summary>
   public enum HorizontalAlignmentEnum
   {
      [EnumDisplayName("HorizontalAlignmentEnum_Left", typeof(Resources))]
      Left,
      [EnumDisplayName("HorizontalAlignmentEnum_Center", typeof(Resources))]
      Center,
      [EnumDisplayName("HorizontalAlignmentEnum_Right", typeof(Resources))]
      Right,
      [EnumDisplayName("HorizontalAlignmentEnum_Stretch", typeof(Resources))]
      Stretch,
   }
}
