/*
 * Holds named items with an amount, each row a child of a parent row. The caller supplies the
 * table name and the key column name, so the same class can serve more than one table. Items come
 * from the global accessories list by ID, or as free text. Transfer copies the undeleted rows into
 * another table of this kind.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FO.Data;
using FO.Module_Camo;
using FO.Module_Lists;

namespace FO.Module_Serv
{
    public class TableServOrderAccessoriesItems : EntityDataTable
    {
        public readonly EntityDataColumnAutoIncrement colID = new EntityDataColumnAutoIncrement("xxID");
        public readonly EntityDataColumn colServOrderID = new EntityDataColumn("ServOrderID", typeof(Int32)) { Copy = false };
        public readonly EntityDataColumn colName = new EntityDataColumn("Name", typeof(string));
        public readonly EntityDataColumn colAmount = new EntityDataColumn("Amount", typeof(int));

        public TableServOrderAccessoriesItems(string tblName, string idName)
        {
            TableName = tblName;
            // Renames the key column to idName before the columns are added.
            colID.ColumnName = idName;
            Columns.AddRange(new DataColumn[] {colID, colServOrderID, colName, colAmount });
        }

        /// <summary>
        /// Adds one row per ID in ids, each with amount 1. Duplicate IDs give duplicate rows, and
        /// an empty array adds none.
        /// </summary>
        public void AddItems(DataRow rowParent, int[] ids)
        {
            DataRow row;
            foreach (int id in ids)
            {
                row = NewChildRow(rowParent, null);
                row[colName] = GlobalLists.ServAccessoriesItems.TableList.GetName(id);
                row[colAmount] = 1;
                Rows.Add(row);
            }
        }

        public void AddItem(DataRow rowParent, int itmId, int amount)
        {
            DataRow row = NewChildRow(rowParent, null);
            row[colName] = GlobalLists.ServAccessoriesItems.TableList.GetName(itmId);
            row[colAmount] = amount;
            Rows.Add(row);
        }

        public void AddItem(DataRow rowParent, string name, int amount)
        {
            DataRow row = NewChildRow(rowParent, null);
            row[colName] = name;
            row[colAmount] = amount;
            Rows.Add(row);
        }

        /// <summary>
        /// Copies name and amount of each undeleted row into tblDest as a new child of rowParent.
        /// </summary>
        public void Transfer(DataRow rowParent, TableServOrderAccessoriesItems tblDest)
        {
            foreach (DataRow r in this.UndeletedRows())
            {
                tblDest.AddItem(rowParent, r.ConvertField<string>(colName), r.ConvertField<int>(colAmount));
            }
        }
    }
}
