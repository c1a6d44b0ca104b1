/*
 * Defines the flat row shape of a parachute log in one DataTable: account identity, flight record
 * and jump fields. The public column fields are added in the constructor and double as typed
 * handles for reading and writing cells. After rows are loaded, SetTotals numbers each account's
 * rows and keeps a running sum of free-fall seconds.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using FO.Data;
#endregion


namespace FO.Module_Accounts
{
  public class ParaLogBookTable : DataTable
  {
    public const string TABLE_NAME = "ParaLogBookTable";

    #region Columns
    /// <summary>
    /// Stays 0 until SetTotals fills it with a per-account sequence number.
    /// </summary>
    public readonly DataColumn colOrderNumber = new DataColumn("OrderNumber", typeof(int)) { DefaultValue = 0 };

    public readonly DataColumn colAccountID = new DataColumn("AccountID", typeof(int));
    public readonly DataColumn colIndx = new DataColumn("Indx", typeof(string));
    public readonly DataColumn colAccountName = new DataColumn("AccountName", typeof(string));
    public readonly DataColumn colAccountType = new DataColumn("AccountType", typeof(string));

    public readonly DataColumn colRecordID = new DataColumn("RecordID", typeof(int));

    public readonly DataColumn colDocNumber = new DataColumn("DocNumber", typeof(string));
    public readonly DataColumn colFlightDate = new DataColumn("FlightDate", typeof(DateTime));
    public readonly DataColumn colAirplaneID = new DataColumn("AirplaneID", typeof(int));
    public readonly DataColumn colATD = new DataColumn("ATD", typeof(DateTime));
    public readonly DataColumn colATA = new DataColumn("ATA", typeof(DateTime));
    public readonly DataColumn colATE = new DataColumn("ATE", typeof(int));
    public readonly DataColumn colTakeoffCount = new DataColumn("TakeoffCount", typeof(int));
    public readonly DataColumn colEngineHours = new DataColumn("EngineHours", typeof(decimal));
    public readonly DataColumn colNote = new DataColumn("Note", typeof(string));
    public readonly DataColumn colFlightDocument = new DataColumn("FlightDocument", typeof(string));


    public readonly DataColumn colParaBookJumpID = new DataColumn("ParaBookJumpID", typeof(int));
    public readonly DataColumn colTaskName = new DataColumn("TaskName", typeof(string));
    public readonly DataColumn colDropHeight = new DataColumn("DropHeight", typeof(int));
    public readonly DataColumn colCoef = new DataColumn("Coef", typeof(decimal));
    public readonly DataColumn colTimeShare = new DataColumn("TimeShare", typeof(decimal));
    public readonly DataColumn colTimeShareEngineHours = new DataColumn("TimeShareEngineHours", typeof(double));
    public readonly DataColumn colParaTaskID = new DataColumn("ParaTaskID", typeof(int));
    public readonly DataColumn colParachuteTypeID = new DataColumn("ParachuteTypeID", typeof(int));
    public readonly DataColumn colLandingPlace = new DataColumn("LandingPlace", typeof(string));
    public readonly DataColumn colFreeFallSeconds = new DataColumn("FreeFallSeconds", typeof(int));
    /// <summary>
    /// Running total of FreeFallSeconds within one account, filled by SetTotals.
    /// </summary>
    public readonly DataColumn colFreeFallSecondsSum = new DataColumn("FreeFallSecondsSum", typeof(int));
    #endregion


    #region Constructor
    public ParaLogBookTable()
      : base()
    {
      // Columns.AddRange assigns column ordinals in this array order.
      var cols = new DataColumn[] { colOrderNumber, colAccountID, colIndx, colAccountName, colAccountType, colRecordID,
        colDocNumber, colFlightDate, colAirplaneID, colATD, colATA, colATE, colTakeoffCount, colEngineHours, colNote, colFlightDocument,
        colParaBookJumpID, colTaskName, colDropHeight, colCoef, colTimeShare, colTimeShareEngineHours, colParaTaskID, colParachuteTypeID, colLandingPlace,
        colFreeFallSeconds, colFreeFallSecondsSum
      };
      Columns.AddRange(cols);

      TableName = TABLE_NAME;
    }
    #endregion


    /// <summary>
    /// Groups rows by AccountID in order of first appearance. Within each group, in table order, it
    /// sets OrderNumber counting from 1 and sets FreeFallSecondsSum to the running total. For one
    /// account with 30, 0 and 45 seconds, the rows get 1, 2, 3 and sums of 30, 30, 75. The result
    /// depends on the rows being loaded in the intended order.
    /// </summary>
    public void SetTotals()
    {
      var rows = this.AsEnumerable();
      var rowGroups = from r in rows
                      group r by r.Field<int>(colAccountID) into g
                      select g;

      foreach (var rGroup in rowGroups)
      {
        // Both counters reset for each group, so one account's numbering and totals never carry
        // into the next.
        int order = 0;
        int freeFallSeconds = 0;

        foreach (var r in rGroup)
        {
          r.SetField(colOrderNumber, ++order);
          freeFallSeconds += r.ConvertField<int>(colFreeFallSeconds);
          r[colFreeFallSecondsSum] = freeFallSeconds;
        }
      }
    }
  }
}
