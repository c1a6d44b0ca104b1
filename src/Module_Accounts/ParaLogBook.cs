/*
 * Holds one ParaLogBookTable, fills it for one or more accounts within DateFrom to DateTo, and
 * then numbers the rows and totals free-fall seconds.
 */
#region Using Directives

using System;
using System.Data;


using FO.Data;
using FO.Module_MainBooks;
#endregion


namespace FO.Module_Accounts
{
  public class ParaLogBook : DataSet
  {
    #region Constructor
    public ParaLogBook()
      : base()
    {
      LogBookTable = new ParaLogBookTable();
      Tables.Add(LogBookTable);
    }
    #endregion


    public DateTime DateFrom { get; set; }
    public DateTime DateTo { get; set; }

    public ParaLogBookTable LogBookTable { get; private set; }


    public void LoadLogBook(int accountId)
    {
      LoadLogBook(new int[] { accountId });
    }

    /// <summary>
    /// Clears earlier rows first, so reloading replaces them instead of appending; DateFrom and
    /// DateTo must be set before calling.
    /// </summary>
    public void LoadLogBook(int[] accountIds)
    {
      this.Clear();
      var dm = new DataManagerParaBook();
      dm.LoadLoadBook(this, DateFrom, DateTo, accountIds);

      LogBookTable.SetTotals();
    }
  }

}
