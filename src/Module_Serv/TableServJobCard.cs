/*
 * Defines the header table of a job card: card number, dates and revision, worker, pricing, cancel
 * flag and aircraft type, plus the audit columns that EntityServJobCard stamps on save.
 * PriceTypeID, FixedPrice and HourlyPrice default to 0 and IsCanceled defaults to false, so a
 * fresh row starts unpriced and not canceled.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FO.Data;

namespace FO.Module_Serv {
    public class TableServJobCard : EntityDataTable {

        #region Columns
        public readonly EntityDataColumnAutoIncrement colServJobCardID = new EntityDataColumnAutoIncrement("ServJobCardID");
        public readonly EntityDataColumn colCardNumber = new EntityDataColumn("CardNumber", typeof(string));
        public readonly EntityDataColumn colDescription = new EntityDataColumn("Description", typeof(string));
        public readonly EntityDataColumn colCardDate = new EntityDataColumn("CardDate", typeof(DateTime));
        public readonly EntityDataColumn colRevision = new EntityDataColumn("Revision", typeof(string));
        public readonly EntityDataColumn colRevisionDate = new EntityDataColumn("RevisionDate", typeof(DateTime));
        public readonly EntityDataColumn colWorkerID = new EntityDataColumn("WorkerID", typeof(string));
        public readonly EntityDataColumn colPriceTypeID = new EntityDataColumn("PriceTypeID", typeof(int)) { DefaultValue = 0 };
        public readonly EntityDataColumn colFixedPrice = new EntityDataColumn("FixedPrice", typeof(decimal)) { DefaultValue = 0 };
        public readonly EntityDataColumn colHourlyPrice = new EntityDataColumn("HourlyPrice", typeof(decimal)) { DefaultValue = 0 };
        public readonly EntityDataColumn colIsCanceled = new EntityDataColumn("IsCanceled", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colAirplaneTypeID = new EntityDataColumn("AirplaneTypeID", typeof(int));
        public readonly EntityDataColumn colAirplaneTypeSpec = new EntityDataColumn("AirplaneTypeSpec", typeof(string));
        #endregion

        public TableServJobCard() {
            TableName = "tblServJobCard";
            Columns.AddRange(new DataColumn[] { colServJobCardID, colCardNumber, colDescription, colCardDate, colRevision, colRevisionDate, colWorkerID, colPriceTypeID, colFixedPrice, 
                colHourlyPrice, colIsCanceled ,colAirplaneTypeID, colAirplaneTypeSpec});
            // The audit columns are appended after all declared columns, so they come last in
            // column order.
            this.AddAuditColumns();
        }

        /// <summary>
        /// Adds the row to the table straight away. EntityServJobCard.NewEntity calls this right
        /// after Clear, so the table then holds one header row for the other tables to hang from.
        /// </summary>
        public DataRow NewRecord(){
            DataRow newRow = NewRow();
            Rows.Add(newRow);
            return newRow;
        }
    }
}
