/*
 * Holds per-account payment figures for one period: duty hours, paid hours, points and amount. The
 * table defines its seven columns itself. LoadData records the period sequence and year, empties
 * the table and has the work-activity data manager fill it. Only the table is passed to the
 * manager, so the period and year are set on the table before that call.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace FO.Module_WorkActivity
{
	/// <summary>
	/// Represents PaymentToAccounts table
	/// </summary>
    public class PaymentToAccountsTable : DataTable
    {
        public const String TABLE_NAME = "tblPaymentToAccounts";

		public readonly DataColumn colAccountID = new DataColumn("AccountID", typeof(int));
		public readonly DataColumn colIndx = new DataColumn("Indx", typeof(String));
		public readonly DataColumn colAccountName = new DataColumn("AccountName", typeof(String));
		public readonly DataColumn colHoursToDuty = new DataColumn("HoursToDuty", typeof(decimal));
		public readonly DataColumn colHoursToPay = new DataColumn("HoursToPay", typeof(decimal));
		public readonly DataColumn colPointsToPay = new DataColumn("PointsToPay", typeof(int));
		public readonly DataColumn colAmountToPay = new DataColumn("AmountToPay", typeof(decimal));

		/// <summary>
		/// Constructor
		/// </summary>
		public PaymentToAccountsTable() : base()
		{
			// The order of this array sets the column order in the table.
			DataColumn[] tmp = { colAccountID, colIndx, colAccountName, colHoursToDuty, colHoursToPay, colPointsToPay, colAmountToPay };
			this.Columns.AddRange(tmp);

            // The table name is the constant above, so code can find the table by TABLE_NAME.
            this.TableName = PaymentToAccountsTable.TABLE_NAME;
		}
        /// <summary>
        /// currently loaded period sequence
        /// </summary>
        int _periodSequence;
        /// <summary>
        /// currently loaded year
        /// </summary>
        int _year;

        /// <summary>
        /// currently loaded period sequence
        /// </summary>
        public int PeriodSequence { get { return _periodSequence; } }
        /// <summary>
        /// currently loaded year
        /// </summary>
        public int Year { get { return _year; } }
        /// <summary>
        /// Loads data
        /// </summary>
        /// <param name="periodSequence"></param>
        /// <param name="year"></param>
        public void LoadData(int periodSequence, int year)
        {
            // Stored before loading so PeriodSequence and Year already report the new period while
            // the data manager runs.
            _periodSequence = periodSequence;
            _year = year;

            // Removes the rows of any previous load so a reload replaces them rather than
            // appending.
            this.Clear();

            DataManagerWorkActivity dm = new DataManagerWorkActivity();
            dm.LoadPaymentsToAccounts(this);
        }
    }
}
