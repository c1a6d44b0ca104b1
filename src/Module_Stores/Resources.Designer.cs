namespace FO.Module_Stores {
    /// <summary>
    ///   Třída prostředku se silnými typy pro vyhledávání lokalizovaných řetězců apod.
    /// </summary>
    // Tato třída byla automaticky vygenerována třídou StronglyTypedResourceBuilder
    // pomocí programu, například ResGen nebo Visual Studio.
    // Chcete-li přidat nebo odebrat člena, upravte soubor .ResX a potom znovu spusťte ResGen
    // s možností /str nebo přestavte projekt VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Vrací ukládanou instanci ResourceManager používanou touto třídou.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FO.Module_Stores.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Přepíše vlastnost CurrentUICulture aktuálního vlákna pro všechna
        ///   vyhledávání prostředků pomocí této třídy prostředku se silnými typy.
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
        ///   Vyhledá lokalizovaný řetězec podobný aggregateKindID.
        /// </summary>
        public static string AggregateKindID {
            get {
                return ResourceManager.GetString("AggregateKindID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný amount.
        /// </summary>
        public static string Amount {
            get {
                return ResourceManager.GetString("Amount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Nalezeny neidentifikovatelné zásoby s nastaveným datem expirace ve skladu. Zamezte zpracování dokladu zaúčtováním až do odstranění závady..
        /// </summary>
        public static string awNumExpired_tt_body {
            get {
                return ResourceManager.GetString("awNumExpired_tt_body", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Varování počet expirací.
        /// </summary>
        public static string awNumExpired_tt_title {
            get {
                return ResourceManager.GetString("awNumExpired_tt_title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný BoughtWithoutConsumptionTax.
        /// </summary>
        public static string BoughtWithoutConsumTax {
            get {
                return ResourceManager.GetString("BoughtWithoutConsumTax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný consumptionAccountID.
        /// </summary>
        public static string ConsumptionAccountID {
            get {
                return ResourceManager.GetString("ConsumptionAccountID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný consumptionTaxAmount.
        /// </summary>
        public static string ConsumptionTaxAmount {
            get {
                return ResourceManager.GetString("ConsumptionTaxAmount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný ConsumTax_consumptionAcft.
        /// </summary>
        public static string consumTax_consumptionAcft {
            get {
                return ResourceManager.GetString("consumTax_consumptionAcft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný ConsumTax_consupmtionOutOfWA.
        /// </summary>
        public static string consumTax_consupmtionOutOfWA {
            get {
                return ResourceManager.GetString("consumTax_consupmtionOutOfWA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný ConsumTax_saleAcft.
        /// </summary>
        public static string consumTax_saleAcft {
            get {
                return ResourceManager.GetString("consumTax_saleAcft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný ConsumTax_saleOutOfWA.
        /// </summary>
        public static string consumTax_saleOutOfWA {
            get {
                return ResourceManager.GetString("consumTax_saleOutOfWA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný ConsumTax_useOutOfWA.
        /// </summary>
        public static string consumTax_useOutOfWA {
            get {
                return ResourceManager.GetString("consumTax_useOutOfWA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný consumTaxAmount.
        /// </summary>
        public static string ConsumTaxAmount {
            get {
                return ResourceManager.GetString("ConsumTaxAmount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Dokument je připraven k zaúčtování..
        /// </summary>
        public static string consumTaxState_OK {
            get {
                return ResourceManager.GetString("consumTaxState_OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný při zaúčtování nebude správně odvedena pohonná hmota..
        /// </summary>
        public static string consumTaxState_Warning {
            get {
                return ResourceManager.GetString("consumTaxState_Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný consumTaxTariff.
        /// </summary>
        public static string ConsumTaxTariff {
            get {
                return ResourceManager.GetString("ConsumTaxTariff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný CreditAccountID.
        /// </summary>
        public static string CreditAccountID {
            get {
                return ResourceManager.GetString("CreditAccountID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný DebitAccountID.
        /// </summary>
        public static string DebitAccountID {
            get {
                return ResourceManager.GetString("DebitAccountID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný docDate.
        /// </summary>
        public static string DocDate {
            get {
                return ResourceManager.GetString("DocDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný err_exceededAvailableAmount.
        /// </summary>
        public static string err_exceededAvailableAmount {
            get {
                return ResourceManager.GetString("err_exceededAvailableAmount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný err_setCreditAccount.
        /// </summary>
        public static string err_setCreditAccount {
            get {
                return ResourceManager.GetString("err_setCreditAccount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný err_setDebitAccount.
        /// </summary>
        public static string err_setDebitAccount {
            get {
                return ResourceManager.GetString("err_setDebitAccount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný err_setName.
        /// </summary>
        public static string err_setName {
            get {
                return ResourceManager.GetString("err_setName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný err_setParentStockPlace.
        /// </summary>
        public static string err_setParentStockPlace {
            get {
                return ResourceManager.GetString("err_setParentStockPlace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný err_setParentStoreDepartment.
        /// </summary>
        public static string err_setParentStoreDepartment {
            get {
                return ResourceManager.GetString("err_setParentStoreDepartment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný err_setParentStoreHouse.
        /// </summary>
        public static string err_setParentStoreHouse {
            get {
                return ResourceManager.GetString("err_setParentStoreHouse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný err_setStockPlace.
        /// </summary>
        public static string err_setStockPlace {
            get {
                return ResourceManager.GetString("err_setStockPlace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný err_setStockSupply.
        /// </summary>
        public static string err_setStockSupply {
            get {
                return ResourceManager.GetString("err_setStockSupply", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný err_setSupplyAmount.
        /// </summary>
        public static string err_setSupplyAmount {
            get {
                return ResourceManager.GetString("err_setSupplyAmount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný err_setTariff.
        /// </summary>
        public static string err_setTariff {
            get {
                return ResourceManager.GetString("err_setTariff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný err_setTransStockPlace.
        /// </summary>
        public static string err_setTransStockPlace {
            get {
                return ResourceManager.GetString("err_setTransStockPlace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný err_stockSupplyNotContainsTariff.
        /// </summary>
        public static string err_stockSupplyNotContainsTariff {
            get {
                return ResourceManager.GetString("err_stockSupplyNotContainsTariff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Položka nebyla na skladě nalezena..
        /// </summary>
        public static string err_stockSupplyNotFound {
            get {
                return ResourceManager.GetString("err_stockSupplyNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný expirationDate.
        /// </summary>
        public static string ExpirationDate {
            get {
                return ResourceManager.GetString("ExpirationDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný extInvoiceNumber.
        /// </summary>
        public static string ExtInvoiceNumber {
            get {
                return ResourceManager.GetString("ExtInvoiceNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný finalState.
        /// </summary>
        public static string FinalState {
            get {
                return ResourceManager.GetString("FinalState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný initialState.
        /// </summary>
        public static string InitialState {
            get {
                return ResourceManager.GetString("InitialState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný isConsumptionTax.
        /// </summary>
        public static string IsConsumptionTax {
            get {
                return ResourceManager.GetString("IsConsumptionTax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný IsConsumTax.
        /// </summary>
        public static string IsConsumTax {
            get {
                return ResourceManager.GetString("IsConsumTax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný isForServ.
        /// </summary>
        public static string IsForServ {
            get {
                return ResourceManager.GetString("IsForServ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný isLoss.
        /// </summary>
        public static string IsLoss {
            get {
                return ResourceManager.GetString("IsLoss", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný isPrimary.
        /// </summary>
        public static string IsPrimary {
            get {
                return ResourceManager.GetString("IsPrimary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný isPrimarySelect.
        /// </summary>
        public static string IsPrimarySelect {
            get {
                return ResourceManager.GetString("IsPrimarySelect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný isRecordOnly.
        /// </summary>
        public static string IsRecordOnly {
            get {
                return ResourceManager.GetString("IsRecordOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný isSale.
        /// </summary>
        public static string IsSale {
            get {
                return ResourceManager.GetString("IsSale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný isSerialNumber.
        /// </summary>
        public static string IsSerialNumber {
            get {
                return ResourceManager.GetString("IsSerialNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný manufacturer.
        /// </summary>
        public static string Manufacturer {
            get {
                return ResourceManager.GetString("Manufacturer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný manufacturerNumber.
        /// </summary>
        public static string ManufacturerNumber {
            get {
                return ResourceManager.GetString("ManufacturerNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný measureUnit.
        /// </summary>
        public static string MeasureUnit {
            get {
                return ResourceManager.GetString("MeasureUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný movementKindCode.
        /// </summary>
        public static string MovementKindCode {
            get {
                return ResourceManager.GetString("MovementKindCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Smazat cenu zásoby?.
        /// </summary>
        public static string msg_delTariff {
            get {
                return ResourceManager.GetString("msg_delTariff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný msg_placeAmountExists.
        /// </summary>
        public static string msg_placeAmountExists {
            get {
                return ResourceManager.GetString("msg_placeAmountExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Tento výrobní štítek nelze smazat. Pro tento výrobný štítek ve skladu byl již proveden skladový pohyb..
        /// </summary>
        public static string msg_serialNumberHasMovementsUnableDelete {
            get {
                return ResourceManager.GetString("msg_serialNumberHasMovementsUnableDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný msg_stockSupplySerialNumbersNotEnabled.
        /// </summary>
        public static string msg_stockSupplySerialNumbersNotEnabled {
            get {
                return ResourceManager.GetString("msg_stockSupplySerialNumbersNotEnabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný name.
        /// </summary>
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný noAW_recalc.
        /// </summary>
        public static string NoAerialWorkRecalc {
            get {
                return ResourceManager.GetString("NoAerialWorkRecalc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný NoInvoice.
        /// </summary>
        public static string NoInvoice {
            get {
                return ResourceManager.GetString("NoInvoice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný norm.
        /// </summary>
        public static string Norm {
            get {
                return ResourceManager.GetString("Norm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný note.
        /// </summary>
        public static string Note {
            get {
                return ResourceManager.GetString("Note", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný partNumber.
        /// </summary>
        public static string PartNumber {
            get {
                return ResourceManager.GetString("PartNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný purchasePrice.
        /// </summary>
        public static string PurchasePrice {
            get {
                return ResourceManager.GetString("PurchasePrice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Refueled.
        /// </summary>
        public static string Refueled {
            get {
                return ResourceManager.GetString("Refueled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný RefueledAeiralWork.
        /// </summary>
        public static string RefueledAeiralWork {
            get {
                return ResourceManager.GetString("RefueledAeiralWork", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný RefueledNoAerialWork.
        /// </summary>
        public static string RefueledNoAerialWork {
            get {
                return ResourceManager.GetString("RefueledNoAerialWork", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný RegistrationNumber.
        /// </summary>
        public static string RegistrationNumber {
            get {
                return ResourceManager.GetString("RegistrationNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný saleConsumTax.
        /// </summary>
        public static string SaleConsumTax {
            get {
                return ResourceManager.GetString("SaleConsumTax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný saleDocNumber.
        /// </summary>
        public static string SaleDocNumber {
            get {
                return ResourceManager.GetString("SaleDocNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Nalezeny neidentifikovatelné zásoby s nastaveným sériovým číslem pro náhradní díly bez sériového čísla. Zamezte zpracování dokladu zaúčtováním až do odstranění závady.
        ///.
        /// </summary>
        public static string seedIdExpired_tt_body {
            get {
                return ResourceManager.GetString("seedIdExpired_tt_body", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Varování náhradní díly.
        /// </summary>
        public static string seedIdExpired_tt_title {
            get {
                return ResourceManager.GetString("seedIdExpired_tt_title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný sellingPrice.
        /// </summary>
        public static string SellingPrice {
            get {
                return ResourceManager.GetString("SellingPrice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný serialNumber.
        /// </summary>
        public static string SerialNumber {
            get {
                return ResourceManager.GetString("SerialNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný SerialNumberAirplaneID.
        /// </summary>
        public static string SerialNumberAirplaneID {
            get {
                return ResourceManager.GetString("SerialNumberAirplaneID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný SerialNumberAirplaneTypeID.
        /// </summary>
        public static string SerialNumberAirplaneTypeID {
            get {
                return ResourceManager.GetString("SerialNumberAirplaneTypeID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný SerialNumberEngineTypeID.
        /// </summary>
        public static string SerialNumberEngineTypeID {
            get {
                return ResourceManager.GetString("SerialNumberEngineTypeID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný SerialNumberPropellerTypeID.
        /// </summary>
        public static string SerialNumberPropellerTypeID {
            get {
                return ResourceManager.GetString("SerialNumberPropellerTypeID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný serialNumberType.
        /// </summary>
        public static string SerialNumberType {
            get {
                return ResourceManager.GetString("SerialNumberType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný servOrderExtNumber.
        /// </summary>
        public static string ServOrderExtNumber {
            get {
                return ResourceManager.GetString("ServOrderExtNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný ServOrderNotClosed.
        /// </summary>
        public static string servOrderFilterNotClosed {
            get {
                return ResourceManager.GetString("servOrderFilterNotClosed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný servOrderNumber.
        /// </summary>
        public static string ServOrderNumber {
            get {
                return ResourceManager.GetString("ServOrderNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný SoldWithConsumptionTax.
        /// </summary>
        public static string SoldWithConsumTax {
            get {
                return ResourceManager.GetString("SoldWithConsumTax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný SoldWithoutConsumptionTax.
        /// </summary>
        public static string SoldWithoutConsumTax {
            get {
                return ResourceManager.GetString("SoldWithoutConsumTax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný storeDepartmentParentID.
        /// </summary>
        public static string StockDepartmentParentID {
            get {
                return ResourceManager.GetString("StockDepartmentParentID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný storeHouseParentID.
        /// </summary>
        public static string StockHouseParentID {
            get {
                return ResourceManager.GetString("StockHouseParentID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný stockMovementKind_Issue.
        /// </summary>
        public static string stockMovementKind_Issue {
            get {
                return ResourceManager.GetString("stockMovementKind_Issue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný stockMovementKind_Receipt.
        /// </summary>
        public static string stockMovementKind_Receipt {
            get {
                return ResourceManager.GetString("stockMovementKind_Receipt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný stockMovementKind_Transfer.
        /// </summary>
        public static string stockMovementKind_Transfer {
            get {
                return ResourceManager.GetString("stockMovementKind_Transfer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný stockMovementKind_Unknown.
        /// </summary>
        public static string stockMovementKind_Unknown {
            get {
                return ResourceManager.GetString("stockMovementKind_Unknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný stockPlaceID.
        /// </summary>
        public static string StockPlaceID {
            get {
                return ResourceManager.GetString("StockPlaceID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Místo příjmu.
        /// </summary>
        public static string stockPlaceRecordPlace {
            get {
                return ResourceManager.GetString("stockPlaceRecordPlace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Oddělení.
        /// </summary>
        public static string stockPlaceStoreDepartment {
            get {
                return ResourceManager.GetString("stockPlaceStoreDepartment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Sklad.
        /// </summary>
        public static string stockPlaceStoreHouse {
            get {
                return ResourceManager.GetString("stockPlaceStoreHouse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný stockSupplyID.
        /// </summary>
        public static string StockSupplyID {
            get {
                return ResourceManager.GetString("StockSupplyID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný stockSupplySerialNumbers.
        /// </summary>
        public static string stockSupplySerialNumbers {
            get {
                return ResourceManager.GetString("stockSupplySerialNumbers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný stockSupplyTypeID.
        /// </summary>
        public static string StockSupplyTypeID {
            get {
                return ResourceManager.GetString("StockSupplyTypeID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný tariffCode.
        /// </summary>
        public static string TariffCode {
            get {
                return ResourceManager.GetString("TariffCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Title.
        /// </summary>
        public static string title {
            get {
                return ResourceManager.GetString("title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný totalPrice.
        /// </summary>
        public static string TotalPrice {
            get {
                return ResourceManager.GetString("TotalPrice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný transStockPlaceID.
        /// </summary>
        public static string TransStockPlaceID {
            get {
                return ResourceManager.GetString("TransStockPlaceID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný unitPrice.
        /// </summary>
        public static string UnitPrice {
            get {
                return ResourceManager.GetString("UnitPrice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný VATRate.
        /// </summary>
        public static string VATRate {
            get {
                return ResourceManager.GetString("VATRate", resourceCulture);
            }
        }
    }
}
