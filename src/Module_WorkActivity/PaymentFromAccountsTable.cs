using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using FO.Data;
using FO.Gen;
using FO.Module_Accounts;
using FO.Settings;

namespace FO.Module_WorkActivity {
    public class PaymentFromAccountsTable : DataTable {
        public const string TABLE_NAME = "tblPaymentFromAccounts";
        private const int AMOUNT_DECIMALS = 2;

        int _periodSequence;
        int _year;

        #region columns

        public readonly DataColumn colDebetAccountID = new DataColumn( "DebetAccountID", typeof( int ) );
        public readonly DataColumn colDebetIndx = new DataColumn( "IndxDebet", typeof( string ) );
        public readonly DataColumn colAccountNameDebet = new DataColumn( "AccountNameDebet", typeof( string ) );
        public readonly DataColumn colDebetAccountFullName = new DataColumn( "DebetAccountFullName", typeof( string ) );

        public readonly DataColumn colAccountID = new DataColumn( "AccountID", typeof( int ) );
        public readonly DataColumn colIndx = new DataColumn( "Indx", typeof( string ) );
        public readonly DataColumn colAccountName = new DataColumn( "AccountName", typeof( string ) );
        public readonly DataColumn colTotalHours = new DataColumn( "TotalHours", typeof( decimal ) );
        public readonly DataColumn colAmountFromAccount = new DataColumn("AmountFromAccount", typeof(decimal));

        #endregion

        public PaymentFromAccountsTable() :base() {
            var columns = new DataColumn[] {
                colDebetAccountID, colDebetIndx, colAccountNameDebet, colDebetAccountFullName,
                colAccountID, colIndx, colAccountName, colTotalHours, colAmountFromAccount
            };
            this.Columns.AddRange(columns);
            TableName = TABLE_NAME;

            // Computed column, for example "123" + " - " + "Fuel" gives "123 - Fuel".
            colDebetAccountFullName.Expression = string.Format("{0} + ' - ' + {1}", colDebetIndx.ColumnName, colAccountNameDebet.ColumnName);
        }

        public int PeriodSequence { get { return _periodSequence; } }
        public int Year { get { return _year; } }

        public void LoadData( int periodSequence, int year ) {

            var dm = new DataManagerWorkActivity();
            dm.RunInDataContext( (ctx) => {
                LoadData( ctx, periodSequence, year );
            }
            );
        }

        /// <summary>
        /// Loads the payment rows, then splits each worker's amount across that worker's accounts.
        /// Rows that end up at 0 are then removed.
        /// </summary>
        public void LoadData( DataContext ctx, int periodSequence, int year ) {
            _periodSequence = periodSequence;
            _year = year;
            this.Clear();

            DataManagerWorkActivity.LoadPaymentsFromAccounts( ctx, this );

            var allHoursDs = DataManagerWorkActivity.GetAccountsAllHours( ctx, periodSequence, year );
            foreach( DataRow row in allHoursDs.Rows ) {
                ProcessWorkerAccount( row.Field<int>("AccountID"), row.Field<decimal>( "TotalHours" ), row.Field<decimal>("AmountToPay") );
            }

            // now delete all that have the value of colAmountFromAccount equal to 0
            {
                var query = from r in this.AsEnumerable()
                            where r.Field<decimal>(colAmountFromAccount) == 0
                            select r;
                foreach( var row in query ) { row.Delete(); }
                // AcceptChanges takes out the deleted rows for good, so they will never be written
                // back as deletions.
                this.AcceptChanges();

            }

        }

        /// <summary>
        /// Splits totalAmount across the worker's rows in proportion to their hours. Each row but
        /// the last is rounded, and the last row takes the remainder so the sum matches exactly.
        /// For example, 100 split 1:1:1 gives 33.33, 33.33, 33.34. A totalHours of 0 with two or
        /// more rows gives 0 to every row but the last, which takes all of totalAmount.
        /// </summary>
        void ProcessWorkerAccount(int accountId, decimal totalHours, decimal totalAmount) {
            // ulozit kolik zariznout pracovnikovi totalAmount

            var query = from r in this.AsEnumerable()
                        where r.Field<int>(colAccountID) == accountId
                        select r;

            var i = 0;
            decimal processSum = 0.0M;
            foreach( var row in query ) {
                // The query is run again on every Count() call; breaking at the last row leaves
                // that row for the remainder.
                if( (++i) == query.Count() ) { break; } // udelam posledni radek jako zbytkovou hodnotu totalAmount
                var hours = row.Field<decimal>(colTotalHours);
                var percentOfHours = totalHours != 0 ? hours / totalHours : 0M;
                var valueToProcess = totalAmount * percentOfHours;
                valueToProcess = CommonSettings.Instance.WorkActivityRounding.Rounding.Round(valueToProcess);

                processSum += valueToProcess;
                row.SetField(colAmountFromAccount, valueToProcess);
            }

            // posledni v query dostane zbytkovou hodnotu
            // UWAGA, MUZE SE STAT, ZE ZAPRACOVAL 0 HODIN A SE TOTAL MOHLO STAT 0 HODIN PO ZAOKROUSTLENI
            if( query.Count() > 0 ) {
                // With a single row, that row gets all of totalAmount and the division never runs.
                var lastRow = query.Last();
                var lastValue = totalAmount - processSum;
                lastRow.SetField( colAmountFromAccount, lastValue );
            }
        }
    }
}
