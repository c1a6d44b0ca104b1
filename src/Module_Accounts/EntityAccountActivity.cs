/*
 * Collects an account's activity over a period from four activity tables (financial, flying, para
 * and stock), computes balances and totals from them, and exposes a filtered view over each table.
 * LoadActivity hands the entity to the data manager and then calls ComputeSums, which works out
 * the opening balance from rows before From, income and issue per table within From..To, the
 * closing balance and the usable advance amounts. SetFilter then applies one row filter to every
 * view. Totals are computed from the full tables, so the view filters on zero prices or invoicing
 * never change them. The standard entity operations (new, copy, load by id, save, delete) all
 * throw NotSupportedException.
 */
using System;
using System.Data;
using System.Linq;
using FO.Data;
using FO.Module_FinancialEvidence;

namespace FO.Module_Accounts
{
    public class EntityAccountActivity : EntityDataSet
    {
        /// <summary>
        /// Data manager that LoadActivity hands the whole entity to, before any totals are
        /// computed.
        /// </summary>
        private DataManagerAccountActivity _dm = new DataManagerAccountActivity();

        /// <summary>
        /// Each table derives from ActivityTableBase, so the sum helpers can take any of them and
        /// read the same columns.
        /// </summary>
        private FinancialActivityTable _tblFinancialActivities = new FinancialActivityTable();
        private FlyingActivityTable _tblFlyingActivities = new FlyingActivityTable();
        private ParaActivityTable _tblParaActivities = new ParaActivityTable();
        private StockActivityTable _tblStockActivities = new StockActivityTable();

        /// <summary>
        /// Views over the tables above, bound in the constructor. SetFilter sets their RowFilter,
        /// while the tables themselves stay unfiltered for the totals.
        /// </summary>
        private DataView _vwFinancialActivities = new DataView();
        private DataView _vwFlyingActivities = new DataView();
        private DataView _vwParaActivities = new DataView();
        private DataView _vwStockActivities = new DataView();

        #region /* --- PUBLIC PROPERTIES --- */

        /// <summary>
        /// Start of the period. DateTime.MinValue means no lower bound: no row counts as pre-term
        /// and nothing is added to the opening balance.
        /// </summary>
        public DateTime From { get; set; }

        /// <summary>
        /// End of the period, inclusive. The within-term sums treat DateTime.MinValue as open-ended
        /// and substitute DateTime.MaxValue.
        /// </summary>
        public DateTime To { get; set; }

        public int AccountId { get; set; }

        public bool OnlyWithoutInvoicing { get; set; }

        public string Index { get; set; }

        public string AccountName { get; set; }

        public bool IncludeZeroItems { get; set; }

        /// <summary>
        /// Opening balance. ComputeInitialAmount adds the net of all pre-term rows to whatever
        /// value this already holds rather than replacing it.
        /// </summary>
        public decimal AmountInitial { get; set; }

        /// <summary>
        /// Closing balance, set by ComputeSums as AmountInitial plus TotalAmountIncome minus
        /// TotalAmountIssue.
        /// </summary>
        public decimal AmountActual { get; set; }

        public decimal TotalAmountIssue { get; set; }

        public decimal TotalAmountIncome { get; set; }

        public decimal FinancialIssue { get; set; }

        public decimal FinancialIncome { get; set; }

        public decimal FlyingIssue { get; set; }

        public decimal FlyingIncome { get; set; }

        public decimal ParaIssue { get; set; }

        public decimal ParaIncome { get; set; }

        public decimal StockIssue { get; set; }

        public decimal StockIncome { get; set; }

        /// <summary>
        /// Sum over advance-flagged financial rows dated before From, each counted as TotalPrice
        /// minus AdvanceAmount. AdvanceAmountCurrent holds the same sum over From..To.
        /// </summary>
        public decimal AdvanceAmountInitial { get; set; }

        public decimal AdvanceAmountCurrent { get; set; }

        public FinancialActivityTable TableFinancialActivities
        {
            get { return _tblFinancialActivities; }
        }

        public FlyingActivityTable TableFlyingActivities
        {
            get { return _tblFlyingActivities; }
        }

        public ParaActivityTable TableParaActivities
        {
            get { return _tblParaActivities; }
        }

        public StockActivityTable TableStockActivities
        {
            get { return _tblStockActivities; }
        }

        public DataView ViewFinancialActivities
        {
            get { return _vwFinancialActivities; }
        }

        public DataView ViewFlyingActivities
        {
            get { return _vwFlyingActivities; }
        }

        public DataView ViewParaActivites
        {
            get { return _vwParaActivities; }
        }

        public DataView ViewStockActivities
        {
            get { return _vwStockActivities; }
        }

        #endregion /* --- PUBLIC PROPERTIES --- */

        public EntityAccountActivity()
        {
            // Rows with a zero TotalPrice are hidden from the views unless this is turned on and
            // SetFilter is called again.
            IncludeZeroItems = false;

            // The views are then bound to these same table instances, so rows added to the tables
            // later show through them.
            Tables.Add(_tblFinancialActivities);
            Tables.Add(_tblFlyingActivities);
            Tables.Add(_tblStockActivities);
            Tables.Add(_tblParaActivities);

            _vwFinancialActivities.Table = _tblFinancialActivities;
            _vwFlyingActivities.Table = _tblFlyingActivities;
            _vwStockActivities.Table = _tblStockActivities;
            _vwParaActivities.Table = _tblParaActivities;
        }

        public void LoadActivity()
        {
            // Load main activity tables
            _dm.LoadAccountActivity(this);

            // The sums must run after loading because they read the tables' rows. The filter is
            // applied last and has no effect on the sums.
            ComputeSums();
            SetFilter();
        }

        /// <summary>
        /// Same as LoadActivity(), but passes the given DataContext on to the data manager.
        /// </summary>
        public void LoadActivity(DataContext ctx)
        {
            // Load main activity tables
            _dm.LoadAccountActivity(this, ctx);

            ComputeSums();
            SetFilter();
        }

        /// <summary>
        /// Rebuilds each view's RowFilter from the current From, To, IncludeZeroItems and
        /// OnlyWithoutInvoicing, so it must be called again after any of them changes.
        /// </summary>
        public void SetFilter()
        {
            SetViewFilter(_vwFinancialActivities);
            SetViewFilter(_vwFlyingActivities);
            SetViewFilter(_vwParaActivities);
            SetViewFilter(_vwStockActivities);
        }

        /// <summary>
        /// Builds one filter expression shared by all four views. The column names come from the
        /// financial table, and they match the other tables because all four share
        /// ActivityTableBase. dx selects the filter's DXFilter form instead of AdoFilter, and
        /// SetViewFilter uses the Ado form for DataView.RowFilter. Non-empty parts are joined with
        /// AND. For example, with a date range set, IncludeZeroItems false and OnlyWithoutInvoicing
        /// true, the result is the date part AND (TotalPrice &lt;&gt; 0) AND (IsInvoiceSubject =
        /// false).
        /// </summary>
        public string GetFilterString(bool dx)
        {
            var filter = new FromToDataFilter(_tblFinancialActivities.colDate.ColumnName)
                             {
                                 From = From,
                                 To = To
                             };

            var dateFilterString = dx ?
                filter.DXFilter : filter.AdoFilter;
            var zeroItemsFilterString = this.GetZeroItemsFilter();
            var onlyInvoicingFilterString = GetOnlyInvoicingFilter();

            var result = dateFilterString;

            if (zeroItemsFilterString.Length > 0)
            {
                if (result.Length > 0)
                    result += " AND ";
                result += zeroItemsFilterString;
            }

            if (onlyInvoicingFilterString.Length > 0)
            {
                if (result.Length > 0)
                    result += " AND ";
                result += onlyInvoicingFilterString;
            }

            return result;
        }

        private void SetViewFilter(DataView vw)
        {
            vw.RowFilter = GetFilterString(false);
        }

        private void SetViewDateFilter(DataView vw, DateTime from, DateTime to)
        {
            var filter = new FromToDataFilter(_tblFinancialActivities.colDate.ColumnName)
            {
                From = from,
                To = to
            };

            vw.RowFilter = filter.AdoFilter;
        }

        /// <summary>
        /// Returns (TotalPrice &lt;&gt; 0) when zero-priced rows are excluded; otherwise it returns
        /// an empty string, which GetFilterString skips.
        /// </summary>
        private string GetZeroItemsFilter()
        {
            if (!IncludeZeroItems)
                return string.Format("({0} <> 0)", _tblFinancialActivities.colTotalPrice.ColumnName);

            return string.Empty;
        }

        /// <summary>
        /// When set, keeps only rows whose IsInvoiceSubject is false; otherwise adds nothing to the
        /// filter.
        /// </summary>
        private string GetOnlyInvoicingFilter()
        {
            if (OnlyWithoutInvoicing)
                return string.Format("({0} = false)", _tblFinancialActivities.colIsInvoiceSubject.ColumnName);

            return string.Empty;
        }

        /// <summary>
        /// ComputeInitialAmount runs first because AmountActual is derived from AmountInitial.
        /// Example: AmountInitial 1000, period income 300 across all tables and issue 120 give
        /// AmountActual 1180. AdvanceAmountCurrent counts only advance rows within the period, not
        /// those before From.
        /// </summary>
        private void ComputeSums()
        {
            ComputeInitialAmount();

            //
            // WITHIN PERIOD
            //
            var flyingIncome = GetTableTotalSumWithinTerm(_tblFlyingActivities, ExternalMoveType.Income);
            var flyingIssue = GetTableTotalSumWithinTerm(_tblFlyingActivities, ExternalMoveType.Outgoing);
            var paraIncome = GetTableTotalSumWithinTerm(_tblParaActivities, ExternalMoveType.Income);
            var paraIssue = GetTableTotalSumWithinTerm(_tblParaActivities, ExternalMoveType.Outgoing);
            var financialIncome = GetTableTotalSumWithinTerm(_tblFinancialActivities, ExternalMoveType.Income);
            var financialIssue = GetTableTotalSumWithinTerm(_tblFinancialActivities, ExternalMoveType.Outgoing);
            var stockIncome = GetTableTotalSumWithinTerm(_tblStockActivities, ExternalMoveType.Income);
            var stockIssue = GetTableTotalSumWithinTerm(_tblStockActivities, ExternalMoveType.Outgoing);

            TotalAmountIncome = flyingIncome +
                paraIncome + financialIncome + stockIncome;

            TotalAmountIssue = flyingIssue +
                paraIssue + financialIssue + stockIssue;

            StockIncome = stockIncome;
            StockIssue = stockIssue;
            FlyingIncome = flyingIncome;
            FlyingIssue = flyingIssue;
            ParaIncome = paraIncome;
            ParaIssue = paraIssue;
            FinancialIncome = financialIncome;
            FinancialIssue = financialIssue;

            AmountActual = AmountInitial + TotalAmountIncome - TotalAmountIssue;

            AdvanceAmountCurrent = this.GetUsableAdvanceSumWithinTerm(_tblFinancialActivities);
        }

        private void ComputeInitialAmount()
        {
            //
            // PRE TERM
            //
            var flyingPreIncome = GetTableSumPreTerm(_tblFlyingActivities, ExternalMoveType.Income);
            var flyingPreIssue = GetTableSumPreTerm(_tblFlyingActivities, ExternalMoveType.Outgoing);

            var paraPreIncome = GetTableSumPreTerm(_tblParaActivities, ExternalMoveType.Income);
            var paraPreIssue = GetTableSumPreTerm(_tblParaActivities, ExternalMoveType.Outgoing);

            var financialPreIncome = GetTableSumPreTerm(_tblFinancialActivities, ExternalMoveType.Income);
            var financialPreIssue = GetTableSumPreTerm(_tblFinancialActivities, ExternalMoveType.Outgoing);

            var stockPreIncome = GetTableSumPreTerm(_tblStockActivities, ExternalMoveType.Income);
            var stockPreIssue = GetTableSumPreTerm(_tblStockActivities, ExternalMoveType.Outgoing);

            var totalPreIncome = flyingPreIncome + financialPreIncome + stockPreIncome + paraPreIncome;
            var totalPreIssue = flyingPreIssue + financialPreIssue + stockPreIssue + paraPreIssue;

            // Pocatecni stav se spocita jako zustatek v aktualni uctovaci firme pred obdobim zobrazenym v tabulce
            AmountInitial += totalPreIncome - totalPreIssue;

            AdvanceAmountInitial = GetUsableAdvanceSumPreTerm(_tblFinancialActivities);
        }

        /// <summary>
        /// Sums TotalPrice of rows of the given move type dated within From..To, both ends
        /// inclusive. An unset To (MinValue) becomes MaxValue, so every row from From onward
        /// counts.
        /// </summary>
        private decimal GetTableTotalSumWithinTerm(ActivityTableBase tbl, ExternalMoveType moveType)
        {
            DateTime dtFrom = From;

            DateTime dtTo = To;
            if (dtTo == DateTime.MinValue)
                dtTo = DateTime.MaxValue;

            var sum = tbl.AsEnumerable()
                            .Cast<DataRow>()
                            .Where((row) => row.Field<int>(tbl.colMoveType) == (int)moveType &&
                                row.Field<DateTime>(tbl.colDate) >= dtFrom &&
                                row.Field<DateTime>(tbl.colDate) <= dtTo)
                            .Select((row) => DataUtility.ConvertField<decimal>(row, tbl.colTotalPrice))
                            .Sum();

            return sum;
        }

        /// <summary>
        /// Sums TotalPrice of rows of the given move type dated strictly before From, so a row
        /// dated exactly on From belongs to the period rather than the opening balance. With From
        /// unset (MinValue), no row can precede it and 0 is returned without scanning.
        /// </summary>
        private decimal GetTableSumPreTerm(ActivityTableBase tbl, ExternalMoveType moveType)
        {
            if (From > DateTime.MinValue)
            {
                var sum = tbl.AsEnumerable()
                                .Cast<DataRow>()
                                .Where((row) => row.Field<int>(tbl.colMoveType) == (int)moveType &&
                                    row.Field<DateTime>(tbl.colDate) < From)
                                .Select((row) => DataUtility.ConvertField<decimal>(row, tbl.colTotalPrice))
                                .Sum();

                return sum;
            }

            return 0;
        }

        /// <summary>
        /// Sums rows of the given move type from From through date, both inclusive, and leaves out
        /// the opening balance. A date before From gives 0.
        /// </summary>
        private decimal GetTableSumToDateWithoutInitState(ActivityTableBase tbl, DateTime date, ExternalMoveType moveType)
        {
            if (date < From)
                return 0;

            var sum = tbl.AsEnumerable()
                    .Cast<DataRow>()
                    .Where((row) => row.Field<int>(tbl.colMoveType) == (int)moveType &&
                        row.Field<DateTime>(tbl.colDate) >= this.From &&
                        row.Field<DateTime>(tbl.colDate) <= date)
                    .Select((row) => DataUtility.ConvertField<decimal>(row, tbl.colTotalPrice))
                    .Sum();

            return sum;
        }

        /// <summary>
        /// Picks advance rows by IsForAdvance alone, whatever their move type, and each contributes
        /// TotalPrice minus AdvanceAmount. Example: a row with TotalPrice 500 and AdvanceAmount 200
        /// adds 300. The date range follows the same rules as GetTableTotalSumWithinTerm.
        /// </summary>
        private decimal GetUsableAdvanceSumWithinTerm(ActivityTableBase tbl)
        {
            DateTime dtFrom = From;

            DateTime dtTo = To;
            if (dtTo == DateTime.MinValue)
                dtTo = DateTime.MaxValue;

            var sum = tbl.AsEnumerable()
                            .Cast<DataRow>()
                            .Where((row) => row.Field<bool>(tbl.colIsForAdvance) &&
                                row.Field<DateTime>(tbl.colDate) >= dtFrom &&
                                row.Field<DateTime>(tbl.colDate) <= dtTo)
                            .Select((row) => DataUtility.ConvertField<decimal>(row, tbl.colTotalPrice)
                                    - DataUtility.ConvertField<decimal>(row, tbl.colAdvanceAmount))
                            .Sum();

            return sum;
        }

        /// <summary>
        /// Uses the same per-row amount as GetUsableAdvanceSumWithinTerm, but for advance rows
        /// dated before From. Returns 0 when From is unset.
        /// </summary>
        private decimal GetUsableAdvanceSumPreTerm(ActivityTableBase tbl)
        {
            if (From > DateTime.MinValue)
            {
                var sum = tbl.AsEnumerable()
                                .Cast<DataRow>()
                                .Where((row) => row.Field<bool>(tbl.colIsForAdvance) &&
                                    row.Field<DateTime>(tbl.colDate) < From)
                                .Select((row) => DataUtility.ConvertField<decimal>(row, tbl.colTotalPrice)
                                    - DataUtility.ConvertField<decimal>(row, tbl.colAdvanceAmount))
                                .Sum();

                return sum;
            }

            return 0;
        }

        #region /* --- ABSTRACT METHODS --- */

        /// <summary>
        /// The activity entity is only built through LoadActivity, so this and the other standard
        /// entity operations below throw NotSupportedException.
        /// </summary>
        public override void NewEntity()
        {
            throw new NotSupportedException();
        }

        public override EntityDataSet CopyEntity()
        {
            throw new NotSupportedException();
        }

        public override void LoadEntity(int id)
        {
            throw new NotSupportedException();
        }

        public override void SaveEntity()
        {
            throw new NotSupportedException();
        }

        public override void DeleteEntity()
        {
            throw new NotSupportedException();
        }

        #endregion /* --- ABSTRACT METHODS --- */

        /// <summary>
        /// Calculates the amount at some point in time.
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public decimal GetAmountToDate(DateTime date)
        {
            // The date must lie within From..To, inclusive. The result is AmountInitial plus the
            // net of all four tables from From through date, so AmountInitial must already hold
            // the opening balance from a load. Example: AmountInitial 1000, with income 200 and
            // issue 50 up to date, gives 1150.
            if (date < From || date > To)
                throw new InvalidOperationException("Date is out of period!");

            decimal result = 0;

            var flyingIncome = GetTableSumToDateWithoutInitState(_tblFlyingActivities, date, ExternalMoveType.Income);
            var flyingIssue = GetTableSumToDateWithoutInitState(_tblFlyingActivities, date, ExternalMoveType.Outgoing);
            var paraIncome = GetTableSumToDateWithoutInitState(_tblParaActivities, date, ExternalMoveType.Income);
            var paraIssue = GetTableSumToDateWithoutInitState(_tblParaActivities, date, ExternalMoveType.Outgoing);
            var financialIncome = GetTableSumToDateWithoutInitState(_tblFinancialActivities, date, ExternalMoveType.Income);
            var financialIssue = GetTableSumToDateWithoutInitState(_tblFinancialActivities, date, ExternalMoveType.Outgoing);
            var stockIncome = GetTableSumToDateWithoutInitState(_tblStockActivities, date, ExternalMoveType.Income);
            var stockIssue = GetTableSumToDateWithoutInitState(_tblStockActivities, date, ExternalMoveType.Outgoing);

            var totalIncome = flyingIncome + financialIncome + stockIncome + paraIncome;
            var totalIssue = flyingIssue + financialIssue + stockIssue + paraIssue;

            result = this.AmountInitial + (totalIncome - totalIssue);

            return result;
        }
    }
}
