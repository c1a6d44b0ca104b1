/*
 * Keeps a running sum for one report column, showing a carried-over value and a cumulative total
 * on every page. The constructor hooks three cell events. SummaryCalculated on the page cell
 * stores each page's sum in PrevSums and, on its first call, computes the previous-period total
 * from LogBook. The two PrintOnPage handlers then add these values up, using page indexes counted
 * from the first page either handler sees. LogBook and PrevPeriodField must be set before the
 * first summary, and a page's summary has to arrive before its cells print, or that page's sums
 * are missing.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DevExpress.XtraReports.UI;
using FO.Data;
using FO.Gen;
using FO.Utility;

namespace FO.Module_Accounts.Reports
{
  internal class PrevPageSumObject
  {
    /// <summary>
    /// Absolute index of the first printed page; it becomes relative page 0.
    /// </summary>
    private int? _startSumIndex;
    /// <summary>
    /// Stays null until the first summary, then holds that one computed value.
    /// </summary>
    private int? _prevPeriodSum;

    public XRTableCell PageCell { get; private set; }
    public XRTableCell PrevPageCell { get; private set; }
    public XRTableCell TotalCell { get; private set; }
    public bool IsTime { get; set; }
    public string PrevPeriodField { get; set; }
    public PilotLogBookBase LogBook { get; set; }
    public List<int> PrevSums { get; private set; }
    /// <summary>
    /// Text shown instead of a zero sum.
    /// </summary>
    public string EmptyValue { get; set; }

    public PrevPageSumObject(XRTableCell totalCell, XRTableCell prevPageCell, XRTableCell pageCell, bool isTime = false)
    {
      EmptyValue = "-";
      PrevSums = new List<int>();
      PageCell = pageCell;
      TotalCell = totalCell;
      PrevPageCell = prevPageCell;
      IsTime = isTime;

      PageCell.SummaryCalculated += PageCell_SummaryCalculated;
      PrevPageCell.PrintOnPage += PrevPageCell_PrintOnPage;
      TotalCell.PrintOnPage += TotalCell_PrintOnPage;
    }

    private int GetPrevPeriodValue()
    {
      if (string.IsNullOrEmpty(PrevPeriodField))
        return 0;

      // With AirplaneKinds set, only previous-period rows of the listed kinds are summed;
      // otherwise all previous-period rows are.
      if (LogBook.AirplaneKinds != null)
        return LogBook.TableSummaryByKind.AsEnumerable().
          Where(r => LogBook.AirplaneKinds.Contains(r.ConvertField<int>(LogBook.TableSummaryByKind.colAirplaneKindID)) &&
              r.ConvertField<string>(LogBook.TableSummaryByKind.colPeriod) == TimePeriod.PeriodPrevious.Code).
          Select(r => r.ConvertField<int>(PrevPeriodField)).Sum();

      return LogBook.TableSummaryByKind.AsEnumerable().
        Where(r => r.ConvertField<string>(LogBook.TableSummaryByKind.colPeriod) == TimePeriod.PeriodPrevious.Code).
        Select(r => r.ConvertField<int>(PrevPeriodField)).Sum();
    }

    private void PageCell_SummaryCalculated(object sender, TextFormatEventArgs e)
    {
      var sum = 0;
      if (e.Value != null)
        int.TryParse(e.Value.ToString(), out sum);
      PrevSums.Add(sum);

      if (!_prevPeriodSum.HasValue)
        _prevPeriodSum = GetPrevPeriodValue();
    }

    private void PrevPageCell_PrintOnPage(object sender, PrintOnPageEventArgs e)
    {
      var cell = sender as XRTableCell;
      if (cell == null)
        return;

      var prevPage = 0;
      var sumPageIndex = GetSumPageIndex(e.PageIndex);
      // The first page carries only the previous-period total, since no page sums come before it.
      if (sumPageIndex == 0)
      {
        if (_prevPeriodSum.HasValue)
          prevPage = _prevPeriodSum.Value;
      }
      else
      {
        // Leaves the cell unchanged if earlier pages' sums have not been recorded yet.
        if (PrevSums.Count < sumPageIndex)
          return;

        // Sums only the pages before this one; with PrevSums [30, 45] and relative page 2, this
        // gives 75, plus the previous-period total.
        prevPage = PrevSums.Take(sumPageIndex).Sum();
        if (_prevPeriodSum.HasValue)
          prevPage += _prevPeriodSum.Value;
      }

      if (IsTime)
      {
        if (prevPage == 0)
          cell.Text = EmptyValue;
        else
          cell.Text = TotalTimeUtility.TotalMinutesToString(prevPage);
      }
      else
        cell.Text = prevPage != 0 ? prevPage.ToString() : EmptyValue;

    }

    private void TotalCell_PrintOnPage(object sender, PrintOnPageEventArgs e)
    {
      var cell = sender as XRTableCell;
      if (cell == null)
        return;

      var sumPageIndex = GetSumPageIndex(e.PageIndex);
      if (PrevSums.Count == 0)
        return;

      // Includes the current page; with PrevSums [30, 45, 20], relative page 1 and a
      // previous-period total of 100, this gives 30 + 45 + 100 = 175.
      var sum = PrevSums.Take(sumPageIndex + 1).Sum();
      if (_prevPeriodSum.HasValue)
        sum += _prevPeriodSum.Value;

      if (IsTime)
      {
        if (sum == 0)
          cell.Text = EmptyValue;
        else
          cell.Text = TotalTimeUtility.TotalMinutesToString(sum);
      }
      else
        cell.Text = sum != 0 ? sum.ToString() : EmptyValue;
    }

    /// <summary>
    /// Both print handlers share the start index, so whichever handler fires first fixes page 0 for
    /// both.
    /// </summary>
    private int GetSumPageIndex(int pageIndex)
    {
      if (!_startSumIndex.HasValue)
        _startSumIndex = pageIndex;

      var result = pageIndex - _startSumIndex.Value;
      return result;
    }
  }

}
