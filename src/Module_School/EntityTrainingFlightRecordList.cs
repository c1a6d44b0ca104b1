/*
 * Holds a list of training flight records in one table. Loading, saving and deleting go through
 * DataManagerTrainingFolder. LoadEntity passes its single id as a one-element array to
 * FooLoadFlightRecordList, and CopyEntity always throws NotSupportedException.
 */
using System;
using System.Data;

using FO.Data;
using FO.Module_Lists;

namespace FO.Module_School
{
    public class EntityTrainingFlightRecordList : EntityDataSet
    {
        #region Tables

        public TableTrainingFlightRecord TableFlightRecords { get; private set; }

        #endregion

        DataManagerTrainingFolder _dm = new DataManagerTrainingFolder();

        public EntityTrainingFlightRecordList()
        {
            TableFlightRecords = new TableTrainingFlightRecord();

            Tables.Add(TableFlightRecords);
        }

        public override void NewEntity()
        {
            // The table is not cleared first, so each call appends one more blank record to
            // whatever rows are already there.
            DataRow row = TableFlightRecords.NewRow();
            TableFlightRecords.Rows.Add(row);
        }

        public override EntityDataSet CopyEntity()
        {
            throw new NotSupportedException();
        }

        public override void LoadEntity(int id)
        {
            _dm.FooLoadFlightRecordList(this, new[] { id });
        }

        public override void SaveEntity()
        {
            _dm.SaveFlightRecordList(this);
        }

        public override void DeleteEntity()
        {
            _dm.DeleteFlightRecordList(this);
        }
    }
}
