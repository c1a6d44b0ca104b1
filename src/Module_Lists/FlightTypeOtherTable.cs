/*
 * Defines a DataTable for the tblFlightTypeOther list with an integer ID column and a name column,
 * both added in the constructor.
 */
using System.Data;

using FO.Data;

namespace FO.Module_Lists
{
	public class FlightTypeOtherTable : DataTable
	{
		public const string TABLE_NAME = "tblFlightTypeOther";

		public readonly DataColumn colFlightTypeOtherID = new DataColumn("FlightTypeOtherID", typeof(int));
		public readonly DataColumn colFlightTypeName = new DataColumn("FlightTypeName", typeof(string));		
		
		public FlightTypeOtherTable()
		{
			this.Columns.Add(colFlightTypeOtherID);
			this.Columns.Add(colFlightTypeName);

			this.TableName = TABLE_NAME;
		}    
	}
}
