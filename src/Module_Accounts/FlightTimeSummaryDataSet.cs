/*
 * Gathers a people list and flight-time totals by kind and by type for several accounts into one
 * data set. LoadSummary clears every table, fills the people list for the given account IDs, then
 * loads the summaries of each account inside one shared data context. DateFrom, DateTo and
 * UseBlockTime are read during LoadSummary, so they must be set before it is called.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace FO.Module_Accounts
{
    public class FlightTimeSummaryDataSet : DataSet
    {
        private PeopleListTable _tblPeople = new PeopleListTable();
        private AccountFlightTimeByKindTable _tblSummaryByKind = new AccountFlightTimeByKindTable();
        private FlightTimeByTypeSummaryTable _tblSummaryByType = new FlightTimeByTypeSummaryTable();

        public PeopleListTable TablePeopleList { get { return _tblPeople; } }
        public AccountFlightTimeByKindTable TableFlightTimeByKind { get { return _tblSummaryByKind; } }
        public FlightTimeByTypeSummaryTable TableFlightTimeByType { get { return _tblSummaryByType; } }

        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }

        public bool UseBlockTime { get; set; }

        public FlightTimeSummaryDataSet()
        {
            this.Tables.Add(_tblPeople);
            this.Tables.Add(_tblSummaryByKind);
            this.Tables.Add(_tblSummaryByType);
            // The block-time choice starts from the shared settings, and a caller can change it
            // before loading.
            UseBlockTime = FO.Settings.CommonSettings.Instance.UseBlockTime;
        }

        public void LoadSummary(IEnumerable<int> accountIDs)
        {
            // Clear empties the rows of all three tables, so repeated loads replace earlier
            // results instead of adding to them.
            this.Clear();
            DataManagerPeople dmp = new DataManagerPeople();
            dmp.LoadPeopleList(_tblPeople, accountIDs);
            PilotFlightTimeManager ftMng = new PilotFlightTimeManager();
            dmp.RunInDataContext(delegate(FO.Data.DataContext ctx) {
                foreach (int accId in accountIDs)
                {
                    // Each account is loaded with the same dates, block-time flag and context, and
                    // with both the engine and glider book table names, so its summaries draw on
                    // both books.
                    ftMng.LoadSummaries(_tblSummaryByKind, _tblSummaryByType, accId, DateFrom, DateTo, UseBlockTime, ctx, new string[] { FO.Module_MainBooks.EntityMainBookRecord.EngineBookParam.DbTable, FO.Module_MainBooks.EntityMainBookRecord.GliderBookParam.DbTable });
                }
            });
        }
    }
}
