/*
 * Keeps a training organisation in memory as a DataSet: one organisation table plus a child table
 * of training kinds, linked on TrainingOrgID by a DataRelation. Loading, saving and deleting are
 * handed to DataManagerTrainingOrg. After a save the entity reloads itself from the database and
 * refreshes the global training-kind and organisation lists. The two table classes declare their
 * columns and table names and add validation and lookup helpers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using FO.Data;
using FO.Module_Lists;
using FO.Users;

namespace FO.Module_School
{
    public class EntityTrainingOrg : EntityDataSet
    {
        public EntityTrainingOrg()
        {
            this.TableOrg = new TableTrainingOrg();
            this.TableTrainingKinds = new TableTrainingKind();

            this.Tables.Add(this.TableOrg);
            this.Tables.Add(this.TableTrainingKinds);            

            // Both tables are added to the DataSet first, because a DataRelation can only link
            // columns of tables that belong to the same set.
            _relOrgToTrainingKinds = Relations.Add("OrgToTrainingKinds", TableOrg.colTrainingOrgID, TableTrainingKinds.colTrainingOrgID);
        }

        private DataRelation _relOrgToTrainingKinds;
        private DataManagerTrainingOrg _dm = new DataManagerTrainingOrg();
        public TableTrainingOrg TableOrg { get; private set; }
        public TableTrainingKind TableTrainingKinds { get; private set; }

        /// <summary>
        /// Clears both tables first, so a reused instance ends up with exactly one new organisation
        /// row and no kinds.
        /// </summary>
        public override void NewEntity()
        {
            Clear();
            TableOrg.NewRecord();
        }

        /// <summary>
        /// Creates the kind as a child of TableOrg.EntityRow, so NewEntity or LoadEntity must have
        /// produced that row first.
        /// </summary>
        public DataRow NewTrainingKind()
        {
            var row = TableTrainingKinds.NewChildRow(TableOrg.EntityRow, null);

            return row;
        }

        /// <summary>
        /// The copy gets its own new organisation row, and all kinds are re-parented to that row,
        /// so no copied kind points at the source organisation.
        /// </summary>
        public override EntityDataSet CopyEntity()
        {
            EntityTrainingOrg copy = new EntityTrainingOrg();
            copy.NewEntity();
            copy.TableOrg.CopyFromEntityTable(this.TableOrg);        
            copy.TableTrainingKinds.CopyAllRows(this.TableTrainingKinds,copy.TableOrg.EntityRow);
            return copy;
        }

        public override void LoadEntity(int id)
        {      
            // Clears before loading, so rows from an earlier load are not mixed with the newly
            // loaded ones.
            Clear();
            _dm.LoadTrainingOrg(this, id);
        }

        public override void SaveEntity()
        {
            // Audit columns are stamped with the current user before writing. Afterwards the
            // entity is reloaded by the ID read from TableOrg, and both global lists are refreshed
            // so they reflect the saved names and kinds.
            EntityDataTableStdColumns.SetAuditColumns(TableOrg, User.Current.UserName);
            _dm.SaveTrainingOrg(this);
            LoadEntity(TableOrg.colTrainingOrgID.GetValue<int>());
            FO.Module_Lists.GlobalLists.TrainingKindList.Refresh();
            FO.Module_Lists.GlobalLists.TrainingOrgList.Refresh();           
        }

        public override void DeleteEntity()
        {            
            // DataManagerTrainingOrg marks only the organisation row deleted and writes both
            // tables.
            _dm.DeleteTrainingOrg(this);
        }

        public override void Validate()
        {
            // Base checks run first. Only the organisation table gets an extra check; the kinds
            // table is not validated here.
            base.Validate();
            TableOrg.Validate();
        }
    }

    public class TableTrainingOrg : EntityDataTable
    {
        public const string TABLE_NAME = "tblTrainingOrg";

        public readonly EntityDataColumnAutoIncrement colTrainingOrgID = new EntityDataColumnAutoIncrement("TrainingOrgID");
        public readonly EntityDataColumn colName = new EntityDataColumn("Name", typeof(string));
        public readonly EntityDataColumn colRegNumber = new EntityDataColumn("RegNumber", typeof(string)) { Copy = false };
        public readonly EntityDataColumn colNote = new EntityDataColumn("Note", typeof(string));

        public TableTrainingOrg()
        {
            EntityDataColumn[] cols = new EntityDataColumn[]{
                colTrainingOrgID,               
                colName,
                colRegNumber,
                colNote
            };

            Columns.AddRange(cols);

            this.TableName = TABLE_NAME;

            // Audit columns are appended after the declared columns. SaveEntity fills them through
            // SetAuditColumns.
            EntityDataTableStdColumns.AddAuditColumns(this);
        }

        public DataRow NewRecord()
        {
            DataRow r = this.NewRow();
            // The row is added to Rows straight away, so it is in the Added state and is inserted
            // on the next save.
            this.Rows.Add(r);
            return r;
        }

        public override void Validate()
        {
            base.Validate();

            // A null or empty name does not throw. It only stores "err_setName" on colName.Error.
            if (string.IsNullOrEmpty(colName.GetValue<string>()))
                colName.Error = "err_setName";     
        }
    }

    public class TableTrainingKind : EntityDataTable
    {
        public const string TABLE_NAME = "tblTrainingOrgTrainingKind";

        public readonly EntityDataColumnAutoIncrement colTrainingKindID = new EntityDataColumnAutoIncrement("TrainingKindID");
        public readonly EntityDataColumn colTrainingOrgID = new EntityDataColumn("TrainingOrgID", typeof(int)) { Copy = false };
        public readonly EntityDataColumn colTrainingFlightSyllabusID = new EntityDataColumn("TrainingFlightSyllabusID", typeof(int));
        public readonly EntityDataColumn colTrainingTheorSyllabusID = new EntityDataColumn("TrainingTheorSyllabusID", typeof(int));
        public readonly EntityDataColumn colName = new EntityDataColumn("Name", typeof(string));
        public readonly EntityDataColumn colNote = new EntityDataColumn("Note", typeof(string));

        public TableTrainingKind()
        {
            EntityDataColumn[] cols = new EntityDataColumn[]{
                colTrainingKindID,               
                colTrainingOrgID,
                colTrainingFlightSyllabusID,
                colTrainingTheorSyllabusID,
                colName,
                colNote                              
            };

            Columns.AddRange(cols);          
            this.TableName = TABLE_NAME;
        }

        public DataRow FindTrainingKind(int trainingKindId)
        {
            // Searches only undeleted rows and returns null when no kind has the ID. Field<int>
            // expects each row to hold a TrainingKindID.
            var r = (from row in this.UndeletedRows() where (row.Field<int>(colTrainingKindID) == trainingKindId) select row).FirstOrDefault();
            return r;

        }

        public string GetTrainingKindName(int trainingKindId)
        {
            // Returns null when no undeleted kind has the ID.
            var n = (from row in this.UndeletedRows()
            where (row.Field<int>(colTrainingKindID) == trainingKindId)
            select DataUtility.ConvertField<string>(row, colName)).FirstOrDefault();

            return n;
        }
    }
}
