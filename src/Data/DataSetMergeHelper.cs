using System.Data;
using System.Linq;

namespace FO.Data
{
    /// <summary>
    /// Brings the edits made in a copy of a table (a copy whose changes were accepted when it was
    /// made) back into the original table.
    /// </summary>
    public static class DataSetMergeHelper
    {
        /// <summary>
        /// Rows are matched by the key column: added rows of src are added to dst with their key,
        /// modified rows overwrite the dst row with the same key, deleted rows delete it.
        /// </summary>
        public static void MergeChanges(DataTable dst, DataTable src, string keyColumnName)
        {
            foreach (DataRow srcRow in src.Rows.Cast<DataRow>().ToList())
            {
                switch (srcRow.RowState)
                {
                    case DataRowState.Added:
                        DataRow newRow = dst.NewRow();
                        CopyValues(srcRow, newRow);
                        dst.Rows.Add(newRow);
                        break;
                    case DataRowState.Modified:
                        DataRow dstRow = FindRow(dst, keyColumnName, srcRow[keyColumnName, DataRowVersion.Original]);
                        if (dstRow != null)
                            CopyValues(srcRow, dstRow);
                        break;
                    case DataRowState.Deleted:
                        DataRow delRow = FindRow(dst, keyColumnName, srcRow[keyColumnName, DataRowVersion.Original]);
                        if (delRow != null)
                            delRow.Delete();
                        break;
                }
            }
        }

        private static DataRow FindRow(DataTable tbl, string keyColumnName, object key)
        {
            return tbl.Rows.Cast<DataRow>().FirstOrDefault(r => r.RowState != DataRowState.Deleted && Equals(r[keyColumnName], key));
        }

        private static void CopyValues(DataRow src, DataRow dst)
        {
            foreach (DataColumn col in dst.Table.Columns)
            {
                if (!string.IsNullOrEmpty(col.Expression) || !src.Table.Columns.Contains(col.ColumnName))
                    continue;
                if (!Equals(dst[col], src[col.ColumnName]))
                    dst[col] = src[col.ColumnName];
            }
        }
    }
}
