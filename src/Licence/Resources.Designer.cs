namespace FO.Licence {
    #region Class Resources
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // Tento trida byla automaticky vygenerovana tridou StronglyTypedResourceBuilder
    // ze souboru zdroju pomoci nastroje jako ResGen nebo Visual Studio.
    // Pro pridani nebo odebrani clena upravte soubor .ResX a spuste znovu ResGen
    // s volbou /str nebo prestavte projekt ve Visual Studiu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FO.Licence.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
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
        
        public static string err_invalidResponse {
            get {
                return ResourceManager.GetString("err_invalidResponse", resourceCulture);
            }
        }
        
        public static string errStatusAppError {
            get {
                return ResourceManager.GetString("errStatusAppError", resourceCulture);
            }
        }
        
        public static string errStatusAppError_emptyAppYears {
            get {
                return ResourceManager.GetString("errStatusAppError_emptyAppYears", resourceCulture);
            }
        }
        
        public static string errStatusAppError_emptyIco {
            get {
                return ResourceManager.GetString("errStatusAppError_emptyIco", resourceCulture);
            }
        }
        
        public static string errStatusAppError_emptyInnerData {
            get {
                return ResourceManager.GetString("errStatusAppError_emptyInnerData", resourceCulture);
            }
        }
        
        public static string errStatusExceededMaxKeysCount {
            get {
                return ResourceManager.GetString("errStatusExceededMaxKeysCount", resourceCulture);
            }
        }
        
        public static string errStatusException {
            get {
                return ResourceManager.GetString("errStatusException", resourceCulture);
            }
        }
        
        public static string errStatusKeyDisabled {
            get {
                return ResourceManager.GetString("errStatusKeyDisabled", resourceCulture);
            }
        }
        
        public static string errStatusLicenceForYearNotFound {
            get {
                return ResourceManager.GetString("errStatusLicenceForYearNotFound", resourceCulture);
            }
        }
        
        public static string errStatusOK {
            get {
                return ResourceManager.GetString("errStatusOK", resourceCulture);
            }
        }
        
        public static string errStatusOrganizationNotFound {
            get {
                return ResourceManager.GetString("errStatusOrganizationNotFound", resourceCulture);
            }
        }
        
        public static string errStatusUnknown {
            get {
                return ResourceManager.GetString("errStatusUnknown", resourceCulture);
            }
        }
        
        public static string moduleAOC {
            get {
                return ResourceManager.GetString("moduleAOC", resourceCulture);
            }
        }
        
        public static string moduleCAMO {
            get {
                return ResourceManager.GetString("moduleCAMO", resourceCulture);
            }
        }
        
        public static string moduleEnglish {
            get {
                return ResourceManager.GetString("moduleEnglish", resourceCulture);
            }
        }
        
        public static string moduleMultiUser {
            get {
                return ResourceManager.GetString("moduleMultiUser", resourceCulture);
            }
        }
        
        public static string moduleOnline {
            get {
                return ResourceManager.GetString("moduleOnline", resourceCulture);
            }
        }
        
        public static string moduleOrders {
            get {
                return ResourceManager.GetString("moduleOrders", resourceCulture);
            }
        }
        
        public static string moduleParaBook {
            get {
                return ResourceManager.GetString("moduleParaBook", resourceCulture);
            }
        }
        
        public static string moduleSchool {
            get {
                return ResourceManager.GetString("moduleSchool", resourceCulture);
            }
        }
        
        public static string moduleServ {
            get {
                return ResourceManager.GetString("moduleServ", resourceCulture);
            }
        }
        
        public static string moduleStock {
            get {
                return ResourceManager.GetString("moduleStock", resourceCulture);
            }
        }
        
        public static string moduleStockAdvanced {
            get {
                return ResourceManager.GetString("moduleStockAdvanced", resourceCulture);
            }
        }
        
        public static string moduleWorkActivity {
            get {
                return ResourceManager.GetString("moduleWorkActivity", resourceCulture);
            }
        }
        
        public static string msg_installNewYearKeySuccess {
            get {
                return ResourceManager.GetString("msg_installNewYearKeySuccess", resourceCulture);
            }
        }
        
        public static string msg_invalidLicenceAddition {
            get {
                return ResourceManager.GetString("msg_invalidLicenceAddition", resourceCulture);
            }
        }
        
        public static string orderBody {
            get {
                return ResourceManager.GetString("orderBody", resourceCulture);
            }
        }
        
        public static string orderTypeFull {
            get {
                return ResourceManager.GetString("orderTypeFull", resourceCulture);
            }
        }
        
        public static string orderTypeUpgrade {
            get {
                return ResourceManager.GetString("orderTypeUpgrade", resourceCulture);
            }
        }
    }
    #endregion
}
