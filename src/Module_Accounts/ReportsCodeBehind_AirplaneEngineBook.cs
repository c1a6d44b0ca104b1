/*
 * Builds the engine-book table used for aggregate airplane reports. Each row gets three time
 * values: flight, total and overhaul. Each value is stored twice, as whole minutes (int) and as
 * decimal hours. The constructor adds these six columns and then builds one source column set per
 * AirplaneInitialStateKind. A caller picks a set with GetSrcColumnSet and passes its three columns
 * to CopyValuesForAggregate. That method fills both forms of each value from whichever form the
 * source column holds.
 */
using System.Collections.Generic;
using System.Linq;

using System.Data;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;

using FO.Data;
using FO.Gen;

namespace FO.Module_Accounts
{
    public class AirplaneEngineBookTable : AggregateBookTableBase
    {
        /// <summary>
        /// Built only after Columns.AddRange, so the column sets are created once all engine
        /// columns are on the table.
        /// </summary>
        private AggregateSrcColumnSet[] _srcColumns; //is assigned at the end of ctor

        /// <summary>
        /// Created per instance by field initializers, because a DataColumn can belong to only one
        /// DataTable.
        /// </summary>
        public readonly EntityDataColumn colEngineTime = new EntityDataColumn("EngineTime", typeof(int));
        public readonly EntityDataColumn colEngineTimeTotal = new EntityDataColumn("EngineTimeTotal", typeof(int));
        public readonly EntityDataColumn colEngineTimeOverhaul = new EntityDataColumn("EngineTimeOverhaul", typeof(int));

        public readonly EntityDataColumn colEngineTimeDec = new EntityDataColumn("EngineTimeDec", typeof(decimal));
        public readonly EntityDataColumn colEngineTimeTotalDec = new EntityDataColumn("EngineTimeTotalDec", typeof(decimal));
        public readonly EntityDataColumn colEngineTimeOverhaulDec = new EntityDataColumn("EngineTimeOverhaulDec", typeof(decimal));


        public AirplaneEngineBookTable()
        {
            Columns.AddRange(new DataColumn[]{
                colEngineTime, colEngineTimeTotal, colEngineTimeOverhaul,
                colEngineTimeDec, colEngineTimeTotalDec, colEngineTimeOverhaulDec});

            // There are seven entries, one per kind. Each kind names its own trio of source
            // columns. For example, Takeoffs reads colTOs, colTotalTOs and colOverhaulTOs.
            this._srcColumns = new AggregateSrcColumnSet[] { 
                new AggregateSrcColumnSet() { InitialStateKind = AirplaneInitialStateKind.Hours, ColTime = colFlightTime, ColTimeTotal = colTotalHours, ColTimeOverhaul = colOverhaulHours },
                new AggregateSrcColumnSet() { InitialStateKind = AirplaneInitialStateKind.Takeoffs, ColTime = colTOs, ColTimeTotal = colTotalTOs, ColTimeOverhaul = colOverhaulTOs },
                new AggregateSrcColumnSet() { InitialStateKind = AirplaneInitialStateKind.Cycles, ColTime = colCycles, ColTimeTotal = colTotalCycles, ColTimeOverhaul = colOverhaulCycles },
                new AggregateSrcColumnSet() { InitialStateKind = AirplaneInitialStateKind.TACH, ColTime = colTACH, ColTimeTotal = colTotalTACH, ColTimeOverhaul = colOverhaulTACH },
                new AggregateSrcColumnSet() { InitialStateKind = AirplaneInitialStateKind.HOBBS, ColTime = colHOBBS, ColTimeTotal = colTotalHOBBS, ColTimeOverhaul = colOverhaulHOBBS },
                new AggregateSrcColumnSet() { InitialStateKind = AirplaneInitialStateKind.PTC, ColTime = colPTC, ColTimeTotal = colTotalPTC, ColTimeOverhaul = colOverhaulPTC },
                new AggregateSrcColumnSet() { InitialStateKind = AirplaneInitialStateKind.RIN, ColTime = colRIN, ColTimeTotal = colTotalRIN, ColTimeOverhaul = colOverhaulRIN },
            };
        }

        public AggregateSrcColumnSet GetSrcColumnSet(AirplaneInitialStateKind kind)
        {
            // Returns null for any kind not among the seven sets, so callers must check before
            // using ColTime.
            return _srcColumns.Where(i => i.InitialStateKind == kind).FirstOrDefault();
        }

        /// <summary>
        /// The three columns are usually taken from one AggregateSrcColumnSet. Each one may be int
        /// or decimal, independently of the others.
        /// </summary>
        public void CopyValuesForAggregate(DataRow row,
            EntityDataColumn colSrcTime, EntityDataColumn colSrcTimeTotal, EntityDataColumn colSrcTimeOverhaul)
        {
            CopyMinutesAndDec(row, colSrcTime, colEngineTime, colEngineTimeDec); //flight time
            CopyMinutesAndDec(row, colSrcTimeTotal, colEngineTimeTotal, colEngineTimeTotalDec); //total time
            CopyMinutesAndDec(row, colSrcTimeOverhaul, colEngineTimeOverhaul, colEngineTimeOverhaulDec); //overhaul time
        }

        //copies the source value into both the minutes column and the decimal hours column
        private void CopyMinutesAndDec(DataRow row, EntityDataColumn colSrc,
            EntityDataColumn colMin, EntityDataColumn colDec)
        {
            // The source column's DataType decides the direction. An int source copies its minutes
            // as-is and derives hours; a decimal source copies hours as-is and derives minutes.
            // For any other type, nothing is written and both target columns keep their previous
            // values.
            if (colSrc.DataType == typeof(int))
            {
                row[colMin] = row[colSrc];
                CopyMinutesToDec(row, colSrc, colDec);                
            }
            else if (colSrc.DataType == typeof(decimal))
            {
                row[colDec] = row[colSrc];
                CopyDecToMinutes(row, colSrc, colMin);
            }
        }

        private void CopyMinutesToDec(DataRow row, EntityDataColumn colSrc, EntityDataColumn colDst)
        {
            // The int value is converted to decimal hours via
            // TimeConvertor.AggregateTotalMinutesToHours.
            int totalMinutes = row.ConvertField<int>(colSrc);
            decimal dec = TimeConvertor.AggregateTotalMinutesToHours(totalMinutes);
            row[colDst] = dec;
        }

        private void CopyDecToMinutes(DataRow row, EntityDataColumn colSrc, EntityDataColumn colDst)
        {
            // The decimal value is converted back to whole minutes via
            // TimeConvertor.AggregateHoursToTotalMinutes.
            decimal dec = row.ConvertField<decimal>(colSrc);
            int totalMinutes = TimeConvertor.AggregateHoursToTotalMinutes(dec);
            row[colDst] = totalMinutes;
        }
    }

    /// <summary>
    /// Names one kind's three source columns, which are passed as one group to
    /// CopyValuesForAggregate.
    /// </summary>
    public class AggregateSrcColumnSet
    {
        public EntityDataColumn ColTime { get; set; }
        public EntityDataColumn ColTimeTotal { get; set; }
        public EntityDataColumn ColTimeOverhaul { get; set; }

        public AirplaneInitialStateKind InitialStateKind { get; set; }
    }
}
