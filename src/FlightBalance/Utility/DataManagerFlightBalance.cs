/*
 * Loads and saves the whole weight-and-balance library table through the DataManager helpers.
 * Loading selects all of the table's fields with no filter inside a plain data context. Saving
 * writes the table's changes, keyed on the library ID column, inside a transaction, so the rows
 * are written in one transaction.
 */
using FO.Data;

namespace FlightBalance.Utility
{
    public class DataManagerFlightBalance : DataManager
    {
        /// <summary>
        /// nacte kompletni wb library
        /// </summary>
        public void LoadWBLibrary(TableWBLibrary tbl)
        {
            RunInDataContext(ctx => {
                string fieldsCsv = DataUtility.CreateFieldString(tbl, string.Empty, ", ");
                string sql = string.Format("SELECT {0} FROM {1}", fieldsCsv, tbl.TableName);
                ctx.FillTable(sql, tbl);
            });
        }

        public void SaveWBLibrary(TableWBLibrary tbl)
        {
            RunInDataContextTransaction(ctx => {
                UpdateEntityTable(tbl, tbl.colWBLibraryID, ctx.Conn, ctx.Trans );
            });
        }
    }
}
