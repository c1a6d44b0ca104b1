/*
 * Defines a two-column DataTable schema for technical logbook corrective actions, holding an
 * auto-increment identifier and a name.
 */
using System.Data;
using FO.Data;

namespace FO.Module_Lists
{
    public class TableTechnicalLogBookCorrectiveAction : DataTable
    {
        public const string TABLE_NAME = "tblTechnicalLogBookCorrectiveAction";
        public readonly EntityDataColumnAutoIncrement colTechnicalLogBookCorrectiveActionID = new EntityDataColumnAutoIncrement("TechnicalLogBookCorrectiveActionID");
        public readonly DataColumn colName = new DataColumn("Name", typeof(string));

        public TableTechnicalLogBookCorrectiveAction()
        {
            // Sets the table name and adds both columns; the constructor loads no rows.
            this.TableName = TABLE_NAME;
            this.Columns.AddRange(new DataColumn[]
                {
                    colTechnicalLogBookCorrectiveActionID, colName
                });
        }
    }
}
