/*
 * Wraps one row of a technical log book defect table as typed properties. Each getter reads its
 * column through the base class's GetValue<T>, using the column object held by TypedTable, and
 * each setter assigns through the row indexer, so all state lives in the row itself. Besides
 * identity, leg, defect and correction data, the row carries limit columns grouped per counter: a
 * restriction, a before value, a total and an initial state ID for hours, takeoffs, cycles, tach,
 * hobbs, Rin and Ptc, plus a restriction date with DaysBefore. IsAnyLimitSet folds eight
 * restriction columns into one flag, while the three Periods properties are constants that store
 * nothing.
 */
namespace FO.Module_MainBooks
{
   /// <summary>
   /// Every property depends on TableTechnicalLogBookDefect exposing a matching col field through
   /// TypedTable, so adding or renaming a column means changing both classes together.
   /// </summary>
   public class TechnicalLogBookDefectRow : FO.Data.TypedDataRow<TableTechnicalLogBookDefect>, FO.Module_Accounts.IAirplaneLimit
   {
      #region construction
      ///<summary>
      ///Initializes a new TechnicalLogBookDefectRow instance.
      ///</summary>
      public TechnicalLogBookDefectRow(System.Data.DataRowBuilder bld):base(bld)
      {
      }
      #endregion //construction

      #region primary key
      /// <summary>
      /// This key column is readable and writable like any other column; the class itself places no
      /// guard on changing it.
      /// </summary>
      public int TechnicalLogBookDefectID
      {
         // Every getter in the class uses this GetValue<T> pattern, so how the base class treats a
         // missing value governs all of them at once.
         get { return this.GetValue<System.Int32>(this.TypedTable.colTechnicalLogBookDefectID); }
         // The setter writes into the row's storage, not into a backing field, and nothing is
         // cached, so a later read returns exactly what was assigned.
         set { this[this.TypedTable.colTechnicalLogBookDefectID] = value; }
      }
      #endregion

      #region columns
      /// <summary>
      /// This ID is an int column on the row; the class does not load or check the row it refers
      /// to.
      /// </summary>
      public int TechnicalLogBookID
      {
         get { return this.GetValue<System.Int32>(this.TypedTable.colTechnicalLogBookID);  }
         set { this[this.TypedTable.colTechnicalLogBookID] = value;  }
      }
      
      
      /// <summary>
      /// The leg number is an int; the class places no limit on its range.
      /// </summary>
      public int LegNumber
      {
         get { return this.GetValue<System.Int32>(this.TypedTable.colLegNumber);  }
         set { this[this.TypedTable.colLegNumber] = value;  }
      }
      
      /// <summary>
      /// The defect date is read as a DateTime, unlike the restriction date further down, which
      /// IsAnyLimitSet compares to DateTime.MinValue.
      /// </summary>
      public System.DateTime DefectDate
      {
         get { return this.GetValue<System.DateTime>(this.TypedTable.colDefectDate);  }
         set { this[this.TypedTable.colDefectDate] = value;  }
      }
      
      public int ReportedAccountID
      {
         get { return this.GetValue<System.Int32>(this.TypedTable.colReportedAccountID);  }
         set { this[this.TypedTable.colReportedAccountID] = value;  }
      }
      
      public string Description
      {
         get { return this.GetValue<System.String>(this.TypedTable.colDescription);  }
         set { this[this.TypedTable.colDescription] = value;  }
      }
      
      /// <summary>
      /// NoDefect is a stored flag; the class never compares it with Description or the correction
      /// fields.
      /// </summary>
      public bool NoDefect
      {
         get { return this.GetValue<System.Boolean>(this.TypedTable.colNoDefect);  }
         set { this[this.TypedTable.colNoDefect] = value;  }
      }
      
      /// <summary>
      /// The corrective-action and corrected fields are plain columns, and nothing here requires
      /// them to be filled together.
      /// </summary>
      public string CorrectiveAction
      {
         get { return this.GetValue<System.String>(this.TypedTable.colCorrectiveAction);  }
         set { this[this.TypedTable.colCorrectiveAction] = value;  }
      }
      
      /// <summary>
      /// CorrectedDate is independent of DefectDate; no ordering between the two dates is enforced
      /// here.
      /// </summary>
      public System.DateTime CorrectedDate
      {
         get { return this.GetValue<System.DateTime>(this.TypedTable.colCorrectedDate);  }
         set { this[this.TypedTable.colCorrectedDate] = value;  }
      }
      
      public int CorrectedAccountID
      {
         get { return this.GetValue<System.Int32>(this.TypedTable.colCorrectedAccountID);  }
         set { this[this.TypedTable.colCorrectedAccountID] = value;  }
      }
      
      public string CorrectedLicense
      {
         get { return this.GetValue<System.String>(this.TypedTable.colCorrectedLicense);  }
         set { this[this.TypedTable.colCorrectedLicense] = value;  }
      }
      
      public string CorrectedDescription
      {
         get { return this.GetValue<System.String>(this.TypedTable.colCorrectedDescription);  }
         set { this[this.TypedTable.colCorrectedDescription] = value;  }
      }
      
      public string CorrectedPlace
      {
         get { return this.GetValue<System.String>(this.TypedTable.colCorrectedPlace);  }
         set { this[this.TypedTable.colCorrectedPlace] = value;  }
      }
      #endregion

      #region foreign keys
      /// <summary>
      /// AirplaneID is the only column inside the foreign keys region.
      /// </summary>
      public int AirplaneID
      {
         get { return this.GetValue<System.Int32>(this.TypedTable.colAirplaneID);  }
         set { this[this.TypedTable.colAirplaneID] = value;  }
      }
      #endregion
      
      /// <summary>
      /// IsAnyLimitSet treats DateTime.MinValue as meaning no date limit, so any other value, even
      /// a date already past, counts as a set limit.
      /// </summary>
      public System.DateTime RestrictionDate
      {
         get { return this.GetValue<System.DateTime>(this.TypedTable.colRestrictionDate);  }
         set { this[this.TypedTable.colRestrictionDate] = value;  }
      }
      
      /// <summary>
      /// DaysBefore is not read by IsAnyLimitSet, so setting it alone leaves that flag false.
      /// </summary>
      public int DaysBefore
      {
         get { return this.GetValue<System.Int32>(this.TypedTable.colDaysBefore);  }
         set { this[this.TypedTable.colDaysBefore] = value;  }
      }
      
      /// <summary>
      /// The hours group is named RestrictionHours, HoursBefore, TotalHours and HoursInitStateID,
      /// unlike the later groups' XRestriction, XBefore, XTotal and XInitialStateID pattern, so a
      /// search by one pattern misses it. Its values are whole ints.
      /// </summary>
      public int RestrictionHours
      {
         get { return this.GetValue<System.Int32>(this.TypedTable.colRestrictionHours);  }
         set { this[this.TypedTable.colRestrictionHours] = value;  }
      }
      
      public int HoursBefore
      {
         get { return this.GetValue<System.Int32>(this.TypedTable.colHoursBefore);  }
         set { this[this.TypedTable.colHoursBefore] = value;  }
      }
      
      /// <summary>
      /// Stored as its own column; the class never computes it from HoursBefore or
      /// RestrictionHours.
      /// </summary>
      public int TotalHours
      {
         get { return this.GetValue<System.Int32>(this.TypedTable.colTotalHours);  }
         set { this[this.TypedTable.colTotalHours] = value;  }
      }
      
      public int HoursInitStateID
      {
         get { return this.GetValue<System.Int32>(this.TypedTable.colHoursInitStateID);  }
         set { this[this.TypedTable.colHoursInitStateID] = value;  }
      }
      
      /// <summary>
      /// The takeoffs group holds int counts with the same four-column shape; a nonzero
      /// RestrictionTakeoffs makes IsAnyLimitSet true.
      /// </summary>
      public int RestrictionTakeoffs
      {
         get { return this.GetValue<System.Int32>(this.TypedTable.colRestrictionTakeoffs);  }
         set { this[this.TypedTable.colRestrictionTakeoffs] = value;  }
      }
      
      public int TakeoffsBefore
      {
         get { return this.GetValue<System.Int32>(this.TypedTable.colTakeoffsBefore);  }
         set { this[this.TypedTable.colTakeoffsBefore] = value;  }
      }
      
      public int TotalTakeoffs
      {
         get { return this.GetValue<System.Int32>(this.TypedTable.colTotalTakeoffs);  }
         set { this[this.TypedTable.colTotalTakeoffs] = value;  }
      }
      
      public int TakeoffsInitStateID
      {
         get { return this.GetValue<System.Int32>(this.TypedTable.colTakeoffsInitStateID);  }
         set { this[this.TypedTable.colTakeoffsInitStateID] = value;  }
      }
      
      /// <summary>
      /// IsExpired, IsPrintable and IsDone are stored flags; nothing in this class derives them
      /// from the limit columns.
      /// </summary>
      public bool IsExpired
      {
         get { return this.GetValue<System.Boolean>(this.TypedTable.colIsExpired);  }
         set { this[this.TypedTable.colIsExpired] = value;  }
      }
      
      public bool IsPrintable
      {
         get { return this.GetValue<System.Boolean>(this.TypedTable.colIsPrintable);  }
         set { this[this.TypedTable.colIsPrintable] = value;  }
      }
      
      public bool IsDone
      {
         get { return this.GetValue<System.Boolean>(this.TypedTable.colIsDone);  }
         set { this[this.TypedTable.colIsDone] = value;  }
      }
      
      /// <summary>
      /// This int ID and the Aggregate text columns below are plain stored values, and no lookup
      /// ties them together here.
      /// </summary>
      public int AirplaneAggregateKindID
      {
         get { return this.GetValue<System.Int32>(this.TypedTable.colAirplaneAggregateKindID);  }
         set { this[this.TypedTable.colAirplaneAggregateKindID] = value;  }
      }
      
      public string AggregateName
      {
         get { return this.GetValue<System.String>(this.TypedTable.colAggregateName);  }
         set { this[this.TypedTable.colAggregateName] = value;  }
      }
      
      public string AggregateType
      {
         get { return this.GetValue<System.String>(this.TypedTable.colAggregateType);  }
         set { this[this.TypedTable.colAggregateType] = value;  }
      }
      
      public string AggregateSerialNumber
      {
         get { return this.GetValue<System.String>(this.TypedTable.colAggregateSerialNumber);  }
         set { this[this.TypedTable.colAggregateSerialNumber] = value;  }
      }
      
      /// <summary>
      /// The cycles group is int-valued and uses the Restriction, Before, Total and InitialStateID
      /// naming that the decimal groups below share.
      /// </summary>
      public int CyclesRestriction
      {
         get { return this.GetValue<System.Int32>(this.TypedTable.colCyclesRestriction);  }
         set { this[this.TypedTable.colCyclesRestriction] = value;  }
      }
      
      public int CyclesBefore
      {
         get { return this.GetValue<System.Int32>(this.TypedTable.colCyclesBefore);  }
         set { this[this.TypedTable.colCyclesBefore] = value;  }
      }
      
      public int CyclesTotal
      {
         get { return this.GetValue<System.Int32>(this.TypedTable.colCyclesTotal);  }
         set { this[this.TypedTable.colCyclesTotal] = value;  }
      }
      
      public int CyclesInitialStateID
      {
         get { return this.GetValue<System.Int32>(this.TypedTable.colCyclesInitialStateID);  }
         set { this[this.TypedTable.colCyclesInitialStateID] = value;  }
      }
      
      public string MaintenanceSheetNumber
      {
         get { return this.GetValue<System.String>(this.TypedTable.colMaintenanceSheetNumber);  }
         set { this[this.TypedTable.colMaintenanceSheetNumber] = value;  }
      }
      
      /// <summary>
      /// Tach, Hobbs, Rin and Ptc are decimal, unlike hours, takeoffs and cycles, so only these
      /// four groups can hold fractional limits such as 12.5.
      /// </summary>
      public decimal TachRestriction
      {
         get { return this.GetValue<System.Decimal>(this.TypedTable.colTachRestriction);  }
         set { this[this.TypedTable.colTachRestriction] = value;  }
      }
      
      public decimal TachBefore
      {
         get { return this.GetValue<System.Decimal>(this.TypedTable.colTachBefore);  }
         set { this[this.TypedTable.colTachBefore] = value;  }
      }
      
      public decimal TachTotal
      {
         get { return this.GetValue<System.Decimal>(this.TypedTable.colTachTotal);  }
         set { this[this.TypedTable.colTachTotal] = value;  }
      }
      
      /// <summary>
      /// Each group's InitialStateID is an int column kept apart from its totals; the class does
      /// not interpret it.
      /// </summary>
      public int TachInitialStateID
      {
         get { return this.GetValue<System.Int32>(this.TypedTable.colTachInitialStateID);  }
         set { this[this.TypedTable.colTachInitialStateID] = value;  }
      }
      
      /// <summary>
      /// The Hobbs group has the same shape as Tach; a HobbsRestriction of 0.0m counts as unset.
      /// </summary>
      public decimal HobbsRestriction
      {
         get { return this.GetValue<System.Decimal>(this.TypedTable.colHobbsRestriction);  }
         set { this[this.TypedTable.colHobbsRestriction] = value;  }
      }
      
      public decimal HobbsBefore
      {
         get { return this.GetValue<System.Decimal>(this.TypedTable.colHobbsBefore);  }
         set { this[this.TypedTable.colHobbsBefore] = value;  }
      }
      
      public decimal HobbsTotal
      {
         get { return this.GetValue<System.Decimal>(this.TypedTable.colHobbsTotal);  }
         set { this[this.TypedTable.colHobbsTotal] = value;  }
      }
      
      public int HobbsInitialStateID
      {
         get { return this.GetValue<System.Int32>(this.TypedTable.colHobbsInitialStateID);  }
         set { this[this.TypedTable.colHobbsInitialStateID] = value;  }
      }
      
      /// <summary>
      /// The Rin group follows the same shape; only RinRestriction feeds IsAnyLimitSet.
      /// </summary>
      public decimal RinRestriction
      {
         get { return this.GetValue<System.Decimal>(this.TypedTable.colRinRestriction);  }
         set { this[this.TypedTable.colRinRestriction] = value;  }
      }
      
      public decimal RinBefore
      {
         get { return this.GetValue<System.Decimal>(this.TypedTable.colRinBefore);  }
         set { this[this.TypedTable.colRinBefore] = value;  }
      }
      
      public decimal RinTotal
      {
         get { return this.GetValue<System.Decimal>(this.TypedTable.colRinTotal);  }
         set { this[this.TypedTable.colRinTotal] = value;  }
      }
      
      public int RinInitialStateID
      {
         get { return this.GetValue<System.Int32>(this.TypedTable.colRinInitialStateID);  }
         set { this[this.TypedTable.colRinInitialStateID] = value;  }
      }
      
      /// <summary>
      /// The Ptc group follows the same shape; PtcBefore and PtcTotal are not read by
      /// IsAnyLimitSet.
      /// </summary>
      public decimal PtcRestriction
      {
         get { return this.GetValue<System.Decimal>(this.TypedTable.colPtcRestriction);  }
         set { this[this.TypedTable.colPtcRestriction] = value;  }
      }
      
      public decimal PtcBefore
      {
         get { return this.GetValue<System.Decimal>(this.TypedTable.colPtcBefore);  }
         set { this[this.TypedTable.colPtcBefore] = value;  }
      }
      
      public decimal PtcTotal
      {
         get { return this.GetValue<System.Decimal>(this.TypedTable.colPtcTotal);  }
         set { this[this.TypedTable.colPtcTotal] = value;  }
      }
      
      public int PtcInitialStateID
      {
         get { return this.GetValue<System.Int32>(this.TypedTable.colPtcInitialStateID);  }
         set { this[this.TypedTable.colPtcInitialStateID] = value;  }
      }
      
      public int AggregateActivityID
      {
         get { return this.GetValue<System.Int32>(this.TypedTable.colAggregateActivityID);  }
         set { this[this.TypedTable.colAggregateActivityID] = value;  }
      }
      
      public int ManufacturerID
      {
         get { return this.GetValue<System.Int32>(this.TypedTable.colManufacturerID);  }
         set { this[this.TypedTable.colManufacturerID] = value;  }
      }
      
      public string BasedOnDocument
      {
         get { return this.GetValue<System.String>(this.TypedTable.colBasedOnDocument);  }
         set { this[this.TypedTable.colBasedOnDocument] = value;  }
      }
      
      public string OrderedByDocument
      {
         get { return this.GetValue<System.String>(this.TypedTable.colOrderedByDocument);  }
         set { this[this.TypedTable.colOrderedByDocument] = value;  }
      }
      
      public string CatalogNumber
      {
         get { return this.GetValue<System.String>(this.TypedTable.colCatalogNumber);  }
         set { this[this.TypedTable.colCatalogNumber] = value;  }
      }
      
      /// <summary>
      /// Price is a decimal column with no range check here, so zero and negative amounts are
      /// accepted.
      /// </summary>
      public decimal Price
      {
         get { return this.GetValue<System.Decimal>(this.TypedTable.colPrice);  }
         set { this[this.TypedTable.colPrice] = value;  }
      }
      
      /// <summary>
      /// RequiredHours is decimal even though the hours limit group above is int, so a fractional
      /// RequiredHours cannot be copied into RestrictionHours without conversion.
      /// </summary>
      public decimal RequiredHours
      {
         get { return this.GetValue<System.Decimal>(this.TypedTable.colRequiredHours);  }
         set { this[this.TypedTable.colRequiredHours] = value;  }
      }
      
      public int MaintenanceTaskID
      {
         get { return this.GetValue<System.Int32>(this.TypedTable.colMaintenanceTaskID);  }
         set { this[this.TypedTable.colMaintenanceTaskID] = value;  }
      }
      
      /// <summary>
      /// IsMaintenanceTask is stored next to MaintenanceTaskID, but the class never checks one
      /// against the other.
      /// </summary>
      public bool IsMaintenanceTask
      {
         get { return this.GetValue<System.Boolean>(this.TypedTable.colIsMaintenanceTask);  }
         set { this[this.TypedTable.colIsMaintenanceTask] = value;  }
      }
      
      /// <summary>
      /// TimePeriodUnit is a raw int column and no mapping of its values appears here.
      /// </summary>
      public int TimePeriodUnit
      {
         get { return this.GetValue<System.Int32>(this.TypedTable.colTimePeriodUnit);  }
         set { this[this.TypedTable.colTimePeriodUnit] = value;  }
      }
      
      public bool EndOfMonth
      {
         get { return this.GetValue<System.Boolean>(this.TypedTable.colEndOfMonth);  }
         set { this[this.TypedTable.colEndOfMonth] = value;  }
      }
      
      public string AggregateDescription
      {
         get { return this.GetValue<System.String>(this.TypedTable.colAggregateDescription);  }
         set { this[this.TypedTable.colAggregateDescription] = value;  }
      }

      #region business properties

      /// <summary>
      /// These three properties have no column behind them: each getter returns 0 and each setter
      /// discards its value, so writing 5 to PeriodsRestriction and reading it back gives 0.
      /// </summary>
      public int PeriodsBefore { get { return 0; } set { } }
      public int PeriodsRestriction { get { return 0; } set { } }
      public int PeriodsTotal { get { return 0; } set { } }
      /// <summary>
      /// Only the restriction side of each group is tested; Before, Total and InitialStateID
      /// columns, DaysBefore and the Periods properties never affect the result.
      /// </summary>
      public bool IsAnyLimitSet
      {
         get
         {
            // The date counts as set unless it equals DateTime.MinValue, and every other term
            // counts as set when nonzero, so negative values count too. Decimal equality compares
            // numeric value, so 0.00m counts as unset. Example: MinValue date and all zeros give
            // false; setting only HobbsRestriction to 12.5m gives true.
            return RestrictionDate != System.DateTime.MinValue
                || RestrictionHours != 0
                || RestrictionTakeoffs != 0
                || CyclesRestriction != 0
                || TachRestriction != 0.0m
                || HobbsRestriction != 0.0m
                || RinRestriction != 0.0m
                || PtcRestriction != 0.0m;
         }
      }

      #endregion //business properties
   }
}
