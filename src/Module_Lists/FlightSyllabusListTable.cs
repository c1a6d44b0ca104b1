/*
 * Defines an in-memory table of training flight syllabus entries with an integer ID, a name and a
 * note column, exposed as public fields so callers can address row values by column object.
 */
using System.Data;

namespace FO.Module_Lists {

    /// <summary>
    /// Klase pamatnodarbību veidu datu sarakstam.
    /// </summary>
    public class FlightSyllabusListTable : DataTable {

        /// <summary>Primārais atslēgas lauks</summary>
        public readonly DataColumn colTrainingFlightSyllabusID = new DataColumn("TrainingFlightSyllabusID", typeof(int));
        /// <summary>Nosaukuma lauks</summary>
        public readonly DataColumn colName = new DataColumn("Name", typeof(string));
        /// <summary>Piezīmju lauks</summary>
        public readonly DataColumn colNote = new DataColumn("Note", typeof(string));

        public FlightSyllabusListTable() {
            TableName = "tblTrainingFlightSyllabus";

            // Columns are added in ID, name, note order, so positional row access such as
            // ItemArray follows that order.
            Columns.AddRange(new DataColumn[] { colTrainingFlightSyllabusID, colName, colNote });

        }
    }
}
