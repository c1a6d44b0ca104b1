/*
 * Loads and saves a training staff entity made of the staff row plus its license, course, check
 * and attachment tables. Loads and saves both cover every one of these tables, and saving runs in
 * a single transaction.
 */
namespace FO.Module_School {

    // --- STAFF MANAGER ---
    public class DataManagerTrainingStaff : FO.Data.DataManager {

        /// <summary>
        /// Child tables are loaded by the staff ID through their parent or staff ID column, in the
        /// same context as the staff row.
        /// </summary>
        public void LoadStaff(EntityTrainingStaff ds, int id) {
            RunLoadEntityTablesSimple(ds.TableStaff, ds.TableStaff.colTrainingStaffID, id, ctx => {
                ctx.LoadEntityTable(ds.TableLicense, ds.TableLicense.colParentID, id);
                ctx.LoadEntityTable(ds.TableCourses, ds.TableCourses.colTrainingStaffID, id);
                ctx.LoadEntityTable(ds.TableChecks, ds.TableChecks.colTrainingStaffID, id);
                ds.TableAttachment.LoadFromDatabase(ctx, id);
            });
        }

        public void SaveStaff(EntityTrainingStaff ds) {
            RunInDataContextTransaction(ctx => UpdateStaff(ds, ctx));
        }

        /// <summary>
        /// The staff row is marked deleted and the same update pass writes the change.
        /// </summary>
        public void DeleteStaff(EntityTrainingStaff ds) {
            RunInDataContextTransaction(ctx => {
                ds.TableStaff.EntityRow.Delete();
                UpdateStaff(ds, ctx);
            });
        }

        /// <summary>
        /// The staff row is written before its license, course, check and attachment tables, all on
        /// one connection and transaction.
        /// </summary>
        public void UpdateStaff(EntityTrainingStaff ds, FO.Data.DataContext ctx) {
            UpdateEntityTable(ds.TableStaff, ds.TableStaff.colTrainingStaffID, ctx.Conn, ctx.Trans);
            UpdateEntityTable(ds.TableLicense, ds.TableLicense.colID, ctx.Conn, ctx.Trans);
            UpdateEntityTable(ds.TableCourses, ds.TableCourses.colID, ctx.Conn, ctx.Trans);
            UpdateEntityTable(ds.TableChecks, ds.TableChecks.colID, ctx.Conn, ctx.Trans);
            ds.TableAttachment.SaveToDatabase(ctx);
        }

    }

}
