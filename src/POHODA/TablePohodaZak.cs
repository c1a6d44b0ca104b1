/*
 * In-memory DataTable named sZAK that holds order records with dates, a numeric state code and
 * customer address fields. It adds a computed IsChecked flag for marking selected rows. Static
 * helpers translate between the RefStav codes and ServOrderState. GetOrderState applies that
 * mapping to one row. The checked-row methods read or rewrite the flag on undeleted rows only, so
 * deleted rows are never counted or returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using FO.Data;
using FO.Module_Serv;

namespace FO.POHODA
{
    public class TablePohodaZak : DataTable
    {
        public readonly DataColumn colID = new DataColumn("ID", typeof(int));
        public readonly DataColumn colCislo = new DataColumn("Cislo", typeof(String));
        public readonly DataColumn colSText = new DataColumn("SText", typeof(String));
        public readonly DataColumn colPlZahaj = new DataColumn("PlZahaj", typeof(DateTime));
        public readonly DataColumn colPlPredani = new DataColumn("PlPredani", typeof(DateTime));
        public readonly DataColumn colZahajeni = new DataColumn("Zahajeni", typeof(DateTime));
        public readonly DataColumn colPredani = new DataColumn("Predani", typeof(DateTime));
        public readonly DataColumn colZaruka = new DataColumn("Zaruka", typeof(DateTime));
        public readonly DataColumn colRefStav = new DataColumn("RefStav", typeof(int));
        public readonly DataColumn colFirma = new DataColumn("Firma", typeof(String));
        public readonly DataColumn colUtvar = new DataColumn("Utvar", typeof(String));
        public readonly DataColumn colJmeno = new DataColumn("Jmeno", typeof(String));
        public readonly DataColumn colUlice = new DataColumn("Ulice", typeof(String));
        public readonly DataColumn colPSC = new DataColumn("PSC", typeof(String));
        public readonly DataColumn colObec = new DataColumn("Obec", typeof(String));
        public readonly DataColumn colICO = new DataColumn("ICO", typeof(String));
        public readonly DataColumn colDIC = new DataColumn("DIC", typeof(String));

        /// <summary>
        /// The flag defaults to false, so every row, including rows filled from the database,
        /// starts unchecked and Field&lt;bool&gt; reads a value.
        /// </summary>
        public readonly EntityDataColumn colIsChecked = new EntityDataColumn("IsChecked", typeof(bool)) { IsComputed = true, DefaultValue = false };
        
        public TablePohodaZak()
        {
            TableName = "sZAK";
            Columns.AddRange(new DataColumn[] { colID, colCislo, colSText, 
                colPlZahaj, colPlPredani, colZahajeni, colPredani, colZaruka,
                colRefStav, colFirma, colUtvar, colJmeno, colUlice, colPSC, colObec,
                colICO, colDIC,

                colIsChecked});
        }

        public int GetCheckedCount()
        {
            // Counts only undeleted rows whose flag is true.
            return this.UndeletedRows().Where(r => r.Field<bool>(colIsChecked)).Count();
        }

        public IEnumerable<DataRow> GetCheckedRows()
        {
            return this.UndeletedRows().Where(r => r.Field<bool>(colIsChecked));
        }

        public static ServOrderState MapOrderState(int phStateID)
        {
            // Codes 1 to 4 map to Planned, Started, Handovered and Closed. Any other code,
            // including 0, falls back to Planned.
            switch (phStateID)
            {
                case 1: return ServOrderState.Planned;
                case 2: return ServOrderState.Started;
                case 3: return ServOrderState.Handovered;
                case 4: return ServOrderState.Closed;

                default: return ServOrderState.Planned;
            }
        }

        public static int MapContractState(ServOrderState state)
        {
            // Finished has no code of its own and shares 2 with Started, so mapping it back
            // through MapOrderState gives Started. States not listed map to 1.
            switch (state)
            {
                case ServOrderState.Planned: return 1;
                case ServOrderState.Started: return 2;
                case ServOrderState.Finished: return 2;
                case ServOrderState.Handovered: return 3;
                case ServOrderState.Closed: return 4;

                default: return 1;
            }
        }

        public ServOrderState GetOrderState(DataRow row)
        {
            // The stored RefStav value is converted to int before it is mapped to a state.
            int refStav = row.ConvertField<int>(this.colRefStav);
            return MapOrderState(refStav);
        }

        public void SetCheckedRows(IEnumerable<DataRow> rows)
        {
            // Every undeleted row is cleared first, so after the call only the given rows remain
            // checked. ToList takes a snapshot before the flags are written.
            this.UndeletedRows().ToList().ForEach(r => r[colIsChecked] = false);
            foreach (DataRow row in rows)
            {
                row[colIsChecked] = true;
            }
        }
    }
}
