namespace Scheduler.Properties {
    /// <summary>
    ///   Класс ресурса со строгим типом для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Scheduler {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Scheduler() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((object.ReferenceEquals(resourceMan, null))) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Scheduler.Properties.Scheduler", typeof(Scheduler).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгим типом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string btn_SetUpMail {
            get {
                return ResourceManager.GetString("btn_SetUpMail", resourceCulture);
            }
        }
        
        internal static string cap_Information {
            get {
                return ResourceManager.GetString("cap_Information", resourceCulture);
            }
        }
        
        internal static string cap_Question {
            get {
                return ResourceManager.GetString("cap_Question", resourceCulture);
            }
        }
        
        internal static string Category_Settings {
            get {
                return ResourceManager.GetString("Category_Settings", resourceCulture);
            }
        }
        
        internal static string col_AllowParallele {
            get {
                return ResourceManager.GetString("col_AllowParallele", resourceCulture);
            }
        }
        
        internal static string col_Description {
            get {
                return ResourceManager.GetString("col_Description", resourceCulture);
            }
        }
        
        internal static string col_Enabled {
            get {
                return ResourceManager.GetString("col_Enabled", resourceCulture);
            }
        }
        
        internal static string col_IsMainThread {
            get {
                return ResourceManager.GetString("col_IsMainThread", resourceCulture);
            }
        }
        
        internal static string col_LastResult {
            get {
                return ResourceManager.GetString("col_LastResult", resourceCulture);
            }
        }
        
        internal static string col_LastStartTime {
            get {
                return ResourceManager.GetString("col_LastStartTime", resourceCulture);
            }
        }
        
        internal static string col_MailAddressOnFail {
            get {
                return ResourceManager.GetString("col_MailAddressOnFail", resourceCulture);
            }
        }
        
        internal static string col_MailAddressOnSuccess {
            get {
                return ResourceManager.GetString("col_MailAddressOnSuccess", resourceCulture);
            }
        }
        
        internal static string col_MailAddressOnWithoutEffect {
            get {
                return ResourceManager.GetString("col_MailAddressOnWithoutEffect", resourceCulture);
            }
        }
        
        internal static string col_MailBody {
            get {
                return ResourceManager.GetString("col_MailBody", resourceCulture);
            }
        }
        
        internal static string col_MailSubject {
            get {
                return ResourceManager.GetString("col_MailSubject", resourceCulture);
            }
        }
        
        internal static string col_MaxParallelCount {
            get {
                return ResourceManager.GetString("col_MaxParallelCount", resourceCulture);
            }
        }
        
        internal static string col_OnFailStep {
            get {
                return ResourceManager.GetString("col_OnFailStep", resourceCulture);
            }
        }
        
        internal static string col_OnFailTask {
            get {
                return ResourceManager.GetString("col_OnFailTask", resourceCulture);
            }
        }
        
        internal static string col_OnSuccessStep {
            get {
                return ResourceManager.GetString("col_OnSuccessStep", resourceCulture);
            }
        }
        
        internal static string col_OnSuccessTask {
            get {
                return ResourceManager.GetString("col_OnSuccessTask", resourceCulture);
            }
        }
        
        internal static string col_OnWithoutEffectStep {
            get {
                return ResourceManager.GetString("col_OnWithoutEffectStep", resourceCulture);
            }
        }
        
        internal static string col_OnWithoutEffectTask {
            get {
                return ResourceManager.GetString("col_OnWithoutEffectTask", resourceCulture);
            }
        }
        
        internal static string col_OvertaskAction {
            get {
                return ResourceManager.GetString("col_OvertaskAction", resourceCulture);
            }
        }
        
        internal static string col_Selected {
            get {
                return ResourceManager.GetString("col_Selected", resourceCulture);
            }
        }
        
        internal static string col_Status {
            get {
                return ResourceManager.GetString("col_Status", resourceCulture);
            }
        }
        
        internal static string col_TaskType {
            get {
                return ResourceManager.GetString("col_TaskType", resourceCulture);
            }
        }
        
        internal static string col_Title {
            get {
                return ResourceManager.GetString("col_Title", resourceCulture);
            }
        }
        
        internal static string col_TriggerDescription {
            get {
                return ResourceManager.GetString("col_TriggerDescription", resourceCulture);
            }
        }
        
        internal static string col_TriggerType {
            get {
                return ResourceManager.GetString("col_TriggerType", resourceCulture);
            }
        }
        
        internal static string col_Type {
            get {
                return ResourceManager.GetString("col_Type", resourceCulture);
            }
        }
        
        internal static string ComponentName {
            get {
                return ResourceManager.GetString("ComponentName", resourceCulture);
            }
        }
        
        internal static string desc_AllowParallele {
            get {
                return ResourceManager.GetString("desc_AllowParallele", resourceCulture);
            }
        }
        
        internal static string desc_MailAddressOnFail {
            get {
                return ResourceManager.GetString("desc_MailAddressOnFail", resourceCulture);
            }
        }
        
        internal static string desc_MailAddressOnSuccess {
            get {
                return ResourceManager.GetString("desc_MailAddressOnSuccess", resourceCulture);
            }
        }
        
        internal static string desc_MailAddressOnWithoutEffect {
            get {
                return ResourceManager.GetString("desc_MailAddressOnWithoutEffect", resourceCulture);
            }
        }
        
        internal static string desc_MailBody {
            get {
                return ResourceManager.GetString("desc_MailBody", resourceCulture);
            }
        }
        
        internal static string desc_MailSubject {
            get {
                return ResourceManager.GetString("desc_MailSubject", resourceCulture);
            }
        }
        
        internal static string desc_MaxParallelCount {
            get {
                return ResourceManager.GetString("desc_MaxParallelCount", resourceCulture);
            }
        }
        
        internal static string desc_OnFailTask {
            get {
                return ResourceManager.GetString("desc_OnFailTask", resourceCulture);
            }
        }
        
        internal static string desc_OnSuccessTask {
            get {
                return ResourceManager.GetString("desc_OnSuccessTask", resourceCulture);
            }
        }
        
        internal static string desc_OnWithoutEffectTask {
            get {
                return ResourceManager.GetString("desc_OnWithoutEffectTask", resourceCulture);
            }
        }
        
        internal static string desc_OvertaskAction {
            get {
                return ResourceManager.GetString("desc_OvertaskAction", resourceCulture);
            }
        }
        
        internal static string desc_SetupPeriodicTaskScheduling_SchedulesAndMore {
            get {
                return ResourceManager.GetString("desc_SetupPeriodicTaskScheduling_SchedulesAndMore", resourceCulture);
            }
        }
        
        internal static string ErrorBody_EmailSender {
            get {
                return ResourceManager.GetString("ErrorBody_EmailSender", resourceCulture);
            }
        }
        
        internal static string ErrorBody_MailInvalid {
            get {
                return ResourceManager.GetString("ErrorBody_MailInvalid", resourceCulture);
            }
        }
        
        internal static string ErrorTitle_EmailSender {
            get {
                return ResourceManager.GetString("ErrorTitle_EmailSender", resourceCulture);
            }
        }
        
        internal static string ErrorTitle_MailInvalid {
            get {
                return ResourceManager.GetString("ErrorTitle_MailInvalid", resourceCulture);
            }
        }
        
        internal static string fmt_DelayedTriggerTime {
            get {
                return ResourceManager.GetString("fmt_DelayedTriggerTime", resourceCulture);
            }
        }
        
        internal static string fmt_StepFailed {
            get {
                return ResourceManager.GetString("fmt_StepFailed", resourceCulture);
            }
        }
        
        internal static string h_edings {
            get {
                return ResourceManager.GetString("h_edings", resourceCulture);
            }
        }
        
        internal static string InfoBody_EmailSend {
            get {
                return ResourceManager.GetString("InfoBody_EmailSend", resourceCulture);
            }
        }
        
        internal static string InfoTitle_EmailSend {
            get {
                return ResourceManager.GetString("InfoTitle_EmailSend", resourceCulture);
            }
        }
        
        internal static string mail_Settings {
            get {
                return ResourceManager.GetString("mail_Settings", resourceCulture);
            }
        }
        
        internal static string menu_ACTION {
            get {
                return ResourceManager.GetString("menu_ACTION", resourceCulture);
            }
        }
        
        internal static string menu_ACTION_NAME {
            get {
                return ResourceManager.GetString("menu_ACTION_NAME", resourceCulture);
            }
        }
        
        internal static string menu_DATETIME {
            get {
                return ResourceManager.GetString("menu_DATETIME", resourceCulture);
            }
        }
        
        internal static string menu_MESSAGE {
            get {
                return ResourceManager.GetString("menu_MESSAGE", resourceCulture);
            }
        }
        
        internal static string menu_RESULT {
            get {
                return ResourceManager.GetString("menu_RESULT", resourceCulture);
            }
        }
        
        internal static string ms_edings {
            get {
                return ResourceManager.GetString("ms_edings", resourceCulture);
            }
        }
        
        internal static string ms_edings_accusative {
            get {
                return ResourceManager.GetString("ms_edings_accusative", resourceCulture);
            }
        }
        
        internal static string msg_ActIsComplited {
            get {
                return ResourceManager.GetString("msg_ActIsComplited", resourceCulture);
            }
        }
        
        internal static string msg_AddNewStepOfTypeFormat {
            get {
                return ResourceManager.GetString("msg_AddNewStepOfTypeFormat", resourceCulture);
            }
        }
        
        internal static string msg_AddNewTaskOfTypeFormat {
            get {
                return ResourceManager.GetString("msg_AddNewTaskOfTypeFormat", resourceCulture);
            }
        }
        
        internal static string msg_CreateTriggerOfTypeFormat {
            get {
                return ResourceManager.GetString("msg_CreateTriggerOfTypeFormat", resourceCulture);
            }
        }
        
        internal static string msg_EditPropertyOfStepFormat {
            get {
                return ResourceManager.GetString("msg_EditPropertyOfStepFormat", resourceCulture);
            }
        }
        
        internal static string msg_EditPropertyOfTaskFormat {
            get {
                return ResourceManager.GetString("msg_EditPropertyOfTaskFormat", resourceCulture);
            }
        }
        
        internal static string msg_EditPropertyOfTriggerFormat {
            get {
                return ResourceManager.GetString("msg_EditPropertyOfTriggerFormat", resourceCulture);
            }
        }
        
        internal static string msg_EMailSendOk {
            get {
                return ResourceManager.GetString("msg_EMailSendOk", resourceCulture);
            }
        }
        
        internal static string msg_EmptyTaskAddSteps {
            get {
                return ResourceManager.GetString("msg_EmptyTaskAddSteps", resourceCulture);
            }
        }
        
        internal static string msg_EnterNameForNewStep {
            get {
                return ResourceManager.GetString("msg_EnterNameForNewStep", resourceCulture);
            }
        }
        
        internal static string msg_EnterNameForNewTask {
            get {
                return ResourceManager.GetString("msg_EnterNameForNewTask", resourceCulture);
            }
        }
        
        internal static string msg_EnterNameForNewTrigger {
            get {
                return ResourceManager.GetString("msg_EnterNameForNewTrigger", resourceCulture);
            }
        }
        
        internal static string msg_ErrorSendingMail {
            get {
                return ResourceManager.GetString("msg_ErrorSendingMail", resourceCulture);
            }
        }
        
        internal static string msg_NameOfStepIsUsed {
            get {
                return ResourceManager.GetString("msg_NameOfStepIsUsed", resourceCulture);
            }
        }
        
        internal static string msg_NameOfStepNotSet {
            get {
                return ResourceManager.GetString("msg_NameOfStepNotSet", resourceCulture);
            }
        }
        
        internal static string msg_NameOfTask {
            get {
                return ResourceManager.GetString("msg_NameOfTask", resourceCulture);
            }
        }
        
        internal static string msg_NameOfTaskIsUse {
            get {
                return ResourceManager.GetString("msg_NameOfTaskIsUse", resourceCulture);
            }
        }
        
        internal static string msg_NameOfTaskNotSet {
            get {
                return ResourceManager.GetString("msg_NameOfTaskNotSet", resourceCulture);
            }
        }
        
        internal static string msg_NameOfTrigger {
            get {
                return ResourceManager.GetString("msg_NameOfTrigger", resourceCulture);
            }
        }
        
        internal static string msg_NameOfTriggerIsUse {
            get {
                return ResourceManager.GetString("msg_NameOfTriggerIsUse", resourceCulture);
            }
        }
        
        internal static string msg_NameOfTriggerNotSet {
            get {
                return ResourceManager.GetString("msg_NameOfTriggerNotSet", resourceCulture);
            }
        }
        
        internal static string msg_PropertiesOfTrigger {
            get {
                return ResourceManager.GetString("msg_PropertiesOfTrigger", resourceCulture);
            }
        }
        
        internal static string msg_SendingTestMail {
            get {
                return ResourceManager.GetString("msg_SendingTestMail", resourceCulture);
            }
        }
        
        internal static string msg_stateIdle {
            get {
                return ResourceManager.GetString("msg_stateIdle", resourceCulture);
            }
        }
        
        internal static string msg_stateRunning {
            get {
                return ResourceManager.GetString("msg_stateRunning", resourceCulture);
            }
        }
        
        internal static string msg_TaskStartedDirectlyFromTaskManager {
            get {
                return ResourceManager.GetString("msg_TaskStartedDirectlyFromTaskManager", resourceCulture);
            }
        }
        
        internal static string msg_TriggerHasNotTunableParameters {
            get {
                return ResourceManager.GetString("msg_TriggerHasNotTunableParameters", resourceCulture);
            }
        }
        
        internal static string msg_WillNotWork_AllTriggersAreDisabled {
            get {
                return ResourceManager.GetString("msg_WillNotWork_AllTriggersAreDisabled", resourceCulture);
            }
        }
        
        internal static string msg_WillNotWork_NoTriggersAssiged {
            get {
                return ResourceManager.GetString("msg_WillNotWork_NoTriggersAssiged", resourceCulture);
            }
        }
        
        internal static string msg_WillNotWork_TaskDisabled {
            get {
                return ResourceManager.GetString("msg_WillNotWork_TaskDisabled", resourceCulture);
            }
        }
        
        internal static string OvertaskAction_Queue {
            get {
                return ResourceManager.GetString("OvertaskAction_Queue", resourceCulture);
            }
        }
        
        internal static string OvertaskAction_Reject {
            get {
                return ResourceManager.GetString("OvertaskAction_Reject", resourceCulture);
            }
        }
        
        internal static string question_ActIsNotEnabled_DoIt {
            get {
                return ResourceManager.GetString("question_ActIsNotEnabled_DoIt", resourceCulture);
            }
        }
        
        internal static string question_AreYouReallyWantToDeleteSelectedTasks {
            get {
                return ResourceManager.GetString("question_AreYouReallyWantToDeleteSelectedTasks", resourceCulture);
            }
        }
        
        internal static string question_AreYouReallyWantToDeleteSelectedTriggers {
            get {
                return ResourceManager.GetString("question_AreYouReallyWantToDeleteSelectedTriggers", resourceCulture);
            }
        }
        
        internal static string repl_Step {
            get {
                return ResourceManager.GetString("repl_Step", resourceCulture);
            }
        }
        
        internal static string repl_Task {
            get {
                return ResourceManager.GetString("repl_Task", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static global::System.Drawing.Bitmap schedule_icon {
            get {
                object obj = ResourceManager.GetObject("schedule_icon", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string title_AddNewTask {
            get {
                return ResourceManager.GetString("title_AddNewTask", resourceCulture);
            }
        }
        
        internal static string title_AssignTriggers {
            get {
                return ResourceManager.GetString("title_AssignTriggers", resourceCulture);
            }
        }
        
        internal static string title_ManageTriggers {
            get {
                return ResourceManager.GetString("title_ManageTriggers", resourceCulture);
            }
        }
        
        internal static string title_OpenSetupWnd {
            get {
                return ResourceManager.GetString("title_OpenSetupWnd", resourceCulture);
            }
        }
        
        internal static string title_SelectTriggerFactory {
            get {
                return ResourceManager.GetString("title_SelectTriggerFactory", resourceCulture);
            }
        }
        
        internal static string txt_Above {
            get {
                return ResourceManager.GetString("txt_Above", resourceCulture);
            }
        }
        
        internal static string txt_Add {
            get {
                return ResourceManager.GetString("txt_Add", resourceCulture);
            }
        }
        
        internal static string txt_AddStepInTheTaskTitle {
            get {
                return ResourceManager.GetString("txt_AddStepInTheTaskTitle", resourceCulture);
            }
        }
        
        internal static string txt_And {
            get {
                return ResourceManager.GetString("txt_And", resourceCulture);
            }
        }
        
        internal static string txt_Apply {
            get {
                return ResourceManager.GetString("txt_Apply", resourceCulture);
            }
        }
        
        internal static string txt_AssignTriggers {
            get {
                return ResourceManager.GetString("txt_AssignTriggers", resourceCulture);
            }
        }
        
        internal static string txt_Below {
            get {
                return ResourceManager.GetString("txt_Below", resourceCulture);
            }
        }
        
        internal static string txt_Cancel {
            get {
                return ResourceManager.GetString("txt_Cancel", resourceCulture);
            }
        }
        
        internal static string txt_Cancelled_by_user {
            get {
                return ResourceManager.GetString("txt_Cancelled_by_user", resourceCulture);
            }
        }
        
        internal static string txt_CheckMissedEvents {
            get {
                return ResourceManager.GetString("txt_CheckMissedEvents", resourceCulture);
            }
        }
        
        internal static string txt_Close {
            get {
                return ResourceManager.GetString("txt_Close", resourceCulture);
            }
        }
        
        internal static string txt_Delete {
            get {
                return ResourceManager.GetString("txt_Delete", resourceCulture);
            }
        }
        
        internal static string txt_DeleteTasks {
            get {
                return ResourceManager.GetString("txt_DeleteTasks", resourceCulture);
            }
        }
        
        internal static string txt_DeleteTriggers {
            get {
                return ResourceManager.GetString("txt_DeleteTriggers", resourceCulture);
            }
        }
        
        internal static string txt_Disable {
            get {
                return ResourceManager.GetString("txt_Disable", resourceCulture);
            }
        }
        
        internal static string txt_DoNow {
            get {
                return ResourceManager.GetString("txt_DoNow", resourceCulture);
            }
        }
        
        internal static string txt_Edit {
            get {
                return ResourceManager.GetString("txt_Edit", resourceCulture);
            }
        }
        
        internal static string txt_Enable {
            get {
                return ResourceManager.GetString("txt_Enable", resourceCulture);
            }
        }
        
        internal static string txt_Every {
            get {
                return ResourceManager.GetString("txt_Every", resourceCulture);
            }
        }
        
        internal static string txt_Every_m {
            get {
                return ResourceManager.GetString("txt_Every_m", resourceCulture);
            }
        }
        
        internal static string txt_EveryCount {
            get {
                return ResourceManager.GetString("txt_EveryCount", resourceCulture);
            }
        }
        
        internal static string txt_Everyday {
            get {
                return ResourceManager.GetString("txt_Everyday", resourceCulture);
            }
        }
        
        internal static string txt_EveryUnits {
            get {
                return ResourceManager.GetString("txt_EveryUnits", resourceCulture);
            }
        }
        
        internal static string txt_Friday {
            get {
                return ResourceManager.GetString("txt_Friday", resourceCulture);
            }
        }
        
        internal static string txt_Hour_pFormat {
            get {
                return ResourceManager.GetString("txt_Hour_pFormat", resourceCulture);
            }
        }
        
        internal static string txt_In {
            get {
                return ResourceManager.GetString("txt_In", resourceCulture);
            }
        }
        
        internal static string txt_ManageTriggers {
            get {
                return ResourceManager.GetString("txt_ManageTriggers", resourceCulture);
            }
        }
        
        internal static string txt_Minute_pFormat {
            get {
                return ResourceManager.GetString("txt_Minute_pFormat", resourceCulture);
            }
        }
        
        internal static string txt_Monday {
            get {
                return ResourceManager.GetString("txt_Monday", resourceCulture);
            }
        }
        
        internal static string txt_Never {
            get {
                return ResourceManager.GetString("txt_Never", resourceCulture);
            }
        }
        
        internal static string txt_NewTask {
            get {
                return ResourceManager.GetString("txt_NewTask", resourceCulture);
            }
        }
        
        internal static string txt_NewTaskProperties {
            get {
                return ResourceManager.GetString("txt_NewTaskProperties", resourceCulture);
            }
        }
        
        internal static string txt_OnceInDay {
            get {
                return ResourceManager.GetString("txt_OnceInDay", resourceCulture);
            }
        }
        
        internal static string txt_PerformedFormat {
            get {
                return ResourceManager.GetString("txt_PerformedFormat", resourceCulture);
            }
        }
        
        internal static string txt_PeriodFormat {
            get {
                return ResourceManager.GetString("txt_PeriodFormat", resourceCulture);
            }
        }
        
        internal static string txt_PropertiesOfFormat {
            get {
                return ResourceManager.GetString("txt_PropertiesOfFormat", resourceCulture);
            }
        }
        
        internal static string txt_Saturday {
            get {
                return ResourceManager.GetString("txt_Saturday", resourceCulture);
            }
        }
        
        internal static string txt_Schedule {
            get {
                return ResourceManager.GetString("txt_Schedule", resourceCulture);
            }
        }
        
        internal static string txt_ScheduleDescription {
            get {
                return ResourceManager.GetString("txt_ScheduleDescription", resourceCulture);
            }
        }
        
        internal static string txt_ScheduledTasks {
            get {
                return ResourceManager.GetString("txt_ScheduledTasks", resourceCulture);
            }
        }
        
        internal static string txt_Second_pFormat {
            get {
                return ResourceManager.GetString("txt_Second_pFormat", resourceCulture);
            }
        }
        
        internal static string txt_Select {
            get {
                return ResourceManager.GetString("txt_Select", resourceCulture);
            }
        }
        
        internal static string txt_ShowProgress {
            get {
                return ResourceManager.GetString("txt_ShowProgress", resourceCulture);
            }
        }
        
        internal static string txt_StartTime {
            get {
                return ResourceManager.GetString("txt_StartTime", resourceCulture);
            }
        }
        
        internal static string txt_StepName {
            get {
                return ResourceManager.GetString("txt_StepName", resourceCulture);
            }
        }
        
        internal static string txt_Sunday {
            get {
                return ResourceManager.GetString("txt_Sunday", resourceCulture);
            }
        }
        
        internal static string txt_Task_of {
            get {
                return ResourceManager.GetString("txt_Task_of", resourceCulture);
            }
        }
        
        internal static string txt_TaskComposition {
            get {
                return ResourceManager.GetString("txt_TaskComposition", resourceCulture);
            }
        }
        
        internal static string txt_TaskConsumptionTitle {
            get {
                return ResourceManager.GetString("txt_TaskConsumptionTitle", resourceCulture);
            }
        }
        
        internal static string txt_TaskState_Cancelled {
            get {
                return ResourceManager.GetString("txt_TaskState_Cancelled", resourceCulture);
            }
        }
        
        internal static string txt_TaskState_Done {
            get {
                return ResourceManager.GetString("txt_TaskState_Done", resourceCulture);
            }
        }
        
        internal static string txt_TaskState_Idle {
            get {
                return ResourceManager.GetString("txt_TaskState_Idle", resourceCulture);
            }
        }
        
        internal static string txt_TaskState_Queued {
            get {
                return ResourceManager.GetString("txt_TaskState_Queued", resourceCulture);
            }
        }
        
        internal static string txt_TaskState_Running {
            get {
                return ResourceManager.GetString("txt_TaskState_Running", resourceCulture);
            }
        }
        
        internal static string txt_Thursday {
            get {
                return ResourceManager.GetString("txt_Thursday", resourceCulture);
            }
        }
        
        internal static string txt_Tuesday {
            get {
                return ResourceManager.GetString("txt_Tuesday", resourceCulture);
            }
        }
        
        internal static string txt_WaitsFormat {
            get {
                return ResourceManager.GetString("txt_WaitsFormat", resourceCulture);
            }
        }
        
        internal static string txt_Wednesday {
            get {
                return ResourceManager.GetString("txt_Wednesday", resourceCulture);
            }
        }
        
        internal static string txt_Weekend {
            get {
                return ResourceManager.GetString("txt_Weekend", resourceCulture);
            }
        }
        
        internal static string txt_Workdays {
            get {
                return ResourceManager.GetString("txt_Workdays", resourceCulture);
            }
        }
        
        internal static string txt_WorksFrom {
            get {
                return ResourceManager.GetString("txt_WorksFrom", resourceCulture);
            }
        }
        
        internal static string txt_WorksTo {
            get {
                return ResourceManager.GetString("txt_WorksTo", resourceCulture);
            }
        }
        
        internal static string url_SchedulerHelp {
            get {
                return ResourceManager.GetString("url_SchedulerHelp", resourceCulture);
            }
        }
        
        internal static string WarnBody_EmailEmpty {
            get {
                return ResourceManager.GetString("WarnBody_EmailEmpty", resourceCulture);
            }
        }
        
        internal static string WarnTitle_EmailEmpty {
            get {
                return ResourceManager.GetString("WarnTitle_EmailEmpty", resourceCulture);
            }
        }
    }
}
