/*
 * Book table that adds integer aerobatic hours and minutes columns to the aggregate book columns
 * and takes its name from the airframe table constant.
 */
using FO.Data;

namespace FO.Module_Accounts
{
	public class AirframeBookTable : AggregateBookTableBase
	{
		#region Constructors

		public AirframeBookTable ()
		{
			Columns.Add ( colTotalAcroHours );
			Columns.Add ( colTotalAcroMinutes );

			TableName = TABLE_NAME_AF;
		}

		#endregion

		#region Fields

		public const	string			TABLE_NAME_AF			= "AirframeBookTable";
		/// <summary>
		/// Instance field initializers run before the constructor body, so these columns already
		/// exist when the constructor adds them.
		/// </summary>
		public readonly EntityDataColumn	colTotalAcroHours		= new EntityDataColumn ( "TotalAcroHours", typeof ( int ) );
		public readonly EntityDataColumn	colTotalAcroMinutes		= new EntityDataColumn ( "TotalAcroMinutes", typeof ( int ) );

		#endregion
	}
}
