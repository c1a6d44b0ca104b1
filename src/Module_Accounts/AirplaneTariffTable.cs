/*
 * Holds the tariff rows attached to one airplane, typed as AirplaneTariffRow, and reports which
 * columns have changed through a ChangedColumnsHelper built in the constructor. Lookups by tariff
 * code run DataTable.Select filters over the rows, and ValidateRow uses the same kind of filter to
 * detect a code that another row already uses. Validity dates, and whether a fuel charge applies,
 * come from the matching tariff in GlobalLists.TariffList: SetFuelCharge throws when a code is
 * missing there, while GetValidPeriod leaves the row unchanged. IncludeAndResetFuelCharge folds
 * the hourly fuel charge into the hourly price.
 */
using System;
using System.Collections.Generic;
using FO.Data;
using System.Data;
using FO.Module_Lists;

namespace FO.Module_Accounts
{
    public class AirplaneTariffTable : FO.Data.TypedEntityDataTable<AirplaneTariffRow>
        , IChangedColumns
    {
        #region declaration of columns
        public readonly FO.Data.EntityDataColumn colAirplaneToTariffID = new FO.Data.EntityDataColumnAutoIncrement("AirplaneToTariffID");
        public readonly FO.Data.EntityDataColumn colAirplaneID = new FO.Data.EntityDataColumn("AirplaneID", typeof(int)) { Copy = false };
        public readonly FO.Data.EntityDataColumn colTariffCode = new FO.Data.EntityDataColumn("TariffCode", typeof(string));
        public readonly FO.Data.EntityDataColumn colPerHour = new FO.Data.EntityDataColumn("PerHour", typeof(decimal));
        public readonly FO.Data.EntityDataColumn colPerStart = new FO.Data.EntityDataColumn("PerStart", typeof(decimal));
        public readonly FO.Data.EntityDataColumn colPerWinch = new FO.Data.EntityDataColumn("PerWinch", typeof(decimal));
        public readonly FO.Data.EntityDataColumn colPerEngineHour = new FO.Data.EntityDataColumn("PerEngineHour", typeof(decimal));
        public readonly FO.Data.EntityDataColumn colPerHOBBS = new FO.Data.EntityDataColumn("PerHOBBS", typeof(decimal));
        public readonly FO.Data.EntityDataColumn colPerParadrop = new FO.Data.EntityDataColumn("PerParadrop", typeof(decimal));
        public readonly FO.Data.EntityDataColumn colPerInstructorHour = new FO.Data.EntityDataColumn("PerInstructorHour", typeof(decimal));
        public readonly FO.Data.EntityDataColumn colPerInstructorStart = new FO.Data.EntityDataColumn("PerInstructorStart", typeof(decimal));
        public readonly FO.Data.EntityDataColumn colPerExaminatorHour = new FO.Data.EntityDataColumn("PerExaminatorHour", typeof(decimal));
        public readonly FO.Data.EntityDataColumn colPerExaminatorStart = new FO.Data.EntityDataColumn("PerExaminatorStart", typeof(decimal));
        public readonly FO.Data.EntityDataColumn colParadropCoefficient = new FO.Data.EntityDataColumn("ParadropCoefficient", typeof(int));
        public readonly FO.Data.EntityDataColumn colTowCoefficient = new FO.Data.EntityDataColumn("TowCoefficient", typeof(int));
        public readonly FO.Data.EntityDataColumn colPayInstructorForSolo = new FO.Data.EntityDataColumn("PayInstructorForSolo", typeof(bool));
        public readonly FO.Data.EntityDataColumn colNote = new FO.Data.EntityDataColumn("Note", typeof(string));
        /// <summary>
        /// The expression makes this column mirror TariffCode, so it always shows the same text as
        /// the code.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colTariffName = new FO.Data.EntityDataColumn("TariffName", typeof(string)) { IsComputed = true, Expression = "TariffCode" };
        public readonly FO.Data.EntityDataColumn colPerExaminatorFlight = new FO.Data.EntityDataColumn("PerExaminatorFlight", typeof(decimal));
        public readonly FO.Data.EntityDataColumn colParaDropRewardPerStart = new FO.Data.EntityDataColumn("ParaDropRewardPerStart", typeof(decimal));
        public readonly FO.Data.EntityDataColumn colTowRewardPerStart = new FO.Data.EntityDataColumn("TowRewardPerStart", typeof(decimal));
        public readonly FO.Data.EntityDataColumn colPerPilotHour = new FO.Data.EntityDataColumn("PerPilotHour", typeof(decimal));
        public readonly FO.Data.EntityDataColumn colPerPilotStart = new FO.Data.EntityDataColumn("PerPilotStart", typeof(decimal));
        public readonly FO.Data.EntityDataColumn colPerPilot2Hour = new FO.Data.EntityDataColumn("PerPilot2Hour", typeof(decimal));
        public readonly FO.Data.EntityDataColumn colPerPilot2Start = new FO.Data.EntityDataColumn("PerPilot2Start", typeof(decimal));
		/// <summary>
		/// ValidFrom and ValidTo are filled by GetValidPeriod from the global tariff of the same
		/// code.
		/// </summary>
		public readonly FO.Data.EntityDataColumn colValidFrom = new FO.Data.EntityDataColumn("ValidFrom", typeof(DateTime)) { IsComputed = true };
		public readonly FO.Data.EntityDataColumn colValidTo = new FO.Data.EntityDataColumn("ValidTo", typeof(DateTime)) { IsComputed = true };
        /// <summary>
        /// The six percentage columns default to 1.0 for new rows.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colTariffPercentInstructor = new FO.Data.EntityDataColumn("TariffPercentInstructor", typeof(decimal)) { DefaultValue = 1.0 };
        public readonly FO.Data.EntityDataColumn colTariffPercentExaminator = new FO.Data.EntityDataColumn("TariffPercentExaminator", typeof(decimal)) { DefaultValue = 1.0 };
        public readonly FO.Data.EntityDataColumn colTariffPercentPilot = new FO.Data.EntityDataColumn("TariffPercentPilot", typeof(decimal)) { DefaultValue = 1.0 };
        public readonly FO.Data.EntityDataColumn colTariffPercentPilot2 = new FO.Data.EntityDataColumn("TariffPercentPilot2", typeof(decimal)) { DefaultValue = 1.0 };
        public readonly FO.Data.EntityDataColumn colTariffPercentTow = new FO.Data.EntityDataColumn("TariffPercentTow", typeof(decimal)) { DefaultValue = 1.0 };
        public readonly FO.Data.EntityDataColumn colTariffPercentDrop = new FO.Data.EntityDataColumn("TariffPercentDrop", typeof(decimal)) { DefaultValue = 1.0 };
        /// <summary>
        /// Set by SetFuelCharge and zeroed again by IncludeAndResetFuelCharge.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colFuelChargePerUnit = new FO.Data.EntityDataColumn("FuelChargePerUnit", typeof(decimal));
        public readonly FO.Data.EntityDataColumn colFuelChargePerHour = new FO.Data.EntityDataColumn("FuelChargePerHour", typeof(decimal));
        #endregion
		#region declaration of UNBOUND columns (NOT IN DATABASE TABLE)
		#endregion

        private const string TABLE_NAME = "tblAirplaneToTariff";

        /// <summary>
        /// Error key that ValidateRow returns when a tariff code appears on another row.
        /// </summary>
        const string ERR_DUPLICATE_TARIFFCODE = "err_duplicateTariffCode";

        /// <summary>
        /// Backs the ChangedColumns property; it is created once, in the constructor.
        /// </summary>
        private FO.Data.ChangedColumnsHelper _changedColsHelper;
        public AirplaneTariffTable()
        {
			System.Data.DataColumn[] columns = new System.Data.DataColumn[] 
			{
                colAirplaneToTariffID, colAirplaneID, colTariffCode, colPerHour, colPerStart, colPerWinch, colPerEngineHour, colPerHOBBS, colPerParadrop,
                colPerInstructorHour, colPerInstructorStart, colPerExaminatorHour, colPerExaminatorStart, colParadropCoefficient, 
                colTowCoefficient, colPayInstructorForSolo, colTariffName, colNote, colPerExaminatorFlight, colParaDropRewardPerStart, 
                colTowRewardPerStart, colPerPilotHour, colPerPilotStart, colPerPilot2Hour, colPerPilot2Start, 
                colValidFrom, colValidTo, colTariffPercentInstructor, colTariffPercentExaminator, colTariffPercentPilot, colTariffPercentPilot2,
                colTariffPercentTow, colTariffPercentDrop, colFuelChargePerUnit, colFuelChargePerHour
            };

            this.Columns.AddRange(columns);
            this.TableName = TABLE_NAME;

            // Created only after the columns are added and the table is named, so the helper is
            // built over the complete table.
            _changedColsHelper = new ChangedColumnsHelper(this);
        }

        #region IChangedColumns Members

        /// <summary>
        /// Delegates to the helper; this table does no change tracking of its own.
        /// </summary>
        public IEnumerable<DataColumn> ChangedColumns
        {
            get { return _changedColsHelper.ChangedColumns; }
        }

        #endregion

        /// <summary>
        /// Returns ERR_DUPLICATE_TARIFFCODE when another row has the same tariff code as rowTariff,
        /// and an empty string otherwise. rowTariff itself is excluded by its AirplaneToTariffID,
        /// so a row does not clash with itself.
        /// </summary>
        public string ValidateRow(DataRow rowTariff)
        {
            int atid = 0;
            // A row without an ID yet is compared as ID 0.
            if (rowTariff[colAirplaneToTariffID.ColumnName] != System.DBNull.Value)
            {
                atid = (int)rowTariff[colAirplaneToTariffID.ColumnName];
            }

            string err = string.Empty;
            // For a row with ID 5 and code "A", the filter is "(TariffCode='A') AND
            // (AirplaneToTariffID <> 5)", which matches a row with ID 7 and code "A" and so flags
            // a duplicate.
            string filter = string.Format("({0}='{1}') AND ({2} <> {3})", colTariffCode.ColumnName, rowTariff[colTariffCode.ColumnName], colAirplaneToTariffID.ColumnName, atid);

            // Select with only a filter searches current rows, so rows already deleted do not
            // count as duplicates.
            DataRow[] rows = Select(filter);
            if (rows.Length > 0)
                err = ERR_DUPLICATE_TARIFFCODE;

            return err;
        }
        /// <summary>
        /// Unlike ValidateRow, no row is excluded here, so a row that is already in the table
        /// counts as containing its own code.
        /// </summary>
        public bool ContainsTariff(string tariffCode)
        {
            string filter = string.Format("{0}='{1}'", colTariffCode.ColumnName, tariffCode);
            DataRow[] rows = Select(filter);
            return (rows.Length > 0);
        }
        /// <summary>
        /// Returns the first row whose code matches, or null when none does.
        /// </summary>
        public AirplaneTariffRow GetTariff(string tariffCode)
        {
            string filter = string.Format("{0}='{1}'", colTariffCode.ColumnName, tariffCode);
            DataRow[] rows = Select(filter);
            if (rows.Length > 0)
                return (AirplaneTariffRow)rows[0];
            else
                return null;
        }

		/// <summary>
		/// Despite returning nothing, this copies ValidFrom and ValidTo onto row from the global
		/// tariff with the same code. When no such tariff exists, the row keeps whatever dates it
		/// had.
		/// </summary>
		public void GetValidPeriod(DataRow row)
		{
			string tariffCode = DataUtility.ConvertField<string>(row, colTariffCode);
			FO.Module_Lists.TariffRow tariff = GlobalLists.TariffList.TableList.GetTariff(tariffCode);
			if (tariff != null)
			{
				// The global tariff row is indexed with this table's column names, so both tables
				// must use the same names for these two columns.
				row[colValidFrom] = tariff[colValidFrom.ColumnName];
				row[colValidTo] = tariff[colValidTo.ColumnName];
			}
		}

        /// <summary>
        /// Applies the fuel charge to every undeleted row. If any row's tariff is missing, the
        /// exception stops the loop, and the rows already processed keep their new values.
        /// </summary>
        public void SetFuelCharge(decimal fuelPerUnit, decimal fuelPerHour)
        {
            foreach (AirplaneTariffRow row in this.UndeletedRows())
            {
                SetFuelCharge(row, fuelPerUnit, fuelPerHour);
            }
        }
        /// <summary>
        /// Sets both fuel charge columns from the arguments when the row's tariff uses a fuel
        /// charge, and sets both to 0 when it does not, so any earlier charge is cleared.
        /// </summary>
        public void SetFuelCharge(AirplaneTariffRow row, decimal fuelPerUnit, decimal fuelPerHour)
        {
            FO.Module_Lists.TariffRow tariff = FO.Module_Lists.GlobalLists.TariffList.TableList.GetTariff(row.TariffCode);
            // An unknown tariff code is treated as an error here, not as a tariff without a fuel
            // charge.
            if (tariff == null)
                throw new ApplicationException("FO: Tarrif not found!");

            if (tariff.UseFuelCharge)
            {
                row.FuelChargePerUnit = fuelPerUnit;
                row.FuelChargePerHour = fuelPerHour;
            }
            else
            {
                row.FuelChargePerUnit = 0;
                row.FuelChargePerHour = 0;
            }
        }

        /// <summary>
        /// Folds the fuel charge into the hourly price on every undeleted row.
        /// </summary>
        public void IncludeAndResetFuelCharge()
        {
            foreach (AirplaneTariffRow row in this.UndeletedRows())
            {
                IncludeAndResetFuelCharge(row);
            }
        }
        /// <summary>
        /// For example, PerHour 1000 with FuelChargePerHour 150 becomes PerHour 1150, with both
        /// fuel charges set to 0. The per-unit charge is discarded rather than added anywhere, and
        /// a second call adds nothing because the hourly charge is already 0.
        /// </summary>
        public void IncludeAndResetFuelCharge(AirplaneTariffRow row)
        {
            row.PerHour += row.FuelChargePerHour;
            row.FuelChargePerHour = 0;
            row.FuelChargePerUnit = 0;
        }
    }
}
