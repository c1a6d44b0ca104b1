/*
 * Holds one flight record of a main book as an entity data table: columns for crew and accounts,
 * takeoff and landing times, tariffs, computed prices and shares, counters, training links and
 * links to external flight data. The constructor registers every column, adds the standard audit
 * columns, takes the database table name from the MainBookParam, and sets up period validation,
 * locking and change tracking. NewRecord clears the table and seeds a single new row with defaults
 * from CommonSettings, the current user's profile and the book type. Validate and
 * ValidateForNewParaDoc do not throw; they set error keys on the columns at fault. Other helpers
 * tidy values before saving, link or unlink external flight data, and pick which flight minutes
 * pricing uses.
 */
using System;
using System.Collections.Generic;
using System.Data;

using FO;
using FO.Data;
using FO.Module_Lists;
using FO.Gen;
using FO.Settings;

namespace FO.Module_MainBooks
{
	// таблица ГК -------------------------------------------------------------------------------
	public class TableMainBook : EntityDataTable, IChangedColumns
	{
		/// <summary>
		/// Auto-increment key of the record; it is the first column registered in the constructor.
		/// </summary>
		public readonly EntityDataColumn colRecordID = new EntityDataColumnAutoIncrement("RecordID");
		/// <summary>
		/// Filled by NewRecord from the book's document number line for the current economical
		/// period year; both validation methods mark it when it is null or empty.
		/// </summary>
		public readonly EntityDataColumn colNumber = new EntityDataColumn("DocNumber", typeof(string)) { Copy = false };
		/// <summary>
		/// Has period validation attached in the constructor. NewRecord sets it from
		/// ImplicitFlightDate.Date, and ConsolidateFlightDateTimes strips any time part before
		/// saving.
		/// </summary>
		public readonly EntityDataColumn colFlightDate = new EntityDataColumn("FlightDate", typeof(DateTime)) { Copy = false };
		/// <summary>
		/// Validation treats 0 as "not selected" and sets err_selectAirplane.
		/// </summary>
		public readonly EntityDataColumn colAirplaneID = new EntityDataColumn("AirplaneID", typeof(int));
		/// <summary>
		/// Required by both validation methods; 0 sets err_selectAirplanePayAccount.
		/// </summary>
		public readonly EntityDataColumn colAirplanePayAccountID = new EntityDataColumn("AirplanePayAccountID", typeof(int));
		public readonly EntityDataColumn colRegistration = new EntityDataColumn("Registration", typeof(string));
		/// <summary>
		/// Validate requires a non-zero value only when CarriedOutOrganizationID is 0.
		/// </summary>
		public readonly EntityDataColumn colPilot1AccountID = new EntityDataColumn("Pilot1AccountID", typeof(int));
		public readonly EntityDataColumn colPilot2AccountID = new EntityDataColumn("Pilot2AccountID", typeof(int));
		public readonly EntityDataColumn colPilot1Name = new EntityDataColumn("Pilot1Name", typeof(string));
		/// <summary>
		/// ConsolidatePilotNames sets this to DBNull when there is no second pilot account and no
		/// creating organization.
		/// </summary>
		public readonly EntityDataColumn colPilot2Name = new EntityDataColumn("Pilot2Name", typeof(string));
		public readonly EntityDataColumn colIsPilot2Tariff = new EntityDataColumn("IsPilot2Tariff", typeof(bool)) { DefaultValue = false, };
		/// <summary>
		/// Holds a PilotModeId from PilotModes. NewRecord starts with Solo, and Validate compares
		/// it with the instructor and examinator modes to decide whether an instructor account is
		/// required.
		/// </summary>
		public readonly EntityDataColumn colPilotMode = new EntityDataColumn("PilotMode", typeof(int));
		public readonly EntityDataColumn colIsMultiPilot = new EntityDataColumn("IsMultiPilot", typeof(bool)) { DefaultValue = false };
		/// <summary>
		/// NewRecord sets "A" for glider books. In Validate, the value "N" together with a non-zero
		/// winch tariff makes the winch account mandatory.
		/// </summary>
		public readonly EntityDataColumn colTakeoffMethod = new EntityDataColumn("TakeoffMethod", typeof(string));
		public readonly EntityDataColumn colTaskName = new EntityDataColumn("TaskName", typeof(string));
		/// <summary>
		/// ATD and ATA are passed together to FlightTimeConsolidator in ConsolidateFlightDateTimes,
		/// as are ATDBlock and ATABlock.
		/// </summary>
		public readonly EntityDataColumn colATD = new EntityDataColumn("ATD", typeof(DateTime)) { Copy = false };
		public readonly EntityDataColumn colATA = new EntityDataColumn("ATA", typeof(DateTime)) { Copy = false };
		/// <summary>
		/// Integer minutes. Validate requires it to be non-zero when block time is not in use, and
		/// GetPriceFlightTime returns it when IsBlockPrice is false.
		/// </summary>
		public readonly EntityDataColumn colATE = new EntityDataColumn("ATE", typeof(int)) { Copy = false };
		public readonly EntityDataColumn colATDBlock = new EntityDataColumn("ATDBlock", typeof(DateTime)) { Copy = false };
		public readonly EntityDataColumn colATABlock = new EntityDataColumn("ATABlock", typeof(DateTime)) { Copy = false };
		/// <summary>
		/// Block counterpart of ATE. It is required when the UseBlockTime setting is on
		/// (UseBlockTimeForPara for para documents), and it is priced when IsBlockPrice is true.
		/// </summary>
		public readonly EntityDataColumn colATEBlock = new EntityDataColumn("ATEBlock", typeof(int)) { Copy = false };
		/// <summary>
		/// NewRecord seeds this from CommonSettings.UseBlockTime. Validate reads the global
		/// setting, not this per-row flag, when it decides which time must be set.
		/// </summary>
		public readonly EntityDataColumn colIsBlockTime = new EntityDataColumn("IsBlockTime", typeof(bool)) { DefaultValue = false };
		/// <summary>
		/// Selects the minute count that GetPriceFlightTime returns for this row. NewRecord seeds
		/// it from CommonSettings.UseBlockTimeForPrice.
		/// </summary>
		public readonly EntityDataColumn colIsBlockPrice = new EntityDataColumn("IsBlockPrice", typeof(bool)) { DefaultValue = false };
		public readonly EntityDataColumn colEngineHours = new EntityDataColumn("EngineHours", typeof(decimal));
		/// <summary>
		/// Must be non-zero when a winch tariff applies and the takeoff method is "N".
		/// </summary>
		public readonly EntityDataColumn colWinchAccountID = new EntityDataColumn("WinchAccountID", typeof(int));
		public readonly EntityDataColumn colIsAcro = new EntityDataColumn("IsAcro", typeof(bool)) { DefaultValue = false };
		public readonly EntityDataColumn colAcroTime = new EntityDataColumn("AcroTime", typeof(int)) { DefaultValue = 0 };
		public readonly EntityDataColumn colIsNight = new EntityDataColumn("IsNight", typeof(bool)) { DefaultValue = false };
		public readonly EntityDataColumn colNightTime = new EntityDataColumn("NightTime", typeof(int)) { DefaultValue = 0 };
		public readonly EntityDataColumn colIsInstrument = new EntityDataColumn("IsInstrument", typeof(bool)) { DefaultValue = false };
		public readonly EntityDataColumn colInstrumentTime = new EntityDataColumn("InstrumentTime", typeof(int)) { DefaultValue = 0 };
		public readonly EntityDataColumn colIsIFR = new EntityDataColumn("IsIFR", typeof(bool)) { DefaultValue = false };
		public readonly EntityDataColumn colIFRTime = new EntityDataColumn("IFRTime", typeof(int)) { DefaultValue = 0 };
		/// <summary>
		/// NewRecord starts every new record with one takeoff.
		/// </summary>
		public readonly EntityDataColumn colTakeoffCount = new EntityDataColumn("TakeoffCount", typeof(int)) { Copy = false };
		public readonly EntityDataColumn colCycles = new EntityDataColumn("Cycles", typeof(int)) { Copy = false, DefaultValue = 0 };
		/// <summary>
		/// NewRecord fills this and LandingPlace from the defaults in CommonSettings.
		/// </summary>
		public readonly EntityDataColumn colTakeoffPlace = new EntityDataColumn("TakeoffPlace", typeof(string));
		public readonly EntityDataColumn colLandingPlace = new EntityDataColumn("LandingPlace", typeof(string));
		public readonly EntityDataColumn colRoute = new EntityDataColumn("Route", typeof(string)) { Copy = false };
		public readonly EntityDataColumn colFlightType = new EntityDataColumn("FlightType", typeof(string));
		public readonly EntityDataColumn colFlightType2 = new EntityDataColumn("FlightType2", typeof(string));
		public readonly EntityDataColumn colFlightType3 = new EntityDataColumn("FlightType3", typeof(string));
		public readonly EntityDataColumn colFlightType4 = new EntityDataColumn("FlightType4", typeof(string));
		public readonly EntityDataColumn colIsSummary = new EntityDataColumn("IsSummary", typeof(bool)) { DefaultValue = false };
		public readonly EntityDataColumn colIsInvoice = new EntityDataColumn("IsInvoice", typeof(bool)) { DefaultValue = false };
		public readonly EntityDataColumn colTariffCode = new EntityDataColumn("TariffCode", typeof(string));
		public readonly EntityDataColumn colTariffVAT = new EntityDataColumn("TariffVAT", typeof(double)) { Copy = false };
		public readonly EntityDataColumn colTariffPerHour = new EntityDataColumn("TariffPerHour", typeof(decimal)) { Copy = false };
		public readonly EntityDataColumn colTariffPerStart = new EntityDataColumn("TariffPerStart", typeof(decimal)) { Copy = false };
		/// <summary>
		/// A non-zero value is one of the two conditions that make WinchAccountID mandatory in
		/// Validate.
		/// </summary>
		public readonly EntityDataColumn colTariffPerWinch = new EntityDataColumn("TariffPerWinch", typeof(decimal)) { Copy = false };
		public readonly EntityDataColumn colTariffPerEngineHour = new EntityDataColumn("TariffPerEngineHour", typeof(decimal)) { Copy = false };
		public readonly EntityDataColumn colTariffPerHOBBS = new EntityDataColumn("TariffPerHOBBS", typeof(decimal)) { Copy = false };
		public readonly EntityDataColumn colTariffPerParaDrop = new EntityDataColumn("TariffPerParaDrop", typeof(decimal)) { Copy = false };
		public readonly EntityDataColumn colTariffPerInstructorHour = new EntityDataColumn("TariffPerInstructorHour", typeof(decimal)) { Copy = false };
		public readonly EntityDataColumn colTariffPerInstructorStart = new EntityDataColumn("TariffPerInstructorStart", typeof(decimal)) { Copy = false };
		/// <summary>
		/// When true, Validate requires an instructor account for any pilot mode, provided
		/// InstructorPrice is non-zero.
		/// </summary>
		public readonly EntityDataColumn colTariffPayInstructorForSolo = new EntityDataColumn("TariffPayInstructorForSolo", typeof(bool)) { DefaultValue = false, Copy = false };
		public readonly EntityDataColumn colTariffParadropCoefficient = new EntityDataColumn("TariffParadropCoefficient", typeof(int)) { Copy = false };
		public readonly EntityDataColumn colTariffTowCoefficient = new EntityDataColumn("TariffTowCoefficient", typeof(int)) { Copy = false };
		public readonly EntityDataColumn colTariffPerExaminatorFlight = new EntityDataColumn("TariffPerExaminatorFlight", typeof(decimal)) { Copy = false };
		public readonly EntityDataColumn colTariffParaDropRewardPerStart = new EntityDataColumn("TariffParaDropRewardPerStart", typeof(decimal)) { Copy = false, DefaultValue = 0.0m };
		public readonly EntityDataColumn colTariffTowRewardPerStart = new EntityDataColumn("TariffTowRewardPerStart", typeof(decimal)) { Copy = false };
		/// <summary>
		/// Validate reports err_notPrice when the column's Value is null.
		/// </summary>
		public readonly EntityDataColumn colPrice = new EntityDataColumn("Price", typeof(decimal)) { Copy = false, DefaultValue = 0 };
		public readonly EntityDataColumn colPriceWithoutVAT = new EntityDataColumn("PriceWithoutVAT", typeof(decimal)) { Copy = false, DefaultValue = 0 };
		public readonly EntityDataColumn colPriceVAT = new EntityDataColumn("PriceVAT", typeof(decimal)) { Copy = false, DefaultValue = 0 };
		/// <summary>
		/// NewRecord copies the current CommonSettings.VAT into the row, so the record keeps the
		/// rate that was in force when it was created.
		/// </summary>
		public readonly EntityDataColumn colVATRate = new EntityDataColumn("VATRate", typeof(double)) { Copy = false, DefaultValue = 0 };
		/// <summary>
		/// Required only when InstructorPrice is non-zero and the pilot mode or the pay-for-solo
		/// flag calls for an instructor.
		/// </summary>
		public readonly EntityDataColumn colInstructorAccountID = new EntityDataColumn("InstructorAccountID", typeof(int));
		public readonly EntityDataColumn colParaDropAccountID = new EntityDataColumn("ParaDropAccountID", typeof(int));
		public readonly EntityDataColumn colTowAccountID = new EntityDataColumn("TowAccountID", typeof(int));
		public readonly EntityDataColumn colSportVAT = new EntityDataColumn("SportVAT", typeof(bool)) { DefaultValue = false };
		/// <summary>
		/// Defaults to false at column level, but NewRecord sets it to true for records created
		/// through it.
		/// </summary>
		public readonly EntityDataColumn colDocumentationHolder = new EntityDataColumn("DocumentationHolder", typeof(bool)) { DefaultValue = false };
		public readonly EntityDataColumn colInternalTaxDocument = new EntityDataColumn("InternalTaxDocument", typeof(bool)) { DefaultValue = false };
		public readonly EntityDataColumn colInvoiceNumber = new EntityDataColumn("InvoiceNumber", typeof(string)) { Copy = false };
		public readonly EntityDataColumn colIsInvoiceSubject = new EntityDataColumn("IsInvoiceSubject", typeof(bool)) { DefaultValue = false, Copy = false };
		public readonly EntityDataColumn colKM = new EntityDataColumn("KM", typeof(int));
		public readonly EntityDataColumn colIsLeasing = new EntityDataColumn("IsLeasing", typeof(bool)) { DefaultValue = false };
		public readonly EntityDataColumn colLessorName = new EntityDataColumn("LessorName", typeof(string));
		public readonly EntityDataColumn colLeasingKindName = new EntityDataColumn("LeasingKindName", typeof(string));
		public readonly EntityDataColumn colLeasingTariffName = new EntityDataColumn("LeasingTariffName", typeof(string));
		public readonly EntityDataColumn colLeasingPerHour = new EntityDataColumn("LeasingPerHour", typeof(decimal));
		public readonly EntityDataColumn colLeasingPerStart = new EntityDataColumn("LeasingPerStart", typeof(decimal));
		public readonly EntityDataColumn colLeasingPrice = new EntityDataColumn("LeasingPrice", typeof(decimal));
		/// <summary>
		/// Unlike most flags here, IsPrint and IsCompanyRecord default to true.
		/// </summary>
		public readonly EntityDataColumn colIsPrint = new EntityDataColumn("IsPrint", typeof(bool)) { DefaultValue = true };
		public readonly EntityDataColumn colIsCompanyRecord = new EntityDataColumn("IsCompanyRecord", typeof(bool)) { DefaultValue = true };
		public readonly EntityDataColumn colTowDocument = new EntityDataColumn("TowDocument", typeof(string)) { Copy = false };
		public readonly EntityDataColumn colNote = new EntityDataColumn("Note", typeof(string));
		public readonly EntityDataColumn colExternalDocNumber = new EntityDataColumn("ExternalDocNumber", typeof(string));
		public readonly EntityDataColumn colRelationTypeID = new EntityDataColumn("RelationTypeID", typeof(int));
		public readonly EntityDataColumn colCarriedOutOrganizationID = new EntityDataColumn("CarriedOutOrganizationID", typeof(int)); // Выполнявшая организация / СТП
		/// <summary>
		/// Read by ConsolidatePilotNames: a non-zero value keeps Pilot2Name even when there is no
		/// second pilot account.
		/// </summary>
		public readonly EntityDataColumn colCreatedOrganizationID = new EntityDataColumn("CreatedOrganizationID", typeof(int)); 
		public readonly EntityDataColumn colParaDocument = new EntityDataColumn("ParaDocument", typeof(string)) { Copy = false };
		public readonly EntityDataColumn colFlightPrice = new EntityDataColumn("FlightPrice", typeof(decimal)) { Copy = false, DefaultValue = 0 };
		/// <summary>
		/// A non-zero value is what triggers the instructor account check in Validate.
		/// </summary>
		public readonly EntityDataColumn colInstructorPrice = new EntityDataColumn("InstructorPrice", typeof(decimal)) { Copy = false, DefaultValue = 0 };
		public readonly EntityDataColumn colWinchPrice = new EntityDataColumn("WinchPrice", typeof(decimal)) { Copy = false, DefaultValue = 0 };
		public readonly EntityDataColumn colTowPrice = new EntityDataColumn("TowPrice", typeof(decimal)) { Copy = false, DefaultValue = 0 };
		public readonly EntityDataColumn colParaDropPrice = new EntityDataColumn("ParaDropPrice", typeof(decimal)) { Copy = false, DefaultValue = 0 };

		/// <summary>
		/// Start of the group for operational fees (minutes in CTR, full stops, low passes,
		/// touch-and-go), their tariffs, aerodromes and account.
		/// </summary>
		public readonly EntityDataColumn colIsSimulator = new EntityDataColumn("IsSimulator", typeof(bool)) { DefaultValue = false };
		public readonly EntityDataColumn colMinutesInCTR = new EntityDataColumn("MinutesInCTR", typeof(int)) { DefaultValue = 0 };
		public readonly EntityDataColumn colFullStopCount = new EntityDataColumn("FullStopCount", typeof(int)) { DefaultValue = 0 };
		public readonly EntityDataColumn colLowPassCount = new EntityDataColumn("LowPassCount", typeof(int)) { DefaultValue = 0 };
		public readonly EntityDataColumn colTouchAndGoCount = new EntityDataColumn("TouchAndGoCount", typeof(int)) { DefaultValue = 0 };
		public readonly EntityDataColumn colTariffPerMinuteInCTR = new EntityDataColumn("TariffPerMinuteInCTR", typeof(decimal)) { DefaultValue = 0 };
		public readonly EntityDataColumn colTariffPerFullStop = new EntityDataColumn("TariffPerFullStop", typeof(decimal)) { DefaultValue = 0 };
		public readonly EntityDataColumn colTariffPerLowPass = new EntityDataColumn("TariffPerLowPass", typeof(decimal)) { DefaultValue = 0 };
		public readonly EntityDataColumn colTariffPerTouchAndGo = new EntityDataColumn("TariffPerTouchAndGo", typeof(decimal)) { DefaultValue = 0 };
		public readonly EntityDataColumn colOperationalFeeCommonItem = new EntityDataColumn("OperationalFeeCommonItem", typeof(decimal)) { DefaultValue = 0, Copy = false };
		/// <summary>
		/// When non-zero, Validate requires OperationalFeeAccountID.
		/// </summary>
		public readonly EntityDataColumn colOperationalFeePrice = new EntityDataColumn("OperationalFeePrice", typeof(decimal)) { DefaultValue = 0, Copy = false };
		public readonly EntityDataColumn colOperationalFeeAccountID = new EntityDataColumn("OperationalFeeAccountID", typeof(int));
		public readonly EntityDataColumn colAerodromeForMinutesInCTR = new EntityDataColumn("AerodromeForMinutesInCTR", typeof(string));
		public readonly EntityDataColumn colAerodromeForFullStop = new EntityDataColumn("AerodromeForFullStop", typeof(string));
		public readonly EntityDataColumn colAerodromeForTouchAndGo = new EntityDataColumn("AerodromeForTouchAndGo", typeof(string));
		public readonly EntityDataColumn colAerodromeForLowPass = new EntityDataColumn("AerodromeForLowPass", typeof(string));
		public readonly EntityDataColumn colOperationalFeeCommonItemDescription = new EntityDataColumn("OperationalFeeCommonItemDescription", typeof(string)) { Copy = false };
		public readonly EntityDataColumn colIsTowS = new EntityDataColumn("IsTowS", typeof(bool)) { DefaultValue = false };
		public readonly EntityDataColumn colIsTowB = new EntityDataColumn("IsTowB", typeof(bool)) { DefaultValue = false };
		public readonly EntityDataColumn colIsPara = new EntityDataColumn("IsPara", typeof(bool)) { DefaultValue = false };
		public readonly EntityDataColumn colIsCloud = new EntityDataColumn("IsCloud", typeof(bool)) { DefaultValue = false };
		public readonly EntityDataColumn colCloudTime = new EntityDataColumn("CloudTime", typeof(int)) { DefaultValue = 0 };

		/// <summary>
		/// Per-pilot tariffs and prices. A non-zero PilotPrice or Pilot2Price requires the matching
		/// reward account in Validate.
		/// </summary>
		public readonly EntityDataColumn colTariffPerPilotHour = new EntityDataColumn("TariffPerPilotHour", typeof(decimal)) { DefaultValue = 0 };
		public readonly EntityDataColumn colTariffPerPilotStart = new EntityDataColumn("TariffPerPilotStart", typeof(decimal)) { DefaultValue = 0 };
		public readonly EntityDataColumn colTariffPerPilot2Hour = new EntityDataColumn("TariffPerPilot2Hour", typeof(decimal)) { DefaultValue = 0 };
		public readonly EntityDataColumn colTariffPerPilot2Start = new EntityDataColumn("TariffPerPilot2Start", typeof(decimal)) { DefaultValue = 0 };
		public readonly EntityDataColumn colPilotPrice = new EntityDataColumn("PilotPrice", typeof(decimal)) { DefaultValue = 0 };
		public readonly EntityDataColumn colPilot2Price = new EntityDataColumn("Pilot2Price", typeof(decimal)) { DefaultValue = 0 };
		public readonly EntityDataColumn colPilotRewardAccountID = new EntityDataColumn("PilotRewardAccountID", typeof(int));
		public readonly EntityDataColumn colPilot2RewardAccountID = new EntityDataColumn("Pilot2RewardAccountID", typeof(int));

		/// <summary>
		/// ExternalID and ExternalSystemKey together link the record to external flight data. They
		/// are written by SetExternalDataConnection, cleared by ResetExternalDataConnection and
		/// read by DisconnectExternalData.
		/// </summary>
		public readonly EntityDataColumn colExternalID = new EntityDataColumn("ExternalID", typeof(int)) { Copy = false };
		public readonly EntityDataColumn colExternalSystemKey = new EntityDataColumn("ExternalSystemKey", typeof(string)) { Copy = false };
		public readonly EntityDataColumn colFlightOrderID = new EntityDataColumn("FlightOrderID", typeof(int)) { Copy = false };
		public readonly EntityDataColumn colFlightOrderDocNum = new EntityDataColumn("FlightOrderDocNum", typeof(string)) { Copy = false };

		/// <summary>
		/// Counter pairs: each current/previous reading pair (engine hours, Hobbs, Rin, PTC) is
		/// stored next to its derived value where one exists.
		/// </summary>
		public readonly EntityDataColumn colEngineHoursCounterPrev = new EntityDataColumn("EngineHoursCounterPrev", typeof(decimal)) { DefaultValue = 0 };
		public readonly EntityDataColumn colEngineHoursCounter = new EntityDataColumn("EngineHoursCounter", typeof(decimal)) { DefaultValue = 0 };
		public readonly EntityDataColumn colHobbsCounterPrev = new EntityDataColumn("HobbsCounterPrev", typeof(decimal)) { DefaultValue = 0 };
		public readonly EntityDataColumn colHobbsCounter = new EntityDataColumn("HobbsCounter", typeof(decimal)) { DefaultValue = 0 };
		public readonly EntityDataColumn colHobbs = new EntityDataColumn("Hobbs", typeof(decimal)) { DefaultValue = 0 };
		public readonly EntityDataColumn colRinCounterPrev = new EntityDataColumn("RinCounterPrev", typeof(decimal)) { DefaultValue = 0 };
		public readonly EntityDataColumn colRinCounter = new EntityDataColumn("RinCounter", typeof(decimal)) { DefaultValue = 0 };
		public readonly EntityDataColumn colRin = new EntityDataColumn("Rin", typeof(decimal)) { DefaultValue = 0 };
		public readonly EntityDataColumn colPTC = new EntityDataColumn("PTC", typeof(decimal)) { DefaultValue = 0 };
		public readonly EntityDataColumn colPTCCounterPrev = new EntityDataColumn("PTCCounterPrev", typeof(decimal)) { DefaultValue = 0 };
		public readonly EntityDataColumn colPTCCounter = new EntityDataColumn("PTCCounter", typeof(decimal)) { DefaultValue = 0 };

		/// <summary>
		/// Training folder and task links; TrainingFlightRecordID is marked Copy = false, unlike
		/// the other two.
		/// </summary>
		public readonly EntityDataColumn colTrainingFolderID = new EntityDataColumn("TrainingFolderID", typeof(int));
		public readonly EntityDataColumn colTrainingTaskID = new EntityDataColumn("TrainingTaskID", typeof(int));
		public readonly EntityDataColumn colTrainingFlightRecordID = new EntityDataColumn("TrainingFlightRecordID", typeof(int)) { Copy = false };

		public readonly EntityDataColumn colIsPic = new EntityDataColumn("IsPic", typeof(bool)) { DefaultValue = false };
		public readonly EntityDataColumn colIsDual = new EntityDataColumn("IsDual", typeof(bool)) { DefaultValue = false };
		public readonly EntityDataColumn colIsExam = new EntityDataColumn("IsExam", typeof(bool)) { DefaultValue = false };
		/// <summary>
		/// NewRecord fills this with the primary flight kind from the global flight kind list.
		/// </summary>
		public readonly EntityDataColumn colFlightKind = new EntityDataColumn("FlightKind", typeof(string));

		/// <summary>
		/// Percentage-style multipliers for each reward party; each column defaults to 1.0.
		/// </summary>
		public readonly EntityDataColumn colTariffPercentInstructor = new EntityDataColumn("TariffPercentInstructor", typeof(decimal)) { DefaultValue = 1.0, Copy = false };
		public readonly EntityDataColumn colTariffPercentPilot = new EntityDataColumn("TariffPercentPilot", typeof(decimal)) { DefaultValue = 1.0, Copy = false };
		public readonly EntityDataColumn colTariffPercentPilot2 = new EntityDataColumn("TariffPercentPilot2", typeof(decimal)) { DefaultValue = 1.0, Copy = false };
		public readonly EntityDataColumn colTariffPercentTow = new EntityDataColumn("TariffPercentTow", typeof(decimal)) { DefaultValue = 1.0, Copy = false };
		public readonly EntityDataColumn colTariffPercentDrop = new EntityDataColumn("TariffPercentDrop", typeof(decimal)) { DefaultValue = 1.0, Copy = false };

		/// <summary>
		/// Per-party shares of the price, all defaulting to 0.
		/// </summary>
		public readonly EntityDataColumn colPilotPriceShare = new EntityDataColumn("PilotPriceShare", typeof(decimal)) { DefaultValue = 0, Copy = false };
		public readonly EntityDataColumn colPilot2PriceShare = new EntityDataColumn("Pilot2PriceShare", typeof(decimal)) { DefaultValue = 0, Copy = false };
		public readonly EntityDataColumn colInstructorPriceShare = new EntityDataColumn("InstructorPriceShare", typeof(decimal)) { DefaultValue = 0, Copy = false };
		public readonly EntityDataColumn colTowPriceShare = new EntityDataColumn("TowPriceShare", typeof(decimal)) { DefaultValue = 0, Copy = false };
		public readonly EntityDataColumn colParaDropPriceShare = new EntityDataColumn("ParaDropPriceShare", typeof(decimal)) { DefaultValue = 0, Copy = false };
		public readonly EntityDataColumn colPilotRewardRest = new EntityDataColumn("PilotRewardRest", typeof(decimal)) { DefaultValue = 0, Copy = false }; // остаток раздельного вознаграждения
		public readonly EntityDataColumn colPilotRewardRestAccountID = new EntityDataColumn("PilotRewardRestAccountID", typeof(int)) { Copy = false }; // счет начисления остатка

		public readonly EntityDataColumn colTakeoffCountNight = new EntityDataColumn("TakeoffCountNight", typeof(int)) { Copy = false, DefaultValue = 0 };
		/// <summary>
		/// When true, Validate requires FuelStockSupplyID to be non-zero.
		/// </summary>
		public readonly EntityDataColumn colIsForeign = new EntityDataColumn("IsForeign", typeof(bool)) { DefaultValue = false };
		public readonly EntityDataColumn colFuelStockSupplyID = new EntityDataColumn("FuelStockSupplyID", typeof(int));

		/// <summary>
		/// Fuel charge tariff per hour and the resulting fuel charge price, both defaulting to 0.
		/// </summary>
		public readonly EntityDataColumn colTariffFuelChargePerHour = new EntityDataColumn("TariffFuelChargePerHour", typeof(decimal)) { DefaultValue = 0 };
		public readonly EntityDataColumn colFuelChargePrice = new EntityDataColumn("FuelChargePrice", typeof(decimal)) { DefaultValue = 0 };

		/// <summary>
		/// Book configuration passed to the constructor. It supplies the table name, the document
		/// number line and the book type (glider or engine) that drive defaults and flight types.
		/// </summary>
		private MainBookParam _param;
		/// <summary>
		/// Created at the end of the constructor over this finished table; it backs the
		/// ChangedColumns property.
		/// </summary>
		private ChangedColumnsHelper _changedColsHelper;

		public TableMainBook(MainBookParam param)
		{
			// The order of this list is the column order of the table; the audit columns are
			// appended after it.
			Columns.AddRange(new EntityDataColumn[] {
				colRecordID,
				colNumber,
				colFlightDate,
				colAirplaneID,
				colAirplanePayAccountID,
				colRegistration,
				colPilot1AccountID,
				colPilot2AccountID,
				colPilot1Name,
				colPilot2Name,
				colIsPilot2Tariff,
				colPilotMode,
				colIsMultiPilot,
				colTakeoffMethod,
				colTaskName,
				colATD,
				colATA,
				colATE,
				colATDBlock,
				colATABlock,
				colATEBlock,
				colIsBlockTime,
				colIsBlockPrice,
				colEngineHours,
				colWinchAccountID,
				colIsAcro,
				colAcroTime,
				colIsNight,
				colNightTime,
				colIsInstrument,
				colInstrumentTime,
				colIsIFR,
				colIFRTime,
				colTakeoffCount,
				colCycles,
				colTakeoffPlace,
				colLandingPlace,
				colRoute,
				colFlightType,
				colFlightType2,
				colFlightType3,
				colFlightType4,
				colIsSummary,
				colIsInvoice,
				colTariffCode,
				colTariffVAT,
				colTariffPerHour,
				colTariffPerStart,
				colTariffPerWinch,
				colTariffPerEngineHour,
				colTariffPerHOBBS,
				colTariffPerParaDrop,
				colTariffPerInstructorHour,
				colTariffPerInstructorStart,
				colTariffPayInstructorForSolo,
				colTariffParadropCoefficient,
				colTariffTowCoefficient,
				colTariffPerExaminatorFlight,
				colTariffParaDropRewardPerStart,
				colTariffTowRewardPerStart,
				colPrice,
				colPriceWithoutVAT,
				colPriceVAT,
				colVATRate,
				colInstructorAccountID,
				colParaDropAccountID,
				colTowAccountID,
				colSportVAT,
				colDocumentationHolder,
				colInternalTaxDocument,
				colInvoiceNumber,
				colIsInvoiceSubject,
				colKM,
				colIsLeasing,
				colLessorName,
				colLeasingKindName,
				colLeasingTariffName,
				colLeasingPerHour,
				colLeasingPerStart,
				colLeasingPrice,
				colIsPrint,
				colIsCompanyRecord,
				colTowDocument,
				colNote,
				colExternalDocNumber,
				colRelationTypeID,
				colCarriedOutOrganizationID,
				colCreatedOrganizationID,
				colParaDocument,
				colFlightPrice,
				colInstructorPrice,
				colWinchPrice,
				colTowPrice,
				colParaDropPrice,

				colIsSimulator,
				colMinutesInCTR,
				colFullStopCount,
				colLowPassCount,
				colTouchAndGoCount,
				colTariffPerMinuteInCTR,
				colTariffPerFullStop,
				colTariffPerLowPass,
				colTariffPerTouchAndGo,
				colOperationalFeeCommonItem,
				colOperationalFeePrice,
				colOperationalFeeAccountID,
				colAerodromeForMinutesInCTR,
				colAerodromeForFullStop,
				colAerodromeForTouchAndGo,
				colAerodromeForLowPass,
				colOperationalFeeCommonItemDescription,
				colIsTowS,
				colIsTowB,
				colIsPara,
				colIsCloud,
				colCloudTime,

				colTariffPerPilotHour,
				colTariffPerPilotStart,
				colTariffPerPilot2Hour,
				colTariffPerPilot2Start,
				colPilotPrice,
				colPilot2Price,
				colPilotRewardAccountID,
				colPilot2RewardAccountID,

				colExternalID,
				colExternalSystemKey,
				colFlightOrderID,
				colFlightOrderDocNum,

				colEngineHoursCounterPrev,
				colEngineHoursCounter,
				colHobbsCounterPrev,
				colHobbsCounter,
				colHobbs,
				colRinCounterPrev,
				colRinCounter,
				colRin,
				colPTC,
				colPTCCounterPrev,
				colPTCCounter,

				colTrainingFolderID,
				colTrainingTaskID,
				colTrainingFlightRecordID,

				colIsPic,
				colIsDual,
				colIsExam,
				colFlightKind,

				colTariffPercentInstructor,
				colTariffPercentPilot,
				colTariffPercentPilot2,
				colTariffPercentTow,
				colTariffPercentDrop,

				colPilotPriceShare,
				colPilot2PriceShare,
				colInstructorPriceShare,
				colTowPriceShare,
				colParaDropPriceShare,
				colPilotRewardRest,
				colPilotRewardRestAccountID,

				colTakeoffCountNight,
				colIsForeign,
				colFuelStockSupplyID,

				colTariffFuelChargePerHour,
				colFuelChargePrice,
			});

			// Audit columns are added after the domain columns and before the table name is set.
			EntityDataTableStdColumns.AddAuditColumns(this);

			_param = param;

			// The table name comes from the parameter, so one class serves every book whose
			// MainBookParam supplies a DbTable.
			TableName = _param.DbTable;

			// Binds period validation to FlightDate, the date that decides which economical period
			// the record belongs to.
			SetPeriodValidation(colFlightDate);

			SetLocking();

			// Built last, so the helper receives the table with all domain and audit columns
			// already in place.
			_changedColsHelper = new ChangedColumnsHelper(this);
		}

		/// <summary>
		/// Exposes the MainBookParam given to the constructor, unchanged.
		/// </summary>
		public MainBookParam BookParam
		{
			get { return _param; }
		}

		/// <summary>
		/// Delegates to the helper created in the constructor.
		/// </summary>
		public IEnumerable<DataColumn> ChangedColumns
		{
			get { return _changedColsHelper.ChangedColumns; }
		}

		/// <summary>
		/// Starts a fresh record. Clear removes any loaded rows first, so the table holds exactly
		/// the one new row, and that row is added before any column value is assigned. Defaults
		/// then come from the implicit flight date, the document number line, CommonSettings, the
		/// global flight kind list and the current user's profile.
		/// </summary>
		public void NewRecord()
		{
			Clear();
			DataRow r = NewRow();
			Rows.Add(r);

			colFlightDate.Value = ImplicitFlightDate.Date;

			// The next number is requested for the year of EconomicalPeriodManager.Current, not
			// the year of the flight date set just above.
			colNumber.Value = _param.DocNumberLine.GetNextDocNumber(EconomicalPeriodManager.Current.Year);
			colTakeoffCount.Value = 1;
			colVATRate.Value = CommonSettings.Instance.VAT;

			colPilotMode.Value = PilotModes.Solo.PilotModeId;

			colDocumentationHolder.Value = true;

			colIsBlockTime.Value = CommonSettings.Instance.UseBlockTime;
			colIsBlockPrice.Value = CommonSettings.Instance.UseBlockTimeForPrice;

			colTakeoffPlace.Value = CommonSettings.Instance.TakeoffPlace;
			colLandingPlace.Value = CommonSettings.Instance.LandingPlace;

			colFlightKind.Value = GlobalLists.FlightKindList.TableList.GetPrimaryFlightKind();
			// Uses the current user's profile; the result is empty when there is no current user.
			colFlightType.Value = GetDefaultFlightType(Users.User.Current);

			// Only glider books get a preset takeoff method; engine books leave it empty.
			if (_param.BookType == MainBookType.GliderBook)
			{
				colTakeoffMethod.SetValue("A");
			}

		}

		/// <summary>
		/// Returns an empty string when usr is null. Otherwise it reads the glider default or the
		/// engine default from the profile of Users.User.Current, depending on _param.BookType. The
		/// argument only decides whether a profile is read at all.
		/// </summary>
		public string GetDefaultFlightType(Users.User usr)
		{
			string ft = string.Empty;
			if (usr != null)
			{
				if (_param.BookType == MainBookType.GliderBook)
				{
					ft = Users.User.Current.Profile.DefaultFlightTypeGld;
				}
				else
				{
					ft = Users.User.Current.Profile.DefaultFlightTypeEng;
				}
			}
			return ft;
		}

		// Валидация перед сохранением --------------------------------------------------------
		public override void Validate()
		{
			// Every error below is a resource-style key assigned to the failing column's Error.
			// The method returns nothing, so callers must inspect the columns afterwards. The
			// first four checks run for every record.
			if (string.IsNullOrEmpty(colNumber.GetValue<string>()))
			{
				colNumber.Error = "err_setDocNumber";
			}

			if (colAirplaneID.GetValue<int>() == 0)
			{
				colAirplaneID.Error = "err_selectAirplane";
			}

			if (colAirplanePayAccountID.GetValue<int>() == 0)
			{
				colAirplanePayAccountID.Error = "err_selectAirplanePayAccount";
			}

			// The choice between ATEBlock and ATE follows the global UseBlockTime setting. For
			// example, with the setting on, ATEBlock = 0 and ATE = 90, the record still fails with
			// err_setATEBlock.
			if (CommonSettings.Instance.UseBlockTime)
			{
				if (colATEBlock.GetValue<int>() == 0)
				{
					colATEBlock.Error = "err_setATEBlock";
				}
			}
			else
			{
				if (colATE.GetValue<int>() == 0)
				{
					colATE.Error = "err_setATE";
				}
			}

			// The variable named orgCreatedID holds CarriedOutOrganizationID. When it is non-zero,
			// every remaining check (pilot, instructor, winch, fees, rewards, price, fuel supply)
			// is skipped.
			int orgCreatedID = colCarriedOutOrganizationID.GetValue<int>();

			if (orgCreatedID == 0)
			{
				if (colPilot1AccountID.GetValue<int>() == 0 && colCarriedOutOrganizationID.GetValue<int>() == 0)
				{
					colPilot1AccountID.Error = "err_selectPilot1";
				}

				int instructorAccID = colInstructorAccountID.GetValue<int>();
				int pilotMode = colPilotMode.GetValue<int>();
				bool payInstSolo = colTariffPayInstructorForSolo.GetValue<bool>();

				// The instructor account is required only when InstructorPrice is non-zero and
				// either the mode involves an instructor or examinator or the tariff pays the
				// instructor for solo flights. For example, mode Solo, InstructorPrice 300 and
				// pay-for-solo false gives no error.
				if (colInstructorPrice.GetValue<decimal>() != 0)
				{
					if (pilotMode == PilotModes.WithInstructor.PilotModeId ||
						pilotMode == PilotModes.WithExaminator.PilotModeId ||
						pilotMode == PilotModes.WithExaminatorDual.PilotModeId ||
						payInstSolo)
					{
						if (instructorAccID == 0)
						{
							colInstructorAccountID.Error = "err_setInstructor";
						}
					}
				}

				// Both conditions must hold: with a winch tariff of 0, or any takeoff method other
				// than "N", no winch account is needed.
				if (colTariffPerWinch.GetValue<decimal>() != 0 && colTakeoffMethod.GetValue<string>() == "N")
				{
					int winchAccountID = colWinchAccountID.GetValue<int>();
					if (winchAccountID == 0)
					{
						colWinchAccountID.Error = "err_setWinch";
					}
				}
				if (colOperationalFeePrice.GetValue<decimal>() != 0)
				{
					// The local named acrYear holds the operational fee account id; 0 means none
					// was selected.
					int acrYear = colOperationalFeeAccountID.GetValue<int>();
					if (acrYear == 0)
					{
						colOperationalFeeAccountID.Error = "err_setOperationlFeeAccount";
					}
				}

				// A reward account is demanded only when the corresponding price is non-zero, so a
				// pilot with price 0 may have no account.
				if (colPilotPrice.GetValue<decimal>() != 0 && colPilotRewardAccountID.GetValue<int>() == 0)
				{
					colPilotRewardAccountID.Error = "err_setPilotRewardAccount";
				}

				if (colPilot2Price.GetValue<decimal>() != 0 && colPilot2RewardAccountID.GetValue<int>() == 0)
				{
					colPilot2RewardAccountID.Error = "err_setPilot2RewardAccount";
				}

				// This test is on a null Value, not on zero, so a price of 0 passes.
				if (colPrice.Value == null)
				{
					colPrice.Error = "err_notPrice";
				}
				if (colIsForeign.GetValue<bool>() && colFuelStockSupplyID.GetValue<int>() == 0)
				{
					colFuelStockSupplyID.Error = "err_setFuelSupply_forForeign";
				}
			}
		}
		/// <summary>
		/// A reduced check for a new para document: number, airplane, pay account and flight time
		/// only. Unlike Validate, it chooses the block or non-block time by the UseBlockTimeForPara
		/// setting.
		/// </summary>
		public void ValidateForNewParaDoc()
		{
			if (string.IsNullOrEmpty(colNumber.GetValue<string>()))
			{
				colNumber.Error = "err_setDocNumber";
			}

			if (colAirplaneID.GetValue<int>() == 0)
			{
				colAirplaneID.Error = "err_selectAirplane";
			}

			if (colAirplanePayAccountID.GetValue<int>() == 0)
			{
				colAirplanePayAccountID.Error = "err_selectAirplanePayAccount";
			}

			if (CommonSettings.Instance.UseBlockTimeForPara)
			{
				if (colATEBlock.GetValue<int>() == 0)
				{
					colATEBlock.Error = "err_setATEBlock";
				}
			}
			else
			{
				if (colATE.GetValue<int>() == 0)
				{
					colATE.Error = "err_setATE";
				}
			}
		}
		/// <summary>
		/// Clears Pilot2Name only when both the second pilot account and the creating organization
		/// are 0. For example, Pilot2AccountID 0 with CreatedOrganizationID 5 keeps the typed name.
		/// </summary>
		public void ConsolidatePilotNames()
		{
			int c = colCreatedOrganizationID.GetValue<int>();

			if (colPilot2AccountID.GetValue<int>() == 0 && c == 0) { colPilot2Name.Value = DBNull.Value; }
		}

		/// <summary>
		/// Passes both time pairs (flight and block) through FlightTimeConsolidator and then
		/// removes the time part of FlightDate, so the stored date carries no time of day.
		/// </summary>
		public void ConsolidateFlightDateTimes()
		{
			FlightTimeConsolidator.ConsolidateTimes(colATD, colATA);
			FlightTimeConsolidator.ConsolidateTimes(colATDBlock, colATABlock);
			FlightTimeConsolidator.RemoveTimePart(colFlightDate);
		}

		#region Work with External Data
		/// <summary>
		/// Writes by column name into the given row, so it can mark any row of this table, not only
		/// the entity row.
		/// </summary>
		public void SetExternalDataConnection(string externalSystemKey, int externalId, DataRow row)
		{
			row[colExternalSystemKey.ColumnName] = externalSystemKey;
			row[colExternalID.ColumnName] = externalId;
		}
		/// <summary>
		/// Convenience overload that links the current entity row.
		/// </summary>
		public void SetExternalDataConnection(string externalSystemKey, int externalId)
		{
			SetExternalDataConnection(externalSystemKey, externalId, this.EntityRow);
		}
		/// <summary>
		/// Sets both link columns to DBNull; it does not touch the external record itself.
		/// </summary>
		public void ResetExternalDataConnection(DataRow row)
		{
			row[colExternalSystemKey.ColumnName] = DBNull.Value;
			row[colExternalID.ColumnName] = DBNull.Value;
		}
		public void ResetExternalDataConnection()
		{
			ResetExternalDataConnection(this.EntityRow);
		}
		/// <summary>
		/// Unlinks the external record named by this row's key and id by clearing that record's
		/// DocNumber and saving it in the caller's context. It returns silently if the id is 0, the
		/// key is empty, no external record id is found, or the record does not load. This row's
		/// own ExternalSystemKey and ExternalID are left as they are; ResetExternalDataConnection
		/// clears them.
		/// </summary>
		public void DisconnectExternalData(DataContext ctx)
		{
			string externalSystemKey = colExternalSystemKey.GetValue<string>();
			int externalId = colExternalID.GetValue<int>();

			if (externalId == 0 || string.IsNullOrEmpty(externalSystemKey))
				return;

			EntityExternalFlightData efd = new EntityExternalFlightData();

			DataManagerExternalFlightData m = new DataManagerExternalFlightData();

			int mgrFligthDataID = 0;
			// A result of 0 means the key and id pair has no external flight data entry.
			mgrFligthDataID = DataManagerExternalFlightData.GetExternalFlightDataId(externalSystemKey, externalId, ctx);
			if (mgrFligthDataID == 0) return;

			m.LoadEntityExternalFlightData(mgrFligthDataID, efd, ctx);

			if (!efd.IsLoaded) return;

			// Setting DocNumber to DBNull is what breaks the link on the external side before the
			// entity is saved.
			efd.TableExternalFlightDataTable.colDocNumber.Value = DBNull.Value;

			efd.SaveEntity(ctx);
		}
		/// <summary>
		/// Overload that opens its own data context through a DataManagerExternalFlightData and
		/// runs the context-taking version inside it.
		/// </summary>
		public void DisconnectExternalData()
		{
			DataManagerExternalFlightData m = new DataManagerExternalFlightData();
			m.RunInDataContext(ctx =>
			{
				DisconnectExternalData(ctx);
			});
		}
		#endregion

		#region get fligh time
		/// <summary>
		/// Returns the minutes used for pricing: ATEBlock when the row's IsBlockPrice is true,
		/// otherwise ATE. For example, IsBlockPrice true, ATEBlock 95 and ATE 80 gives 95; with the
		/// flag false it gives 80.
		/// </summary>
		public int GetPriceFlightTime(DataRow row)
		{
			bool isBlockPrice = DataUtility.ConvertField<bool>(row, colIsBlockPrice);
			return isBlockPrice ? DataUtility
				.ConvertField<int>(row, colATEBlock) : DataUtility.ConvertField<int>(row, colATE);
		}
		/// <summary>
		/// Applies the same rule to the current entity row.
		/// </summary>
		public int GetPriceFlightTime()
		{
			return GetPriceFlightTime(this.EntityRow);
		}
		#endregion
	}
}
