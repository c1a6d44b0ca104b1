/*
 * Caches one list table per ListManager and loads it lazily on first access to TableList. Edits go
 * through Update, which saves via ListDataManager, accepts the changes and then reloads. Refresh
 * clears the cached set and fills it again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using FO.Data;

namespace FO.Module_Lists
{
	public class ListManager<TTable> where TTable : DataTable, new()
	{
		ListDataManager listDataManager = new ListDataManager();
		ListDataSet<TTable> listDataSet;

		public TTable TableList { get { if(listDataSet == null) Load(); return listDataSet.TableList; } }

		public bool InsertToIdentity { get { return listDataManager.InsertToIdentity; } set { listDataManager.InsertToIdentity = value; } }


		public void Refresh()
		{
			if(listDataSet != null)
				listDataSet.Clear();

			Load();
		}


		/// <summary>
		/// Does nothing until the list has been loaded once. After saving, it accepts the changes
		/// and reloads, so the table shows the stored state.
		/// </summary>
		public void Update()
		{
			if(listDataSet == null) return;

			listDataManager.UpdateList<TTable>(listDataSet);
			listDataSet.AcceptChanges();

			Refresh();
		}


		/// <summary>
		/// Returns the value column of the first undeleted row whose search column equals val, or
		/// null when none matches.
		/// </summary>
		public object Lookup<TIn>(TIn val, Func<TTable, DataColumn> fnColumnToSearch, Func<TTable, DataColumn> fnColumnWithValue)
		{
			var colToSearch = fnColumnToSearch(TableList);
			var colWithValue = fnColumnWithValue(TableList);

			return TableList.UndeletedRows().Where(r => EqualityComparer<TIn>.Default.Equals(r.Field<TIn>(colToSearch), val)).Select(r => r[colWithValue]).FirstOrDefault();
		}


		#region protected

		protected virtual void Load()
		{
			if(listDataSet == null)
				listDataSet = new ListDataSet<TTable>();

			// The table's first column is passed as the key column, so column order in TTable
			// matters.
			listDataManager.LoadList(listDataSet, listDataSet.TableList.Columns[0]);
		}

		#endregion
	}
}
