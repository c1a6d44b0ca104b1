#pragma warning disable 1591

namespace FO.Module_Summaries
{
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // Ten nástroj StronglyTypedResourceBuilder vygeneroval automaticky
    // třídu pomocí aplikace ResGen nebo sady Visual Studio.
    // Chcete-li přidat nebo odebrat člena, upravte soubor .ResX a pak vyvolejte aplikaci ResGen
    // s parametrem /str nebo znovu sestavte projekt sady VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        
        /// <summary>
        /// Created lazily on first use and then cached for the process.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// When null, lookups use the current thread's UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }
        
        /// <summary>
        ///   Vrátí instanci ResourceManager uloženou v mezipaměti.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // Without a lock two threads may each create a manager; either one works, so the
                // result is the same.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FO.Module_Summaries.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Přepíše vlastnost CurrentUICulture aktuálního vlákna pro všechna
        ///   vyhledávání prostředků pomocí této silně typizované třídy prostředků.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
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
        ///   Vyhledá lokalizovaný řetězec podobný Záporná čísla v tabulce mají svůj zdroj v závazcích.
        /// </summary>
        internal static string title {
            get {
                return ResourceManager.GetString("title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Odpisy hmotného majetku.
        /// </summary>
        internal static string ws_type1 {
            get {
                return ResourceManager.GetString("ws_type1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Odpisy nehmotného majetku.
        /// </summary>
        internal static string ws_type2 {
            get {
                return ResourceManager.GetString("ws_type2", resourceCulture);
            }
        }
    }
}
