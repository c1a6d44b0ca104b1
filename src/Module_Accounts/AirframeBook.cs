/*
 * Airframe version of the aggregate book: it supplies its own table with aerobatic-hour columns
 * and keeps a running aerobatic total across rows. CreateBookTable stores the table in a field
 * that the other overrides read, so it has to run before them. The totals pass resets the running
 * value in OnComputeTotalsStart and then advances it row by row in OnComputeTotalRow.
 */
using System.Data;

namespace FO.Module_Accounts
{
	public class AirframeBook : AggregateBookBase
	{
		#region Constructors

		public AirframeBook ()
		{
		}

		#endregion

		#region Interface

		public AirframeBookTable TableAirframeBook
		{
			get { return _tbl; }
		}

		#endregion

		#region Evevnts

		protected override AggregateBookTableBase CreateBookTable ()
		{
			_tbl = new AirframeBookTable ();
			return _tbl;
		}

		protected override int InitStateTotalId
		{
			get { return 1; }
		}

		protected override int InitStateOverhaulId
		{
			get { return 2; }
		}

		protected override bool HasInitStatesStartTime
		{
			get { return true; }
		}

		protected override bool MultipleFlightTimeWithAcroCoef
		{
			get { return false; }
		}

		protected override void OnInsertInitStateRow ( DataRow row )
		{
			if ( InitStateAcro != null ) row[_tbl.colTotalAcroHours] = InitStateAcro.HoursCountWithCorrection;
		}

		protected override void OnComputeTotalsStart ()
		{
			// The running aerobatic total starts from the initial hours plus correction; without
			// an initial state it starts from zero.
			_totalAcro = 0;
			if ( InitStateAcro != null ) _totalAcro = InitStateAcro.HoursCount + InitStateAcro.HoursCountCorrection;
		}

		protected override void OnComputeTotalRow ( DataRow row, int time, int tos, int acro, int cycles, decimal tach, decimal hobbs )
		{
			// The running total is passed by ref, so each row's increment carries over to the next
			// row.
			SetTimeIncrement ( row, ref _totalAcro, acro, 0, InitStateAcro, _tbl.colTotalAcroHours, _tbl.colTotalAcroMinutes );
		}

		#endregion

		#region Fields

		private AirframeBookTable _tbl;
		private int _totalAcro;

		#endregion
	}
}
