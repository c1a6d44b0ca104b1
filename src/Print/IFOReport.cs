/*
 * Contract for a report wrapper exposing its XtraReport and printing system; report state, chosen
 * by content flags, can be taken, reset and restored, and layouts load and save through streams or
 * files.
 */
using System;
using System.IO;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

namespace FO.Print {
  [Flags]
  public enum FOReportStateContentType {
    Nothing = 0,
    DataSource = 1 << 0,
    Parameters = 1 << 1,
    Bands = 1 << 2,
    /// <summary>
    /// All combines the three bits into 7 and is the default for GetState and GetAndResetState.
    /// </summary>
    All = DataSource | Parameters | Bands
  }

  public interface IFOReport {
    string Identification { get; }
    string FilterString { get; set; }
    string DisplayName { get; }
    PrintingSystemBase PrintingSystem { get; }
    XtraReport XReport { get; }

    DetailBand GetDefaultDetailBand();
    FOReportState GetState(FOReportStateContentType contentType = FOReportStateContentType.All);
    FOReportState GetAndResetState(FOReportStateContentType contentType = FOReportStateContentType.All);
    void ResetState();
    /// <summary>
    /// Accepts an FOReportState, the type that GetState and GetAndResetState return.
    /// </summary>
    void RestoreState(FOReportState state);
    bool ContainsBand(Band band);
    void SetDefaultLayout();
    void LoadLayoutFromXml(Stream stream);
    void SaveLayoutToXml(Stream stream);
    void CreateDocument(bool buildPagesInBackground);
    void LoadLayout(string fileName);
    void SaveLayout(string fileName);
    void SaveLayout(string fileName, bool option);
  }
}
