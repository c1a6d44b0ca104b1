/*
 * Defines the ADO.NET table "ResourceTable", with an auto-increment ResourceID, an integer
 * AccountID and a ResourceName string; the columns are added in this order when the table is
 * constructed.
 */
using System.Data;
using FO.Data;

namespace FO.Module_Calendar
{
  public class TableResource : EntityDataTable
  {
    public const string TABLE_NAME = "ResourceTable";

    public readonly EntityDataColumnAutoIncrement colResourceID = new EntityDataColumnAutoIncrement("ResourceID");
    public readonly EntityDataColumn colAccountID = new EntityDataColumn("AccountID", typeof(int));
    public readonly EntityDataColumn colResourceName = new EntityDataColumn("ResourceName", typeof(string));

    public TableResource()
    {
      DataColumn[] cols = new DataColumn[] 
      {
        colResourceID, colAccountID, colResourceName
      };

      Columns.AddRange(cols);
      TableName = TABLE_NAME;
    }
  }
}
