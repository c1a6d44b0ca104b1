/*
 * Extends the airplane aggregate table with read-only display-name columns for the initial states,
 * plus computed IsSelected and RowType columns for a report. The class also supplies a default
 * sort by aggregate kind and restriction name, and new rows start selected exactly when they are
 * expired.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FO.Data;

namespace FO.Module_Accounts
{
    public class TableAggregatesReport : AirplaneAggregateTable
    {
        /// <summary>
        /// Values for colRowType: the row is either a limit or a defect.
        /// </summary>
        public const string ROW_TYPE_LIMIT = "L";
        public const string ROW_TYPE_DEFECT = "D";
        /// <summary>
        /// Names of calculated fields
        /// </summary>
        public readonly EntityDataColumn colHourInitStateName    = new EntityDataColumn("HourInitStateName", typeof(string)) { ReadOnly = true };
        public readonly EntityDataColumn colTOsInitStateName     = new EntityDataColumn("TOsInitStateName", typeof(string)) { ReadOnly = true };
        public readonly EntityDataColumn colCyclesInitStateName  = new EntityDataColumn("CyclesInitStateName", typeof(string)) { ReadOnly = true };
        public readonly EntityDataColumn colTachInitStateName    = new EntityDataColumn("TachInitStateName", typeof(string)) { ReadOnly = true };
        public readonly EntityDataColumn colHobbsInitStateName   = new EntityDataColumn("HobbsInitStateName", typeof(string)) { ReadOnly = true };
        public readonly EntityDataColumn colRinInitStateName     = new EntityDataColumn("RinInitStateName", typeof(string)) { ReadOnly = true };
        public readonly EntityDataColumn colPtcInitStateName     = new EntityDataColumn("PtcInitStateName", typeof(string)) { ReadOnly = true };
        /// <summary>
        /// These columns are computed and are not part of the base aggregate columns. IsSelected
        /// defaults to false until OnRowChanged sets it.
        /// </summary>
        public readonly EntityDataColumn colIsSelected           = new EntityDataColumn("IsSelected", typeof(bool)) { IsComputed = true, DefaultValue = false } ; 
        public readonly EntityDataColumn colRowType              = new EntityDataColumn("RowType", typeof(string)) { IsComputed = true } ; 


        public TableAggregatesReport() : base()
        {
            // The extra columns are added after the base constructor has set up the aggregate
            // columns.
            this.Columns.AddRange(new DataColumn[] { colHourInitStateName, colTOsInitStateName, colCyclesInitStateName, colTachInitStateName,
                                                     colHobbsInitStateName, colRinInitStateName, colPtcInitStateName, colIsSelected, colRowType });
        }


        /// <summary>
        /// Yields a DataView sort such as "KindColumn ASC, RestrictionColumn ASC", built from the
        /// two columns' actual names.
        /// </summary>
        public string DefaultSortString
        {
            get { return string.Format("{0} ASC, {1} ASC", colAirplaneAggregateKindID.ColumnName, colRestrictionName.ColumnName); }
        }


        public void SetDefaultSort()
        {
            this.DefaultView.Sort = DefaultSortString;
        }


        protected override void OnRowChanged(System.Data.DataRowChangeEventArgs e)
        {
            base.OnRowChanged(e);

            // The selection is set only when a row is added, so later edits to the row do not
            // overwrite a user's choice.
            if(e.Action == DataRowAction.Add)
            {
                e.Row[colIsSelected] = e.Row[colIsExpired];
            }
        }
    }
}
