/*
 * Holds a lessor with its leasing kinds and their tariffs as three related tables, loaded and
 * saved as one unit through DataManagerLeasing. After a save or delete, the shared lessor and
 * leasing kind lists are refreshed.
 */
using System.Data;
using FO.Data;

namespace FO.Module_Lists
{
	public class LessorEntity : EntityDataSet
	{
		private DataRelation _relLesorToKinds;
		private DataRelation _relKindToTariffs;

		private LessorTable _tableLessor = new LessorTable();
		private LeasingKindTable _tableLeasingKinds = new LeasingKindTable();
		private LeasingTariffTable _tableLeasingTariffs = new LeasingTariffTable();
		private DataManagerLeasing _dataManager = new DataManagerLeasing();

		public LessorEntity()
		{
			Tables.Add(_tableLessor);
			Tables.Add(_tableLeasingKinds);
			Tables.Add(_tableLeasingTariffs);

			// These relations chain a lessor to its kinds and each kind to its tariffs by their id
			// columns.
			_relLesorToKinds = Relations.Add("LeasorToLeasingKinds", _tableLessor.colLessorID, _tableLeasingKinds.colLessorID);
			_relKindToTariffs = Relations.Add("LeasingKindToTariffs", _tableLeasingKinds.colLeasingKindID, _tableLeasingTariffs.colLeasingKindID);
		}

		public LessorTable TableLessor
		{
			get { return _tableLessor; }
		}

		public LeasingKindTable TableLeasingKinds
		{
			get { return _tableLeasingKinds; }
		}

		public LeasingTariffTable TableLeasingTariffs
		{
			get { return _tableLeasingTariffs; }
		}

		public int LessorId
		{
			get { return _tableLessor.colLessorID.GetValue<int>(); }
		}

		public override void NewEntity()
		{
			// A new lessor starts as one empty lessor row in cleared tables.
			Clear();

			DataRow rowLesor = _tableLessor.NewRow();
			_tableLessor.Rows.Add(rowLesor);
		}

		public override EntityDataSet CopyEntity()
		{
			LessorEntity newEntity = new LessorEntity();			
			
			return newEntity;
		}

		public override void LoadEntity(int id)
		{
			Clear();
			_dataManager.LoadLessorEntity(this, id);
		}

		public override void SaveEntity()
		{
			_dataManager.SaveLessorEntity(this);
			// LessorId is read before LoadEntity clears the tables, so the record just saved is
			// reloaded from the database.
			LoadEntity(LessorId);
			GlobalLists.LessorsList.Refresh();
			GlobalLists.LeasingKindList.Refresh();
		}

		public override void DeleteEntity()
		{
			// Marks the lessor row deleted; the save that follows writes the deletion.
			_tableLessor.EntityRow.Delete();
			_dataManager.SaveLessorEntity(this);
			GlobalLists.LessorsList.Refresh();
			GlobalLists.LeasingKindList.Refresh();
		}

		public DataRow NewLeasingKind(DataRow rowLessor)
		{
			return _tableLeasingKinds.NewChildRow(rowLessor);
		}

		public DataRow NewLeasingTariff(DataRow rowLeasingKind)
		{
			return _tableLeasingTariffs.NewChildRow(rowLeasingKind);
		}
	}
}
