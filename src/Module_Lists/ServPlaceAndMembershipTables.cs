/*
 * Service place table whose default view is sorted by name, plus builders of resource tables for
 * calendar controls. Each resource table holds the service places sorted by name, with an extra
 * row at index 0 whose ID is 0 and whose name is the unassigned resource text.
 * TableCalendarResources creates and fills a cached table on first read, and the parameterless
 * ReFillResourceTable refreshes that same instance. GetCalendarResourceTable builds a new,
 * uncached table on each call. A membership table with a name lookup by ID follows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using FO.Data;
using FO.Properties;
using DevExpress.XtraScheduler;

namespace FO.Module_Lists
{
    public class ServPlaceListTable : DataTable
    {
        public readonly EntityDataColumn colServPlaceID = new EntityDataColumn("ServPlaceID", typeof(int));
        public readonly EntityDataColumn colName = new EntityDataColumn("Name", typeof(string));
        public readonly EntityDataColumn colDescription = new EntityDataColumn("Description", typeof(string));

        public ServPlaceListTable()
		{
			this.TableName = "tblServPlace";
            this.Columns.AddRange(new DataColumn[] { this.colServPlaceID, this.colName, this.colDescription });
            this.DefaultView.Sort = this.colName.ColumnName;
		}
        #region getters
        /// <summary>
        /// Null until TableCalendarResources is first read, which is what creates and fills it.
        /// </summary>
        private DataTable _tableCalendarResource;
        public DataTable TableCalendarResources
        {
            get
            {
                if (_tableCalendarResource == null)
                {
                    _tableCalendarResource = CreateResrouceTable();
                    ReFillResourceTable(_tableCalendarResource);
                }
                return _tableCalendarResource;
            }
        }

        //vytvori tabulku ktera muze slouzit jako datasource pro kalendare
        private DataTable CreateResrouceTable()
        {
            // Copies only column names and types, so the resource table gets none of the source
            // columns' defaults or other settings.
            DataTable t = new DataTable();
            foreach (DataColumn col in this.Columns)
            {
                t.Columns.Add(col.ColumnName, col.DataType);
            }
            return t;
        }

        /// <summary>
        /// Refills the cached table in place so controls bound to it see the current rows;
        /// TableCalendarResources must have been read first to create that table.
        /// </summary>
        public void ReFillResourceTable()
        {
            ReFillResourceTable(_tableCalendarResource);
        }
        private void ReFillResourceTable(DataTable tbl)
        {
            // Clearing first stops a refill from duplicating the rows already copied.
            tbl.Clear();

            // must be sorted for calendar
            var rows = this.AsEnumerable().OrderBy(r => r.Field<string>(this.colName));
            // With no service places nothing is copied, and the table ends up holding only the
            // unassigned row.
            if (rows.Count() > 0)
                rows.CopyToDataTable<DataRow>(tbl, LoadOption.OverwriteChanges);
            // create "not assigned" row for calendar
            // WARNING: there is also named column created on row 0
            DataRow rowUnassigned = tbl.NewRow();
            // ID 0 marks the unassigned resource so calendar entries without a service place have
            // a row to map to.
            rowUnassigned["ServPlaceID"] = 0;
            rowUnassigned["Name"] = Properties.Resources.unassigned;

            // Inserting at index 0 puts the unassigned row ahead of the name-sorted rows.
            tbl.Rows.InsertAt(rowUnassigned, 0);
        }

        // WARNING: there is also named column created on row 0
        public DataTable GetCalendarResourceTable()
        {
            // When rows exist, this schema copy is replaced by the table CopyToDataTable builds.
            // When there are none, it is kept so the unassigned row still has columns, because the
            // parameterless CopyToDataTable throws on an empty source.
            DataTable tbl = CreateResrouceTable();
            var rows = this.AsEnumerable().OrderBy(r => r.Field<string>(this.colName));
            if (rows.Count() > 0)
                tbl = rows.CopyToDataTable<DataRow>();

            DataRow rowUnassigned = tbl.NewRow();
            rowUnassigned["ServPlaceID"] = 0;
            rowUnassigned["Name"] = Properties.Resources.unassigned;

            tbl.Rows.InsertAt(rowUnassigned, 0);

            return tbl;
        }
        #endregion

    }

    public class MembershipTable : DataTable
    {
        private const string TABLE_NAME = "tblMembership";
        public readonly DataColumn colMembershipID = new DataColumn("MembershipID", typeof(int));
        public readonly DataColumn colName = new DataColumn("Name", typeof(string));
        /// <summary>
        /// IsMember defaults to false, so a new row is not a member unless set.
        /// </summary>
        public readonly DataColumn colIsMember = new DataColumn("IsMember", typeof(bool)) { DefaultValue = false };
        
        public MembershipTable()
        {
            DataColumn[] cols = new DataColumn[] { this.colMembershipID, this.colName, this.colIsMember };
            this.Columns.AddRange(cols);
            this.TableName = TABLE_NAME;
        }

        public string GetMembershipName(int id)
        {
            // Looks only at undeleted rows and returns the first name whose membership ID matches,
            // or null when none does.
            return this.UndeletedRows()
                .Where(r => r.Field<int>(colMembershipID) == id)
                .Select(r => DataUtility.ConvertField<string>(r, this.colName))
                .FirstOrDefault();
        }
        
    }
}
