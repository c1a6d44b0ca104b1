/*
 * Database access for statistics book definitions. It loads one definition by id, saves or deletes
 * it inside a data-context transaction, and checks that a name is not used by another row.
 */
using System;
using System.Data;
using System.Linq;

using FO.Data;

namespace FO.Module_Statistics
{
    public class DataManagerStatistics : DataManager
    {
        public void LoadStatisticsBooks(int id, EntityStatisticsBooks ds)
        {
            RunLoadEntityTablesSimple(ds.TableBooks, ds.TableBooks.colStatisticsBooksID, id, null);
        }

        public void SaveStatisticsBooks(EntityStatisticsBooks ds)
        {
            RunInDataContextTransaction(ctx =>
            {
                DataManager.UpdateEntityTable(ds.TableBooks, ds.TableBooks.colStatisticsBooksID, ctx);
            });
        }

        public void DeleteStatisticsBook(EntityStatisticsBooks ds)
        {
            RunInDataContextTransaction(ctx =>
            {
                // Marking the row deleted before UpdateEntityTable lets the update send the
                // deletion to the database.
                ds.TableBooks.EntityRow.Delete();
                DataManager.UpdateEntityTable(ds.TableBooks, ds.TableBooks.colStatisticsBooksID, ctx);
            });
        }

        /// <summary>
        /// Returns true when no other row in table has this Name. Excluding statisticsId lets a
        /// record keep its own name.
        /// </summary>
        public bool IsStatisticsNameUnique(int statisticsId, string name, string table, string idColumn)
        {
            // Table and column names cannot be SQL parameters, so they are bracket-quoted. The id
            // and the name go as @ID and @NAM.
            string sqlCommandString = string.Format("SELECT COUNT(*) FROM {0} WHERE {1} <> @ID AND [Name]=@NAM", QuoteIdentifier(table), QuoteIdentifier(idColumn));
            int count = 0;
            RunInDataContext(ctx =>
            {
                count = ctx.RunSqlGetScalar<int>(sqlCommandString, 
                    CommandParam.Int("@ID", statisticsId),
                    CommandParam.String("@NAM", name));
            });
            return count == 0;
        }

        /// <summary>
        /// An empty or null identifier is returned unchanged.
        /// </summary>
        private static string QuoteIdentifier(string identifier)
        {
            if (string.IsNullOrEmpty(identifier))
            {
                return identifier;
            }
            // Each dot-separated part is trimmed, stripped of outer brackets and rewrapped, with
            // inner "]" doubled. For example, "dbo.Books" becomes "[dbo].[Books]" and "a]b"
            // becomes "[a]]b]".
            return string.Join(".", identifier.Split('.').Select(p => "[" + p.Trim().Trim('[', ']').Replace("]", "]]") + "]"));
        }
    }
}
