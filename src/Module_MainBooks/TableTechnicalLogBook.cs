/*
 * Header table of the technical log book. It declares the columns, appends audit columns, sets
 * period validation on FlightDate and sets up locking. NewRecord empties the table and creates one
 * header row with the implicit flight date and the requested primary flag.
 */
using System;
using System.Collections.Generic;
using FO.Data;
using System.Data;

namespace FO.Module_MainBooks
{
    public class TableTechnicalLogBook : EntityDataTable
    {
        public const String TABLE_NAME = "tblTechnicalLogBook";
        #region Columns

        /// <summary>
        /// Key column. EntityTechnicalLogBook relates legs and defects to it.
        /// </summary>
        public readonly EntityDataColumnAutoIncrement colTechnicalLogBookID = new EntityDataColumnAutoIncrement("TechnicalLogBookID");
        public readonly EntityDataColumn colDocNumber = new EntityDataColumn("DocNumber", typeof(String)) { Copy = false };
        public readonly EntityDataColumn colExternalDocNumber = new EntityDataColumn("ExternalDocNumber", typeof(String)) { Copy = false };
        public readonly EntityDataColumn colAirplaneID = new EntityDataColumn("AirplaneID", typeof(Int32));
        public readonly EntityDataColumn colFlightDate = new EntityDataColumn("FlightDate", typeof(System.DateTime)) { Copy = false };
        public readonly EntityDataColumn colNote = new EntityDataColumn("Note", typeof(String));
        /// <summary>
        /// Defaults to true. NewRecord overwrites the value with its argument anyway.
        /// </summary>
        public readonly EntityDataColumn colIsPrimary = new EntityDataColumn("IsPrimary", typeof(Boolean)) { DefaultValue=true, Copy = false };
        public readonly EntityDataColumn colFooState = new EntityDataColumn("FooState", typeof(Int32)) { Copy = false };
        public readonly EntityDataColumn colFooID = new EntityDataColumn("FooID", typeof(Int32)) { Copy = false };
        public readonly EntityDataColumn colFooCreateAccountID = new EntityDataColumn("FooCreateAccountID", typeof(Int32)) { Copy = false };
        public readonly EntityDataColumn colFooEditDate = new EntityDataColumn("FooEditDate", typeof(DateTime)) { Copy = false };
        public readonly EntityDataColumn colSyncDateToFoo = new EntityDataColumn("SyncDateToFoo", typeof(DateTime)) { Copy = false };
        public readonly EntityDataColumn colSyncDateFromFoo = new EntityDataColumn("SyncDateFromFoo", typeof(DateTime)) { Copy = false }; 
        public readonly EntityDataColumn colIsSynchronized = new EntityDataColumn("IsSynchronized", typeof(Boolean)) { DefaultValue=false,  Copy = false };
        #endregion

        public TableTechnicalLogBook()
        {
            this.TableName = TABLE_NAME;

            EntityDataColumn[] cols = new EntityDataColumn[] 
            {
                this.colTechnicalLogBookID, 
                this.colDocNumber, 
                this.colExternalDocNumber, 
                this.colAirplaneID,
                this.colFlightDate,
                this.colNote,
                this.colIsPrimary,
                this.colFooState,
                this.colFooID,
                this.colFooCreateAccountID,
                this.colFooEditDate,
                this.colSyncDateToFoo,
                this.colSyncDateFromFoo,
                this.colIsSynchronized
            };

            this.Columns.AddRange(cols);

            // Audit columns are appended after the declared ones.
            this.AddAuditColumns();

            SetPeriodValidation(this.colFlightDate);

            //Nastavení blokovacích mechanizmů
            this.SetLocking();
        }

        /// <summary>
        /// Clears the table first, so it holds exactly this one row. The values are set through the
        /// columns' Value properties after the row has been added.
        /// </summary>
        public DataRow NewRecord(Boolean isPrimary)
        {
            this.Clear();
            DataRow row = this.NewRow();
            this.Rows.Add(row);
            // Only the date part of the implicit flight date is stored. Its time of day is
            // dropped.
            this.colFlightDate.Value = FO.Gen.ImplicitFlightDate.Date; 
            this.colIsPrimary.Value = isPrimary;
            return row;
        }
       
    }
}
