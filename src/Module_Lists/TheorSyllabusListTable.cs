/*
 * Typed DataTable named tblTrainingTheorSyllabus with an integer ID, a name and a note column,
 * exposed as fields so callers can address cells without column-name strings.
 */
using System.Data;
using System.Collections.Generic;

namespace FO.Module_Lists
{
	public class TheorSyllabusListTable : DataTable
	{
		public readonly DataColumn colTrainingTheorSyllabusID = new DataColumn("TrainingTheorSyllabusID", typeof(int));
		public readonly DataColumn colName = new DataColumn("Name", typeof(string));
		public readonly DataColumn colNote = new DataColumn("Note", typeof(string));
		
		public TheorSyllabusListTable()
		{
			this.TableName = "tblTrainingTheorSyllabus";
			this.Columns.AddRange(new DataColumn[] { 
									colTrainingTheorSyllabusID,
									colName,
									colNote,
			});
		}
	}
}
