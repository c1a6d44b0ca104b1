// Stand-in for the bands of DevExpress.XtraReports.UI (DevExpress report renderer), which no package
// registry here serves: containers of controls that XtraReport.CreateDocument prints in the order
// top margin, report header, detail (once per data row, with its detail reports), report footer,
// bottom margin.
using System;
using System.Linq;

namespace DevExpress.XtraReports.UI
{
    public class Band : XRControl
    {
        public PageBreak PageBreak { get; set; }
    }

    public class BandCollection : XRCollection<Band>
    {
        /// <summary>A band is held once; adding it again leaves it where it is.</summary>
        protected override void InsertItem(int index, Band item)
        {
            if (Contains(item)) return;
            base.InsertItem(index, item);
        }

        public Band GetBandByType(Type bandType)
        {
            return this.FirstOrDefault(b => bandType.IsInstanceOfType(b));
        }
    }

    public class TopMarginBand : Band
    {
    }

    public class BottomMarginBand : Band
    {
    }

    public class ReportHeaderBand : Band
    {
    }

    public class ReportFooterBand : Band
    {
    }

    public class DetailBand : Band
    {
        readonly GroupFieldCollection _sortFields = new GroupFieldCollection();

        public GroupFieldCollection SortFields { get { return _sortFields; } }
    }

    /// <summary>
    /// A nested report level printed after each row of its master's detail band, over the rows that
    /// DataMember ("Master.Relation") names for that master row, filtered by FilterString.
    /// </summary>
    public class DetailReportBand : Band
    {
        readonly BandCollection _bands = new BandCollection();

        public BandCollection Bands { get { return _bands; } }
        public string DataMember { get; set; }
        public string FilterString { get; set; }
        public int Level { get; set; }
        public int CurrentRowIndex { get; internal set; }
    }
}
