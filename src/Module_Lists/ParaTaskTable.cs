using System.Data;
using System.Linq;
using FO.Data;

namespace FO.Module_Lists {
    /// <summary>
    /// Izpletņlēcēju uzdevumu datu tabulas klase
    /// </summary>
    public class ParaTaskTable : TypedDataTable<ParaTaskRow> {

        /// <summary>Tabulas nosaukums</summary>
        public const string TABLE_NAME = "tblParaTask";

        /// <summary>Kolonnas PK</summary>
        public readonly EntityDataColumnAutoIncrement colParaTaskID = new EntityDataColumnAutoIncrement("ParaTaskID");
        /// <summary>
        /// Numeric columns default to 0 so new rows read as 0 instead of DBNull.
        /// </summary>
        public readonly System.Data.DataColumn colParaTaskNumber = new System.Data.DataColumn("ParaTaskNumber", typeof(int)) { DefaultValue = 0 };
        public readonly System.Data.DataColumn colParaTaskName = new System.Data.DataColumn("ParaTaskName", typeof(string));
        public readonly System.Data.DataColumn colMinJumpCount = new System.Data.DataColumn("MinJumpCount", typeof(int)) { DefaultValue = 0 };
        public readonly System.Data.DataColumn colMinDropHeight = new System.Data.DataColumn("MinDropHeight", typeof(int)) { DefaultValue = 0 };
        public readonly System.Data.DataColumn colMinOpeningHeight = new System.Data.DataColumn("MinOpeningHeight", typeof(int)) { DefaultValue = 0 };
        public readonly System.Data.DataColumn colOpeningType = new System.Data.DataColumn("OpeningType", typeof(string));


        /// <summary>
        /// Inicializē jaunu tabulas klasi
        /// </summary>
        public ParaTaskTable() {

            // Column order here sets the column order of the table.
            System.Data.DataColumn[] allColumns = {
                                                     colParaTaskID,
                                                     colParaTaskNumber,
                                                     colParaTaskName,
                                                     colMinJumpCount,
                                                     colMinDropHeight,
                                                     colMinOpeningHeight,
                                                     colOpeningType
                                                 };

            Columns.AddRange(allColumns);
            // The table name is what data loading matches this table by.
            TableName = TABLE_NAME;

        }

        /// <summary>
        /// Atgriež uzdevuma aprakstu pēc identifikatora
        /// </summary>
        /// <param name="taskId">Uzdevuma Id</param>
        /// <returns>Uzdevuma apraksts vai null</returns>
        public ParaTaskRow GetTask(int taskId) {
            // Cast works because NewRow builds ParaTaskRow through the typed base table.
            var tasks = this.AsEnumerable().Cast<ParaTaskRow>().Where(r => r.RowState != DataRowState.Deleted && r.ParaTaskID == taskId);

            // Null when no row has this ID; callers must check.
            return tasks.FirstOrDefault();
        }

        /// <summary>
        /// Atgriež uzdevuma nosaukumu pēc identifikatora, ja tāds eksistē, citādi atgriež null
        /// </summary>
        /// <param name="taskId">Uzdevuma Id</param>
        /// <returns>Nosaukums vai null</returns>
        public string GetTaskName(int taskId) {
            var names = this.AsEnumerable().Cast<ParaTaskRow>().Where(r => r.RowState != DataRowState.Deleted && r.ParaTaskID == taskId).Select(r => r.ParaTaskName);

            // Returns null both when the ID is missing and when the name is null.
            return names.FirstOrDefault();
        }

        /// <summary>
        /// Atgriež uzdevuma numuru pēc identifikatora, ja tāds eksistē, citādi atgriež 0
        /// </summary>
        /// <param name="taskId">Uzdevuma Id</param>
        /// <returns>Numurs vai 0</returns>
        public int GetTaskNumber(int taskId) {
            var numbers = this.AsEnumerable().Cast<ParaTaskRow>().Where(r => r.RowState != DataRowState.Deleted && r.ParaTaskID == taskId).Select(r => r.ParaTaskNumber);

            // Returns 0 when the ID is missing, which can't be told apart from a task numbered 0.
            return numbers.FirstOrDefault();
        }

        /// <summary>
        /// Atgriež uzdevuma numuru un nosaukumu, ja tāds eksistē, citādi atgriež tukšu tekstu
        /// </summary>
        /// <param name="taskId">Uzdevuma Id</param>
        /// <returns>Numurs un nosaukums (piemēram, 1.0 - Ekipējuma un aparatūras pārbaude lidojumam)</returns>
        public string GetTaskNumberAndName(int taskId, string separator = " - ") {
            ParaTaskRow task = GetTask(taskId);

            if (task == null)
                return string.Empty;

            // E.g. number 3, default separator and name "Jump" give "3 - Jump".
            return string.Format("{0}{1}{2}", task.ParaTaskNumber, separator, task.ParaTaskName);
        }
    }

    /// <summary>
    /// Izpletņlēcēju uzdevumu datu ieraksta klase
    /// </summary>
    public class ParaTaskRow : TypedDataRow<ParaTaskTable> {

        #region Constructor

        /// <summary>
        /// Inicializē jaunu tabulas ieraksta klasi.
        /// <remarks>
        /// Publisks konstruktors ir nepieciešams. DataTable.NewRow() izsauk šo konstruktoru caur Reflection.
        /// </remarks>
        /// </summary>
        /// <param name="bld">Ieraksta instances, kas pierakstā kolonnu vērtības</param>
        public ParaTaskRow(System.Data.DataRowBuilder bld) : base(bld) { }

        #endregion

        /// <summary>
        /// Ierakstas pirmatslēga lauks
        /// </summary>
        public int ParaTaskID {
            // Typed accessors go through TypedTable columns, so the row must belong to a
            // ParaTaskTable.
            get { return GetValue<int>(TypedTable.colParaTaskID); }
            set { this[TypedTable.colParaTaskID] = value; }
        }

        /// <summary>
        /// Uzdevuma numurs
        /// </summary>
        public int ParaTaskNumber {
            get { return GetValue<int>(TypedTable.colParaTaskNumber); }
            set { this[TypedTable.colParaTaskNumber] = value; }
        }

        /// <summary>
        /// Uzdevuma nosaukums
        /// </summary>
        public string ParaTaskName {
            get { return GetValue<string>(TypedTable.colParaTaskName); }
            set { this[TypedTable.colParaTaskName] = value; }
        }

        /// <summary>
        /// Minimālais lēcienu skaits
        /// </summary>
        public int MinJumpCount {
            get { return GetValue<int>(TypedTable.colMinJumpCount); }
            set { this[TypedTable.colMinJumpCount] = value; }
        }

        /// <summary>
        /// Minimālais kritiena augstuma vērtība
        /// </summary>
        public int MinDropHeight {
            get { return GetValue<int>(TypedTable.colMinDropHeight); }
            set { this[TypedTable.colMinDropHeight] = value; }
        }

        /// <summary>
        /// Minimālais atvēršanas augstuma vērtība
        /// </summary>
        public int MinOpeningHeight {
            get { return GetValue<int>(TypedTable.colMinOpeningHeight); }
            set { this[TypedTable.colMinOpeningHeight] = value; }
        }

        /// <summary>
        /// Atvēršanas tips
        /// </summary>
        public string OpeningType {
            get { return GetValue<string>(TypedTable.colOpeningType); }
            set { this[TypedTable.colOpeningType] = value; }
        }
    }
}
