using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using FO.Data;
using GlobalListManager = FO.Module_Lists.GlobalLists;

namespace FO.Module_Accounts {
    public partial class AirplaneAggregateTable {
        /// <summary>
        /// Tracks which columns change in the current row. It is set up in the generated
        /// constructor.
        /// </summary>
        private ChangedColumnsHelper _changedColsHelper;

        /// <summary>
        /// Kolekcia stlpcov, ktore sa menia v tejto tabulke aktualnym riadku
        /// </summary>
        public IEnumerable<DataColumn> ChangedColumns { get { return _changedColsHelper.ChangedColumns; } }
        #region Normalizacia

        /// <summary>
        /// Zapise danu registraciu do vsetkych riadkov v tabulke
        /// </summary>
        /// <param name="registration">Registracia, ktrou treba normalizova tabulku</param>
        public void NormalizeRegistration(string registration) {
            // BeginLoadData suspends notifications and constraints while every row is rewritten.
            this.BeginLoadData();
            foreach (DataRow row in this.UndeletedRows()) {
                row[colRegistration] = registration;
            }
            this.EndLoadData();
        }

        #endregion
        #region Queries

        /// <summary>
        /// Zisti ci dany pociatocny stav sa pouziva v zivotnostiach
        /// </summary>
        public bool IsInitialStateUsed(AirplaneInitialStateRow initState) {
            var rows = from r in this.UndeletedRows().Cast<AirplaneAggregateRow>()
                       where  r.HoursInitStateID == initState.AirplaneInitialStateID ||
                              r.TakeoffsInitStateID == initState.AirplaneInitialStateID ||
                              r.CyclesInitialStateID == initState.AirplaneInitialStateID ||
                              r.TachInitialStateID == initState.AirplaneInitialStateID ||
                              r.HobbsInitialStateID == initState.AirplaneInitialStateID ||
                              r.RinInitialStateID == initState.AirplaneInitialStateID ||
                              r.PtcInitialStateID == initState.AirplaneInitialStateID
                       select r;
            // Any() would stop at the first match. Count() walks all undeleted rows.
            return rows.Count() > 0;
        }

        /// <summary>
        /// Vrati true, ak aspon jedna zivotnost je expirovana a este nieje vykonana
        /// </summary>
        public bool IsAnyAggregateExpired {
            get {
                var rows = from r in this.UndeletedRows().Cast<AirplaneAggregateRow>()
                           where r.IsExpired && !r.IsDone
                           select r;
                return rows.Count() > 0;
            }
        }

        #endregion
        #region Operacie
        /// <summary>
        /// Tato funkcia vykona agregatu t.j. oznaci, ze bol vykonany urceny zasah aktivity.
        /// V pamati vytvori novu agregatu (polozku v tabulke) s prenesenymi udajmi a novymi limitmi,
        /// povodnu oznaci ako vykonanu. Vysledok tejto operacie je nutne ulozit do databazy aby bol platny.
        /// </summary>
        /// <param name="tm">Cas, kedy bol zasah vykonany</param>
        /// <param name="agg">Aktualny riadok v tabulke agregatov,</param>
        /// <param name="totals">Totality, ktore sa zapisu do aktualneho riadku</param>
        /// <param name="preserverPrevious">Ak je true, povodny riadok zostane zachovany ako vykonany.
        /// Pri false sa povodny riadok vymaze.
        /// </param>
        /// <returns>Novy riadok (polozka agregatu)</returns>
        public AirplaneAggregateRow ExecuteAggregate(DateTime tm, AirplaneAggregateRow agg, AggregateTotals totals, bool preserverPrevious) {
            var aircraft = this.DataSet as EntityAirplane;
            // The table must belong to an EntityAirplane; a standalone table returns null and
            // nothing changes.
            if (aircraft == null) return null; // should not happen

            // Totals go onto the finished row; Total columns are Copy = false, so the new row gets
            // its own below, before its limits are computed from them.
            totals.SetAggregateTotals(agg);

            AirplaneAggregateRow newRow = aircraft.NewAggregate(aircraft.TableAirplane.EntityRow) as AirplaneAggregateRow;

            // The row is added before the copy so that column changes run through this table's
            // events and ID handling.
            this.Rows.Add(newRow);

            // premiestnime udaje
            DataUtility.CopyDataRow(agg, newRow, this, true);
            totals.SetAggregateTotals(newRow);
            // These flags are cleared after the copy, so the successor starts active whatever the
            // source held.
            newRow.IsExpired = false;
            newRow.IsDone = false;
            newRow.PlanInServCal = false;
            // The source row is marked done with the realization time, even if it is deleted
            // below.
            agg.IsDone = true;
            agg.DateRealization = tm;

            // a nastavime restrikcie (prev verzie)
            newRow[colRestrictionDatePrev] = newRow[colRestrictionDate];
            newRow[colRestrictionHoursPrev] = newRow[colRestrictionHours];
            newRow[colRestrictionTakeoffsPrev] = newRow[colRestrictionTakeoffs];
            newRow[colCyclesRestrictionPrev] = newRow[colCyclesRestriction];
            newRow[colTachRestrictionPrev] = newRow[colTachRestriction];
            newRow[colHobbsRestrictionPrev] = newRow[colHobbsRestriction];
            newRow[colRinRestrictionPrev] = newRow[colRinRestriction];
            newRow[colPtcRestrictionPrev] = newRow[colPtcRestriction];

            newRow.ComputeNewLimits(tm);

            // Deleting happens last, because everything above reads from agg.
            if (!preserverPrevious) agg.Delete();

            return newRow;
        }

        /// <summary>
        /// Vymaze riadok - agregatu a jej podriadenym zrusi odkaz na rodica
        /// </summary>
        /// <param name="row"></param>
        public void DeleteAggregate(DataRow row) {
            // Children lose their parent link instead of being deleted, so sub-items outlive a
            // removed parent.
            int id = row.Field<int>(colAirplaneToAggregateID);

            var childRows = from r in this.UndeletedRows()
                            where DataUtility.ConvertField<int>(r, colParentID) == id
                            select r;
            // ToList materializes the children first, so they are not filtered while their
            // ParentID is being changed.
            childRows.ToList().ForEach(r => r[colParentID] = DBNull.Value);

            row.Delete();
        }

        /// <summary>
        /// Za doby udalosti OnColumnChanging sa propaguju zmeny riadkov.
        /// </summary> 
        protected override void OnColumnChanging(DataColumnChangeEventArgs e) {
            base.OnColumnChanging(e);

            // While recalculation is suspended, ID changes are not passed on to children, and
            // ParentID links can go stale.
            if (!this.SuspendedRecalc) {
                // --------------- Propagacia ID a parentID -----------------
                DataUtility.PropagateParentRowChange(e, colAirplaneToAggregateID, colParentID);
            }
        }

        /// <summary>
        /// Tato funkcia zisti, zi dany riadok (agregat) ma nejake pod-agregaty
        /// </summary>
        public bool HasChildrenAggregates(DataRow row) {
            int id = row.Field<int>(colAirplaneToAggregateID);

            var childRows = from r in this.UndeletedRows()
                            where DataUtility.ConvertField<int>(r, colParentID) == id
                            select r;
            return childRows.FirstOrDefault() != null;
        }

        /// <summary>
        /// Tato funkcia nastavi vlastnosti riadkov podla toho, aky je udaj v tabulke big-lists Uloh na udrzbu
        /// </summary>
        public void SetDataFromMaintenanceTaskList() {
            var rows = from r in this.UndeletedRows()
                       where DataUtility.ConvertField<bool>(r, colIsMaintenanceTask)
                       select r;

            foreach (var row in rows) {
                int id = DataUtility.ConvertField<int>(row, colMaintenanceTaskID);
                // An ID of 0 (or null) is skipped here and keeps its existing values, unlike
                // SetRowDataFromMaintenanceTaskList, which clears them.
                if (id != 0) {
                    row[colPrice] = GlobalListManager.MaintenanceTaskList.TableList.GetItemValue(id, GlobalListManager.MaintenanceTaskList.TableList.colPrice);
                    row[colRequiredHours] = GlobalListManager.MaintenanceTaskList.TableList.GetItemValue(id, GlobalListManager.MaintenanceTaskList.TableList.colRequiredHours);
                }
            }
        }

        /// <summary>
        /// Tato funkcia nastavi jeden riadok tak, aby mal nastavene vlastnosti podla big-list Uloh na udrzbu
        /// V pripade ak je MaintenanceTaskID == 0, vymaze vlastnosti ako keby to nebolo prebrane z Uloh na udrzbu
        /// </summary>
        public void SetRowDataFromMaintenanceTaskList(DataRow row) {
            int id = DataUtility.ConvertField<int>(row, colMaintenanceTaskID);
            if (id != 0) {
                row[colIsMaintenanceTask] = true;
                row[colPrice] = GlobalListManager.MaintenanceTaskList.TableList.GetItemValue(id, GlobalListManager.MaintenanceTaskList.TableList.colPrice);
                row[colRequiredHours] = GlobalListManager.MaintenanceTaskList.TableList.GetItemValue(id, GlobalListManager.MaintenanceTaskList.TableList.colRequiredHours);
            } else {
                row[colIsMaintenanceTask] = false;
                row[colPrice] = DBNull.Value;
                row[colRequiredHours] = DBNull.Value;
            }
        }

        /// <summary>
        /// Prekopiruje dane atributy z jednoho riadku do podobneho riadku pre iny letak.
        /// Copuju sa ciselniky, ich textove hodnoty a zopar statickych udajov.
        /// </summary>
        /// <param name="rowThis"></param>
        /// <param name="rowSrc"></param>
        public void CopyFromOtherAirplane(DataRow rowThis, DataRow rowSrc) {
            // Only catalog and descriptive fields are copied. Limits, counters and dates stay with
            // the target aircraft.
            var cols = new DataColumn[] {
                colRestrictionName,
                colAirplaneAggregateKindID, colAggregateName, 
                colAggregateType, colAggregateSerialNumber, colMaintenanceSheetNumber, colAggregateActivityID, 
                colDescription, colManufacturerID, colBasedOnDocument, colOrderedByDocument, colCatalogNumber,

                colPrice, colRequiredHours, colMaintenanceTaskID, colIsMaintenanceTask,

                colTimePeriodUnit, colEndOfMonth
            };

            foreach (var col in cols) {
                // The source is indexed by column name, so it may come from a different table
                // instance with the same schema.
                rowThis[col] = rowSrc[col.ColumnName];
            }
        }

        /// <summary>
        /// Vrati true, ak dana zivotnost (riadok) ma aspon jeden expirovany pod-riadok
        /// </summary>
        /// <param name="row"></param>
        public bool HasExpiredChild(AirplaneAggregateRow row) {
            var resultRow = this.UndeletedRows().Where(r => DataUtility.ConvertField<bool>(r, colIsExpired) == true && DataUtility.ConvertField<int>(r, colParentID) == row.AirplaneToAggregateID).FirstOrDefault();
            return resultRow != null;
        }

        /// <summary>
        /// Tato funkcia vypocita datumy prebehnutia dalsich servisnych zasahov pre vsetky polozky v tab.aggregatov
        /// </summary>
        public void ComputeAllNextDates() {
            var aircraft = this.DataSet as EntityAirplane;
            if (aircraft == null) return;

            AggregateNextDateComputer computer = new AggregateNextDateComputer(aircraft.TableAirplane.colAirplaneID.GetValue<int>());

            foreach (AirplaneAggregateRow agg in this.UndeletedRows()) {
                computer.ComputeNextDates(agg, null);
            }
        }

        /// <summary>
        /// Funkcia vypocita datumy v tabulke agregatu a takt ie aj zapise do DB. Pouziti je to tam, kde nie je
        /// potreba prechadza cez cely systen, ale staci tento epizodicky vypocet
        /// </summary>
        public static void ComputeAllNextDatesAndSave(int airplaneId, DataContext ctx) {
            AirplaneAggregateTable tbl = new AirplaneAggregateTable();
            DataManagerAirplane.LoadAggregateTable(ctx, tbl, airplaneId);
            
            AggregateNextDateComputer computer = new AggregateNextDateComputer(airplaneId);
            foreach (AirplaneAggregateRow agg in tbl.UndeletedRows()) {
                computer.ComputeNextDates(agg, ctx);
            }
            
            DataManagerAirplane.SaveAggregateTable(ctx, tbl); // aj ulozime
        }

        /// <summary>
        /// Funkcia vypocita velkost odchylky v stlpci DaysDiff - radku v tabulke 
        /// </summary>
        public void ComputeDaysDiff(bool acceptChanges) {
            // ReadOnly is lifted only for the duration of the loop.
            colDaysDiff.ReadOnly = false;

            foreach (AirplaneAggregateRow aggrow in this.UndeletedRows()) {
                // Rows without a limit date keep their earlier DaysDiff.
                if (aggrow.RestrictionDate != DateTime.MinValue) {
                    var diff = aggrow.RestrictionDate - DateTime.Today;
                    // TotalDays is fractional, but the column is int. A RestrictionDate of 2.5
                    // days from today stores a converted whole value.
                    aggrow[colDaysDiff] = diff.TotalDays;
                }
            }

            colDaysDiff.ReadOnly = true;
            // Accepting changes stops the computed DaysDiff from being reported as a user edit.
            if (acceptChanges) this.AcceptChanges();
        }

        /// <summary>
        /// Vrati true ak dany riadok obsahuje nejaky expirovany rozdiel
        /// </summary>
        /// <param name="row"></param>
        public bool IsAnyDiffExpired(DataRow row) {
            // The row counts as expired as soon as any one active limit is used up; || stops at
            // the first one.
            if (IsZerroOrLess(row, colHoursDiff, colRestrictionHours)
                || IsZerroOrLess(row, colTOsDiff, colRestrictionTakeoffs)
                || IsZerroOrLess(row, colDaysDiff, colRestrictionDate)
                || IsZerroOrLess(row, colCyclesDiff, colCyclesRestriction)
                || IsZerroOrLess(row, colTachDiff, colTachRestriction)
                || IsZerroOrLess(row, colHobbsDiff, colHobbsRestriction)
                || IsZerroOrLess(row, colRinDiff, colRinRestriction)
                || IsZerroOrLess(row, colPtcDiff, colPtcRestriction)
                )
                return true;

            return false;
        }

        private bool IsZerroOrLess(DataRow r, DataColumn colDiff, DataColumn colRestr) {
            // A null limit or null diff means the counter is not tracked, so it is not expired.
            if (r[colRestr] == DBNull.Value) return false;
            if (r[colDiff] == DBNull.Value) return false;

            Decimal restr;

            // Dates skip the zero test, because a DateTime limit cannot be converted to decimal.
            if (colRestr.DataType != typeof(DateTime)) {
                restr = DataUtility.ConvertField<Decimal>(r, colRestr);
                // A limit of 0 means unset (the column defaults to 0), so a zero total would
                // otherwise show as expired.
                if (restr == 0) return false; // ak je to zero, tak sa nerob expirovane
            }

            Decimal diff = DataUtility.ConvertField<Decimal>(r, colDiff);
            // Reaching the limit exactly counts as expired. Example: a limit of 100 with a total
            // of 100 gives a diff of 0, which is true.
            return diff <= 0;
        }
    }
    #endregion
}
