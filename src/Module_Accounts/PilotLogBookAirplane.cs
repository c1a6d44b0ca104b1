/*
 * Engine-book variant of the pilot log book data set: its airplane log book table joins the base
 * tables, rows come from the engine main book table, and TMG rows are merged from the glider book
 * table when the person's TmgToEngLogbook field allows it.
 */
using FO.Module_Lists;
using FO.Module_MainBooks;

namespace FO.Module_Accounts
{
    public class PilotLogBookAirplane : PilotLogBookBase
    {
        private PilotLogBookAirplaneTable _tblLogBook = new PilotLogBookAirplaneTable();

        public PilotLogBookAirplane()
        {
            this.Tables.Add(_tblLogBook);
        }

        public override PilotLogBookTableBase TableLogBook { get { return _tblLogBook; } }
        /// <summary>
        /// Same instance as TableLogBook, typed so callers reach airplane-specific members without
        /// a cast.
        /// </summary>
        public PilotLogBookAirplaneTable TableAirplaneLogBook { get { return _tblLogBook; } }

        protected override string SourceBookTableName
        {
            get { return EntityMainBookRecord.EngineBookParam.DbTable; }
        }

        protected override string TmgAlternateTableName
        {
            get { return EntityMainBookRecord.GliderBookParam.DbTable; }
        }

        protected override string TmgAlternateFlagField
        {
            get { return "TmgToEngLogbook"; }
        }
    }
}
