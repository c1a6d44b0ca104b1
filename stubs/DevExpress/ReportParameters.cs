// Stand-in for DevExpress.XtraReports.Parameters (DevExpress report parameters), which no package
// registry here serves: named values a report's code sets and its expressions read as ?Name.
using System.Linq;
using DevExpress.XtraReports.UI;

namespace DevExpress.XtraReports.Parameters
{
    public class Parameter
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }

    public class ParameterCollection : XRCollection<Parameter>
    {
        /// <summary>Null when the report has no parameter of that name.</summary>
        public Parameter this[string name]
        {
            get { return this.FirstOrDefault(p => p.Name == name); }
        }
    }
}
