/*
 * Supplies the media planner's default keyboard bindings. Get maps a ShortCutType to an MpShortcut
 * that holds a Windows Forms key value, and GetName maps the same type to its display text from
 * the Resource class. Get builds a fixed table of key and type pairs on every call and scans it,
 * so nothing is cached or shared and the two methods can be called in any order. Key values are
 * formed by adding modifier flags to key codes. Only the first 23 ShortCutType members have a
 * binding and a name; the rest of that enum and the Actions enum are plain enumerations with
 * implicit numbering.
 */
using System;
using System.Windows.Forms;
using Utils.Properties;

namespace MediaPlanner.Utilities
{
    /// <summary> Класс для получения Default ShortCut.
    /// </summary>
    [Serializable]
    public class DefaultShortcut
    {
        /// <summary>
        /// The private constructor means no instance can be created from outside, so the class is
        /// used only through its static methods.
        /// </summary>
        private DefaultShortcut()
        {}


        //Получаем Default ShortCut.
        public static MpShortcut Get(ShortCutType type)
        {
            // Modifier values of Keys occupy high bits (Control is 131072, Alt is 262144), while
            // key codes fit in the low 16 bits. Adding a modifier to a key code therefore gives
            // the same value as a bitwise OR. For example, Ctrl + Digit1 is 131072 + 49 = 131121,
            // which equals Keys.Control | Keys.D1.
            const int Ctrl = (int)Keys.Control;
            const int Alt = (int)Keys.Alt;

            // These are the digit keys of the main keyboard row, not the numeric pad. Digit4 is
            // combined only with Alt in the table below.
            const int Digit1 = (int)Keys.D1;
            const int Digit2 = (int)Keys.D2;
            const int Digit3 = (int)Keys.D3;
            const int Digit4 = (int)Keys.D4;

            // Letter key codes equal the codes of the upper-case letters. So Ctrl + E is 131072 +
            // 69 = 131141, and Ctrl + Alt + E adds 262144 more for 393285, a value distinct from
            // both single-modifier forms.
            const int A = (int)Keys.A;
            const int C = (int)Keys.C;
            const int E = (int)Keys.E;
            const int G = (int)Keys.G;
            const int H = (int)Keys.H;
            const int L = (int)Keys.L;
            const int M = (int)Keys.M;
            const int N = (int)Keys.N;
            const int P = (int)Keys.P;
            const int R = (int)Keys.R;
            const int U = (int)Keys.U;

            // Insert and Delete are bound without a modifier, so SpotInsert and SpotsDelete take
            // the bare key. Ctrl + Delete is a different value (131072 + 46 = 131118) and goes to
            // SpotDelete.
            const int Delete = (int)Keys.Delete;
            const int Insert = (int)Keys.Insert;


            //Прокрутка:
            var all = new[]
                        {
                            new MpShortcut(Insert, ShortCutType.SpotInsert),
                            new MpShortcut(Delete, ShortCutType.SpotsDelete),
                            new MpShortcut(Ctrl + Delete, ShortCutType.SpotDelete),
                            new MpShortcut(Alt + R, ShortCutType.ReplaceSpots),
                            new MpShortcut(Ctrl + P, ShortCutType.SpotPlay),
                            new MpShortcut(Ctrl + E, ShortCutType.MarkSpotAsExitState),
                            new MpShortcut(Ctrl + U, ShortCutType.MarkSpotAsUnExitState),
                            new MpShortcut(Ctrl + R, ShortCutType.MarkSpotAsCommonState),
                            new MpShortcut(Ctrl + M, ShortCutType.MarkSpotAsBonused),
                            new MpShortcut(Ctrl + N, ShortCutType.UnMarkSpotAsBonused),
                            new MpShortcut(Ctrl + G, ShortCutType.SetSpotToAllPositionInDay),
                            new MpShortcut(Ctrl + H, ShortCutType.SetSpotToAllPositionInHour),

                            new MpShortcut(Ctrl + Digit1, ShortCutType.SetSpotToFirstPosition),
                            new MpShortcut(Ctrl + Digit2, ShortCutType.SetSpotToSecondPosition),
                            new MpShortcut(Ctrl + Digit3, ShortCutType.SetSpotToThirdPosition),
                            
                            new MpShortcut(Ctrl + L, ShortCutType.SetSpotToLastPosition),

                            new MpShortcut(Alt + Digit1, ShortCutType.HorizontalViewType1),
                            new MpShortcut(Alt + Digit2, ShortCutType.HorizontalViewType2),
                            new MpShortcut(Alt + Digit3, ShortCutType.HorizontalViewType3),
                            new MpShortcut(Alt + Digit4, ShortCutType.HorizontalViewType4),

                            new MpShortcut(Ctrl + A, ShortCutType.SelectAllHorizontalSpots),

                            new MpShortcut(Ctrl + Alt + E, ShortCutType.ShowGridEmptyRows),
                            new MpShortcut(Ctrl + Alt + C, ShortCutType.ShowGridConflictRows),
                        };

            // The table is built anew on each call, so every call returns a freshly constructed
            // MpShortcut, and changing it cannot affect later calls. The search is linear and
            // returns the first entry whose type matches; if a type were listed twice, only its
            // first entry could ever be returned.
            foreach (MpShortcut either in all)
            {
                if (either.ShortCutType == type) return either;
            }

            // Only the 23 types from SpotInsert to ShowGridConflictRows are in the table. Any
            // other ShortCutType, such as AddSpot, ends here with null, so callers must handle a
            // missing default.
            return null;
        }

        /// <summary>
        /// Returns display text for exactly the 23 types that Get binds. A type given a key in Get
        /// also needs a case here, or its name comes back empty.
        /// </summary>
        public static string GetName(ShortCutType type)
        {
            switch (type)
            {
                case ShortCutType.SpotInsert:
                    return Resource.Str_SCSpotInsert;

                case ShortCutType.SpotDelete:
                    return Resource.Str_SCSpotDelete;

                case ShortCutType.SpotsDelete:
                    return Resource.Str_SCSpotsDelete;

                case ShortCutType.ReplaceSpots:
                    // ReplaceSpots reads the Str_SCSpotReplace entry. Resource names do not always
                    // mirror the enum names, so match entries by this switch rather than by
                    // spelling.
                    return Resource.Str_SCSpotReplace;

                case ShortCutType.SpotPlay:
                    return Resource.Str_SCSpotPlay;

                case ShortCutType.MarkSpotAsExitState:
                    return Resource.Str_SCSpotAsExitState;

                case ShortCutType.MarkSpotAsUnExitState:
                    return Resource.Str_SCSpotAsUnExitState;

                case ShortCutType.MarkSpotAsCommonState:
                    return Resource.Str_SCSpotAsCommonState;

                case ShortCutType.MarkSpotAsBonused:
                    return Resource.Str_SCSpotAsBonused;
                    
                case ShortCutType.UnMarkSpotAsBonused:
                    return Resource.Str_SCSpotAsUnBonused;

                case ShortCutType.SetSpotToAllPositionInHour:
                    return Resource.Str_SCSpotToAllPositionInHour;

                case ShortCutType.SetSpotToAllPositionInDay:
                    return Resource.Str_SCSpotToAllPositionInDay;

                case ShortCutType.SetSpotToFirstPosition:
                    return Resource.Str_SCSpotToFirstPosition;

                case ShortCutType.SetSpotToSecondPosition:
                    return Resource.Str_SCSpotToSecondPosition;

                case ShortCutType.SetSpotToThirdPosition:
                    return Resource.Str_SCSpotToThirdPosition;

                case ShortCutType.SetSpotToLastPosition:
                    return Resource.Str_SCSpotToLastPosition;

                case ShortCutType.HorizontalViewType1:
                    return Resource.Str_HorizontalViewType1;

                case ShortCutType.HorizontalViewType2:
                    return Resource.Str_HorizontalViewType2;
                    
                case ShortCutType.HorizontalViewType3:
                    return Resource.Str_HorizontalViewType3;
                    
                case ShortCutType.HorizontalViewType4:
                    return Resource.Str_HorizontalViewType4;

                case ShortCutType.SelectAllHorizontalSpots:
                    return Resource.Str_SelectAllHorizontalSpots;

                case ShortCutType.ShowGridEmptyRows:
                    return Resource.Str_ShowGridEmptyRows;

                case ShortCutType.ShowGridConflictRows:
                    return Resource.Str_ShowGridConflictRows;
                    
                // Types without a case, including every member declared after
                // ShowGridConflictRows, get an empty string rather than null. Callers can use the
                // result directly, but they cannot tell an unhandled type from a resource whose
                // text is blank.
                default:
                    return string.Empty;
            }
        }
    }

    /// <summary> Перечисление доступных ShortCut.
    /// </summary>
    [Serializable]
    public enum ShortCutType
    {
        /// <summary>
        /// Members take implicit values from 0 in declaration order: SpotInsert is 0 and
        /// ShowGridConflictRows is 22, which is the range Get and GetName handle. Inserting or
        /// reordering members here shifts the numbers of all later members, which matters wherever
        /// the numeric value is stored or serialized.
        /// </summary>
        SpotInsert, SpotDelete, SpotsDelete, ReplaceSpots, SpotPlay, MarkSpotAsExitState,
        MarkSpotAsUnExitState, MarkSpotAsCommonState, MarkSpotAsBonused, UnMarkSpotAsBonused,
        SetSpotToAllPositionInHour, SetSpotToAllPositionInDay, 
        SetSpotToFirstPosition, SetSpotToSecondPosition, SetSpotToThirdPosition, SetSpotToLastPosition,
        HorizontalViewType1, HorizontalViewType2, HorizontalViewType3, HorizontalViewType4,
        SelectAllHorizontalSpots,
        ShowGridEmptyRows, ShowGridConflictRows,
        // The commands of the media planner's grids, menus and tool bars that have no default key.
        AddSpot, AdvertisingClearReleasedFlagFromMenu, AdvertisingPlayFromMenuTrailers,
        AdvertisingRemoveFromMenu, AdvertisingSetAsBonus, AdvertisingSetAsDefault,
        AdvertisingSetNotReleasedFromMenu, AdvertisingSetReleasedFromMenu,
        AdvertisingSetTrailerPlacementClockBound, AdvertisingSetTrailerPlacementFirst,
        AdvertisingSetTrailerPlacementLast, AdvertisingSetTrailerPlacementSecond,
        AdvertisingSetTrailerPlacementThird, AdvertisingSetTrailerPlacementUnbound, AttributeConflicts,
        Bottom, ChangeAtSelection, ClockBoundToSpot, CompleteTariff, CopySpots, CrossConflicts,
        DeleteSelectedSpots, DeleteSpot, DelimiterLine, DepthCampaignPeriod, DepthCurWeek,
        DepthMediaplanPeriod, DepthMonth, DepthTwoWeeks, Easy3, ExportReportFOT, ExportSchedule,
        FilterMusicBlock, FilterNewsBlock, FilterOperativeBlock, FilterShowBlock, FilterUntypedBlock,
        FirstInBlock, FreeSecondsRadioButton, FreeStateRadioButton, HighLightedRowsEdit, ImportSchedule,
        LastInBlock, Left, MakeAnywhere, MakeFirstInBlock, MakeFix, MakeGreen, MakeLastInBlock, MakeRed,
        MakeSecondInBlock, MakeThirdInBlock, MarkAsPlayed, MarkSpotAsMainPhonogram, MarkSpotAsReleased,
        MarkSpotBonused, MarkSpotNotReleased, MarkSpotResetExit, ModeList, ModeOrdersData,
        ModeTelecastAndVersion, MoveDown, MoveToFirst, MoveToFourth, MoveToSecond, MoveToThird, MoveUp,
        NetworkConflicts, NoVisibleSpots, OccupationCalcCB, OccupiedSecondsRadioButton, OpenMediaplan,
        PasteMarketPrice, PasteSpot, PasteSpots, PauseConflicts, PlayPhonogram, ReleaseSpot, RemoveOneSpot,
        RemoveSpot, RestorePosition, Right, RowExportMenu, SecondInBlock, SelectAllSpots, SeparateGroup,
        SetBonus, SetNotReleasedPhonograms, SetPhonogramReleaseUndefinded, SetPhonogramReleased,
        SetPhonogramUnReleased, SetPlacmentModeCB, SetPlacmentModeFirstInBlock, SetPlacmentModeLastInBlock,
        SetPlacmentModeThirdInBlock, SetPlacmentModeUnbound, SetPlacmentModsSecondInBlock,
        SetReleasedPhonograms, SetSpotIsBonus, SetSpotIsNotBonus, ShowInviseBlocks, ShowNonReleasedPhonograms,
        SplitSpots, ThirdInBlock, TimeConflicts, TimingAboveClick, TimingAtClick, TimingFirstOfPart,
        TimingLastOfPart, TimingSecondOfPart, TimingThirdOfPart, ToggleVGShowConflicts,
        ToggleVGShowOnlyRowWithOutSpots, ToggleViewFilters, ToggleViewOnlyConflicted, ToggleViewOnlyExisting,
        ToggleViewToolbar, ToolsAddNewOrderMenu, ToolsChangeHighlightedRows, ToolsCloseDayMenu,
        ToolsDeleteOrderMenu, ToolsShiftOrderMenu, Top, UnReleaseSpot, UnSetBonus, UnboundToSpot,
        UndoReleaseSpot, VisibleSpots, WaySpotInline, WaySpotParallel,
    }

    /// <summary> Перечисление всех возможных действий системы.
    /// </summary>
    [Serializable]
    public enum Actions
    {
        /// <summary>
        /// Values are implicit, from CustomAction as 0 to Settings as 60. New actions belong at the
        /// end if existing numbers must keep their meaning.
        /// </summary>
        CustomAction,
        CreateContractor,
        ChangeContractor,
        DeleteContractor,
        ChangeContractorProperties,
        ChangeManagerOfContractor,
        CreateMediaPlan,
        OpenMediaPlan,
        CloseMediaPlan,
        DeleteMediaplan,
        ChangeStatus,
        ChangeTariffScale,
        ChangeCost,
        ChangeSpotsCount,
        CreateBill,
        ChangeBill,
        DeleteBill,
        ChangeBillNumber,
        ChangeBillDate,
        ChangeBillContractor,
        ChangeBillPayer,
        ChangeMediaPlanBill,
        ChangeBillCost,
        CreatePayment,
        ChangePayment,
        DeletePayment,
        ChangePaymentNumber,
        ChangePaymentDate,
        ChangePaymentCost,
        ChangePaymentBill,
        AddSpot,
        DeleteSpot,
        ChangeSpotStatus,
        ChangeSpotLink,
        ChangeSpotBonusState,
        ChangeSpotDuration,
        ChangeSponsoringProps,
        ChangeDirectInclusionProps,
        SpotsReplaced,
        ChangeDiscount,
        MoveSpot,
        MakeVersion,
        DeleteVersion,
        CopyMediaPlan,
        MoveMediaPlan,
        TransformMediaPlan,
        ExtractScheduleFromMediaPlan,
        EditSchedulesInMediaplan,
        LoginUser,
        ChangeLoggedUser,
        ChangeSpotAttributes,
        OpenAdvertising,
        SaveAdvertising,
        CloseAdvertising,
        OpenDays,
        CloseDays,
        ReleaseCheck,
        RelocatingSpots,
        DebugMessage,
        EditTariffScale,
        Settings,
    }
}
