/*
 * The table keeps one amount per row for an airplane account and stock supply, and derives for
 * each row a coefficient: its share of its account's total amount, rounded to six decimals.
 * GetAirplaneAmountSum totals one account, ComputeCoefs writes Coef into every row from those
 * totals, and GetAirplaneCoefs returns one account's rows. Rows are ConsumTaxAirplaneCoefRow
 * objects whose properties read and write the table's columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FO.Data;

namespace FO.Module_Stores
{
  /// <summary>Tax airplane coefficients table.</summary>
  public class ConsumTaxAirplaneCoefTable : TypedEntityDataTable<ConsumTaxAirplaneCoefRow>
  {
    #region Constants

    /// <summary>Number of decimals for coeficient</summary>
    public const int COEFICIENT_DECIMALS = 6;

    /// <summary>Table name VAT coefficients (for Air Planes).</summary>
    public const string TABLE_NAME = "tblStockConsumTaxAirplaneCoef";

    #endregion

    #region Columns

    /// <summary>RecordID.</summary>
    public readonly EntityDataColumnAutoIncrement colRecordID = new EntityDataColumnAutoIncrement("RecordID");
    /// <summary>AirplaneAccountID.</summary>
    public readonly EntityDataColumn colAirplaneAccountID = new EntityDataColumn("AirplaneAccountID", typeof(Int32));
    /// <summary>StockSupplyID.</summary>
    public readonly EntityDataColumn colStockSupplyID = new EntityDataColumn("StockSupplyID", typeof(Int32));
    /// <summary>Amount.</summary>
    public readonly EntityDataColumn colAmount = new EntityDataColumn("Amount", typeof(decimal));
    /// <summary>Coefficient.</summary>
    public readonly EntityDataColumn colCoef = new EntityDataColumn("Coef", typeof(decimal));

    #endregion

    /// <summary>Constructor.</summary>
    public ConsumTaxAirplaneCoefTable()
    {
      this.Columns.AddRange(new DataColumn[]{
        this.colRecordID,
        this.colAirplaneAccountID,
        this.colStockSupplyID,
        this.colAmount,
        this.colCoef
        });

      this.TableName = TABLE_NAME;
    }

    #region AirplaneAmountSum

    /// <summary>Get sum of all amounts for given airplane account (ID).</summary>
    public decimal GetAirplaneAmountSum(int accountId)
    {
      // An account with no rows gives a sum of 0, since Sum over an empty decimal sequence returns
      // 0.
      decimal res =
        this.AsEnumerable().Cast<ConsumTaxAirplaneCoefRow>().Where(
          r => r.AirplaneAccountID == accountId
        ).Select(r => r.Amount).Sum();

      return res;
    }

    /// <summary>Compute coefs.</summary>
    public void ComputeCoefs()
    {
      decimal amountAll, coef;
      foreach (ConsumTaxAirplaneCoefRow row in this.Rows)
      {
        // The sum is recomputed for every row, so the loop costs rows squared; a total that is
        // zero gives a coefficient of 0.
        amountAll = GetAirplaneAmountSum(row.AirplaneAccountID);
        // Example: an account with amounts 30 and 70 totals 100, so its rows get 0.3 and 0.7.
        coef = amountAll == 0 ? 0 : row.Amount / amountAll;

        // With three rows of amount 1, each gets 0.333333 after rounding, so the coefficients of
        // one account may add up to slightly less than 1.
        row.Coef = RoundCoef(coef);
      }
    }

    /// <summary>Get Amount by AirplaneAccountID in all registers as
    /// IEnumerable.</summary>
    public IEnumerable<ConsumTaxAirplaneCoefRow> GetAirplaneCoefs(int accountId)
    {
      // The Where is deferred: the rows are filtered when the result is enumerated, so it reflects
      // the table at that time, not at the call.
      IEnumerable<ConsumTaxAirplaneCoefRow> rows = this.AsEnumerable()
        .Cast<ConsumTaxAirplaneCoefRow>().Where(r => r.AirplaneAccountID == accountId);

      return rows;
    }

    public static decimal RoundCoef(decimal coef)
    {
      // AwayFromZero rounds a midpoint up in size, for example 0.0000005 becomes 0.000001, where
      // the default banker's rounding would give 0.
      return Math.Round(coef, COEFICIENT_DECIMALS, MidpointRounding.AwayFromZero);
    }

    #endregion
  }

  /// <summary>Tax VAT coefficient row (for airplanes).</summary>
  public class ConsumTaxAirplaneCoefRow : TypedDataRow<ConsumTaxAirplaneCoefTable>
  {
    #region Construction

    /// <summary>Constructor.</summary>
    public ConsumTaxAirplaneCoefRow(DataRowBuilder bld) : base(bld) { }

    #endregion

    #region Public Properties

    /// <summary>RecordID.</summary>
    public int RecordID
    {
      // Every property reads through GetValue on the matching column of TypedTable and writes
      // through the row indexer.
      get { return base.GetValue<int>(this.TypedTable.colRecordID); }
      set { this[this.TypedTable.colRecordID] = value; }
    }
    /// <summary>AirplaneAccountID.</summary>
    public int AirplaneAccountID
    {
      get { return base.GetValue<int>(this.TypedTable.colAirplaneAccountID); }
      set { this[this.TypedTable.colAirplaneAccountID] = value; }
    }
    /// <summary>StockSupplyID.</summary>
    public int StockSupplyID
    {
      get { return base.GetValue<int>(this.TypedTable.colStockSupplyID); }
      set { this[this.TypedTable.colStockSupplyID] = value; }
    }
    /// <summary>Amount.</summary>
    public decimal Amount
    {
      get { return base.GetValue<decimal>(this.TypedTable.colAmount); }
      set { this[this.TypedTable.colAmount] = value; }
    }
    /// <summary>Coef.</summary>
    public decimal Coef
    {
      get { return base.GetValue<decimal>(this.TypedTable.colCoef); }
      set { this[this.TypedTable.colCoef] = value; }
    }

    #endregion
  }
}
