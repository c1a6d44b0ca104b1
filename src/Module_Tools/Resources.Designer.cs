namespace FO.Module_Tools {
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;
    using System.Runtime.CompilerServices;
    
    
    /// <summary>
    ///   Třída je silně typovaný prostředek, který slouží pro vyhledávání řetězců
    ///   v jazykových verzích atd.
    /// </summary>
    // Tuto třídu vygeneroval nástroj StronglyTypedResourceBuilder.
    // Chcete-li přidat nebo odebrat člena, upravte soubor .ResX
    // a znovu sestavte projekt.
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
        ///   Vrací v mezipaměti používanou instanci ResourceManager, kterou tato třída použila.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FO.Module_Tools.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Přepíše vlastnost CurrentUICulture aktuálního vlákna pro všechna
        ///   vyhledávání prostředků pomocí této silně typované třídy prostředků.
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
        ///   Vyhledá přetypovaný řetězec podobný Aeroplán.
        /// </summary>
        public static string AirplaneRegistration {
            get {
                return ResourceManager.GetString("AirplaneRegistration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá přetypovaný řetězec podobný Datum dokladu.
        /// </summary>
        public static string DocDate {
            get {
                return ResourceManager.GetString("DocDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Nelze zrušit aktuálního uživatele..
        /// </summary>
        public static string err_cannotDeleteCurrentUser {
            get {
                return ResourceManager.GetString("err_cannotDeleteCurrentUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Nelze smazat jediné (poslední) období. Chcete-li dokončit operaci, vytvořte ještě jiné období..
        /// </summary>
        public static string err_cannotDeleteLastPeriod {
            get {
                return ResourceManager.GetString("err_cannotDeleteLastPeriod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Vybraný rozpočtový rok pro [PERIOD] obsahuje záznamy.
        ///Nelze zrušit.
        ///Pokud trváte na zrušení, zrušte na 1. kartě editace roku v záložce &apos;Doklady&apos; všechny záznamy..
        /// </summary>
        public static string err_cannotDeletePeriodWithRecords {
            get {
                return ResourceManager.GetString("err_cannotDeletePeriodWithRecords", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Nelze zrušit oprávnění pro administrátora ROOT..
        /// </summary>
        public static string err_cannotDeleteRootUser {
            get {
                return ResourceManager.GetString("err_cannotDeleteRootUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Nelze přiřadit vlastní server SMTP.
        ///Pokud je toto nastavení provedeno pro klientská aplikace, dojde ke zřízení MAIL profilu Letového Úřadu a tím dojde ke ztrátě efektivity při práci s účtem Letový Úřad..
        /// </summary>
        public static string err_fooOwnSmtpHostName {
            get {
                return ResourceManager.GetString("err_fooOwnSmtpHostName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Pro uvedený rok již existuje období..
        /// </summary>
        public static string err_periodYearExists {
            get {
                return ResourceManager.GetString("err_periodYearExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Nelze zadat vlastní server SMTP na server Letového úřadu. Na serveru Letového úřadu je dovoleno zadat pouze hostitele odesílatele..
        /// </summary>
        public static string err_smtpSettingsHostName {
            get {
                return ResourceManager.GetString("err_smtpSettingsHostName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá přetypovaný řetězec podobný Popis.
        /// </summary>
        public static string Headline {
            get {
                return ResourceManager.GetString("Headline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá přetypovaný řetězec podobný Uživatel = Admin.
        /// </summary>
        public static string IsRoot {
            get {
                return ResourceManager.GetString("IsRoot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Smazáním záznamu o období budou rovněž smazáno všechny úkony v tomto období vč. JEHO ROZPOČTU!!!
        ///Součástí rozpočtového roku je široké spektrum navázaných záznamů a letů. Jejich zrušením může dojít ke ztrátě dat a zániku účetních vazeb!
        ///Doporučujeme TUTO OPERACI PROSÍM PEČLIVĚ ZVÁŽIT MOŽNÉ DŮSLEDKYPO SMAZÁNÍ ROZPOČTOVÉHO ROKU. 
        ///
        ///Opravdu chcete zrušit vybrané období?.
        /// </summary>
        public static string msg_deletePeriod {
            get {
                return ResourceManager.GetString("msg_deletePeriod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Po odpojení uživatele od účtu je možné editovat prefix ročníku pro rozpočtové období. Toto nastavení je 
        ///společné pro všechny uživatele.
        ///Pokud je pro nové zadané období nastaven totožný prefix s jiným 
        ///ročníkem, dojde k chybě v systému.
        ///Prefix lze zadat právě jednou. Je vytvořen pro nový účet
        ///a uchován v&apos;databázi..
        /// </summary>
        public static string msg_disableEditYearPrefix {
            get {
                return ResourceManager.GetString("msg_disableEditYearPrefix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá přetypovaný řetězec podobný Poznámka.
        /// </summary>
        public static string Note {
            get {
                return ResourceManager.GetString("Note", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá přetypovaný řetězec podobný Pilot.
        /// </summary>
        public static string PilotName {
            get {
                return ResourceManager.GetString("PilotName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá přetypovaný řetězec podobný Jméno profilu.
        /// </summary>
        public static string ProfileName {
            get {
                return ResourceManager.GetString("ProfileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá přetypovaný řetězec podobný Nahlásil.
        /// </summary>
        public static string ReportedBy {
            get {
                return ResourceManager.GetString("ReportedBy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá přetypovaný řetězec podobný Kategorie.
        /// </summary>
        public static string RiskCategoryID {
            get {
                return ResourceManager.GetString("RiskCategoryID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá přetypovaný řetězec podobný Název.
        /// </summary>
        public static string title {
            get {
                return ResourceManager.GetString("title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá přetypovaný řetězec podobný Uživatel.
        /// </summary>
        public static string UserName {
            get {
                return ResourceManager.GetString("UserName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá přetypovaný řetězec podobný Hlášení o bezpečnosti a kvalitě letů.
        /// </summary>
        public static string ws_riskReports {
            get {
                return ResourceManager.GetString("ws_riskReports", resourceCulture);
            }
        }
    }
}
