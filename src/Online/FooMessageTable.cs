/*
 * Defines the message table: its columns, a reset that leaves one fresh row, and a bulk update of
 * the change flag. NewRecord clears the table before adding the row, so any earlier rows and
 * values are discarded.
 */
using System;
using System.Collections.Generic;
using System.Data;

using FO.Data;
using FO.Module_Lists;


namespace FO.Online
{
	public class FooMessageTable : EntityDataTable
	{
    public const string TABLE_NAME = "tblFooMessage";

    public readonly EntityDataColumnAutoIncrement colFooMessageID = new EntityDataColumnAutoIncrement("FooMessageID");
    public readonly EntityDataColumn colMessageDate = new EntityDataColumn("MessageDate", typeof(DateTime));
    public readonly EntityDataColumn colSubject = new EntityDataColumn("Subject", typeof(string)) { DefaultValue = string.Empty };
    public readonly EntityDataColumn colText = new EntityDataColumn("Text", typeof(string));
    public readonly EntityDataColumn colOrderNum = new EntityDataColumn("OrderNum", typeof(int)) { DefaultValue = 0 };
    public readonly EntityDataColumn colSendEmail = new EntityDataColumn("SendEmail", typeof(bool)) { DefaultValue = false };
    public readonly EntityDataColumn colIsPublic = new EntityDataColumn("IsPublic", typeof(bool));
    /// <summary>
    /// Unlike every other column here, this one has Copy set to false.
    /// </summary>
    public readonly EntityDataColumn colIsChangeForFoo = new EntityDataColumn("IsChangeForFoo", typeof(bool)) { DefaultValue = true, Copy = false };

		public FooMessageTable() : base()
		{
      DataColumn[] columns = 
      { 
        colFooMessageID, colMessageDate, colSubject, colText, 
        colOrderNum, colSendEmail, colIsPublic, colIsChangeForFoo
      };

      // Columns are added in the array's order, which fixes their ordinal positions in each row.
      Columns.AddRange(columns);

      TableName = TABLE_NAME;
		}

    /// <summary>
    /// Очищает и создает запись
    /// </summary>
    public void NewRecord()
    {
      // Clearing first leaves the row added below as the only one in the table.
      Clear();
      DataRow row = NewRow();
      Rows.Add(row);

      // These values are assigned only after the row has been added to Rows. IsChangeForFoo is set
      // explicitly here even though its default is already true.
      colMessageDate.Value = DateTime.Now;
      colIsPublic.Value = true;
      colIsChangeForFoo.Value = true;
    }

    /// <summary>
    /// Устанавливает признак "новая запись для типа FOO"
    /// </summary>
    public void SetFooChange(bool isChange = true)
    {
      // The flag is written into each row that UndeletedRows yields. The default argument true
      // marks them, and passing false clears the mark.
      foreach (DataRow row in this.UndeletedRows())
      {
        row[colIsChangeForFoo] = isChange;
      }
    }
	}
}
