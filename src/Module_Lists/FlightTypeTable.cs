/*
 * Lists flight types by name, each with a `SportVAT` flag. Lookups use a `DataTable.Select` filter
 * on the name and return the first match. `FindSportVAT` builds on `FindFlightType` and yields
 * false when the name is not found.
 */
using System;
using System.Linq;
using System.Data;
using FO.Data;

namespace FO.Module_Lists
{
    /// <summary>
    /// Represents the strongly named DataTable class.
    ///</summary>
    public class FlightTypeTable : DataTable
    {

        public const string TABLE_NAME = "tblFlightType";
		public readonly DataColumn colFlightTypeID = new DataColumn("FlightTypeID", typeof(int));
        public readonly DataColumn colFlightTypeName = new DataColumn("FlightTypeName", typeof(string));
        public readonly DataColumn colSportVAT = new DataColumn("SportVAT", typeof(bool));        

        public FlightTypeTable()
        {
            Columns.Add(colFlightTypeID);
            Columns.Add(colFlightTypeName);
            Columns.Add(colSportVAT);
            TableName = TABLE_NAME;
        }

        public DataRow FindFlightType(string flightTypeName)
        {
            DataRow row = null;
            // Single quotes are doubled so the name stays one literal in the filter. For example,
            // Pilot's becomes FlightTypeName='Pilot''s'.
            string escapedName = flightTypeName == null ? null : flightTypeName.Replace("'", "''");
            string filter = string.Format("{0}='{1}'", colFlightTypeName.ColumnName, escapedName);
            // `Select` with a filter only returns current rows, so deleted types are not found.
            DataRow[] rows = this.Select(filter);

            if (rows.Length > 0)
            {
                row = rows[0];
            }
            
            return row;
        }
        
        public bool FindSportVAT(string flightTypeName)
        {
            bool isSportVAT = false;
            DataRow row = FindFlightType(flightTypeName);
            if (row != null)
            {
                // `Convert.ToBoolean` reads the cell as stored; an unknown name never reaches this
                // line and gives false.
                isSportVAT = Convert.ToBoolean(row[colSportVAT]);
            }
            return isSportVAT;
        }
    }
}
