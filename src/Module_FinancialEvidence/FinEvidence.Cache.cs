using FO.Data;
using System.Xml.Serialization;
using System.Data.Linq;
using System.Xml.Xsl;


namespace FO.Module_FinancialEvidence {
}
