namespace Utils.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Utils.Properties.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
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
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Добавление ролика в план&quot;.
        /// </summary>
        internal static string Str_AddSpotToMediaPlan {
            get {
                return ResourceManager.GetString("Str_AddSpotToMediaPlan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Изменение реквизитов счета&quot;.
        /// </summary>
        internal static string Str_ChangeBill {
            get {
                return ResourceManager.GetString("Str_ChangeBill", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Изменение агентства у счета&quot;.
        /// </summary>
        internal static string Str_ChangeBillContractor {
            get {
                return ResourceManager.GetString("Str_ChangeBillContractor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Изменение суммы счета&quot;.
        /// </summary>
        internal static string Str_ChangeBillCost {
            get {
                return ResourceManager.GetString("Str_ChangeBillCost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Изменение даты у счета&quot;.
        /// </summary>
        internal static string Str_ChangeBillDate {
            get {
                return ResourceManager.GetString("Str_ChangeBillDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Изменение номера счета&quot;.
        /// </summary>
        internal static string Str_ChangeBillNumber {
            get {
                return ResourceManager.GetString("Str_ChangeBillNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Изменение плательщика у счета&quot;.
        /// </summary>
        internal static string Str_ChangeBillPayer {
            get {
                return ResourceManager.GetString("Str_ChangeBillPayer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Изменение реквизитов агентства&quot;.
        /// </summary>
        internal static string Str_ChangeContractor {
            get {
                return ResourceManager.GetString("Str_ChangeContractor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Изменение реквизитов агентства&quot;.
        /// </summary>
        internal static string Str_ChangeContractorProperties {
            get {
                return ResourceManager.GetString("Str_ChangeContractorProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Изменение параметров прямого вхождения&quot;.
        /// </summary>
        internal static string Str_ChangeDirectIncludeProps {
            get {
                return ResourceManager.GetString("Str_ChangeDirectIncludeProps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Изменение скидки&quot;.
        /// </summary>
        internal static string Str_ChangeDiscount {
            get {
                return ResourceManager.GetString("Str_ChangeDiscount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Изменение учетной записи&quot;.
        /// </summary>
        internal static string Str_ChangeLoggedUser {
            get {
                return ResourceManager.GetString("Str_ChangeLoggedUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Изменение менеджера агентства&quot;.
        /// </summary>
        internal static string Str_ChangeManagerOfContractor {
            get {
                return ResourceManager.GetString("Str_ChangeManagerOfContractor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Выставлен счет для рекламного плана&quot;.
        /// </summary>
        internal static string Str_ChangeMediaPlanBill {
            get {
                return ResourceManager.GetString("Str_ChangeMediaPlanBill", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Изменение суммы для рекламного плана&quot;.
        /// </summary>
        internal static string Str_ChangeMediaPlanCost {
            get {
                return ResourceManager.GetString("Str_ChangeMediaPlanCost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Изменение названия плана ({0} на {1})&quot;.
        /// </summary>
        internal static string Str_ChangeMediaPlanName {
            get {
                return ResourceManager.GetString("Str_ChangeMediaPlanName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Выставлен счет для рекламного плана&quot;.
        /// </summary>
        internal static string Str_ChangeMediaPlanSchedule {
            get {
                return ResourceManager.GetString("Str_ChangeMediaPlanSchedule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Изменение кол-ва роликов для рекламного плана&quot;.
        /// </summary>
        internal static string Str_ChangeMediaPlanSpotsCount {
            get {
                return ResourceManager.GetString("Str_ChangeMediaPlanSpotsCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Изменение статуса для рекламного плана&quot;.
        /// </summary>
        internal static string Str_ChangeMediaPlanStatus {
            get {
                return ResourceManager.GetString("Str_ChangeMediaPlanStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Изменение тарифной сетки для рекламного плана&quot;.
        /// </summary>
        internal static string Str_ChangeMediaPlanTariffScale {
            get {
                return ResourceManager.GetString("Str_ChangeMediaPlanTariffScale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Изменение радиосети&quot;.
        /// </summary>
        internal static string Str_ChangeNetwork {
            get {
                return ResourceManager.GetString("Str_ChangeNetwork", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Изменение реквизитов платежного поручения&quot;.
        /// </summary>
        internal static string Str_ChangePayment {
            get {
                return ResourceManager.GetString("Str_ChangePayment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Изменение счета у п/п&quot;.
        /// </summary>
        internal static string Str_ChangePaymentBill {
            get {
                return ResourceManager.GetString("Str_ChangePaymentBill", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Изменение суммы у п/п&quot;.
        /// </summary>
        internal static string Str_ChangePaymentCost {
            get {
                return ResourceManager.GetString("Str_ChangePaymentCost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Изменение даты у п/п&quot;.
        /// </summary>
        internal static string Str_ChangePaymentDate {
            get {
                return ResourceManager.GetString("Str_ChangePaymentDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Изменение номера п/п&quot;.
        /// </summary>
        internal static string Str_ChangePaymentNumber {
            get {
                return ResourceManager.GetString("Str_ChangePaymentNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Изменение параметров спонсорирования&quot;.
        /// </summary>
        internal static string Str_ChangeSponsoringProps {
            get {
                return ResourceManager.GetString("Str_ChangeSponsoringProps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Изменение атрибутов ролика&quot;.
        /// </summary>
        internal static string Str_ChangeSpotAttributes {
            get {
                return ResourceManager.GetString("Str_ChangeSpotAttributes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Изменение признака бонусного ролика&quot;.
        /// </summary>
        internal static string Str_ChangeSpotBonusState {
            get {
                return ResourceManager.GetString("Str_ChangeSpotBonusState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Изменение длительности ролика&quot;.
        /// </summary>
        internal static string Str_ChangeSpotDuration {
            get {
                return ResourceManager.GetString("Str_ChangeSpotDuration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Изменение дополнительных параметров ролика&quot;.
        /// </summary>
        internal static string Str_ChangeSpotLink {
            get {
                return ResourceManager.GetString("Str_ChangeSpotLink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Переключение плавающего состояния ролика&quot;.
        /// </summary>
        internal static string Str_ChangeSpotStatus {
            get {
                return ResourceManager.GetString("Str_ChangeSpotStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Закрытие размещения&quot;.
        /// </summary>
        internal static string Str_CloseAdvertising {
            get {
                return ResourceManager.GetString("Str_CloseAdvertising", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Открытие расписания дней недели&quot;.
        /// </summary>
        internal static string Str_CloseDays {
            get {
                return ResourceManager.GetString("Str_CloseDays", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Закрытие рекламного плана&quot;.
        /// </summary>
        internal static string Str_CloseMediaPlan {
            get {
                return ResourceManager.GetString("Str_CloseMediaPlan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Создание копии рекламного плана&quot;.
        /// </summary>
        internal static string Str_CopyMediaPlan {
            get {
                return ResourceManager.GetString("Str_CopyMediaPlan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Создание счета&quot;.
        /// </summary>
        internal static string Str_CreateBill {
            get {
                return ResourceManager.GetString("Str_CreateBill", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Добавление агентства&quot;.
        /// </summary>
        internal static string Str_CreateContractor {
            get {
                return ResourceManager.GetString("Str_CreateContractor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Создание рекламного плана&quot;.
        /// </summary>
        internal static string Str_CreateMediaPlan {
            get {
                return ResourceManager.GetString("Str_CreateMediaPlan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Создание платежного поручения&quot;.
        /// </summary>
        internal static string Str_CreatePayment {
            get {
                return ResourceManager.GetString("Str_CreatePayment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Произвольное действие&quot;.
        /// </summary>
        internal static string Str_CustomAction {
            get {
                return ResourceManager.GetString("Str_CustomAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Сообщение для отладки&quot;.
        /// </summary>
        internal static string Str_DebugMessage {
            get {
                return ResourceManager.GetString("Str_DebugMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Удаление счета&quot;.
        /// </summary>
        internal static string Str_DeleteBill {
            get {
                return ResourceManager.GetString("Str_DeleteBill", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Удаление агентства из списка&quot;.
        /// </summary>
        internal static string Str_DeleteContractor {
            get {
                return ResourceManager.GetString("Str_DeleteContractor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Удаление рекламного плана&quot;.
        /// </summary>
        internal static string Str_DeleteMediaPlan {
            get {
                return ResourceManager.GetString("Str_DeleteMediaPlan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Удаление платежного поручения&quot;.
        /// </summary>
        internal static string Str_DeletePayment {
            get {
                return ResourceManager.GetString("Str_DeletePayment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Удаление ролика из плана&quot;.
        /// </summary>
        internal static string Str_DeleteSpotFromMediaPlan {
            get {
                return ResourceManager.GetString("Str_DeleteSpotFromMediaPlan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Удаление версии рекламного плана&quot;.
        /// </summary>
        internal static string Str_DeleteVersion {
            get {
                return ResourceManager.GetString("Str_DeleteVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Редактирование расписания на основе рекламного плана&quot;.
        /// </summary>
        internal static string Str_EditSchedulesInMediaplan {
            get {
                return ResourceManager.GetString("Str_EditSchedulesInMediaplan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Редактирование ролика в плане&quot;.
        /// </summary>
        internal static string Str_EditSpotOnMediaPlan {
            get {
                return ResourceManager.GetString("Str_EditSpotOnMediaPlan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Редактирование тарифной сетки&quot;.
        /// </summary>
        internal static string Str_EditTariffScale {
            get {
                return ResourceManager.GetString("Str_EditTariffScale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Выполнение пользовательского действия\\Диалоги извлечения расписания из рекламного плана&quot;.
        /// </summary>
        internal static string Str_ExtractScheduleFromMediaPlan {
            get {
                return ResourceManager.GetString("Str_ExtractScheduleFromMediaPlan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;План по суткам и часам в таблице&quot;.
        /// </summary>
        internal static string Str_HorizontalViewType1 {
            get {
                return ResourceManager.GetString("Str_HorizontalViewType1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;План по дням&quot;.
        /// </summary>
        internal static string Str_HorizontalViewType2 {
            get {
                return ResourceManager.GetString("Str_HorizontalViewType2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;План по неделям&quot;.
        /// </summary>
        internal static string Str_HorizontalViewType3 {
            get {
                return ResourceManager.GetString("Str_HorizontalViewType3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;План ролика&quot;.
        /// </summary>
        internal static string Str_HorizontalViewType4 {
            get {
                return ResourceManager.GetString("Str_HorizontalViewType4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Авторизация пользователя&quot;.
        /// </summary>
        internal static string Str_LoginUser {
            get {
                return ResourceManager.GetString("Str_LoginUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Создание версии рекламного плана&quot;.
        /// </summary>
        internal static string Str_MakeVersion {
            get {
                return ResourceManager.GetString("Str_MakeVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Перемещение рекламного плана&quot;.
        /// </summary>
        internal static string Str_MoveMediaPlan {
            get {
                return ResourceManager.GetString("Str_MoveMediaPlan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Перемещение ролика&quot;.
        /// </summary>
        internal static string Str_MoveSpot {
            get {
                return ResourceManager.GetString("Str_MoveSpot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Открытие размещения&quot;.
        /// </summary>
        internal static string Str_OpenAdvertising {
            get {
                return ResourceManager.GetString("Str_OpenAdvertising", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Открытие расписания дней недели&quot;.
        /// </summary>
        internal static string Str_OpenDays {
            get {
                return ResourceManager.GetString("Str_OpenDays", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Открытие рекламного плана&quot;.
        /// </summary>
        internal static string Str_OpenMediaPlan {
            get {
                return ResourceManager.GetString("Str_OpenMediaPlan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Проверка плана на выпуск&quot;.
        /// </summary>
        internal static string Str_ReleaseCheck {
            get {
                return ResourceManager.GetString("Str_ReleaseCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Перемещение роликов в плане в соответствии с версиями&quot;.
        /// </summary>
        internal static string Str_RelocatingSpots {
            get {
                return ResourceManager.GetString("Str_RelocatingSpots", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Сохранение размещения&quot;.
        /// </summary>
        internal static string Str_SaveAdvertising {
            get {
                return ResourceManager.GetString("Str_SaveAdvertising", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Ставим признак &quot;Бонусный&quot;&quot;.
        /// </summary>
        internal static string Str_SCSpotAsBonused {
            get {
                return ResourceManager.GetString("Str_SCSpotAsBonused", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Ставим признак &quot;Обычный&quot;&quot;.
        /// </summary>
        internal static string Str_SCSpotAsCommonState {
            get {
                return ResourceManager.GetString("Str_SCSpotAsCommonState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Ставим признак &quot;Выходящий&quot;&quot;.
        /// </summary>
        internal static string Str_SCSpotAsExitState {
            get {
                return ResourceManager.GetString("Str_SCSpotAsExitState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Снимаем признак &quot;Бонусный&quot;&quot;.
        /// </summary>
        internal static string Str_SCSpotAsUnBonused {
            get {
                return ResourceManager.GetString("Str_SCSpotAsUnBonused", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Убираем признак &quot;Выходящий&quot;&quot;.
        /// </summary>
        internal static string Str_SCSpotAsUnExitState {
            get {
                return ResourceManager.GetString("Str_SCSpotAsUnExitState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Удалить выделенный ролик&quot;.
        /// </summary>
        internal static string Str_SCSpotDelete {
            get {
                return ResourceManager.GetString("Str_SCSpotDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Вставить ролик в текущую позицию&quot;.
        /// </summary>
        internal static string Str_SCSpotInsert {
            get {
                return ResourceManager.GetString("Str_SCSpotInsert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Прослушать выбранный ролик&quot;.
        /// </summary>
        internal static string Str_SCSpotPlay {
            get {
                return ResourceManager.GetString("Str_SCSpotPlay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Заменить на выбранный ролик&quot;.
        /// </summary>
        internal static string Str_SCSpotReplace {
            get {
                return ResourceManager.GetString("Str_SCSpotReplace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Удалить выделенные ролики&quot;.
        /// </summary>
        internal static string Str_SCSpotsDelete {
            get {
                return ResourceManager.GetString("Str_SCSpotsDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Перенести на другую позицию в сутках&quot;.
        /// </summary>
        internal static string Str_SCSpotToAllPositionInDay {
            get {
                return ResourceManager.GetString("Str_SCSpotToAllPositionInDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Перенести на другую позицию в часе&quot;.
        /// </summary>
        internal static string Str_SCSpotToAllPositionInHour {
            get {
                return ResourceManager.GetString("Str_SCSpotToAllPositionInHour", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Перенести на первую позицию в часе&quot;.
        /// </summary>
        internal static string Str_SCSpotToFirstPosition {
            get {
                return ResourceManager.GetString("Str_SCSpotToFirstPosition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Перенести на последнюю позицию в часе&quot;.
        /// </summary>
        internal static string Str_SCSpotToLastPosition {
            get {
                return ResourceManager.GetString("Str_SCSpotToLastPosition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Перенести на вторую позицию в часе&quot;.
        /// </summary>
        internal static string Str_SCSpotToSecondPosition {
            get {
                return ResourceManager.GetString("Str_SCSpotToSecondPosition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Перенести на третью позицию в часе&quot;.
        /// </summary>
        internal static string Str_SCSpotToThirdPosition {
            get {
                return ResourceManager.GetString("Str_SCSpotToThirdPosition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Выделить все ролики горизонтального плана на экране&quot;.
        /// </summary>
        internal static string Str_SelectAllHorizontalSpots {
            get {
                return ResourceManager.GetString("Str_SelectAllHorizontalSpots", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Настройки программы&quot;.
        /// </summary>
        internal static string Str_Settings {
            get {
                return ResourceManager.GetString("Str_Settings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Показать строки с конфликтами&quot;.
        /// </summary>
        internal static string Str_ShowGridConflictRows {
            get {
                return ResourceManager.GetString("Str_ShowGridConflictRows", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Показать строки с мертвыми зонами&quot;.
        /// </summary>
        internal static string Str_ShowGridEmptyRows {
            get {
                return ResourceManager.GetString("Str_ShowGridEmptyRows", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Ролики заменены&quot;.
        /// </summary>
        internal static string Str_SpotsReplaced {
            get {
                return ResourceManager.GetString("Str_SpotsReplaced", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Трансформация рекламного плана&quot;.
        /// </summary>
        internal static string Str_TransformMediaPlan {
            get {
                return ResourceManager.GetString("Str_TransformMediaPlan", resourceCulture);
            }
        }
    }
}
