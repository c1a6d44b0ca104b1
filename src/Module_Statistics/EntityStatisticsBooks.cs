/*
 * EntityStatisticsBooks is a statistics entity whose main table is TableStatisticsBooks, and it
 * hands loading, saving and deleting to DataManager calls. Saving stamps the audit columns with
 * the current user's name, stores the record, then reloads the entity using the ID read back from
 * the table. TableStatisticsBooks holds the book view IDs, filters, use flags, grouping, airplane
 * and people view IDs and the block time flag. It gives a new record a default name from resources
 * and, on validation, marks the name with an error when it is not unique.
 */
using System;
using System.Data;
using System.Data.Common;
using FO.Data;
using FO.Properties;

namespace FO.Module_Statistics
{
  /// <summary>One Booking Statistics record.</summary>
  public class EntityStatisticsBooks : EntityStatistics
  {
    #region Construction

    /// <summary>Constructor.</summary>
    public EntityStatisticsBooks() : base() { }

    #endregion

    #region Table access

    /// <summary>
    /// TableBooks reads TableMain back with an as cast, so it is null if TableMain is of any other
    /// type than this one.
    /// </summary>
    protected override TableEntityStatistics CreateMainTable()
    {
      return new TableStatisticsBooks();
    }

    /// <summary>Table master.</summary>
    public TableStatisticsBooks TableBooks
    {
      get { return this.TableMain as TableStatisticsBooks; }
    }

    #endregion

    #region Entity methods

    /// <summary>
    /// The copy is built in memory with no database call: NewEntity prepares the new entity, then
    /// its books table is filled from this one's.
    /// </summary>
    public override EntityDataSet CopyEntity()
    {
      // create a copy from memory
      EntityStatisticsBooks copy = new EntityStatisticsBooks();
      copy.NewEntity();

      copy.TableBooks.CopyFromEntityTable(this.TableBooks);

      return copy;
    }

    public override void LoadEntity(int id)
    {
      // Clearing first keeps rows from an earlier load from mixing with the rows
      // LoadStatisticsBooks puts into this entity.
      this.Clear();
      DataManager.LoadStatisticsBooks(id, this);
    }

    public override void SaveEntity()
    {
      // Audit columns are set before the save so that they are stored with the record.
      TableBooks.SetAuditColumns(FO.Users.User.Current.UserName);
      DataManager.SaveStatisticsBooks(this);

      // The reload uses the ID as it stands in the table after SaveStatisticsBooks has run.
      this.LoadEntity(TableBooks.colStatisticsBooksID.GetValue<int>());
    }

    public override void DeleteEntity()
    {
      DataManager.DeleteStatisticsBook(this);
    }

    #endregion
  }

  /// <summary>Statistics Books table.</summary>
  public class TableStatisticsBooks : TableEntityStatistics
  {
    #region Constants

    /// <summary>Table name.</summary>
    public const string TABLE_NAME = "tblStatisticsBooks";

    #endregion

    #region Columns

    /// <summary>StatisticsBooksID.</summary>
    public readonly EntityDataColumnAutoIncrement colStatisticsBooksID = new EntityDataColumnAutoIncrement("StatisticsBooksID");

    /// <summary>EngineBookViewID.</summary>
    public readonly EntityDataColumn colEngineBookViewID = new EntityDataColumn("EngineBookViewID", typeof(Int32));

    /// <summary>GliderBookViewID.</summary>
    public readonly EntityDataColumn colGliderBookViewID = new EntityDataColumn("GliderBookViewID", typeof(Int32));

    /// <summary>EngineBookFilter.</summary>
    public readonly EntityDataColumn colEngineBookFilter = new EntityDataColumn("EngineBookFilter", typeof(string));

    /// <summary>GliderBookFilter.</summary>
    public readonly EntityDataColumn colGliderBookFilter = new EntityDataColumn("GliderBookFilter", typeof(string));

    /// <summary>UseEngineBook.</summary>
    public readonly EntityDataColumn colUseEngineBook = new EntityDataColumn("UseEngineBook", typeof(bool)) { DefaultValue = false };

    /// <summary>UseGliderBook.</summary>
    public readonly EntityDataColumn colUseGliderBook = new EntityDataColumn("UseGliderBook", typeof(bool)) { DefaultValue = false };

    /// <summary>GroupBy.</summary>
    public readonly EntityDataColumn colGroupBy = new EntityDataColumn("GroupBy", typeof(int)) { DefaultValue = 1 };
    
    /// <summary>AirplanesViewID.</summary>
    public readonly EntityDataColumn colAirplanesViewID = new EntityDataColumn("AirplanesViewID", typeof(Int32));

    /// <summary>PeopleViewID.</summary>
    public readonly EntityDataColumn colPeopleViewID = new EntityDataColumn("PeopleViewID", typeof(Int32));

    /// <summary>
    /// Like the two use flags, IsBlockTime is false unless set.
    /// </summary>
    public readonly EntityDataColumn colIsBlockTime = new EntityDataColumn("IsBlockTime", typeof(bool)) { DefaultValue = false };

    #endregion

    #region Construction

    /// <summary>Constructor.</summary>
    public TableStatisticsBooks()
    {
      EntityDataColumn[] cols = new EntityDataColumn[]{
        this.colStatisticsBooksID,
        this.colEngineBookViewID,
        this.colGliderBookViewID,
        this.colEngineBookFilter,
        this.colGliderBookFilter,
        this.colUseEngineBook,
        this.colUseGliderBook,
        this.colGroupBy,
        this.colAirplanesViewID,
        this.colPeopleViewID,
        this.colIsBlockTime
      };

      // The columns are added in the order of the array.
      this.Columns.AddRange(cols);

      // The same name is passed to the uniqueness check in Validate to pick the table to search.
      this.TableName = TABLE_NAME;
    }

    #endregion

    #region New record, Validate

    public override System.Data.DataRow NewRecord()
    {
      DataRow row = base.NewRecord();
      // Only the name is set here; the other columns keep their declared defaults, for example
      // GroupBy 1.
      row[this.colName] = Resources.newStatisticsBooks;

      return row;
    }

    #endregion

    #region Validate

    public override void Validate()
    {
      base.Validate();

      // Base validation runs first; the check gets this record's ID as well as its name, and a
      // clash sets a message key on colName rather than throwing.
      if (!EntityStatistics.DataManager.IsStatisticsNameUnique(colStatisticsBooksID.GetValue<int>(), this.colName.GetValue<string>(), TABLE_NAME, this.colStatisticsBooksID.ColumnName))
      {
        this.colName.Error = "err_setUniqueName";
      }
    }

    #endregion
  }
}
