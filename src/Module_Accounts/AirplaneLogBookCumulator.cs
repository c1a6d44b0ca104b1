/*
 * Merges runs of consecutive flight rows into single output rows. Cumulate is called once per
 * source row, in order. It keeps one pending accumulated row. When an incoming row cannot join
 * that row, as decided by CanCumulate, the pending row is appended to the output table and a new
 * one is started from the incoming row. After the last row the caller must call
 * InsertCumulRowToTable, or the final group is lost. Subclasses override CanCumulate and
 * AddCumulatedValues to change which rows match and which columns are combined.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FO.Data;
using System.Data;
using System.Windows.Forms;

namespace FO.Module_Accounts
{
    /// <summary>
    /// Slouží ke sloučení (součtu) záznamů pro output
    /// </summary>
    public class AirplaneLogBookCumulator
    {
        /// <summary>
        /// Pending row created by outTable.NewRow. It is not part of the table until the next group
        /// starts or InsertCumulRowToTable adds it.
        /// </summary>
        DataRow _cumulRow = null;
        /// <summary>
        /// These caches hold the names already written into the pending row's columns, so each
        /// distinct name is appended only once per group. All four caches are cleared together
        /// whenever a new group starts.
        /// </summary>
        List<String> _pilot1Cache = new List<string>();
        List<String> _pilot2Cache = new List<string>();
        /// <summary>
        /// Holds both pilot names because the Crew column lists pilots from either seat.
        /// </summary>
        List<String> _crewCache = new List<string>();
        List<String> _taskCache = new List<string>();

        protected DataRow CumulRow
        {
            get { return _cumulRow; }
        }

        public void Cumulate(DataRow row, DataTable outTable)
        {
            String pilot1 = row.ConvertField<String>("Pilot1Name");
            String pilot2 = row.ConvertField<String>("Pilot2Name");
            String taskName = row.ConvertField<String>("TaskName");

            // CanCumulate also returns false for a null pending row, but the explicit null test
            // makes the first call start a group without relying on the override.
            if (_cumulRow == null || !CanCumulate(row))
            {
                
                if (_cumulRow != null)
                {   
                    // The previous group is flushed before it is replaced. The caches are cleared
                    // so that names from the finished group do not suppress the same names in the
                    // new one.
                    InsertCumulRowToTable(outTable);
                    _pilot1Cache.Clear();
                    _pilot2Cache.Clear();
                    _crewCache.Clear();
                    _taskCache.Clear();
                }  

                _cumulRow = outTable.NewRow();
                // The new group starts as a copy of the incoming row, so its name columns already
                // hold the first names. The caches are seeded to match them.
                row.CopyDataRow(_cumulRow, outTable);
                _pilot1Cache.Add(pilot1);
                _pilot2Cache.Add(pilot2);
                // Both names are seeded here, so a later row with the same pilots, in either seat,
                // adds nothing to Crew.
                _crewCache.AddRange(new[] { pilot1, pilot2 });
                _taskCache.Add(taskName);
            }
            else
            {
                AddCumulatedValues(row);
            }
        }

        /// <summary>
        /// Must be called once after the last Cumulate. With no input rows the pending row is null
        /// and nothing is added.
        /// </summary>
        public void InsertCumulRowToTable(DataTable outTable)
        {
            if (_cumulRow == null)
                return;
            outTable.Rows.Add(_cumulRow);
        }

        protected virtual void AddCumulatedValues(DataRow row)
        {
            String pilot1 = row.ConvertField<String>("Pilot1Name");
            String pilot2 = row.ConvertField<String>("Pilot2Name");
            String taskName = row.ConvertField<String>("TaskName");
            
            // These two columns are overwritten rather than combined, so the merged row carries
            // the values of the last row merged into it.
            _cumulRow["ATA"] = row["ATA"];
            _cumulRow["ATABlock"] = row["ATABlock"];
            
            // Example: three merged rows with Pilot1Name "A", "B", "A" leave Pilot1Name as "A, B".
            if (!_pilot1Cache.Contains(pilot1))
            {
                _pilot1Cache.Add(pilot1);
                _cumulRow.AddString("Pilot1Name", pilot1, ", ");
            }
            if (!_pilot2Cache.Contains(pilot2))
            {
                _pilot2Cache.Add(pilot2);
                _cumulRow.AddString("Pilot2Name", pilot2, ", ");
            }

            if (!_crewCache.Contains(pilot1))
            {
                _crewCache.Add(pilot1);
                _cumulRow.AddString("Crew", pilot1, ", ");
            }

            if (!_crewCache.Contains(pilot2))
            {
                _crewCache.Add(pilot2);
                _cumulRow.AddString("Crew", pilot2, ", ");
            }
            if (!_taskCache.Contains(taskName))
            {
                _taskCache.Add(taskName);
                _cumulRow.AddString("TaskName", taskName, ", ");
            }

            // These numeric columns are combined with the same column of the incoming row through
            // AddInt.
            _cumulRow.AddInt("ATE", row);
            _cumulRow.AddInt("ATEBlock", row);
            _cumulRow.AddInt("TakeoffCount", row);
            _cumulRow.AddInt("AcroTime", row);
        }

        /// <summary>
        /// A row joins the group only when all of these hold: its Date equals the pending row's
        /// Date, it takes off and lands at the same place, that place is where the pending row
        /// landed, and the IsAcro flags match. Example: if the pending row landed at X, a later X→X
        /// row on the same date merges, but an X→Y row starts a new group.
        /// </summary>
        protected virtual Boolean CanCumulate(DataRow row)
        {
            if (_cumulRow == null)
            {
                return false;
            }

            Boolean result 
                =  row.ConvertField<DateTime>("Date") == _cumulRow.ConvertField<DateTime>("Date")
                && row.ConvertField<String>("TakeoffPlace") == row.ConvertField<String>("LandingPlace") 
                && row.ConvertField<String>("TakeoffPlace") == _cumulRow.ConvertField<String>("LandingPlace")
                && row.ConvertField<Boolean>("IsAcro") == _cumulRow.ConvertField<Boolean>("IsAcro");
            return result;
        }
    }

    
}
