using System;
using System.Data;

using FO.Data;
using FO.Module_Lists;




namespace FO.Module_WorkActivity
{
  /// <summary>
  /// Результаты работы с. в периоде
  /// </summary>
  public class WorkActivityPeriodResult
  {
    /// <summary>
    /// Код записи
    /// </summary>
    public int RecordID { get; set; }
    /// <summary>
    /// Номер периода
    /// </summary>
    public int PeriodSequence { get; set; }
    /// <summary>
    /// Год
    /// </summary>
    public int Year { get; set; }
    /// <summary>
    /// Член ассоциации
    /// </summary>
    public int AccountID { get; set; }
    /// <summary>
    /// Часов прошлого периода
    /// </summary>
    public decimal VoluntaryDutyPast { get; set; }
    /// <summary>
    /// Часов текущего периода
    /// </summary>
    public decimal VoluntaryDutyActual { get; set; }
    /// <summary>
    /// Часов к исполнения
    /// </summary>
    public decimal HoursToDuty { get; set; }
    /// <summary>
    /// Часов к зачету
    /// </summary>
    public decimal HoursToPay { get; set; }
    /// <summary>
    /// Баллов к зачету
    /// </summary>
    public int PointsToPay { get; set; }
    /// <summary>
    /// Сумма к зачету
    /// </summary>
    public decimal AmountToPay { get; set; }

    /// <summary>
    /// Заполняет объект из строки
    /// </summary>
    public void FillFromDataRow(DataRow row)
    {
      RecordID = row.Field<int>("RecordID");
      PeriodSequence = row.Field<int>("PeriodSequence");
      // Year is converted rather than read directly, so the source column can be of another
      // numeric type. The other fields must already have their exact types.
      Year = row.ConvertField<int>("Year");
      AccountID = row.Field<int>("AccountID");
      VoluntaryDutyPast = row.Field<decimal>("VoluntaryDutyPast");
      VoluntaryDutyActual = row.Field<decimal>("VoluntaryDutyActual");
      HoursToDuty = row.Field<decimal>("HoursToDuty");
      HoursToPay = row.Field<decimal>("HoursToPay");
      PointsToPay = row.Field<int>("PointsToPay");
      AmountToPay = row.Field<decimal>("AmountToPay");
    }

    /// <summary>
    /// Сохраняет данные
    /// </summary>
    public void Save()
    {
      DataManagerWorkActivity dm = new DataManagerWorkActivity();
      RecordID = dm.SavePeriodResult(this);
    }

    /// <summary>
    /// Сохраняет данные используя переданный контекст
    /// </summary>
    public void Save(DataContext ctx)
    {
      RecordID = DataManagerWorkActivity.SavePeriodResult(this, ctx);
    }


    /// <summary>
    /// Возвращает результаты работы указанления за указанный период
    /// </summary>
    public static WorkActivityPeriodResult GetResultForAccount(DataContext ctx,
      WorkActivityPeriod period, int accountID, bool refreshTariff)
    {
      WorkActivityPeriodResult res = new WorkActivityPeriodResult()
      {
        AccountID = accountID,
        PeriodSequence = period.SequenceNumber,
        Year = period.Year,
      };

      // If no stored result exists, RecordID stays 0, and that is used below as the "not yet
      // saved" signal.
      DataManagerWorkActivity.LoadPeriodResult(ctx, res);

      //Если результат за период в БД не сформирован, берем объем часов из тарифа
      //При этом часы рассчитываются для встречного учета!
      if (res.RecordID == 0 || refreshTariff)
      {
        // The hours are filled here for counter-accounting. In unified calculation, every member
        // gets the period's own hours instead of their personal tariff.
        if (period.Param.UnifiedCalculation)
        {
          res.VoluntaryDutyActual = period.Param.ActualPeriodHours;
          res.VoluntaryDutyPast = period.Param.LastPeriodHours;
        }
        else
        {
          var tar = Module_Accounts.DataManagerPeople.GetMemberTariff(accountID);
          // If a member has no tariff, the call stops with an exception rather than returning a
          // result with zero hours.
          if (tar == null)
            throw new InvalidOperationException("FO:WorkActivityPeriodResult.GetResultForAccount - tariff is null");

          res.VoluntaryDutyPast = (decimal)tar.VoluntaryDutyPast;
          res.VoluntaryDutyActual = (decimal)tar.VoluntaryDutyActual;
        }
      }

      return res;
    }

    /// <summary>
    /// Удаляет запись за указанный период для указанного члена ассоциации
    /// </summary>
    public static void DeleteAccountResult(DataContext ctx, int accountID, int periodSequence, int year)
    {
      //Удаляем результаты
      DataManagerWorkActivity.DeleteAccountPeriodResult(ctx, accountID, periodSequence, year);
    }
  }
}
