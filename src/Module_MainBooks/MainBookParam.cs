/*
 * Settings holder for one main book: its type, table names, work-area key and document numbering.
 */
using DevExpress.XtraReports.Parameters;
using FO.Gen;
namespace FO.Module_MainBooks
{
    public class MainBookParam
    {
        public MainBookType BookType;
        public string DbTable;
        public string DbTableSettlements;
        public string WorkAreaKey;
        public DocNumberLineManager DocNumberLine;
    }
}
