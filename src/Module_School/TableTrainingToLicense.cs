/*
 * Stores visibility flags for a person's licences, qualifications and expertness entries in a
 * separate child table, each row tied to an entry by a kind key and the entry's original ID.
 * SetPeopleEntity adds an IsVisible column to the three PeopleEntity tables and copies the stored
 * flags onto them. After editing, GetPeopleEntity writes the flags back, adding rows for new
 * entries and deleting rows whose entry is gone. SetPeopleEntity has to run first, because
 * GetPeopleEntity reads the IsVisible column it creates.
 */
using System;
using System.Data;
using System.Linq;
using FO.Data;
using FO.Module_Accounts;

// ReSharper disable once CheckNamespace

namespace FO.Module_School
{
    public class TableTrainingToLicense : EntityDataTable
    {
        /// <summary>
        /// Values of colKey telling which PeopleEntity table a row's OrigID points into.
        /// </summary>
        public const string KEY_LICENSE = "LIC";
        public const string KEY_QUAL = "QUAL";
        public const string KEY_EXP = "EXP";
        public const string IS_VISIBLE_NAME = "IsVisible";

        public readonly EntityDataColumnAutoIncrement colID = new EntityDataColumnAutoIncrement("xxID");
        public readonly EntityDataColumn colParentID = new EntityDataColumn("xxParentID", typeof(int)) { Copy = false };
        public readonly EntityDataColumn colKey = new EntityDataColumn("Key", typeof(string)) { Copy = false };
        public readonly EntityDataColumn colOrigID = new EntityDataColumn("OrigID", typeof(int)) { Copy = false };
        public readonly EntityDataColumn colIsVisible = new EntityDataColumn("IsVisible", typeof(bool)) { Copy = false };

        /// <summary>
        /// Called each time a flag row is added, so a new row attaches to whatever parent the
        /// delegate returns at that moment.
        /// </summary>
        private Func<System.Data.DataRow> _getParentRowProc;

        /// <summary>
        /// Table, primary key and parent key names come from the caller, so one class can back
        /// differently named tables; the Key, OrigID and IsVisible column names stay fixed.
        /// </summary>
        public TableTrainingToLicense(string tableName, string primaryKeyName, string parentKeyName, Func<System.Data.DataRow> getParentRowProc)
        {
            TableName = tableName;
            colID.ColumnName = primaryKeyName;
            colParentID.ColumnName = parentKeyName;

            _getParentRowProc = getParentRowProc;

            Columns.AddRange(new System.Data.DataColumn[] { colID, colParentID, colKey, colOrigID, colIsVisible });
        }

        public void SetPeopleEntity(PeopleEntity ds)
        {
            AddIsVisibleColumn(ds.TableLicences);
            AddIsVisibleColumn(ds.TableQualifications);
            AddIsVisibleColumn(ds.TableExpertness);

            SetIsVisible(ds.TableLicences, ds.TableLicences.colPeopleLicenceID, KEY_LICENSE);
            SetIsVisible(ds.TableQualifications, ds.TableQualifications.colPrimaryKey, KEY_QUAL);
            SetIsVisible(ds.TableExpertness, ds.TableExpertness.colPrimaryKey, KEY_EXP);
        }

        public void GetPeopleEntity(PeopleEntity ds)
        {
            GetIsVisible(ds.TableLicences, ds.TableLicences.colPeopleLicenceID, KEY_LICENSE);
            GetIsVisible(ds.TableQualifications, ds.TableQualifications.colPrimaryKey, KEY_QUAL);
            GetIsVisible(ds.TableExpertness, ds.TableExpertness.colPrimaryKey, KEY_EXP);
        }

        private System.Data.DataRow AddVisibleLicense(int origId, string key, bool isVisible)
        {
            var pRow = _getParentRowProc();
            var row = NewChildRow(pRow, null);
            row[colKey] = key;
            row[colOrigID] = origId;
            row[colIsVisible] = isVisible;
            Rows.Add(row);

            return row;
        }

        private void AddIsVisibleColumn(System.Data.DataTable tbl)
        {
            // The column is added only once, so calling SetPeopleEntity again keeps values already
            // present. DefaultValue true makes entries without a stored flag read as visible.
            if (!tbl.Columns.Contains(IS_VISIBLE_NAME))
            {
                tbl.Columns.Add(new EntityDataColumn(IS_VISIBLE_NAME, typeof(bool))
                {
                    IsComputed = true,
                    DefaultValue = true
                });
            }
        }

        private void SetIsVisible(System.Data.DataTable tbl, System.Data.DataColumn idCol, string key)
        {
            // Stored flags of other kinds are skipped. A flag whose entry no longer exists finds
            // no row here and is left alone; GetIsVisible removes it later.
            var lics = UndeletedRows().Where(r => r.ConvertField<string>(colKey) == key);

            foreach (var license in lics)
            {
                // If several entries shared an ID, only the first would receive the flag.
                var row = tbl.UndeletedRows().Where(r => r.Field<int>(idCol) == license.Field<int>(colOrigID))
                    .FirstOrDefault();

                if (row != null)
                {
                    row[IS_VISIBLE_NAME] = license.Field<bool>(colIsVisible);
                }
            }
        }

        private void GetIsVisible(System.Data.DataTable tbl, System.Data.DataColumn idCol, string key)
        {
            // Example: licences 10 and 11 with stored LIC flags for 10 and 12 end up with 10
            // updated, a new flag row for 11, and 12 deleted.
            foreach (var row in tbl.UndeletedRows())
            {
                var origId = row.Field<int>(idCol);
                var visibleRow = UndeletedRows().Where(r =>
                    r.Field<int>(colOrigID) == origId && r.ConvertField<string>(colKey) == key).FirstOrDefault();

                if (visibleRow != null)
                {
                    visibleRow[colIsVisible] = row[IS_VISIBLE_NAME];
                }
                else
                {
                    // Reading IS_VISIBLE_NAME throws if SetPeopleEntity never added the column to
                    // this table.
                    AddVisibleLicense(origId, key, row.Field<bool>(IS_VISIBLE_NAME));
                }
            }

            var allOrigIds = tbl.UndeletedRows().Select(r => r.Field<int>(idCol));
            // Only rows of this key are considered, so flags of other kinds are untouched. ToList
            // materialises the list before Delete, so deleting does not change the sequence being
            // walked.
            var unbounds = UndeletedRows().Where(r => r.ConvertField<string>(colKey) == key)
                .Where(r => !allOrigIds.Contains(r.Field<int>(colOrigID)))
                .ToList();

            unbounds.ForEach(r => r.Delete());
        }
    }
}
