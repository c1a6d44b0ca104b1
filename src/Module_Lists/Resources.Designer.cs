namespace FO.Module_Lists {
    /// <summary>
    ///   Třída určená pro obsluhu lokalizovaných řetězců apod.
    /// </summary>
    // Tato třída byla automaticky generována aplikací StronglyTypedResourceBuilder
    // pomocí nástroje ResGen nebo sady Visual Studio.
    // Pokud chcete přidat nebo odebrat člena, upravte daný soubor .ResX a
    // ResGen spusťte znovu, případně sestavte svůj projekt proti sadě Visual Studio.
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    public class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Vrací obsluhu ResourceManager používanou touto třídou.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FO.Module_Lists.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Přepíše vlastnost CurrentUICulture aktuálního
        ///   vlákna pro všechna vyhledání prostředků pomocí třídy Resource Manager.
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
        ///   Vyhledá lokalizovaný řetězec podobný Kód aerodromu.
        /// </summary>
        public static string colAerodromeCode {
            get {
                return ResourceManager.GetString("colAerodromeCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Popis aerodromu.
        /// </summary>
        public static string colAerodromeDescription {
            get {
                return ResourceManager.GetString("colAerodromeDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Regulace.
        /// </summary>
        public static string colAirplaneClass {
            get {
                return ResourceManager.GetString("colAirplaneClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Druh.
        /// </summary>
        public static string colAirplaneKindName {
            get {
                return ResourceManager.GetString("colAirplaneKindName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Výrobce a typ.
        /// </summary>
        public static string colAirplaneTypeName {
            get {
                return ResourceManager.GetString("colAirplaneTypeName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Započ. blokač.
        /// </summary>
        public static string colBlockMinutesAfterLanding {
            get {
                return ResourceManager.GetString("colBlockMinutesAfterLanding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Ukon. blokač.
        /// </summary>
        public static string colBlockMinutesBeforeDeparture {
            get {
                return ResourceManager.GetString("colBlockMinutesBeforeDeparture", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Kniha.
        /// </summary>
        public static string colBook {
            get {
                return ResourceManager.GetString("colBook", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Kniha.
        /// </summary>
        public static string colCalendarActivityName {
            get {
                return ResourceManager.GetString("colCalendarActivityName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Text.
        /// </summary>
        public static string colCalendarIsDesc {
            get {
                return ResourceManager.GetString("colCalendarIsDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Počet motorů.
        /// </summary>
        public static string colEngineCount {
            get {
                return ResourceManager.GetString("colEngineCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Způsobilost.
        /// </summary>
        public static string colExpertnessName {
            get {
                return ResourceManager.GetString("colExpertnessName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Fl.
        /// </summary>
        public static string colFlightFlag {
            get {
                return ResourceManager.GetString("colFlightFlag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Druh letu.
        /// </summary>
        public static string colFlightTypeName {
            get {
                return ResourceManager.GetString("colFlightTypeName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Let na řízený předpis.
        /// </summary>
        public static string colIsForOrder {
            get {
                return ResourceManager.GetString("colIsForOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Let na veř. objednávku.
        /// </summary>
        public static string colIsForPublicOrder {
            get {
                return ResourceManager.GetString("colIsForPublicOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Ser.
        /// </summary>
        public static string colIsForServ {
            get {
                return ResourceManager.GetString("colIsForServ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Člen.
        /// </summary>
        public static string colIsMember {
            get {
                return ResourceManager.GetString("colIsMember", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Více pilotů:.
        /// </summary>
        public static string colIsMultipilot {
            get {
                return ResourceManager.GetString("colIsMultipilot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Hl..
        /// </summary>
        public static string colIsPrimary {
            get {
                return ResourceManager.GetString("colIsPrimary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Sm.
        /// </summary>
        public static string colIsSimulator {
            get {
                return ResourceManager.GetString("colIsSimulator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Pronajímatel.
        /// </summary>
        public static string colLessorName {
            get {
                return ResourceManager.GetString("colLessorName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Členství.
        /// </summary>
        public static string colMembershipName {
            get {
                return ResourceManager.GetString("colMembershipName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Jméno.
        /// </summary>
        public static string colName {
            get {
                return ResourceManager.GetString("colName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Předpis.
        /// </summary>
        public static string colOrderDescription {
            get {
                return ResourceManager.GetString("colOrderDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Uplatňovat DPH.
        /// </summary>
        public static string colSportVAT {
            get {
                return ResourceManager.GetString("colSportVAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Kód sazby.
        /// </summary>
        public static string colTariffCode {
            get {
                return ResourceManager.GetString("colTariffCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Úkol.
        /// </summary>
        public static string colTaskName {
            get {
                return ResourceManager.GetString("colTaskName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Odbor.
        /// </summary>
        public static string colUnionName {
            get {
                return ResourceManager.GetString("colUnionName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Použít poplatek za palivo.
        /// </summary>
        public static string colUseFuelCharge {
            get {
                return ResourceManager.GetString("colUseFuelCharge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Od.
        /// </summary>
        public static string colValidFrom {
            get {
                return ResourceManager.GetString("colValidFrom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Do.
        /// </summary>
        public static string colValidTo {
            get {
                return ResourceManager.GetString("colValidTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný DPH.
        /// </summary>
        public static string colVAT {
            get {
                return ResourceManager.GetString("colVAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Aktuál. VODP.
        /// </summary>
        public static string colVolunataryDutyActual {
            get {
                return ResourceManager.GetString("colVolunataryDutyActual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Roční VODP.
        /// </summary>
        public static string colVolunataryDutyAnnual {
            get {
                return ResourceManager.GetString("colVolunataryDutyAnnual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný VODP v době letu.
        /// </summary>
        public static string colVolunataryDutyPast {
            get {
                return ResourceManager.GetString("colVolunataryDutyPast", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Cykly.
        /// </summary>
        public static string colWatchCycles {
            get {
                return ResourceManager.GetString("colWatchCycles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Hobbs.
        /// </summary>
        public static string colWatchHobbs {
            get {
                return ResourceManager.GetString("colWatchHobbs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný PTC.
        /// </summary>
        public static string colWatchPtc {
            get {
                return ResourceManager.GetString("colWatchPtc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Počet RIN.
        /// </summary>
        public static string colWatchRin {
            get {
                return ResourceManager.GetString("colWatchRin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný TACH.
        /// </summary>
        public static string colWatchTach {
            get {
                return ResourceManager.GetString("colWatchTach", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Aerodrom se stejným kódem již existuje..
        /// </summary>
        public static string err_aerodromeExists {
            get {
                return ResourceManager.GetString("err_aerodromeExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Agregovaná činnost nelze smazat, protože existují letové úkoly s využíváním této agregované činnosti..
        /// </summary>
        public static string err_aggActivity_isUsed {
            get {
                return ResourceManager.GetString("err_aggActivity_isUsed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Nelze smazat kvalifikaci, protože je používána.
        /// </summary>
        public static string err_cannotDeleteQualification_isUsed {
            get {
                return ResourceManager.GetString("err_cannotDeleteQualification_isUsed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Parashutistické ve výšce již existují..
        /// </summary>
        public static string err_paraHeightExists {
            get {
                return ResourceManager.GetString("err_paraHeightExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Název činnosti nesmí být prázdný..
        /// </summary>
        public static string err_setActivityName {
            get {
                return ResourceManager.GetString("err_setActivityName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Kód aerodromu nesmí být prázdný!.
        /// </summary>
        public static string err_setAerodromeCode {
            get {
                return ResourceManager.GetString("err_setAerodromeCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Není vybrán druh letadla!.
        /// </summary>
        public static string err_setAircraftKind {
            get {
                return ResourceManager.GetString("err_setAircraftKind", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Název druhu nesmí být prázdný..
        /// </summary>
        public static string err_setAircraftKindName {
            get {
                return ResourceManager.GetString("err_setAircraftKindName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Název typu nesmí být prázdný..
        /// </summary>
        public static string err_setAircraftTypeName {
            get {
                return ResourceManager.GetString("err_setAircraftTypeName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Název knihy nesmí být prázdný..
        /// </summary>
        public static string err_setBook {
            get {
                return ResourceManager.GetString("err_setBook", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Název způsobilosti nesmí být prázdný..
        /// </summary>
        public static string err_setExpertnessName {
            get {
                return ResourceManager.GetString("err_setExpertnessName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Název druhu letu nesmí být prázdný..
        /// </summary>
        public static string err_setFlightTypeName {
            get {
                return ResourceManager.GetString("err_setFlightTypeName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Jmého pronajímatele nesmí být prázdné!.
        /// </summary>
        public static string err_setLessorName {
            get {
                return ResourceManager.GetString("err_setLessorName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Název licence nesmí být prázdný..
        /// </summary>
        public static string err_setLicenceName {
            get {
                return ResourceManager.GetString("err_setLicenceName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Název členství nesmí být prázdný..
        /// </summary>
        public static string err_setMembershipName {
            get {
                return ResourceManager.GetString("err_setMembershipName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Název kvalifikace nesmí být prázdný..
        /// </summary>
        public static string err_setQualificationName {
            get {
                return ResourceManager.GetString("err_setQualificationName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Imantikulace letounu nesmí být prázdná!.
        /// </summary>
        public static string err_setRegistration {
            get {
                return ResourceManager.GetString("err_setRegistration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Kód sazby nesmí být prázdný!.
        /// </summary>
        public static string err_setTariffCode {
            get {
                return ResourceManager.GetString("err_setTariffCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Název sazby nesmí být prázdný!.
        /// </summary>
        public static string err_setTariffName {
            get {
                return ResourceManager.GetString("err_setTariffName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Název úkolu nesmí být prázdný..
        /// </summary>
        public static string err_setTaskName {
            get {
                return ResourceManager.GetString("err_setTaskName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Kód čidla nesmí být prázdný.
        /// </summary>
        public static string err_setTrackerCode {
            get {
                return ResourceManager.GetString("err_setTrackerCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Sériové číslo nesmí být prázdné.
        /// </summary>
        public static string err_setTrackerSerialNumber {
            get {
                return ResourceManager.GetString("err_setTrackerSerialNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Název odboru nesmí být prázdný..
        /// </summary>
        public static string err_setUnionName {
            get {
                return ResourceManager.GetString("err_setUnionName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Kód střediska nesmí být prázdný!.
        /// </summary>
        public static string err_setUnitCode {
            get {
                return ResourceManager.GetString("err_setUnitCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Tato sazba je použita u alespoň jedné letecké činnosti, nelze měnit..
        /// </summary>
        public static string err_tariffIsUsed {
            get {
                return ResourceManager.GetString("err_tariffIsUsed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Licence.
        /// </summary>
        public static string licenceName {
            get {
                return ResourceManager.GetString("licenceName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Neprodávat.
        /// </summary>
        public static string msgQualificationTypeProlong_cancel {
            get {
                return ResourceManager.GetString("msgQualificationTypeProlong_cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Prodloužit.
        /// </summary>
        public static string msgQualificationTypeProlong_save {
            get {
                return ResourceManager.GetString("msgQualificationTypeProlong_save", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Sledování - seznamy.
        /// </summary>
        public static string title {
            get {
                return ResourceManager.GetString("title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Kód střediska.
        /// </summary>
        public static string unit_code {
            get {
                return ResourceManager.GetString("unit_code", resourceCulture);
            }
        }
    }
}
