using System;

namespace FO.Module_Serv
{
  /// <summary>
  /// trida slouzi pro vypocet odpracovaneho casu mechanika
  /// </summary>
  public static class ServWorkTimeComputer
  {
    public static decimal WorkTimeUnit
    {
      get { return Settings.CommonSettings.Instance.ServWorkTimeUnit; }
    }

    public static bool UseWorkTimeRounding
    {
      get { return Settings.CommonSettings.Instance.ServUseWorkTimeRounding; }
    }

    /// <summary>
    /// Metoda  vypocte rozdil dvou casu
    /// </summary>
    /// <param name="from"></param>
    /// <param name="to"></param>
    /// <param name="round">Zda se maji pocitat iterace (napr. 20 minut = 0.5h [jedna iterace = 30 minut] -> 0</param>
    /// <returns></returns>
    public static decimal ComputeWorkTime(DateTime from, DateTime to, bool round)
    {
      //podmazeni sekund
      DateTime fromTmp = new DateTime(from.Year, from.Month, from.Day, from.Hour, from.Minute, 0);
      // Seconds are dropped so both ends fall on whole minutes before the difference is taken.
      DateTime toTmp = new DateTime(to.Year, to.Month, to.Day, to.Hour, to.Minute, 0);

      decimal hourDiff = (decimal)(toTmp - fromTmp).TotalHours;
      hourDiff = decimal.Round(hourDiff, 2, MidpointRounding.AwayFromZero);

      // The break is subtracted only when the setting is on. Only then is the result clamped at
      // zero, so with breaks off a `to` before `from` stays negative.
      if (Settings.CommonSettings.Instance.ServWorkTimeUseBreak)
      {
        //odecteni nocnich hodin
        decimal breakHours = GetBreakTime(from, to);
        if (breakHours > 0)
        {
          hourDiff -= breakHours;
        }

        if (hourDiff < 0)
        {
          hourDiff = 0;
        }
      }

      if (round)
      {
        return RoundWorkTime(hourDiff);
      }
      else
      {
        return hourDiff;
      }
    }

    /// <summary>
    /// Metoda provede zaokrouhleni odpracovaneho casu na "celou" jednotku nastavenou v pripade, ze je rovnez zapnulta v nastaveni
    /// </summary>
    /// <param name="hourDiff"></param>
    /// <returns></returns>
    public static decimal RoundWorkTime(decimal hourDiff)
    {
      if (!UseWorkTimeRounding)
        return decimal.Round(hourDiff, 2, MidpointRounding.AwayFromZero);

      // Works in hundredths of an hour, truncated to int: a unit of 0.25 becomes 25. A unit below
      // 0.01 gives 0 and the division below throws.
      int unit = (int)(WorkTimeUnit * 1000m / 10m);//vynasobeno 1000 kvuli jednotce 0.25 hodiny
      int hourDiffInt = (int)(hourDiff * 1000m / 10m);

      int count = hourDiffInt / unit;
      int remainder = hourDiffInt % unit;

      // Any leftover rounds up to the next whole unit. With unit 0.25 and 1.30 h: 130 / 25 = 5,
      // remainder 5, so 6 units, and 150 / 100 = 1.50.
      if (remainder > 0)
      {
        count++;
      }

      decimal value = ((decimal)(unit * count));
      value = value / (1000m / 10m);
      value = decimal.Round(value, 2, MidpointRounding.AwayFromZero);

      return value;
    }


    /// <summary>
    /// Metoda vrati hodiny medzi casy from a to
    /// </summary>
    /// <param name="from"></param>
    /// <param name="to"></param>
    /// <returns></returns>
    private static decimal GetBreakTime(DateTime from, DateTime to)
    {
      double nightHours = 0;
      int nightFromH = Settings.CommonSettings.Instance.ServWorkBreakStart.Hour;
      int nightFromMin = Settings.CommonSettings.Instance.ServWorkBreakStart.Minute;

      int nightEndH = Settings.CommonSettings.Instance.ServWorkBreakEnd.Hour;
      int nightEndMin = Settings.CommonSettings.Instance.ServWorkBreakEnd.Minute;

      // The break window is built on the date of `from`, so an interval on a later day is compared
      // with that day's window.
      DateTime nightFromDT = new DateTime(from.Year, from.Month, from.Day, nightFromH, nightFromMin, 0);
      DateTime nightEndDT = new DateTime(from.Year, from.Month, from.Day, nightEndH, nightEndMin, 0);

      //nResult z vnitrku
      if ((from >= nightFromDT && to <= nightEndDT) ||
        (from < nightFromDT && to > nightEndDT))
      {
        nightHours = (nightEndDT - nightFromDT).TotalHours;
      }
      //mensi cast
      else if (from <= nightEndDT && to > nightEndDT)
      {
        nightHours = (nightEndDT - from).TotalHours;
      }
      //mensi cast
      else if (from < nightFromDT && to >= nightFromDT)
      {
        nightHours = (to - nightFromDT).TotalHours;
      }

      return decimal.Round((decimal)nightHours, 2, MidpointRounding.AwayFromZero);
    }
  }

}
