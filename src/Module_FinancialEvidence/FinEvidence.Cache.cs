using FO.Base;
using FO.Data;
using System.Xml.Serialization;
using DC = FO.Data.FODataContext;
using DS = FO.Module_FinancialEvidence.Cache.Settings;
using System.Data.Linq;
using System.Xml.Xsl;


namespace FO.Module_FinancialEvidence {
}
