/*
 * StatisticsDataSet holds a single StatisticsDataTable, added at construction and exposed as
 * TableStats. Each row pairs a string Category with an integer value.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using FO.Data;
using FO.Module_Lists;

namespace FO.Module_Statistics
{
  /// <summary>The dataset with empty stats table.</summary>
  public class StatisticsDataSet : DataSet
  {
    private StatisticsDataTable _tableStats = new StatisticsDataTable();

    public StatisticsDataSet()
    {
      this.Tables.Add(_tableStats);
    }

    public DataTable TableStats
    {
      get { return _tableStats; }
    }
  }

  public class StatisticsDataTable : DataTable
  {
    public const string TABLE_NAME = "TableStats";

    public readonly DataColumn colCategory = new DataColumn("Category", typeof(string));
    /// <summary>
    /// The field is colValueInt, but the column itself is named Value.
    /// </summary>
    public readonly DataColumn colValueInt = new DataColumn("Value", typeof(int));

    public StatisticsDataTable()
    {
      this.TableName = TABLE_NAME;

      this.Columns.AddRange(new DataColumn[]{
        colCategory,
        colValueInt
      });
    }
  }
}
