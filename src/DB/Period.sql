-- Period database (FO_<YEAR>.mdb): the tables of one economic period.

CREATE TABLE tblDbVersion (
  [DbVersion] LONG NOT NULL
);

CREATE TABLE tblAccount (
  [AccountID] COUNTER PRIMARY KEY,
  [Indx] TEXT(255),
  [AccountName] TEXT(255),
  [AccountType] TEXT(255),
  [InsertDate] DATETIME,
  [EndingDate] DATETIME,
  [FooIsMediator] YESNO,
  [FooIsInstructor] YESNO,
  [InvoiceNumber] TEXT(255),
  [LicenseOfPilot] TEXT(255),
  [LicenseOfMechanic] TEXT(255),
  [AmountInitial] CURRENCY,
  [AmountActual] CURRENCY,
  [TransAccount] TEXT(255),
  [IsMember] YESNO,
  [PayForFlights] LONG,
  [Int_AmountInitial] CURRENCY,
  [Int_DateFrom] DATETIME,
  [Int_DateTo] DATETIME,
  [NoWatch] YESNO,
  [InstructorPriceTypeEngineBook] LONG,
  [InstructorPriceTypeGliderBook] LONG,
  [InstructorAccountIDEngineBook] LONG,
  [InstructorAccountIDGliderBook] LONG,
  [TowPriceType] LONG,
  [ParaDropPriceType] LONG,
  [TowAccountID] LONG,
  [ParaDropAccountID] LONG,
  [OperationalFeeAccountID] LONG,
  [PilotPriceTypeEngineBook] LONG,
  [PilotPriceTypeGliderBook] LONG,
  [PilotRewardAccountIDEngineBook] LONG,
  [PilotRewardAccountIDGliderBook] LONG,
  [FooCurrentAmount] CURRENCY,
  [FooCurrentFlightTimeEng] LONG,
  [FooCurrentFlightTimeGld] LONG,
  [FooCurrentVoluntaryHours] CURRENCY,
  [FooPrevAmount] CURRENCY,
  [FooPrevFlightTimeEng] LONG,
  [FooPrevFlightTimeGld] LONG,
  [FooPrevVoluntaryHours] CURRENCY,
  [InvoiceAccountID] LONG,
  [RecordCreateDate] DATETIME,
  [RecordCreateBy] TEXT(255),
  [RecordEditDate] DATETIME,
  [RecordEditBy] TEXT(255)
);

CREATE TABLE tblAccountInterest (
  [AccountInterestID] COUNTER PRIMARY KEY,
  [DocNumber] TEXT(255),
  [DateFrom] DATETIME,
  [DateTo] DATETIME,
  [CreditYearRate] CURRENCY,
  [DebitYearRate] CURRENCY,
  [CreditLimit] CURRENCY,
  [DebitLimit] CURRENCY,
  [IsPeople] YESNO,
  [IsAirplane] YESNO,
  [IsOrganization] YESNO,
  [IsOther] YESNO,
  [Note] MEMO,
  [InternalDocNumberCredit] TEXT(255),
  [InternalDocNumberDebit] TEXT(255),
  [RecordCreateDate] DATETIME,
  [RecordCreateBy] TEXT(255),
  [RecordEditDate] DATETIME,
  [RecordEditBy] TEXT(255)
);

CREATE TABLE tblAccountInterestItem (
  [AccountInterestItemID] COUNTER PRIMARY KEY,
  [AccountInterestID] LONG,
  [AccountID] LONG,
  [InterestDebit] CURRENCY,
  [InterestCredit] CURRENCY,
  [InterestTotal] CURRENCY
);

CREATE TABLE tblAccountsRelated (
  [AccountsRelatedID] COUNTER PRIMARY KEY,
  [MasterAccountID] LONG,
  [AccountID] LONG
);

CREATE TABLE tblAccountToFlightTimeByKind (
  [RecordID] COUNTER PRIMARY KEY,
  [AccountID] LONG,
  [Period] TEXT(255),
  [Year] LONG,
  [SoloHours] LONG,
  [FOHours] LONG,
  [DualHours] LONG,
  [LastStart] DATETIME,
  [SumHours] LONG,
  [AirplaneKindID] LONG,
  [SoloTOs] LONG,
  [DualTOs] LONG,
  [InstructorHours] LONG,
  [InstructorTOs] LONG,
  [InstrumentsHours] LONG,
  [InstrumentsTOs] LONG,
  [AcroHours] LONG,
  [AcroTOs] LONG,
  [NightHours] LONG,
  [NightTOs] LONG,
  [IFRHours] LONG,
  [IFRTOs] LONG,
  [FOTOs] LONG,
  [SumTOs] LONG,
  [DayTOs] LONG,
  [TowTOs] LONG,
  [WinchTOs] LONG,
  [Km] LONG,
  [CloudHours] LONG,
  [CarTOs] LONG,
  [BungeeTOs] LONG,
  [SelfTOs] LONG,
  [MultiHours] LONG
);

CREATE TABLE tblAccountToFlightTimeByType (
  [RecordID] COUNTER PRIMARY KEY,
  [AccountID] LONG,
  [Period] TEXT(255),
  [Year] LONG,
  [SoloHours] LONG,
  [FOHours] LONG,
  [DualHours] LONG,
  [LastStart] DATETIME,
  [SumHours] LONG,
  [AirplaneTypeID] LONG
);

CREATE TABLE tblAerodrome (
  [AerodromeID] COUNTER PRIMARY KEY,
  [AerodromCode] TEXT(255),
  [Description] MEMO,
  [BlockMinutesBeforeDeparture] LONG,
  [BlockMinutesAfterLanding] LONG
);

CREATE TABLE tblAggregateActivity (
  [AggregateActivityID] COUNTER PRIMARY KEY,
  [Name] TEXT(255)
);

CREATE TABLE tblAggregateKind (
  [AggregateKindID] COUNTER PRIMARY KEY,
  [Name] TEXT(255)
);

CREATE TABLE tblAirplane (
  [AirplaneID] COUNTER PRIMARY KEY,
  [AccountID] LONG,
  [RegistrationPrefix] TEXT(255),
  [RegistrationSufix] TEXT(255),
  [Registration] TEXT(255),
  [AirplaneTypeID] LONG,
  [AirplaneTypeSpec] TEXT(255),
  [LessorID] LONG,
  [LeasingKindID] LONG,
  [RelationTypeID] LONG,
  [DocumentationHolder] YESNO,
  [SNairframe] TEXT(255),
  [SNengine1] TEXT(255),
  [SNpropeller1] TEXT(255),
  [SNengine2] TEXT(255),
  [SNpropeller2] TEXT(255),
  [SNNote] MEMO,
  [FuelConsumption] LONG,
  [OwnerOrgID] LONG,
  [OperatorOrgID] LONG,
  [ServiceOrgID] LONG,
  [CamoOrgID] LONG,
  [NoWatchLimits] YESNO,
  [IsOnline] YESNO,
  [WatchCycles] YESNO,
  [SendLimitReportToOwnerOrg] YESNO,
  [SendLimitReportToOperatorOrg] YESNO,
  [SendLimitReportToServiceOrg] YESNO,
  [SendLimitReportToCamoOrg] YESNO,
  [FooForOrganization] YESNO,
  [MaintenanceProgramNumber] TEXT(255),
  [ManufactureYear] LONG,
  [IsEngineBookInDecNumbers] YESNO,
  [IsPropBookInDecNumber] YESNO,
  [TatRemindSentTime] DATETIME,
  [LastCamoImport] DATETIME,
  [TechnicalLogbookIsUsed] YESNO,
  [TechnicalLogbookPrefix] TEXT(255),
  [CRSMS] TEXT(255),
  [Engine1Type] TEXT(255),
  [Engine2Type] TEXT(255),
  [Prop1Type] TEXT(255),
  [Prop2Type] TEXT(255),
  [Engine1Year] LONG,
  [Engine2Year] LONG,
  [Prop1Year] LONG,
  [Prop2Year] LONG,
  [Engine1Note] MEMO,
  [Engine2Note] MEMO,
  [Prop1Note] MEMO,
  [Prop2Note] MEMO,
  [UnitOil] TEXT(255),
  [UnitFuel] TEXT(255),
  [BalanceDef] MEMO,
  [IsBlockPrice] YESNO,
  [FuelStockSupplyID] LONG,
  [FooPrevFlightTime] LONG,
  [FooCurrentFlightTime] LONG,
  [FooPrevEngineHours] CURRENCY,
  [FooCurrentEngineHours] CURRENCY,
  [FooPrevTakeoffCount] LONG,
  [FooCurrentTakeoffCount] LONG,
  [FooPrevCycles] LONG,
  [FooCurrentCycles] LONG,
  [FooPrevHobbs] CURRENCY,
  [FooCurrentHobbs] CURRENCY,
  [FooPrevRin] CURRENCY,
  [FooCurrentRin] CURRENCY,
  [FooPrevPtc] CURRENCY,
  [FooCurrentPtc] CURRENCY
);

CREATE TABLE tblAirplaneConsumption (
  [AirplaneConsumptionID] COUNTER PRIMARY KEY,
  [AirplaneID] LONG,
  [StockSupplyTypeID] LONG,
  [Amount] CURRENCY,
  [AvgConsumption] CURRENCY,
  [Year] LONG
);

CREATE TABLE tblAirplaneInitialState (
  [AirplaneInitialStateID] COUNTER PRIMARY KEY,
  [AirplaneID] LONG,
  [Registration] TEXT(255),
  [Order] LONG,
  [InitialStateName] TEXT(255),
  [IsRelated] YESNO,
  [RelatedTo] LONG,
  [AirplaneInitialStateTypeID] LONG,
  [AirplaneInitialStateKindID] LONG,
  [IsComputedFromAcro] YESNO,
  [IsInLogbook] YESNO,
  [StartDate] DATETIME,
  [TakeoffCount] LONG,
  [TakeoffCountCorrection] LONG,
  [HoursCount] LONG,
  [HoursCountCorrection] LONG,
  [CyclesCount] LONG,
  [CyclesCountCorrection] LONG,
  [TachCount] CURRENCY,
  [TachCountCorrection] CURRENCY,
  [HobbsCount] CURRENCY,
  [HobbsCountCorrection] CURRENCY,
  [RinCount] CURRENCY,
  [RinCountCorrection] CURRENCY,
  [PtcCount] CURRENCY,
  [PtcCountCorrection] CURRENCY,
  [IsInEnginebook] YESNO,
  [IsInPropellerbook] YESNO
);

CREATE TABLE tblAirplaneInitialStateType (
  [AirplaneInitialStateTypeID] COUNTER PRIMARY KEY,
  [TypeName] TEXT(255),
  [AggregateTypeID] LONG,
  [IsFromOverhaul] YESNO
);

CREATE TABLE tblAirplaneKind (
  [AirplaneKindID] COUNTER PRIMARY KEY,
  [AirplaneKindName] TEXT(255),
  [Book] TEXT(255),
  [IsSimulator] YESNO,
  [IsBlock] YESNO,
  [CategoryID] LONG
);

CREATE TABLE tblAirplaneToAcro (
  [AirplaneToAcroID] COUNTER PRIMARY KEY,
  [AirplaneID] LONG,
  [AggregateTypeID] LONG,
  [StartDate] DATETIME,
  [EndDate] DATETIME,
  [Coefficient] LONG,
  [ComputeFromAcroTime] YESNO
);

CREATE TABLE tblAirplaneToAerodrome (
  [AirplaneToAerodromeID] COUNTER PRIMARY KEY,
  [AirplaneID] LONG,
  [AerodromeCode] TEXT(255),
  [PerMinuteInCTR] CURRENCY,
  [PerFullStop] CURRENCY,
  [PerLowPass] CURRENCY,
  [PerTouchAndGo] CURRENCY,
  [Note] MEMO
);

CREATE TABLE tblAirplaneToAggregate (
  [AirplaneToAggregateID] COUNTER PRIMARY KEY,
  [AirplaneID] LONG,
  [Registration] TEXT(255),
  [RestrictionName] TEXT(255),
  [RestrictionDate] DATETIME,
  [DaysBefore] LONG,
  [RestrictionHours] LONG,
  [HoursBefore] LONG,
  [TotalHours] LONG,
  [HoursInitStateID] LONG,
  [RestrictionTakeoffs] LONG,
  [TakeoffsBefore] LONG,
  [TotalTakeoffs] LONG,
  [TakeoffsInitStateID] LONG,
  [CyclesRestriction] LONG,
  [CyclesBefore] LONG,
  [CyclesTotal] LONG,
  [CyclesInitialStateID] LONG,
  [IsExpired] YESNO,
  [IsPrintable] YESNO,
  [IsDone] YESNO,
  [AirplaneAggregateKindID] LONG,
  [DateRealization] DATETIME,
  [DateEntry] DATETIME,
  [AggregateName] TEXT(255),
  [AggregateType] TEXT(255),
  [AggregateSerialNumber] TEXT(255),
  [MaintenanceSheetNumber] TEXT(255),
  [RestrictionDatePrev] DATETIME,
  [DaysBI] LONG,
  [RestrictionHoursPrev] LONG,
  [HoursBI] LONG,
  [RestrictionTakeoffsPrev] LONG,
  [TakeoffsBI] LONG,
  [CyclesRestrictionPrev] LONG,
  [CyclesBI] LONG,
  [TachRestrictionPrev] CURRENCY,
  [TachBI] CURRENCY,
  [TachRestriction] CURRENCY,
  [TachBefore] CURRENCY,
  [TachTotal] CURRENCY,
  [TachInitialStateID] LONG,
  [HobbsRestrictionPrev] CURRENCY,
  [HobbsBI] CURRENCY,
  [HobbsRestriction] CURRENCY,
  [HobbsBefore] CURRENCY,
  [HobbsTotal] CURRENCY,
  [HobbsInitialStateID] LONG,
  [RinRestrictionPrev] CURRENCY,
  [RinBI] CURRENCY,
  [RinRestriction] CURRENCY,
  [RinBefore] CURRENCY,
  [RinTotal] CURRENCY,
  [RinInitialStateID] LONG,
  [PtcRestrictionPrev] CURRENCY,
  [PtcBI] CURRENCY,
  [PtcRestriction] CURRENCY,
  [PtcBefore] CURRENCY,
  [PtcTotal] CURRENCY,
  [PtcInitialStateID] LONG,
  [PeriodsRestriction] LONG,
  [PeriodsTotal] LONG,
  [PeriodsBefore] LONG,
  [AggregateActivityID] LONG,
  [RecordEditDate] DATETIME,
  [Description] MEMO,
  [ManufacturerID] LONG,
  [BasedOnDocument] TEXT(255),
  [OrderedByDocument] TEXT(255),
  [CatalogNumber] TEXT(255),
  [DaysToleranceP] LONG,
  [DaysToleranceN] LONG,
  [HoursToleranceP] LONG,
  [HoursToleranceN] LONG,
  [TakeoffsToleranceP] LONG,
  [TakeoffsToleranceN] LONG,
  [CyclesToleranceP] LONG,
  [CyclesToleranceN] LONG,
  [TachToleranceP] CURRENCY,
  [TachToleranceN] CURRENCY,
  [HobbsToleranceP] CURRENCY,
  [HobbsToleranceN] CURRENCY,
  [RinToleranceP] CURRENCY,
  [RinToleranceN] CURRENCY,
  [PtcToleranceP] CURRENCY,
  [PtcToleranceN] CURRENCY,
  [ParentID] LONG,
  [Price] CURRENCY,
  [RequiredHours] CURRENCY,
  [MaintenanceTaskID] LONG,
  [IsMaintenanceTask] YESNO,
  [TimePeriodUnit] LONG,
  [EndOfMonth] YESNO,
  [DatePlan] DATETIME,
  [ShowInCalendar] YESNO,
  [JobCardID] LONG,
  [IsCritical] YESNO,
  [NextDateHours] DATETIME,
  [NextDateTakeoffs] DATETIME,
  [NextDateCycles] DATETIME,
  [NextDateTachs] DATETIME,
  [NextDateHobbs] DATETIME,
  [NextDateRin] DATETIME,
  [NextDatePtc] DATETIME,
  [NextDateFirst] DATETIME,
  [ShowInServCal] YESNO,
  [PlanInServCal] YESNO,
  [HoursDiff] LONG,
  [TOsDiff] LONG,
  [CyclesDiff] LONG,
  [TachDiff] CURRENCY,
  [HobbsDiff] CURRENCY,
  [RinDiff] CURRENCY,
  [PtcDiff] CURRENCY,
  [PeriodsDiff] CURRENCY
);

CREATE TABLE tblAirplaneToParaPriceList (
  [AirplaneToParaPriceListID] COUNTER PRIMARY KEY,
  [AirplaneID] LONG,
  [TariffCode] TEXT(255),
  [PerParaDrop] CURRENCY,
  [PilotPercent] LONG,
  [Note] MEMO
);

CREATE TABLE tblAirplaneToParaPriceListItem (
  [AirplaneToParaPriceListItemID] COUNTER PRIMARY KEY,
  [AirplaneToParaPriceListID] LONG,
  [TariffCode] TEXT(255),
  [AirplaneID] LONG,
  [Height] LONG,
  [Amount] CURRENCY
);

CREATE TABLE tblAirplaneToTariff (
  [AirplaneToTariffID] COUNTER PRIMARY KEY,
  [AirplaneID] LONG,
  [TariffCode] TEXT(255),
  [PerHour] CURRENCY,
  [PerStart] CURRENCY,
  [PerWinch] CURRENCY,
  [PerEngineHour] CURRENCY,
  [PerHOBBS] CURRENCY,
  [PerParadrop] CURRENCY,
  [PerInstructorHour] CURRENCY,
  [PerInstructorStart] CURRENCY,
  [PerExaminatorHour] CURRENCY,
  [PerExaminatorStart] CURRENCY,
  [ParadropCoefficient] LONG,
  [TowCoefficient] LONG,
  [PayInstructorForSolo] YESNO,
  [Note] MEMO,
  [PerExaminatorFlight] CURRENCY,
  [ParaDropRewardPerStart] CURRENCY,
  [TowRewardPerStart] CURRENCY,
  [PerPilotHour] CURRENCY,
  [PerPilotStart] CURRENCY,
  [PerPilot2Hour] CURRENCY,
  [PerPilot2Start] CURRENCY,
  [TariffPercentInstructor] CURRENCY,
  [TariffPercentExaminator] CURRENCY,
  [TariffPercentPilot] CURRENCY,
  [TariffPercentPilot2] CURRENCY,
  [TariffPercentTow] CURRENCY,
  [TariffPercentDrop] CURRENCY,
  [FuelChargePerUnit] CURRENCY,
  [FuelChargePerHour] CURRENCY
);

CREATE TABLE tblAirplaneToYear (
  [AirplaneToYearID] COUNTER PRIMARY KEY,
  [AirplaneID] LONG,
  [Year] LONG,
  [ThisYearTime] LONG,
  [ThisYearTOs] LONG,
  [ThisYearCycles] LONG,
  [ThisYearAcroTime] LONG
);

CREATE TABLE tblAirplaneType (
  [AirplaneTypeID] COUNTER PRIMARY KEY,
  [AirplaneTypeName] TEXT(255),
  [AirplaneKindID] LONG,
  [ClassID] LONG,
  [EngineCount] LONG,
  [WatchCycles] YESNO,
  [IsForOrders] YESNO,
  [IsForPublicOrders] YESNO,
  [OrderDescription] MEMO,
  [WatchHobbs] YESNO,
  [WatchTach] YESNO,
  [WatchRin] YESNO,
  [WatchPtc] YESNO,
  [IsMultipilot] YESNO,
  [BalanceDef] MEMO
);

CREATE TABLE tblAttachmentSyncDeleted (
  [UniqueID] TEXT(255)
);

CREATE TABLE tblBankMove (
  [MoveID] COUNTER PRIMARY KEY,
  [DocNumber] TEXT(255),
  [DocDate] DATETIME,
  [Subject] TEXT(255),
  [Amount] CURRENCY,
  [VATRate] DOUBLE,
  [NoVAT] YESNO,
  [NoInvoice] YESNO,
  [IsInvoiceSubject] YESNO,
  [MoveType] LONG,
  [ExternalDocNumber] TEXT(255),
  [LockLevel] LONG,
  [RecordCreateDate] DATETIME,
  [RecordCreateBy] TEXT(255),
  [RecordEditDate] DATETIME,
  [RecordEditBy] TEXT(255)
);

CREATE TABLE tblBankMoveSettlement (
  [SettlementID] COUNTER PRIMARY KEY,
  [MasterID] LONG,
  [AccountID] LONG,
  [Percent] CURRENCY,
  [Amount] CURRENCY,
  [IsInvoiceSubject] YESNO,
  [InvoiceID] LONG,
  [InvoiceItemID] LONG,
  [InvoiceNumber] TEXT(255),
  [NoRecompute] YESNO,
  [IsForAdvance] YESNO,
  [AdvanceAmount] CURRENCY
);

CREATE TABLE tblCalendar (
  [CalendarID] COUNTER PRIMARY KEY,
  [Type] LONG,
  [StartDate] DATETIME,
  [EndDate] DATETIME,
  [AllDay] YESNO,
  [Subject] TEXT(255),
  [Location] TEXT(255),
  [Description] MEMO,
  [Status] LONG,
  [Label] LONG,
  [ResourceIDs] MEMO,
  [RecurrenceInfo] MEMO,
  [ReminderInfo] MEMO,
  [AirplaneID] LONG,
  [PilotAccountID] LONG,
  [Pilot2AccountID] LONG,
  [ETE] LONG,
  [TakeoffCount] LONG,
  [IsAcro] YESNO,
  [RecordCreateDate] DATETIME,
  [ExceedLimitsAirplane] YESNO,
  [ExceedLimitsLicence] YESNO,
  [ExceedLimitsAccount] YESNO,
  [IsConfirmed] YESNO,
  [PublicityLevel] LONG,
  [IsSynchronized] YESNO,
  [CreateAccountID] LONG,
  [FooID] LONG,
  [SyncDateToFoo] DATETIME,
  [SyncDateFromFoo] DATETIME,
  [FooEditDate] DATETIME,
  [RequireResourcesConfirmation] YESNO,
  [EnableResourcesSelfInsert] YESNO,
  [FlightOrderNumber] TEXT(255),
  [IsRefused] YESNO,
  [ActivityID] LONG,
  [ConfirmBy] TEXT(255),
  [RefuseBy] TEXT(255),
  [ConfirmDate] DATETIME,
  [RefuseDate] DATETIME,
  [RecordEditDate] DATETIME,
  [RecordCreateBy] TEXT(255),
  [RecordEditBy] TEXT(255),
  [IsInternal] YESNO,
  [BalanceDef] MEMO,
  [CustomColor] TEXT(255)
);

CREATE TABLE tblCalendarActivity (
  [CalendarActivityID] COUNTER PRIMARY KEY,
  [Name] TEXT(255),
  [IsDesc] YESNO
);

CREATE TABLE tblCalendarDeleted (
  [CalendarDeletedID] COUNTER PRIMARY KEY,
  [CalendarID] LONG
);

CREATE TABLE tblCalendarToAccount (
  [CalendarToAccountID] COUNTER PRIMARY KEY,
  [CalendarID] LONG,
  [AccountID] LONG,
  [AssocType] LONG,
  [ConfirmedByResource] YESNO
);

CREATE TABLE tblCashMove (
  [MoveID] COUNTER PRIMARY KEY,
  [DocNumber] TEXT(255),
  [DocDate] DATETIME,
  [Subject] TEXT(255),
  [Amount] CURRENCY,
  [VATRate] DOUBLE,
  [NoVAT] YESNO,
  [NoInvoice] YESNO,
  [IsInvoiceSubject] YESNO,
  [MoveType] LONG,
  [ExternalDocNumber] TEXT(255),
  [LockLevel] LONG,
  [RecordCreateDate] DATETIME,
  [RecordCreateBy] TEXT(255),
  [RecordEditDate] DATETIME,
  [RecordEditBy] TEXT(255)
);

CREATE TABLE tblCashMoveSettlement (
  [SettlementID] COUNTER PRIMARY KEY,
  [MasterID] LONG,
  [AccountID] LONG,
  [Percent] CURRENCY,
  [Amount] CURRENCY,
  [IsInvoiceSubject] YESNO,
  [InvoiceID] LONG,
  [InvoiceItemID] LONG,
  [InvoiceNumber] TEXT(255),
  [NoRecompute] YESNO,
  [IsForAdvance] YESNO,
  [AdvanceAmount] CURRENCY
);

CREATE TABLE tblEngineBook (
  [RecordID] COUNTER PRIMARY KEY,
  [DocNumber] TEXT(255),
  [FlightDate] DATETIME,
  [AirplaneID] LONG,
  [AirplanePayAccountID] LONG,
  [Registration] TEXT(255),
  [Pilot1AccountID] LONG,
  [Pilot2AccountID] LONG,
  [Pilot1Name] TEXT(255),
  [Pilot2Name] TEXT(255),
  [IsPilot2Tariff] YESNO,
  [PilotMode] LONG,
  [IsMultiPilot] YESNO,
  [TakeoffMethod] TEXT(255),
  [TaskName] TEXT(255),
  [ATD] DATETIME,
  [ATA] DATETIME,
  [ATE] LONG,
  [ATDBlock] DATETIME,
  [ATABlock] DATETIME,
  [ATEBlock] LONG,
  [IsBlockTime] YESNO,
  [IsBlockPrice] YESNO,
  [EngineHours] CURRENCY,
  [WinchAccountID] LONG,
  [IsAcro] YESNO,
  [AcroTime] LONG,
  [IsNight] YESNO,
  [NightTime] LONG,
  [IsInstrument] YESNO,
  [InstrumentTime] LONG,
  [IsIFR] YESNO,
  [IFRTime] LONG,
  [TakeoffCount] LONG,
  [Cycles] LONG,
  [TakeoffPlace] TEXT(255),
  [LandingPlace] TEXT(255),
  [Route] MEMO,
  [FlightType] TEXT(255),
  [FlightType2] TEXT(255),
  [FlightType3] TEXT(255),
  [FlightType4] TEXT(255),
  [IsSummary] YESNO,
  [IsInvoice] YESNO,
  [TariffCode] TEXT(255),
  [TariffVAT] DOUBLE,
  [TariffPerHour] CURRENCY,
  [TariffPerStart] CURRENCY,
  [TariffPerWinch] CURRENCY,
  [TariffPerEngineHour] CURRENCY,
  [TariffPerHOBBS] CURRENCY,
  [TariffPerParaDrop] CURRENCY,
  [TariffPerInstructorHour] CURRENCY,
  [TariffPerInstructorStart] CURRENCY,
  [TariffPayInstructorForSolo] YESNO,
  [TariffParadropCoefficient] LONG,
  [TariffTowCoefficient] LONG,
  [TariffPerExaminatorFlight] CURRENCY,
  [TariffParaDropRewardPerStart] CURRENCY,
  [TariffTowRewardPerStart] CURRENCY,
  [Price] CURRENCY,
  [PriceWithoutVAT] CURRENCY,
  [PriceVAT] CURRENCY,
  [VATRate] DOUBLE,
  [InstructorAccountID] LONG,
  [ParaDropAccountID] LONG,
  [TowAccountID] LONG,
  [SportVAT] YESNO,
  [DocumentationHolder] YESNO,
  [InternalTaxDocument] YESNO,
  [InvoiceNumber] TEXT(255),
  [IsInvoiceSubject] YESNO,
  [KM] LONG,
  [IsLeasing] YESNO,
  [LessorName] TEXT(255),
  [LeasingKindName] TEXT(255),
  [LeasingTariffName] TEXT(255),
  [LeasingPerHour] CURRENCY,
  [LeasingPerStart] CURRENCY,
  [LeasingPrice] CURRENCY,
  [IsPrint] YESNO,
  [IsCompanyRecord] YESNO,
  [TowDocument] TEXT(255),
  [Note] MEMO,
  [ExternalDocNumber] TEXT(255),
  [RelationTypeID] LONG,
  [CarriedOutOrganizationID] LONG,
  [CreatedOrganizationID] LONG,
  [ParaDocument] TEXT(255),
  [FlightPrice] CURRENCY,
  [InstructorPrice] CURRENCY,
  [WinchPrice] CURRENCY,
  [TowPrice] CURRENCY,
  [ParaDropPrice] CURRENCY,
  [IsSimulator] YESNO,
  [MinutesInCTR] LONG,
  [FullStopCount] LONG,
  [LowPassCount] LONG,
  [TouchAndGoCount] LONG,
  [TariffPerMinuteInCTR] CURRENCY,
  [TariffPerFullStop] CURRENCY,
  [TariffPerLowPass] CURRENCY,
  [TariffPerTouchAndGo] CURRENCY,
  [OperationalFeeCommonItem] CURRENCY,
  [OperationalFeePrice] CURRENCY,
  [OperationalFeeAccountID] LONG,
  [AerodromeForMinutesInCTR] TEXT(255),
  [AerodromeForFullStop] TEXT(255),
  [AerodromeForTouchAndGo] TEXT(255),
  [AerodromeForLowPass] TEXT(255),
  [OperationalFeeCommonItemDescription] MEMO,
  [IsTowS] YESNO,
  [IsTowB] YESNO,
  [IsPara] YESNO,
  [IsCloud] YESNO,
  [CloudTime] LONG,
  [TariffPerPilotHour] CURRENCY,
  [TariffPerPilotStart] CURRENCY,
  [TariffPerPilot2Hour] CURRENCY,
  [TariffPerPilot2Start] CURRENCY,
  [PilotPrice] CURRENCY,
  [Pilot2Price] CURRENCY,
  [PilotRewardAccountID] LONG,
  [Pilot2RewardAccountID] LONG,
  [ExternalID] LONG,
  [ExternalSystemKey] TEXT(255),
  [FlightOrderID] LONG,
  [FlightOrderDocNum] TEXT(255),
  [EngineHoursCounterPrev] CURRENCY,
  [EngineHoursCounter] CURRENCY,
  [HobbsCounterPrev] CURRENCY,
  [HobbsCounter] CURRENCY,
  [Hobbs] CURRENCY,
  [RinCounterPrev] CURRENCY,
  [RinCounter] CURRENCY,
  [Rin] CURRENCY,
  [PTC] CURRENCY,
  [PTCCounterPrev] CURRENCY,
  [PTCCounter] CURRENCY,
  [TrainingFolderID] LONG,
  [TrainingTaskID] LONG,
  [TrainingFlightRecordID] LONG,
  [IsPic] YESNO,
  [IsDual] YESNO,
  [IsExam] YESNO,
  [FlightKind] TEXT(255),
  [TariffPercentInstructor] CURRENCY,
  [TariffPercentPilot] CURRENCY,
  [TariffPercentPilot2] CURRENCY,
  [TariffPercentTow] CURRENCY,
  [TariffPercentDrop] CURRENCY,
  [PilotPriceShare] CURRENCY,
  [Pilot2PriceShare] CURRENCY,
  [InstructorPriceShare] CURRENCY,
  [TowPriceShare] CURRENCY,
  [ParaDropPriceShare] CURRENCY,
  [PilotRewardRest] CURRENCY,
  [PilotRewardRestAccountID] LONG,
  [TakeoffCountNight] LONG,
  [IsForeign] YESNO,
  [FuelStockSupplyID] LONG,
  [TariffFuelChargePerHour] CURRENCY,
  [FuelChargePrice] CURRENCY,
  [LockLevel] LONG,
  [RecordCreateDate] DATETIME,
  [RecordCreateBy] TEXT(255),
  [RecordEditDate] DATETIME,
  [RecordEditBy] TEXT(255)
);

CREATE TABLE tblEngineBookToSettlement (
  [SettlementID] COUNTER PRIMARY KEY,
  [MasterID] LONG,
  [AccountID] LONG,
  [Percent] CURRENCY,
  [Amount] CURRENCY,
  [IsInvoiceSubject] YESNO,
  [InvoiceID] LONG,
  [InvoiceItemID] LONG,
  [InvoiceNumber] TEXT(255),
  [NoRecompute] YESNO,
  [IsForAdvance] YESNO,
  [AdvanceAmount] CURRENCY
);

CREATE TABLE tblEngineType (
  [EngineTypeID] COUNTER PRIMARY KEY,
  [Name] TEXT(255),
  [Manufacturer] TEXT(255),
  [Note] MEMO
);

CREATE TABLE tblExpertness (
  [ExpertnessID] COUNTER PRIMARY KEY,
  [ExpertnessName] TEXT(255)
);

CREATE TABLE tblExternalFlightData (
  [ExternalFlightDataID] COUNTER PRIMARY KEY,
  [ExternalSystemKey] TEXT(255),
  [ExternalID] LONG,
  [DeviceID] TEXT(255),
  [Registration] TEXT(255),
  [PilotID] LONG,
  [Pilot2ID] LONG,
  [FlightDate] DATETIME,
  [ATD] DATETIME,
  [ATA] DATETIME,
  [ATE] LONG,
  [TakeoffPlace] TEXT(255),
  [LandingPlace] TEXT(255),
  [DocNumber] TEXT(255),
  [TaskName] TEXT(255),
  [LaunchMethod] TEXT(255),
  [TowId] LONG,
  [TowIdInternal] LONG,
  [TowCallsign] TEXT(255),
  [RecordCreateDate] DATETIME,
  [RecordCreateBy] TEXT(255),
  [RecordEditDate] DATETIME,
  [RecordEditBy] TEXT(255)
);

CREATE TABLE tblFileAttachment (
  [FileAttachmentID] COUNTER PRIMARY KEY,
  [WorkAreaKey] TEXT(255),
  [MasterRecordID] LONG,
  [UniqueID] TEXT(255),
  [OriginalPath] TEXT(255),
  [FileName] TEXT(255),
  [FileSize] LONG,
  [RecordCreateDate] DATETIME,
  [IsSynchronized] YESNO,
  [SyncDateToFoo] DATETIME,
  [SyncCheckSum] TEXT(255)
);

CREATE TABLE tblFlightKind (
  [FlightKindID] COUNTER PRIMARY KEY,
  [Name] TEXT(255),
  [IsPrimary] YESNO
);

CREATE TABLE tblFlightOrder (
  [FlightOrderID] COUNTER PRIMARY KEY,
  [OrderState] LONG,
  [RecievedDate] DATETIME,
  [RequiredDate] DATETIME,
  [RequiredATD] DATETIME,
  [FlightDate] DATETIME,
  [ExpirationDate] DATETIME,
  [ATD] DATETIME,
  [DocNumber] TEXT(255),
  [ExternalNumber] TEXT(255),
  [BillDocNumber] TEXT(255),
  [MediatorAccountID] LONG,
  [OperatorAccountID] LONG,
  [PilotAccountID] LONG,
  [AirplaneTypeID] LONG,
  [ETE] LONG,
  [ATE] LONG,
  [RequiredTakeoffPlace] TEXT(255),
  [RequiredLandingPlace] TEXT(255),
  [RequiredBriefing] YESNO,
  [BriefingTime] LONG,
  [BriefingWithAirplane] YESNO,
  [TotalPrice] CURRENCY,
  [MainBookDocNumber] TEXT(255),
  [OrderPartyName] TEXT(255),
  [OrderPartyPhone] TEXT(255),
  [OrderPartyEmail] TEXT(255),
  [OrderPartyStreet] TEXT(255),
  [OrderPartyCity] TEXT(255),
  [OrderPartyZip] TEXT(255),
  [HolderName] TEXT(255),
  [HolderPhone] TEXT(255),
  [HolderEmail] TEXT(255),
  [HolderStreet] TEXT(255),
  [HolderCity] TEXT(255),
  [HolderZip] TEXT(255),
  [Note] MEMO,
  [NoteInternal] MEMO,
  [MediatorFlightPrice] CURRENCY,
  [MediatorBriefingPrice] CURRENCY,
  [MediatorOtherPrice] CURRENCY,
  [MediatorTotalPrice] CURRENCY,
  [OperatorFlightPrice] CURRENCY,
  [OperatorBriefingPrice] CURRENCY,
  [OperatorOtherPrice] CURRENCY,
  [OperatorTotalPrice] CURRENCY,
  [CalendarID] LONG,
  [CreateAccountID] LONG,
  [LastEditAccountID] LONG,
  [FooID] LONG,
  [FooEditDate] DATETIME,
  [SyncDateToFoo] DATETIME,
  [SyncDateFromFoo] DATETIME,
  [IsSynchronized] YESNO,
  [IsPaid] YESNO,
  [AirplaneID] LONG,
  [PriceListItemID] LONG,
  [SecurityCode] TEXT(255),
  [LockLevel] LONG,
  [RecordCreateDate] DATETIME,
  [RecordCreateBy] TEXT(255),
  [RecordEditDate] DATETIME,
  [RecordEditBy] TEXT(255)
);

CREATE TABLE tblFlightOrderDeleted (
  [FlightOrderID] LONG
);

CREATE TABLE tblFlightOrderPriceList (
  [FlightOrderPriceListID] COUNTER PRIMARY KEY,
  [AirplaneTypeID] LONG,
  [Description] MEMO,
  [VoucherImage] MEMO,
  [RecordCreateDate] DATETIME,
  [RecordCreateBy] TEXT(255),
  [RecordEditDate] DATETIME,
  [RecordEditBy] TEXT(255)
);

CREATE TABLE tblFlightOrderPriceListItem (
  [FlightOrderPriceListItemID] COUNTER PRIMARY KEY,
  [FlightOrderPriceListID] LONG,
  [Name] TEXT(255),
  [ETE] LONG,
  [Price] CURRENCY,
  [OrderNum] LONG
);

CREATE TABLE tblFlightTrackerList (
  [FlightTrackerListID] COUNTER PRIMARY KEY,
  [SerialNumber] TEXT(255),
  [TrackerCode] TEXT(255),
  [Note] MEMO
);

CREATE TABLE tblFlightType (
  [FlightTypeID] COUNTER PRIMARY KEY,
  [FlightTypeName] TEXT(255),
  [SportVAT] YESNO
);

CREATE TABLE tblFlightTypeOther (
  [FlightTypeOtherID] COUNTER PRIMARY KEY,
  [FlightTypeName] TEXT(255)
);

CREATE TABLE tblFooCommLog (
  [LogID] COUNTER PRIMARY KEY,
  [LogDate] DATETIME,
  [LogState] LONG,
  [Address] MEMO,
  [UserName] TEXT(255),
  [CommunicationType] TEXT(255),
  [StateDescription] MEMO
);

CREATE TABLE tblFooCommLogError (
  [LogErrorID] COUNTER PRIMARY KEY,
  [LogID] LONG,
  [Message] MEMO
);

CREATE TABLE tblFooMessage (
  [FooMessageID] COUNTER PRIMARY KEY,
  [MessageDate] DATETIME,
  [Subject] TEXT(255),
  [Text] MEMO,
  [OrderNum] LONG,
  [SendEmail] YESNO,
  [IsPublic] YESNO,
  [IsChangeForFoo] YESNO
);

CREATE TABLE tblGliderBook (
  [RecordID] COUNTER PRIMARY KEY,
  [DocNumber] TEXT(255),
  [FlightDate] DATETIME,
  [AirplaneID] LONG,
  [AirplanePayAccountID] LONG,
  [Registration] TEXT(255),
  [Pilot1AccountID] LONG,
  [Pilot2AccountID] LONG,
  [Pilot1Name] TEXT(255),
  [Pilot2Name] TEXT(255),
  [IsPilot2Tariff] YESNO,
  [PilotMode] LONG,
  [IsMultiPilot] YESNO,
  [TakeoffMethod] TEXT(255),
  [TaskName] TEXT(255),
  [ATD] DATETIME,
  [ATA] DATETIME,
  [ATE] LONG,
  [ATDBlock] DATETIME,
  [ATABlock] DATETIME,
  [ATEBlock] LONG,
  [IsBlockTime] YESNO,
  [IsBlockPrice] YESNO,
  [EngineHours] CURRENCY,
  [WinchAccountID] LONG,
  [IsAcro] YESNO,
  [AcroTime] LONG,
  [IsNight] YESNO,
  [NightTime] LONG,
  [IsInstrument] YESNO,
  [InstrumentTime] LONG,
  [IsIFR] YESNO,
  [IFRTime] LONG,
  [TakeoffCount] LONG,
  [Cycles] LONG,
  [TakeoffPlace] TEXT(255),
  [LandingPlace] TEXT(255),
  [Route] MEMO,
  [FlightType] TEXT(255),
  [FlightType2] TEXT(255),
  [FlightType3] TEXT(255),
  [FlightType4] TEXT(255),
  [IsSummary] YESNO,
  [IsInvoice] YESNO,
  [TariffCode] TEXT(255),
  [TariffVAT] DOUBLE,
  [TariffPerHour] CURRENCY,
  [TariffPerStart] CURRENCY,
  [TariffPerWinch] CURRENCY,
  [TariffPerEngineHour] CURRENCY,
  [TariffPerHOBBS] CURRENCY,
  [TariffPerParaDrop] CURRENCY,
  [TariffPerInstructorHour] CURRENCY,
  [TariffPerInstructorStart] CURRENCY,
  [TariffPayInstructorForSolo] YESNO,
  [TariffParadropCoefficient] LONG,
  [TariffTowCoefficient] LONG,
  [TariffPerExaminatorFlight] CURRENCY,
  [TariffParaDropRewardPerStart] CURRENCY,
  [TariffTowRewardPerStart] CURRENCY,
  [Price] CURRENCY,
  [PriceWithoutVAT] CURRENCY,
  [PriceVAT] CURRENCY,
  [VATRate] DOUBLE,
  [InstructorAccountID] LONG,
  [ParaDropAccountID] LONG,
  [TowAccountID] LONG,
  [SportVAT] YESNO,
  [DocumentationHolder] YESNO,
  [InternalTaxDocument] YESNO,
  [InvoiceNumber] TEXT(255),
  [IsInvoiceSubject] YESNO,
  [KM] LONG,
  [IsLeasing] YESNO,
  [LessorName] TEXT(255),
  [LeasingKindName] TEXT(255),
  [LeasingTariffName] TEXT(255),
  [LeasingPerHour] CURRENCY,
  [LeasingPerStart] CURRENCY,
  [LeasingPrice] CURRENCY,
  [IsPrint] YESNO,
  [IsCompanyRecord] YESNO,
  [TowDocument] TEXT(255),
  [Note] MEMO,
  [ExternalDocNumber] TEXT(255),
  [RelationTypeID] LONG,
  [CarriedOutOrganizationID] LONG,
  [CreatedOrganizationID] LONG,
  [ParaDocument] TEXT(255),
  [FlightPrice] CURRENCY,
  [InstructorPrice] CURRENCY,
  [WinchPrice] CURRENCY,
  [TowPrice] CURRENCY,
  [ParaDropPrice] CURRENCY,
  [IsSimulator] YESNO,
  [MinutesInCTR] LONG,
  [FullStopCount] LONG,
  [LowPassCount] LONG,
  [TouchAndGoCount] LONG,
  [TariffPerMinuteInCTR] CURRENCY,
  [TariffPerFullStop] CURRENCY,
  [TariffPerLowPass] CURRENCY,
  [TariffPerTouchAndGo] CURRENCY,
  [OperationalFeeCommonItem] CURRENCY,
  [OperationalFeePrice] CURRENCY,
  [OperationalFeeAccountID] LONG,
  [AerodromeForMinutesInCTR] TEXT(255),
  [AerodromeForFullStop] TEXT(255),
  [AerodromeForTouchAndGo] TEXT(255),
  [AerodromeForLowPass] TEXT(255),
  [OperationalFeeCommonItemDescription] MEMO,
  [IsTowS] YESNO,
  [IsTowB] YESNO,
  [IsPara] YESNO,
  [IsCloud] YESNO,
  [CloudTime] LONG,
  [TariffPerPilotHour] CURRENCY,
  [TariffPerPilotStart] CURRENCY,
  [TariffPerPilot2Hour] CURRENCY,
  [TariffPerPilot2Start] CURRENCY,
  [PilotPrice] CURRENCY,
  [Pilot2Price] CURRENCY,
  [PilotRewardAccountID] LONG,
  [Pilot2RewardAccountID] LONG,
  [ExternalID] LONG,
  [ExternalSystemKey] TEXT(255),
  [FlightOrderID] LONG,
  [FlightOrderDocNum] TEXT(255),
  [EngineHoursCounterPrev] CURRENCY,
  [EngineHoursCounter] CURRENCY,
  [HobbsCounterPrev] CURRENCY,
  [HobbsCounter] CURRENCY,
  [Hobbs] CURRENCY,
  [RinCounterPrev] CURRENCY,
  [RinCounter] CURRENCY,
  [Rin] CURRENCY,
  [PTC] CURRENCY,
  [PTCCounterPrev] CURRENCY,
  [PTCCounter] CURRENCY,
  [TrainingFolderID] LONG,
  [TrainingTaskID] LONG,
  [TrainingFlightRecordID] LONG,
  [IsPic] YESNO,
  [IsDual] YESNO,
  [IsExam] YESNO,
  [FlightKind] TEXT(255),
  [TariffPercentInstructor] CURRENCY,
  [TariffPercentPilot] CURRENCY,
  [TariffPercentPilot2] CURRENCY,
  [TariffPercentTow] CURRENCY,
  [TariffPercentDrop] CURRENCY,
  [PilotPriceShare] CURRENCY,
  [Pilot2PriceShare] CURRENCY,
  [InstructorPriceShare] CURRENCY,
  [TowPriceShare] CURRENCY,
  [ParaDropPriceShare] CURRENCY,
  [PilotRewardRest] CURRENCY,
  [PilotRewardRestAccountID] LONG,
  [TakeoffCountNight] LONG,
  [IsForeign] YESNO,
  [FuelStockSupplyID] LONG,
  [TariffFuelChargePerHour] CURRENCY,
  [FuelChargePrice] CURRENCY,
  [LockLevel] LONG,
  [RecordCreateDate] DATETIME,
  [RecordCreateBy] TEXT(255),
  [RecordEditDate] DATETIME,
  [RecordEditBy] TEXT(255)
);

CREATE TABLE tblGliderBookToSettlement (
  [SettlementID] COUNTER PRIMARY KEY,
  [MasterID] LONG,
  [AccountID] LONG,
  [Percent] CURRENCY,
  [Amount] CURRENCY,
  [IsInvoiceSubject] YESNO,
  [InvoiceID] LONG,
  [InvoiceItemID] LONG,
  [InvoiceNumber] TEXT(255),
  [NoRecompute] YESNO,
  [IsForAdvance] YESNO,
  [AdvanceAmount] CURRENCY
);

CREATE TABLE tblImportBankMove (
  [MoveID] COUNTER PRIMARY KEY,
  [DocNumber] TEXT(255),
  [DocDate] DATETIME,
  [Subject] TEXT(255),
  [Amount] CURRENCY,
  [VATRate] DOUBLE,
  [NoVAT] YESNO,
  [NoInvoice] YESNO,
  [MoveType] LONG,
  [ExternalDocNumber] TEXT(255),
  [LockLevel] LONG,
  [RecordCreateDate] DATETIME,
  [RecordCreateBy] TEXT(255),
  [RecordEditDate] DATETIME,
  [RecordEditBy] TEXT(255)
);

CREATE TABLE tblImportBankMoveSettlement (
  [SettlementID] COUNTER PRIMARY KEY,
  [MasterID] LONG,
  [AccountID] LONG,
  [Percent] CURRENCY,
  [Amount] CURRENCY,
  [IsInvoiceSubject] YESNO,
  [InvoiceID] LONG,
  [InvoiceItemID] LONG,
  [InvoiceNumber] TEXT(255),
  [NoRecompute] YESNO,
  [IsForAdvance] YESNO,
  [AdvanceAmount] CURRENCY
);

CREATE TABLE tblImportCashMove (
  [MoveID] COUNTER PRIMARY KEY,
  [DocNumber] TEXT(255),
  [DocDate] DATETIME,
  [Subject] TEXT(255),
  [Amount] CURRENCY,
  [VATRate] DOUBLE,
  [NoVAT] YESNO,
  [NoInvoice] YESNO,
  [MoveType] LONG,
  [ExternalDocNumber] TEXT(255),
  [LockLevel] LONG,
  [RecordCreateDate] DATETIME,
  [RecordCreateBy] TEXT(255),
  [RecordEditDate] DATETIME,
  [RecordEditBy] TEXT(255)
);

CREATE TABLE tblImportCashMoveSettlement (
  [SettlementID] COUNTER PRIMARY KEY,
  [MasterID] LONG,
  [AccountID] LONG,
  [Percent] CURRENCY,
  [Amount] CURRENCY,
  [IsInvoiceSubject] YESNO,
  [InvoiceID] LONG,
  [InvoiceItemID] LONG,
  [InvoiceNumber] TEXT(255),
  [NoRecompute] YESNO,
  [IsForAdvance] YESNO,
  [AdvanceAmount] CURRENCY
);

CREATE TABLE tblInstructorCertificate (
  [InstructorCertificateID] COUNTER PRIMARY KEY,
  [Name] TEXT(255),
  [Description] MEMO,
  [WarningLevel] LONG
);

CREATE TABLE tblInternalMove (
  [InternalMoveID] COUNTER PRIMARY KEY,
  [DocNumber] TEXT(255),
  [DocDate] DATETIME,
  [Subject] TEXT(255),
  [Amount] CURRENCY,
  [VATRate] DOUBLE,
  [NoVAT] YESNO,
  [NoInvoice] YESNO,
  [IsInvoiceSubject] YESNO,
  [EnableAmountEdit] YESNO,
  [LockLevel] LONG,
  [RecordCreateDate] DATETIME,
  [RecordCreateBy] TEXT(255),
  [RecordEditDate] DATETIME,
  [RecordEditBy] TEXT(255)
);

CREATE TABLE tblInternalMovePayer (
  [SettlementID] COUNTER PRIMARY KEY,
  [MasterID] LONG,
  [AccountID] LONG,
  [Percent] CURRENCY,
  [Amount] CURRENCY,
  [IsInvoiceSubject] YESNO,
  [InvoiceID] LONG,
  [InvoiceItemID] LONG,
  [InvoiceNumber] TEXT(255),
  [NoRecompute] YESNO,
  [IsForAdvance] YESNO,
  [AdvanceAmount] CURRENCY
);

CREATE TABLE tblInternalMoveRecipient (
  [SettlementID] COUNTER PRIMARY KEY,
  [MasterID] LONG,
  [AccountID] LONG,
  [Percent] CURRENCY,
  [Amount] CURRENCY,
  [IsInvoiceSubject] YESNO,
  [InvoiceID] LONG,
  [InvoiceItemID] LONG,
  [InvoiceNumber] TEXT(255),
  [NoRecompute] YESNO,
  [IsForAdvance] YESNO,
  [AdvanceAmount] CURRENCY
);

CREATE TABLE tblInvoice (
  [InvoiceID] COUNTER PRIMARY KEY,
  [DocNumber] TEXT(255),
  [ExternalDocNumber] TEXT(255),
  [DateIssue] DATETIME,
  [DateTax] DATETIME,
  [DateMaturity] DATETIME,
  [Subject] TEXT(255),
  [Note] MEMO,
  [IssuePerson] TEXT(255),
  [AddressName] TEXT(255),
  [AddressStreet] TEXT(255),
  [AddressCity] TEXT(255),
  [AddressZIP] TEXT(255),
  [AddressICO] TEXT(255),
  [AddressDIC] TEXT(255),
  [AddressEmail] TEXT(255),
  [SumVATamount] CURRENCY,
  [SumWithoutVAT] CURRENCY,
  [SumTotalPrice] CURRENCY,
  [SumAdvanceVATamount] CURRENCY,
  [SumAdvanceWithoutVAT] CURRENCY,
  [SumAdvancePrice] CURRENCY,
  [SumResultVATamount] CURRENCY,
  [SumResultWithoutVAT] CURRENCY,
  [SumResultPrice] CURRENCY,
  [UseExternalNumber] YESNO,
  [SymbolVar] TEXT(255),
  [SymbolConst] TEXT(255),
  [AccountID] LONG,
  [LockLevel] LONG,
  [RecordCreateDate] DATETIME,
  [RecordCreateBy] TEXT(255),
  [RecordEditDate] DATETIME,
  [RecordEditBy] TEXT(255)
);

CREATE TABLE tblInvoiceSettlement (
  [SettlementID] COUNTER PRIMARY KEY,
  [MasterID] LONG,
  [AccountID] LONG,
  [Percent] CURRENCY,
  [Amount] CURRENCY,
  [IsInvoiceSubject] YESNO,
  [InvoiceID] LONG,
  [InvoiceItemID] LONG,
  [InvoiceNumber] TEXT(255),
  [NoRecompute] YESNO,
  [IsForAdvance] YESNO,
  [AdvanceAmount] CURRENCY
);

CREATE TABLE tblInvoiceToAdvance (
  [InvoiceToAdvanceID] COUNTER PRIMARY KEY,
  [InvoiceID] LONG,
  [AccountID] LONG,
  [RecordID] LONG,
  [WA] TEXT(255),
  [DocNumber] TEXT(255),
  [MoveType] LONG,
  [TotalPrice] CURRENCY,
  [VATrate] DOUBLE,
  [VATamount] CURRENCY,
  [PriceWithoutVAT] CURRENCY,
  [Description] MEMO,
  [SettlementID] LONG,
  [Percent] CURRENCY,
  [DocDate] DATETIME,
  [IsRecordOnly] YESNO
);

CREATE TABLE tblInvoiceToCommonItems (
  [InvoiceToCommonItemID] COUNTER PRIMARY KEY,
  [InvoiceID] LONG,
  [AccountID] LONG,
  [RecordID] LONG,
  [WA] TEXT(255),
  [DocNumber] TEXT(255),
  [MoveType] LONG,
  [TotalPrice] CURRENCY,
  [VATrate] DOUBLE,
  [VATamount] CURRENCY,
  [PriceWithoutVAT] CURRENCY,
  [Description] MEMO
);

CREATE TABLE tblInvoiceToExternalMove (
  [InvoiceToExternalMoveID] COUNTER PRIMARY KEY,
  [InvoiceID] LONG,
  [AccountID] LONG,
  [RecordID] LONG,
  [WA] TEXT(255),
  [DocNumber] TEXT(255),
  [MoveType] LONG,
  [TotalPrice] CURRENCY,
  [VATrate] DOUBLE,
  [VATamount] CURRENCY,
  [PriceWithoutVAT] CURRENCY,
  [SettlementID] LONG,
  [DocDate] DATETIME,
  [Description] MEMO,
  [IsRecordOnly] YESNO,
  [Percent] CURRENCY
);

CREATE TABLE tblInvoiceToFlight (
  [InvoiceToFlightID] COUNTER PRIMARY KEY,
  [InvoiceID] LONG,
  [AccountID] LONG,
  [RecordID] LONG,
  [WA] TEXT(255),
  [DocNumber] TEXT(255),
  [MoveType] LONG,
  [TotalPrice] CURRENCY,
  [VATrate] DOUBLE,
  [VATamount] CURRENCY,
  [PriceWithoutVAT] CURRENCY,
  [SettlementID] LONG,
  [Registration] TEXT(255),
  [FlightDate] DATETIME,
  [Description] MEMO
);

CREATE TABLE tblInvoiceToParaJump (
  [InvoiceToParaJumpID] COUNTER PRIMARY KEY,
  [InvoiceID] LONG,
  [AccountID] LONG,
  [RecordID] LONG,
  [WA] TEXT(255),
  [DocNumber] TEXT(255),
  [MoveType] LONG,
  [TotalPrice] CURRENCY,
  [VATrate] DOUBLE,
  [VATamount] CURRENCY,
  [PriceWithoutVAT] CURRENCY,
  [ParaBookJumpID] LONG,
  [SettlementID] LONG,
  [Registration] TEXT(255),
  [FlightDate] DATETIME,
  [DropHeight] LONG,
  [TakeoffCount] LONG,
  [TimeShare] CURRENCY,
  [TimeShareEngineHours] CURRENCY,
  [TariffCode] TEXT(255),
  [ParaPriceListTariffCode] TEXT(255),
  [UseParaPriceList] YESNO,
  [TariffPerHour] CURRENCY,
  [TariffPerStart] CURRENCY,
  [TariffPerEngineHour] CURRENCY,
  [TariffPerParaDrop] CURRENCY,
  [Percent] CURRENCY,
  [Description] MEMO
);

CREATE TABLE tblInvoiceToStockMove (
  [InvoiceToStockMoveID] COUNTER PRIMARY KEY,
  [InvoiceID] LONG,
  [AccountID] LONG,
  [RecordID] LONG,
  [WA] TEXT(255),
  [DocNumber] TEXT(255),
  [MoveType] LONG,
  [TotalPrice] CURRENCY,
  [VATrate] DOUBLE,
  [VATamount] CURRENCY,
  [PriceWithoutVAT] CURRENCY,
  [MovementKindCode] TEXT(255),
  [TariffCode] TEXT(255),
  [DocDate] DATETIME,
  [StockSupplyID] LONG,
  [Amount] CURRENCY,
  [UnitPrice] CURRENCY
);

CREATE TABLE tblInvoiceVATRecap (
  [InvoiceVATRecapID] COUNTER PRIMARY KEY,
  [InvoiceID] LONG,
  [VATrate] DOUBLE,
  [VATamount] CURRENCY,
  [PriceWithoutVAT] CURRENCY,
  [TotalPrice] CURRENCY
);

CREATE TABLE tblInvoiceVATRecapAdvance (
  [InvoiceVATRecapID] COUNTER PRIMARY KEY,
  [InvoiceID] LONG,
  [VATrate] DOUBLE,
  [VATamount] CURRENCY,
  [PriceWithoutVAT] CURRENCY,
  [TotalPrice] CURRENCY
);

CREATE TABLE tblInvoiceVATRecapResult (
  [InvoiceVATRecapID] COUNTER PRIMARY KEY,
  [InvoiceID] LONG,
  [VATrate] DOUBLE,
  [VATamount] CURRENCY,
  [PriceWithoutVAT] CURRENCY,
  [TotalPrice] CURRENCY
);

CREATE TABLE tblLeasingKind (
  [LeasingKindID] COUNTER PRIMARY KEY,
  [LessorID] LONG,
  [LeasingKindName] TEXT(255)
);

CREATE TABLE tblLeasingTariff (
  [LeasingTariffID] COUNTER PRIMARY KEY,
  [LeasingKindID] LONG,
  [LeasingTariffName] TEXT(255),
  [PerHour] CURRENCY,
  [PerStart] CURRENCY,
  [IsPrimary] YESNO
);

CREATE TABLE tblLessor (
  [LessorID] COUNTER PRIMARY KEY,
  [LessorName] TEXT(255)
);

CREATE TABLE tblLicence (
  [LicenceID] COUNTER PRIMARY KEY,
  [LicenceName] TEXT(255)
);

CREATE TABLE tblLicenceType (
  [LicenceTypeID] COUNTER PRIMARY KEY,
  [Name] TEXT(255)
);

CREATE TABLE tblMaintenanceRequirement (
  [MaintenanceRequirementID] COUNTER PRIMARY KEY,
  [DocNumber] TEXT(255),
  [ProgramNumber] TEXT(255),
  [DateIssue] DATETIME,
  [UserName] TEXT(255),
  [AirplaneID] LONG,
  [Registration] TEXT(255),
  [AirplaneTypeSpec] TEXT(255),
  [SNAirframe] TEXT(255),
  [AirframeTotalHours] LONG,
  [AirframeTotalTOs] LONG,
  [EngineTotalHours] LONG,
  [EngineOverhaulHours] LONG,
  [REngineTotalHours] LONG,
  [REngineOverhaulHours] LONG,
  [PropellerTotalHours] LONG,
  [PropellerOverhaulHours] LONG,
  [RPropellerTotalHours] LONG,
  [RPropellerOverhaulHours] LONG,
  [LastStart] DATETIME,
  [Warning] MEMO,
  [Engine1Type] TEXT(255),
  [Engine2Type] TEXT(255),
  [Prop1Type] TEXT(255),
  [Prop2Type] TEXT(255),
  [Engine1Year] LONG,
  [Engine2Year] LONG,
  [Prop1Year] LONG,
  [Prop2Year] LONG,
  [Engine1Note] MEMO,
  [Engine2Note] MEMO,
  [Prop1Note] MEMO,
  [Prop2Note] MEMO,
  [SNengine1] TEXT(255),
  [SNpropeller1] TEXT(255),
  [SNengine2] TEXT(255),
  [SNpropeller2] TEXT(255),
  [SNNote] MEMO,
  [RecordCreateDate] DATETIME,
  [RecordCreateBy] TEXT(255),
  [RecordEditDate] DATETIME,
  [RecordEditBy] TEXT(255)
);

CREATE TABLE tblMaintenanceRequirementFutureItem (
  [MaintenanceRequirementFutureItemID] COUNTER PRIMARY KEY,
  [MaintenanceRequirementID] LONG,
  [OrderNumber] LONG,
  [Name] TEXT(255),
  [AirplaneToAggregateID] LONG,
  [AggregateActivityID] LONG,
  [AggregateKindID] LONG,
  [RestrictionDate] DATETIME,
  [RestrictionHours] LONG,
  [TotalHours] LONG,
  [RestrictionTakeoffs] LONG,
  [TotalTakeoffs] LONG,
  [CyclesRestriction] LONG,
  [CyclesTotal] LONG,
  [HoursDiff] LONG,
  [TOsDiff] LONG,
  [DaysDiff] LONG,
  [CyclesDiff] LONG,
  [BasedOnDocument] TEXT(255),
  [OrderedByDocument] TEXT(255),
  [IsCritical] YESNO
);

CREATE TABLE tblMaintenanceRequirementItem (
  [MaintenanceRequirementItemID] COUNTER PRIMARY KEY,
  [MaintenanceRequirementID] LONG,
  [OrderNumber] LONG,
  [Name] TEXT(255),
  [AirplaneToAggregateID] LONG,
  [AggregateActivityID] LONG,
  [AggregateKindID] LONG,
  [BasedOnDocument] TEXT(255),
  [OrderedByDocument] TEXT(255),
  [ExecutedBy] TEXT(255),
  [InspectBy] TEXT(255),
  [JobCardID] LONG,
  [IsCritical] YESNO
);

CREATE TABLE tblMaintenanceTaskList (
  [MaintenanceTaskID] COUNTER PRIMARY KEY,
  [Name] TEXT(255),
  [PriceTypeID] LONG,
  [Price] CURRENCY,
  [HourlyPrice] CURRENCY,
  [RequiredHours] CURRENCY,
  [AirplaneTypeID] LONG,
  [AirplaneTypeSpec] TEXT(255),
  [Date] DATETIME,
  [AssignmentID] LONG,
  [RecalcHours] YESNO,
  [AvgHours] CURRENCY,
  [Note] MEMO,
  [PriceFC] CURRENCY,
  [HourlyPriceFC] CURRENCY,
  [FcCoef] CURRENCY,
  [FcCalcuatedTime] DATETIME
);

CREATE TABLE tblMaintenanceTaskListAssignment (
  [MaintenanceTaskListAssignmentID] COUNTER PRIMARY KEY,
  [Name] TEXT(255)
);

CREATE TABLE tblManufacturer (
  [ManufacturerID] COUNTER PRIMARY KEY,
  [Name] TEXT(255),
  [Note] MEMO
);

CREATE TABLE tblMembership (
  [MembershipID] COUNTER PRIMARY KEY,
  [Name] TEXT(255),
  [IsMember] YESNO
);

CREATE TABLE tblMemberTariff (
  [Code] TEXT(255) NOT NULL PRIMARY KEY,
  [Name] TEXT(255),
  [VoluntaryDutyAnnual] LONG,
  [VoluntaryDutyPast] LONG,
  [VoluntaryDutyActual] LONG
);

CREATE TABLE tblOrganization (
  [OrganizationID] COUNTER PRIMARY KEY,
  [AccountID] LONG,
  [OrganizationName] TEXT(255),
  [ICO] TEXT(255),
  [DIC] TEXT(255),
  [Email] TEXT(255),
  [Phone] TEXT(255),
  [Fax] TEXT(255),
  [Mobil] TEXT(255),
  [City] TEXT(255),
  [Street] TEXT(255),
  [Zip] TEXT(255),
  [Country] TEXT(255),
  [Note] MEMO,
  [EmailCAMO] TEXT(255),
  [IsFooAccess] YESNO,
  [FooLoginName] TEXT(255),
  [FooAdminCalendar] YESNO,
  [FooShowCalendar] YESNO,
  [FooShowMessages] YESNO,
  [FooOwnerAirplanes] YESNO,
  [FooOperatorAirplanes] YESNO,
  [FooServiceAirplanes] YESNO,
  [FooCAMOAirplanes] YESNO,
  [FooOrders] YESNO,
  [FooAdminOrders] YESNO,
  [SEEDID] TEXT(255),
  [AWNumber] TEXT(255),
  [IsSEEDID] YESNO,
  [IsAWNumber] YESNO,
  [SEEDIDExpiration] DATETIME,
  [AWNumberExpiration] DATETIME,
  [FooCalendarAirplaneFilter] YESNO,
  [ProvideCamoData] YESNO,
  [DownloadCamoData] YESNO,
  [FooTlb] YESNO
);

CREATE TABLE tblParaBook (
  [RecordID] COUNTER PRIMARY KEY,
  [DocNumber] TEXT(255),
  [FlightDate] DATETIME,
  [AirplaneID] LONG,
  [AirplanePayAccountID] LONG,
  [ATD] DATETIME,
  [ATA] DATETIME,
  [ATE] LONG,
  [TakeoffCount] LONG,
  [EngineHours] CURRENCY,
  [Note] MEMO,
  [FlightDocument] TEXT(255),
  [LockLevel] LONG,
  [RecordCreateDate] DATETIME,
  [RecordCreateBy] TEXT(255),
  [RecordEditDate] DATETIME,
  [RecordEditBy] TEXT(255)
);

CREATE TABLE tblParaBookJump (
  [ParaBookJumpID] COUNTER PRIMARY KEY,
  [ParaBookRecordID] LONG,
  [ParachutistAccountID] LONG,
  [TaskName] TEXT(255),
  [DropHeight] LONG,
  [Coef] CURRENCY,
  [TimeShare] CURRENCY,
  [TimeShareEngineHours] CURRENCY,
  [PerDropAccountID] LONG,
  [ParaPriceListTariffCode] TEXT(255),
  [UseParaPriceList] YESNO,
  [TariffCode] TEXT(255),
  [TariffPerHour] CURRENCY,
  [TariffPerStart] CURRENCY,
  [TariffPerEngineHour] CURRENCY,
  [TariffPerParaDrop] CURRENCY,
  [VATRate] DOUBLE,
  [FlightPrice] CURRENCY,
  [Price] CURRENCY,
  [IsInvoice] YESNO,
  [InternalTaxDocument] YESNO,
  [InvoiceNumber] TEXT(255),
  [IsInvoiceSubject] YESNO,
  [Note] MEMO,
  [SettParaAccountID] LONG,
  [SettPilotAccountID] LONG,
  [FreeFallSeconds] LONG,
  [ParaTaskID] LONG,
  [ParachuteTypeID] LONG,
  [LandingPlace] TEXT(255)
);

CREATE TABLE tblParaBookJumpToSettlement (
  [SettlementID] COUNTER PRIMARY KEY,
  [MasterID] LONG,
  [AccountID] LONG,
  [Percent] CURRENCY,
  [Amount] CURRENCY,
  [IsInvoiceSubject] YESNO,
  [InvoiceID] LONG,
  [InvoiceItemID] LONG,
  [InvoiceNumber] TEXT(255),
  [NoRecompute] YESNO,
  [IsForAdvance] YESNO,
  [AdvanceAmount] CURRENCY
);

CREATE TABLE tblParachuteType (
  [ParachuteTypeID] COUNTER PRIMARY KEY,
  [ParachuteName] TEXT(255),
  [Description] MEMO
);

CREATE TABLE tblParaPriceList (
  [Code] TEXT(255) NOT NULL PRIMARY KEY,
  [Name] TEXT(255),
  [VAT] DOUBLE,
  [ValidFrom] DATETIME,
  [ValidTo] DATETIME,
  [UseFuelCharge] YESNO
);

CREATE TABLE tblParaTask (
  [ParaTaskID] COUNTER PRIMARY KEY,
  [ParaTaskNumber] LONG,
  [ParaTaskName] TEXT(255),
  [MinJumpCount] LONG,
  [MinDropHeight] LONG,
  [MinOpeningHeight] LONG,
  [OpeningType] TEXT(255)
);

CREATE TABLE tblPaymentFromAccounts (
  [DebetAccountID] LONG,
  [IndxDebet] TEXT(255),
  [AccountNameDebet] TEXT(255),
  [DebetAccountFullName] TEXT(255),
  [AccountID] LONG,
  [Indx] TEXT(255),
  [AccountName] TEXT(255),
  [TotalHours] CURRENCY,
  [AmountFromAccount] CURRENCY
);

CREATE TABLE tblPaymentToAccounts (
  [AccountID] LONG,
  [Indx] TEXT(255),
  [AccountName] TEXT(255),
  [HoursToDuty] CURRENCY,
  [HoursToPay] CURRENCY,
  [PointsToPay] LONG,
  [AmountToPay] CURRENCY
);

CREATE TABLE tblPeople (
  [PeopleID] COUNTER PRIMARY KEY,
  [AccountID] LONG,
  [FirstName] TEXT(255),
  [LastName] TEXT(255),
  [Email] TEXT(255),
  [IsFooAccess] YESNO,
  [FooLoginName] TEXT(255),
  [FooAdminCalendar] YESNO,
  [FooAdminOrders] YESNO,
  [FooOrders] YESNO,
  [FooGenericEvents] YESNO,
  [FooTlb] YESNO,
  [FooMessages] YESNO,
  [Title] TEXT(255),
  [BirthDate] DATETIME,
  [BirthPlace] TEXT(255),
  [PersonalID] TEXT(255),
  [PassportID] TEXT(255),
  [Phone] TEXT(255),
  [Mobil] TEXT(255),
  [EmailMobil] TEXT(255),
  [InsertDocument] TEXT(255),
  [EndingDocument] TEXT(255),
  [City] TEXT(255),
  [Street] TEXT(255),
  [Zip] TEXT(255),
  [Country] TEXT(255),
  [EmployerName] TEXT(255),
  [EmployerPhone] TEXT(255),
  [EmployerPhone2] TEXT(255),
  [Profession] TEXT(255),
  [TariffCode] TEXT(255),
  [Note] MEMO,
  [PayInAdvance] YESNO,
  [MemberTariffCode] TEXT(255),
  [ICO] TEXT(255),
  [DIC] TEXT(255),
  [ParaTariffCode] TEXT(255),
  [ParaPriceListTariffCode] TEXT(255),
  [ParaUsePriceList] YESNO,
  [NoWatchLicences] YESNO,
  [ParachuteTypeID] LONG,
  [TmgToEngLogbook] YESNO,
  [TmgToGldLogbook] YESNO,
  [ImgSignature] MEMO
);

CREATE TABLE tblPeopleLicenceToQualification (
  [PeopleLicenceToQualificationID] COUNTER PRIMARY KEY,
  [PeopleToLicenceTypeID] LONG,
  [QualificationTypeID] LONG,
  [ValidTo] DATETIME,
  [IsTimeRestricted] YESNO,
  [IsRightRestricted] YESNO,
  [IsTimeExpired] YESNO,
  [IsRightsExpired] YESNO,
  [RightValidationResult] MEMO,
  [Note] MEMO,
  [IsWarning] YESNO
);

CREATE TABLE tblPeopleToExpertness (
  [PeopleToExpertnessID] COUNTER PRIMARY KEY,
  [PeopleID] LONG,
  [ExpertnessName] TEXT(255),
  [QualificationTypeID] LONG,
  [ValidTo] DATETIME,
  [IsTimeRestricted] YESNO,
  [IsRightRestricted] YESNO,
  [IsTimeExpired] YESNO,
  [IsRightsExpired] YESNO,
  [RightValidationResult] MEMO,
  [Note] MEMO,
  [IsWarning] YESNO
);

CREATE TABLE tblPeopleToInstrCert (
  [PeopleToInstrCertID] COUNTER PRIMARY KEY,
  [PeopleID] LONG,
  [InstrCertID] LONG
);

CREATE TABLE tblPeopleToLicenceType (
  [PeopleToLicenceTypeID] COUNTER PRIMARY KEY,
  [PeopleID] LONG,
  [LicenceTypeID] LONG,
  [Number] TEXT(255),
  [ValidTo] DATETIME,
  [Note] MEMO,
  [IsWarning] YESNO
);

CREATE TABLE tblPeopleToMembership (
  [PeopleToMembershipID] COUNTER PRIMARY KEY,
  [PeopleID] LONG,
  [MembershipID] LONG
);

CREATE TABLE tblPeopleToTariff (
  [PeopleToTariffID] COUNTER PRIMARY KEY,
  [PeopleID] LONG,
  [AirplaneID] LONG,
  [TariffCode] TEXT(255),
  [PaymentAccountID] LONG,
  [DateLimit] DATETIME
);

CREATE TABLE tblPeopleToUnion (
  [PeopleToUnionID] COUNTER PRIMARY KEY,
  [PeopleID] LONG,
  [UnionName] TEXT(255)
);

CREATE TABLE tblPeopleToWorkDuty (
  [PeopleWorkDutyID] COUNTER PRIMARY KEY,
  [PeopleID] LONG,
  [Year] LONG,
  [VoluntaryHours] CURRENCY,
  [VoluntaryHoursCompleted] CURRENCY,
  [WorkActivityAmountToPay] CURRENCY,
  [WorkActivityAmountToDebt] CURRENCY
);

CREATE TABLE tblPropellerType (
  [PropellerTypeID] COUNTER PRIMARY KEY,
  [Name] TEXT(255),
  [Manufacturer] TEXT(255),
  [Note] MEMO
);

CREATE TABLE tblQualificationType (
  [QualificationTypeID] COUNTER PRIMARY KEY,
  [Name] TEXT(255),
  [IsTimeRestricted] YESNO,
  [IsRightRestricted] YESNO,
  [RightRestrictionDefinition] MEMO,
  [Note] MEMO
);

CREATE TABLE tblRiskCategory (
  [RiskCategoryID] COUNTER PRIMARY KEY,
  [Name] TEXT(255),
  [Description] MEMO
);

CREATE TABLE tblRiskReport (
  [RiskReportID] COUNTER PRIMARY KEY,
  [DocNumber] TEXT(255),
  [DocDate] DATETIME,
  [ReportedBy] TEXT(255),
  [RiskCategoryID] LONG,
  [AirplaneRegistration] TEXT(255),
  [PilotName] TEXT(255),
  [Headline] TEXT(255),
  [Description] MEMO,
  [LockLevel] LONG,
  [RecordCreateDate] DATETIME,
  [RecordCreateBy] TEXT(255),
  [RecordEditDate] DATETIME,
  [RecordEditBy] TEXT(255)
);

CREATE TABLE tblServAccessoriesItems (
  [ServAccessoriesItemsID] COUNTER PRIMARY KEY,
  [Name] TEXT(255),
  [IsDefault] YESNO
);

CREATE TABLE tblServCalendar (
  [ServCalendarID] COUNTER PRIMARY KEY,
  [CalendarID] LONG,
  [Type] LONG,
  [StartDate] DATETIME,
  [EndDate] DATETIME,
  [AllDay] YESNO,
  [Subject] TEXT(255),
  [Location] TEXT(255),
  [Description] MEMO,
  [Status] LONG,
  [Label] LONG,
  [ResourceIDs] MEMO,
  [RecurrenceInfo] MEMO,
  [ReminderInfo] MEMO,
  [ServOrderID] LONG,
  [ServEventID] LONG,
  [Registration] TEXT(255),
  [ServOrderState] LONG,
  [ResourceID] LONG,
  [ApprovalLevelID] LONG,
  [RecordTypeID] LONG,
  [CheckOutWorkerID] LONG,
  [ResponsibleWorkerID] LONG,
  [PlanItemID] LONG,
  [AggregateID] LONG,
  [AirplaneID] LONG,
  [DatePlannedStart] DATETIME,
  [DateStart] DATETIME,
  [DatePlannedFinish] DATETIME,
  [DateFinish] DATETIME,
  [ServPlaceID] LONG,
  [IsExternal] YESNO,
  [CreateWorkerID] LONG,
  [RecordCreateDate] DATETIME,
  [RecordCreateBy] TEXT(255),
  [RecordEditDate] DATETIME,
  [RecordEditBy] TEXT(255)
);

CREATE TABLE tblServCalendarToWorker (
  [ServCalendarToWorkerID] COUNTER PRIMARY KEY,
  [ServCalendarID] LONG,
  [WorkerID] LONG
);

CREATE TABLE tblServJobCard (
  [ServJobCardID] COUNTER PRIMARY KEY,
  [CardNumber] TEXT(255),
  [Description] MEMO,
  [CardDate] DATETIME,
  [IsCanceled] YESNO,
  [AirplaneTypeID] LONG,
  [AirplaneTypeSpec] TEXT(255),
  [Revision] TEXT(255),
  [RevisionDate] DATETIME,
  [WorkerID] TEXT(255),
  [PriceTypeID] LONG,
  [FixedPrice] CURRENCY,
  [HourlyPrice] CURRENCY,
  [RecordCreateDate] DATETIME,
  [RecordCreateBy] TEXT(255),
  [RecordEditDate] DATETIME,
  [RecordEditBy] TEXT(255)
);

CREATE TABLE tblServJobCardItem (
  [ServJobCardItemID] COUNTER PRIMARY KEY,
  [ServJobCardID] LONG,
  [ParentID] LONG,
  [OrderNumber] LONG,
  [OrderPosition] TEXT(255),
  [Name] TEXT(255),
  [Name_EN] TEXT(255),
  [NoReport] YESNO,
  [IsCritical] YESNO,
  [Zone] TEXT(255)
);

CREATE TABLE tblServJobCardItemImg (
  [ServJobCardItemImgID] COUNTER PRIMARY KEY,
  [ServJobCardItemID] LONG,
  [Name] TEXT(255)
);

CREATE TABLE tblServJobCardManual (
  [ServJobCardManualID] COUNTER PRIMARY KEY,
  [ServJobCardID] LONG,
  [ManualName] TEXT(255),
  [ManualNumber] TEXT(255),
  [AircraftModel] TEXT(255),
  [ManualDate] DATETIME,
  [ManualRevision] TEXT(255),
  [ManualRevisionDate] DATETIME,
  [ManualIssue] TEXT(255)
);

CREATE TABLE tblServOrder (
  [ServOrderID] COUNTER PRIMARY KEY,
  [DocNumber] TEXT(255),
  [ExternalDocNumber] TEXT(255),
  [Subject] TEXT(255),
  [ServOrderState] LONG,
  [Registration] TEXT(255),
  [RecordCreateDate] DATETIME,
  [RecordEditDate] DATETIME,
  [RecordCreateBy] TEXT(255),
  [RecordEditBy] TEXT(255),
  [ExternalID] LONG,
  [InvoiceNumber] TEXT(255),
  [ResponsibleWorkerID] LONG,
  [CustomerAccountID] LONG,
  [AddressName] TEXT(255),
  [AddressStreet] TEXT(255),
  [AddressCity] TEXT(255),
  [AddressZIP] TEXT(255),
  [AddressICO] TEXT(255),
  [AddressDIC] TEXT(255),
  [DateTakeover] DATETIME,
  [DatePlannedStart] DATETIME,
  [DateStart] DATETIME,
  [DatePlannedFinish] DATETIME,
  [DateFinish] DATETIME,
  [DatePlannedHandover] DATETIME,
  [DateHandover] DATETIME,
  [DateWarranty] DATETIME,
  [IsLongterm] YESNO,
  [HandoverPerson] TEXT(255),
  [HandoverContact] TEXT(255),
  [HandoverIntPerson] TEXT(255),
  [HandoverHours] LONG,
  [HandoverTOs] LONG,
  [HandoverFuel] TEXT(255),
  [HandoverOil] TEXT(255),
  [TakeoverPerson] TEXT(255),
  [TakeoverContact] TEXT(255),
  [TakeoverIntPerson] TEXT(255),
  [TakeoverHours] LONG,
  [TakeoverTOs] LONG,
  [TakeoverFuel] TEXT(255),
  [TakeoverOil] TEXT(255),
  [AirplaneID] LONG,
  [AirplaneTypeID] LONG,
  [AirplaneTypeSpec] TEXT(255),
  [EngCheckInPerson] TEXT(255),
  [EngCheckInIdleRpm] TEXT(255),
  [EngCheckInIdleOilPress] TEXT(255),
  [EngCheckInIdleFuelPress] TEXT(255),
  [EngCheckInIdleTemp] TEXT(255),
  [EngCheckInIdleMagDrop] TEXT(255),
  [REngCheckInIdleRpm] TEXT(255),
  [REngCheckInIdleOilPress] TEXT(255),
  [REngCheckInIdleFuelPress] TEXT(255),
  [REngCheckInIdleTemp] TEXT(255),
  [REngCheckInIdleMagDrop] TEXT(255),
  [EngCheckInMaxRpm] TEXT(255),
  [EngCheckInMaxOilPress] TEXT(255),
  [EngCheckInMaxFuelPress] TEXT(255),
  [EngCheckInMaxTemp] TEXT(255),
  [EngCheckInMaxMagDrop] TEXT(255),
  [REngCheckInMaxRpm] TEXT(255),
  [REngCheckInMaxOilPress] TEXT(255),
  [REngCheckInMaxFuelPress] TEXT(255),
  [REngCheckInMaxTemp] TEXT(255),
  [REngCheckInMaxMagDrop] TEXT(255),
  [EngCheckOutPerson] TEXT(255),
  [EngCheckOutIdleRpm] TEXT(255),
  [EngCheckOutIdleOilPress] TEXT(255),
  [EngCheckOutIdleFuelPress] TEXT(255),
  [EngCheckOutIdleTemp] TEXT(255),
  [EngCheckOutIdleMagDrop] TEXT(255),
  [REngCheckOutIdleRpm] TEXT(255),
  [REngCheckOutIdleOilPress] TEXT(255),
  [REngCheckOutIdleFuelPress] TEXT(255),
  [REngCheckOutIdleTemp] TEXT(255),
  [REngCheckOutIdleMagDrop] TEXT(255),
  [EngCheckOutMaxRpm] TEXT(255),
  [EngCheckOutMaxOilPress] TEXT(255),
  [EngCheckOutMaxFuelPress] TEXT(255),
  [EngCheckOutMaxTemp] TEXT(255),
  [EngCheckOutMaxMagDrop] TEXT(255),
  [REngCheckOutMaxRpm] TEXT(255),
  [REngCheckOutMaxOilPress] TEXT(255),
  [REngCheckOutMaxFuelPress] TEXT(255),
  [REngCheckOutMaxTemp] TEXT(255),
  [REngCheckOutMaxMagDrop] TEXT(255),
  [EngCheckP1Name] TEXT(255),
  [EngCheckP2Name] TEXT(255),
  [EngCheckInIdleP1] TEXT(255),
  [EngCheckInIdleP2] TEXT(255),
  [EngCheckInMaxP1] TEXT(255),
  [EngCheckInMaxP2] TEXT(255),
  [EngCheckOutIdleP1] TEXT(255),
  [EngCheckOutIdleP2] TEXT(255),
  [EngCheckOutMaxP1] TEXT(255),
  [EngCheckOutMaxP2] TEXT(255),
  [REngCheckInIdleP1] TEXT(255),
  [REngCheckInIdleP2] TEXT(255),
  [REngCheckInMaxP1] TEXT(255),
  [REngCheckInMaxP2] TEXT(255),
  [REngCheckOutIdleP1] TEXT(255),
  [REngCheckOutIdleP2] TEXT(255),
  [REngCheckOutMaxP1] TEXT(255),
  [REngCheckOutMaxP2] TEXT(255),
  [CheckOutWorkerID] LONG,
  [ServPlaceID] LONG,
  [TotalPrice] CURRENCY,
  [LockLevel] LONG
);

CREATE TABLE tblServOrderAccItemsHandover (
  [ServOrderAccItemsHandoverID] COUNTER PRIMARY KEY,
  [ServOrderID] LONG,
  [Name] TEXT(255),
  [Amount] LONG
);

CREATE TABLE tblServOrderAccItemsTakeover (
  [ServOrderAccItemsTakeoverID] COUNTER PRIMARY KEY,
  [ServOrderID] LONG,
  [Name] TEXT(255),
  [Amount] LONG
);

CREATE TABLE tblServOrderApprovingWorker (
  [ServOrderApprovingWorkerID] COUNTER PRIMARY KEY,
  [ServOrderID] LONG,
  [WorkerID] LONG
);

CREATE TABLE tblServOrderNote (
  [ServOrderNoteID] COUNTER PRIMARY KEY,
  [ServOrderID] LONG,
  [Note] MEMO,
  [RecordCreateDate] DATETIME,
  [RecordCreateBy] TEXT(255),
  [RecordEditDate] DATETIME,
  [RecordEditBy] TEXT(255)
);

CREATE TABLE tblServOrderPart (
  [ServOrderPartID] COUNTER PRIMARY KEY,
  [ServOrderWorkItemID] LONG,
  [WorkerID] LONG,
  [UseTime] DATETIME,
  [Name] TEXT(255),
  [UnitPrice] CURRENCY,
  [Unit] TEXT(255),
  [Amount] CURRENCY,
  [TotalPrice] CURRENCY,
  [ExtID] LONG,
  [ExtCode] TEXT(255),
  [ExtStoreID] LONG,
  [ExtIssueDocNum] TEXT(255),
  [Note] MEMO,
  [SN] TEXT(255)
);

CREATE TABLE tblServOrderToPlanItem (
  [ServOrderToPlanItemID] COUNTER PRIMARY KEY,
  [ServOrderID] LONG,
  [ServPlaceID] LONG,
  [StartDate] DATETIME,
  [EndDate] DATETIME,
  [IsDefault] YESNO,
  [ShowInCalendar] YESNO
);

CREATE TABLE tblServOrderToRespWorker (
  [ServOrderToRespWorkerID] COUNTER PRIMARY KEY,
  [ServOrderID] LONG,
  [WorkerID] LONG
);

CREATE TABLE tblServOrderToWorker (
  [ServOrderToWorkerID] COUNTER PRIMARY KEY,
  [ServOrderToPlanItemID] LONG,
  [WorkerID] LONG
);

CREATE TABLE tblServOrderWorkItem (
  [ServOrderWorkItemID] COUNTER PRIMARY KEY,
  [ServOrderID] LONG,
  [OrderNumber] LONG,
  [MntRequirementID] LONG,
  [MntRequirementItemID] LONG,
  [MntRequirementFutureItemID] LONG,
  [MntRequirementDocNumber] TEXT(255),
  [AirplaneToAggregateID] LONG,
  [AggregateActivityID] LONG,
  [AggregateKindID] LONG,
  [Name] TEXT(255),
  [ExecutedByID] LONG,
  [ExecutedTime] DATETIME,
  [InspectedByID] LONG,
  [InspectedTime] DATETIME,
  [InspectedCount] LONG,
  [BasedOnDocument] TEXT(255),
  [OrderedByDocument] TEXT(255),
  [PriceTypeID] LONG,
  [FixedPrice] CURRENCY,
  [HourlyPrice] CURRENCY,
  [TotalPrice] CURRENCY,
  [TotalHours] CURRENCY,
  [JobCardID] LONG,
  [CreateWorkerAccountID] LONG,
  [CreateWorkerTime] DATETIME,
  [IsNA] YESNO,
  [IsCritical] YESNO,
  [IsDeferred] YESNO
);

CREATE TABLE tblServOrderWorkItemImg (
  [ServOrderWorkItemImgID] COUNTER PRIMARY KEY,
  [ServOrderItemID] LONG,
  [CreateBy] TEXT(255),
  [DateCreate] DATETIME,
  [Note] MEMO,
  [ImgName] TEXT(255),
  [WorkerID] LONG
);

CREATE TABLE tblServOrderWorkRecord (
  [ServOrderWorkRecordID] COUNTER PRIMARY KEY,
  [ServOrderWorkItemID] LONG,
  [WorkerID] LONG,
  [TimeFrom] DATETIME,
  [TimeTo] DATETIME,
  [Hours] CURRENCY,
  [IsComplete] YESNO,
  [IsChecked] YESNO,
  [IsNA] YESNO,
  [IsJobCardComplete] YESNO,
  [IsJobCardChecked] YESNO,
  [Note] MEMO,
  [IsOvertime] YESNO
);

CREATE TABLE tblServOrderWorkRecordJobCard (
  [ServOrderWorkRecordJobCardID] COUNTER PRIMARY KEY,
  [ServOrderWorkRecordID] LONG,
  [JobCardID] LONG,
  [JobCardItemID] LONG,
  [Note] MEMO
);

CREATE TABLE tblServPlace (
  [ServPlaceID] COUNTER PRIMARY KEY,
  [Name] TEXT(255),
  [Description] MEMO
);

CREATE TABLE tblServWorker (
  [ServWorkerID] COUNTER PRIMARY KEY,
  [WorkerAccountID] LONG,
  [FunctionName] TEXT(255),
  [CanCheck] YESNO,
  [PWD] TEXT(255),
  [RecordCreateDate] DATETIME,
  [RecordCreateBy] TEXT(255),
  [RecordEditDate] DATETIME,
  [RecordEditBy] TEXT(255)
);

CREATE TABLE tblServWorkerReportSum (
  [ServWorkerReportSumID] COUNTER PRIMARY KEY,
  [Date] DATETIME,
  [Hours] CURRENCY
);

CREATE TABLE tblStatisticsBooks (
  [StatisticsBooksID] COUNTER PRIMARY KEY,
  [Name] TEXT(255),
  [UserID] LONG,
  [ChartType] LONG,
  [UseTimeRange] YESNO,
  [TimeRangeKind] LONG,
  [FloatDateFrom] DATETIME,
  [FloatDateFromYearKind] LONG,
  [FloatDateTo] DATETIME,
  [FloatDateToYearKind] LONG,
  [PreDefTimeRangeID] LONG,
  [DaysBefore] LONG,
  [TimeScale] LONG,
  [InstantFilterString] MEMO,
  [FormLayout] MEMO,
  [EngineBookViewID] LONG,
  [GliderBookViewID] LONG,
  [EngineBookFilter] MEMO,
  [GliderBookFilter] MEMO,
  [UseEngineBook] YESNO,
  [UseGliderBook] YESNO,
  [GroupBy] LONG,
  [AirplanesViewID] LONG,
  [PeopleViewID] LONG,
  [IsBlockTime] YESNO,
  [RecordCreateDate] DATETIME,
  [RecordCreateBy] TEXT(255),
  [RecordEditDate] DATETIME,
  [RecordEditBy] TEXT(255)
);

CREATE TABLE tblStockConsumTax (
  [RecordID] COUNTER PRIMARY KEY,
  [StockSupplyID] LONG,
  [InitialState] CURRENCY,
  [FinalState] CURRENCY,
  [BoughtWithoutConsumTax] CURRENCY,
  [Refueled] CURRENCY,
  [RefueledAeiralWork] CURRENCY,
  [RefueledNoAerialWork] CURRENCY,
  [SoldWithoutConsumTax] CURRENCY,
  [SoldWithConsumTax] CURRENCY,
  [NoAerialWorkRecalc] CURRENCY,
  [ConsumTaxTariff] CURRENCY,
  [ConsumTaxAmount] CURRENCY,
  [RecordCreateDate] DATETIME,
  [RecordCreateBy] TEXT(255),
  [RecordEditDate] DATETIME,
  [RecordEditBy] TEXT(255)
);

CREATE TABLE tblStockConsumTaxAirplaneCoef (
  [RecordID] COUNTER PRIMARY KEY,
  [AirplaneAccountID] LONG,
  [StockSupplyID] LONG,
  [Amount] CURRENCY,
  [Coef] CURRENCY
);

CREATE TABLE tblStockConsumTaxBook (
  [CTRecordID] COUNTER PRIMARY KEY,
  [RecordID] LONG,
  [DocNumber] TEXT(255),
  [FlightDate] DATETIME,
  [AirplaneID] LONG,
  [AirplaneAccountID] LONG,
  [Registration] TEXT(255),
  [Pilot1Name] TEXT(255),
  [Pilot2Name] TEXT(255),
  [FlightType] TEXT(255),
  [ATE] LONG,
  [FuelStockSupplyID] LONG,
  [AvgFuelConsumption] CURRENCY,
  [FuelConsumption] CURRENCY,
  [AirplaneStockSupplyID] LONG,
  [StockSupplyID] LONG,
  [WA] TEXT(255),
  [ATD] DATETIME,
  [ATA] DATETIME,
  [TakeoffPlace] TEXT(255),
  [LandingPlace] TEXT(255)
);

CREATE TABLE tblStockConsumTaxMovement (
  [StockMovementID] COUNTER PRIMARY KEY,
  [MovementKindCode] TEXT(255),
  [DocNumber] TEXT(255),
  [DocDate] DATETIME,
  [StockPlaceID] LONG,
  [TransStockPlaceID] LONG,
  [StockSupplyID] LONG,
  [TariffCode] TEXT(255),
  [IsConsumTax] YESNO,
  [ConsumptionAccountID] LONG,
  [CreditAccountID] LONG,
  [DebitAccountID] LONG,
  [Amount] CURRENCY,
  [IsSale] YESNO,
  [SaleDocNumber] TEXT(255),
  [SaleConsumTax] YESNO,
  [UnitPrice] CURRENCY,
  [TotalPrice] CURRENCY,
  [VATRate] DOUBLE,
  [IsRecordOnly] YESNO,
  [NoInvoice] YESNO,
  [Note] MEMO,
  [IsInvoiceSubject] YESNO,
  [InvoiceID] LONG,
  [InvoiceItemID] LONG,
  [InvoiceNumber] TEXT(255),
  [StockSupplySerialNumberID] LONG,
  [RegistrationNumber] TEXT(255),
  [PartNumber] TEXT(255),
  [SerialNumber] TEXT(255),
  [Norm] TEXT(255),
  [Manufacturer] TEXT(255),
  [ManufacturerNumber] TEXT(255),
  [ExpirationDate] DATETIME,
  [Type] TEXT(255),
  [PurchasePrice] CURRENCY,
  [SellingPrice] CURRENCY,
  [AirplaneID] LONG,
  [AggregateKindID] LONG,
  [AirplaneTypeID] LONG,
  [EngineTypeID] LONG,
  [PropellerTypeID] LONG,
  [SupplierID] LONG,
  [SupplierSEEDID] TEXT(255),
  [TaxExemptDoc] TEXT(255),
  [CustomerID] LONG,
  [HasCustomerSEEDID] YESNO,
  [HasCustomerAWNumber] YESNO,
  [TransporterID] LONG,
  [TransporterICO] TEXT(255),
  [CustomerSEEDID] TEXT(255),
  [CustomerAWNumber] TEXT(255),
  [DeclarantICO] TEXT(255),
  [CustomsOfficeNumber] TEXT(255),
  [ExtInvoiceNumber] TEXT(255),
  [IsLoss] YESNO,
  [ServOrderID] LONG,
  [ServOrderNumber] TEXT(255),
  [ServOrderExtNumber] TEXT(255),
  [RecordCreateDate] DATETIME,
  [RecordCreateBy] TEXT(255),
  [RecordEditDate] DATETIME,
  [RecordEditBy] TEXT(255)
);

CREATE TABLE tblStockMovement (
  [StockMovementID] COUNTER PRIMARY KEY,
  [MovementKindCode] TEXT(255),
  [DocNumber] TEXT(255),
  [DocDate] DATETIME,
  [StockPlaceID] LONG,
  [TransStockPlaceID] LONG,
  [StockSupplyID] LONG,
  [TariffCode] TEXT(255),
  [IsConsumTax] YESNO,
  [ConsumptionAccountID] LONG,
  [CreditAccountID] LONG,
  [DebitAccountID] LONG,
  [Amount] CURRENCY,
  [IsSale] YESNO,
  [SaleDocNumber] TEXT(255),
  [SaleConsumTax] YESNO,
  [UnitPrice] CURRENCY,
  [TotalPrice] CURRENCY,
  [VATRate] DOUBLE,
  [IsRecordOnly] YESNO,
  [NoInvoice] YESNO,
  [Note] MEMO,
  [IsInvoiceSubject] YESNO,
  [InvoiceID] LONG,
  [InvoiceItemID] LONG,
  [InvoiceNumber] TEXT(255),
  [StockSupplySerialNumberID] LONG,
  [RegistrationNumber] TEXT(255),
  [PartNumber] TEXT(255),
  [SerialNumber] TEXT(255),
  [Norm] TEXT(255),
  [Manufacturer] TEXT(255),
  [ManufacturerNumber] TEXT(255),
  [ExpirationDate] DATETIME,
  [Type] TEXT(255),
  [PurchasePrice] CURRENCY,
  [SellingPrice] CURRENCY,
  [AirplaneID] LONG,
  [AggregateKindID] LONG,
  [AirplaneTypeID] LONG,
  [EngineTypeID] LONG,
  [PropellerTypeID] LONG,
  [SupplierID] LONG,
  [SupplierSEEDID] TEXT(255),
  [TaxExemptDoc] TEXT(255),
  [CustomerID] LONG,
  [HasCustomerSEEDID] YESNO,
  [HasCustomerAWNumber] YESNO,
  [TransporterID] LONG,
  [TransporterICO] TEXT(255),
  [CustomerSEEDID] TEXT(255),
  [CustomerAWNumber] TEXT(255),
  [DeclarantICO] TEXT(255),
  [CustomsOfficeNumber] TEXT(255),
  [ExtInvoiceNumber] TEXT(255),
  [IsLoss] YESNO,
  [ServOrderID] LONG,
  [ServOrderNumber] TEXT(255),
  [ServOrderExtNumber] TEXT(255),
  [LockLevel] LONG,
  [RecordCreateDate] DATETIME,
  [RecordCreateBy] TEXT(255),
  [RecordEditDate] DATETIME,
  [RecordEditBy] TEXT(255)
);

CREATE TABLE tblStockPlace (
  [StockPlaceID] COUNTER PRIMARY KEY,
  [PlaceLevel] LONG,
  [StockHouseParentID] LONG,
  [StockDepartmentParentID] LONG,
  [Name] TEXT(255),
  [InsertDate] DATETIME,
  [EndingDate] DATETIME,
  [IsPrimary] YESNO,
  [ConsumptionAccountID] LONG,
  [CreditAccountID] LONG,
  [DebitAccountID] LONG,
  [IsForServ] YESNO,
  [RecordCreateDate] DATETIME,
  [RecordCreateBy] TEXT(255),
  [RecordEditDate] DATETIME,
  [RecordEditBy] TEXT(255)
);

CREATE TABLE tblStockPlaceActivity (
  [StockMovementID] COUNTER PRIMARY KEY,
  [MovementKindCode] TEXT(255),
  [DocNumber] TEXT(255),
  [DocDate] DATETIME,
  [StockPlaceID] LONG,
  [TransStockPlaceID] LONG,
  [StockSupplyID] LONG,
  [IsConsumTax] YESNO,
  [Amount] CURRENCY,
  [IsRecordOnly] YESNO,
  [DebitAccountID] LONG,
  [ConsumptionAccountID] LONG,
  [CreditAccountID] LONG
);

CREATE TABLE tblStockSupply (
  [StockSupplyID] COUNTER PRIMARY KEY,
  [Name] TEXT(255),
  [StockSupplyTypeID] LONG,
  [IsPrimary] YESNO,
  [MeasureUnit] TEXT(255),
  [InsertDate] DATETIME,
  [EndingDate] DATETIME,
  [IsConsumptionTax] YESNO,
  [ConsumptionTaxAmount] CURRENCY,
  [IsSerialNumber] YESNO,
  [RegistrationNumber] TEXT(255),
  [PartNumber] TEXT(255),
  [SerialNumber] TEXT(255),
  [Norm] TEXT(255),
  [Manufacturer] TEXT(255),
  [ManufacturerNumber] TEXT(255),
  [ExpirationDate] DATETIME,
  [Type] TEXT(255),
  [PurchasePrice] CURRENCY,
  [SellingPrice] CURRENCY,
  [AirplaneID] LONG,
  [AggregateKindID] LONG,
  [AirplaneTypeID] LONG,
  [EngineTypeID] LONG,
  [PropellerTypeID] LONG,
  [NomenclatureCode] TEXT(255),
  [RecordCreateDate] DATETIME,
  [RecordCreateBy] TEXT(255),
  [RecordEditDate] DATETIME,
  [RecordEditBy] TEXT(255)
);

CREATE TABLE tblStockSupplyActivity (
  [StockSupplyID] COUNTER PRIMARY KEY,
  [Name] TEXT(255),
  [AmountWithConsumTax] CURRENCY,
  [AmountWithoutConsumTax] CURRENCY,
  [AmountFinalWithConsumTax] CURRENCY,
  [AmountFinalWithoutConsumTax] CURRENCY
);

CREATE TABLE tblStockSupplyAmount (
  [StockSupplyAmountID] COUNTER PRIMARY KEY,
  [StockSupplyID] LONG,
  [StockSupplySerialNumberID] LONG,
  [StockPlaceID] LONG,
  [PeriodCode] TEXT(255),
  [AmountWithConsumTax] CURRENCY,
  [AmountWithoutConsumTax] CURRENCY,
  [IsRecordOnly] YESNO,
  [IsPrimary] YESNO
);

CREATE TABLE tblStockSupplySerialNumber (
  [StockSupplySerialNumberID] COUNTER PRIMARY KEY,
  [StockSupplyID] LONG,
  [RegistrationNumber] TEXT(255),
  [PartNumber] TEXT(255),
  [SerialNumber] TEXT(255),
  [Norm] TEXT(255),
  [Manufacturer] TEXT(255),
  [ManufacturerNumber] TEXT(255),
  [ExpirationDate] DATETIME,
  [Type] TEXT(255),
  [PurchasePrice] CURRENCY,
  [SellingPrice] CURRENCY,
  [AirplaneID] LONG,
  [AggregateKindID] LONG,
  [AirplaneTypeID] LONG,
  [EngineTypeID] LONG,
  [PropellerTypeID] LONG,
  [DateFrom] DATETIME,
  [DateTo] DATETIME
);

CREATE TABLE tblStockSupplyToTariff (
  [StockSupplyToTariffID] COUNTER PRIMARY KEY,
  [TariffCode] TEXT(255),
  [StockSupplyID] LONG,
  [Amount] CURRENCY,
  [IsPrimary] YESNO
);

CREATE TABLE tblStockSupplyType (
  [StockSupplyTypeID] COUNTER PRIMARY KEY,
  [Name] TEXT(255)
);

CREATE TABLE tblStockTariff (
  [Code] TEXT(255) NOT NULL PRIMARY KEY,
  [Name] TEXT(255),
  [VAT] DOUBLE,
  [IsPrimary] YESNO,
  [IsForServ] YESNO
);

CREATE TABLE tblTableConsumTaxMoveRecords (
  [ID] COUNTER PRIMARY KEY,
  [State] LONG,
  [RecordID] LONG,
  [WA] TEXT(255),
  [StockMoveKindCode] TEXT(255),
  [col_01] LONG,
  [col_02] DATETIME,
  [col_03] DATETIME,
  [col_04] TEXT(255),
  [col_05] CURRENCY,
  [col_06] TEXT(255),
  [col_07] TEXT(255),
  [col_08] TEXT(255),
  [col_09] CURRENCY,
  [col_10] TEXT(255),
  [col_11] CURRENCY,
  [col_12] CURRENCY,
  [col_13] TEXT(255),
  [col_14] TEXT(255),
  [col_15] CURRENCY,
  [col_16] TEXT(255),
  [col_17] CURRENCY
);

CREATE TABLE tblTariff (
  [Code] TEXT(255) NOT NULL PRIMARY KEY,
  [Name] TEXT(255),
  [VAT] DOUBLE,
  [ValidFrom] DATETIME,
  [ValidTo] DATETIME,
  [UseFuelCharge] YESNO
);

CREATE TABLE tblTask (
  [TaskID] COUNTER PRIMARY KEY,
  [TaskName] TEXT(255),
  [FlightTagKey] TEXT(255)
);

CREATE TABLE tblTatReminder (
  [TatReminderID] COUNTER PRIMARY KEY,
  [DocNumber] TEXT(255),
  [SendTime] DATETIME,
  [EmailOwner] TEXT(255),
  [EmailOperator] TEXT(255),
  [EmailCamo] TEXT(255),
  [EmailService] TEXT(255),
  [AirplaneID] LONG,
  [TatDate] DATETIME,
  [Subject] TEXT(255),
  [Body] MEMO,
  [IsSent] YESNO,
  [Note] MEMO,
  [RecordCreateDate] DATETIME,
  [RecordCreateBy] TEXT(255),
  [RecordEditDate] DATETIME,
  [RecordEditBy] TEXT(255)
);

CREATE TABLE tblTechnicalLogBook (
  [TechnicalLogBookID] COUNTER PRIMARY KEY,
  [DocNumber] TEXT(255),
  [ExternalDocNumber] TEXT(255),
  [AirplaneID] LONG,
  [FlightDate] DATETIME,
  [Note] MEMO,
  [IsPrimary] YESNO,
  [FooState] LONG,
  [FooID] LONG,
  [FooCreateAccountID] LONG,
  [FooEditDate] DATETIME,
  [SyncDateToFoo] DATETIME,
  [SyncDateFromFoo] DATETIME,
  [IsSynchronized] YESNO,
  [LockLevel] LONG,
  [RecordCreateDate] DATETIME,
  [RecordCreateBy] TEXT(255),
  [RecordEditDate] DATETIME,
  [RecordEditBy] TEXT(255)
);

CREATE TABLE tblTechnicalLogBookCorrectiveAction (
  [TechnicalLogBookCorrectiveActionID] COUNTER PRIMARY KEY,
  [Name] TEXT(255)
);

CREATE TABLE tblTechnicalLogBookDefect (
  [TechnicalLogBookDefectID] COUNTER PRIMARY KEY,
  [TechnicalLogBookID] LONG,
  [LegNumber] LONG,
  [DefectDate] DATETIME,
  [ReportedAccountID] LONG,
  [Description] MEMO,
  [NoDefect] YESNO,
  [CorrectiveAction] MEMO,
  [CorrectedDate] DATETIME,
  [CorrectedAccountID] LONG,
  [CorrectedLicense] TEXT(255),
  [CorrectedDescription] MEMO,
  [CorrectedPlace] TEXT(255),
  [AirplaneID] LONG,
  [RestrictionName] TEXT(255),
  [RestrictionDate] DATETIME,
  [DaysBefore] LONG,
  [RestrictionHours] LONG,
  [HoursBefore] LONG,
  [TotalHours] LONG,
  [HoursInitStateID] LONG,
  [RestrictionTakeoffs] LONG,
  [TakeoffsBefore] LONG,
  [TotalTakeoffs] LONG,
  [TakeoffsInitStateID] LONG,
  [IsExpired] YESNO,
  [IsPrintable] YESNO,
  [IsDone] YESNO,
  [AirplaneAggregateKindID] LONG,
  [AggregateName] TEXT(255),
  [AggregateType] TEXT(255),
  [AggregateSerialNumber] TEXT(255),
  [CyclesRestriction] LONG,
  [CyclesBefore] LONG,
  [CyclesTotal] LONG,
  [CyclesInitialStateID] LONG,
  [MaintenanceSheetNumber] TEXT(255),
  [TachRestriction] CURRENCY,
  [TachBefore] CURRENCY,
  [TachTotal] CURRENCY,
  [TachInitialStateID] LONG,
  [HobbsRestriction] CURRENCY,
  [HobbsBefore] CURRENCY,
  [HobbsTotal] CURRENCY,
  [HobbsInitialStateID] LONG,
  [RinRestriction] CURRENCY,
  [RinBefore] CURRENCY,
  [RinTotal] CURRENCY,
  [RinInitialStateID] LONG,
  [PtcRestriction] CURRENCY,
  [PtcBefore] CURRENCY,
  [PtcTotal] CURRENCY,
  [PtcInitialStateID] LONG,
  [AggregateActivityID] LONG,
  [ManufacturerID] LONG,
  [BasedOnDocument] TEXT(255),
  [OrderedByDocument] TEXT(255),
  [CatalogNumber] TEXT(255),
  [Price] CURRENCY,
  [RequiredHours] CURRENCY,
  [MaintenanceTaskID] LONG,
  [IsMaintenanceTask] YESNO,
  [TimePeriodUnit] LONG,
  [EndOfMonth] YESNO,
  [AggregateDescription] MEMO,
  [RecordEditDate] DATETIME,
  [DateRealization] DATETIME,
  [DatePlan] DATETIME,
  [ShowInCalendar] YESNO,
  [FooID] LONG
);

CREATE TABLE tblTechnicalLogBookLeg (
  [TechnicalLogBookLegID] COUNTER PRIMARY KEY,
  [TechnicalLogBookID] LONG,
  [BookNumber] TEXT(255),
  [Book] TEXT(255),
  [OrderNumber] LONG,
  [PreflightAccountID] LONG,
  [PreflightLicence] TEXT(255),
  [PreflightTime] DATETIME,
  [PreflightNA] YESNO,
  [FuelPlan] CURRENCY,
  [FuelFilled] CURRENCY,
  [FuelDeparture] CURRENCY,
  [FuelArrival] CURRENCY,
  [OilFilledEngine1] CURRENCY,
  [OilFilledEngine2] CURRENCY,
  [OilTotalEngine1] CURRENCY,
  [OilTotalEngine2] CURRENCY,
  [DeicingTime] DATETIME,
  [DeicingFluid] TEXT(255),
  [DeicingRatio] TEXT(255),
  [Note] MEMO,
  [CRSMS] TEXT(255),
  [UnitOil] TEXT(255),
  [UnitFuel] TEXT(255),
  [FooID] LONG,
  [FooState] LONG,
  [FooFlightDate] DATETIME,
  [FooTakeoffPlace] TEXT(255),
  [FooLandingPlace] TEXT(255),
  [FooTakeoffCount] LONG,
  [FooATD] DATETIME,
  [FooATA] DATETIME,
  [FooATE] LONG,
  [FooATDBlock] DATETIME,
  [FooATABlock] DATETIME,
  [FooATEBlock] LONG,
  [FooAcroTime] LONG,
  [FooNightTime] LONG,
  [FooIFRTime] LONG,
  [FooCycles] LONG,
  [FooEngineHours] CURRENCY,
  [FooEngineHoursCounterPrev] CURRENCY,
  [FooEngineHoursCounter] CURRENCY,
  [FooHobbs] CURRENCY,
  [FooHobbsCounterPrev] CURRENCY,
  [FooHobbsCounter] CURRENCY,
  [FooRin] CURRENCY,
  [FooRinCounterPrev] CURRENCY,
  [FooRinCounter] CURRENCY,
  [FooPTC] CURRENCY,
  [FooPTCCounterPrev] CURRENCY,
  [FooPTCCounter] CURRENCY,
  [FooPilot1AccountID] LONG,
  [FooPilot2AccountID] LONG,
  [FooTaskName] TEXT(255)
);

CREATE TABLE tblTrainingFlightRecord (
  [TrainingFlightRecordID] COUNTER PRIMARY KEY,
  [DocNumber] TEXT(255),
  [FlightDate] DATETIME,
  [StaffID] LONG,
  [AirplaneID] LONG,
  [FolderTaskID] LONG,
  [MainBookDocNumber] TEXT(255),
  [IsDual] YESNO,
  [IsSolo] YESNO,
  [IsIFR] YESNO,
  [IsSim] YESNO,
  [FlightTimeSolo] LONG,
  [FlightTimeDual] LONG,
  [FlightTimeIFR] LONG,
  [FlightTimeSim] LONG,
  [LandingCountSolo] LONG,
  [LandingCountDual] LONG,
  [ApproachCount] LONG,
  [ApproachCountSim] LONG,
  [Eval] TEXT(255),
  [EvalDescription] MEMO,
  [NoPreselect] YESNO,
  [TakeoffMethod] TEXT(255),
  [NotClose] YESNO,
  [FooID] LONG,
  [SyncDateToFoo] DATETIME,
  [SyncDateFromFoo] DATETIME,
  [IsSynchronized] YESNO,
  [FooEditDate] DATETIME,
  [RecordCreateDate] DATETIME,
  [RecordCreateBy] TEXT(255),
  [RecordEditDate] DATETIME,
  [RecordEditBy] TEXT(255)
);

CREATE TABLE tblTrainingFlightRecordDeleted (
  [TrainingFlightRecordID] LONG
);

CREATE TABLE tblTrainingFlightSyllabus (
  [TrainingFlightSyllabusID] COUNTER PRIMARY KEY,
  [Name] TEXT(255),
  [Note] MEMO,
  [RecordCreateDate] DATETIME,
  [RecordCreateBy] TEXT(255),
  [RecordEditDate] DATETIME,
  [RecordEditBy] TEXT(255)
);

CREATE TABLE tblTrainingFlightSyllabusTask (
  [TrainingFlightSyllabusTaskID] COUNTER PRIMARY KEY,
  [TrainingFlightSyllabusID] LONG,
  [Name] TEXT(255),
  [Description] MEMO,
  [OrderNumber] LONG,
  [TaskNumber] TEXT(255),
  [FlightTimeSolo] LONG,
  [FlightTimeDual] LONG,
  [FlightTimeIFR] LONG,
  [FlightTimeSim] LONG,
  [LandingCountSolo] LONG,
  [LandingCountDual] LONG,
  [ApproachCount] LONG,
  [ApproachCountSim] LONG,
  [IsGI] YESNO,
  [SimIfrOr] YESNO,
  [TakeoffMethod] TEXT(255)
);

CREATE TABLE tblTrainingFolder (
  [TrainingFolderID] COUNTER PRIMARY KEY,
  [TrainingOrgID] LONG,
  [StudentAccountID] LONG,
  [TrainingKindID] LONG,
  [DateStart] DATETIME,
  [DateEnd] DATETIME,
  [PreselectFolder] YESNO,
  [LockLevel] LONG,
  [FlightSyllabusID] LONG,
  [TheorSyllabusID] LONG,
  [DocNumber] TEXT(255),
  [StaffID_1] LONG,
  [StaffID_2] LONG,
  [StaffID_3] LONG,
  [StaffID_Approve] LONG,
  [Note] MEMO,
  [PreselectTask] YESNO,
  [FlightTimeKind_1] TEXT(255),
  [FlightTime_1] LONG,
  [PICTime_1] LONG,
  [FlightTimeKind_2] TEXT(255),
  [FlightTime_2] LONG,
  [PICTime_2] LONG,
  [FlightTimeKind_3] TEXT(255),
  [FlightTime_3] LONG,
  [PICTime_3] LONG,
  [FlightTimeKind_4] TEXT(255),
  [FlightTime_4] LONG,
  [PICTime_4] LONG,
  [FlightTimeKind_5] TEXT(255),
  [FlightTime_5] LONG,
  [PICTime_5] LONG,
  [FlightTimeKind_6] TEXT(255),
  [FlightTime_6] LONG,
  [PICTime_6] LONG,
  [FlightTimeKind_total] TEXT(255),
  [FlightTime_total] LONG,
  [PICTime_total] LONG,
  [AirplaneTypeID_1] LONG,
  [AirplaneTypeID_2] LONG,
  [AirplaneTypeID_3] LONG,
  [TrainingPlace_1] TEXT(255),
  [TrainingPlace_2] TEXT(255),
  [TrainingPlace_3] TEXT(255),
  [Language_1] TEXT(255),
  [Language_2] TEXT(255),
  [UseBlockTime] YESNO,
  [AllowStudentEdit] YESNO,
  [PhotoImgName] TEXT(255),
  [RecordCreateDate] DATETIME,
  [RecordCreateBy] TEXT(255),
  [RecordEditDate] DATETIME,
  [RecordEditBy] TEXT(255)
);

CREATE TABLE tblTrainingFolderFlightSyllabusTask (
  [TrainingFolderFlightSyllabusTaskID] COUNTER PRIMARY KEY,
  [TrainingFolderID] LONG,
  [OrderNumber] LONG,
  [TaskNumber] TEXT(255),
  [Name] TEXT(255),
  [Description] MEMO,
  [FlightTimeSolo] LONG,
  [FlightTimeDual] LONG,
  [FlightTimeIFR] LONG,
  [FlightTimeSim] LONG,
  [LandingCountSolo] LONG,
  [LandingCountDual] LONG,
  [ApproachCount] LONG,
  [ApproachCountSim] LONG,
  [CompletedFlightTimeSolo] LONG,
  [CompletedFlightTimeDual] LONG,
  [CompletedFlightTimeIFR] LONG,
  [CompletedFlightTimeSim] LONG,
  [CompletedLandingCountSolo] LONG,
  [CompletedLandingCountDual] LONG,
  [CompletedApproachCount] LONG,
  [CompletedApproachCountSim] LONG,
  [OrigFlightSyllabusTaskID] LONG,
  [IsGI] YESNO,
  [NoPreselect] YESNO,
  [SimIfrOr] YESNO,
  [TakeoffMethod] TEXT(255),
  [NotClose] YESNO
);

CREATE TABLE tblTrainingFolderLicense (
  [TrainingFolderLicenseID] COUNTER PRIMARY KEY,
  [TrainingFolderID] LONG,
  [Key] TEXT(255),
  [OrigID] LONG,
  [IsVisible] YESNO
);

CREATE TABLE tblTrainingFolderTheorSyllabusChapter (
  [TrainingFolderTheorSyllabusChapterID] COUNTER PRIMARY KEY,
  [TrainingFolderTheorSyllabusTaskID] LONG,
  [Name] TEXT(255),
  [Description] MEMO,
  [Hours] LONG,
  [CompletedHours] LONG,
  [OrigTheorSyllabusChapterID] LONG,
  [OrderNumber] LONG,
  [IsCompleted] YESNO
);

CREATE TABLE tblTrainingFolderTheorSyllabusSubChapter (
  [TrainingFolderTheorSyllabusSubChapterID] COUNTER PRIMARY KEY,
  [ChapterID] LONG,
  [Name] TEXT(255),
  [Description] MEMO,
  [OrigTheorSyllabusSubChapterID] LONG,
  [OrderNumber] LONG,
  [IsCompleted] YESNO
);

CREATE TABLE tblTrainingFolderTheorSyllabusTask (
  [TrainingFolderTheorSyllabusTaskID] COUNTER PRIMARY KEY,
  [TrainingFolderID] LONG,
  [Name] TEXT(255),
  [Description] MEMO,
  [Hours] LONG,
  [CompletedHours] LONG,
  [HoursPractice] LONG,
  [CompletedHoursPractice] LONG,
  [HoursExam] CURRENCY,
  [CompletedHoursExam] CURRENCY,
  [OrigTheorSyllabusTaskID] LONG,
  [OrderNumber] LONG
);

CREATE TABLE tblTrainingOrg (
  [TrainingOrgID] COUNTER PRIMARY KEY,
  [Name] TEXT(255),
  [RegNumber] TEXT(255),
  [Note] MEMO,
  [RecordCreateDate] DATETIME,
  [RecordCreateBy] TEXT(255),
  [RecordEditDate] DATETIME,
  [RecordEditBy] TEXT(255)
);

CREATE TABLE tblTrainingOrgTrainingKind (
  [TrainingKindID] COUNTER PRIMARY KEY,
  [TrainingOrgID] LONG,
  [TrainingFlightSyllabusID] LONG,
  [TrainingTheorSyllabusID] LONG,
  [Name] TEXT(255),
  [Note] MEMO
);

CREATE TABLE tblTrainingStaff (
  [TrainingStaffID] COUNTER PRIMARY KEY,
  [InstructorAccountID] LONG,
  [TrainingOrgID] LONG,
  [FunctionName] TEXT(255),
  [FlightTimeKind_total] TEXT(255),
  [FlightTime_total] LONG,
  [FITime_total] LONG,
  [FlightTimeKind_1] TEXT(255),
  [FlightTime_1] LONG,
  [FITime_1] LONG,
  [FlightTimeKind_2] TEXT(255),
  [FlightTime_2] LONG,
  [FITime_2] LONG,
  [FlightTimeKind_3] TEXT(255),
  [FlightTime_3] LONG,
  [FITime_3] LONG,
  [FlightTimeKind_4] TEXT(255),
  [FlightTime_4] LONG,
  [FITime_4] LONG,
  [FlightTimeKind_5] TEXT(255),
  [FlightTime_5] LONG,
  [FITime_5] LONG,
  [FlightTimeKind_6] TEXT(255),
  [FlightTime_6] LONG,
  [FITime_6] LONG,
  [RecordCreateDate] DATETIME,
  [RecordCreateBy] TEXT(255),
  [RecordEditDate] DATETIME,
  [RecordEditBy] TEXT(255)
);

CREATE TABLE tblTrainingStaffCheck (
  [TrainingStaffCheckID] COUNTER PRIMARY KEY,
  [TrainingStaffID] LONG,
  [Date] DATETIME,
  [ValidTo] DATETIME,
  [Name] TEXT(255),
  [ExaminerName] TEXT(255)
);

CREATE TABLE tblTrainingStaffCourse (
  [TrainingStaffCourseID] COUNTER PRIMARY KEY,
  [TrainingStaffID] LONG,
  [Date] DATETIME,
  [ValidTo] DATETIME,
  [Name] TEXT(255),
  [ExaminerName] TEXT(255)
);

CREATE TABLE tblTrainingStaffLicense (
  [TrainingStaffLicenseID] COUNTER PRIMARY KEY,
  [TrainingStaffID] LONG,
  [Key] TEXT(255),
  [OrigID] LONG,
  [IsVisible] YESNO
);

CREATE TABLE tblTrainingTheorCourse (
  [TrainingTheorCourseID] COUNTER PRIMARY KEY,
  [Name] TEXT(255),
  [DateStart] DATETIME,
  [DateEnd] DATETIME,
  [Note] MEMO,
  [RecordCreateDate] DATETIME,
  [RecordCreateBy] TEXT(255),
  [RecordEditDate] DATETIME,
  [RecordEditBy] TEXT(255)
);

CREATE TABLE tblTrainingTheorLesson (
  [TrainingTheorLessonID] COUNTER PRIMARY KEY,
  [CourseID] LONG,
  [StaffID] LONG,
  [LessonDate] DATETIME,
  [Hours] LONG,
  [HoursPractice] LONG,
  [HoursExam] CURRENCY,
  [Name] TEXT(255),
  [Note] MEMO,
  [IsHours] YESNO,
  [IsPractice] YESNO,
  [IsExam] YESNO
);

CREATE TABLE tblTrainingTheorLessonChapter (
  [TrainingTheorLessonChapterID] COUNTER PRIMARY KEY,
  [LessonSubjectID] LONG,
  [ChapterID] LONG,
  [ChapterName] TEXT(255)
);

CREATE TABLE tblTrainingTheorLessonFolder (
  [TrainingTheorLessonFolderID] COUNTER PRIMARY KEY,
  [LessonSubjectID] LONG,
  [FolderID] LONG,
  [Note] MEMO
);

CREATE TABLE tblTrainingTheorLessonSubChapter (
  [TrainingTheorLessonSubChapterID] COUNTER PRIMARY KEY,
  [LessonChapterID] LONG,
  [SubChapterID] LONG,
  [SubChapterName] TEXT(255)
);

CREATE TABLE tblTrainingTheorLessonSubject (
  [TrainingTheorLessonSubjectID] COUNTER PRIMARY KEY,
  [LessonID] LONG,
  [SyllabusID] LONG,
  [TaskID] LONG,
  [TaskName] TEXT(255),
  [Note] MEMO
);

CREATE TABLE tblTrainingTheorSyllabus (
  [TrainingTheorSyllabusID] COUNTER PRIMARY KEY,
  [Name] TEXT(255),
  [Note] MEMO,
  [RecordCreateDate] DATETIME,
  [RecordCreateBy] TEXT(255),
  [RecordEditDate] DATETIME,
  [RecordEditBy] TEXT(255)
);

CREATE TABLE tblTrainingTheorSyllabusChapter (
  [TrainingTheorSyllabusChapterID] COUNTER PRIMARY KEY,
  [TrainingTheorSyllabusTaskID] LONG,
  [Name] TEXT(255),
  [Description] MEMO,
  [Hours] LONG,
  [OrderNumber] LONG
);

CREATE TABLE tblTrainingTheorSyllabusSubChapter (
  [TrainingTheorSyllabusSubChapterID] COUNTER PRIMARY KEY,
  [ChapterID] LONG,
  [Name] TEXT(255),
  [Description] MEMO,
  [OrderNumber] LONG
);

CREATE TABLE tblTrainingTheorSyllabusTask (
  [TrainingTheorSyllabusTaskID] COUNTER PRIMARY KEY,
  [TrainingTheorSyllabusID] LONG,
  [Name] TEXT(255),
  [Description] MEMO,
  [OrderNumber] LONG,
  [Hours] LONG,
  [HoursPractice] LONG,
  [HoursExam] CURRENCY
);

CREATE TABLE tblUnion (
  [UnionID] COUNTER PRIMARY KEY,
  [UnionName] TEXT(255)
);

CREATE TABLE tblUnitFuel (
  [UnitFuelID] COUNTER PRIMARY KEY,
  [Code] TEXT(255),
  [Name] TEXT(255),
  [Description] MEMO
);

CREATE TABLE tblUnitOil (
  [UnitOilID] COUNTER PRIMARY KEY,
  [Code] TEXT(255),
  [Name] TEXT(255),
  [Description] MEMO
);

CREATE TABLE tblWBLibrary (
  [WBLibraryID] COUNTER PRIMARY KEY,
  [BalanceDef] MEMO
);

CREATE TABLE tblWorkActivity (
  [RecordID] COUNTER PRIMARY KEY,
  [DocNumber] TEXT(255),
  [ActivityDate] DATETIME,
  [AccountID] LONG,
  [DebetAccountID] LONG,
  [Description] MEMO,
  [PeriodSequence] LONG,
  [Year] LONG,
  [HoursFromDuty] CURRENCY,
  [HoursToPay] CURRENCY,
  [PointsCount] LONG,
  [PointsPerHour] LONG,
  [Note] MEMO,
  [RecordCreateDate] DATETIME,
  [RecordCreateBy] TEXT(255),
  [RecordEditDate] DATETIME,
  [RecordEditBy] TEXT(255)
);

CREATE TABLE tblWorkActivityParam (
  [RecordID] LONG NOT NULL PRIMARY KEY,
  [PeriodLength] LONG,
  [UnitCode] TEXT(255),
  [PointValue] CURRENCY,
  [AvgPointsPerHour] LONG,
  [UnifiedCalculation] YESNO,
  [LastPeriodHours] CURRENCY,
  [ActualPeriodHours] CURRENCY,
  [PayWithDebt] YESNO,
  [DebetHourValue] CURRENCY
);

CREATE TABLE tblWorkActivityPeriod (
  [PeriodID] COUNTER PRIMARY KEY,
  [SequenceNumber] LONG,
  [IsActive] YESNO,
  [IsOpen] YESNO,
  [InternalDocNumber] TEXT(255),
  [UnitCode] TEXT(255),
  [PointValue] CURRENCY,
  [AvgPointsPerHour] LONG,
  [UnifiedCalculation] YESNO,
  [LastPeriodHours] CURRENCY,
  [ActualPeriodHours] CURRENCY,
  [PayWithDebt] YESNO,
  [DebetHourValue] CURRENCY,
  [Year] LONG
);

CREATE TABLE tblWorkActivityPeriodResult (
  [RecordID] COUNTER PRIMARY KEY,
  [AccountID] LONG,
  [PeriodSequence] LONG,
  [VoluntaryDutyPast] CURRENCY,
  [VoluntaryDutyActual] CURRENCY,
  [HoursToDuty] CURRENCY,
  [HoursToPay] CURRENCY,
  [PointsToPay] LONG,
  [AmountToPay] CURRENCY,
  [Year] LONG
);
