using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using FO.Data;
using FO.Module_Lists;
using FO.Module_MainBooks;

namespace FO.Module_Accounts
{
    // Represents generic data set for a log book
    public abstract class PilotLogBookBase : DataSet
    {
        /// <summary>
        /// Tables shared by every log book type; each derived class adds its own log book table.
        /// </summary>
        private PeopleListTable _tblPeople = new PeopleListTable();
        private AccountFlightTimeByKindTable _tblSummaryByKind = new AccountFlightTimeByKindTable();
        private FlightTimeByTypeSummaryTable _tblSummaryByType = new FlightTimeByTypeSummaryTable();
        private FlightTimeByTypePivotTable _tblSummaryByTypePivot = new FlightTimeByTypePivotTable();


        // Implementational constructor
        protected PilotLogBookBase()
        {
            this.Tables.Add(_tblPeople);
            this.Tables.Add(_tblSummaryByKind);
            this.Tables.Add(_tblSummaryByType);
            this.Tables.Add(_tblSummaryByTypePivot);

            // Kind summaries are included by default; callers must opt out.
            this.IncludeSummaryByKind = true;
        }

        protected abstract string SourceBookTableName { get; }
        protected abstract string TmgAlternateTableName { get; }
        protected abstract string TmgAlternateFlagField { get; }

        // Returns the concrete instance of the type table
        public abstract PilotLogBookTableBase TableLogBook { get; }

        public PeopleListTable TablePeople { get { return _tblPeople; } }
        public AccountFlightTimeByKindTable TableSummaryByKind { get { return _tblSummaryByKind; } }
        public FlightTimeByTypeSummaryTable TableSummaryByType { get { return _tblSummaryByType; } }
        public FlightTimeByTypePivotTable TableSummaryByTypePivot { get { return _tblSummaryByTypePivot; } }


        public System.DateTime DateFrom { get; set; }
        public System.DateTime DateTo { get; set; }

        public bool UseBlockTimes
        {
            get { return this.TableLogBook.UseBlockTimes; }
            set { this.TableLogBook.UseBlockTimes = value; }
        }

        // Specifies whether to load airplane kind summaries as well
        public bool IncludeSummaryByKind { get; set; }

        // Airplane kinds which should be considered in this selection of kinds for this log book.
        public IEnumerable<int> AirplaneKinds { get; set; }


        // Load the data for the log book and summary tables by kind for the given account list into the specified dataset
        // accountIDs - list of IDs to extract, may be empty
        // cumulative - the flag whether to load log books in from the beginning of the time
        public void LoadLogBook(IEnumerable<int> accountIDs, bool cumulative)
        {
            // Clears every table first, so loading again replaces the data instead of adding to
            // it.
            this.Clear();

            // Load people list
            DataManagerPeople dm = new DataManagerPeople();
            dm.LoadPeopleList(_tblPeople, accountIDs);

            // Load log books.
            dm.RunInDataContext(delegate(DataContext ctx)
            {
                // accountIDs is enumerated here and in LoadPeopleList; it must not be null, though
                // it may be empty.
                foreach (int accountId in accountIDs)
                    this.LoadOneLogBook(accountId, cumulative, ctx);
            });

            // Create summary by type pivot table for easier provider computation
            _tblSummaryByType.TransformToPivot(_tblSummaryByTypePivot);

            // Now deconsolidate times
            this.TableLogBook.DeconsolidateTimes();

            // Specific log book additional operations.
            this.AfterLoadLogBook();
        }

        // Load and convert single log book record for the given account
        // ctx - active data context for SQL operations
        // The caller must clear the main table and set the AccountID and other parameters
        protected void LoadOneLogBook(int accountID, bool cumulative, DataContext ctx)
        {
            // When the alternate flag is set, rows from both books are merged into one source
            // table before sorting.
            PilotFlightTimeManager manager = new PilotFlightTimeManager();
            DataTable tblSource = new DataTable();


            // Load originally primary source rows
            // We need those rows in main result table and summarized into source table by kind 
            manager.GetLogBookRawData(tblSource, accountID, this.SourceBookTableName, this.DateFrom, this.DateTo, ctx, null);

            DataRow totalsRow = null;

            // Check for having alternate TMG account records from other source book
            // Only rows of TMG aircraft kinds are taken from the other book, so its other
            // flights stay out of this log book; with no TMG airplane nothing is taken.
            int[] tmgKinds = this.LoadAlternateTmg(accountID, ctx) ? AircraftCategory.TMG.GetAirplaneIDs() : new int[0];
            if (tmgKinds.Length > 0)
            {
                // Append all tmg rows from the other book
                manager.GetLogBookRawData(tblSource, accountID, this.TmgAlternateTableName, this.DateFrom, this.DateTo, ctx, tmgKinds);
            }

            // Sort all rows by date and fill the main result table
            tblSource.DefaultView.Sort = "FlightDate, ATD";
            // The merged rows are sorted by date and then departure time, so running totals follow
            // flight order across both books.
            DataRow[] master = tblSource.Select(null, tblSource.DefaultView.Sort);
            foreach (DataRow sourceRow in master)
            {
                PilotLogBookRecord extraFields = new PilotLogBookRecord(sourceRow, accountID, this.UseBlockTimes);
                DataRow resultRow = this.TableLogBook.ProcessLogBookRow(sourceRow, extraFields);
                
                // The totals row from the previous flight is passed on so each new row can add to
                // it when cumulative is set.
                totalsRow = this.TableLogBook.AddRowWithCumulativeOption(resultRow, totalsRow, cumulative);
            }

            // Load summary by flight kind
            manager.LoadSummaries(_tblSummaryByKind, _tblSummaryByType, accountID, this.DateFrom, this.DateTo, this.UseBlockTimes, ctx, new string[] { this.SourceBookTableName });
            if (tmgKinds.Length > 0)
            {
                // The merged TMG flights count in the summaries too, read as LoadSummaries reads a book.
                DataTable tblTmg = new DataTable();
                manager.GetLogBookRawData(tblTmg, accountID, this.TmgAlternateTableName, DateTime.MinValue, this.DateTo, ctx, tmgKinds);
                manager.LoadFlightTimeByKindFromMainBook(_tblSummaryByKind, tblTmg, accountID, this.DateFrom, this.DateTo, this.UseBlockTimes, ctx);
                manager.LoadFlightTimeByTypeFromMainBook(_tblSummaryByType, tblTmg, accountID, this.DateFrom, this.DateTo, this.UseBlockTimes, ctx);
            }
        }


        // Check whether TMG records of the pilot have to be collected also from the other log book.
        // For example, glider TMG rows may be accounted in glider or in engine log book depending on the person's flag field.
        // ctx - active SQL connection to the database
        // Default implementation just loads the DB field value
        protected virtual bool LoadAlternateTmg(int accountId, DataContext ctx)
        {
            // The value comes from the person's record, in the column named by
            // TmgAlternateFlagField.
            bool res = DataManagerPeople.LoadAlternateTmg(accountId, ctx, this.TmgAlternateFlagField);
            return res;
        }


        // Additional code which may be necessary after a log book is filled up
        // Nothing is done by default.
        protected virtual void AfterLoadLogBook()
        {
        }


        //-- Factory methods

        public static PilotLogBookBase CreateLogBook(PilotLogBookType logBookType)
        {
            // Returns null for a log book type that is not handled.
            PilotLogBookBase res = null;
            switch (logBookType)
            {
                case PilotLogBookType.Airplane:
                    res = new PilotLogBookAirplane();
                    break;
                case PilotLogBookType.Glider:
                    res = new PilotLogBookGlider();
                    break;
            }

            return res;
        }
    }
}
