/*
 * Plain DataTable "tblUnion" holding integer UnionID and UnionName columns, added to the table in
 * that order.
 */
using System.Data;



namespace FO.Module_Lists
{
	public class UnionDataTable : DataTable
	{
		const string TABLE_NAME = "tblUnion";

		public readonly DataColumn colUnionID = new DataColumn("UnionID", typeof(int));
		public readonly DataColumn colUnionName = new DataColumn("UnionName", typeof(string));
							 

		public UnionDataTable()
		{
			Columns.Add(colUnionID);
			Columns.Add(colUnionName);

			TableName = TABLE_NAME;
		}

	}
}
