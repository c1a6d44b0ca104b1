namespace FO.Module_Accounts
{
    /// <summary>
    ///   Třída prostředku (strongly-typed resource class), která se použije pro vyhledávání lokalizovaných 
    ///   řetězců atd.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    public class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        /// <summary>
        ///   Vrátí instanci Resources zmrazenou pro danou aplikační doménu.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FO.Module_Accounts.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }


        /// <summary>
        ///   Přepisuje vlastnost aktuálního vlákna CurrentUICulture pro všechna
        ///   vyhledání prostředků pomocí této třídy prostředku s jakým je silný typ.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }


        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Spoustu intg. pohybů se nepodařilo najít, chcete založit nový požadavek?.
        /// </summary>
        public static string accInterestIntMoveNotFoundCreateNewQuest
        {
            get
            {
                return ResourceManager.GetString("accInterestIntMoveNotFoundCreateNewQuest", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Vrácení úroků.
        /// </summary>
        public static string accountInterestIntMoveSubjectCredit
        {
            get
            {
                return ResourceManager.GetString("accountInterestIntMoveSubjectCredit", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Úroky z prodlení.
        /// </summary>
        public static string accountInterestIntMoveSubjectDebit
        {
            get
            {
                return ResourceManager.GetString("accountInterestIntMoveSubjectDebit", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Pro vybraný uživatelský účet budou nejprve smazány všechny vnitřní pohyby, na které se váže úrok z prodlení. Teprve poté bude aktualizován úrok z prodlení a vygenerovány nové vnitřní pohyby. Pokračovat?.
        /// </summary>
        public static string accountInterestRefreshInternalMovesQuestion
        {
            get
            {
                return ResourceManager.GetString("accountInterestRefreshInternalMovesQuestion", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Označení.
        /// </summary>
        public static string AccountName
        {
            get
            {
                return ResourceManager.GetString("AccountName", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný vzletů / přistání.
        /// </summary>
        public static string acroAbbrevitation
        {
            get
            {
                return ResourceManager.GetString("acroAbbrevitation", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný <?xml version=&quot;1.0&quot; encoding=&quot;utf-8&quot;?&gt;
        ///&lt;Report xmlns=&quot;http://schemas.microsoft.com/rdlc/2005/01/reportdefinition&quot;&gt;
        ///  &lt;EmbeddedImages&gt;
        ///    &lt;EmbeddedImage Name=&quot;FAC&quot;&gt;
        ///      &lt;ImageData&gt;iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAABHNCSVQICAgIfAhkiAAAAwFJREFUOI21lN1P00Acxo8VqUGMySjjRbtIJANfPhbZiDLGFpKNaRz+KxazYVkEkcjwxgsW8AK23Xi39/9/zjnSsbXT0Ie05/weP9OTcw6AEEKAcw6JRAJcLhcwiqIAyefzYJpm5C8ASqUS4DgOMMMwQITDYeA4Dh6eMAxnP47jg6IokRZsNpvgdrsFz11vwL+7gJHxEZBliQ9iJifY7ekECcfo9KXNMAwQbrd7YE7F38Qe2GpVsCwLVpHaIrZlQZIkMEZJEHCMMjKfISYICAREpDMZPsbjCjiZ9CNNu1weWK1VYRgmSGKaECSp3TEy8/Cf8aMscTF7N47Xy0tnxTXZbVXhcTthGAYIr9c7xALfvmPxQwF6vQ4AIJPJDD3DenqC7a1NyPJBC7A7HPB6vdy6fvUKyqUSLl++1CvVahWUyyWgaRqJREIQ1Ypsfq3D+hSP9aVFLC8uwr8wzz9fOp0GTdMARak9n5h3PDg4ED0zum6xEIly81oohKBp2IeHw8N04RgW3BEEAEB4PJ5XUGoBvV7HW2QFFEVpp45CodC2qOappGttjWNZ5vdxKHV29uJ2u8MasdG+qampeywWuz2MsCdj3VePp9TSsCwLBEVR2N3dhU35uWGxWOBwOPjWcDjMm/80PYNkMoGjusGb/bIsE6wsy6WRkZGw3W4PDw4OnJVKBfB6vahUKsLg4CDYbDbQer3e0Ov1zVar1Wi1Wg2GYVCtVvH+3Tv4fD4BAARBoOvq6q6iKIppmtIfb5kAZmZnwfM8+L6HKIpot9uBEEIM3AOapl0URbn+xxdBkqRDQRBkURQlURRBEAQYhoFpmrDZbD/Xo2vqD5F9CwcAAAAASUVORK5CYII=
        ///      &lt;/ImageData&gt;
        ///    &lt;/EmbeddedImage&gt;
        ///  &lt;/EmbeddedImages&gt;
        ///  &lt;Body&gt;
        ///    &lt;ReportItems&gt;
        ///      &lt;Table Name=&quot;Table2&quot;&gt;
        ///        &lt;DataSetName&gt;CAMOreport&lt;/DataSetName&gt;
        ///        &lt;NoRows&gt;V daném časovém období nebyly nalezeny požadované údaje.&lt;/NoRows&gt;
        ///        &lt;TableColumns&gt;
        ///          &lt;TableColumn&gt;
        ///            &lt;Width&gt;5.59099in&lt;/Width&gt;
        ///          &lt;/TableColumn&gt;
        ///          &lt;TableColumn&gt;
        ///            &lt;Width&gt;1.63541in&lt;/Width&gt;
        ///          &lt;/TableColumn&gt;
        ///          &lt;TableColumn&gt;
        ///            &lt;Width&gt;9.33333in&lt;/Width&gt;
        ///          &lt;/TableColumn&gt;
        ///        &lt;/TableColumns&gt;
        ///        &lt;Header&gt;
        ///          &lt;TableRows&gt;
        ///            &lt;TableRo [zkráceno uvnitř řetězce]&quot;;.
        /// </summary>
        public static string aggLimitsOperatorReportBody
        {
            get
            {
                return ResourceManager.GetString("aggLimitsOperatorReportBody", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Pravidelné hlášení.
        /// </summary>
        public static string aggLimitsOperatorReportSubject
        {
            get
            {
                return ResourceManager.GetString("aggLimitsOperatorReportSubject", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Airframe.
        /// </summary>
        public static string aggNameAirframe
        {
            get
            {
                return ResourceManager.GetString("aggNameAirframe", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Engine.
        /// </summary>
        public static string aggNameEngine
        {
            get
            {
                return ResourceManager.GetString("aggNameEngine", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Engine (left).
        /// </summary>
        public static string aggNameLeftEngine
        {
            get
            {
                return ResourceManager.GetString("aggNameLeftEngine", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Propeller (left).
        /// </summary>
        public static string aggNameLeftPropeller
        {
            get
            {
                return ResourceManager.GetString("aggNameLeftPropeller", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Propeller.
        /// </summary>
        public static string aggNamePropeller
        {
            get
            {
                return ResourceManager.GetString("aggNamePropeller", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Engine (right).
        /// </summary>
        public static string aggNameRightEngine
        {
            get
            {
                return ResourceManager.GetString("aggNameRightEngine", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Propeller (right).
        /// </summary>
        public static string aggNameRightPropeller
        {
            get
            {
                return ResourceManager.GetString("aggNameRightPropeller", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný ParentNodeID je prázdná, ParentNode není součástí souhrnné položky.
        /// </summary>
        public static string aggNoParentId_tt_body
        {
            get
            {
                return ResourceManager.GetString("aggNoParentId_tt_body", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný ParentNode není součástí souhrnné komponenty.
        /// </summary>
        public static string aggNoParentId_tt_title
        {
            get
            {
                return ResourceManager.GetString("aggNoParentId_tt_title", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Engine.
        /// </summary>
        public static string aggTitleEngine
        {
            get
            {
                return ResourceManager.GetString("aggTitleEngine", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Engine (left).
        /// </summary>
        public static string aggTitleLeftEngine
        {
            get
            {
                return ResourceManager.GetString("aggTitleLeftEngine", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Propeller (left).
        /// </summary>
        public static string aggTitleLeftPropeller
        {
            get
            {
                return ResourceManager.GetString("aggTitleLeftPropeller", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Propeller.
        /// </summary>
        public static string aggTitlePropeller
        {
            get
            {
                return ResourceManager.GetString("aggTitlePropeller", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Engine (right).
        /// </summary>
        public static string aggTitleRightEngine
        {
            get
            {
                return ResourceManager.GetString("aggTitleRightEngine", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Propeller (right).
        /// </summary>
        public static string aggTitleRightPropeller
        {
            get
            {
                return ResourceManager.GetString("aggTitleRightPropeller", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Typ.
        /// </summary>
        public static string AirplaneTypeID
        {
            get
            {
                return ResourceManager.GetString("AirplaneTypeID", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Specifikace.
        /// </summary>
        public static string AirplaneTypeSpec
        {
            get
            {
                return ResourceManager.GetString("AirplaneTypeSpec", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Konečný stav.
        /// </summary>
        public static string AmountActual
        {
            get
            {
                return ResourceManager.GetString("AmountActual", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Počáteční stav.
        /// </summary>
        public static string AmountInitial
        {
            get
            {
                return ResourceManager.GetString("AmountInitial", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Datum narození.
        /// </summary>
        public static string BirthDate
        {
            get
            {
                return ResourceManager.GetString("BirthDate", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Místo narození.
        /// </summary>
        public static string BirthPlace
        {
            get
            {
                return ResourceManager.GetString("BirthPlace", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Health Care Company &lt;Health Care Company/SMTP:sro [Owner/Operator] &lt;Health Care Comany/SMTP:sro [CAMO/Method II] V IR letounu:.
        /// </summary>
        public static string camoEmailSubject
        {
            get
            {
                return ResourceManager.GetString("camoEmailSubject", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Organizace údržby.
        /// </summary>
        public static string CamoOrgID
        {
            get
            {
                return ResourceManager.GetString("CamoOrgID", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Označuje účet, který nemá být sledován pro přijímání mailů, a pro nějž není zobrazováno varovné hlášení v panelu účtu.
        /// </summary>
        public static string chkAccountNoWatch_tt_body
        {
            get
            {
                return ResourceManager.GetString("chkAccountNoWatch_tt_body", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Účet není sledován.
        /// </summary>
        public static string chkAccountNoWatch_tt_title
        {
            get
            {
                return ResourceManager.GetString("chkAccountNoWatch_tt_title", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Licence nejsou sledovány.
        /// </summary>
        public static string chkPeopleNoWatchLicences_tt_body
        {
            get
            {
                return ResourceManager.GetString("chkPeopleNoWatchLicences_tt_body", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Indikuje, zda u dané osoby je hlídána platnost licencí.
        /// </summary>
        public static string chkPeopleNoWatchLicences_tt_title
        {
            get
            {
                return ResourceManager.GetString("chkPeopleNoWatchLicences_tt_title", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Možný zdroj.
        /// </summary>
        public static string col_fuelStockSupplyID {
            get {
                return ResourceManager.GetString("col_fuelStockSupplyID", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Blok?.
        /// </summary>
        public static string col_isBlockPrice {
            get {
                return ResourceManager.GetString("col_isBlockPrice", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Povolen přístup do IS.
        /// </summary>
        public static string colIsFooAccess
        {
            get
            {
                return ResourceManager.GetString("colIsFooAccess", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Označení.
        /// </summary>
        public static string colTitle
        {
            get
            {
                return ResourceManager.GetString("colTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Limit push.
        /// </summary>
        public static string CreditLimit
        {
            get
            {
                return ResourceManager.GetString("CreditLimit", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Úroková sazba (v%) pro PUS.
        /// </summary>
        public static string CreditYearRate
        {
            get
            {
                return ResourceManager.GetString("CreditYearRate", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný IČO [CZ].
        /// </summary>
        public static string CRSMS
        {
            get
            {
                return ResourceManager.GetString("CRSMS", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Limit pull.
        /// </summary>
        public static string DebitLimit
        {
            get
            {
                return ResourceManager.GetString("DebitLimit", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Úroková sazba (v%) pro PUU.
        /// </summary>
        public static string DebitYearRate
        {
            get
            {
                return ResourceManager.GetString("DebitYearRate", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný DIC [CZ, SK].
        /// </summary>
        public static string DIC
        {
            get
            {
                return ResourceManager.GetString("DIC", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Zachovávat osobní doklady u vyúčtování.
        /// </summary>
        public static string DocumentationHolder
        {
            get
            {
                return ResourceManager.GetString("DocumentationHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Zaměstnavatel.
        /// </summary>
        public static string EmployerName
        {
            get
            {
                return ResourceManager.GetString("EmployerName", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Telefon do kanceláře.
        /// </summary>
        public static string EmployerPhone
        {
            get
            {
                return ResourceManager.GetString("EmployerPhone", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Mobil.
        /// </summary>
        public static string EmployerPhone2
        {
            get
            {
                return ResourceManager.GetString("EmployerPhone2", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Doklad s datem k:.
        /// </summary>
        public static string EndingDocument
        {
            get
            {
                return ResourceManager.GetString("EndingDocument", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Poznámka k motoru 1.
        /// </summary>
        public static string Engine1Note
        {
            get
            {
                return ResourceManager.GetString("Engine1Note", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Motor 1 - typ.
        /// </summary>
        public static string Engine1Type
        {
            get
            {
                return ResourceManager.GetString("Engine1Type", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Motor 1 - přiděleno.
        /// </summary>
        public static string Engine1Year
        {
            get
            {
                return ResourceManager.GetString("Engine1Year", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Poznámka k motoru 2.
        /// </summary>
        public static string Engine2Note
        {
            get
            {
                return ResourceManager.GetString("Engine2Note", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Motor 2 - typ.
        /// </summary>
        public static string Engine2Type
        {
            get
            {
                return ResourceManager.GetString("Engine2Type", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Motor 2 - přiděleno.
        /// </summary>
        public static string Engine2Year
        {
            get
            {
                return ResourceManager.GetString("Engine2Year", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Vyplňte název účtu..
        /// </summary>
        public static string err_accountName {
            get {
                return ResourceManager.GetString("err_accountName", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Toto letiště již v seznamu existuje, opravte své zadání..
        /// </summary>
        public static string err_aerodromeIsInserted {
            get {
                return ResourceManager.GetString("err_aerodromeIsInserted", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný LTB.
        /// </summary>
        public static string err_airplane_tlbPrefix
        {
            get
            {
                return ResourceManager.GetString("err_airplane_tlbPrefix", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Neplatný identifikátor objektu letadlo: {0}..
        /// </summary>
        public static string err_airplaneNotFound
        {
            get
            {
                return ResourceManager.GetString("err_airplaneNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Individuální ceník zadaného letadla již přiřazen je! Můžete editovat pouze data individuálního tarifu..
        /// </summary>
        public static string err_airplaneTarrifDuplicated
        {
            get
            {
                return ResourceManager.GetString("err_airplaneTarrifDuplicated", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Souhrnnou položku není možné provést, neboť periody která přesahují ke stavu účtu nejsou dokončeny.
        ///
        ///Tyto periody jsou:
        ///
        ///{0}.
        /// </summary>
        public static string err_cannotExecuteAggregate_periodsExhosted
        {
            get
            {
                return ResourceManager.GetString("err_cannotExecuteAggregate_periodsExhosted", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Organizace s tímto kódem ceníku již existuje, opravte své zadání..
        /// </summary>
        public static string err_duplicateTariffCode {
            get {
                return ResourceManager.GetString("err_duplicateTariffCode", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Není vyplněn kód letiště..
        /// </summary>
        public static string err_insertAerodromeCode
        {
            get
            {
                return ResourceManager.GetString("err_insertAerodromeCode", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný nestanovena, neboť letadlový ceník / závitkový zdroj s takovým kódem již byl dříve nastaven. Ponechte týmž..
        /// </summary>
        public static string err_instrCertAlreadyAssigned
        {
            get
            {
                return ResourceManager.GetString("err_instrCertAlreadyAssigned", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný nelze změnit, neboť letadlový ceník / závitkový zdroj s tímto kódem je u jiných záznamů o instruktorech nastaven!.
        /// </summary>
        public static string err_instrCertIsUsed
        {
            get
            {
                return ResourceManager.GetString("err_instrCertIsUsed", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný VALID="NIC" je zakázáno pokud je zadán datem do některé ze složek.
        /// </summary>
        public static string err_licenseQualificationSetValidTo
        {
            get
            {
                return ResourceManager.GetString("err_licenseQualificationSetValidTo", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Nenastaven kód ceníku..
        /// </summary>
        public static string err_noTariffCode {
            get {
                return ResourceManager.GetString("err_noTariffCode", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Neplatný identifikátor objektu organizace: {0}..
        /// </summary>
        public static string err_orgNotFound
        {
            get
            {
                return ResourceManager.GetString("err_orgNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Váha pro výšku {0} m již v parašutistickém výškovém ceníku existuje.
        ///
        ///Upravte prosím zadanou výšku..
        /// </summary>
        public static string err_paraItemDuplicitHeight {
            get {
                return ResourceManager.GetString("err_paraItemDuplicitHeight", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Není nastaven účet, jehož se dvojice týká!.
        /// </summary>
        public static string err_relatedAccounts_setAccount
        {
            get
            {
                return ResourceManager.GetString("err_relatedAccounts_setAccount", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Požadovaný účet již v seznamu je zařazen; nelze jej vložit znovu..
        /// </summary>
        public static string err_relatedAccoutns_accountAlreadyIncluded
        {
            get
            {
                return ResourceManager.GetString("err_relatedAccoutns_accountAlreadyIncluded", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Není vybráno letadlo!.
        /// </summary>
        public static string err_selectAirplane {
            get {
                return ResourceManager.GetString("err_selectAirplane", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Ceník s kódem &lt;{0}&gt; na aerodromu &lt;{1}&gt; platný v období {2} v seznamu nalezen nebyl.
        ///
        ///Vyberte jiný záznam..
        /// </summary>
        public static string err_selectTariff {
            get {
                return ResourceManager.GetString("err_selectTariff", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Chybně nastaven typ letadla (ani jedna z hodnot IsGlider, IsAirplane, IsPara nobyla vybrána)!.
        /// </summary>
        public static string err_setAirplaneType
        {
            get
            {
                return ResourceManager.GetString("err_setAirplaneType", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Údaj Hodin je hodnota povinná, neboť platí, že: _AMOUNT="0".
        /// </summary>
        public static string err_SetInitialStateHours
        {
            get
            {
                return ResourceManager.GetString("err_SetInitialStateHours", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Údaj &quot;Vztažen k&quot; je hodnota povinná, neboť platí, že: _RELATEDTO="NIC".
        /// </summary>
        public static string err_SetInitialStateRelatedTo
        {
            get
            {
                return ResourceManager.GetString("err_SetInitialStateRelatedTo", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Není vyplněn název organizace..
        /// </summary>
        public static string err_setOrganizationName
        {
            get
            {
                return ResourceManager.GetString("err_setOrganizationName", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Není vyplněn registrační znak..
        /// </summary>
        public static string err_setRegistration {
            get {
                return ResourceManager.GetString("err_setRegistration", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Jestliže je požadováno platba za vzlety, je povinné vyplnit počáteční stav jejich počtu..
        /// </summary>
        public static string err_SetTakeoffCount
        {
            get
            {
                return ResourceManager.GetString("err_SetTakeoffCount", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Není vyplněn platný email pro rozesílání vyúčtování údržby vybrané organizace..
        /// </summary>
        public static string err_setValidCamoEmailToOrg
        {
            get
            {
                return ResourceManager.GetString("err_setValidCamoEmailToOrg", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Není vyplněn platný email pro přístup do IS..
        /// </summary>
        public static string error_fooAccessEmail {
            get {
                return ResourceManager.GetString("error_fooAccessEmail", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Email je již u někoho jiného zaveden..
        /// </summary>
        public static string error_fooAccessEmailDuplicity {
            get {
                return ResourceManager.GetString("error_fooAccessEmailDuplicity", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Není vyplněno jméno osoby..
        /// </summary>
        public static string error_setFirstName {
            get {
                return ResourceManager.GetString("error_setFirstName", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Není vyplněn index v rámci organizace..
        /// </summary>
        public static string error_setIndex
        {
            get
            {
                return ResourceManager.GetString("error_setIndex", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Není vyplněno příjmení osoby..
        /// </summary>
        public static string error_setLastName {
            get {
                return ResourceManager.GetString("error_setLastName", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný LČH.
        /// </summary>
        public static string FlightTimeInitStateAbb
        {
            get
            {
                return ResourceManager.GetString("FlightTimeInitStateAbb", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Admin kalendář.
        /// </summary>
        public static string FooAdminCalendar
        {
            get
            {
                return ResourceManager.GetString("FooAdminCalendar", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Admin objednávky.
        /// </summary>
        public static string FooAdminOrders
        {
            get
            {
                return ResourceManager.GetString("FooAdminOrders", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Osoba pracuje pro tuto organizaci.
        /// </summary>
        public static string FooForOrganization
        {
            get
            {
                return ResourceManager.GetString("FooForOrganization", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Mimořádné akce.
        /// </summary>
        public static string FooGenericEvents
        {
            get
            {
                return ResourceManager.GetString("FooGenericEvents", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Je instruktor.
        /// </summary>
        public static string FooIsInstructor
        {
            get
            {
                return ResourceManager.GetString("FooIsInstructor", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Je zprostředkovatel.
        /// </summary>
        public static string FooIsMediator
        {
            get
            {
                return ResourceManager.GetString("FooIsMediator", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Přihlašovací identifikátor.
        /// </summary>
        public static string FooLoginName
        {
            get
            {
                return ResourceManager.GetString("FooLoginName", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Aktualizace zpráv.
        /// </summary>
        public static string FooMessages
        {
            get
            {
                return ResourceManager.GetString("FooMessages", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Objednávky.
        /// </summary>
        public static string FooOrders
        {
            get
            {
                return ResourceManager.GetString("FooOrders", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Má přístup do letové knihy.
        /// </summary>
        public static string FooTlb
        {
            get
            {
                return ResourceManager.GetString("FooTlb", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Aktualizovat i již minulé faktury?.
        /// </summary>
        public static string FuelCharges_runQuestion_text {
            get {
                return ResourceManager.GetString("FuelCharges_runQuestion_text", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Aktualizace fakturací za pohonné hmoty.
        /// </summary>
        public static string FuelCharges_runQuestion_title {
            get {
                return ResourceManager.GetString("FuelCharges_runQuestion_title", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Ceník fakturace za pohonné hmoty v této kombinaci letadla a organizace
        ///nebyl nalezen.
        ///
        ///Nejdřív založte dané fSurcharge.
        /// </summary>
        public static string FuelCharges_tariff_text {
            get {
                return ResourceManager.GetString("FuelCharges_tariff_text", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Ceník fakturace pohonných hmot.
        /// </summary>
        public static string FuelCharges_tariff_title {
            get {
                return ResourceManager.GetString("FuelCharges_tariff_title", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Toto je doplatek za pohonné bydny určené manipulační organizací letadlu.
        ///
        ///V zadání jsou absolutní hodnoty.
        /// </summary>
        public static string FuelCharges_tt_text {
            get {
                return ResourceManager.GetString("FuelCharges_tt_text", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Fakturováno z PHM.
        /// </summary>
        public static string FuelCharges_tt_title {
            get {
                return ResourceManager.GetString("FuelCharges_tt_title", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Spotřeba PHM.
        /// </summary>
        public static string FuelConsumption
        {
            get
            {
                return ResourceManager.GetString("FuelConsumption", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Identifikační číslo organizace [CZ, SK].
        /// </summary>
        public static string ICO
        {
            get
            {
                return ResourceManager.GetString("ICO", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Číslo dokladu.
        /// </summary>
        public static string InsertDocument
        {
            get
            {
                return ResourceManager.GetString("InsertDocument", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Odměna instruktora za let na motorové klouzadlo (věžová výhrada).
        /// </summary>
        public static string instructorReward_engineBook_tt_body
        {
            get
            {
                return ResourceManager.GetString("instructorReward_engineBook_tt_body", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Motorový let.
        /// </summary>
        public static string instructorReward_engineBook_tt_title
        {
            get
            {
                return ResourceManager.GetString("instructorReward_engineBook_tt_title", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Odměna instruktora za let na kluzák (věžová výhrada).
        /// </summary>
        public static string instructorReward_gliderBook_tt_body
        {
            get
            {
                return ResourceManager.GetString("instructorReward_gliderBook_tt_body", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Let na kluzáku.
        /// </summary>
        public static string instructorReward_gliderBook_tt_title
        {
            get
            {
                return ResourceManager.GetString("instructorReward_gliderBook_tt_title", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Číslo v rámci OD.
        /// </summary>
        public static string InternalDocNumberCredit
        {
            get
            {
                return ResourceManager.GetString("InternalDocNumberCredit", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Číslo v rámci OD.
        /// </summary>
        public static string InternalDocNumberDebit
        {
            get
            {
                return ResourceManager.GetString("InternalDocNumberDebit", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Letadlo.
        /// </summary>
        public static string IsAirplane
        {
            get
            {
                return ResourceManager.GetString("IsAirplane", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Numerické doklady pro motory.
        /// </summary>
        public static string IsEngineBookInDecNumbers
        {
            get
            {
                return ResourceManager.GetString("IsEngineBookInDecNumbers", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Člen.
        /// </summary>
        public static string IsMember
        {
            get
            {
                return ResourceManager.GetString("IsMember", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný On-line.
        /// </summary>
        public static string IsOnlineColumn
        {
            get
            {
                return ResourceManager.GetString("IsOnlineColumn", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Organizace.
        /// </summary>
        public static string IsOrganization
        {
            get
            {
                return ResourceManager.GetString("IsOrganization", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Ostatní.
        /// </summary>
        public static string IsOther
        {
            get
            {
                return ResourceManager.GetString("IsOther", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Osoba.
        /// </summary>
        public static string IsPeople
        {
            get
            {
                return ResourceManager.GetString("IsPeople", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Numerické doklady pro vrtule.
        /// </summary>
        public static string IsPropBookInDecNumber
        {
            get
            {
                return ResourceManager.GetString("IsPropBookInDecNumber", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Poslední synchronizace s CAMO systémem.
        /// </summary>
        public static string LastCamoImport
        {
            get
            {
                return ResourceManager.GetString("LastCamoImport", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Forma finanční výpomoci.
        /// </summary>
        public static string LeasingKindID
        {
            get
            {
                return ResourceManager.GetString("LeasingKindID", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Organizace poskytující finanční výpomoc.
        /// </summary>
        public static string LessorID
        {
            get
            {
                return ResourceManager.GetString("LessorID", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Licence mechanika.
        /// </summary>
        public static string LicenseOfMechanic
        {
            get
            {
                return ResourceManager.GetString("LicenseOfMechanic", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Licence pilota.
        /// </summary>
        public static string LicenseOfPilot
        {
            get
            {
                return ResourceManager.GetString("LicenseOfPilot", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Reference plánu údržby.
        /// </summary>
        public static string MaintenanceProgramNumber
        {
            get
            {
                return ResourceManager.GetString("MaintenanceProgramNumber", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Rok prvního zápisu.
        /// </summary>
        public static string ManufactureYear
        {
            get
            {
                return ResourceManager.GetString("ManufactureYear", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Organizace je účtařem.
        /// </summary>
        public static string membership_name {
            get {
                return ResourceManager.GetString("membership_name", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Kód členského ceníku.
        /// </summary>
        public static string MemberTariffCode
        {
            get
            {
                return ResourceManager.GetString("MemberTariffCode", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný &lt;html&gt;Chybějící let od &lt;b&gt;{0}&lt;/b&gt; do &lt;b&gt;{1}&lt;/b&gt;.&lt;/html&gt;.
        /// </summary>
        public static string MissingFlightTime_toHtml {
            get {
                return ResourceManager.GetString("MissingFlightTime_toHtml", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný &lt;html&gt;Chybějící startu od &lt;b&gt;{0}&lt;/b&gt; do &lt;b&gt;{1}&lt;/b&gt;.&lt;/html&gt;.
        /// </summary>
        public static string MissingLandingsCount_toHtml {
            get {
                return ResourceManager.GetString("MissingLandingsCount_toHtml", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Vybrané účty pány a volnýce nelze smazat, neboť jsou utkvěny defaultně pro tarifní zúčtování, respektive jsou uvedeny v kombinaci příslušnosti organizace k účtu: nejprve se jejich kombinace smažou definitivně a teprve poté se tyto účty zkouší smazat dvakrát. Proveďte operaci znovu.
        /// </summary>
        public static string msg_accountIsUsed
        {
            get
            {
                return ResourceManager.GetString("msg_accountIsUsed", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Úpravy byly uloženy. Kompletní kontrola bude v budoucnu provedena automaticky..
        /// </summary>
        public static string msg_aggregateCheckComplete
        {
            get
            {
                return ResourceManager.GetString("msg_aggregateCheckComplete", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Vybraná letadla nelze smazat, neboť jsou použita pro tarifní zúčtování.
        ///
        ///Jsou to tato letadla:
        ///
        ///{0}.
        /// </summary>
        public static string msg_airplaneIsUsed {
            get {
                return ResourceManager.GetString("msg_airplaneIsUsed", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Údaje byly úspěšně anonymizovány.
        ///Jméno organizace: {0}.
        ///ICO: {1}.
        ///Email: {2}..
        /// </summary>
        public static string msg_annonymizeOrg {
            get {
                return ResourceManager.GetString("msg_annonymizeOrg", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Údaje byly úspěšně anonymizovány.
        ///Jméno osoby: {0}.
        ///Login jméno: {1}.
        ///Email: {2}..
        /// </summary>
        public static string msg_annonymizePeople {
            get {
                return ResourceManager.GetString("msg_annonymizePeople", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Individuální ceníková položka s kódem pro výškovou položku {0} již v Parachute tarifu existuje.
        ///
        ///Upravte zadaný výškový kód..
        /// </summary>
        public static string msg_delAirplaneParaTariff
        {
            get
            {
                return ResourceManager.GetString("msg_delAirplaneParaTariff", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Vybrané individuální ceníky upravené pro konkrétní osobu s ICO: {0} nelze smazat, neboť jsou použity pro tarifní zúčtování.
        ///
        ///Jsou to tyto ceníky:
        ///
        ///{1}.
        /// </summary>
        public static string msg_DeleteAirplaneTariff
        {
            get
            {
                return ResourceManager.GetString("msg_DeleteAirplaneTariff", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Vybrané osobní licence {0} nelze smazat, neboť jsou použity u letadlových závitků.
        ///
        ///Jsou to letadla:
        ///
        ///{1}.
        /// </summary>
        public static string msg_DeletePeopleLicence
        {
            get
            {
                return ResourceManager.GetString("msg_DeletePeopleLicence", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Stavový otisk není možné smazat, neboť jsou nastaveny v  již provedených souhrným položkám..
        /// </summary>
        public static string msg_initStateUsedByAggregates {
            get {
                return ResourceManager.GetString("msg_initStateUsedByAggregates", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Není vybráno letadlo!.
        /// </summary>
        public static string msg_selectAirplane
        {
            get
            {
                return ResourceManager.GetString("msg_selectAirplane", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Není vybráno jedno jediné letadlo; operace je proveditelná až poté..
        /// </summary>
        public static string msg_selectOnlyOneAirplane
        {
            get
            {
                return ResourceManager.GetString("msg_selectOnlyOneAirplane", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Hmotnostní nastavení nebylo pro dané letadlo definováno..
        /// </summary>
        public static string msg_wbNotDefinedForAircraft
        {
            get
            {
                return ResourceManager.GetString("msg_wbNotDefinedForAircraft", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Hmotnostní nastavení je platné a bylo úspěšně uloženo.&quot;;.
        /// </summary>
        public static string msg_wbSavedSuccessfully
        {
            get
            {
                return ResourceManager.GetString("msg_wbSavedSuccessfully", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Jeden z vybraných uživatelských účtů obsahuje pohyby z jiného účetního roku a proto nemůže být automaticky propojen s pokladním účtem.
        ///
        ///K dispozici je manuální převod v jednom a v druhém směru. Orientaci pak pomůže skladba řádků v detailu.
        ///
        ///Pro použití propojení je tu na výběr z těchto vybraných účtů:.
        /// </summary>
        public static string msg_workActivityContainsRecordsForAccountYear
        {
            get
            {
                return ResourceManager.GetString("msg_workActivityContainsRecordsForAccountYear", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Neposlalo emial s hlášením {0} organizaci {1}, neboť není zadána žádná adresa..
        /// </summary>
        public static string noCamoWarning {
            get {
                return ResourceManager.GetString("noCamoWarning", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Poznámka.
        /// </summary>
        public static string Note {
            get {
                return ResourceManager.GetString("Note", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Není sledován.
        /// </summary>
        public static string NoWatch
        {
            get
            {
                return ResourceManager.GetString("NoWatch", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Neposlal se mail s hlášením {0} organizaci {1}, přestože je zde vyplněna jedna z mailových adresa: &lt;{2}&gt;. Operace nebude opakována..
        /// </summary>
        public static string onlyOneCamoWarning {
            get {
                return ResourceManager.GetString("onlyOneCamoWarning", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Organizace provozující.
        /// </summary>
        public static string OperatorOrgID
        {
            get
            {
                return ResourceManager.GetString("OperatorOrgID", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Jméno organizace.
        /// </summary>
        public static string OrganizationName
        {
            get
            {
                return ResourceManager.GetString("OrganizationName", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Leasingová společnost.
        /// </summary>
        public static string OrgLessorID
        {
            get
            {
                return ResourceManager.GetString("OrgLessorID", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Organizace vlastnící.
        /// </summary>
        public static string OwnerOrgID
        {
            get
            {
                return ResourceManager.GetString("OwnerOrgID", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Parašutistický instruktor nebo je kluzákem tažený někoho někam (věžová výhrada).
        /// </summary>
        public static string paraPilotReward_tt_body
        {
            get
            {
                return ResourceManager.GetString("paraPilotReward_tt_body", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Kluzáková činnost.
        /// </summary>
        public static string paraPilotReward_tt_title
        {
            get
            {
                return ResourceManager.GetString("paraPilotReward_tt_title", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný InheritID je určeno z jinud udržovaného ceníku.
        /// </summary>
        public static string ParaPriceListTariffCode
        {
            get
            {
                return ResourceManager.GetString("ParaPriceListTariffCode", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Ceníkový kód.
        /// </summary>
        public static string ParaTariffCode
        {
            get
            {
                return ResourceManager.GetString("ParaTariffCode", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Je nastaven ParaPriceList.
        /// </summary>
        public static string ParaUsePriceList
        {
            get
            {
                return ResourceManager.GetString("ParaUsePriceList", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Číslo průkazu.
        /// </summary>
        public static string PassportID
        {
            get
            {
                return ResourceManager.GetString("PassportID", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Uplácena za vzlety.
        /// </summary>
        public static string PayForFlights
        {
            get
            {
                return ResourceManager.GetString("PayForFlights", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Předplatba.
        /// </summary>
        public static string PayInAdvance
        {
            get
            {
                return ResourceManager.GetString("PayInAdvance", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Rodné číslo.
        /// </summary>
        public static string PersonalID
        {
            get
            {
                return ResourceManager.GetString("PersonalID", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Odměna pilota za let na motorové klouzadlo (věžová výhrada).
        /// </summary>
        public static string pilotReward_engineBook_tt_body
        {
            get
            {
                return ResourceManager.GetString("pilotReward_engineBook_tt_body", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Motorový let.
        /// </summary>
        public static string pilotReward_engineBook_tt_title
        {
            get
            {
                return ResourceManager.GetString("pilotReward_engineBook_tt_title", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Odměna pilota za let na kluzák (věžová výhrada).
        /// </summary>
        public static string pilotReward_gliderBook_tt_body
        {
            get
            {
                return ResourceManager.GetString("pilotReward_gliderBook_tt_body", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Let na kluzáku.
        /// </summary>
        public static string pilotReward_gliderBook_tt_title
        {
            get
            {
                return ResourceManager.GetString("pilotReward_gliderBook_tt_title", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Profesní oprávnění (římskými číslici).
        /// </summary>
        public static string Profession
        {
            get
            {
                return ResourceManager.GetString("Profession", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Poznámka k vrtuli 1.
        /// </summary>
        public static string Prop1Note
        {
            get
            {
                return ResourceManager.GetString("Prop1Note", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Vrtule 1 - typ.
        /// </summary>
        public static string Prop1Type
        {
            get
            {
                return ResourceManager.GetString("Prop1Type", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Vrtule 1 - přiděleno.
        /// </summary>
        public static string Prop1Year
        {
            get
            {
                return ResourceManager.GetString("Prop1Year", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Poznámka k vrtuli 2.
        /// </summary>
        public static string Prop2Note
        {
            get
            {
                return ResourceManager.GetString("Prop2Note", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Vrtule 1 - typ.
        /// </summary>
        public static string Prop2Type
        {
            get
            {
                return ResourceManager.GetString("Prop2Type", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Vrtule 2 - přiděleno.
        /// </summary>
        public static string Prop2Year
        {
            get
            {
                return ResourceManager.GetString("Prop2Year", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný &lt;html&gt;Podmínka je platná až do &lt;b&gt;{0}&lt;/b&gt;..
        /// </summary>
        public static string QualificationConditionIsValid_toHtml {
            get {
                return ResourceManager.GetString("QualificationConditionIsValid_toHtml", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný &lt;html&gt;Podmínka je platná do &lt;b&gt;{0}&lt;/b&gt;.
        /// </summary>
        public static string QualificationConditionValidTo_toHtml {
            get {
                return ResourceManager.GetString("QualificationConditionValidTo_toHtml", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný &lt;html&gt;&lt;font color=&quot;gray&quot;&gt;Typ letadla je nastaven na volno&lt;/font&gt; neboť jej nezadáte v šabloně letového pravidla&lt;/html&gt;.
        /// </summary>
        public static string QualificationFlagChecker_toHtml_airplane {
            get {
                return ResourceManager.GetString("QualificationFlagChecker_toHtml_airplane", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný &lt;html&gt;&lt;font color=&quot;gray&quot;&gt;Třída loletadla je nastavena na volno&lt;/font&gt; neboť jej nezadáte v šabloně letového pravidla&lt;/html&gt;.
        /// </summary>
        public static string QualificationFlagChecker_toHtml_airplaneClass {
            get {
                return ResourceManager.GetString("QualificationFlagChecker_toHtml_airplaneClass", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný &lt;html&gt;&lt;font color=&quot;gray&quot;&gt;Typ konstrukce je nastaven na volno&lt;/font&gt; neboť jej nezadáte v šabloně letového pravidla&lt;/html&gt;.
        /// </summary>
        public static string QualificationFlagChecker_toHtml_airplaneKind {
            get {
                return ResourceManager.GetString("QualificationFlagChecker_toHtml_airplaneKind", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný &lt;html&gt;&lt;font color=&quot;gray&quot;&gt;Typ letadla je nastaven na volno&lt;/font&gt; neboť jej nezadáte v šabloně letového pravidla&lt;/html&gt;.
        /// </summary>
        public static string QualificationFlagChecker_toHtml_airplaneType {
            get {
                return ResourceManager.GetString("QualificationFlagChecker_toHtml_airplaneType", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Omezení v rámci tabulky ďródel letové aktivity
        ///: FLIGHTFLAG = &lt;html&gt;&lt;font color=&quot;gray&quot;&gt;nastaveno na volno&lt;/font&gt; neboť není zadáno v šabloně letového pravidla&lt;/html&gt;.
        /// </summary>
        public static string QualificationFlagChecker_toHtml_flightFlag {
            get {
                return ResourceManager.GetString("QualificationFlagChecker_toHtml_flightFlag", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Omezení v rámci údaje o čase letu
        ///: FLIGHTTIME = &lt;html&gt;&lt;font color=&quot;gray&quot;&gt;nastaveno na volno&lt;/font&gt; neboť není zadáno v šabloně letového pravidla&lt;/html&gt;.
        /// </summary>
        public static string QualificationFlagChecker_toHtml_flightTime {
            get {
                return ResourceManager.GetString("QualificationFlagChecker_toHtml_flightTime", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Omezení v rámci údaje o počtu přistání
        ///: LANDINGS = &lt;html&gt;&lt;font color=&quot;gray&quot;&gt;nastaveno na volno&lt;/font&gt; neboť není zadáno v šabloně letového pravidla&lt;/html&gt;.
        /// </summary>
        public static string QualificationFlagChecker_toHtml_landings {
            get {
                return ResourceManager.GetString("QualificationFlagChecker_toHtml_landings", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný &lt;html&gt;&lt;font color=&quot;gray&quot;&gt;Nastavení prefixu na volno&lt;/font&gt; neboť jej nezadáte v šabloně letového pravidla&lt;/html&gt;.
        /// </summary>
        public static string QualificationFlagChecker_toHtml_prefix {
            get {
                return ResourceManager.GetString("QualificationFlagChecker_toHtml_prefix", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný &lt;html&gt;&lt;font color=&quot;gray&quot;&gt;Nastavení sufixu na volno&lt;/font&gt; neboť jej nezadáte v šabloně letového pravidla&lt;/html&gt;.
        /// </summary>
        public static string QualificationFlagChecker_toHtml_sufix {
            get {
                return ResourceManager.GetString("QualificationFlagChecker_toHtml_sufix", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný &lt;html&gt;&lt;font color=&quot;gray&quot;&gt;Nastavení metody vzletu na volno&lt;/font&gt; neboť jej nezadáte v šabloně letového pravidla&lt;/html&gt;.
        /// </summary>
        public static string QualificationFlagChecker_toHtml_takeoffMethod {
            get {
                return ResourceManager.GetString("QualificationFlagChecker_toHtml_takeoffMethod", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný &lt;html&gt;&lt;font color=&quot;gray&quot;&gt;Omezení v rámci údaje o čase letu nastaveno na volno&lt;/font&gt; neboť není zadáno v šabloně letového pravidla&lt;/html&gt;.
        /// </summary>
        public static string QualificationFlagChecker_toHtml_timePrefix {
            get {
                return ResourceManager.GetString("QualificationFlagChecker_toHtml_timePrefix", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný &lt;html&gt;Podmínka NENÍ platná.&lt;/html&gt;.
        /// </summary>
        public static string QualificationIsNotValid_toHtml {
            get {
                return ResourceManager.GetString("QualificationIsNotValid_toHtml", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný &lt;html&gt;Podmínka je platná do &lt;b&gt;{0}&lt;/b&gt;.&lt;/html&gt;.
        /// </summary>
        public static string QualificationIsValidTo_toHtml {
            get {
                return ResourceManager.GetString("QualificationIsValidTo_toHtml", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Z logickych opreátorů je zvolen operátor A A ZÁROVEŇ (AND).
        /// </summary>
        public static string QualificationLogicOperator_And_Name {
            get {
                return ResourceManager.GetString("QualificationLogicOperator_And_Name", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Z logickych opreátorů je zvolen operátor NEBO (OR).
        /// </summary>
        public static string QualificationLogicOperator_Or_Name {
            get {
                return ResourceManager.GetString("QualificationLogicOperator_Or_Name", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Neomezená práva na uvedená cvičení.
        /// </summary>
        public static string QualificationTypeNoRightRestriction {
            get {
                return ResourceManager.GetString("QualificationTypeNoRightRestriction", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Druh vztahu členstvím (příloha).
        /// </summary>
        public static string RelationTypeID
        {
            get
            {
                return ResourceManager.GetString("RelationTypeID", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Odesílá se souborem ve formátu MS Excel.

        ///Prosím, odpovězte potvrzením, že jste hlášení převzali a následně s ním pracujete.

        ///S pozdravem,
        ///
        ///Osoba: &lt;user&gt;
        ///Google:&lt;google&gt; &lt;phone&gt;
        ///5BHCCApp&lt;5BDVApp&gt;
        ///Česká republika.
        /// </summary>
        public static string reportCAMO_tt_body {
            get {
                return ResourceManager.GetString("reportCAMO_tt_body", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný

        ///Toto letadlo údržba prostřednictvím Vašeho systému zálohuje.
        ///Vaše letouny v systému LTB jsou zařazeny dle registračních značek: &lt;registration&gt; &lt;RE&gt; &lt;RE&gt;.
        ///
        ///PŘED POTVRZENÍM HLÁŠENÍ KONTAKTUJTE ÚŘEDNÍ OSOBU: &lt;CAA/CAA&gt; &lt;CAA/CAA&gt; &lt;CAA/CAA&gt;.
        ///
        ///Parašutistika, pokud je tato činnost uskutečňována na tomto letadle patří do Parašutistického zákona
        ///4.Motorové klouzání patří do na [zkráceno uvnitř řetězce]&quot;;.
        /// </summary>
        public static string reportCAMO_tt_footer {
            get {
                return ResourceManager.GetString("reportCAMO_tt_footer", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Výpis.
        /// </summary>
        public static string reportCAMO_tt_title {
            get {
                return ResourceManager.GetString("reportCAMO_tt_title", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Odesílá se souborem ve formátu MS Excel.

        ///Prosím, odpovězte potvrzením, že jste hlášení převzaly a následně s ním pracujete.

        ///S přátelským pozdravem,
        ///
        ///Osoba: &lt;user&gt;
        ///Google:&lt;google&gt; &lt;phone&gt;
        ///5BHCCApp&lt;5BDVApp&gt;
        ///Česká republika.
        /// </summary>
        public static string reportCAMOsend_tt_body {
            get {
                return ResourceManager.GetString("reportCAMOsend_tt_body", resourceCulture);
            }
        }

        public static string reportCAMOsend_tt_title {
            get {
                return ResourceManager.GetString("reportCAMOsend_tt_title", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Odesílá se souborem ve formátu MS Excel.

        ///Prosím, odpovězte potvrzením, že jste hlášení převzaly a následně s ním dále pracujete.

        ///S přátelským pozdravem,
        ///
        ///Osoba: &lt;user&gt;
        ///Google:&lt;google&gt; &lt;phone&gt;
        ///5BHCCApp&lt;5BDVApp&gt;
        ///Česká republika.
        /// </summary>
        public static string reportToCamoEmailBody
        {
            get
            {
                return ResourceManager.GetString("reportToCamoEmailBody", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Odeslat limitní hlášení organizaci údržby.
        /// </summary>
        public static string SendLimitReportToCamoOrg
        {
            get
            {
                return ResourceManager.GetString("SendLimitReportToCamoOrg", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Odeslat limitní hlášení organizaci provozující.
        /// </summary>
        public static string SendLimitReportToOperatorOrg
        {
            get
            {
                return ResourceManager.GetString("SendLimitReportToOperatorOrg", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Odeslat limitní hlášení vlastníkovi.
        /// </summary>
        public static string SendLimitReportToOwnerOrg
        {
            get
            {
                return ResourceManager.GetString("SendLimitReportToOwnerOrg", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Odeslat limitní hlášení servisní organizaci.
        /// </summary>
        public static string SendLimitReportToServiceOrg
        {
            get
            {
                return ResourceManager.GetString("SendLimitReportToServiceOrg", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Organizace servisující.
        /// </summary>
        public static string ServiceOrgID
        {
            get
            {
                return ResourceManager.GetString("ServiceOrgID", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný SN Airframe.
        /// </summary>
        public static string SNairframe
        {
            get
            {
                return ResourceManager.GetString("SNairframe", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Motor 1 SN.
        /// </summary>
        public static string SNengine1
        {
            get
            {
                return ResourceManager.GetString("SNengine1", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Motor 2 SN.
        /// </summary>
        public static string SNengine2
        {
            get
            {
                return ResourceManager.GetString("SNengine2", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Vrtule 1 SN.
        /// </summary>
        public static string SNpropeller1
        {
            get
            {
                return ResourceManager.GetString("SNpropeller1", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Vrtule2 SN.
        /// </summary>
        public static string SNpropeller2
        {
            get
            {
                return ResourceManager.GetString("SNpropeller2", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný String1.
        /// </summary>
        public static string String1
        {
            get
            {
                return ResourceManager.GetString("String1", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Ceníkový kód.
        /// </summary>
        public static string TariffCode
        {
            get
            {
                return ResourceManager.GetString("TariffCode", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Hodinový doplatek za spotřebu pohonných hmot [CZK / pr.hod].
        /// </summary>
        public static string tariffComponent_FuelChargePerHour {
            get {
                return ResourceManager.GetString("tariffComponent_FuelChargePerHour", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Jednotkový doplatek za spotřebu pohonných hmot [CZK / 1L nebo kg].
        /// </summary>
        public static string tariffComponent_FuelChargePerUnit {
            get {
                return ResourceManager.GetString("tariffComponent_FuelChargePerUnit", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Koeficient [% paravěže].
        /// </summary>
        public static string tariffComponent_ParadropCoefficient {
            get {
                return ResourceManager.GetString("tariffComponent_ParadropCoefficient", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Pevný příplatek za shození [CZK].
        /// </summary>
        public static string tariffComponent_ParaDropRewardPerStart {
            get {
                return ResourceManager.GetString("tariffComponent_ParaDropRewardPerStart", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Placen i za samostatné mimoškolní lety [0/1].
        /// </summary>
        public static string tariffComponent_PayInstructorForSolo {
            get {
                return ResourceManager.GetString("tariffComponent_PayInstructorForSolo", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Za motohodinu letu [CZK / 1H].
        /// </summary>
        public static string tariffComponent_PerEngineHour {
            get {
                return ResourceManager.GetString("tariffComponent_PerEngineHour", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Za skutečný let a to i s letounem pilatovaným osobou bez patřičných práv.
        /// </summary>
        public static string tariffComponent_PerExaminatorFlight {
            get {
                return ResourceManager.GetString("tariffComponent_PerExaminatorFlight", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Odměna za hodinu letu zkoušejícího pilota [CZK / 1H].
        /// </summary>
        public static string tariffComponent_PerExaminatorHour {
            get {
                return ResourceManager.GetString("tariffComponent_PerExaminatorHour", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Za start zkoušeného pilota na zkoušku [CZK / 1 start].
        /// </summary>
        public static string tariffComponent_PerExaminatorStart {
            get {
                return ResourceManager.GetString("tariffComponent_PerExaminatorStart", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Za hodinu HOBBS [CZK / 1H].
        /// </summary>
        public static string tariffComponent_PerHOBBS {
            get {
                return ResourceManager.GetString("tariffComponent_PerHOBBS", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Za hodinu letu [CZK / 1H].
        /// </summary>
        public static string tariffComponent_PerHour {
            get {
                return ResourceManager.GetString("tariffComponent_PerHour", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Za hodinu letu instruktora provádějícího výcvik [CZK / 1H].
        /// </summary>
        public static string tariffComponent_PerInstructorHour {
            get {
                return ResourceManager.GetString("tariffComponent_PerInstructorHour", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Odměna za start instruktora provádějícího výcvik [CZK / 1 start].
        /// </summary>
        public static string tariffComponent_PerInstructorStart {
            get {
                return ResourceManager.GetString("tariffComponent_PerInstructorStart", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Za jedno shození [CZK / 1 start].
        /// </summary>
        public static string tariffComponent_PerParaDrop {
            get {
                return ResourceManager.GetString("tariffComponent_PerParaDrop", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Za hodinu letu druhého pilota [CZK / 1H].
        /// </summary>
        public static string tariffComponent_PerPilot2Hour {
            get {
                return ResourceManager.GetString("tariffComponent_PerPilot2Hour", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Za start druhého pilota [CZK / 1 start].
        /// </summary>
        public static string tariffComponent_PerPilot2Start {
            get {
                return ResourceManager.GetString("tariffComponent_PerPilot2Start", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Za hodinu letu pilota odpovědného za let [CZK / 1H].
        /// </summary>
        public static string tariffComponent_PerPilotHour {
            get {
                return ResourceManager.GetString("tariffComponent_PerPilotHour", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Odměna za start pilota odpovědného za let [CZK / 1 start].
        /// </summary>
        public static string tariffComponent_PerPilotStart {
            get {
                return ResourceManager.GetString("tariffComponent_PerPilotStart", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Za start v jakémkoliv případě [CZK / 1 start].
        /// </summary>
        public static string tariffComponent_PerStart {
            get {
                return ResourceManager.GetString("tariffComponent_PerStart", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Za jeden navijáček [CZK / 1 start].
        /// </summary>
        public static string tariffComponent_PerWinch {
            get {
                return ResourceManager.GetString("tariffComponent_PerWinch", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Výpočet podle procenta tarifu [1 = 100%].
        /// </summary>
        public static string tariffComponent_TariffPercentDrop {
            get {
                return ResourceManager.GetString("tariffComponent_TariffPercentDrop", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Výpočet podle procenta tarifu [1 = 100%].
        /// </summary>
        public static string tariffComponent_TariffPercentExaminator {
            get {
                return ResourceManager.GetString("tariffComponent_TariffPercentExaminator", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Výpočet podle procenta tarifu [1 = 100%].
        /// </summary>
        public static string tariffComponent_TariffPercentInstructor {
            get {
                return ResourceManager.GetString("tariffComponent_TariffPercentInstructor", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Výpočet podle procenta tarifu [1 = 100%].
        /// </summary>
        public static string tariffComponent_TariffPercentPilot {
            get {
                return ResourceManager.GetString("tariffComponent_TariffPercentPilot", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Výpočet podle procenta tarifu [1 = 100%].
        /// </summary>
        public static string tariffComponent_TariffPercentPilot2 {
            get {
                return ResourceManager.GetString("tariffComponent_TariffPercentPilot2", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Výpočet podle procenta tarifu [1 = 100%].
        /// </summary>
        public static string tariffComponent_TariffPercentTow {
            get {
                return ResourceManager.GetString("tariffComponent_TariffPercentTow", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Koeficient [% motorové hodiny].
        /// </summary>
        public static string tariffComponent_TowCoefficient {
            get {
                return ResourceManager.GetString("tariffComponent_TowCoefficient", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Pevný příplatek za start vlekem [CZK].
        /// </summary>
        public static string tariffComponent_TowRewardPerStart {
            get {
                return ResourceManager.GetString("tariffComponent_TowRewardPerStart", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Není vybrán tarifní prvek.
        /// </summary>
        public static string TariffRepricing_noTariffItemSelected {
            get {
                return ResourceManager.GetString("TariffRepricing_noTariffItemSelected", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Nelze aktualizovat aktuální šablonu ceníku, neboť je tato aktuální šablona založena defaultně pro všechny typy letadel!.
        /// </summary>
        public static string TariffsRepricing_noAirplaneSelected {
            get {
                return ResourceManager.GetString("TariffsRepricing_noAirplaneSelected", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Není vybrán typ aktualizace tarifu, aktualizace nebude spuštěna..
        /// </summary>
        public static string TariffsRepricing_noRepricingTypeSelected {
            get {
                return ResourceManager.GetString("TariffsRepricing_noRepricingTypeSelected", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Není vybrán žádný ceník, aktualizace nebude spuštěna..
        /// </summary>
        public static string TariffsRepricing_noTariffSelected {
            get {
                return ResourceManager.GetString("TariffsRepricing_noTariffSelected", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Opravdu aktualizovat položky ceníků pro označené letadlo {0}?.
        /// </summary>
        public static string TariffsRepricing_startQuestion {
            get {
                return ResourceManager.GetString("TariffsRepricing_startQuestion", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Aktualizace ceníků pro vybraný ceník.
        /// </summary>
        public static string TariffsRepricing_startTitle {
            get {
                return ResourceManager.GetString("TariffsRepricing_startTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný ID osoby.
        /// </summary>
        public static string tblPeople_PeopleID
        {
            get
            {
                return ResourceManager.GetString("tblPeople_PeopleID", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Doklady použity.
        /// </summary>
        public static string TechnicalLogbookIsUsed
        {
            get
            {
                return ResourceManager.GetString("TechnicalLogbookIsUsed", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Prefix.
        /// </summary>
        public static string TechnicalLogbookPrefix
        {
            get
            {
                return ResourceManager.GetString("TechnicalLogbookPrefix", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Výpis z Technické knihy letadla.
        /// </summary>
        public static string TechnicalLogBookReportTitle
        {
            get
            {
                return ResourceManager.GetString("TechnicalLogBookReportTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Akrobacie.
        /// </summary>
        public static string ThisYearAcroTime
        {
            get
            {
                return ResourceManager.GetString("ThisYearAcroTime", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Výcviku.
        /// </summary>
        public static string ThisYearCycles
        {
            get
            {
                return ResourceManager.GetString("ThisYearCycles", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Letu.
        /// </summary>
        public static string ThisYearTime
        {
            get
            {
                return ResourceManager.GetString("ThisYearTime", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Startů.
        /// </summary>
        public static string ThisYearTOs
        {
            get
            {
                return ResourceManager.GetString("ThisYearTOs", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Frmx.
        /// </summary>
        public static string title {
            get {
                return ResourceManager.GetString("title", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Převody mezi uživatelskými účty v rámci úroků z prodlení.
        /// </summary>
        public static string titleAccountInterestsTransfer
        {
            get
            {
                return ResourceManager.GetString("titleAccountInterestsTransfer", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Pilot tažný na motorovém letounu (věžová výhrada).
        /// </summary>
        public static string towPilotReward_tt_body
        {
            get
            {
                return ResourceManager.GetString("towPilotReward_tt_body", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Tažení kluzáku.
        /// </summary>
        public static string towPilotReward_tt_title
        {
            get
            {
                return ResourceManager.GetString("towPilotReward_tt_title", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Dobrovolné hodiny.
        /// </summary>
        public static string VoluntaryHours
        {
            get
            {
                return ResourceManager.GetString("VoluntaryHours", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Dokončené dobrovolné hodiny.
        /// </summary>
        public static string VoluntaryHoursCompleted
        {
            get
            {
                return ResourceManager.GetString("VoluntaryHoursCompleted", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný CykluVýcviku.
        /// </summary>
        public static string WatchCycles
        {
            get
            {
                return ResourceManager.GetString("WatchCycles", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Účtováno k úhradě.
        /// </summary>
        public static string WorkActivityAmountToDebt
        {
            get
            {
                return ResourceManager.GetString("WorkActivityAmountToDebt", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Účtováno ke vyúčtování.
        /// </summary>
        public static string WorkActivityAmountToPay
        {
            get
            {
                return ResourceManager.GetString("WorkActivityAmountToPay", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Účtováno ke vyúčtování.
        /// </summary>
        public static string WorkActivityAmoutToPay
        {
            get
            {
                return ResourceManager.GetString("WorkActivityAmoutToPay", resourceCulture);
            }
        }
    }
}
