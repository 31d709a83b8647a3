/*
 * Converts between database rows (layouts, pages, buttons, button-to-button links and button-to-PH
 * links) and the in-memory ILayout, IPage, IButton and PlayingItem objects, in both directions.
 * Reading starts at ToLayout. It prefetches label data, builds pages and buttons from row columns
 * and default values, then overlays each object with settings decoded from its hex NcRoot blob
 * through path-keyed setter maps built in the static constructor. Writing starts at ToSjmLayouts.
 * It loads existing rows into a SjmDbChangeSet cache and queues rows no longer referenced into
 * trash lists. It then maps objects onto reused or new rows, encodes NcRoot through the matching
 * getter maps, removes the trash from the context and wires button links once every page row
 * exists. Label data for each playing item travels as XML, and items that are not main have their
 * marking values cleared when those labels are built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NJM;
using NJM.Model;
using Solrovan;
using System.Collections.ObjectModel;
using BELTEZO;
using TORBEVIA.Core;
using NetHelpers;
using System.Windows;
using System.Collections.Concurrent;
using System.ComponentModel;
using Configurator;
using TORBEVIA.Core.Helpers;
using TORBEVIA.Schedule.Types;
using IValueContainer = TORBEVIA.Core.IValueContainer;

namespace DBApi
{
    public static class EntityTypeConverter
    {
        /// <summary>
        /// Fills the six path-keyed maps once per process. C# runs every static field initializer
        /// before this body, including the path strings declared near the end of the class, so the
        /// keys built here see their final values. Each map is filled through
        /// collection-initializer Add, so a repeated key throws while the type initializes and
        /// every later use of the class fails.
        /// </summary>
        static EntityTypeConverter()
        {
            // Read map for layouts. Its one entry sits at root\PageOrderContainer\PageOrder and
            // holds a ';' separated id list. That entry reorders the Pages list already built by
            // ToLayout through ToArrangedList instead of replacing it.
            _ncRootFieldsLayout = new Dictionary<string, Action<object, string, object>>
            {
                { FormatNcRootPath (FormatValuePath (_pageOrderContainer, _pageOrder)), (a, b, c) => ((ILayout)a).Pages = ToArrangedList (((ILayout)a).Pages, (string)c) },
            };

            // Read map for pages. Each setter unboxes the decoded value with a direct cast, so a
            // value stored as another boxed type throws InvalidCastException. Integers arrive as
            // uint and are narrowed to int where the property needs it. 0xFFFFFFFF in the fade and
            // balance entries decodes to null. A weight of 700 or more reads as bold, so 600 stays
            // regular. The AdvancedParameters entry casts the page itself to AdvancedPageFields
            // and copies the deserialized fields into it.
            _ncRootFieldsPage = new Dictionary<string, Action<object, string, object>>
            {
                { FormatNcRootPath (_backColor), (a, b, c) => ((IPage)a).BackgroundColor = (uint)c },
                { FormatNcRootPath (_btnColor), (a, b, c) => ((IPage)a).ButtonBackColor = (uint)c },
                { FormatNcRootPath (_btnRounded), (a, b, c) => ((IPage)a).Buttons3d = (uint)c != 0 },
                { FormatNcRootPath (_btn3DDepth), (a, b, c) => ((IPage)a).Buttons3dDepth = (int)(uint)c },
                { FormatNcRootPath (_btnRadius), (a, b, c) => ((IPage)a).ButtonsCornerRound = (int)(uint)c },
                { FormatNcRootPath (_btnMargin_left), (a, b, c) => ((IPage)a).MarginLeft = (int)(uint)c },
                { FormatNcRootPath (_btnMargin_right), (a, b, c) => ((IPage)a).MarginRight = (int)(uint)c },
                { FormatNcRootPath (_btnMargin_top), (a, b, c) => ((IPage)a).MarginTop = (int)(uint)c },
                { FormatNcRootPath (_btnMargin_bottom), (a, b, c) => ((IPage)a).MarginBottom = (int)(uint)c },
                { FormatNcRootPath (_textColor), (a, b, c) => ((IPage)a).ButtonTextColor = (uint)c },
                { FormatNcRootPath (_mode), (a, b, c) => ((IPage)a).TimeStretch = ((uint)c & (uint)PageMode.SJM_PAGE_MODE_BTN_TS) != 0 },
                { FormatNcRootPath (_fadeOutMs), (a, b, c) => ((IPage)a).FadeOutMs = (uint)c != 0xFFFFFFFF ? (uint)c : (uint?)null },
                { FormatNcRootPath (_fadeOutNextMs), (a, b, c) => ((IPage)a).FadeOutNextMs = (uint)c != 0xFFFFFFFF ? (uint)c : (uint?)null },
                { FormatNcRootPath (_balanceDbSec), (a, b, c) => ((IPage)a).BalanceDbSec = (uint)c != 0xFFFFFFFF ? (int)(uint)c : (int?)null },
                { FormatNcRootPath (_lfName_lfFaceName), (a, b, c) => ((IPage)a).ButtonTextFont.FaceName = (string)c },
                { FormatNcRootPath (_lfName_lfWeight), (a, b, c) => ((IPage)a).ButtonTextFont.Bold = FontWeight.FromOpenTypeWeight ((int)(uint)c) >= FontWeights.Bold },
                { FormatNcRootPath (_lfName_lfItalic), (a, b, c) => ((IPage)a).ButtonTextFont.Italic = (uint)c != 0 },
                { FormatNcRootPath (_lfNameSz), (a, b, c) => ((IPage)a).ButtonTextFont.FontSize = (float)(double)c },
                { FormatNcRootPath (_lfCnt_lfFaceName), (a, b, c) => ((IPage)a).ButtonCounterFont.FaceName = (string)c },
                { FormatNcRootPath (_lfCnt_lfWeight), (a, b, c) => ((IPage)a).ButtonCounterFont.Bold = FontWeight.FromOpenTypeWeight ((int)(uint)c) >= FontWeights.Bold },
                { FormatNcRootPath (_lfCnt_lfItalic), (a, b, c) => ((IPage)a).ButtonCounterFont.Italic = (uint)c != 0 },
                { FormatNcRootPath (_lfCntSz), (a, b, c) => ((IPage)a).ButtonCounterFont.FontSize = (float)(double)c },
                { FormatNcRootPath (_advancedParameters), (a, b, c) => ((AdvancedPageFields)a).CopyFrom (SerializerHelper.ObjectFromString<AdvancedPageFields> ((string)c)) },
                { FormatNcRootPath (_iconTitlePosition), (a, b, c) => ((IPage)a).IconTitlePosition = (PageButtonIconTitlePositionEnum)(int)(uint)c },
                { FormatNcRootPath (_titleHorizontalAlignment), (a, b, c) => ((IPage)a).TitleHorizontalAlignment = (PageButtonContentHorizontalAlignmentEnum)(int)(uint)c },
                { FormatNcRootPath (_iconHorizontalAlignment), (a, b, c) => ((IPage)a).IconHorizontalAlignment = (PageButtonContentHorizontalAlignmentEnum)(int)(uint)c },
                { FormatNcRootPath (_iconVerticalAlignment), (a, b, c) => ((IPage)a).IconVerticalAlignment = (PageButtonContentVerticalAlignmentEnum)(int)(uint)c },
                { FormatNcRootPath (_beatPlayerChannel), (a, b, c) => ((IPage)a).BeatPlayerChannel = EnumHelper.ToEnum<BeatPlayerChannelEnum> (c.ToString()) },
            };

            // Read map for buttons. The p_elem key receives one decoded p_elem container per call
            // and passes it to FromItemContainer, which merges it into the labels of the matching
            // playing item. PlayingItems must therefore be filled before this map runs.
            // TitleFontSize and UserButtonPosition accept null. The alignment, position and mode
            // enums are converted from uint through int.
            _ncRootFieldsButton = new Dictionary<string, Action<object, string, object>>
            {
                { FormatNcRootPath (_titleFontSize), (a, b, c) => ((IButton)a).TitleFontSize = (double?)c },
                { FormatNcRootPath (_backColor), (a, b, c) => ((IButton)a).BackColor = (uint)c },
                { FormatNcRootPath (_indId), (a, b, c) => ((IButton)a).IndId = (string)c },
                { FormatNcRootPath (_cmdId), (a, b, c) => ((IButton)a).CmdId = (uint)c },
                { FormatNcRootPath (_byStop), (a, b, c) => ((IButton)a).ByStop = (IndicatorFireEnum)(int)(uint)c },
                { FormatNcRootPath (_startType), (a, b, c) => ((IButton)a).StartType = (StartTypeEnum)(int)(uint)c },
                { FormatNcRootPath (_fadeOutMs), (a, b, c) => ((IButton)a).FadeOutMs = (uint)c != 0xFFFFFFFF ? (uint)c : (uint?)null },
                { FormatNcRootPath (_fadeOutNextMs), (a, b, c) => ((IButton)a).FadeOutNextMs = (uint)c != 0xFFFFFFFF ? (uint)c : (uint?)null },
                { FormatNcRootPath (_balanceDbSec), (a, b, c) => ((IButton)a).BalanceDbSec = (uint)c != 0xFFFFFFFF ? (int)(uint)c : (int?)null },
                { FormatNcRootPath (_advancedParameters), (a, b, c) => ((AdvancedButtonFields)a).CopyFrom (SerializerHelper.ObjectFromString<AdvancedButtonFields> ((string)c)) },
                { FormatNcRootPath (FormatContainerPath (_p_elem)), (a, b, c) => FromItemContainer ((IButton)a, (IValueContainer)c) },
                { FormatNcRootPath (_contentPositioningMode), (a, b, c) => ((IButton)a).ContentPositioningMode = (ContentPositioningModeEnum)(int)(uint)c },
                { FormatNcRootPath (_iconTitlePosition), (a, b, c) => ((IButton)a).IconTitlePosition = (ButtonIconTitlePositionEnum)(int)(uint)c },
                { FormatNcRootPath (_titleHorizontalAlignment), (a, b, c) => ((IButton)a).TitleHorizontalAlignment = (ButtonContentHorizontalAlignmentEnum)(int)(uint)c },
                { FormatNcRootPath (_iconHorizontalAlignment), (a, b, c) => ((IButton)a).IconHorizontalAlignment = (ButtonContentHorizontalAlignmentEnum)(int)(uint)c },
                { FormatNcRootPath (_iconVerticalAlignment), (a, b, c) => ((IButton)a).IconVerticalAlignment = (ButtonContentVerticalAlignmentEnum)(int)(uint)c },
                { FormatNcRootPath (_titleCustomLeftOffset), (a, b, c) => ((IButton)a).TitleCustomLeftOffset = (double)c },
                { FormatNcRootPath (_titleCustomTopOffset), (a, b, c) => ((IButton)a).TitleCustomTopOffset = (double)c },
                { FormatNcRootPath (_iconCustomLeftOffset), (a, b, c) => ((IButton)a).IconCustomLeftOffset = (double)c },
                { FormatNcRootPath (_iconCustomTopOffset), (a, b, c) => ((IButton)a).IconCustomTopOffset = (double)c },
                { FormatNcRootPath (_iconCustomHeight), (a, b, c) => ((IButton)a).IconCustomHeight = (double)c },
                { FormatNcRootPath (_iconCustomWidth), (a, b, c) => ((IButton)a).IconCustomWidth = (double)c },
                { FormatNcRootPath (_userButtonPosition), (a, b, c) => ((IButton)a).UserButtonPosition = c != null ? (int?)(uint)c : null },
                { FormatNcRootPath (_beatPlayerChannel), (a, b, c) => ((IButton)a).BeatPlayerChannel = EnumHelper.ToEnum<BeatPlayerChannelEnum> (c.ToString()) },
            };

            // Write map for layouts, mirroring the read map: Pages are written as their ids joined
            // by ';', so pages with ids 4, 7 and 2 give "4;7;2".
            _layoutFieldsNcRoot = new Dictionary<string, Func<object, string, object>>
            {
                { FormatNcRootPath (FormatValuePath (_pageOrderContainer, _pageOrder)), (a, b) => ToCsv (((ILayout)a).Pages) },
            };

            // Write map for pages, keyed by the same paths as _ncRootFieldsPage. A key written
            // here without a read counterpart would be stored but ignored on load. ToNcRoot skips
            // a getter that returns null, such as an unset FadeOutMs, so on load the property
            // keeps its PageDefaults value. Bold is written as weight 700 and regular as 400.
            // TimeStretch becomes the 0x1 page-mode bit.
            _pageFieldsNcRoot = new Dictionary<string, Func<object, string, object>>
            {
                { FormatNcRootPath (_backColor), (a, b) => ((IPage)a).BackgroundColor },
                { FormatNcRootPath (_btnColor), (a, b) => ((IPage)a).ButtonBackColor },
                { FormatNcRootPath (_btnRounded), (a, b) => ((IPage)a).Buttons3d ? 1 : 0 },
                { FormatNcRootPath (_btn3DDepth), (a, b) => (uint)((IPage)a).Buttons3dDepth },
                { FormatNcRootPath (_btnRadius), (a, b) => (uint)((IPage)a).ButtonsCornerRound },
                { FormatNcRootPath (_btnMargin_left), (a, b) => (uint)((IPage)a).MarginLeft },
                { FormatNcRootPath (_btnMargin_right), (a, b) => (uint)((IPage)a).MarginRight },
                { FormatNcRootPath (_btnMargin_top), (a, b) => (uint)((IPage)a).MarginTop },
                { FormatNcRootPath (_btnMargin_bottom), (a, b) => (uint)((IPage)a).MarginBottom },
                { FormatNcRootPath (_textColor), (a, b) => ((IPage)a).ButtonTextColor },
                { FormatNcRootPath (_mode), (a, b) => ((IPage)a).TimeStretch ? (uint)PageMode.SJM_PAGE_MODE_BTN_TS : 0u },
                { FormatNcRootPath (_fadeOutMs), (a, b) => ((IPage)a).FadeOutMs },
                { FormatNcRootPath (_fadeOutNextMs), (a, b) => ((IPage)a).FadeOutNextMs },
                { FormatNcRootPath (_balanceDbSec), (a, b) => (uint?)((IPage)a).BalanceDbSec },
                { FormatNcRootPath (_lfName_lfFaceName), (a, b) => ((IPage)a).ButtonTextFont.FaceName },
                { FormatNcRootPath (_lfName_lfWeight), (a, b) => (uint)(((IPage)a).ButtonTextFont.Bold ? FontWeights.Bold : FontWeights.Normal).ToOpenTypeWeight() },
                { FormatNcRootPath (_lfName_lfItalic), (a, b) => ((IPage)a).ButtonTextFont.Italic ? 1 : 0 },
                { FormatNcRootPath (_lfNameSz), (a, b) => (double)((IPage)a).ButtonTextFont.FontSize },
                { FormatNcRootPath (_lfCnt_lfFaceName), (a, b) => ((IPage)a).ButtonCounterFont.FaceName },
                { FormatNcRootPath (_lfCnt_lfWeight), (a, b) => (uint)(((IPage)a).ButtonCounterFont.Bold ? FontWeights.Bold : FontWeights.Normal).ToOpenTypeWeight() },
                { FormatNcRootPath (_lfCnt_lfItalic), (a, b) => ((IPage)a).ButtonCounterFont.Italic ? 1 : 0 },
                { FormatNcRootPath (_lfCntSz), (a, b) => (double)((IPage)a).ButtonCounterFont.FontSize },
                { FormatNcRootPath (_advancedParameters), (a, b) => SerializerHelper.ObjectToString<AdvancedPageFields> (((AdvancedPageFields)a).Clone ()) },
                { FormatNcRootPath (_iconTitlePosition), (a, b) => ((IPage)a).IconTitlePosition },
                { FormatNcRootPath (_titleHorizontalAlignment), (a, b) => ((IPage)a).TitleHorizontalAlignment },
                { FormatNcRootPath (_iconHorizontalAlignment), (a, b) => ((IPage)a).IconHorizontalAlignment },
                { FormatNcRootPath (_iconVerticalAlignment), (a, b) => ((IPage)a).IconVerticalAlignment },
                { FormatNcRootPath (_beatPlayerChannel), (a, b) => ((IPage)a).BeatPlayerChannel },
            };

            // Write map for buttons. The p_elem key ends in an empty segment, which ToNcRoot
            // treats as a container slot. ToItemContainer fills it with an "array" container whose
            // p_elem rows land directly under root, one per playing item, in PlayingItems order.
            _buttonFieldsNcRoot = new Dictionary<string, Func<object, string, object>>
            {
                { FormatNcRootPath (_titleFontSize), (a, b) => ((IButton)a).TitleFontSize },
                { FormatNcRootPath (_backColor), (a, b) => ((IButton)a).BackColor },
                { FormatNcRootPath (_indId), (a, b) => ((IButton)a).IndId },
                { FormatNcRootPath (_cmdId), (a, b) => ((IButton)a).CmdId },
                { FormatNcRootPath (_byStop), (a, b) => (uint)(int)((IButton)a).ByStop },
                { FormatNcRootPath (_startType), (a, b) => (uint)(int)((IButton)a).StartType },
                { FormatNcRootPath (_fadeOutMs), (a, b) => ((IButton)a).FadeOutMs },
                { FormatNcRootPath (_fadeOutNextMs), (a, b) => ((IButton)a).FadeOutNextMs },
                { FormatNcRootPath (_balanceDbSec), (a, b) => (uint?)((IButton)a).BalanceDbSec },
                { FormatNcRootPath (_advancedParameters), (a, b) => SerializerHelper.ObjectToString<AdvancedButtonFields> (((AdvancedButtonFields)a).Clone ()) },
                { FormatNcRootPath (FormatContainerPath (_p_elem)), (a, b) => ToItemContainer ((IButton)a) },
                { FormatNcRootPath (_contentPositioningMode), (a, b) => ((IButton)a).ContentPositioningMode },
                { FormatNcRootPath (_iconTitlePosition), (a, b) => ((IButton)a).IconTitlePosition },
                { FormatNcRootPath (_titleHorizontalAlignment), (a, b) => ((IButton)a).TitleHorizontalAlignment },
                { FormatNcRootPath (_iconHorizontalAlignment), (a, b) => ((IButton)a).IconHorizontalAlignment },
                { FormatNcRootPath (_iconVerticalAlignment), (a, b) => ((IButton)a).IconVerticalAlignment },
                { FormatNcRootPath (_titleCustomLeftOffset), (a, b) => ((IButton)a).TitleCustomLeftOffset },
                { FormatNcRootPath (_titleCustomTopOffset), (a, b) => ((IButton)a).TitleCustomTopOffset },
                { FormatNcRootPath (_iconCustomLeftOffset), (a, b) => ((IButton)a).IconCustomLeftOffset },
                { FormatNcRootPath (_iconCustomTopOffset), (a, b) => ((IButton)a).IconCustomTopOffset },
                { FormatNcRootPath (_iconCustomHeight), (a, b) => ((IButton)a).IconCustomHeight },
                { FormatNcRootPath (_iconCustomWidth), (a, b) => ((IButton)a).IconCustomWidth },
                { FormatNcRootPath (_userButtonPosition), (a, b) => ((IButton)a).UserButtonPosition },
                { FormatNcRootPath (_beatPlayerChannel), (a, b) => ((IButton)a).BeatPlayerChannel },
            };
        }

        /// <summary>
        /// Switches
        /// </summary>
        #region Convert switches for PAGE
        private static class PageDefaults
        {
            /// <summary>
            /// Each get builds a new FontInfo, so every page owns its own font object. The NcRoot
            /// setters change FaceName, Bold, Italic and FontSize on that object in place, and a
            /// shared instance would carry one page's stored font into every other page.
            /// </summary>
            public static FontInfo ButtonCounterFont
            {
                get
                {
                    return new FontInfo
                    {
                        Bold = true,
                        FaceName = @"Arial",
                        FontSize = 1.5f,
                        Italic = false,
                    };
                }
            }

            public static FontInfo ButtonTextFont
            {
                get
                {
                    return new FontInfo
                    {
                        Bold = true,
                        FaceName = @"Arial",
                        FontSize = 1.0f,
                        Italic = false
                    };
                }
            }

            public static string BackgroundImage
            {
                get { return null; }
            }

            public static object BackgroundGradient
            {
                get { return null; }
            }

            /// <summary>
            /// ToPage assigns these values before FromNcRoot. Properties that have NcRoot keys,
            /// such as corner radius, 3D depth, margins and fades, are replaced there when the blob
            /// holds them.
            /// </summary>
            public static PictStretch BackgroundStretch
            {
                get { return PictStretch.UniformToFill; }
            }

            public static VisualEffects CurrentEffect
            {
                get { return VisualEffects.Off; }
            }

            public static int ButtonsCornerRound
            {
                get { return 10; }
            }

            public static int Buttons3dDepth
            {
                get { return 0; }
            }

            public static bool Buttons3d
            {
                get { return true; }
            }

            public static bool TimeStretch
            {
                get { return false; }
            }

            public static int MarginLeft
            {
                get { return 0; }
            }

            public static int MarginTop
            {
                get { return 0; }
            }

            public static int MarginRight
            {
                get { return 0; }
            }

            public static int MarginBottom
            {
                get { return 0; }
            }

            /// <summary>
            /// Null means no override. In the NcRoot blob the value 0xFFFFFFFF decodes to the same
            /// null.
            /// </summary>
            public static int? BalanceDbSec
            {
                get { return null; }
            }

            public static uint? FadeOutMs
            {
                get { return null; }
            }

            public static uint? FadeOutNextMs
            {
                get { return null; }
            }
        }
        #endregion

        #region Convert switches for BUTTON
        /// <summary>
        /// ToButton assigns these to properties it does not take from SJM_BUTTONS columns.
        /// StartType, IndId, CmdId, ByStop, the fades and the balance also have NcRoot keys, so
        /// FromNcRoot can replace them afterwards.
        /// </summary>
        private static class ButtonDefaults
        {
            public static bool BackTimerEnabled
            {
                get { return false; }
            }

            public static float BackTimerFontSize
            {
                get { return 0f; }
            }

            public static float BackTimerLastSeconds
            {
                get { return 0f; }
            }

            public static float BackTimerMaxValue
            {
                get { return 0f; }
            }

            public static double FigureParameter
            {
                get { return 0; }
            }

            public static Figures FigureType
            {
                get { return Figures.Rectangle; ; }
            }

            public static HorizontalAlignmentEnum HorizontalTextAlignment
            {
                get { return HorizontalAlignmentEnum.Left; }
            }

            public static uint IconColor
            {
                get { return 0; }
            }

            public static string IconPath
            {
                get { return null; }
            }

            public static PictStretch IconStretch
            {
                get { return PictStretch.UniformToFill; }
            }

            public static PrerollModes PrerollMode
            {
                get { return PrerollModes.PREROLL_MODE_NEVER; }
            }

            public static StartTypeEnum StartType
            {
                get { return StartTypeEnum.ByPrev; }
            }

            public static VerticalAlignmentEnum VerticalTextAlignment
            {
                get { return VerticalAlignmentEnum.Top; }
            }

            /// <summary>
            /// A new CommonZoneSettings is returned on every get, so no two buttons share one zone
            /// object.
            /// </summary>
            public static CommonZoneSettings ZoneIcon
            {
                get
                {
                    return new CommonZoneSettings
                    {
                        HeightRelative = 0.5f,
                        LocationX = 0.25f,
                        LocationY = 0.25f,
                        WidthRelative = 0.5f
                    };
                }
            }

            public static CommonZoneSettings ZoneText
            {
                get
                {
                    return new CommonZoneSettings
                    {
                        HeightRelative = 3.0f,
                        LocationX = 0,
                        LocationY = 0,
                        WidthRelative = 1.0f
                    };
                }
            }

            // SJM Only fields.

            public static string IndId
            {
                // Null here keeps the IndId key out of the blob on save, because ToNcRoot skips
                // null getter results.
                get { return null; }
            }

            public static uint CmdId
            {
                get { return 0; }
            }

            public static IndicatorFireEnum ByStop
            {
                get { return IndicatorFireEnum.Start; }
            }

            public static uint? FadeOutMs
            {
                get { return null; }
            }

            public static uint? FadeOutNextMs
            {
                get { return null; }
            }

            public static int? BalanceDbSec
            {
                get { return null; }
            }
        }
        #endregion

        #region Db changes container

        /// <summary>
        /// Holds the working set of one save pass. The cache lists keep rows already loaded from
        /// the context, so objects are matched to rows in memory by id instead of by a query each.
        /// The trash lists keep rows to remove. Lists accept duplicates; RemoveTrashOnContext
        /// applies Distinct before removing.
        /// </summary>
        private class SjmDbChangeSet
        {
            /// <summary>
            /// Cacher section
            /// </summary>
            #region Cacher
            public List<SJM_BTN_TO_BTN> SjmBtnToBtnCache { get; private set; }
            public List<SJM_BTN_TO_PH> SjmBtnToPhCache { get; private set; }
            public List<SJM_BUTTONS> SjmButtonsCache { get; private set; }
            public List<SJM_PAGES> SjmPagesCache { get; private set; }
            public List<SJM_GROUP_TO_LAYOUT> SjmGroupToLayoutCache { get; private set; }
            public List<SJM_GROUPS> SjmGroupsCache { get; private set; }

            /// <summary>
            /// All lists start empty. Groups have a cache list but no trash list, so groups
            /// themselves are not removed through this set.
            /// </summary>
            public SjmDbChangeSet()
            {
                SjmBtnToBtnCache = new List<SJM_BTN_TO_BTN>();
                SjmBtnToPhCache = new List<SJM_BTN_TO_PH>();
                SjmButtonsCache = new List<SJM_BUTTONS>();
                SjmPagesCache = new List<SJM_PAGES>();
                SjmGroupToLayoutCache = new List<SJM_GROUP_TO_LAYOUT>();
                SjmGroupsCache = new List<SJM_GROUPS>();

                SjmBtnToBtnTrashList = new List<SJM_BTN_TO_BTN>();
                SjmBtnToPhTrashList = new List<SJM_BTN_TO_PH>();
                SjmButtonsTrashList = new List<SJM_BUTTONS>();
                SjmPagesTrashList = new List<SJM_PAGES>();
                SjmGroupToLayoutTrashList = new List<SJM_GROUP_TO_LAYOUT>();
            }


            #endregion Cacher

            /// <summary>
            /// Cleaner section.
            /// </summary>
            #region Cleaner

            public List<SJM_BTN_TO_BTN> SjmBtnToBtnTrashList { get; private set; }
            public List<SJM_BTN_TO_PH> SjmBtnToPhTrashList { get; private set; }
            public List<SJM_BUTTONS> SjmButtonsTrashList { get; private set; }
            public List<SJM_PAGES> SjmPagesTrashList { get; private set; }
            public List<SJM_GROUP_TO_LAYOUT> SjmGroupToLayoutTrashList { get; private set; }

            /// <summary>
            /// Remove what is in TRASH from CONTEXT.
            /// </summary>
            /// <param name="context">DB context</param>
            internal void RemoveTrashOnContext (DBEntities context)
            {
                // Distinct matters because one row can be queued twice. A link between two removed
                // buttons is reached through the first button's outbound collection and again
                // through the second's inbound collection. A table is touched only when its list
                // has entries.
                if (SjmBtnToBtnTrashList.Any ())
                    context.SJM_BTN_TO_BTN.RemoveRange (SjmBtnToBtnTrashList.Distinct ());

                if (SjmBtnToPhTrashList.Any ())
                    context.SJM_BTN_TO_PH.RemoveRange (SjmBtnToPhTrashList.Distinct ());

                if (SjmButtonsTrashList.Any ())
                    context.SJM_BUTTONS.RemoveRange (SjmButtonsTrashList.Distinct ());

                if (SjmPagesTrashList.Any ())
                    context.SJM_PAGES.RemoveRange (SjmPagesTrashList.Distinct ());

                if (SjmGroupToLayoutTrashList.Any ())
                    context.SJM_GROUP_TO_LAYOUT.RemoveRange (SjmGroupToLayoutTrashList.Distinct ());
            }

            #endregion Cleaner

            /// <summary>
            /// Update/Insert
            /// </summary>
            #region Layout
            internal void AddToCache (ILayout layout, DBEntities context)
            {
                // Every group is cached, because ToSjmGroupToLayout resolves each group id with
                // First against this list and throws when the id is missing.
                var groups = context.SJM_GROUPS;
                SjmGroupsCache.AddRange (groups);

                // Only page ids that convert to a value are kept, so pages without a numeric id
                // contribute nothing here. The list is materialized before it is used inside the
                // query.
                var page_ids = layout.Pages.Select (x => x.Id.TryGetInt()).Where (x => x.HasValue).Select (x => x.Value).ToList ();
                var pages = context.SJM_PAGES.Where (x => page_ids.Contains (x.id)).ToList ();
                SjmPagesCache.AddRange (pages);

                // Masters of copy pages are loaded as well, because ToSjmPages attaches every copy
                // to its master with First on SjmPagesCache.
                var master_page_ids = layout.Pages.Where (x => x.MasterId.HasValue).Select (x => x.MasterId.Value).ToList ();
                var master_pages = context.SJM_PAGES.Where (x => master_page_ids.Contains (x.id)).ToList ();
                SjmPagesCache.AddRange (master_pages);

                // A copy page is replaced by its master row, so the cached buttons are the ones
                // the page actually shows. Only pages already stored in the database feed this
                // list.
                var button_ids = pages
                    .Select (x => x.master_id.HasValue ? x.SJM_PAGES2 : x)
                    .SelectMany (x => x.SJM_BUTTONS).Select (x => x.id);
                // buttons stays a query; the SelectMany calls below build further queries from it
                // rather than reading the list just cached.
                var buttons = context.SJM_BUTTONS.Where (x => button_ids.Contains (x.id));
                SjmButtonsCache.AddRange (buttons);

                // Caching the links and PH rows of these buttons lets ToSjmButtons, ToSjmBtnToPh
                // and AddButtonLink reuse existing rows instead of creating duplicates.
                var btb_ids = buttons.SelectMany (x => x.SJM_BTN_TO_BTN).Select (x => x.id);
                var buttons_to_buttons = context.SJM_BTN_TO_BTN.Where (x => btb_ids.Contains (x.id));
                SjmBtnToBtnCache.AddRange (buttons_to_buttons);

                var btp_ids = buttons.SelectMany (x => x.SJM_BTN_TO_PH).Select (x => x.id);
                var buttons_to_phs = context.SJM_BTN_TO_PH.Where (x => btp_ids.Contains (x.id));
                SjmBtnToPhCache.AddRange (buttons_to_phs);

                // A layout without a numeric id has no stored group links. The group-link cache
                // then stays empty, and ToSjmGroupToLayout creates every link new.
                var layout_id = layout.Id.TryGetInt ();
                if (!layout_id.HasValue)
                    return;

                var layout_to_groups = context.SJM_GROUP_TO_LAYOUT.Where (x => x.layout_id == layout_id);
                SjmGroupToLayoutCache.AddRange (layout_to_groups);
            }
            #endregion Layout
        }
        #endregion Db changes container

        /// <summary>
        /// Coverters
        /// </summary>
        #region Useful converters

        #region Layout

        [Flags]
        private enum ButtonLinkMode
        {
            /// <summary>
            /// Bits of SJM_BTN_TO_BTN.Mode. Bit 1 maps to the auto-start flag of ButtonLink in both
            /// directions, through ToAutoStart and ToMode(bool).
            /// </summary>
            SJM_BTN_LINK_NONE = 0,
            SJM_BTN_LINK_AUTOSTART = 1
        }

        /// <summary>
        /// Bits of SJM_BUTTONS.Mode. ToButtonTypes, ToLoop and ToTimeStretch decode them, and
        /// ToMode(IButton) encodes them.
        /// </summary>
        [Flags]
        private enum ButtonMode
        {
            BPCHAN_MODE_NONE = 0,
            BPCHAN_MODE_OVER = 1, // Overmode (ï¿½ï¿½ï¿½ 1)
            BPCHAN_MODE_LOOP = 2, //  Loop (ï¿½ï¿½ï¿½ 2)
            BPCHAN_MODE_DROP = 4, //  Drop frames (ï¿½ï¿½ï¿½ 4)
            BPCHAN_MODE_TS = 8, // Allow timestretch only if symbol is in mode 
            BPCHAN_MODE_TS_BTN_ON = 16, // Force timestretch for button
            BPCHAN_MODE_TS_BTN_OFF = 32 // Block timestretch for button
        }

        /// <summary>
        /// Bits of SJM_BTN_TO_PH.Mode. Each of the three channels has an ON bit and a MID bit, and
        /// bit 3 (value 8) marks the main element. ToLevel gives ON precedence over MID.
        /// </summary>
        [Flags]
        private enum ElementMode
        {
            /// <summary>
            /// No modes
            /// </summary>
            BPEL_MODE_NONE = 0,

            /// <summary>
            /// BALANCE L ON
            /// </summary>
            BPEL_MODE_BALANCE_L_ON = (1 << 0),

            /// <summary>
            /// BALANCE M ON
            /// </summary>
            BPEL_MODE_BALANCE_M_ON = (1 << 1),

            /// <summary>
            /// BALANCE R ON
            /// </summary>
            BPEL_MODE_BALANCE_R_ON = (1 << 2),

            /// <summary>
            /// main voice (mode = 3)
            /// </summary>
            BPEL_MODE_MAIN = (1 << 3),

            /// <summary>
            /// BALANCE L MID
            /// </summary>
            BPEL_MODE_BALANCE_L_MID = (1 << 4),      // MID level

            /// <summary>
            /// BALANCE M MID
            /// </summary>
            BPEL_MODE_BALANCE_M_MID = (1 << 5),      // MID level

            /// <summary>
            /// BALANCE R MID
            /// </summary>
            BPEL_MODE_BALANCE_R_MID = (1 << 6),      // MID level
        }

        /// <summary>
        /// Bit 0x1 of the page's NcRoot Mode value carries IPage.TimeStretch. Other bits are
        /// dropped on read and written as zero.
        /// </summary>
        [Flags]
        private enum PageMode
        {
            SJM_PAGE_MODE_BTN_TS = 0x1,
        }

        /// <summary>
        /// Only id and name are taken; the numeric id 12 becomes the string "12".
        /// </summary>
        public static GroupInfo ToGroupInfo (this SJM_GROUPS group)
        {
            /* ################## Exceptions rethrow on upper level ######################*/

            var group_info = new GroupInfo
            {
                Id = group.id.ToString (),
                Title = group.Name
            };
            return group_info;
        }

        /// <summary>
        /// Builds the whole layout graph from one row: metadata, group ids, and pages with their
        /// buttons and playing items.
        /// </summary>
        public static ILayout ToLayout (this SJM_LAYOUTS layout, IDBApi api)
        {
            /* ################## Exceptions rethrow on upper level ######################*/

            var sjm_layout = new CommonJmLayout ();
            // Fetched before pages are built, because ToPage passes this dictionary down to
            // ToLabelsInfo for every playing item in the layout.
            var ph_db_items = GetAllLabelsInfos (layout, api);
            sjm_layout.Id = layout.id.ToString ();
            // Group ids are the group_id values of the link rows, as strings.
            sjm_layout.LayoutGroups = layout.SJM_GROUP_TO_LAYOUT.Select (a => ToGroupId (a)).ToArray ();
            sjm_layout.Pages = layout.SJM_PAGES.Select (a => ToPage (a, api, ph_db_items)).ToList ();
            sjm_layout.ReadyForAir = layout.Ready.ToBool ();
            sjm_layout.Title = layout.Name;
            sjm_layout.TmStamp = layout.TmStamp;
            sjm_layout.Master = layout.Master;
            sjm_layout.Type = layout.Type;

            // Runs after Pages is assigned, because the only layout NcRoot key reorders that list.
            sjm_layout.FromNcRoot (layout.NcRoot);

            return sjm_layout;
        }

        /// <summary>
        /// Gathers PH ids from every button-to-PH row reachable from the layout's pages, with copy
        /// pages replaced by their masters, and fetches the items in one GetItems call. Ids are
        /// made distinct before the call. In the result, null items are skipped and a repeated
        /// Identity keeps the first item. A null layout or page collection gives an empty
        /// dictionary. The api must also implement IDBWebApi, or the cast throws
        /// InvalidCastException.
        /// </summary>
        public static Dictionary<int, IDataBaseItem> GetAllLabelsInfos (SJM_LAYOUTS layout, IDBApi api)
        {
            var dict = new Dictionary<int, IDataBaseItem> ();

            if (layout == null || layout.SJM_PAGES == null)
                return dict;

            List<int> ids = layout.SJM_PAGES
                .Select (x => // if page is master everything that related to button is taken from master
                {
                    if (x.master_id.HasValue)
                        return x.SJM_PAGES2;
                    else
                        return x;
                })
                .Where (x => x.SJM_BUTTONS != null)
                .SelectMany (x => x.SJM_BUTTONS) // from sets of buttons
                .Where (x => x.SJM_BTN_TO_PH != null)
                .SelectMany (x => x.SJM_BTN_TO_PH) // from sets of phonos
                .Where (x => x != null)
                .Select (x => x.ph_id) // from all phonos
                .Distinct ()
                .ToList ();

            var items = ((IDBWebApi)api).GetItems (ids);
            foreach (var item in items)
                if (item != null && !dict.ContainsKey (item.Identity))
                    dict.Add (item.Identity, item);


            return dict;
        }

        /// <summary>
        /// Returns the numeric id as a string, for example 3 becomes "3".
        /// </summary>
        public static string ToLayoutId (this SJM_LAYOUTS layout)
        {
            return layout.id.ToString ();
        }

        /// <summary>
        /// Reads metadata only: no pages are built and NcRoot is not decoded. Ready maps null and 0
        /// to false and any other value to true.
        /// </summary>
        public static ILayoutInfo ToLayoutInfo (this SJM_LAYOUTS layout)
        {
            /* ################## Exceptions rethrow on upper level ######################*/

            var layout_info = new LayoutInfo
            {
                Id = layout.id.ToString (),
                LayoutGroups = layout.SJM_GROUP_TO_LAYOUT.Select (a => ToGroupId (a)).ToArray (),
                ReadyForAir = layout.Ready.ToBool (),
                Title = layout.Name,
                TmStamp = layout.TmStamp,
                Master = layout.Master,
                Type = layout.Type,
            };
            return layout_info;
        }

        /// <summary>
        /// Used for both LayoutGroups projections; the group id 7 becomes "7".
        /// </summary>
        private static string ToGroupId (this SJM_GROUP_TO_LAYOUT groupToLayout)
        {
            return groupToLayout.group_id.ToString ();
        }

        #endregion Layout

        #region Page

        /// <summary>
        /// For a copy page (master_id set), the row is swapped for its master, so colours, size,
        /// buttons and NcRoot all come from the master. Only Id and MasterId keep the copy's own
        /// values.
        /// </summary>
        private static IPage ToPage (this SJM_PAGES page, IDBApi api, Dictionary<int, IDataBaseItem> ph_db_items)
        {
            /* ################## Exceptions rethrow on upper level ######################*/

            var id = page.id;
            // id and master_id are read before the swap so the copy's identity survives it.
            var master_id = page.master_id;
            if (page.master_id.HasValue)
                page = page.SJM_PAGES2;

            var pageInfo = new CommonJmPage ();
            pageInfo.BackgroundColor = page.BackColor.ToUint ();
            pageInfo.BackgroundGradient = PageDefaults.BackgroundGradient;
            pageInfo.BackgroundImage = PageDefaults.BackgroundImage;
            pageInfo.BackgroundStretch = PageDefaults.BackgroundStretch;
            pageInfo.ButtonBackColor = page.BtnBackColor.ToUint ();
            pageInfo.ButtonCounterFont = PageDefaults.ButtonCounterFont;
            // Every button receives the same prefetched labels dictionary.
            pageInfo.Buttons = page.SJM_BUTTONS.Select (a => ToButton (a, api, ph_db_items)).ToList ();
            pageInfo.Buttons3d = PageDefaults.Buttons3d;
            pageInfo.Buttons3dDepth = PageDefaults.Buttons3dDepth;
            pageInfo.ButtonsCornerRound = PageDefaults.ButtonsCornerRound;
            pageInfo.ButtonTextColor = page.BtnTextColor.ToUint ();
            pageInfo.ButtonTextFont = PageDefaults.ButtonTextFont;
            pageInfo.CurrentEffect = PageDefaults.CurrentEffect;
            pageInfo.GridHeight = page.Height.ToUint ();
            pageInfo.GridWidth = page.Width.ToUint ();
            pageInfo.MarginBottom = PageDefaults.MarginBottom;
            pageInfo.MarginLeft = PageDefaults.MarginLeft;
            pageInfo.MarginRight = PageDefaults.MarginRight;
            pageInfo.MarginTop = PageDefaults.MarginTop;
            pageInfo.ReadyForAir = page.Ready.ToBool ();
            pageInfo.TimeStretch = PageDefaults.TimeStretch;
            pageInfo.Title = page.Name;
            pageInfo.TmStamp = page.TmStamp;
            pageInfo.FadeOutMs = PageDefaults.FadeOutMs;
            pageInfo.FadeOutNextMs = PageDefaults.FadeOutNextMs;
            pageInfo.BalanceDbSec = PageDefaults.BalanceDbSec;

            // Runs after the column values and PageDefaults so that values stored in the blob win.
            pageInfo.FromNcRoot (page.NcRoot);

            // For a copy with id 9 whose master is 5, Id is "9" and MasterId is 5, even though
            // everything else shows page 5.
            pageInfo.Id = id.ToString ();
            pageInfo.MasterId = master_id;

            return pageInfo;
        }
        #endregion Page

        #region Button

        /// <summary>
        /// Builds a button from its row. Geometry comes from the corner columns, type, loop and
        /// timestretch from the Mode bits, playing items from the PH link rows, and next-button
        /// links from the outbound SJM_BTN_TO_BTN rows.
        /// </summary>
        private static IButton ToButton (this SJM_BUTTONS button, IDBApi api, Dictionary<int, IDataBaseItem> ph_db_items)
        {
            /* ################## Exceptions rethrow on upper level ######################*/

            var buttonInfo = new CommonJmButton ();

            buttonInfo.BackColor = button.BackColor.ToUint ();
            buttonInfo.BackTimerEnabled = ButtonDefaults.BackTimerEnabled;
            buttonInfo.BackTimerFontSize = ButtonDefaults.BackTimerFontSize;
            buttonInfo.BackTimerLastSeconds = ButtonDefaults.BackTimerLastSeconds;
            buttonInfo.BackTimerMaxValue = ButtonDefaults.BackTimerMaxValue;
            buttonInfo.ButtonType = button.Mode.ToButtonTypes ();
            buttonInfo.FigureParameter = ButtonDefaults.FigureParameter;
            buttonInfo.FigureType = ButtonDefaults.FigureType;
            // Height is ey minus y as a double; y 40 and ey 100 give 60. Width is derived from ex
            // and x the same way.
            buttonInfo.Height = (button.ey - button.y).ToDouble ();
            buttonInfo.IconColor = ButtonDefaults.IconColor;
            buttonInfo.IconPath = ButtonDefaults.IconPath;
            buttonInfo.IconStretch = ButtonDefaults.IconStretch;
            buttonInfo.Id = button.id.ToString ();
            // Location is the x and y columns unchanged, cast to uint.
            buttonInfo.LocationX = button.x.ToUint ();
            buttonInfo.LocationY = button.y.ToUint ();
            buttonInfo.LoopAll = button.Mode.ToLoop ();
            // Playing items keep the order of the SJM_BTN_TO_PH collection. FromNcRoot later looks
            // them up by Id.
            buttonInfo.PlayingItems = new ObservableCollection<PlayingItem> (
                button.SJM_BTN_TO_PH.Select (a => ToPlayingItem (a, api, ph_db_items)));
            buttonInfo.PrerollMode = ButtonDefaults.PrerollMode;
            buttonInfo.StartType = ButtonDefaults.StartType;
            buttonInfo.TimeStretch = button.Mode.ToTimeStretch ();
            buttonInfo.Title = button.Name;
            buttonInfo.Width = (button.ex - button.x).ToDouble ();
            buttonInfo.ZoneIcon = ButtonDefaults.ZoneIcon;
            buttonInfo.ZoneText = ButtonDefaults.ZoneText;

            buttonInfo.IndId = ButtonDefaults.IndId;
            buttonInfo.CmdId = ButtonDefaults.CmdId;
            buttonInfo.ByStop = ButtonDefaults.ByStop;
            buttonInfo.FadeOutMs = ButtonDefaults.FadeOutMs;
            buttonInfo.FadeOutNextMs = ButtonDefaults.FadeOutNextMs;
            buttonInfo.BalanceDbSec = ButtonDefaults.BalanceDbSec;

            // SJM_BTN_TO_BTN holds the links where this button is the source; each becomes a
            // ButtonLink to btn_id_2.
            var btn_lnk = button.SJM_BTN_TO_BTN.Select (a => ToButtonLink (a)).ToList ();
            foreach (var link in btn_lnk)
            {
                buttonInfo.NextButtons.Add (link);
            }

            // Must follow PlayingItems: the p_elem entries in the blob are merged into those
            // items' labels.
            buttonInfo.FromNcRoot (button.NcRoot);

            // Computed last so that the roll-in and roll-out values just merged from the blob are
            // counted.
            buttonInfo.Duration = CalculateDuration (button.SJM_BTN_TO_PH, buttonInfo.PlayingItems.ToList ());

            return buttonInfo;
        }

        /// <summary>
        /// Prefers the labels of the playing items. Only a null result (no labels, missing sizes or
        /// a non-positive length) falls back to the PH columns. When no item is main, the first
        /// source returns 0, not null, so the fallback is not used.
        /// </summary>
        private static float CalculateDuration (ICollection<SJM_BTN_TO_PH> sjm_btn_to_phs, List<PlayingItem> playing_items)
        {
            var duration_from_playing_items = CalculateDurationFromPlayingItems (playing_items);
            if (duration_from_playing_items != null)
                return duration_from_playing_items.Value;

            var duration_from_ph = CalculateDurationFromPh (sjm_btn_to_phs);

            return duration_from_ph;
        }

        /// <summary>
        /// Uses the labels XML of the first main item. Freq and SmplRealSize must be top-level uint
        /// values. RollIn and RollOut inside FONO_INFO trim the start and the end. Example: Freq
        /// 44100, SmplRealSize 441000, RollIn 44100 and RollOut 44100 leave 352800 samples, which
        /// is 8 seconds.
        /// </summary>
        public static float? CalculateDurationFromPlayingItems (this IEnumerable<PlayingItem> playing_items)
        {
            // No main item gives 0 instead of null, so CalculateDuration does not fall back.
            var item = playing_items.FirstOrDefault (x => x.Main);
            if (item == null)
                return 0;

            if (string.IsNullOrEmpty (item.LabelsInfo))
                return null;

            var container = ChunkStorage.ConvertXmlToValueContainer (item.LabelsInfo);
            var freq_value = container.FindValue ("Freq");
            var size_value = container.FindValue ("SmplRealSize");

            // Missing or non-uint values return null, so CalculateDuration falls back to the
            // database columns.
            if (freq_value == null || size_value == null ||
                !(freq_value.Value is UInt32) || !(size_value.Value is UInt32))
                return null;

            var phono_info_container = container.GetContainer ("FONO_INFO");
            // Roll values default to 0 when FONO_INFO or either value is missing, so the whole
            // sample range counts.
            UInt32? roll_in = 0;
            UInt32? roll_out = 0;

            if (phono_info_container != null)
            {
                var roll_in_value = phono_info_container.FindValue ("RollIn");
                if (roll_in_value != null && (roll_in_value.Value is UInt32))
                    roll_in = (UInt32)roll_in_value.Value;

                var roll_out_value = phono_info_container.FindValue ("RollOut");
                if (roll_out_value != null && (roll_out_value.Value is UInt32))
                    roll_out = (UInt32)roll_out_value.Value;
            }

            var freq = (UInt32)freq_value.Value;
            var ss_riginal = (UInt32)size_value.Value;

            var ss_start = roll_in.Value;
            var ss_end = (Int64)(ss_riginal - roll_out.Value);
            Int32 new_size = (Int32)(ss_end - ss_start);

            // A trimmed length of zero or less returns null, again letting the caller fall back.
            if (new_size <= 0)
                return null;

            // Zero frequency returns 0 instead of dividing. It is tested after the length, so a
            // bad length still yields null first.
            if (freq == 0)
                return 0f;

            var duration = new_size / (float)freq;
            return duration;
        }

        /// <summary>
        /// Takes the main link row, or the first row when none is main. Ph_Stop is subtracted from
        /// SmplSize and Ph_Start from the result, then the remainder is divided by Freq. Example:
        /// SmplSize 480000, Ph_Start 24000, Ph_Stop 24000 and Freq 48000 give 432000 / 48000 = 9
        /// seconds. No rows, zero Freq or a non-positive length return 0.
        /// </summary>
        public static float CalculateDurationFromPh (ICollection<SJM_BTN_TO_PH> sjm_btn_to_phs)
        {
            var sjm_btn_to_ph = sjm_btn_to_phs.FirstOrDefault (x => ((int)ElementMode.BPEL_MODE_MAIN & x.Mode) != 0)
                ?? sjm_btn_to_phs.FirstOrDefault ();

            if (sjm_btn_to_ph == null)
                return 0;

            var ph = sjm_btn_to_ph.PH;
            if (ph.Freq == 0)
                return 0;

            var ss_roll_start = ph.Ph_Start;
            var ss_roll_finish =+ ph.SmplSize - ph.Ph_Stop;
            var new_ss = ss_roll_finish - ss_roll_start;
            if (new_ss <= 0)
                return 0;

            var duration = (float)new_ss / ph.Freq;

            return duration;
        }

        /// <summary>
        /// If both bits are set, Over is checked first and wins over Drop. A null mode means Normal.
        /// </summary>
        private static ButtonTypes ToButtonTypes (this int? value)
        {
            if (value == null)
                return ButtonTypes.Normal;

            var buttonMode = (ButtonMode)value;
            if ((buttonMode & ButtonMode.BPCHAN_MODE_OVER) != 0) // over mode
                return ButtonTypes.Over;
            else if ((buttonMode & ButtonMode.BPCHAN_MODE_DROP) != 0) // drop mode
                return ButtonTypes.Drop;
            else
                return ButtonTypes.Normal;
        }

        private static bool ToLoop (this int? value)
        {
            if (value == null)
                return false;

            // Only the loop bit (2) matters: Mode 3 gives true, Mode 5 gives false, and null gives
            // false.
            var buttonMode = (ButtonMode)value;
            if ((buttonMode & ButtonMode.BPCHAN_MODE_LOOP) != 0) // loop mode
                return true;
            return false;
        }

        #endregion Button

        #region Phono element

        /// <summary>
        /// Id and Title come from the linked PH row, labels from the prefetched dictionary, and
        /// levels and the main flag from the link's Mode bits.
        /// </summary>
        private static PlayingItem ToPlayingItem (this SJM_BTN_TO_PH button_to_ph, IDBApi api, Dictionary<int, IDataBaseItem> ph_db_items)
        {

            var playingItem = new PlayingItem
            {
                Id = button_to_ph.PH.id.ToString (),
                LabelsInfo = ToLabelsInfo (button_to_ph, api, ph_db_items),
                Levels = ToLevels (button_to_ph.Mode),
                Main = ToMain (button_to_ph.Mode),
                Title = button_to_ph.PH.Name
            };

            return playingItem;
        }

        private static string ToLabelsInfo (this SJM_BTN_TO_PH button_to_ph, IDBApi api, Dictionary<int, IDataBaseItem> ph_db_items)
        {
            // When the prefetched dictionary lacks the id, one GetItem call fetches the item. A
            // null item yields a null LabelsInfo; duration then falls back to the PH columns and
            // FromItemContainer skips the item.
            var exist = ph_db_items.ContainsKey (button_to_ph.ph_id);
            var item = exist ? ph_db_items[button_to_ph.ph_id] : ((IDBWebApi)api).GetItem (button_to_ph.ph_id);
            if (item != null)
                return item.ToXml (button_to_ph);

            return null;
        }

        /// <summary>
        /// The item is written by the schedule-type serializer into a p_elem container. Its ELEM
        /// content is then lifted into a fresh root container and its ValStorage content into
        /// root\ValStorage, and that root is returned as XML. The factory is fetched from the
        /// application's composition container on every call.
        /// </summary>
        private static string ToXml (this IDataBaseItem db_item, SJM_BTN_TO_PH button_to_ph)
        {
            var factory = AppComposer.Current.Container.GetExportedValue<IScheduleTypesFactory> ();
            var serializer = new ValueContainerSerializer (factory);
            var scheduleItem = factory.CreateScheduleItemFromDataBase (db_item);

            var p_elem_container = new ValueContainer (_p_elem);
            var root_container = new ValueContainer (_root);
            serializer.SetScheduleItem (scheduleItem, p_elem_container);
            var elem_container = p_elem_container.GetContainer (_elem);
            if (elem_container != null)
                elem_container.CopyContainer (root_container);

            var value_storage_container = p_elem_container.GetContainer (_valStorage);
            if (value_storage_container != null)
                value_storage_container.CopyContainer (root_container.GetOrAddContainer (_valStorage));

            // Elements whose Mode lacks the main bit lose their marking values, so only the main
            // element carries roll, fade and intro data.
            if (!ToMain (button_to_ph.Mode))
                ClearMarkingInfo (root_container);


            return ChunkStorage.ConvertValueContainerToXml (root_container, false);

        }

        /// <summary>
        /// Index 0 is the L channel, 1 is M and 2 is R. Example: value 25 (bits 1, 8 and 16) sets
        /// both ON and MID for L, which gives High; M and R have neither bit and give Low. ToMain
        /// reports true for the same value.
        /// </summary>
        private static GainLevels[] ToLevels (this int value)
        {
            var levels = new GainLevels[3];
            levels[0] = value.ToLevel (ElementMode.BPEL_MODE_BALANCE_L_ON, ElementMode.BPEL_MODE_BALANCE_L_MID);
            levels[1] = value.ToLevel (ElementMode.BPEL_MODE_BALANCE_M_ON, ElementMode.BPEL_MODE_BALANCE_M_MID);
            levels[2] = value.ToLevel (ElementMode.BPEL_MODE_BALANCE_R_ON, ElementMode.BPEL_MODE_BALANCE_R_MID);

            return levels;
        }

        private static GainLevels ToLevel (this int value, ElementMode mask_high, ElementMode mask_medium)
        {
            // ON is tested first, so a value with both ON and MID for a channel reads as High.
            var mode = (ElementMode)value;
            if ((mode & mask_high) != 0)
                return GainLevels.High;
            if ((mode & mask_medium) != 0)
                return GainLevels.Medium;
            return GainLevels.Low;
        }

        /// <summary>
        /// True when bit 3 (value 8) is set: 9 gives true and 7 gives false.
        /// </summary>
        private static bool ToMain (this int value)
        {
            var mode = (ElementMode)value;
            if ((mode & ElementMode.BPEL_MODE_MAIN) != 0)
                return true;
            return false;
        }

        /// <summary>
        /// Null mode gives null. The block bit (32) is tested before the force bit (16), so 48
        /// gives false, and a mode with neither bit gives null. ToMode(IButton) writes false as 32
        /// and true as 16 and sets neither bit for null, so all three states round-trip.
        /// </summary>
        private static bool? ToTimeStretch (this int? value)
        {
            if (value == null)
                return null;

            var buttonMode = (ButtonMode)value;
            if ((buttonMode & ButtonMode.BPCHAN_MODE_TS_BTN_OFF) != 0) // BLOCK timestretch. "Ð³ÐµÐ¼Ð¾Ñ€ÐµÐ¹" will be ignored by system.
                return false;
            if ((buttonMode & ButtonMode.BPCHAN_MODE_TS_BTN_ON) != 0) // FORCE timestretch. "Ð³ÐµÐ¼Ð¾Ñ€ÐµÐ¹" will be ingroned by system.
                return true;
            else
                return null;
        }
        #endregion Phono element

        #region Button link

        /// <summary>
        /// The target id is btn_id_2 as a string; a null btn_id_2 gives a null id. The auto-start
        /// flag comes from bit 1 of Mode.
        /// </summary>
        private static ButtonLink ToButtonLink (this SJM_BTN_TO_BTN buttonToButton)
        {
            var id = buttonToButton.btn_id_2.ToId ();
            var auto_start = buttonToButton.Mode.ToAutoStart ();

            var buttonLink = new ButtonLink (id, auto_start);

            return buttonLink;
        }

        private static string ToId (this int? value)
        {
            if (value == null)
                return null;

            return value.ToString ();
        }

        private static bool ToAutoStart (this int? value)
        {
            if (value == null)
                return false;

            // Mode 1 or 3 gives true; 0 or 2 gives false.
            var btnMode = (ButtonLinkMode)value;
            if ((btnMode & ButtonLinkMode.SJM_BTN_LINK_AUTOSTART) == ButtonLinkMode.SJM_BTN_LINK_AUTOSTART)
                return true;
            else
                return false;
        }
        #endregion Button link

        #region Nc Root parser

        #region Layout parser

        /// <summary>
        /// Each typed overload picks the read map for its object kind; all three share the generic
        /// FromNcRoot below.
        /// </summary>
        private static void FromNcRoot (this ILayout layout, string value)
        {
            layout.FromNcRoot (value, _ncRootFieldsLayout);
        }

        private static void FromNcRoot (this IPage page, string value)
        {
            page.FromNcRoot (value, _ncRootFieldsPage);
        }

        private static void FromNcRoot (this IButton button, string value)
        {
            button.FromNcRoot (value, _ncRootFieldsButton);
        }

        #endregion Layout parser

        #region Unify
        /// <summary>
        /// A null blob leaves the object untouched. Each decoded pair whose path has a setter is
        /// applied in decode order. Paths with no setter are ignored, so a blob with extra keys
        /// still loads.
        /// </summary>
        private static void FromNcRoot (this object obj, string value, Dictionary<string, Action<object, string, object>> map)
        {
            if (value == null)
                return;

            // Decoding also raises the exceptions of the hex and binary converters, which reach
            // the caller unchanged.
            var values = value.ToKeyValueList ();
            foreach (var pair in values)
                obj.SetFieldValue (pair.Item1, pair.Item2, map);
        }

        /// <summary>
        /// Hex text becomes bytes, then a container tree, then a flat list of backslash paths
        /// prefixed with the root name. For example, a PageOrder value inside PageOrderContainer
        /// becomes root\PageOrderContainer\PageOrder. Each top-level p_elem container is then
        /// appended as its own pair under root\p_elem\, so a button with three elements yields
        /// three pairs with the same key.
        /// </summary>
        private static List<Tuple<string, object>> ToKeyValueList (this string value)
        {
            var chunk = ChunkStorage.ConvertBinaryToValueContainer (HexConverter.HexStringToByteArray (value));
            var list = chunk.EnumerateValues (chunk.Name);

            // Only direct children of the root are checked for p_elem; deeper ones are never
            // handed to a setter.
            foreach (var container in chunk.Containers)
                if (container.Name.Equals (_p_elem))
                    list.Add (new Tuple<string, object> (FormatNcRootPath (FormatContainerPath (_p_elem)), container));

            return list;
        }

        private static List<Tuple<string, object>> EnumerateValues (this IValueContainer chunk, string prefix)
        {
            var list = new List<Tuple<string, object>> ();

            foreach (var value in chunk.Values)
                list.Add (new Tuple<string, object> (FormatValuePath (prefix, value.Name), value.Value));

            // p_elem containers are skipped at every depth here; only the top-level ones come back
            // through ToKeyValueList.
            foreach (var container in chunk.Containers)
                if (!container.Name.Equals(_p_elem)) // if it's p_elem, then this container should be processed in another place.
                    foreach (var pair in container.EnumerateValues (FormatValuePath (prefix, container.Name)))
                        list.Add (new Tuple<string, object> (pair.Item1, pair.Item2));

            return list;
        }

        private static void SetFieldValue (this object obj, string field, object value, Dictionary<string, Action<object, string, object>> map)
        {
            Action<object, string, object> setter;
            // A setter receives the target, its path and the decoded value.
            if (map.TryGetValue (field, out setter))
                setter (obj, field, value);
        }
        #endregion Unify


        #region item conainer parser
        /// <summary>
        /// Merges one stored p_elem into the playing item whose Id equals the dbID value in
        /// FONO_INFO. It returns without change when FONO_INFO or dbID is missing, no item matches,
        /// the item has no labels, or the container holds nothing. The main item, or the first item
        /// when none is flagged main, takes marking values from the blob; other items have them
        /// cleared. Level and gain values are copied for every matched item.
        /// </summary>
        private static void FromItemContainer (this IButton button, IValueContainer container)
        {
            var phono = container.GetContainer (_phonoInfo);
            if (phono == null) return;
            // Unboxing to uint? throws InvalidCastException if dbID was stored as another numeric
            // type.
            var dbId = (uint?)phono.GetValue (_dbID);
            if (!dbId.HasValue) return;

            var id = dbId.ToString ();
            var item = button.PlayingItems.FirstOrDefault (a => a.Id.Equals (id));
            if (item == null || string.IsNullOrEmpty (item.LabelsInfo)) return;
            if (!container.Containers.Any () && !container.Values.Any ()) return;
            var labelsInfo = ChunkStorage.ConvertXmlToValueContainer (item.LabelsInfo);
            // First cannot run on an empty list here: item was already found in this same
            // collection.
            var mainItem = button.PlayingItems.FirstOrDefault (a => a.Main) ?? button.PlayingItems.First ();

            // The parsed labels are the target, so labels are updated from the blob and the blob
            // itself is not modified.
            container.UpdateLabelsInfoContainer (labelsInfo, item.Main || ReferenceEquals (item, mainItem));
            item.LabelsInfo = ChunkStorage.ConvertValueContainerToXml (labelsInfo, false);
        }

        /// <summary>
        /// Marking values move only for the main element, while the other group always moves; both
        /// overwrite the target.
        /// </summary>
        private static void UpdateLabelsInfoContainer (this IValueContainer from, IValueContainer to, 
            bool main)
        {
            if (main)
                CopyMarkingInfo (from, to);
            else
                ClearMarkingInfo (to);
            CopyOtherInfo (from, to);
        }
        #endregion item container parser

        #region Pages parser
        /// <summary>
        /// Pages named in the list come first, in list order; the rest keep their original order
        /// after them. Example: pages 1, 2, 3 with "3;1;9" give 3, 1, 2. The unknown id 9 is
        /// skipped, and a repeated id finds nothing the second time because its page was already
        /// taken.
        /// </summary>
        private static List<IPage> ToArrangedList (this IEnumerable<IPage> source, string csv)
        {
            var arrangedList = new List<IPage> ();
           
            var restList = source.ToList ();
            var ids = csv.Split (_pageListSeparator);
            foreach (var id in ids)
            {
                // Ids are compared as strings, so "01" does not match a page with Id "1".
                var page = restList.FirstOrDefault (a => a.Id.Equals (id));
                if (page != null)
                {
                    restList.Remove (page);
                    arrangedList.Add (page);
                }
            }

            return arrangedList.Concat (restList).ToList ();
        }
        #endregion Pages parser

        #region Marking info

        /// <summary>
        /// Deletes the roll, fade, intro, outro, start and flag values and the beat and zone
        /// containers inside FONO_INFO. The top-level RMT container is left as it is. Without
        /// FONO_INFO nothing changes.
        /// </summary>
        private static void ClearMarkingInfo (IValueContainer container)
        {
            var phono = container.GetContainer (_phonoInfo);
            if (phono != null)
            {
                phono.DeleteValue (_rollIn);
                phono.DeleteValue (_rollOut);
                phono.DeleteValue (_fadeIn);
                phono.DeleteValue (_fadeOut);
                phono.DeleteValue (_intro);
                phono.DeleteValue (_intro2);
                phono.DeleteValue (_intro3);
                phono.DeleteValue (_outro);
                phono.DeleteValue (_startNext);
                phono.DeleteValue (_startThis);
                phono.DeleteValue (_labelFlags);
                phono.DeleteValue (_fadeInType);
                phono.DeleteValue (_fadeOutType);
                phono.DeleteContainer (_cnBeatInfo);
                phono.DeleteContainer (_cnZoneInfo2);
            }
        }

        /// <summary>
        /// Removes the level and gain values inside FONO_INFO. The top-level GAIN_LIST container is
        /// removed even when FONO_INFO is absent.
        /// </summary>
        private static void ClearOtherInfo (IValueContainer container)
        {
            var phono = container.GetContainer (_phonoInfo);
            if (phono != null)
            {
                phono.DeleteValue (_maxLvlOk);
                phono.DeleteValue (_maxLvl);
                phono.DeleteValue (_loudness);
                phono.DeleteValue (_gain);
            }
            container.DeleteContainer (_gain_List);
        }

        /// <summary>
        /// The target is cleared first, so a value absent from the source does not survive from an
        /// earlier state. The same names are then copied, plus the top-level RMT container.
        /// </summary>
        private static void CopyMarkingInfo (IValueContainer from, IValueContainer to)
        {
            ClearMarkingInfo (to);
            var phono_from = from.GetContainer (_phonoInfo);
            if (phono_from != null)
            {
                var phono_to = to.GetOrAddContainer (_phonoInfo);
                CopyValue (phono_from, phono_to, _rollIn);
                CopyValue (phono_from, phono_to, _rollOut);
                CopyValue (phono_from, phono_to, _fadeIn);
                CopyValue (phono_from, phono_to, _fadeOut);
                CopyValue (phono_from, phono_to, _intro);
                CopyValue (phono_from, phono_to, _intro2);
                CopyValue (phono_from, phono_to, _intro3);
                CopyValue (phono_from, phono_to, _outro);
                CopyValue (phono_from, phono_to, _startNext);
                CopyValue (phono_from, phono_to, _startThis);
                CopyValue (phono_from, phono_to, _labelFlags);
                CopyValue (phono_from, phono_to, _fadeInType);
                CopyValue (phono_from, phono_to, _fadeOutType);
                CopyContainer (phono_from, phono_to, _cnBeatInfo);
                CopyContainer (phono_from, phono_to, _cnZoneInfo2);
            }
            CopyContainer (from, to, _rmt);
        }

        /// <summary>
        /// Follows the same clear-then-copy pattern for MaxLvlOk, MaxLvl, Loudness, Gain and the
        /// top-level GAIN_LIST.
        /// </summary>
        private static void CopyOtherInfo (IValueContainer from, IValueContainer to)
        {
            ClearOtherInfo (to);
            var phono_from = from.GetContainer (_phonoInfo);
            if (phono_from != null)
            {
                var phono_to = to.GetOrAddContainer (_phonoInfo);
                CopyValue (phono_from, phono_to, _maxLvlOk);
                CopyValue (phono_from, phono_to, _maxLvl);
                CopyValue (phono_from, phono_to, _loudness);
                CopyValue (phono_from, phono_to, _gain);
            }
            CopyContainer (from, to, _gain_List);
        }

        /// <summary>
        /// Deleting first keeps one entry per name; when the source lacks the value, the target
        /// ends up without it.
        /// </summary>
        private static void CopyValue (IValueContainer from, IValueContainer to, string name)
        {
            to.DeleteValue (name);
            var value = from.GetValue (name);
            if (value != null)
                to.AddValue (name, value);
        }

        /// <summary>
        /// Same rule for containers: the target's container of that name is replaced, or removed
        /// when the source has none.
        /// </summary>
        private static void CopyContainer (IValueContainer from, IValueContainer to, string name)
        {
            to.DeleteContainer (name);
            var container = from.GetContainer (name);
            if (container != null)
                to.AddContainer (container);
        }

        /// <summary>
        /// Moves the children of nameFrom into a container called nameTo, for example BeatInfo into
        /// CN_BeatInfo. The target container is created only when the source has nameFrom;
        /// otherwise the old nameTo container is simply removed.
        /// </summary>
        private static void CopyContainerWithAnotherName (IValueContainer from, IValueContainer to, string nameFrom, string nameTo)
        {
            to.DeleteContainer (nameTo);
            var source = from.GetContainer (nameFrom);
            if (source != null)
            {
                var target = to.GetOrAddContainer (nameTo);
                foreach (var value in source.Values)
                    target.AddValue (value);
                foreach (var container in source.Containers)
                    target.AddContainer (container);
            }
        }

        #endregion Marking info

        #region Container field parser
        /// <summary>
        /// Joins page ids in the page-order value written by ToCsv and read by ToArrangedList.
        /// </summary>
        private static readonly char _pageListSeparator = ';';
        /// <summary>
        /// Separates path segments in every map key. A key ending in this separator, such as
        /// root\p_elem\, marks a container slot instead of a value.
        /// </summary>
        private static readonly char _containerPathSeparator = '\\';
        /// <summary>
        /// Name of the top-level container of every NcRoot blob and of every labels XML built by
        /// ToXml.
        /// </summary>
        private static readonly string _root = "root";
        private static readonly string _pageOrderContainer = "PageOrderContainer";
        private static readonly string _p_elem = "p_elem";
        private static readonly string _elem = "ELEM";
        private static readonly string _valStorage = "ValStorage";
        /// <summary>
        /// Wrapper name whose children ToNcRoot lifts into the parent instead of adding the wrapper
        /// itself.
        /// </summary>
        private static readonly string _array = "array";
        /// <summary>
        /// FONO_INFO holds the per-element marking and level values that the copy and clear helpers
        /// work on.
        /// </summary>
        private static readonly string _phonoInfo = "FONO_INFO";
        private static readonly string _rmt = "RMT";
        private static readonly string _cnBeatInfo = "CN_BeatInfo";
        private static readonly string _cnZoneInfo2 = "CN_ZoneInfo2";
        private static readonly string _gain_List = "GAIN_LIST";
        private static readonly string _beatInfo = "BeatInfo";
        private static readonly string _zoneInfo2 = "ZoneInfo2";
        private static readonly string _gainList = "GainList";
        private static readonly string _dbID = "dbID";
        private static readonly string _rollIn = "RollIn";
        private static readonly string _rollOut = "RollOut";
        private static readonly string _fadeIn = "FadeIn";
        private static readonly string _fadeOut = "FadeOut";
        private static readonly string _intro = "Intro";
        private static readonly string _intro2 = "Intro2";
        private static readonly string _intro3 = "Intro3";
        private static readonly string _outro = "Outro";
        private static readonly string _startNext = "StartNext";
        private static readonly string _startThis = "StartThis";
        private static readonly string _labelFlags = "LabelFlags";
        private static readonly string _fadeInType = "FadeInType";
        private static readonly string _fadeOutType = "FadeOutType";
        private static readonly string _maxLvlOk = "MaxLvlOk";
        private static readonly string _maxLvl = "MaxLvl";
        private static readonly string _loudness = "Loudness";
        private static readonly string _gain = "Gain";

        private static readonly string _advancedParameters = "AdvancedParameters";

        private static readonly string _titleFontSize = "TitleFontSize";
        private static readonly string _backColor = "BackColor";
        private static readonly string _fadeOutMs = "FadeOutMs";
        private static readonly string _fadeOutNextMs = "FadeOutNextMs";
        private static readonly string _balanceDbSec = "BalanceDbSec";

        private static readonly string _pageOrder = "PageOrder";

        private static readonly string _btnColor = "BtnColor";
        private static readonly string _btnRounded = "BtnRounded";
        private static readonly string _btn3DDepth = "Btn3DDepth";
        private static readonly string _btnRadius = "BtnRadius";
        private static readonly string _btnMargin_left = "BtnMargin.left";
        private static readonly string _btnMargin_right = "BtnMargin.right";
        private static readonly string _btnMargin_top = "BtnMargin.top";
        private static readonly string _btnMargin_bottom = "BtnMargin.bottom";
        private static readonly string _textColor = "TextColor";
        private static readonly string _mode = "Mode";
        private static readonly string _lfName_lfFaceName = "LfName.lfFaceName";
        private static readonly string _lfName_lfWeight = "LfName.lfWeight";
        private static readonly string _lfName_lfItalic = "LfName.lfItalic";
        private static readonly string _lfNameSz = "LfNameSz";
        private static readonly string _lfCnt_lfFaceName = "LfCnt.lfFaceName";
        private static readonly string _lfCnt_lfWeight = "LfCnt.lfWeight";
        private static readonly string _lfCnt_lfItalic = "LfCnt.lfItalic";
        private static readonly string _lfCntSz = "LfCntSz";
        private static readonly string _startType = "StartType";

        private static readonly string _indId = "IndId";
        private static readonly string _cmdId = "CmdId";
        private static readonly string _byStop = "ByStop";

        private static readonly string _contentPositioningMode = "ContentPositioningMode";
        private static readonly string _iconTitlePosition = "IconTitlePosition";
        private static readonly string _titleHorizontalAlignment = "TitleHorizontalAlignment";
        private static readonly string _titleVerticalAlignment = "TitleVerticalAlignment";
        private static readonly string _iconHorizontalAlignment = "IconHorizontalAlignment";
        private static readonly string _iconVerticalAlignment = "IconVerticalAlignment";
        private static readonly string _titleCustomLeftOffset = "TitleCustomLeftOffset";
        private static readonly string _titleCustomTopOffset = "TitleCustomTopOffset";
        private static readonly string _iconCustomLeftOffset = "IconCustomLeftOffset";
        private static readonly string _iconCustomTopOffset = "IconCustomTopOffset";
        private static readonly string _iconCustomHeight = "IconCustomHeight";
        private static readonly string _iconCustomWidth = "IconCustomWidth";
        private static readonly string _userButtonPosition = "UserButtonPosition";

        private static readonly string _beatPlayerChannel = "BeatPlayerChannel";

        /// <summary>
        /// Read maps: path to setter(target, path, value), filled by the static constructor.
        /// </summary>
        private static readonly Dictionary<string, Action<object, string, object>> _ncRootFieldsLayout;
        private static readonly Dictionary<string, Action<object, string, object>> _ncRootFieldsPage;
        private static readonly Dictionary<string, Action<object, string, object>> _ncRootFieldsButton;

        /// <summary>
        /// Write maps: path to getter(source, path), which returns a boxed value or null to omit
        /// the key.
        /// </summary>
        private static readonly Dictionary<string, Func<object, string, object>> _layoutFieldsNcRoot;
        private static readonly Dictionary<string, Func<object, string, object>> _pageFieldsNcRoot;
        private static readonly Dictionary<string, Func<object, string, object>> _buttonFieldsNcRoot;


        #endregion Container field parser

        #endregion Nc Root parser

        #region Nc Root former

        #region Common

        /// <summary>
        /// Only the layout encoding is public; pages and buttons are encoded while ToSjmPages and
        /// ToSjmButtons fill their rows.
        /// </summary>
        public static string ToNcRoot (this ILayout layout)
        {
            return layout.ToNcRoot (_layoutFieldsNcRoot);
        }

        private static string ToNcRoot (this IPage page)
        {
            return page.ToNcRoot (_pageFieldsNcRoot);
        }

        private static string ToNcRoot (this IButton button)
        {
            return button.ToNcRoot (_buttonFieldsNcRoot);
        }

        #endregion Common

        #region Unify

        /// <summary>
        /// Inverse of ToKeyValueList. Each map key is walked segment by segment under a fresh root
        /// container, then the tree is encoded to binary and returned as hex text.
        /// </summary>
        private static string ToNcRoot (this object obj, Dictionary<string, Func<object, string, object>> map)
        {
            IValueContainer value_container = new ValueContainer (_root);

            foreach (var pair in map)
            {
                var parent_container = value_container;

                // "root\BackColor" splits into ["root", "BackColor"]. Segment 0 is skipped because
                // value_container already is the root.
                var path = pair.Key.Split (_containerPathSeparator);
                for (int i = 1; i < path.Length; i++)
                {
                    // The last segment names a value. A null getter result adds nothing, so that
                    // key is absent from the blob.
                    if (i == (path.Length - 1)) // check if last item of path is not container and is value
                    {
                        var value = pair.Value.Invoke (obj, pair.Key);
                        if (value != null) parent_container.AddValue (path[i], value);
                    }
                    else
                    {
                        // A trailing empty segment makes the previous segment a container slot:
                        // "root\p_elem\" splits into ["root", "p_elem", ""], and at segment 1 the
                        // getter's container is added to the current parent. The slot's own name
                        // is not used for it. Other middle segments, such as PageOrderContainer,
                        // create or reuse nested containers.
                        if (i == (path.Length - 2)  // if it is second-last item of path
                            && string.IsNullOrEmpty(path[i + 1])) // and last item of path is a container
                        {   // copy into path[i] values and containers from func result container
                            IValueContainer result = (IValueContainer)pair.Value.Invoke(obj, pair.Key);
                            // An "array" result contributes its rows, so each p_elem sits directly
                            // under root, where ToKeyValueList looks for them.
                            if (result.Name.Equals(_array)) // "array" is the special container, so its content should be put into container and not into container itself
                            {
                                foreach (var row in result.Containers)
                                    parent_container.AddContainer(row);
                            }
                            else
                                parent_container.AddContainer(result);
                            // The slot was the end of the path, so the walk stops before reaching
                            // the empty segment.
                            break; // break cycle since these containers are last items in path
                        }
                        else
                            parent_container = parent_container.GetOrAddContainer (path[i]);
                    }
                }
            }

            // The binary form is turned into hex text because NcRoot columns store text.
            var result_bytes= ChunkStorage.ConvertValueContainerToBinary(value_container);

            return HexConverter.ByteArrayToHexString(result_bytes);
        }

        #endregion Unify

        #region item conainer former

        /// <summary>
        /// Each playing item's labels XML is parsed and copied into a new p_elem container. The
        /// containers are collected under an "array" wrapper that ToNcRoot unwraps.
        /// </summary>
        private static IValueContainer ToItemContainer (this IButton button)
        {
            var result = new ValueContainer (_array);
            foreach (var item in button.PlayingItems)
            {
                var item_container = new ValueContainer (_p_elem);
                var value_container = ChunkStorage.ConvertXmlToValueContainer (item.LabelsInfo);
                value_container.CopyContainer (item_container);
                result.AddContainer (item_container);
            }
            return result;
        }

        #endregion item conainer former

        #region Layout former

        /// <summary>
        /// Reuses the stored group with the same id, or creates one that keeps the parsed id when
        /// there is one. A non-numeric Id throws FormatException from int.Parse.
        /// </summary>
        public static SJM_GROUPS ToSjmGroups (this GroupInfo group, DBEntities ctx)
        {
            SJM_GROUPS sjm_group = null;
            if (!string.IsNullOrEmpty (group.Id))
            {
                int id = int.Parse (group.Id);
                sjm_group = ctx.SJM_GROUPS.FirstOrDefault (a => a.id == id);
            }

            if (sjm_group == null)
            {
                sjm_group = new SJM_GROUPS ();
                if (!string.IsNullOrEmpty (group.Id))
                    sjm_group.id = int.Parse (group.Id);
            }

            sjm_group.Name = group.Title;
            // The group's link rows are reloaded from the context by its id instead of being
            // rebuilt from the object.
            sjm_group.SJM_GROUP_TO_LAYOUT = ctx.SJM_GROUP_TO_LAYOUT.Where (a => a.group_id == sjm_group.id).ToList ();

            return sjm_group;
        }

        /// <summary>
        /// Writes a full layout onto its row graph in a fixed order. First it finds or creates the
        /// row and queues orphans of an existing row. Then it fills the cache and copies the scalar
        /// fields, removes trash, maps group links and pages, removes trash again, and finally adds
        /// button links.
        /// </summary>
        public static SJM_LAYOUTS ToSjmLayouts (this ILayout layout, DBEntities ctx)
        {
            var cache = new SjmDbChangeSet ();
            SJM_LAYOUTS sjm_layout = null;
            // int.Parse throws FormatException for a non-numeric Id; an empty Id makes a new row.
            if (!string.IsNullOrEmpty (layout.Id))
            {
                int id = int.Parse (layout.Id);
                sjm_layout = ctx.SJM_LAYOUTS.FirstOrDefault (a => a.id == id);
            }

            if (sjm_layout == null)
            {
                sjm_layout = new SJM_LAYOUTS ();
                if (!string.IsNullOrEmpty (layout.Id))
                    sjm_layout.id = int.Parse (layout.Id);
            }
            else
            {
                // remove orphan group links
                var removed_groups = sjm_layout.SJM_GROUP_TO_LAYOUT
                    .Where (a => !layout.LayoutGroups.Contains (a.group_id.ToString ()))
                    .ToList ();
                // Group links whose group id is not listed in LayoutGroups are queued. Next, a
                // stored page counts as an orphan when no incoming page with a non-null Id carries
                // the same id string, so an empty Pages list queues every stored page.
                cache.SjmGroupToLayoutTrashList.AddRange (removed_groups);

                // remove orphan pages with everything they hold
                var removed_pages = sjm_layout.SJM_PAGES
                    .Where (a => layout.Pages
                        .Where (b => b.Id != null)
                        .All (b => !b.Id.Equals (a.id.ToString ())))
                    .ToList ();
                // Buttons of orphan pages are queued with their links in both directions and their
                // PH rows.
                var removed_buttons = removed_pages
                    .SelectMany (b => b.SJM_BUTTONS)
                    .ToList ();
                var removed_links = removed_buttons
                    .SelectMany (b => b.SJM_BTN_TO_BTN.Concat (b.SJM_BTN_TO_BTN1))
                    .ToList ();
                var removed_phonos = removed_buttons
                    .SelectMany (b => b.SJM_BTN_TO_PH)
                    .ToList ();

                cache.SjmBtnToBtnTrashList.AddRange (removed_links);
                cache.SjmBtnToPhTrashList.AddRange (removed_phonos);
                cache.SjmButtonsTrashList.AddRange (removed_buttons);
                cache.SjmPagesTrashList.AddRange (removed_pages);
            }

            // Filled after the trash lists; AddToCache only reads, so queued rows can still show
            // up in the cache.
            cache.AddToCache (layout, ctx);

            sjm_layout.Name = layout.Title;
            sjm_layout.Ready = layout.ReadyForAir.ToNullableInt ();
            sjm_layout.TmStamp = layout.TmStamp;
            sjm_layout.Master = layout.Master;
            sjm_layout.Type = layout.Type;

            // The first removal covers the orphans found above. The second, after mapping, covers
            // buttons, links and PH rows queued by ToSjmPages and ToSjmButtons.
            cache.RemoveTrashOnContext (ctx);

            // Each listed id must name a group in the cache, or ToSjmGroupToLayout throws.
            sjm_layout.SJM_GROUP_TO_LAYOUT = layout.LayoutGroups.Select (a => ToSjmGroupToLayout (a, sjm_layout, cache)).Where (x => x != null).ToList ();
            // Pages keep the order of layout.Pages.
            sjm_layout.SJM_PAGES = layout.Pages.Select (a => ToSjmPages (a, sjm_layout, cache, ctx)).ToList ();

            cache.RemoveTrashOnContext (ctx);

            // Links come last because AddButtonLink finds both ends among the SJM_BUTTONS of
            // layout.SJM_PAGES, which exist only once the pages above are mapped.
            layout.Pages.ToButtonLinkInformation (sjm_layout, cache);

            return sjm_layout;
        }

        /// <summary>
        /// Updates only metadata and group links. Pages are not mapped; SJM_PAGES is reloaded from
        /// the context by layout id.
        /// </summary>
        public static SJM_LAYOUTS ToSjmLayouts (this ILayoutInfo layout, DBEntities ctx)
        {
            SJM_LAYOUTS sjm_layout = null;
            if (!string.IsNullOrEmpty (layout.Id))
            {
                int id = int.Parse (layout.Id);
                sjm_layout = ctx.SJM_LAYOUTS.FirstOrDefault (a => a.id == id);
            }

            if (sjm_layout == null)
            {
                sjm_layout = new SJM_LAYOUTS ();
                if (!string.IsNullOrEmpty (layout.Id))
                    sjm_layout.id = int.Parse (layout.Id);
            }
            else
            {
                // remove orphan group links
                var removed_groups = sjm_layout.SJM_GROUP_TO_LAYOUT
                    .Where (a => !layout.LayoutGroups.Contains (a.group_id.ToString ()));
                // removed_groups is a query that RemoveRange evaluates, and the rows are removed
                // from the context directly instead of through a trash list.
                ctx.SJM_GROUP_TO_LAYOUT.RemoveRange (removed_groups);
            }

            sjm_layout.Name = layout.Title;
            sjm_layout.Ready = layout.ReadyForAir.ToNullableInt ();
            sjm_layout.TmStamp = layout.TmStamp;
            sjm_layout.Master = layout.Master;
            sjm_layout.Type = layout.Type;

            // The cache holds only what ToSjmGroupToLayout reads: all groups, plus this layout's
            // existing links when the id is numeric.
            var cache = new SjmDbChangeSet ();
            cache.SjmGroupsCache.AddRange (ctx.SJM_GROUPS);

            var layout_id = layout.Id.TryGetInt ();
            if (layout_id.HasValue)
            {
                var layout_to_groups = ctx.SJM_GROUP_TO_LAYOUT.Where (x => x.layout_id == layout_id);
                cache.SjmGroupToLayoutCache.AddRange (layout_to_groups);
            }

            sjm_layout.SJM_GROUP_TO_LAYOUT = layout.LayoutGroups.Select (a => ToSjmGroupToLayout (a, sjm_layout, cache)).ToList ();
            sjm_layout.SJM_PAGES = ctx.SJM_PAGES.Where (a => a.layout_id == sjm_layout.id).ToList ();

            return sjm_layout;
        }

        /// <summary>
        /// Reuses the cached link for the same group and layout, or creates one. The group is then
        /// resolved with First, which throws InvalidOperationException when the id is not in
        /// SjmGroupsCache. A non-numeric id throws from int.Parse.
        /// </summary>
        private static SJM_GROUP_TO_LAYOUT ToSjmGroupToLayout (this string id, SJM_LAYOUTS layout, SjmDbChangeSet cache)
        {
            SJM_GROUP_TO_LAYOUT lg = null;
            if (!string.IsNullOrEmpty (id))
            {
                var uid = int.Parse (id);
                lg = cache.SjmGroupToLayoutCache.FirstOrDefault (a => a.group_id == uid && a.layout_id == layout.id);
            }
            if (lg == null)
            {
                lg = new SJM_GROUP_TO_LAYOUT ();
                if (!string.IsNullOrEmpty (id))
                    lg.group_id = int.Parse (id);
            }

            // Both the navigation properties and the key columns are set, so the link is
            // consistent whether it is new or reused.
            lg.SJM_LAYOUTS = layout;
            lg.layout_id = layout.id;
            var group = cache.SjmGroupsCache.First (a => a.id == lg.group_id);
            lg.SJM_GROUPS = group;
            lg.group_id = group.id;

            return lg;
        }

        /// <summary>
        /// Finds the page row in the cache or creates one, then writes it as a master or as a copy.
        /// A master gets its columns, NcRoot and buttons written. A copy gets only its layout,
        /// timestamp and zero size, and is attached to its cached master.
        /// </summary>
        private static SJM_PAGES ToSjmPages (this IPage page, SJM_LAYOUTS layout, SjmDbChangeSet cache, DBEntities ctx)
        {
            SJM_PAGES sjm_page = null;
            if (!string.IsNullOrEmpty (page.Id))
            {
                int id = int.Parse (page.Id);
                sjm_page = cache.SjmPagesCache.FirstOrDefault (a => a.id == id);
            }

            // master_id is taken from the incoming page only for new rows. For an existing row the
            // stored master_id decides the branch, and the incoming MasterId is ignored.
            if (sjm_page == null)
            {
                sjm_page = new SJM_PAGES ();
                if (!string.IsNullOrEmpty (page.Id))
                    sjm_page.id = int.Parse (page.Id);
                sjm_page.master_id = page.MasterId;
            }
            else
            {
                // remove orphan buttons
                if (sjm_page.master_id == null)
                {
                    // Stored buttons with no incoming button of the same id string are orphans.
                    // Only master rows are checked, since a copy's buttons live on its master.
                    var removed_buttons = sjm_page.SJM_BUTTONS
                        .Where (
                            sjm_buttons =>
                                page.Buttons.All (button => button.Id != sjm_buttons.id.ToString ()))
                        .ToList ();

                    var removed_links = removed_buttons
                        .SelectMany (x => x.SJM_BTN_TO_BTN.Concat (x.SJM_BTN_TO_BTN1))
                        .ToList ();
                    // Links and PH rows of orphan buttons are queued only when they are in the
                    // cache; the buttons themselves are always queued.
                    foreach (var rl in removed_links.Where (x => cache.SjmBtnToBtnCache.Contains (x)))
                    {
                        cache.SjmBtnToBtnTrashList.Add (rl); // Orphan links must be removed from base by SQL
                    }

                    var removed_phonos = removed_buttons
                        .SelectMany (x => x.SJM_BTN_TO_PH)
                        .ToList ();

                    var btp_in_ctx = cache.SjmBtnToPhCache.ToList ();
                    foreach (var p in removed_phonos.Where (x => btp_in_ctx.Contains (x)))
                    {
                        cache.SjmBtnToPhTrashList.Add (p); // Orphan phonos must be removed from base by SQL
                    }

                    cache.SjmButtonsTrashList.AddRange (removed_buttons);
                }
            }

            // A master row takes its columns from the page object.
            if (sjm_page.master_id == null)
            {
                sjm_page.BackColor = page.ButtonBackColor.ToNullableInt ();
                sjm_page.BtnBackColor = page.ButtonBackColor.ToNullableInt ();
                sjm_page.BtnTextColor = page.ButtonTextColor.ToNullableInt ();
                sjm_page.Height = page.GridHeight.ToInt ();
                sjm_page.layout_id = layout.id;
                sjm_page.Name = page.Title;
                sjm_page.Ready = page.ReadyForAir.ToNullableInt ();
                sjm_page.SJM_LAYOUTS = layout;
                sjm_page.TmStamp = page.TmStamp;
                sjm_page.Width = page.GridWidth.ToInt ();

                // Encoded from the page object through _pageFieldsNcRoot.
                sjm_page.NcRoot = page.ToNcRoot ();

                // Buttons keep page order. Each ToSjmButtons call queues its own orphan links and
                // PH rows into the shared cache.
                sjm_page.SJM_BUTTONS = page.Buttons.Select (a => ToSjmButtons (a, sjm_page, cache, ctx)).Where (x => x != null).ToList ();

                // maintain master-copies relationship
                sjm_page.SJM_PAGES1 = cache.SjmPagesCache.Where (a => a.master_id == sjm_page.id).ToList ();
                // A master has no master of its own. Its copies are the cached rows whose
                // master_id equals its id, which covers only the copies loaded by AddToCache.
                sjm_page.SJM_PAGES2 = null;
            }
            else // master=copy page
            {
                // A copy row stores zero size. Its Name, Ready and NcRoot stay as stored, and no
                // buttons are written for it.
                sjm_page.Height = 0;
                sjm_page.layout_id = layout.id;
                sjm_page.SJM_LAYOUTS = layout;
                sjm_page.TmStamp = page.TmStamp;
                sjm_page.Width = 0;

                sjm_page.SJM_PAGES1 = new List<SJM_PAGES>();
                // Throws InvalidOperationException when the master was not loaded by AddToCache,
                // for instance when it is not referenced by any page of this layout.
                sjm_page.SJM_PAGES2 = cache.SjmPagesCache.First (a => a.id == sjm_page.master_id);
            }
            return sjm_page;
        }

        #endregion Layout former

        #region Page former

        /// <summary>
        /// Finds the button row in the cache or creates one, queues the orphan links and PH rows of
        /// an existing row, then writes geometry, Mode, PH rows and NcRoot. Links to next buttons
        /// are added later by ToButtonLinkInformation.
        /// </summary>
        private static SJM_BUTTONS ToSjmButtons (this IButton button, SJM_PAGES page, SjmDbChangeSet cache, DBEntities ctx)
        {
            SJM_BUTTONS sjm_btn = null;
            if (!string.IsNullOrEmpty (button.Id))
            {
                int id = int.Parse(button.Id);
                sjm_btn = cache.SjmButtonsCache.FirstOrDefault(a=>a.id==id);
            }

            if (sjm_btn == null)
            {
                sjm_btn = new SJM_BUTTONS ();

                if (!string.IsNullOrEmpty (button.Id))
                    sjm_btn.id = int.Parse (button.Id);
            }
            else
            {
                // remove orphan links
                var removed_links = sjm_btn.SJM_BTN_TO_BTN
                    .Where (a => // if there is no one matching 
                        button.NextButtons.All (b => // b should from links
                            !b.BtnId.Equals (a.btn_id_2.ToString ()))) // id should not be
                    .ToList ();
                // Stored outbound links whose btn_id_2 string matches no BtnId in NextButtons are
                // queued for removal.
                cache.SjmBtnToBtnTrashList.AddRange (removed_links);

                // remove orphan phonos
                var removed_phonos = sjm_btn.SJM_BTN_TO_PH
                    .Where (a => // if there is no one matching 
                        button.PlayingItems.All (b => !b.Id.Equals (a.ph_id.ToString ()))) // id should not be
                    .ToList ();
                // Stored PH rows whose ph_id string matches no playing item Id are queued for
                // removal.
                cache.SjmBtnToPhTrashList.AddRange (removed_phonos);
            }
            sjm_btn.BackColor = button.BackColor.ToNullableInt ();
            // The far corner is Width plus LocationX, truncated to int: LocationX 10 and Width
            // 25.7 give 35. ToButton reads that back as width 25, so fractions are lost on a round
            // trip.
            sjm_btn.ex = (button.Width + button.LocationX).ToInt ();
            sjm_btn.ey = (button.Height + button.LocationY).ToInt ();
            sjm_btn.Mode = button.ToMode ();
            sjm_btn.Name = button.Title;
            sjm_btn.page_id = page.id;
            sjm_btn.SJM_PAGES = page;
            sjm_btn.x = button.LocationX.ToInt ();
            sjm_btn.y = button.LocationY.ToInt ();

            // PH rows are rebuilt from the playing items in order, reusing cached rows where the
            // button and PH ids match.
            sjm_btn.SJM_BTN_TO_PH = button.PlayingItems.Select (a => ToSjmBtnToPh (a, sjm_btn, cache, ctx))
                .ToList ();

            // Encoded after the PH rows, and includes each playing item's labels as a p_elem
            // entry.
            sjm_btn.NcRoot = button.ToNcRoot ();

            return sjm_btn;
        }

        /// <summary>
        /// Example: type Over, LoopAll set and TimeStretch false give 1 | 2 | 32 = 35. Normal type,
        /// no loop and TimeStretch null give 0. The drop bit is set only for type Drop, so Over and
        /// Drop are never both written.
        /// </summary>
        private static int? ToMode (this IButton button)
        {
            var mode = ButtonMode.BPCHAN_MODE_NONE;

            if (button.ButtonType == ButtonTypes.Over)
                mode |= ButtonMode.BPCHAN_MODE_OVER;
            else if (button.ButtonType == ButtonTypes.Drop)
                mode |= ButtonMode.BPCHAN_MODE_DROP;

            if (button.LoopAll)
                mode |= ButtonMode.BPCHAN_MODE_LOOP;

            if (button.TimeStretch == false)
                mode |= ButtonMode.BPCHAN_MODE_TS_BTN_OFF;
            else if (button.TimeStretch == true)
                mode |= ButtonMode.BPCHAN_MODE_TS_BTN_ON;

            return (int)mode;
        }
        #endregion Page former

        #region Phono element former
        /// <summary>
        /// Reuses the cached row for the same button id and PH id, or creates one that keeps the
        /// parsed PH id.
        /// </summary>
        private static SJM_BTN_TO_PH ToSjmBtnToPh (this PlayingItem item, SJM_BUTTONS button, SjmDbChangeSet cache, DBEntities ctx)
        {
            SJM_BTN_TO_PH btn_ph = null;

            if (!string.IsNullOrEmpty (item.Id))
            {
                int id = int.Parse(item.Id);
                btn_ph = cache.SjmBtnToPhCache.FirstOrDefault(a=>a.btn_id==button.id&&a.ph_id==id);
            }

            if (btn_ph == null)
            {

                btn_ph = new SJM_BTN_TO_PH ();

                if (!string.IsNullOrEmpty (item.Id))
                    btn_ph.ph_id = int.Parse (item.Id);
            }

            btn_ph.btn_id = button.id;
            btn_ph.Mode = item.ToMode ();
            // The PH row is fetched from the context with First, which throws
            // InvalidOperationException when no PH row has that id.
            btn_ph.PH = ctx.PH.First (a => a.id == btn_ph.ph_id); // add from DB
            btn_ph.SJM_BUTTONS = button;

            return btn_ph;
        }

        /// <summary>
        /// Levels must have at least three entries, or indexing throws IndexOutOfRangeException.
        /// Example: levels Medium, High, Low with Main set give 16 | 2 | 8 = 26, which ToLevels and
        /// ToMain read back unchanged.
        /// </summary>
        private static int ToMode (this PlayingItem item)
        {
            var mode = ElementMode.BPEL_MODE_NONE;
            if (item.Levels[0] == GainLevels.High)
                mode |= ElementMode.BPEL_MODE_BALANCE_L_ON;
            else if (item.Levels[0] == GainLevels.Medium)
                mode |= ElementMode.BPEL_MODE_BALANCE_L_MID;

            if (item.Levels[1] == GainLevels.High)
                mode |= ElementMode.BPEL_MODE_BALANCE_M_ON;
            else if (item.Levels[1] == GainLevels.Medium)
                mode |= ElementMode.BPEL_MODE_BALANCE_M_MID;

            if (item.Levels[2] == GainLevels.High)
                mode |= ElementMode.BPEL_MODE_BALANCE_R_ON;
            else if (item.Levels[2] == GainLevels.Medium)
                mode |= ElementMode.BPEL_MODE_BALANCE_R_MID;

            if (item.Main)
                mode |= ElementMode.BPEL_MODE_MAIN;

            return (int)mode;
        }
        #endregion Phono element former

        #region Button link former

        /// <summary>
        /// Only buttons on master pages (no MasterId) are considered, and a link is kept only when
        /// its target Id equals the Id of one of those buttons. Links to buttons outside this
        /// layout are therefore dropped.
        /// </summary>
        private static void ToButtonLinkInformation (this List<IPage> pages, SJM_LAYOUTS layout, SjmDbChangeSet cache)
        {   // Note: search links only for master pages and not for copy pages
            var all_buttons = pages.Where (p => !p.MasterId.HasValue).SelectMany (p => p.Buttons).ToList (); // will be used for checking i.e. button's link leads to existing one inside layout
            foreach (var button in all_buttons)
            {
                // Ids are compared as strings with ==.
                var outbounds = button.NextButtons.Where (l => all_buttons.Any (b => b.Id == l.BtnId)).ToList (); // take outbound links only for existing buttons
                foreach (var outbound in outbounds)
                    layout.SJM_PAGES.AddButtonLink (button.Id, outbound.BtnId, outbound.AutoStart, cache);
            }
        }

        /// <summary>
        /// Reuses the cached link with the same two ends, or creates one. Both ends are looked up
        /// by numeric id among the buttons of the given pages with First, which throws when either
        /// is missing. The link is then added to the source's outbound collection and the target's
        /// inbound collection.
        /// </summary>
        private static void AddButtonLink (this ICollection<SJM_PAGES> pages, string id_from, string id_to, bool auto_start, SjmDbChangeSet cache)
        {
            SJM_BTN_TO_BTN btn_to_btn = null;
            if (!string.IsNullOrEmpty (id_from) && !string.IsNullOrEmpty (id_to))
            {
                var id1 = int.Parse (id_from);
                var id2 = int.Parse (id_to);
                btn_to_btn = cache.
                    SjmBtnToBtnCache.
                    FirstOrDefault (a => a.btn_id_1 == id1 && a.btn_id_2 == id2);
            }

            if (btn_to_btn == null)
            {
                btn_to_btn = new SJM_BTN_TO_BTN ();

                if (!string.IsNullOrEmpty (id_from))
                    btn_to_btn.btn_id_1 = int.Parse (id_from);

                if (!string.IsNullOrEmpty (id_to))
                    btn_to_btn.btn_id_2 = int.Parse (id_to);
            }
            btn_to_btn.Mode = auto_start.ToMode ();
            // The source button must belong to one of the layout's mapped pages.
            var page_from = pages.First (a => a.SJM_BUTTONS.Any (b => b.id == btn_to_btn.btn_id_1));
            var button_from = page_from.SJM_BUTTONS.First (a => a.id == btn_to_btn.btn_id_1);
            btn_to_btn.SJM_BUTTONS = button_from;

            var page_to = pages.First (a => a.SJM_BUTTONS.Any (b => b.id == btn_to_btn.btn_id_2));
            var button_to = page_to.SJM_BUTTONS.First (a => a.id == btn_to_btn.btn_id_2);
            btn_to_btn.SJM_BUTTONS1 = button_to;

            btn_to_btn.SJM_BUTTONS.SJM_BTN_TO_BTN.Add (btn_to_btn);
            btn_to_btn.SJM_BUTTONS1.SJM_BTN_TO_BTN1.Add (btn_to_btn);
        }

        /// <summary>
        /// true gives 1 and false gives 0; the result is never null.
        /// </summary>
        private static int? ToMode (this bool value)
        {
            var mode = ButtonLinkMode.SJM_BTN_LINK_NONE;

            if (value)
                mode |= ButtonLinkMode.SJM_BTN_LINK_AUTOSTART;

            return (int)mode;
        }
        #endregion Button link former
        #endregion Nc Root former

        #region Primitive type conversion
        /// <summary>
        /// A null page Id becomes an empty segment, for example "4;;2", because string.Join treats
        /// null as empty.
        /// </summary>
        private static string ToCsv (this IEnumerable<IPage> source)
        {
            return string.Join (_pageListSeparator.ToString (), source.Select (c => c.Id));
        }

        /// <summary>
        /// null and 0 give false; any other value, negative included, gives true.
        /// </summary>
        private static bool ToBool (this int? value)
        {
            return !(value == null || value == 0);
        }

        /// <summary>
        /// A null column reads as 0.
        /// </summary>
        private static uint ToUint (this int? value)
        {
            return value != null ? (uint)value : 0;
        }

        private static uint ToUint (this int value)
        {
            return (uint)value;
        }

        private static double ToDouble (this int value)
        {
            return (double)value;
        }

        /// <summary>
        /// The result is never null, even though the type allows it.
        /// </summary>
        private static int? ToNullableInt (this bool value)
        {
            return value ? 1 : 0;
        }

        private static int? ToNullableInt (this uint value)
        {
            return (int)value;
        }

        private static int ToInt (this uint value)
        {
            return (int)value;
        }

        /// <summary>
        /// Truncates toward zero: 12.9 gives 12 and -0.5 gives 0.
        /// </summary>
        private static int ToInt (this double value)
        {
            return (int)value;
        }
        #endregion Primitive type conversion

        #region Duplication methods used to isolate sections from each other.

        /// <summary>
        /// Stub for SJM to PB XML convertor.
        /// </summary>
        /// <param name="mode">PH mode</param>
        /// <returns></returns>
        public static bool IsMainPhonogram (this int mode)
        {
            // Same bit test as ToMain: 8 or 9 gives true, 7 gives false.
            return ToMain (mode);
        }

        /// <summary>
        /// Resets phonogram settings inside SJM.ButtonItem.LabelsInfo
        /// </summary>
        /// <param name="from">phonogram from DataBase</param>
        /// <param name="to">two row container with buttons and phonograms(with xml label info insde)</param>
        public static bool ResetPhonoInfo (this PH from, SJM_BUTTONS to)
        {
            bool changed = false;
            // The button's NcRoot is decoded, and the p_elem entries directly under its root are
            // searched.
            var container = ChunkStorage.ConvertBinaryToValueContainer (HexConverter.HexStringToByteArray (to.NcRoot));
            foreach (var tContainer in container.Containers)
            {
                if (tContainer.Name.Equals (_p_elem))
                {
                    var phono = tContainer.GetContainer (_phonoInfo);
                    if (phono != null)
                    {
                        var dbId = phono.FindValue (_dbID);
                        // The element matches when its dbID, read as int, equals the PH id.
                        if (dbId != null && dbId.GetObject<int> () == from.id)
                        {
                            // Both groups are cleared first, so values that the PH row lacks do
                            // not survive from the old element.
                            ClearMarkingInfo (tContainer);
                            ClearOtherInfo (tContainer);
                            phono.AddValue (_rollIn, from.Ph_Start);
                            phono.AddValue (_rollOut, from.Ph_Stop);
                            phono.AddValue (_fadeIn, from.FadeIn);
                            phono.AddValue (_fadeOut, from.FadeOut);
                            phono.AddValue (_intro, from.Intro);
                            // Intro2, Intro3, FadeInType, FadeOutType and Loudness are written
                            // only when present. The other values are always written from the PH
                            // columns.
                            if (from.Intro2 != null)
                                phono.AddValue (_intro2, from.Intro2);
                            if (from.Intro3 != null)
                                phono.AddValue (_intro3, from.Intro3);
                            phono.AddValue (_outro, from.Outro);
                            phono.AddValue (_startNext, from.StartNext);
                            phono.AddValue (_startThis, from.StartThis);
                            if (from.FadeInType != null)
                                phono.AddValue (_fadeInType, from.FadeInType);
                            if (from.FadeOutType != null)
                                phono.AddValue (_fadeOutType, from.FadeOutType);
                            phono.AddValue (_maxLvlOk, from.MaxLvlOk);
                            phono.AddValue (_maxLvl, from.MaxLvl);
                            if (from.Loudness != null)
                                phono.AddValue (_loudness, (float)from.Loudness.Value);
                            phono.AddValue (_gain, from.Gain);
                            // BeatInfo and ZoneInfo2 from the PH row's own nc_root go into
                            // FONO_INFO as CN_BeatInfo and CN_ZoneInfo2. GainList goes into the
                            // element itself as GAIN_LIST.
                            var nc_root = ChunkStorage.ConvertBinaryToValueContainer (HexConverter.HexStringToByteArray (from.nc_root));
                            if (nc_root != null)
                            {
                                CopyContainerWithAnotherName (nc_root, phono, _beatInfo, _cnBeatInfo);
                                CopyContainerWithAnotherName (nc_root, phono, _zoneInfo2, _cnZoneInfo2);
                                CopyContainerWithAnotherName (nc_root, tContainer, _gainList, _gain_List);
                            }

                            changed = true;
                            // Only the first matching element is reset.
                            break;
                        }
                    }
                }
            }
            // The blob is re-encoded even when nothing matched; the return value says whether an
            // element was reset.
            to.NcRoot = HexConverter.ByteArrayToHexString (ChunkStorage.ConvertValueContainerToBinary (container));
            return changed;
        }

        #endregion Duplication methods used to isolate sections from each other.

        #region Helpers
        /// <summary>
        /// FormatNcRootPath("BackColor") gives "root\BackColor". FormatContainerPath("p_elem")
        /// gives "p_elem\", and the two combined give "root\p_elem\", the button's container slot.
        /// </summary>
        private static string FormatNcRootPath(string name)
        {
            return FormatValuePath (_root, name);
        }

        private static string FormatContainerPath (string container)
        {
            return FormatValuePath (container, "");
        }

        private static string FormatValuePath (string container, string name)
        {
            return string.Format ("{0}{1}{2}", container, _containerPathSeparator, name);
        }

        /// <summary>
        /// Builds a plain AdvancedPageFields through CopyFrom, so the serializer in the write map
        /// gets that object instead of the page object the getter casts.
        /// </summary>
        private static AdvancedPageFields Clone (this AdvancedPageFields source)
        {
            var target = new AdvancedPageFields();
            target.CopyFrom (source);
            return target;
        }

        private static AdvancedButtonFields Clone (this AdvancedButtonFields source)
        {
            var target = new AdvancedButtonFields();
            target.CopyFrom (source);
            return target;
        }
        #endregion Helpers
    }
}

#endregion Useful converters
