using System;
using System.Linq;
namespace FO.Gen {
  /// <summary>
  /// Helper class to compute total price for a flight.
  /// Is has many properties to set the value to compute.
  /// Finally, calling Compute function evaluates all set properties to result.
  /// Class logic has been retrieved from GenFlight class
  /// </summary>
  public class FlightPriceComputer
  {
    #region properties
    // Following properties should be set before calling Compute function

    /// <summary>
    /// Total flight duration in minutes
    /// Input value
    /// </summary>
    public decimal FlightTime { get; set; }

    /// <summary>
    /// A partof flightTime in round CTR. Minutes
    /// Input value
    /// </summary>
    public decimal MinutesInCTR { get; set; }

    /// <summary>
    /// EngineHours value. Input value
    /// </summary>
    public decimal EngineHours { get; set; }
    /// <summary>
    /// Hobbs value. Input value
    /// </summary>
    public decimal Hobbs { get; set; }
    /// <summary>
    /// StartCount value. Input value
    /// </summary>
    public int StartCount { get; set; }
    /// <summary>
    /// FullStopCount value. Input value
    /// </summary>
    public int FullStopCount { get; set; }
    /// <summary>
    /// TouchAndGoCount value. Input value
    /// </summary>
    public int TouchAndGoCount { get; set; }
    /// <summary>
    /// LowPassCount value. Input value
    /// </summary>
    public int LowPassCount { get; set; }
    /// <summary>
    /// PerHour value. Input value
    /// </summary>
    public decimal PerHour { get; set; }
    /// <summary>
    /// FuelChargePerHour value. Input value
    /// </summary>
    public decimal FuelChargePerHour { get; set; }
    /// <summary>
    /// PerStart value. Input value
    /// </summary>
    public decimal PerStart { get; set; }
    /// <summary>
    /// Per winch value. Input value
    /// </summary>
    public decimal PerWinch { get; set; }
    /// <summary>
    /// Per engine air hour value. Input value
    /// </summary>
    public decimal PerEngineHour { get; set; }
    /// <summary>
    /// Per Hobbs hour value. Input value
    /// </summary>
    public decimal PerHobbs { get; set; }
    /// <summary>
    /// PricePilotPerHour value. Input value
    /// </summary>
    public decimal PerPilotHour { get; set; }
    /// <summary>
    /// Piloto price per start value. Input value
    /// </summary>
    public decimal PerPilotStart { get; set; }
    /// <summary>
    /// PricePilot2PerHour value. Input value
    /// </summary>
    public decimal PerPilot2Hour { get; set; }
    /// <summary>
    /// Piloto price per start value. Input value
    /// </summary>
    public decimal PerPilot2Start { get; set; }
    /// <summary>
    /// Per instructor hour
    /// </summary>
    public decimal PerInstructorHour { get; set; }
    /// <summary>
    /// Per instructor start
    /// </summary>
    public decimal PerInstructorStart { get; set; }
    /// <summary>
    /// Examinator flight on general flight
    /// </summary>
    public decimal PerExaminatorFlight { get; set; }
    /// <summary>
    /// Para drop reward per start
    /// </summary>
    public decimal ParaDropRewardPerStart { get; set; }
    /// <summary>
    /// Tow reward per start
    /// </summary>
    public decimal TowRewardPerStart { get; set; }
    /// <summary>
    /// PerMinuteInCTR value
    /// Input value
    /// </summary>
    public decimal PerMinuteInCTR { get; set; }
    /// <summary>
    /// FullStopPrice value. Input value
    /// </summary>
    public decimal PerFullStop { get; set; }
    /// <summary>
    /// TouchAndGoPrice value. Input value
    /// </summary>
    public decimal PerTouchAndGo { get; set; }
    /// <summary>
    /// LowPassPrice value. Input value
    /// </summary>
    public decimal PerLowPass { get; set; }


    /// <summary>
    /// Instructor percent of flight price. Input value
    /// </summary>
    public decimal TariffPercentInstructor { get; set; }
    /// <summary>
    /// Pilot percent of flight price. Input value
    /// </summary>
    public decimal TariffPercentPilot { get; set; }
    /// <summary>
    /// Pilot 2 percent of flight price. Input value
    /// </summary>
    public decimal TariffPercentPilot2 { get; set; }
    /// <summary>
    /// Tow percent of flight price. Input value
    /// </summary>
    public decimal TariffPercentTow { get; set; }
    /// <summary>
    /// Drop parachuter percent of flight price. Input value
    /// </summary>
    public decimal TariffPercentDrop { get; set; }
    /// <summary>
    /// Output result as Pilot1 value
    /// </summary>
    public decimal PilotPriceShare { get; set; }
    /// <summary>
    /// Pilot2 share on price. Ouput result
    /// </summary>
    public decimal Pilot2PriceShare { get; set; }
    /// <summary>
    /// Instructor share on price. Ouput result
    /// </summary>
    public decimal InstructorPriceShare { get; set; }
    /// <summary>
    /// Tow share on price. Ouput result
    /// </summary>
    public decimal TowPriceShare { get; set; }
    /// <summary>
    /// Drop Paraschute share on price. Ouput result
    /// </summary>
    public decimal ParaDropPriceShare { get; set; }
    /// <summary>
    /// Rest of pilot reward based on rounding.
    /// </summary>
    public decimal PilotRewardRest { get; set; }
    /// <summary>
    /// Operational common item
    /// </summary>
    public decimal OperationalCommonItem { get; set; }
    /// <summary>
    /// Instructor is paid for solo student
    /// </summary>
    public bool PayInstructorForSolo { get; set; }
    #endregion
    #region computed variables
    #region price variables
    /// <summary>
    /// Backing fields for the computed prices. Compute assigns all of them except _paraDropPrice
    /// and _towPrice, which ComputeParaDrop and ComputeTow zero themselves before filling.
    /// </summary>
    private decimal _totalPrice;
    private decimal _instructorPrice;
    private decimal _flightPrice;
    private decimal _winchPrice;
    private decimal _paraDropPrice;
    private decimal _towPrice;
    private decimal _operationalFeePrice;
    private decimal _pilotPrice;
    private decimal _pilot2Price;
    private decimal _fuelChargePrice;
    #endregion
    /// <summary>
    /// Total computed price
    /// </summary>
    public decimal TotalPrice {
      get { return _totalPrice; }
    }
    /// <summary>
    /// Computed price on Pilot 1
    /// </summary>
    public decimal PilotPrice {
      get { return _pilotPrice; }
    }
    /// <summary>
    /// Computed price on pilot 2
    /// </summary>
    public decimal Pilot2Price {
      get { return _pilot2Price; }
    }
    /// <summary>
    /// Computed price on instructor
    /// </summary>
    public decimal InstructorPrice {
      get { return _instructorPrice; }
    }
    /// <summary>
    /// Total computed flight price
    /// </summary>
    public decimal FlightPrice {
      get { return _flightPrice; }
    }
    /// <summary>
    /// Computed price on winch
    /// </summary>
    public decimal WinchPrice {
      get { return _winchPrice; }
    }
    /// <summary>
    /// Computed price on paraglider pilot
    /// </summary>
    /// <remarks>No part of this price goes to our club</remarks>
    public decimal ParaDropPrice {
      get { return _paraDropPrice; }
    }
    /// <summary>
    /// Computed price on tow
    /// </summary>
    public decimal TowPrice {
      get { return _towPrice; }
    }
    /// <summary>
    /// Computed price on operational fee
    /// </summary>
    public decimal OperationalFeePrice {
      get { return _operationalFeePrice; }
    }
    /// <summary>
    /// Computer fuel charge price for this flight
    /// </summary>
    public decimal FuelChargePrice {
      get { return _fuelChargePrice; }
    }
    #endregion
    #region public functions
    /// <summary>
    /// Sets default values to all properties
    /// </summary>
    public void Reset() {
      // Input properties
      FlightTime = 0;
      EngineHours = 0;
      Hobbs = 0;
      StartCount = 0;
      PerHour = 0;
      FuelChargePerHour = 0;
      PerStart = 0;
      PerWinch = 0;
      PerEngineHour = 0;
      PerHobbs = 0;
      PerInstructorHour = 0;
      PerInstructorStart = 0;
      PerExaminatorFlight = 0;
      ParaDropRewardPerStart = 0;
      TowRewardPerStart = 0;
      FullStopCount = 0;
      TouchAndGoCount = 0;
      LowPassCount = 0;
      MinutesInCTR = 0;
      PerMinuteInCTR = 0;
      PerFullStop = 0;
      PerTouchAndGo = 0;
      PerLowPass = 0;
      OperationalCommonItem = 0;
      PerPilotHour = 0;
      PerPilotStart = 0;
      PerPilot2Hour = 0;
      PerPilot2Start = 0;
      // Tariff percents default to 1, a multiplier of one, so an unset percent gives each party
      // its whole price as share and no rest.
      TariffPercentInstructor = 1;
      TariffPercentPilot = 1;
      TariffPercentPilot2 = 1;
      TariffPercentTow = 1;
      TariffPercentDrop = 1;
      PilotPriceShare = 0;
      Pilot2PriceShare = 0;
      InstructorPriceShare = 0;
      TowPriceShare = 0;
      ParaDropPriceShare = 0;
      PilotRewardRest = 0;
      // Ouput result
      _totalPrice =0;
      _pilotPrice = 0;
      _pilot2Price = 0;
      _instructorPrice = 0;
      _flightPrice = 0;
      _winchPrice = 0;
      _operationalFeePrice = 0;
      _fuelChargePrice = 0;
    }
    /// <summary>
    /// Computes final price based on a set of properties.
    /// During calculation there are rounding adjustments applied.
    /// </summary>
    public void Compute() {
      // Price for whole flight
      decimal clubFlightPrice = 0;
      // Price for number of starts
      decimal clubTakeOffPrice = 0;
      // Each club part stays zero when its count or tariff is zero, so a missing tariff adds
      // nothing instead of failing.
      decimal clubEngineHoursPrice = 0;
      decimal clubHobbsPrice = 0;
      decimal winchTakeOffPrice = 0;
      // Compute club share
      if (FlightTime > 0 && PerHour != 0) {
        decimal flightTimeHr = TimeConvertor.TotalMinutesToHours(this.FlightTime);
        clubFlightPrice = flightTimeHr * this.PerHour;
        clubFlightPrice = RoundAmountForFlightTime(clubFlightPrice);
      }
      // Now we have the club price for the flight time
      if (this.StartCount > 0 && this.PerStart != 0) {
        clubTakeOffPrice = this.StartCount * this.PerStart;
        clubTakeOffPrice=RoundAmountForTakeoffCount(clubTakeOffPrice);
      }
      // Price for Engine hours(when enabled)
      if (this.EngineHours > 0 && this.PerEngineHour != 0) {
        clubEngineHoursPrice = this.EngineHours * this.PerEngineHour;
        clubEngineHoursPrice = RoundAmountForFlightTime(clubEngineHoursPrice);
      }
      // Price for Hobbs hours
      if (this.Hobbs > 0 && this.PerHobbs != 0) {
        clubHobbsPrice = this.Hobbs * this.PerHobbs;
        clubHobbsPrice = RoundAmountForFlightTime(clubHobbsPrice);
      }
      // Price for winch start(when staring from winch)
      if (this.StartCount > 0 && PerWinch != 0 && FlightTime != 0) {
        // Winch is charged only when flight time is nonzero, unlike the plain take-off price, so a
        // record with starts but no time gets no winch price.
        winchTakeOffPrice = this.StartCount * this.PerWinch;
        winchTakeOffPrice = RoundAmountForTakeoffCount(winchTakeOffPrice);
      }
      // Pilot1
      ComputePilot(PerPilotHour,PerPilotStart,p=>_pilotPrice=p);
      // Pilot 2 (under instructor control)
      ComputePilot(PerPilot2Hour,PerPilot2Start,p=>_pilot2Price=p);
      // Instructor
      ComputeInstructor();
      // ParaDrop
      ComputeParaDrop();
      // Tow
      ComputeTow();
      // OperationalFeeItem
      ComputeOperationalFeePrice();
      // Pilot share
      ComputePilotShares();
      // Fuel charge
      ComputeFuelCharge();
      // Sum everyting togeter
      _totalPrice = clubFlightPrice + clubTakeOffPrice + clubEngineHoursPrice
        + clubHobbsPrice+_pilotPrice+_pilot2Price+winchTakeOffPrice+_instructorPrice+
        _towPrice+_paraDropPrice+_operationalFeePrice+_fuelChargePrice;
      // Every partial amount is rounded on its own before the sum and the sum is rounded again, so
      // the total equals the sum of the rounded parts rather than the rounded sum of raw amounts.
      _totalPrice = RoundAmountForTotalTime(_totalPrice);
      // Total flight price
      _flightPrice = clubFlightPrice + clubTakeOffPrice + clubEngineHoursPrice
        + clubHobbsPrice +_fuelChargePrice;
      _flightPrice = RoundAmountForTotalTime(_flightPrice);
      // Winch
      _winchPrice = RoundAmountForTotalTime(winchTakeOffPrice);
    }
    /// <summary>
    /// Fuel is charged per flight hour, not per engine or Hobbs hour. When either input is zero the
    /// fuel charge is zero.
    /// </summary>
    public void ComputeFuelCharge() {
      _fuelChargePrice = 0;
      if (FlightTime != 0 && FuelChargePerHour != 0) {
        decimal flightTimeHr = TimeConvertor.TotalMinutesToHours(FlightTime);
        this._fuelChargePrice = flightTimeHr * FuelChargePerHour;
        _fuelChargePrice=RoundAmountForFlightTime(_fuelChargePrice);
      }
    }
    /// <summary>
    /// Compute instructor price based on set properties
    /// </summary>
    public void ComputeInstructor() {
      decimal clubFlightTimeInstructor = 0;
      decimal clubStartInstructor = 0;
      // Hours come from FlightTime converted from minutes. For example, 90 minutes at 20 per hour
      // gives 1.5 * 20 = 30 before rounding.
      if (FlightTime != 0 && PerInstructorHour != 0) {
        decimal flightTimeHr = TimeConvertor.TotalMinutesToHours(FlightTime);
        clubFlightTimeInstructor = flightTimeHr * PerInstructorHour;
        clubFlightTimeInstructor = RoundAmountForFlightTime(clubFlightTimeInstructor);
      }
      if (StartCount != 0 && PerInstructorStart !=0) {
        clubStartInstructor = StartCount * PerInstructorStart;
        clubStartInstructor=RoundAmountForTakeoffCount(clubStartInstructor);
      }
      // The instructor can get a bonus price for examination
      // In most clubs there is a fixed tariff per examination
      _instructorPrice = 
        clubFlightTimeInstructor + clubStartInstructor+PerExaminatorFlight;
      _instructorPrice = RoundAmountForTotalTime(_instructorPrice);
    }
    /// <summary>
    /// Compute pilto or pilot2 price
    /// </summary>
    /// <param name="perHour"></param>
    /// <param name="perStart"></param>
    /// <param name="assignProc"></param>
    public void ComputePilot(decimal perHour,decimal perStart,
      Action<decimal> assignProc) 
    {
      decimal clubFlightTimePilot = 0;
      decimal clubStartPilot = 0;
      if (FlightTime != 0 && perHour != 0) {
        decimal flightTimeHr = TimeConvertor.TotalMinutesToHours(FlightTime);
        clubFlightTimePilot = flightTimeHr * perHour;
        clubFlightTimePilot = RoundAmountForFlightTime(clubFlightTimePilot);
      }
      if (StartCount != 0 && perStart !=0) {
        clubStartPilot = StartCount * perStart;
        clubStartPilot=RoundAmountForTakeoffCount(clubStartPilot);
      }
      decimal price = clubFlightTimePilot + clubStartPilot;
      price = RoundAmountForTotalTime(price);
      assignProc(price);
    }
    /// <summary>
    /// Compute paradrop reward
    /// </summary>
    public void ComputeParaDrop() {
      _paraDropPrice = 0;
      if (StartCount != 0 && ParaDropRewardPerStart != 0) {
        _paraDropPrice = StartCount * ParaDropRewardPerStart;
        _paraDropPrice = RoundAmountForTotalTime(_paraDropPrice);
      }
    }
    /// <summary>
    /// Compute tow reward
    /// </summary>
    public void ComputeTow() {
      _towPrice = 0;
      if (StartCount != 0 && TowRewardPerStart != 0) {
        _towPrice = StartCount * TowRewardPerStart;
        _towPrice=RoundAmountForTotalTime(_towPrice);
      }
    }
    public void ComputeOperationalFeePrice() {
      decimal resultPrice = 0;
      // CTR is charged per minute, not per hour, so MinutesInCTR is multiplied directly without
      // conversion.
      decimal clubRoundCTR = RoundAmountForFlightTime(MinutesInCTR * PerMinuteInCTR);
      decimal clubFullStop = RoundAmountForFlightTime(FullStopCount * PerFullStop);
      decimal clubTouchAndGo = RoundAmountForFlightTime(TouchAndGoCount * PerTouchAndGo);
      decimal clubLowPass = RoundAmountForFlightTime(LowPassCount * PerLowPass);
      // OperationalCommonItem is a fixed amount added unrounded; only the final sum is rounded.
      resultPrice = clubRoundCTR + clubFullStop + clubTouchAndGo + clubLowPass+OperationalCommonItem;
      _operationalFeePrice = RoundAmountForTotalTime(resultPrice);
    }

    public void ComputePilotShares() {
      // One accumulator collects the rounding rest of all five shares, not only pilot 2's, and
      // ends in PilotRewardRest.
      decimal aRoundPilot2Rest = 0;
      PilotPriceShare = ComputeShare(PilotPrice, TariffPercentPilot, ref aRoundPilot2Rest);
      Pilot2PriceShare = ComputeShare(Pilot2Price, TariffPercentPilot2, ref aRoundPilot2Rest);
      InstructorPriceShare = ComputeShare(InstructorPrice, TariffPercentInstructor, ref aRoundPilot2Rest);
      TowPriceShare = ComputeShare(TowPrice, TariffPercentTow, ref aRoundPilot2Rest);
      ParaDropPriceShare = ComputeShare(ParaDropPrice, TariffPercentDrop, ref aRoundPilot2Rest);
      PilotRewardRest = aRoundPilot2Rest;
    }

    public decimal ComputeShare(decimal price,decimal percent,ref decimal totalRest) {
      // The share is price times percent, rounded. What stays with the price goes to totalRest.
      // For example, price 100 at 0.33 gives share 33 and adds 67 to the rest.
      decimal shareFloor = RoundAmountForFlightTime(price * percent);
      decimal rest = price - shareFloor;
      totalRest = totalRest + rest;
      return shareFloor;
    }

    public static decimal ComputeShareForTest(decimal price,decimal percent) {
      // Always rounds to 2 decimals, independent of the configured rounding kind, unlike
      // ComputeShare.
      FinancialRoundingDecimals d = new FinancialRoundingDecimals(2);
      decimal roundResult = d.Round(price * percent);
      return roundResult;
    }

    /// <summary>
    /// All three rounding helpers read the same configured rounding kind and so give the same
    /// result. They are separate only as named call points.
    /// </summary>
    public static decimal RoundAmountForFlightTime(decimal amount) {
      return FO.Settings.CommonSettings.Instance.FlightRoundingKind.Rounding.Round(amount);
    }

    public static decimal RoundAmountForTakeoffCount(decimal amount) {
      return FO.Settings.CommonSettings.Instance.FlightRoundingKind.Rounding.Round(amount);
    }

    public static decimal RoundAmountForTotalTime(decimal amount) {
      return FO.Settings.CommonSettings.Instance.FlightRoundingKind.Rounding.Round(amount);
    }
    #endregion
  }
}
