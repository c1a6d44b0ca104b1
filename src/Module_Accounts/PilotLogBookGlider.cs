/*
 * Glider-book mirror of the airplane log book: rows come from the glider main book table, TMG rows
 * are merged from the engine book table when the person's TmgToGldLogbook field allows it, and
 * after loading the kind summary gets glider-specific fields set.
 */
using FO.Module_MainBooks;

namespace FO.Module_Accounts
{
    public class PilotLogBookGlider : PilotLogBookBase
    {
        private PilotLogBookGliderTable _tblLogBook = new PilotLogBookGliderTable();

        public PilotLogBookGlider()
        {
            this.Tables.Add(_tblLogBook);
        }

        public override PilotLogBookTableBase TableLogBook { get { return _tblLogBook; } }
        public PilotLogBookGliderTable TableGliderLogBook { get { return _tblLogBook; } }

        protected override string SourceBookTableName
        {
            get { return EntityMainBookRecord.GliderBookParam.DbTable; }
        }

        protected override string TmgAlternateTableName
        {
            get { return EntityMainBookRecord.EngineBookParam.DbTable; }
        }

        protected override string TmgAlternateFlagField
        {
            get { return "TmgToGldLogbook"; }
        }

        protected override void AfterLoadLogBook()
        {
            base.AfterLoadLogBook();

            // Runs as the last step of LoadLogBook, after pivoting and deconsolidation, so it sees
            // fully loaded summaries.
            this.TableSummaryByKind.SetGldFields();
        }
    }
}
