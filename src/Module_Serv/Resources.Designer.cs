namespace FO.Module_Serv
{
    /// <summary>
    ///   Třída prostředku se silnými typy pro vyhledávání lokalizovaných řetězců atd.
    /// </summary>
    // Tato třída byla vygenerována automaticky třídou StronglyTypedResourceBuilder.
    // pomocí nástroje, například ResGen nebo Visual Studio.
    // Pro přidání nebo odebrání člena upravte soubor .ResX a poté jej znovu spusťte pomocí nástroje ResGen
    // s libovolným parametrem nebo zadejte příslušnou volbu sestavení v projektu VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Vrací string ResourceManager ukládaný v mezipaměti, který je vracen touto třídou.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FO.Module_Serv.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Přepíše vlastnost aktuálního vlákna CurrentUICulture pro všechna
        ///   vyhledávání prostředků pomocí této třídy prostředků se silnými typy.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string AddressName {
            get {
                return ResourceManager.GetString("AddressName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string AirplaneTypeID {
            get {
                return ResourceManager.GetString("AirplaneTypeID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string AirplaneTypeSpec {
            get {
                return ResourceManager.GetString("AirplaneTypeSpec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string allStores {
            get {
                return ResourceManager.GetString("allStores", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string calendarApprovalLevel_approved {
            get {
                return ResourceManager.GetString("calendarApprovalLevel_approved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string calendarApprovalLevel_refused {
            get {
                return ResourceManager.GetString("calendarApprovalLevel_refused", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string calendarApprovalLevel_requested {
            get {
                return ResourceManager.GetString("calendarApprovalLevel_requested", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string calendarEventType_absence {
            get {
                return ResourceManager.GetString("calendarEventType_absence", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string calendarEventType_generic {
            get {
                return ResourceManager.GetString("calendarEventType_generic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string calendarEventType_overtime {
            get {
                return ResourceManager.GetString("calendarEventType_overtime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string CanCheck {
            get {
                return ResourceManager.GetString("CanCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string CardDate {
            get {
                return ResourceManager.GetString("CardDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string CardNumber {
            get {
                return ResourceManager.GetString("CardNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string col_maintenanceTaskList_avgHours {
            get {
                return ResourceManager.GetString("col_maintenanceTaskList_avgHours", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string col_maintenanceTaskList_fcCoef {
            get {
                return ResourceManager.GetString("col_maintenanceTaskList_fcCoef", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string col_maintenanceTaskList_fcComputedTime {
            get {
                return ResourceManager.GetString("col_maintenanceTaskList_fcComputedTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string col_maintenanceTaskList_hourlyPriceFC {
            get {
                return ResourceManager.GetString("col_maintenanceTaskList_hourlyPriceFC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string col_maintenanceTaskList_priceFC {
            get {
                return ResourceManager.GetString("col_maintenanceTaskList_priceFC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string colIsForServ {
            get {
                return ResourceManager.GetString("colIsForServ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string criticalItem {
            get {
                return ResourceManager.GetString("criticalItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string DateFinish {
            get {
                return ResourceManager.GetString("DateFinish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string DateHandover {
            get {
                return ResourceManager.GetString("DateHandover", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string DatePlannedFinish {
            get {
                return ResourceManager.GetString("DatePlannedFinish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string DatePlannedHandover {
            get {
                return ResourceManager.GetString("DatePlannedHandover", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string DatePlannedStart {
            get {
                return ResourceManager.GetString("DatePlannedStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string DateStart {
            get {
                return ResourceManager.GetString("DateStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string DateTakeover {
            get {
                return ResourceManager.GetString("DateTakeover", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string DateWarranty {
            get {
                return ResourceManager.GetString("DateWarranty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string err_cannotDeleteWorkItemHasParts {
            get {
                return ResourceManager.GetString("err_cannotDeleteWorkItemHasParts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string err_cannotDeleteWorkItemHasWorkRecords {
            get {
                return ResourceManager.GetString("err_cannotDeleteWorkItemHasWorkRecords", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string err_CriticalJobCardItem_CannotInspect {
            get {
                return ResourceManager.GetString("err_CriticalJobCardItem_CannotInspect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string err_CriticalWorkItem_CannotInspect {
            get {
                return ResourceManager.GetString("err_CriticalWorkItem_CannotInspect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string err_emptyText {
            get {
                return ResourceManager.GetString("err_emptyText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string err_selectWorker {
            get {
                return ResourceManager.GetString("err_selectWorker", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string err_selectWorkItem {
            get {
                return ResourceManager.GetString("err_selectWorkItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string err_sendToPohoda {
            get {
                return ResourceManager.GetString("err_sendToPohoda", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string err_servPlaceIsUsed {
            get {
                return ResourceManager.GetString("err_servPlaceIsUsed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string err_workerAccount {
            get {
                return ResourceManager.GetString("err_workerAccount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string err_workerCannotCheck {
            get {
                return ResourceManager.GetString("err_workerCannotCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string err_workerGenPin {
            get {
                return ResourceManager.GetString("err_workerGenPin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string err_workerPwdNotUnique {
            get {
                return ResourceManager.GetString("err_workerPwdNotUnique", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string err_workItemIssueSlipFailed {
            get {
                return ResourceManager.GetString("err_workItemIssueSlipFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string ExternalDocNumber {
            get {
                return ResourceManager.GetString("ExternalDocNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string FixedPrice {
            get {
                return ResourceManager.GetString("FixedPrice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string HourlyPrice {
            get {
                return ResourceManager.GetString("HourlyPrice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string InvoiceNumber {
            get {
                return ResourceManager.GetString("InvoiceNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string IsCanceled {
            get {
                return ResourceManager.GetString("IsCanceled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string IsLongterm {
            get {
                return ResourceManager.GetString("IsLongterm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string maitenanceReqTransferTitle {
            get {
                return ResourceManager.GetString("maitenanceReqTransferTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string msg_contractSendToPohoda_saveChangedRecord {
            get {
                return ResourceManager.GetString("msg_contractSendToPohoda_saveChangedRecord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string msg_contractSentToPohoda {
            get {
                return ResourceManager.GetString("msg_contractSentToPohoda", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string msg_jobCardClipboardImport_noItems {
            get {
                return ResourceManager.GetString("msg_jobCardClipboardImport_noItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string msg_maintenanceTask_recalcFC_dirty {
            get {
                return ResourceManager.GetString("msg_maintenanceTask_recalcFC_dirty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string msg_maintenanceTaskAvgHoursLoadSuccess {
            get {
                return ResourceManager.GetString("msg_maintenanceTaskAvgHoursLoadSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string msg_maitenanceTask_recalculateFC {
            get {
                return ResourceManager.GetString("msg_maitenanceTask_recalculateFC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string msg_partsIssueSlipExternalNums {
            get {
                return ResourceManager.GetString("msg_partsIssueSlipExternalNums", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string msg_selectAirplane {
            get {
                return ResourceManager.GetString("msg_selectAirplane", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string msg_workItemIssueSlipOK {
            get {
                return ResourceManager.GetString("msg_workItemIssueSlipOK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string msg_workItemsConsolidationSuccessed {
            get {
                return ResourceManager.GetString("msg_workItemsConsolidationSuccessed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string msg_workRecordMoveQuest {
            get {
                return ResourceManager.GetString("msg_workRecordMoveQuest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string planItemDefault_cannotRemove {
            get {
                return ResourceManager.GetString("planItemDefault_cannotRemove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string PriceTypeID {
            get {
                return ResourceManager.GetString("PriceTypeID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string Registration {
            get {
                return ResourceManager.GetString("Registration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string ResponsibleWorkerID {
            get {
                return ResourceManager.GetString("ResponsibleWorkerID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string Revision {
            get {
                return ResourceManager.GetString("Revision", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string RevisionDate {
            get {
                return ResourceManager.GetString("RevisionDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string servOrderAndItemPicker_emptyItemTitle {
            get {
                return ResourceManager.GetString("servOrderAndItemPicker_emptyItemTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string servOrderAndItemPicker_emptyOrderTitle {
            get {
                return ResourceManager.GetString("servOrderAndItemPicker_emptyOrderTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string ServOrderState {
            get {
                return ResourceManager.GetString("ServOrderState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string ShowInCalendar {
            get {
                return ResourceManager.GetString("ShowInCalendar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string Subject {
            get {
                return ResourceManager.GetString("Subject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string techOrderState_closed {
            get {
                return ResourceManager.GetString("techOrderState_closed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string techOrderState_finished {
            get {
                return ResourceManager.GetString("techOrderState_finished", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string techOrderState_handovered {
            get {
                return ResourceManager.GetString("techOrderState_handovered", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string techOrderState_planned {
            get {
                return ResourceManager.GetString("techOrderState_planned", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string techOrderState_started {
            get {
                return ResourceManager.GetString("techOrderState_started", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string title {
            get {
                return ResourceManager.GetString("title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string WorkerAccountID {
            get {
                return ResourceManager.GetString("WorkerAccountID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string WorkerID {
            get {
                return ResourceManager.GetString("WorkerID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string workItemPriceType_hourly {
            get {
                return ResourceManager.GetString("workItemPriceType_hourly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string workItemPricType_fixed {
            get {
                return ResourceManager.GetString("workItemPricType_fixed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, jehož název zejména odpovídá hodnotě name.
        /// </summary>
        public static string workItemWithoutJobCard {
            get {
                return ResourceManager.GetString("workItemWithoutJobCard", resourceCulture);
            }
        }
    }
}
