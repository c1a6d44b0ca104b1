/*
 * Wraps a single external flight data table in a dataset entity whose load, save and delete calls
 * go through a data manager, with overloads that run inside a given DataContext. Saving stamps the
 * audit columns with the current user, saves, and then reloads by the row's ID. The entity also
 * reaches related records: it clears the external link on the main book record that has the same
 * document number, and it loads the towing flight through the internal tow ID.
 */
using FO.Data;
using FO.Module_MainBooks;
using FO.Users;
using System;
using System.Data;

namespace FO.Module_MainBooks
{
    public class EntityExternalFlightData : EntityDataSet
    {
        readonly DataManagerExternalFlightData _dm = new DataManagerExternalFlightData();

        public EntityExternalFlightData()
        {
            TableExternalFlightDataTable = new TableExternalFlightData();
            Tables.Add(TableExternalFlightDataTable);
        }

        public override void NewEntity()
        {
        }
        /// <summary>
        /// Returns a new empty entity. NewEntity does nothing here, so no data is copied from this
        /// instance.
        /// </summary>
        public override EntityDataSet CopyEntity()
        {
            var entity = new EntityExternalFlightData();
            entity.NewEntity();
            return entity;
        }
        public override void LoadEntity(Int32 id)
        {
            _dm.LoadEntityExternalFlightData(id, this);
        }
        public void LoadEntity(DataContext ctx, Int32 id)
        {
            _dm.LoadEntityExternalFlightData(id, this, ctx);
        }
        public override void SaveEntity()
        {
            TableExternalFlightDataTable.SetAuditColumns(User.Current.UserName);
            _dm.SaveEntityExternalFlightData(this);
            // Reloads by the ID value read after the save, so the entity ends up holding what is
            // stored under that ID.
            LoadEntity(TableExternalFlightDataTable.colExternalFlightDataID.GetValue<int>());
        }
        public void SaveEntity(DataContext ctx)
        {
            TableExternalFlightDataTable.SetAuditColumns(User.Current.UserName);
            _dm.SaveEntityExternalFlightData(ctx, this);
            // Both the save and the reload use the same context as the caller.
            LoadEntity(ctx, TableExternalFlightDataTable.colExternalFlightDataID.GetValue<int>());
        }
        public override void DeleteEntity()
        {
            _dm.DeleteEntityExternalFlightData(this);
        }

        public TableExternalFlightData TableExternalFlightDataTable { get; private set; }

        /// <summary>
        /// Returns without changes when the document number is null or empty, or when no main
        /// record is loaded for it. The lookup itself takes no context; only the save of the main
        /// record uses ctx.
        /// </summary>
        public void DisconnectMainBookRecord(DataContext ctx)
        {
            var docNumber = TableExternalFlightDataTable.colDocNumber.GetValue<string>();
            if (string.IsNullOrEmpty(docNumber))
                return;

            var mainRecord = EntityMainBookRecord.GetMainRecordByDocNumber(docNumber);
            if (!mainRecord.IsLoaded)
                return;

            mainRecord.TableMainBook.ResetExternalDataConnection();
            mainRecord.SaveEntity(ctx);
        }

        /// <summary>
        /// Returns null when the internal tow ID is 0 or when loading that ID leaves the entity not
        /// loaded. Otherwise it returns a separately loaded entity for the tow flight.
        /// </summary>
        public EntityExternalFlightData GetTowingDS()
        {
            var towInternalId = TableExternalFlightDataTable.colTowIdInternal.GetValue<int>();
            if (towInternalId != 0)
            {
                var towDS = new EntityExternalFlightData();
                towDS.LoadEntity(towInternalId);
                if (towDS.IsLoaded)
                    return towDS;
            }
            return null;
        }
    }
}
