/*
 * Exposes one row of an airplane tariff table as typed properties. Each getter reads its column
 * through the base GetValue<T> helper with the property's own type. Each setter writes through the
 * DataRow indexer, so edits go through normal ADO.NET change tracking and row state. The column
 * objects all come from TypedTable, which holds one column field per property. Nothing here
 * computes, validates or relates one value to another; any pricing logic has to read these
 * properties elsewhere.
 */
namespace FO.Module_Accounts
{
	/// <summary>
	/// Typed wrapper bound to AirplaneTariffTable through the generic base. Every property is tied
	/// to the column field of the same meaning on that table. Adding a property therefore also
	/// needs a matching column field there.
	/// </summary>
	public class AirplaneTariffRow : FO.Data.TypedDataRow<AirplaneTariffTable>
	{
		/// <summary>
		/// DataRowBuilder cannot be built by user code, so rows of this type come from the owning
		/// table, for example through NewRow, not from a direct constructor call.
		/// </summary>
		public AirplaneTariffRow(System.Data.DataRowBuilder bld) : base(bld) { }

		/// <summary>
		/// Identifier columns are read as int. A value outside the column's type cannot be stored,
		/// because the indexer converts to the column type or throws.
		/// </summary>
		public int AirplaneToTariffID
		{
			get { return GetValue<int>(TypedTable.colAirplaneToTariffID); }
			set { this[TypedTable.colAirplaneToTariffID] = value; }
		}
		public int AirplaneID
		{
			get { return GetValue<int>(TypedTable.colAirplaneID); }
			set { this[TypedTable.colAirplaneID] = value; }
		}
		public string TariffCode
		{
			get { return GetValue<string>(TypedTable.colTariffCode); }
			set { this[TypedTable.colTariffCode] = value; }
		}
		public decimal PerHour
		{
			get { return GetValue<decimal>(TypedTable.colPerHour); }
			set { this[TypedTable.colPerHour] = value; }
		}
		public decimal PerStart
		{
			get { return GetValue<decimal>(TypedTable.colPerStart); }
			set { this[TypedTable.colPerStart] = value; }
		}
		public decimal PerWinch
		{
			get { return GetValue<decimal>(TypedTable.colPerWinch); }
			set { this[TypedTable.colPerWinch] = value; }
		}
		public decimal PerEngineHour
		{
			get { return GetValue<decimal>(TypedTable.colPerEngineHour); }
			set { this[TypedTable.colPerEngineHour] = value; }
		}
		public decimal PerHOBBS
		{
			get { return GetValue<decimal>(TypedTable.colPerHOBBS); }
			set { this[TypedTable.colPerHOBBS] = value; }
		}
		public decimal PerParaDrop
		{
			// The column field used here is colPerParadrop, with a lower-case d, while the
			// property is PerParaDrop, so a text search on one spelling will not find the other.
			get { return GetValue<decimal>(TypedTable.colPerParadrop); }
			set { this[TypedTable.colPerParadrop] = value; }
		}
		public decimal PerInstructorHour
		{
			get { return GetValue<decimal>(TypedTable.colPerInstructorHour); }
			set { this[TypedTable.colPerInstructorHour] = value; }
		}
		public decimal PerInstructorStart
		{
			get { return GetValue<decimal>(TypedTable.colPerInstructorStart); }
			set { this[TypedTable.colPerInstructorStart] = value; }
		}
		public decimal PerExaminatorHour
		{
			get { return GetValue<decimal>(TypedTable.colPerExaminatorHour); }
			set { this[TypedTable.colPerExaminatorHour] = value; }
		}
		public decimal PerExaminatorStart
		{
			get { return GetValue<decimal>(TypedTable.colPerExaminatorStart); }
			set { this[TypedTable.colPerExaminatorStart] = value; }
		}
		/// <summary>
		/// Unlike the rate columns around them, the two coefficients are whole numbers of type int,
		/// not decimal.
		/// </summary>
		public int ParadropCoefficient
		{
			get { return GetValue<int>(TypedTable.colParadropCoefficient); }
			set { this[TypedTable.colParadropCoefficient] = value; }
		}
		public int TowCoefficient
		{
			get { return GetValue<int>(TypedTable.colTowCoefficient); }
			set { this[TypedTable.colTowCoefficient] = value; }
		}
		/// <summary>
		/// Only flag in the tariff; read and written as bool.
		/// </summary>
		public bool PayInstructorForSolo
		{
			get { return GetValue<bool>(TypedTable.colPayInstructorForSolo); }
			set { this[TypedTable.colPayInstructorForSolo] = value; }
		}
		public decimal PerExaminatorFlight
		{
			get { return GetValue<decimal>(TypedTable.colPerExaminatorFlight); }
			set { this[TypedTable.colPerExaminatorFlight] = value; }
		}

		public decimal ParaDropRewardPerStart
		{
			get { return GetValue<decimal>(TypedTable.colParaDropRewardPerStart); }
			set { this[TypedTable.colParaDropRewardPerStart] = value; }
		}
		public decimal TowRewardPerStart
		{
			get { return GetValue<decimal>(TypedTable.colTowRewardPerStart); }
			set { this[TypedTable.colTowRewardPerStart] = value; }
		}
		public decimal PerPilotHour
		{
			get { return GetValue<decimal>(TypedTable.colPerPilotHour); }
			set { this[TypedTable.colPerPilotHour] = value; }
		}
		public decimal PerPilotStart
		{
			get { return GetValue<decimal>(TypedTable.colPerPilotStart); }
			set { this[TypedTable.colPerPilotStart] = value; }
		}
		public decimal PerPilot2Hour
		{
			get { return GetValue<decimal>(TypedTable.colPerPilot2Hour); }
			set { this[TypedTable.colPerPilot2Hour] = value; }
		}
		public decimal PerPilot2Start
		{
			get { return GetValue<decimal>(TypedTable.colPerPilot2Start); }
			set { this[TypedTable.colPerPilot2Start] = value; }
		}

		/// <summary>
		/// ValidFrom and ValidTo are stored as plain DateTime values. No check here keeps ValidFrom
		/// before ValidTo.
		/// </summary>
		public System.DateTime ValidFrom
		{
			get { return GetValue<System.DateTime>(TypedTable.colValidFrom); }
			set { this[TypedTable.colValidFrom] = value; }
		}
		public System.DateTime ValidTo
		{
			get { return GetValue<System.DateTime>(TypedTable.colValidTo); }
			set { this[TypedTable.colValidTo] = value; }
		}
		
		/// <summary>
		/// The six TariffPercent values are decimals with no range enforced by the row. Whatever
		/// scale they use, 0 to 1 or 0 to 100, is set by the code that reads them.
		/// </summary>
		public decimal TariffPercentInstructor
		{
			get { return GetValue<decimal>(TypedTable.colTariffPercentInstructor); }
			set { this[TypedTable.colTariffPercentInstructor] = value; }
		}
		public decimal TariffPercentExaminator
		{
			get { return GetValue<decimal>(TypedTable.colTariffPercentExaminator); }
			set { this[TypedTable.colTariffPercentExaminator] = value; }
		}
		public decimal TariffPercentPilot
		{
			get { return GetValue<decimal>(TypedTable.colTariffPercentPilot); }
			set { this[TypedTable.colTariffPercentPilot] = value; }
		}
		public decimal TariffPercentPilot2
		{
			get { return GetValue<decimal>(TypedTable.colTariffPercentPilot2); }
			set { this[TypedTable.colTariffPercentPilot2] = value; }
		}
		public decimal TariffPercentTow
		{
			get { return GetValue<decimal>(TypedTable.colTariffPercentTow); }
			set { this[TypedTable.colTariffPercentTow] = value; }
		}
		public decimal TariffPercentDrop
		{
			get { return GetValue<decimal>(TypedTable.colTariffPercentDrop); }
			set { this[TypedTable.colTariffPercentDrop] = value; }
		}

		/// <summary>
		/// Two fuel charges, one per unit and one per hour, kept as separate decimals next to the
		/// other rates.
		/// </summary>
		public decimal FuelChargePerUnit
		{
			get { return GetValue<decimal>(TypedTable.colFuelChargePerUnit); }
			set { this[TypedTable.colFuelChargePerUnit] = value; }
		}
		public decimal FuelChargePerHour
		{
			get { return GetValue<decimal>(TypedTable.colFuelChargePerHour); }
			set { this[TypedTable.colFuelChargePerHour] = value; }
		}
	}
}
