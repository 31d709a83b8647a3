// The media planner's strings and images. Its resource file is not in the tree: the strings are
// written from their names, the images are one plain 16x16 picture (Resources/Blank16.png).
namespace MediaPlanner.Properties
{
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() { }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("MediaPlanner.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static global::System.Drawing.Bitmap A {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("A", resourceCulture); }
        }

        internal static string AlertAddingBlockIsClosed {
            get { return ResourceManager.GetString("AlertAddingBlockIsClosed", resourceCulture); }
        }

        internal static string AlertAddingOperationDisallowed {
            get { return ResourceManager.GetString("AlertAddingOperationDisallowed", resourceCulture); }
        }

        internal static string AlertAnyBlockOverflow {
            get { return ResourceManager.GetString("AlertAnyBlockOverflow", resourceCulture); }
        }

        internal static string AlertAttributeDuplicate {
            get { return ResourceManager.GetString("AlertAttributeDuplicate", resourceCulture); }
        }

        internal static string AlertBlocWithoutBroadcastError {
            get { return ResourceManager.GetString("AlertBlocWithoutBroadcastError", resourceCulture); }
        }

        internal static string AlertBlockOverflow {
            get { return ResourceManager.GetString("AlertBlockOverflow", resourceCulture); }
        }

        internal static string AlertBroadcastNotEqualError {
            get { return ResourceManager.GetString("AlertBroadcastNotEqualError", resourceCulture); }
        }

        internal static string AlertCantArrangePhonogram {
            get { return ResourceManager.GetString("AlertCantArrangePhonogram", resourceCulture); }
        }

        internal static string AlertCantUpdateSpot {
            get { return ResourceManager.GetString("AlertCantUpdateSpot", resourceCulture); }
        }

        internal static string AlertPhWithoutBroadcastError {
            get { return ResourceManager.GetString("AlertPhWithoutBroadcastError", resourceCulture); }
        }

        internal static string AlertScheduleNotSelected {
            get { return ResourceManager.GetString("AlertScheduleNotSelected", resourceCulture); }
        }

        internal static string AlertSpotCantBeFound2 {
            get { return ResourceManager.GetString("AlertSpotCantBeFound2", resourceCulture); }
        }

        internal static string AlertSpotDuplicateError {
            get { return ResourceManager.GetString("AlertSpotDuplicateError", resourceCulture); }
        }

        internal static string AlertSpotNotFound {
            get { return ResourceManager.GetString("AlertSpotNotFound", resourceCulture); }
        }

        internal static string AlertSpotWasntModified {
            get { return ResourceManager.GetString("AlertSpotWasntModified", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap B {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("B", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap C_0 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("C_0", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap C_1 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("C_1", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap C_2 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("C_2", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap C_3 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("C_3", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap C_4 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("C_4", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap D_0 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("D_0", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap D_1 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("D_1", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap D_10 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("D_10", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap D_11 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("D_11", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap D_12 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("D_12", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap D_13 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("D_13", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap D_14 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("D_14", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap D_15 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("D_15", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap D_2 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("D_2", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap D_3 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("D_3", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap D_4 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("D_4", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap D_5 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("D_5", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap D_6 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("D_6", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap D_7 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("D_7", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap D_8 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("D_8", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap D_9 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("D_9", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap MediaplannerIcon {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("MediaplannerIcon", resourceCulture); }
        }

        internal static string ScheduleTariffScalesMapForm_LeftColunm {
            get { return ResourceManager.GetString("ScheduleTariffScalesMapForm_LeftColunm", resourceCulture); }
        }

        internal static string ScheduleTariffScalesMapForm_RightColunm {
            get { return ResourceManager.GetString("ScheduleTariffScalesMapForm_RightColunm", resourceCulture); }
        }

        internal static string ScheduleTariffScalesMapForm_SelectFromTitle {
            get { return ResourceManager.GetString("ScheduleTariffScalesMapForm_SelectFromTitle", resourceCulture); }
        }

        internal static string ScheduleTariffScalesMapForm_Title {
            get { return ResourceManager.GetString("ScheduleTariffScalesMapForm_Title", resourceCulture); }
        }

        internal static string Str_AcceptChanges {
            get { return ResourceManager.GetString("Str_AcceptChanges", resourceCulture); }
        }

        internal static string Str_AccountDontRemoveUsedPayments {
            get { return ResourceManager.GetString("Str_AccountDontRemoveUsedPayments", resourceCulture); }
        }

        internal static string Str_AccountRemoveConfirmation {
            get { return ResourceManager.GetString("Str_AccountRemoveConfirmation", resourceCulture); }
        }

        internal static string Str_AddSpotBonusPermission {
            get { return ResourceManager.GetString("Str_AddSpotBonusPermission", resourceCulture); }
        }

        internal static string Str_Addition {
            get { return ResourceManager.GetString("Str_Addition", resourceCulture); }
        }

        internal static string Str_AdversitimentBlockColumnTitle {
            get { return ResourceManager.GetString("Str_AdversitimentBlockColumnTitle", resourceCulture); }
        }

        internal static string Str_AdversitimentBusyColumnTitle {
            get { return ResourceManager.GetString("Str_AdversitimentBusyColumnTitle", resourceCulture); }
        }

        internal static string Str_AdversitimentDurationColumnTitle {
            get { return ResourceManager.GetString("Str_AdversitimentDurationColumnTitle", resourceCulture); }
        }

        internal static string Str_AdversitimentRemainColumnTitle {
            get { return ResourceManager.GetString("Str_AdversitimentRemainColumnTitle", resourceCulture); }
        }

        internal static string Str_AdversitimentSpotsColumnTitle {
            get { return ResourceManager.GetString("Str_AdversitimentSpotsColumnTitle", resourceCulture); }
        }

        internal static string Str_AdversitimentTimeColumnTitle {
            get { return ResourceManager.GetString("Str_AdversitimentTimeColumnTitle", resourceCulture); }
        }

        internal static string Str_AdversitimentTypeColumnTitle {
            get { return ResourceManager.GetString("Str_AdversitimentTypeColumnTitle", resourceCulture); }
        }

        internal static string Str_AdvertisingMpUnlockErr {
            get { return ResourceManager.GetString("Str_AdvertisingMpUnlockErr", resourceCulture); }
        }

        internal static string Str_AdvertsimentTypeExists {
            get { return ResourceManager.GetString("Str_AdvertsimentTypeExists", resourceCulture); }
        }

        internal static string Str_Agency {
            get { return ResourceManager.GetString("Str_Agency", resourceCulture); }
        }

        internal static string Str_Alert {
            get { return ResourceManager.GetString("Str_Alert", resourceCulture); }
        }

        internal static string Str_AllItems {
            get { return ResourceManager.GetString("Str_AllItems", resourceCulture); }
        }

        internal static string Str_Amount {
            get { return ResourceManager.GetString("Str_Amount", resourceCulture); }
        }

        internal static string Str_AmountDiscount {
            get { return ResourceManager.GetString("Str_AmountDiscount", resourceCulture); }
        }

        internal static string Str_AnyDay {
            get { return ResourceManager.GetString("Str_AnyDay", resourceCulture); }
        }

        internal static string Str_April {
            get { return ResourceManager.GetString("Str_April", resourceCulture); }
        }

        internal static string Str_AreYouSureDoReplacement {
            get { return ResourceManager.GetString("Str_AreYouSureDoReplacement", resourceCulture); }
        }

        internal static string Str_AttributeConflict {
            get { return ResourceManager.GetString("Str_AttributeConflict", resourceCulture); }
        }

        internal static string Str_August {
            get { return ResourceManager.GetString("Str_August", resourceCulture); }
        }

        internal static string Str_BadMediaplanPeriod {
            get { return ResourceManager.GetString("Str_BadMediaplanPeriod", resourceCulture); }
        }

        internal static string Str_Barter {
            get { return ResourceManager.GetString("Str_Barter", resourceCulture); }
        }

        internal static string Str_BlockLoading {
            get { return ResourceManager.GetString("Str_BlockLoading", resourceCulture); }
        }

        internal static string Str_BlockNotFound {
            get { return ResourceManager.GetString("Str_BlockNotFound", resourceCulture); }
        }

        internal static string Str_BonusDiscount {
            get { return ResourceManager.GetString("Str_BonusDiscount", resourceCulture); }
        }

        internal static string Str_BonusReleaseStyle {
            get { return ResourceManager.GetString("Str_BonusReleaseStyle", resourceCulture); }
        }

        internal static string Str_BothVersion {
            get { return ResourceManager.GetString("Str_BothVersion", resourceCulture); }
        }

        internal static string Str_Broadcast {
            get { return ResourceManager.GetString("Str_Broadcast", resourceCulture); }
        }

        internal static string Str_CanNotAddSpotToClosedDay {
            get { return ResourceManager.GetString("Str_CanNotAddSpotToClosedDay", resourceCulture); }
        }

        internal static string Str_CanNotRemoveSpotFromClosedDay {
            get { return ResourceManager.GetString("Str_CanNotRemoveSpotFromClosedDay", resourceCulture); }
        }

        internal static string Str_CannotDeleteCovenanteeWithMediaPlans {
            get { return ResourceManager.GetString("Str_CannotDeleteCovenanteeWithMediaPlans", resourceCulture); }
        }

        internal static string Str_CannotSchedulesExtract {
            get { return ResourceManager.GetString("Str_CannotSchedulesExtract", resourceCulture); }
        }

        internal static string Str_CantDeletePaymentType {
            get { return ResourceManager.GetString("Str_CantDeletePaymentType", resourceCulture); }
        }

        internal static string Str_CantDeleteReport {
            get { return ResourceManager.GetString("Str_CantDeleteReport", resourceCulture); }
        }

        internal static string Str_CantOpenSelectedMediaplan {
            get { return ResourceManager.GetString("Str_CantOpenSelectedMediaplan", resourceCulture); }
        }

        internal static string Str_CantRenameReport {
            get { return ResourceManager.GetString("Str_CantRenameReport", resourceCulture); }
        }

        internal static string Str_ChangeColor {
            get { return ResourceManager.GetString("Str_ChangeColor", resourceCulture); }
        }

        internal static string Str_ChangeMediaplanSchedules {
            get { return ResourceManager.GetString("Str_ChangeMediaplanSchedules", resourceCulture); }
        }

        internal static string Str_ChangeOneToAll {
            get { return ResourceManager.GetString("Str_ChangeOneToAll", resourceCulture); }
        }

        internal static string Str_ChangeOneToOne {
            get { return ResourceManager.GetString("Str_ChangeOneToOne", resourceCulture); }
        }

        internal static string Str_CheckMdbMpUpdate {
            get { return ResourceManager.GetString("Str_CheckMdbMpUpdate", resourceCulture); }
        }

        internal static string Str_ChooseLine {
            get { return ResourceManager.GetString("Str_ChooseLine", resourceCulture); }
        }

        internal static string Str_Clear {
            get { return ResourceManager.GetString("Str_Clear", resourceCulture); }
        }

        internal static string Str_CommonConflictsCount {
            get { return ResourceManager.GetString("Str_CommonConflictsCount", resourceCulture); }
        }

        internal static string Str_CommonOptions {
            get { return ResourceManager.GetString("Str_CommonOptions", resourceCulture); }
        }

        internal static string Str_Computer {
            get { return ResourceManager.GetString("Str_Computer", resourceCulture); }
        }

        internal static string Str_ConditionsUnit {
            get { return ResourceManager.GetString("Str_ConditionsUnit", resourceCulture); }
        }

        internal static string Str_ConfirmCopyMediaPlan {
            get { return ResourceManager.GetString("Str_ConfirmCopyMediaPlan", resourceCulture); }
        }

        internal static string Str_ConfirmToDeleteSpot_Text {
            get { return ResourceManager.GetString("Str_ConfirmToDeleteSpot_Text", resourceCulture); }
        }

        internal static string Str_ConfirmToDeleteSpot_Title {
            get { return ResourceManager.GetString("Str_ConfirmToDeleteSpot_Title", resourceCulture); }
        }

        internal static string Str_Confirmation {
            get { return ResourceManager.GetString("Str_Confirmation", resourceCulture); }
        }

        internal static string Str_ConflictsList {
            get { return ResourceManager.GetString("Str_ConflictsList", resourceCulture); }
        }

        internal static string Str_Context_CopySpots {
            get { return ResourceManager.GetString("Str_Context_CopySpots", resourceCulture); }
        }

        internal static string Str_Context_PasteSpots {
            get { return ResourceManager.GetString("Str_Context_PasteSpots", resourceCulture); }
        }

        internal static string Str_Context_PasteSpotsWithAppend {
            get { return ResourceManager.GetString("Str_Context_PasteSpotsWithAppend", resourceCulture); }
        }

        internal static string Str_Context_PasteSpotsWithRewrite {
            get { return ResourceManager.GetString("Str_Context_PasteSpotsWithRewrite", resourceCulture); }
        }

        internal static string Str_Contractor {
            get { return ResourceManager.GetString("Str_Contractor", resourceCulture); }
        }

        internal static string Str_ContractorIsNull {
            get { return ResourceManager.GetString("Str_ContractorIsNull", resourceCulture); }
        }

        internal static string Str_ContractorWasNotSelected {
            get { return ResourceManager.GetString("Str_ContractorWasNotSelected", resourceCulture); }
        }

        internal static string Str_CoordXSeconds {
            get { return ResourceManager.GetString("Str_CoordXSeconds", resourceCulture); }
        }

        internal static string Str_CopyTariffScaleWarning {
            get { return ResourceManager.GetString("Str_CopyTariffScaleWarning", resourceCulture); }
        }

        internal static string Str_CovenanteeDiscount {
            get { return ResourceManager.GetString("Str_CovenanteeDiscount", resourceCulture); }
        }

        internal static string Str_CovenanteeDontRemove {
            get { return ResourceManager.GetString("Str_CovenanteeDontRemove", resourceCulture); }
        }

        internal static string Str_CovenanteeNotCreated {
            get { return ResourceManager.GetString("Str_CovenanteeNotCreated", resourceCulture); }
        }

        internal static string Str_CovenanteeRemoveConfirmation {
            get { return ResourceManager.GetString("Str_CovenanteeRemoveConfirmation", resourceCulture); }
        }

        internal static string Str_CreateReportQuestion {
            get { return ResourceManager.GetString("Str_CreateReportQuestion", resourceCulture); }
        }

        internal static string Str_DataProcessing {
            get { return ResourceManager.GetString("Str_DataProcessing", resourceCulture); }
        }

        internal static string Str_DatesOverlap {
            get { return ResourceManager.GetString("Str_DatesOverlap", resourceCulture); }
        }

        internal static string Str_DatesPeriodForSheduleIsIncorrect {
            get { return ResourceManager.GetString("Str_DatesPeriodForSheduleIsIncorrect", resourceCulture); }
        }

        internal static string Str_DatesPeriodIsIncorrect {
            get { return ResourceManager.GetString("Str_DatesPeriodIsIncorrect", resourceCulture); }
        }

        internal static string Str_DaypartEditFormEditTitle {
            get { return ResourceManager.GetString("Str_DaypartEditFormEditTitle", resourceCulture); }
        }

        internal static string Str_DaypartEditFormNewTitle {
            get { return ResourceManager.GetString("Str_DaypartEditFormNewTitle", resourceCulture); }
        }

        internal static string Str_DaypartError_EmptyName {
            get { return ResourceManager.GetString("Str_DaypartError_EmptyName", resourceCulture); }
        }

        internal static string Str_DaypartError_NumberFormatError {
            get { return ResourceManager.GetString("Str_DaypartError_NumberFormatError", resourceCulture); }
        }

        internal static string Str_December {
            get { return ResourceManager.GetString("Str_December", resourceCulture); }
        }

        internal static string Str_DialogTitleCopyTariffScale {
            get { return ResourceManager.GetString("Str_DialogTitleCopyTariffScale", resourceCulture); }
        }

        internal static string Str_DirectSale {
            get { return ResourceManager.GetString("Str_DirectSale", resourceCulture); }
        }

        internal static string Str_Discount {
            get { return ResourceManager.GetString("Str_Discount", resourceCulture); }
        }

        internal static string Str_DiscountApplyMethod_Auto {
            get { return ResourceManager.GetString("Str_DiscountApplyMethod_Auto", resourceCulture); }
        }

        internal static string Str_DiscountApplyMethod_Manual {
            get { return ResourceManager.GetString("Str_DiscountApplyMethod_Manual", resourceCulture); }
        }

        internal static string Str_DiscountApplyMethod_NotApply {
            get { return ResourceManager.GetString("Str_DiscountApplyMethod_NotApply", resourceCulture); }
        }

        internal static string Str_DiscountInUseInSchedule {
            get { return ResourceManager.GetString("Str_DiscountInUseInSchedule", resourceCulture); }
        }

        internal static string Str_DiscountMultOperation {
            get { return ResourceManager.GetString("Str_DiscountMultOperation", resourceCulture); }
        }

        internal static string Str_DiscountNameEmpty {
            get { return ResourceManager.GetString("Str_DiscountNameEmpty", resourceCulture); }
        }

        internal static string Str_DiscountSecondCost {
            get { return ResourceManager.GetString("Str_DiscountSecondCost", resourceCulture); }
        }

        internal static string Str_DiscountTotal {
            get { return ResourceManager.GetString("Str_DiscountTotal", resourceCulture); }
        }

        internal static string Str_DisplayItem_CommaColor {
            get { return ResourceManager.GetString("Str_DisplayItem_CommaColor", resourceCulture); }
        }

        internal static string Str_DisplayItem_ConflictColor {
            get { return ResourceManager.GetString("Str_DisplayItem_ConflictColor", resourceCulture); }
        }

        internal static string Str_DisplayItem_DisabledCellColor {
            get { return ResourceManager.GetString("Str_DisplayItem_DisabledCellColor", resourceCulture); }
        }

        internal static string Str_DisplayItem_EmptyCellColor {
            get { return ResourceManager.GetString("Str_DisplayItem_EmptyCellColor", resourceCulture); }
        }

        internal static string Str_DisplayItem_FullCellColor {
            get { return ResourceManager.GetString("Str_DisplayItem_FullCellColor", resourceCulture); }
        }

        internal static string Str_DisplayItem_ManagerVersionColor {
            get { return ResourceManager.GetString("Str_DisplayItem_ManagerVersionColor", resourceCulture); }
        }

        internal static string Str_DisplayItem_PartialCellColor {
            get { return ResourceManager.GetString("Str_DisplayItem_PartialCellColor", resourceCulture); }
        }

        internal static string Str_DisplayItem_TrafficManagerVersionColor {
            get { return ResourceManager.GetString("Str_DisplayItem_TrafficManagerVersionColor", resourceCulture); }
        }

        internal static string Str_DisplayItem__ClosedDayCellColor {
            get { return ResourceManager.GetString("Str_DisplayItem__ClosedDayCellColor", resourceCulture); }
        }

        internal static string Str_DoubleClick {
            get { return ResourceManager.GetString("Str_DoubleClick", resourceCulture); }
        }

        internal static string Str_Duration {
            get { return ResourceManager.GetString("Str_Duration", resourceCulture); }
        }

        internal static string Str_Edit {
            get { return ResourceManager.GetString("Str_Edit", resourceCulture); }
        }

        internal static string Str_EditError {
            get { return ResourceManager.GetString("Str_EditError", resourceCulture); }
        }

        internal static string Str_EditMediaplanName {
            get { return ResourceManager.GetString("Str_EditMediaplanName", resourceCulture); }
        }

        internal static string Str_ElemDBNotFound {
            get { return ResourceManager.GetString("Str_ElemDBNotFound", resourceCulture); }
        }

        internal static string Str_ElemNotRemoved {
            get { return ResourceManager.GetString("Str_ElemNotRemoved", resourceCulture); }
        }

        internal static string Str_ElemWithNameExists {
            get { return ResourceManager.GetString("Str_ElemWithNameExists", resourceCulture); }
        }

        internal static string Str_EmptyDbConnection {
            get { return ResourceManager.GetString("Str_EmptyDbConnection", resourceCulture); }
        }

        internal static string Str_EmptyInputValue {
            get { return ResourceManager.GetString("Str_EmptyInputValue", resourceCulture); }
        }

        internal static string Str_EmptyOrganizationNameError {
            get { return ResourceManager.GetString("Str_EmptyOrganizationNameError", resourceCulture); }
        }

        internal static string Str_EnterValue {
            get { return ResourceManager.GetString("Str_EnterValue", resourceCulture); }
        }

        internal static string Str_EqualsMediaPlanName {
            get { return ResourceManager.GetString("Str_EqualsMediaPlanName", resourceCulture); }
        }

        internal static string Str_Error {
            get { return ResourceManager.GetString("Str_Error", resourceCulture); }
        }

        internal static string Str_ExceptionHappen {
            get { return ResourceManager.GetString("Str_ExceptionHappen", resourceCulture); }
        }

        internal static string Str_Exception_Catched {
            get { return ResourceManager.GetString("Str_Exception_Catched", resourceCulture); }
        }

        internal static string Str_Exception_Unhandled {
            get { return ResourceManager.GetString("Str_Exception_Unhandled", resourceCulture); }
        }

        internal static string Str_Exception_UserLocked {
            get { return ResourceManager.GetString("Str_Exception_UserLocked", resourceCulture); }
        }

        internal static string Str_Extract {
            get { return ResourceManager.GetString("Str_Extract", resourceCulture); }
        }

        internal static string Str_ExtractSchedule {
            get { return ResourceManager.GetString("Str_ExtractSchedule", resourceCulture); }
        }

        internal static string Str_February {
            get { return ResourceManager.GetString("Str_February", resourceCulture); }
        }

        internal static string Str_FederalSchedule {
            get { return ResourceManager.GetString("Str_FederalSchedule", resourceCulture); }
        }

        internal static string Str_FederalSpot {
            get { return ResourceManager.GetString("Str_FederalSpot", resourceCulture); }
        }

        internal static string Str_FileControl {
            get { return ResourceManager.GetString("Str_FileControl", resourceCulture); }
        }

        internal static string Str_FileControl_NotFound {
            get { return ResourceManager.GetString("Str_FileControl_NotFound", resourceCulture); }
        }

        internal static string Str_FileNotFound {
            get { return ResourceManager.GetString("Str_FileNotFound", resourceCulture); }
        }

        internal static string Str_FirstCommitedOperations {
            get { return ResourceManager.GetString("Str_FirstCommitedOperations", resourceCulture); }
        }

        internal static string Str_FirstInBlock {
            get { return ResourceManager.GetString("Str_FirstInBlock", resourceCulture); }
        }

        internal static string Str_FirstInBlockEx {
            get { return ResourceManager.GetString("Str_FirstInBlockEx", resourceCulture); }
        }

        internal static string Str_FirstPositionMarkup {
            get { return ResourceManager.GetString("Str_FirstPositionMarkup", resourceCulture); }
        }

        internal static string Str_FormatNoCorrect {
            get { return ResourceManager.GetString("Str_FormatNoCorrect", resourceCulture); }
        }

        internal static string Str_FourthCommitedOperations {
            get { return ResourceManager.GetString("Str_FourthCommitedOperations", resourceCulture); }
        }

        internal static string Str_FreePositionDiscount {
            get { return ResourceManager.GetString("Str_FreePositionDiscount", resourceCulture); }
        }

        internal static string Str_Friday {
            get { return ResourceManager.GetString("Str_Friday", resourceCulture); }
        }

        internal static string Str_GeneratingMpReport {
            get { return ResourceManager.GetString("Str_GeneratingMpReport", resourceCulture); }
        }

        internal static string Str_GeneratingReportDDD {
            get { return ResourceManager.GetString("Str_GeneratingReportDDD", resourceCulture); }
        }

        internal static string Str_GridBlock {
            get { return ResourceManager.GetString("Str_GridBlock", resourceCulture); }
        }

        internal static string Str_InFirstRequestMustSaved {
            get { return ResourceManager.GetString("Str_InFirstRequestMustSaved", resourceCulture); }
        }

        internal static string Str_IncorrectSpotsState {
            get { return ResourceManager.GetString("Str_IncorrectSpotsState", resourceCulture); }
        }

        internal static string Str_IncorrentSpotNumberFormat {
            get { return ResourceManager.GetString("Str_IncorrentSpotNumberFormat", resourceCulture); }
        }

        internal static string Str_Information {
            get { return ResourceManager.GetString("Str_Information", resourceCulture); }
        }

        internal static string Str_InputReportName {
            get { return ResourceManager.GetString("Str_InputReportName", resourceCulture); }
        }

        internal static string Str_InvalidInputValue {
            get { return ResourceManager.GetString("Str_InvalidInputValue", resourceCulture); }
        }

        internal static string Str_InvalidTariffScaleBeginDate {
            get { return ResourceManager.GetString("Str_InvalidTariffScaleBeginDate", resourceCulture); }
        }

        internal static string Str_InvalidTariffScaleEndDate {
            get { return ResourceManager.GetString("Str_InvalidTariffScaleEndDate", resourceCulture); }
        }

        internal static string Str_January {
            get { return ResourceManager.GetString("Str_January", resourceCulture); }
        }

        internal static string Str_July {
            get { return ResourceManager.GetString("Str_July", resourceCulture); }
        }

        internal static string Str_June {
            get { return ResourceManager.GetString("Str_June", resourceCulture); }
        }

        internal static string Str_LastInBlock {
            get { return ResourceManager.GetString("Str_LastInBlock", resourceCulture); }
        }

        internal static string Str_LastInBlockEx {
            get { return ResourceManager.GetString("Str_LastInBlockEx", resourceCulture); }
        }

        internal static string Str_LastPositionMarkup {
            get { return ResourceManager.GetString("Str_LastPositionMarkup", resourceCulture); }
        }

        internal static string Str_LeftMouseButton {
            get { return ResourceManager.GetString("Str_LeftMouseButton", resourceCulture); }
        }

        internal static string Str_LocalOptions {
            get { return ResourceManager.GetString("Str_LocalOptions", resourceCulture); }
        }

        internal static string Str_LocalSpot {
            get { return ResourceManager.GetString("Str_LocalSpot", resourceCulture); }
        }

        internal static string Str_MB_AskToOpenTheOpenedMediaplan {
            get { return ResourceManager.GetString("Str_MB_AskToOpenTheOpenedMediaplan", resourceCulture); }
        }

        internal static string Str_Manager {
            get { return ResourceManager.GetString("Str_Manager", resourceCulture); }
        }

        internal static string Str_ManagerVersion {
            get { return ResourceManager.GetString("Str_ManagerVersion", resourceCulture); }
        }

        internal static string Str_March {
            get { return ResourceManager.GetString("Str_March", resourceCulture); }
        }

        internal static string Str_Margin {
            get { return ResourceManager.GetString("Str_Margin", resourceCulture); }
        }

        internal static string Str_MaxBonusSpotsWarning {
            get { return ResourceManager.GetString("Str_MaxBonusSpotsWarning", resourceCulture); }
        }

        internal static string Str_MaxSpotBonusedOverMax {
            get { return ResourceManager.GetString("Str_MaxSpotBonusedOverMax", resourceCulture); }
        }

        internal static string Str_May {
            get { return ResourceManager.GetString("Str_May", resourceCulture); }
        }

        internal static string Str_MediaPlan {
            get { return ResourceManager.GetString("Str_MediaPlan", resourceCulture); }
        }

        internal static string Str_MediaPlanAgreedStatus {
            get { return ResourceManager.GetString("Str_MediaPlanAgreedStatus", resourceCulture); }
        }

        internal static string Str_MediaPlanApprovedStatus {
            get { return ResourceManager.GetString("Str_MediaPlanApprovedStatus", resourceCulture); }
        }

        internal static string Str_MediaPlanBlockedStatus {
            get { return ResourceManager.GetString("Str_MediaPlanBlockedStatus", resourceCulture); }
        }

        internal static string Str_MediaPlanClosedStatus {
            get { return ResourceManager.GetString("Str_MediaPlanClosedStatus", resourceCulture); }
        }

        internal static string Str_MediaPlanDontRemoveUsedAccounts {
            get { return ResourceManager.GetString("Str_MediaPlanDontRemoveUsedAccounts", resourceCulture); }
        }

        internal static string Str_MediaPlanNoneStatus {
            get { return ResourceManager.GetString("Str_MediaPlanNoneStatus", resourceCulture); }
        }

        internal static string Str_MediaPlanRemoveConfirmation {
            get { return ResourceManager.GetString("Str_MediaPlanRemoveConfirmation", resourceCulture); }
        }

        internal static string Str_MediaPlanReservedStatus {
            get { return ResourceManager.GetString("Str_MediaPlanReservedStatus", resourceCulture); }
        }

        internal static string Str_MediaPlanSpotsInTimeStateStyle {
            get { return ResourceManager.GetString("Str_MediaPlanSpotsInTimeStateStyle", resourceCulture); }
        }

        internal static string Str_MediaPlanTitle {
            get { return ResourceManager.GetString("Str_MediaPlanTitle", resourceCulture); }
        }

        internal static string Str_MediaPlanToAirStatus {
            get { return ResourceManager.GetString("Str_MediaPlanToAirStatus", resourceCulture); }
        }

        internal static string Str_MediaplanIsNotSelected {
            get { return ResourceManager.GetString("Str_MediaplanIsNotSelected", resourceCulture); }
        }

        internal static string Str_MediaplanNameRequired {
            get { return ResourceManager.GetString("Str_MediaplanNameRequired", resourceCulture); }
        }

        internal static string Str_MediaplanPropertiesEdit {
            get { return ResourceManager.GetString("Str_MediaplanPropertiesEdit", resourceCulture); }
        }

        internal static string Str_MiddleMouseButton {
            get { return ResourceManager.GetString("Str_MiddleMouseButton", resourceCulture); }
        }

        internal static string Str_Monday {
            get { return ResourceManager.GetString("Str_Monday", resourceCulture); }
        }

        internal static string Str_MoveMediaPlanWarning {
            get { return ResourceManager.GetString("Str_MoveMediaPlanWarning", resourceCulture); }
        }

        internal static string Str_MpCloseWithoutSave {
            get { return ResourceManager.GetString("Str_MpCloseWithoutSave", resourceCulture); }
        }

        internal static string Str_MpOnlyForReading {
            get { return ResourceManager.GetString("Str_MpOnlyForReading", resourceCulture); }
        }

        internal static string Str_MultiLocalCantSpotAdded {
            get { return ResourceManager.GetString("Str_MultiLocalCantSpotAdded", resourceCulture); }
        }

        internal static string Str_MultilocalSpotDoesNotExist {
            get { return ResourceManager.GetString("Str_MultilocalSpotDoesNotExist", resourceCulture); }
        }

        internal static string Str_Multiplication {
            get { return ResourceManager.GetString("Str_Multiplication", resourceCulture); }
        }

        internal static string Str_Name {
            get { return ResourceManager.GetString("Str_Name", resourceCulture); }
        }

        internal static string Str_NetworkNotSelected {
            get { return ResourceManager.GetString("Str_NetworkNotSelected", resourceCulture); }
        }

        internal static string Str_NetworkRequired {
            get { return ResourceManager.GetString("Str_NetworkRequired", resourceCulture); }
        }

        internal static string Str_No {
            get { return ResourceManager.GetString("Str_No", resourceCulture); }
        }

        internal static string Str_NoAvailableSchedules {
            get { return ResourceManager.GetString("Str_NoAvailableSchedules", resourceCulture); }
        }

        internal static string Str_NoPermission {
            get { return ResourceManager.GetString("Str_NoPermission", resourceCulture); }
        }

        internal static string Str_NoTariffScales {
            get { return ResourceManager.GetString("Str_NoTariffScales", resourceCulture); }
        }

        internal static string Str_NotReleasedTrailerStyle {
            get { return ResourceManager.GetString("Str_NotReleasedTrailerStyle", resourceCulture); }
        }

        internal static string Str_NotSchedules {
            get { return ResourceManager.GetString("Str_NotSchedules", resourceCulture); }
        }

        internal static string Str_NotUsers {
            get { return ResourceManager.GetString("Str_NotUsers", resourceCulture); }
        }

        internal static string Str_November {
            get { return ResourceManager.GetString("Str_November", resourceCulture); }
        }

        internal static string Str_October {
            get { return ResourceManager.GetString("Str_October", resourceCulture); }
        }

        internal static string Str_OnCloseDayOpenedMediaPlansNotification {
            get { return ResourceManager.GetString("Str_OnCloseDayOpenedMediaPlansNotification", resourceCulture); }
        }

        internal static string Str_OneSecondCost {
            get { return ResourceManager.GetString("Str_OneSecondCost", resourceCulture); }
        }

        internal static string Str_OnlyForReading {
            get { return ResourceManager.GetString("Str_OnlyForReading", resourceCulture); }
        }

        internal static string Str_OpenMediaplan {
            get { return ResourceManager.GetString("Str_OpenMediaplan", resourceCulture); }
        }

        internal static string Str_OperationCantComplete {
            get { return ResourceManager.GetString("Str_OperationCantComplete", resourceCulture); }
        }

        internal static string Str_PathIsNotExist {
            get { return ResourceManager.GetString("Str_PathIsNotExist", resourceCulture); }
        }

        internal static string Str_PaymentRemoveConfirmation {
            get { return ResourceManager.GetString("Str_PaymentRemoveConfirmation", resourceCulture); }
        }

        internal static string Str_PaymentTypeDeleteQuest {
            get { return ResourceManager.GetString("Str_PaymentTypeDeleteQuest", resourceCulture); }
        }

        internal static string Str_PhItemName {
            get { return ResourceManager.GetString("Str_PhItemName", resourceCulture); }
        }

        internal static string Str_PhonogramDeleted {
            get { return ResourceManager.GetString("Str_PhonogramDeleted", resourceCulture); }
        }

        internal static string Str_PhonogramIsInUse {
            get { return ResourceManager.GetString("Str_PhonogramIsInUse", resourceCulture); }
        }

        internal static string Str_PhonogramIsInUseDontChangeNumber {
            get { return ResourceManager.GetString("Str_PhonogramIsInUseDontChangeNumber", resourceCulture); }
        }

        internal static string Str_PhonogramNotSelected {
            get { return ResourceManager.GetString("Str_PhonogramNotSelected", resourceCulture); }
        }

        internal static string Str_PhonogramRemoveConfirmation {
            get { return ResourceManager.GetString("Str_PhonogramRemoveConfirmation", resourceCulture); }
        }

        internal static string Str_PhonogramType_BlockShow {
            get { return ResourceManager.GetString("Str_PhonogramType_BlockShow", resourceCulture); }
        }

        internal static string Str_PhonogramType_DirectInclusion {
            get { return ResourceManager.GetString("Str_PhonogramType_DirectInclusion", resourceCulture); }
        }

        internal static string Str_PhonogramType_Sponsoring {
            get { return ResourceManager.GetString("Str_PhonogramType_Sponsoring", resourceCulture); }
        }

        internal static string Str_Phonograms {
            get { return ResourceManager.GetString("Str_Phonograms", resourceCulture); }
        }

        internal static string Str_PluginName {
            get { return ResourceManager.GetString("Str_PluginName", resourceCulture); }
        }

        internal static string Str_ProgressDone {
            get { return ResourceManager.GetString("Str_ProgressDone", resourceCulture); }
        }

        internal static string Str_Promo {
            get { return ResourceManager.GetString("Str_Promo", resourceCulture); }
        }

        internal static string Str_QuestionSpots {
            get { return ResourceManager.GetString("Str_QuestionSpots", resourceCulture); }
        }

        internal static string Str_RegionalSale {
            get { return ResourceManager.GetString("Str_RegionalSale", resourceCulture); }
        }

        internal static string Str_ReleasedCount {
            get { return ResourceManager.GetString("Str_ReleasedCount", resourceCulture); }
        }

        internal static string Str_ReleasedTrailerStyle {
            get { return ResourceManager.GetString("Str_ReleasedTrailerStyle", resourceCulture); }
        }

        internal static string Str_RelocatingSpots {
            get { return ResourceManager.GetString("Str_RelocatingSpots", resourceCulture); }
        }

        internal static string Str_ReportCreateError {
            get { return ResourceManager.GetString("Str_ReportCreateError", resourceCulture); }
        }

        internal static string Str_ReportNotFormed_ChooseFrequency {
            get { return ResourceManager.GetString("Str_ReportNotFormed_ChooseFrequency", resourceCulture); }
        }

        internal static string Str_ReportNotFormed_MediaplanMissedOnThisFrequency {
            get { return ResourceManager.GetString("Str_ReportNotFormed_MediaplanMissedOnThisFrequency", resourceCulture); }
        }

        internal static string Str_ReportWithNameExists {
            get { return ResourceManager.GetString("Str_ReportWithNameExists", resourceCulture); }
        }

        internal static string Str_ResetDiscount {
            get { return ResourceManager.GetString("Str_ResetDiscount", resourceCulture); }
        }

        internal static string Str_ResourceNotFound {
            get { return ResourceManager.GetString("Str_ResourceNotFound", resourceCulture); }
        }

        internal static string Str_RightMouseButton {
            get { return ResourceManager.GetString("Str_RightMouseButton", resourceCulture); }
        }

        internal static string Str_Saturday {
            get { return ResourceManager.GetString("Str_Saturday", resourceCulture); }
        }

        internal static string Str_SaveChangesText {
            get { return ResourceManager.GetString("Str_SaveChangesText", resourceCulture); }
        }

        internal static string Str_SaveChangesTitle {
            get { return ResourceManager.GetString("Str_SaveChangesTitle", resourceCulture); }
        }

        internal static string Str_SaveDataChangesQuestion {
            get { return ResourceManager.GetString("Str_SaveDataChangesQuestion", resourceCulture); }
        }

        internal static string Str_Schedule {
            get { return ResourceManager.GetString("Str_Schedule", resourceCulture); }
        }

        internal static string Str_ScheduleIsNull {
            get { return ResourceManager.GetString("Str_ScheduleIsNull", resourceCulture); }
        }

        internal static string Str_ScheduleWasNotAdded {
            get { return ResourceManager.GetString("Str_ScheduleWasNotAdded", resourceCulture); }
        }

        internal static string Str_SeasonDiscount {
            get { return ResourceManager.GetString("Str_SeasonDiscount", resourceCulture); }
        }

        internal static string Str_SecondCommitedOperations {
            get { return ResourceManager.GetString("Str_SecondCommitedOperations", resourceCulture); }
        }

        internal static string Str_SecondInBlock {
            get { return ResourceManager.GetString("Str_SecondInBlock", resourceCulture); }
        }

        internal static string Str_SecondInBlockEx {
            get { return ResourceManager.GetString("Str_SecondInBlockEx", resourceCulture); }
        }

        internal static string Str_SecondPositionMarkup {
            get { return ResourceManager.GetString("Str_SecondPositionMarkup", resourceCulture); }
        }

        internal static string Str_SecondsIdentifier {
            get { return ResourceManager.GetString("Str_SecondsIdentifier", resourceCulture); }
        }

        internal static string Str_SelectCovenantee {
            get { return ResourceManager.GetString("Str_SelectCovenantee", resourceCulture); }
        }

        internal static string Str_SelectDefaultPaymentTypeTitle {
            get { return ResourceManager.GetString("Str_SelectDefaultPaymentTypeTitle", resourceCulture); }
        }

        internal static string Str_SelectMediaplan {
            get { return ResourceManager.GetString("Str_SelectMediaplan", resourceCulture); }
        }

        internal static string Str_SelectValue {
            get { return ResourceManager.GetString("Str_SelectValue", resourceCulture); }
        }

        internal static string Str_September {
            get { return ResourceManager.GetString("Str_September", resourceCulture); }
        }

        internal static string Str_SetDiscount {
            get { return ResourceManager.GetString("Str_SetDiscount", resourceCulture); }
        }

        internal static string Str_SetPhonogramNotReleased {
            get { return ResourceManager.GetString("Str_SetPhonogramNotReleased", resourceCulture); }
        }

        internal static string Str_SetPhonogramReleased {
            get { return ResourceManager.GetString("Str_SetPhonogramReleased", resourceCulture); }
        }

        internal static string Str_ShowWithMediaplan {
            get { return ResourceManager.GetString("Str_ShowWithMediaplan", resourceCulture); }
        }

        internal static string Str_ShowWithoutMediaplan {
            get { return ResourceManager.GetString("Str_ShowWithoutMediaplan", resourceCulture); }
        }

        internal static string Str_SingleClick {
            get { return ResourceManager.GetString("Str_SingleClick", resourceCulture); }
        }

        internal static string Str_Spot {
            get { return ResourceManager.GetString("Str_Spot", resourceCulture); }
        }

        internal static string Str_SpotAdditionError {
            get { return ResourceManager.GetString("Str_SpotAdditionError", resourceCulture); }
        }

        internal static string Str_SpotDiscount {
            get { return ResourceManager.GetString("Str_SpotDiscount", resourceCulture); }
        }

        internal static string Str_SpotDoesNotExist {
            get { return ResourceManager.GetString("Str_SpotDoesNotExist", resourceCulture); }
        }

        internal static string Str_SpotDoesNotRemove {
            get { return ResourceManager.GetString("Str_SpotDoesNotRemove", resourceCulture); }
        }

        internal static string Str_SpotDoesNotRemoveBecauseLocked {
            get { return ResourceManager.GetString("Str_SpotDoesNotRemoveBecauseLocked", resourceCulture); }
        }

        internal static string Str_SpotNotExist {
            get { return ResourceManager.GetString("Str_SpotNotExist", resourceCulture); }
        }

        internal static string Str_SpotPositioning {
            get { return ResourceManager.GetString("Str_SpotPositioning", resourceCulture); }
        }

        internal static string Str_SpotProperties {
            get { return ResourceManager.GetString("Str_SpotProperties", resourceCulture); }
        }

        internal static string Str_SpotTooltipTitle {
            get { return ResourceManager.GetString("Str_SpotTooltipTitle", resourceCulture); }
        }

        internal static string Str_SpotTypeName {
            get { return ResourceManager.GetString("Str_SpotTypeName", resourceCulture); }
        }

        internal static string Str_SpotTypeUsed {
            get { return ResourceManager.GetString("Str_SpotTypeUsed", resourceCulture); }
        }

        internal static string Str_SpotTypeUsedInBaseCosts {
            get { return ResourceManager.GetString("Str_SpotTypeUsedInBaseCosts", resourceCulture); }
        }

        internal static string Str_SpotTypeWithNameExists {
            get { return ResourceManager.GetString("Str_SpotTypeWithNameExists", resourceCulture); }
        }

        internal static string Str_SpotsWithSamePositions2 {
            get { return ResourceManager.GetString("Str_SpotsWithSamePositions2", resourceCulture); }
        }

        internal static string Str_StatusChangeConfirmation {
            get { return ResourceManager.GetString("Str_StatusChangeConfirmation", resourceCulture); }
        }

        internal static string Str_StepScaleMinBlockFound {
            get { return ResourceManager.GetString("Str_StepScaleMinBlockFound", resourceCulture); }
        }

        internal static string Str_Sunday {
            get { return ResourceManager.GetString("Str_Sunday", resourceCulture); }
        }

        internal static string Str_TafirrTypeBySeconds {
            get { return ResourceManager.GetString("Str_TafirrTypeBySeconds", resourceCulture); }
        }

        internal static string Str_TafirrTypeBySpot {
            get { return ResourceManager.GetString("Str_TafirrTypeBySpot", resourceCulture); }
        }

        internal static string Str_TafirrTypeBySteps {
            get { return ResourceManager.GetString("Str_TafirrTypeBySteps", resourceCulture); }
        }

        internal static string Str_TagsWithinConflict {
            get { return ResourceManager.GetString("Str_TagsWithinConflict", resourceCulture); }
        }

        internal static string Str_TagsWithoutConflict {
            get { return ResourceManager.GetString("Str_TagsWithoutConflict", resourceCulture); }
        }

        internal static string Str_TariffScaleAbbr {
            get { return ResourceManager.GetString("Str_TariffScaleAbbr", resourceCulture); }
        }

        internal static string Str_TariffScaleForm_DefaultDiscountValueInvalidRange {
            get { return ResourceManager.GetString("Str_TariffScaleForm_DefaultDiscountValueInvalidRange", resourceCulture); }
        }

        internal static string Str_TariffScaleForm_MaxDiscountValueTooLess {
            get { return ResourceManager.GetString("Str_TariffScaleForm_MaxDiscountValueTooLess", resourceCulture); }
        }

        internal static string Str_TariffScaleForm_RemoveOtherDayMenuItem {
            get { return ResourceManager.GetString("Str_TariffScaleForm_RemoveOtherDayMenuItem", resourceCulture); }
        }

        internal static string Str_TariffScaleForm_SelectOtherDayMenuItem {
            get { return ResourceManager.GetString("Str_TariffScaleForm_SelectOtherDayMenuItem", resourceCulture); }
        }

        internal static string Str_TariffScaleNameEmpty {
            get { return ResourceManager.GetString("Str_TariffScaleNameEmpty", resourceCulture); }
        }

        internal static string Str_TariffScaleRemoveConfirmation {
            get { return ResourceManager.GetString("Str_TariffScaleRemoveConfirmation", resourceCulture); }
        }

        internal static string Str_TariffScaleRequired {
            get { return ResourceManager.GetString("Str_TariffScaleRequired", resourceCulture); }
        }

        internal static string Str_TariffScaleWithNameExists {
            get { return ResourceManager.GetString("Str_TariffScaleWithNameExists", resourceCulture); }
        }

        internal static string Str_TarificationType_PerSecond {
            get { return ResourceManager.GetString("Str_TarificationType_PerSecond", resourceCulture); }
        }

        internal static string Str_TarificationType_PerShow {
            get { return ResourceManager.GetString("Str_TarificationType_PerShow", resourceCulture); }
        }

        internal static string Str_TarificationType_PerStep {
            get { return ResourceManager.GetString("Str_TarificationType_PerStep", resourceCulture); }
        }

        internal static string Str_TextItemName {
            get { return ResourceManager.GetString("Str_TextItemName", resourceCulture); }
        }

        internal static string Str_ThirdCommitedOperations {
            get { return ResourceManager.GetString("Str_ThirdCommitedOperations", resourceCulture); }
        }

        internal static string Str_ThirdInBlock {
            get { return ResourceManager.GetString("Str_ThirdInBlock", resourceCulture); }
        }

        internal static string Str_ThirdInBlockEx {
            get { return ResourceManager.GetString("Str_ThirdInBlockEx", resourceCulture); }
        }

        internal static string Str_ThirdPositionMarkup {
            get { return ResourceManager.GetString("Str_ThirdPositionMarkup", resourceCulture); }
        }

        internal static string Str_Thursday {
            get { return ResourceManager.GetString("Str_Thursday", resourceCulture); }
        }

        internal static string Str_TimeDate {
            get { return ResourceManager.GetString("Str_TimeDate", resourceCulture); }
        }

        internal static string Str_TitleReportGeneration {
            get { return ResourceManager.GetString("Str_TitleReportGeneration", resourceCulture); }
        }

        internal static string Str_Today {
            get { return ResourceManager.GetString("Str_Today", resourceCulture); }
        }

        internal static string Str_Total {
            get { return ResourceManager.GetString("Str_Total", resourceCulture); }
        }

        internal static string Str_TotalDiscountOverflow {
            get { return ResourceManager.GetString("Str_TotalDiscountOverflow", resourceCulture); }
        }

        internal static string Str_TotalDiscountOverflowWarning {
            get { return ResourceManager.GetString("Str_TotalDiscountOverflowWarning", resourceCulture); }
        }

        internal static string Str_TotalWithVAT {
            get { return ResourceManager.GetString("Str_TotalWithVAT", resourceCulture); }
        }

        internal static string Str_TotalWithoutVAT {
            get { return ResourceManager.GetString("Str_TotalWithoutVAT", resourceCulture); }
        }

        internal static string Str_TrafficManagerVersion {
            get { return ResourceManager.GetString("Str_TrafficManagerVersion", resourceCulture); }
        }

        internal static string Str_TrailerNotAddMediaplanBlocked {
            get { return ResourceManager.GetString("Str_TrailerNotAddMediaplanBlocked", resourceCulture); }
        }

        internal static string Str_TrailersDuration {
            get { return ResourceManager.GetString("Str_TrailersDuration", resourceCulture); }
        }

        internal static string Str_Transform {
            get { return ResourceManager.GetString("Str_Transform", resourceCulture); }
        }

        internal static string Str_TransformQuestion {
            get { return ResourceManager.GetString("Str_TransformQuestion", resourceCulture); }
        }

        internal static string Str_TransformTitle {
            get { return ResourceManager.GetString("Str_TransformTitle", resourceCulture); }
        }

        internal static string Str_TransformationError {
            get { return ResourceManager.GetString("Str_TransformationError", resourceCulture); }
        }

        internal static string Str_TranslationCount {
            get { return ResourceManager.GetString("Str_TranslationCount", resourceCulture); }
        }

        internal static string Str_TranslationPrice {
            get { return ResourceManager.GetString("Str_TranslationPrice", resourceCulture); }
        }

        internal static string Str_Tuesday {
            get { return ResourceManager.GetString("Str_Tuesday", resourceCulture); }
        }

        internal static string Str_Unspecified {
            get { return ResourceManager.GetString("Str_Unspecified", resourceCulture); }
        }

        internal static string Str_UpdateHorizontalGridQuestion {
            get { return ResourceManager.GetString("Str_UpdateHorizontalGridQuestion", resourceCulture); }
        }

        internal static string Str_UsedDiscounts {
            get { return ResourceManager.GetString("Str_UsedDiscounts", resourceCulture); }
        }

        internal static string Str_VAT {
            get { return ResourceManager.GetString("Str_VAT", resourceCulture); }
        }

        internal static string Str_VG_AdvertScheduleOn {
            get { return ResourceManager.GetString("Str_VG_AdvertScheduleOn", resourceCulture); }
        }

        internal static string Str_VG_BlockTime {
            get { return ResourceManager.GetString("Str_VG_BlockTime", resourceCulture); }
        }

        internal static string Str_VG_Bonus {
            get { return ResourceManager.GetString("Str_VG_Bonus", resourceCulture); }
        }

        internal static string Str_VG_ColumnSort {
            get { return ResourceManager.GetString("Str_VG_ColumnSort", resourceCulture); }
        }

        internal static string Str_VG_Conflicts {
            get { return ResourceManager.GetString("Str_VG_Conflicts", resourceCulture); }
        }

        internal static string Str_VG_Description {
            get { return ResourceManager.GetString("Str_VG_Description", resourceCulture); }
        }

        internal static string Str_VG_Duration {
            get { return ResourceManager.GetString("Str_VG_Duration", resourceCulture); }
        }

        internal static string Str_VG_Exit {
            get { return ResourceManager.GetString("Str_VG_Exit", resourceCulture); }
        }

        internal static string Str_VG_ExitDate {
            get { return ResourceManager.GetString("Str_VG_ExitDate", resourceCulture); }
        }

        internal static string Str_VG_Line {
            get { return ResourceManager.GetString("Str_VG_Line", resourceCulture); }
        }

        internal static string Str_VG_Mediaplan {
            get { return ResourceManager.GetString("Str_VG_Mediaplan", resourceCulture); }
        }

        internal static string Str_VG_Name {
            get { return ResourceManager.GetString("Str_VG_Name", resourceCulture); }
        }

        internal static string Str_VG_Number {
            get { return ResourceManager.GetString("Str_VG_Number", resourceCulture); }
        }

        internal static string Str_VG_PaymentType {
            get { return ResourceManager.GetString("Str_VG_PaymentType", resourceCulture); }
        }

        internal static string Str_VG_PaymentWay {
            get { return ResourceManager.GetString("Str_VG_PaymentWay", resourceCulture); }
        }

        internal static string Str_VG_Positioning {
            get { return ResourceManager.GetString("Str_VG_Positioning", resourceCulture); }
        }

        internal static string Str_VG_Status {
            get { return ResourceManager.GetString("Str_VG_Status", resourceCulture); }
        }

        internal static string Str_VG_Text {
            get { return ResourceManager.GetString("Str_VG_Text", resourceCulture); }
        }

        internal static string Str_VG_Title1 {
            get { return ResourceManager.GetString("Str_VG_Title1", resourceCulture); }
        }

        internal static string Str_VG_Title2 {
            get { return ResourceManager.GetString("Str_VG_Title2", resourceCulture); }
        }

        internal static string Str_VG_Title3 {
            get { return ResourceManager.GetString("Str_VG_Title3", resourceCulture); }
        }

        internal static string Str_VG_Type {
            get { return ResourceManager.GetString("Str_VG_Type", resourceCulture); }
        }

        internal static string Str_VG_Voice {
            get { return ResourceManager.GetString("Str_VG_Voice", resourceCulture); }
        }

        internal static string Str_VersionDeleteWarning {
            get { return ResourceManager.GetString("Str_VersionDeleteWarning", resourceCulture); }
        }

        internal static string Str_VerticalConflict {
            get { return ResourceManager.GetString("Str_VerticalConflict", resourceCulture); }
        }

        internal static string Str_ViewMode {
            get { return ResourceManager.GetString("Str_ViewMode", resourceCulture); }
        }

        internal static string Str_VolumeDiscount {
            get { return ResourceManager.GetString("Str_VolumeDiscount", resourceCulture); }
        }

        internal static string Str_Warning {
            get { return ResourceManager.GetString("Str_Warning", resourceCulture); }
        }

        internal static string Str_Wednesday {
            get { return ResourceManager.GetString("Str_Wednesday", resourceCulture); }
        }

        internal static string Str_Weekend {
            get { return ResourceManager.GetString("Str_Weekend", resourceCulture); }
        }

        internal static string Str_WeekendStyle {
            get { return ResourceManager.GetString("Str_WeekendStyle", resourceCulture); }
        }

        internal static string Str_WorkDay {
            get { return ResourceManager.GetString("Str_WorkDay", resourceCulture); }
        }

        internal static string Str_Yes {
            get { return ResourceManager.GetString("Str_Yes", resourceCulture); }
        }

        internal static string ViewIntervalType_Custom {
            get { return ResourceManager.GetString("ViewIntervalType_Custom", resourceCulture); }
        }

        internal static string ViewIntervalType_Mediaplan {
            get { return ResourceManager.GetString("ViewIntervalType_Mediaplan", resourceCulture); }
        }

        internal static string ViewIntervalType_Week1 {
            get { return ResourceManager.GetString("ViewIntervalType_Week1", resourceCulture); }
        }

        internal static string ViewIntervalType_Week2 {
            get { return ResourceManager.GetString("ViewIntervalType_Week2", resourceCulture); }
        }

        internal static string ViewIntervalType_Week4 {
            get { return ResourceManager.GetString("ViewIntervalType_Week4", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap _16x16tariff {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("_16x16tariff", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap add {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("add", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap add_mp {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("add_mp", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap add_payment {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("add_payment", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap advertisment_ru {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("advertisment_ru", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap air_refrence {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("air_refrence", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap bill_add {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("bill_add", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap bill_delete {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("bill_delete", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap bill_edit {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("bill_edit", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap bill_filter {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("bill_filter", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap bill_filter1 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("bill_filter1", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap bill_report {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("bill_report", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap blab_ru {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("blab_ru", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap broadcast_attach {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("broadcast_attach", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap broadcast_filter {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("broadcast_filter", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap change {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("change", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap copy {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("copy", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap copy_mp {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("copy_mp", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap delete_mp {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("delete_mp", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap edit_mp {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("edit_mp", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap edit_mp1 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("edit_mp1", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap edit_payment {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("edit_payment", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap error_1 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("error_1", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap error_10 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("error_10", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap error_11 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("error_11", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap error_12 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("error_12", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap error_13 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("error_13", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap error_15 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("error_15", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap error_2 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("error_2", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap error_3 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("error_3", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap error_4 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("error_4", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap error_5 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("error_5", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap error_6 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("error_6", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap error_7 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("error_7", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap error_8 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("error_8", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap error_9 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("error_9", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap fast_edit {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("fast_edit", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap filter2 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("filter2", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap filter_disabled {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("filter_disabled", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap filter_enabled {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("filter_enabled", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap group_management {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("group_management", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap mediaplan_spots {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("mediaplan_spots", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap move_mp {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("move_mp", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap mp {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("mp", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap mp_def_tariff {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("mp_def_tariff", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap music_ru {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("music_ru", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap news_ru {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("news_ru", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap paste {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("paste", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap play {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("play", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap remove {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("remove", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap remove_payment {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("remove_payment", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap replace {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("replace", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap show_filled_seconds {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("show_filled_seconds", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap show_numbers {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("show_numbers", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap show_seconds {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("show_seconds", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap spot_status {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("spot_status", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap spots_filter {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("spots_filter", resourceCulture); }
        }
    }
}
