/*
 * Loads, saves and deletes reminder rows of tblTatReminder keyed by TatReminderID. Each operation
 * has a form taking a caller's DataContext, so it can join a larger unit of work, and an overload
 * that opens its own context; only the saving overload runs inside a transaction.
 */
using FO.Data;

namespace FO.Module_Camo
{
    public class DataManagerTatReminder : DataManager
    {
        #region Load
        /// <summary>
        /// Fills the entity's reminder table with the row whose TatReminderID equals id.
        /// </summary>
        public static void LoadTatReminder(DataContext ctx, EntityTatReminder ds, int id)
        {
            ctx.LoadEntityTable(ds.TableReminder, ds.TableReminder.colTatReminderID, id);
        }

        public void LoadTatReminder(EntityTatReminder ds, int id)
        {
            RunInDataContext(ctx => LoadTatReminder(ctx, ds, id));
        }
        #endregion // Load

        #region Save
        public static void SaveTatReminder(DataContext ctx, EntityTatReminder ds)
        {
            UpdateEntityTable(ds.TableReminder, ds.TableReminder.colTatReminderID, ctx);
        }

        public void SaveTatReminder(EntityTatReminder ds)
        {
            RunInDataContextTransaction(ctx => SaveTatReminder(ctx, ds));
        }
        #endregion // Save

        #region Delete
        public void DeleteTatReminder(DataContext ctx, int id)
        {
            const string sqlTatReminder = "DELETE FROM tblTatReminder WHERE TatReminderID=@ID";
            ctx.RunSql(sqlTatReminder, CommandParam.Int("@ID", id));
        }

        public void DeleteTatReminder(int id)
        {
            RunInDataContext(ctx => DeleteTatReminder(ctx, id));
        }
        #endregion // Delete

        #region LoadList
        public TableTatReminder LoadTatReminderList(params int[] ids)
        {
            var tbl = new TableTatReminder();
            // Null or empty ids skip the database entirely, so LoadTatReminderList() returns an
            // empty table with zero rows.
            if (ids != null && ids.Length > 0)
                RunInDataContext(ctx => ctx.LoadEntityTable(tbl, tbl.colTatReminderID, ids));

            return tbl;
        }

        #endregion // LoadList
    }
}
