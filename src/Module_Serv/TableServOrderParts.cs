/*
 * Holds the parts and materials used on a service order, plus a second table of external documents
 * linked to the order. Part rows are filled from a PartItem via SetDataRow, from a stock movement
 * via SetDataRowFromStockMove, or as copies, and GetPartItem turns a row back into a PartItem.
 * When UnitPrice or Amount changes, OnColumnChanged recomputes that row's TotalPrice. If the table
 * sits in an EntityServOrder, the handler then asks the dataset to refresh the order total, and
 * deleting a row refreshes it too. GetTotalPrice and GetSumPriceForWorkItem sum TotalPrice over
 * the rows returned by UndeletedRows.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using FO.Data;
using FO.Gen;
using FO.Module_Lists;
using FO.Module_Stores;
using FO.Settings;

namespace FO.Module_Serv
{
	public class TableServOrderParts : EntityDataTable
	{
		public TableServOrderParts()
		{
			TableName = "tblServOrderPart";

			Columns.AddRange(new DataColumn[] {
				colServOrderPartID, 
				colServOrderWorkItemID, 
				colWorkerID, 
				colUseTime, 
				colName, 
				colUnitPrice,
				colUnit,
				colAmount,
				colTotalPrice,
				colExtID, 
				colExtCode,
				colExtStoreID,
				colExtIssueDocNum, 
				colNote,
				colIsExternal,
				colExternalImg,
				colSN,
				colDdSkz,
				colDdVc,
				colFormFile,
				colFormFileExists
			});
		}

		public const int partTypeDefault = 0;

		public const int partTypeExternal = 1;

		public const int partTypeModuleExt = 2;

		public const int partTypeFoStock = 3;

		public readonly EntityDataColumnAutoIncrement colServOrderPartID = new EntityDataColumnAutoIncrement("ServOrderPartID");
		public readonly EntityDataColumn colServOrderWorkItemID = new EntityDataColumn("ServOrderWorkItemID", typeof(int));
		public readonly EntityDataColumn colWorkerID = new EntityDataColumn("WorkerID", typeof(int));
		public readonly EntityDataColumn colUseTime = new EntityDataColumn("UseTime", typeof(DateTime));
		public readonly EntityDataColumn colName = new EntityDataColumn("Name", typeof(string));
		public readonly EntityDataColumn colUnitPrice = new EntityDataColumn("UnitPrice", typeof(decimal));
		public readonly EntityDataColumn colUnit = new EntityDataColumn("Unit", typeof(string));
		public readonly EntityDataColumn colAmount = new EntityDataColumn("Amount", typeof(decimal));
		public readonly EntityDataColumn colTotalPrice = new EntityDataColumn("TotalPrice", typeof(decimal));
		public readonly EntityDataColumn colExtID = new EntityDataColumn("ExtID", typeof(int));
		public readonly EntityDataColumn colExtCode = new EntityDataColumn("ExtCode", typeof(string));
		public readonly EntityDataColumn colExtStoreID = new EntityDataColumn("ExtStoreID", typeof(int));
		public readonly EntityDataColumn colExtIssueDocNum = new EntityDataColumn("ExtIssueDocNum", typeof(string));
		public readonly EntityDataColumn colNote = new EntityDataColumn("Note", typeof(string));
		/// <summary>
		/// IsExternal, ExternalImg, DdSkz, DdVc, FormFile and FormFileExists are marked IsComputed.
		/// SetAndCheckFormFile fills FormFile and FormFileExists, and RemoveExternalRecords filters
		/// on IsExternal.
		/// </summary>
		public readonly EntityDataColumn colIsExternal = new EntityDataColumn("IsExternal", typeof(bool)) { IsComputed = true, DefaultValue = false };
		public readonly EntityDataColumn colExternalImg = new EntityDataColumn("ExternalImg", typeof(int)) { IsComputed = true, DefaultValue = 0 };
		public readonly EntityDataColumn colSN = new EntityDataColumn("SN", typeof(string));
		public readonly EntityDataColumn colDdSkz = new EntityDataColumn("DdSkz", typeof(string)) { IsComputed = true };
		public readonly EntityDataColumn colDdVc = new EntityDataColumn("DdVc", typeof(string)) { IsComputed = true };
		public readonly EntityDataColumn colFormFile = new EntityDataColumn("FormFile", typeof(string)) { IsComputed = true };
		public readonly EntityDataColumn colFormFileExists = new EntityDataColumn("FormFileExists", typeof(bool)) { DefaultValue = false, IsComputed = true };

	    #region method define

		/// <summary>
		/// Builds the path of a form document for the row and records whether that file exists at
		/// the moment of the call. The name is ServFormDocName with its extension replaced by
		/// ServFormDocExtension, so "Form" and "pdf" give "Form.pdf". DdVc wins over DdSkz as the
		/// subfolder: folder "docs" with DdVc "123" gives "docs\123\Form.pdf".
		/// </summary>
		public void SetAndCheckFormFile(DataRow row)
		{
			var ddSkz = DataUtility.ConvertField<string>(row, colDdSkz);
			var ddVc = DataUtility.ConvertField<string>(row, colDdVc);
			var pohodaExternalFolder = CommonSettings.Instance.ServExternalSystemDocFolder;
			string doc = Path.ChangeExtension(CommonSettings.Instance.ServFormDocName, CommonSettings.Instance.ServFormDocExtension);
			string path = string.Empty;
			// With no folder or no document name, the row is left unchanged. Path.ChangeExtension
			// returns null for a null name, and this check catches that as well.
			if (string.IsNullOrEmpty(pohodaExternalFolder) || string.IsNullOrEmpty(doc))
			{
				return;
			}

			if (!string.IsNullOrEmpty(ddVc))
			{
				path = Path.Combine(pohodaExternalFolder, ddVc, doc);
			}
			else if (!string.IsNullOrEmpty(ddSkz))
			{
				path = Path.Combine(pohodaExternalFolder, ddSkz, doc);
			}

			// If both DdVc and DdSkz are empty, FormFile and FormFileExists keep whatever values
			// they had before.
			if (!string.IsNullOrEmpty(path))
			{
				row[colFormFile] = path;
				row[colFormFileExists] = File.Exists(path);
			}
		}

		/// <summary>
		/// Sums TotalPrice over the parts whose work item id equals wid; when no row matches, the
		/// result is 0.
		/// </summary>
		public decimal GetSumPriceForWorkItem(int wid)
		{
			return this.UndeletedRows().Where(r => DataUtility.ConvertField<int>(r, colServOrderWorkItemID) == wid).Sum(r => DataUtility.ConvertField<decimal>(r, colTotalPrice));
		}

		#region data row handling

		public DataRow NewRecord(DataRow parentRow)
		{
			DataRow row = NewChildRow(parentRow);
			Rows.Add(row);
			return row;
		}

		/// <summary>
		/// With a parent, the copy is created through NewChildRow for that parent; without one, it
		/// is a plain new row. The row is added to Rows before CopyEntityRow fills it from srcRow.
		/// </summary>
		public DataRow InsertRowCopy(DataRow srcRow, DataRow parentRow = null)
		{
			DataRow row = null;

			if (parentRow != null)
			{
				row = NewChildRow(parentRow);
			}
			else
			{
				row = NewRow();
			}

			Rows.Add(row);
			CopyEntityRow(srcRow, row);
			return row;
		}

		public PartItem GetPartItem(int id)
		{
			// The first row with a matching id is used; an unknown id returns null instead of
			// throwing.
			DataRow row = UndeletedRows().Where(r => r.Field<int>(colServOrderPartID) == id).FirstOrDefault();
			if (row != null)
			{
				return GetPartItem(row);
			}

			return null;
		}

		public PartItem GetPartItem(DataRow row)
		{
			// PartID, WorkItemID and WorkerID are read with Field<int>, which throws on DBNull, so
			// these three columns must hold values. The other columns go through ConvertField,
			// with ExtID and ExtStoreID kept nullable. OrderID and ExtSerialNumId are left at
			// their defaults.
			PartItem part = new PartItem()
			{
				PartID = row.Field<int>(colServOrderPartID),
				WorkItemID = row.Field<int>(colServOrderWorkItemID),
				WorkerID = row.Field<int>(colWorkerID),
				UseTime = DataUtility.ConvertField<DateTime>(row, colUseTime),
				Name = DataUtility.ConvertField<string>(row, colName),
				UnitPrice = DataUtility.ConvertField<decimal>(row, colUnitPrice),
				Unit = DataUtility.ConvertField<string>(row, colUnit),
				Amount = DataUtility.ConvertField<decimal>(row, colAmount),
				TotalPrice = DataUtility.ConvertField<decimal>(row, colTotalPrice),
				ExtID = DataUtility.ConvertField<int?>(row, colExtID),
				ExtCode = DataUtility.ConvertField<string>(row, colExtCode),
				ExtStoreID = DataUtility.ConvertField<int?>(row, colExtStoreID),
				ExtIssueDocNum = DataUtility.ConvertField<string>(row, colExtIssueDocNum),
				ExtSerialNum = DataUtility.ConvertField<string>(row, colSN),
				Note = DataUtility.ConvertField<string>(row, colNote),
			};

			return part;
		}

		/// <summary>
		/// Writes every field except PartID, so the row keeps its own key. Setting UnitPrice and
		/// Amount triggers OnColumnChanged, which recomputes TotalPrice. Because TotalPrice is
		/// written after both, the row ends up with the item's own total.
		/// </summary>
		public void SetDataRow(DataRow row, PartItem itm)
		{
			row[colServOrderWorkItemID] = itm.WorkItemID;
			row[colWorkerID] = itm.WorkerID;
			row[colUseTime] = itm.UseTime;
			row[colName] = itm.Name;
			row[colUnitPrice] = itm.UnitPrice;
			row[colUnit] = itm.Unit;
			row[colAmount] = itm.Amount;
			row[colTotalPrice] = itm.TotalPrice;
			// A null ExtID or ExtStoreID is stored as DBNull.
			row[colExtID] = itm.ExtID ?? (object)DBNull.Value;
			row[colExtCode] = itm.ExtCode;
			row[colExtStoreID] = itm.ExtStoreID ?? (object)DBNull.Value;
			row[colExtIssueDocNum] = itm.ExtIssueDocNum;
			row[colSN] = itm.ExtSerialNum;
			row[colNote] = itm.Note;
		}

		/// <summary>
		/// Fills a part row from a stock movement row: date, movement id as ExtID, the stock
		/// supply's name and unit, amount, document number and note. Both stock prices are
		/// converted by VATamount at the movement's VAT rate: each price is set as PriceTotal,
		/// Compute runs, and PriceBase is stored.
		/// </summary>
		public void SetDataRowFromStockMove(DataRow row, DataRow rowStock, StockMovementTable tblStock)
		{
			VATamount VATAmount = new VATamount();
			// The VAT rate is read as a double and cast to decimal. It is set once and serves both
			// price conversions.
			VATAmount.VATRate = (decimal)DataUtility.ConvertField<double>(rowStock, tblStock.colVATRate);
			row[colUseTime] = DataUtility.ConvertField<DateTime>(rowStock, tblStock.colDocDate);
			row[colExtID] = rowStock[tblStock.colStockMovementID];
			int stockSupplyId = DataUtility.ConvertField<int>(rowStock, tblStock.colStockSupplyID);
			row[colName] = GlobalLists.StockSupplyList.TableList.GetStockSupplyName(stockSupplyId);
			VATAmount.PriceTotal = DataUtility.ConvertField<decimal>(rowStock, tblStock.colUnitPrice);
			VATAmount.Compute();
			row[colUnitPrice] = VATAmount.PriceBase;
			row[colUnit] = DataUtility.NullToDbNull(GlobalLists.StockSupplyList.TableList.GetMeasureUnit(stockSupplyId));
			row[colAmount] = rowStock[tblStock.colAmount];
			// The UnitPrice and Amount writes above already recomputed TotalPrice through
			// OnColumnChanged. This later write replaces that value with the converted stock
			// total. TotalPrice is not a watched column, so this write triggers no further
			// recompute.
			VATAmount.PriceTotal = DataUtility.ConvertField<decimal>(rowStock, tblStock.colTotalPrice);
			VATAmount.Compute();
			row[colTotalPrice] = VATAmount.PriceBase;
			row[colExtIssueDocNum] = rowStock[tblStock.colDocNumber];
			row[colNote] = rowStock[tblStock.colNote];

			// The serial number is copied only when the stock table actually contains that column.
			if (tblStock.Columns.Contains(tblStock.colSerialNumber.ColumnName))
			{
				row[colSN] = rowStock[tblStock.colSerialNumber];
			}
		}

		#endregion

		#endregion

	    #region property
	    /// <summary>
	    /// Null when the table is not inside an EntityServOrder dataset, because the as cast yields
	    /// null.
	    /// </summary>
	    public EntityServOrder ServOrderDS { get { return DataSet as EntityServOrder; } }
	    #endregion

		#region event handling

		/// <summary>
		/// Only changes to UnitPrice or Amount recompute the row. ComputePartPrice's write to
		/// TotalPrice raises this handler again, but TotalPrice is outside the array, so the chain
		/// stops after one level.
		/// </summary>
		protected override void OnColumnChanged(DataColumnChangeEventArgs e)
		{
			base.OnColumnChanged(e);

			DataColumn[] colArrayCompute = new DataColumn[] { 
				colUnitPrice, 
				colAmount
			};


			if (colArrayCompute.Contains(e.Column))
			{
				ComputePartPrice(e.Row);

				// A standalone table still recomputes the row but has no order total to refresh.
				if (ServOrderDS != null)
				{
					ServOrderDS.RefreshTotalPrice();
				}
			}
		}

		/// <summary>
		/// After a row is deleted, the owning dataset recomputes the order total.
		/// </summary>
		protected override void OnRowDeleted(DataRowChangeEventArgs e)
		{
			base.OnRowDeleted(e);
			if (ServOrderDS != null)
			{
				ServOrderDS.RefreshTotalPrice();
			}
		}

		#endregion

		#region - price

		/// <summary>
		/// Reads Amount and UnitPrice from the row and stores ServPartPriceComputer's result in
		/// TotalPrice.
		/// </summary>
		private void ComputePartPrice(DataRow row)
		{
			decimal amount = DataUtility.ConvertField<decimal>(row, colAmount);
			decimal unitPrice = DataUtility.ConvertField<decimal>(row, colUnitPrice);
			row[colTotalPrice] = ServPartPriceComputer.ComputePartPrice(amount, unitPrice);
		}

		/// <summary>
		/// Sums TotalPrice over the rows from UndeletedRows; an empty table gives 0.
		/// </summary>
		public decimal GetTotalPrice()
		{
			return UndeletedRows().Sum(r => DataUtility.ConvertField<decimal>(r, colTotalPrice));
		}

		/// <summary>
		/// Recomputing each row raises OnColumnChanged for TotalPrice only, so the order total is
		/// not refreshed by this loop. A part issued by an issue slip keeps the slip's price, which
		/// SavePartItem gave it.
		/// </summary>
		public void RecomputeAllPartPrices()
		{
			// Only rows with an empty ExtIssueDocNum are recomputed; rows that carry an issue
			// document number are skipped.
			foreach (var row in UndeletedRows().Where(r => String.IsNullOrEmpty(DataUtility.ConvertField<string>(r, colExtIssueDocNum))))
			{
				ComputePartPrice(row);
			}
		}

		/// <summary>
		/// Takes the rows whose IsExternal is true out of the table.
		/// </summary>
		public void RemoveExternalRecords()
		{
			var rowsFO = UndeletedRows().Where(r => r.Field<bool>(colIsExternal)).ToList();
			// Rows.Remove drops the rows from the collection outright, unlike Delete, which marks
			// them Deleted. The rows are collected with ToList first so the collection is not
			// changed while it is being enumerated.
			rowsFO.ForEach(r => this.Rows.Remove(r));
		}

		#endregion
	}

    /// <summary>
    /// Plain value carrier for one part; GetPartItem fills it from a row and SetDataRow writes it
    /// back.
    /// </summary>
    public class PartItem
	{
		public int OrderID { get; set; }

		public int PartID { get; set; }

		public int WorkItemID { get; set; }

		public int WorkerID { get; set; }

		public DateTime UseTime { get; set; }

		public string Name { get; set; }

		public decimal UnitPrice { get; set; }

		public string Unit { get; set; }

		public decimal Amount { get; set; }

		public decimal TotalPrice { get; set; }

		/// <summary>
		/// id of stockmoment or Extmodule mowement
		/// - for type = FO Part : StockMomentID
		/// - for type = Module Part : (ext module)
		/// </summary>
		public int? ExtID { get; set; }

		public string ExtCode { get; set; }

		public int? ExtStoreID { get; set; }

		public string ExtIssueDocNum { get; set; }

		public string ExtSerialNum { get; set; }

		public int ExtSerialNumId { get; set; }

		public string Note { get; set; }
	}

	/// <summary>
	/// Holds documents from an external system linked to a service order, each with a number, type,
	/// subject, date, price and address name.
	/// </summary>
	public class TableServExternalDocuments : EntityDataTable
	{
		public TableServExternalDocuments()
		{
			TableName = "_tblExternalDocuments";

			Columns.AddRange(new DataColumn[] {
				colServOrderID,
				colID, 
				colExternalDocNumber, 
				colDocType, 
				colSubject, 
				colDate, 
				colPrice,
				colAddressName
			});
		}

		public readonly EntityDataColumn colServOrderID = new EntityDataColumn("ServOrderID", typeof(int));	
		public readonly EntityDataColumn colID = new EntityDataColumn("ID", typeof(int));
		public readonly EntityDataColumn colExternalDocNumber = new EntityDataColumn("ExternalDocNumber", typeof(string));
		public readonly EntityDataColumn colDocType = new EntityDataColumn("DocType", typeof(int));
		public readonly EntityDataColumn colSubject = new EntityDataColumn("Subject", typeof(string));
		public readonly EntityDataColumn colDate = new EntityDataColumn("Date", typeof(DateTime));
		public readonly EntityDataColumn colPrice = new EntityDataColumn("Price", typeof(decimal));
		public readonly EntityDataColumn colAddressName = new EntityDataColumn("AddressName", typeof(string));

		/// <summary>
		/// Sums Price over the rows from UndeletedRows.
		/// </summary>
		public decimal GetTotalPrice()
		{
			return UndeletedRows().Sum(r => DataUtility.ConvertField<decimal>(r, colPrice));
		}

		/// <summary>
		/// Copies into this table the rows of tblExt whose ExternalDocNumber is not already present
		/// here, optionally under parentRow. The known numbers are collected once, before the loop.
		/// With "A" here and "A", "B", "B" in tblExt, both "B" rows are added.
		/// </summary>
		public void MergeDocuments(TableServExternalDocuments tblExt, DataRow parentRow = null)
		{
			var docNums = UndeletedRows().Select(r => DataUtility.ConvertField<string>(r, colExternalDocNumber)).ToList();
			var newRows = tblExt.UndeletedRows().Where(r => !docNums.Contains(DataUtility.ConvertField<string>(r, tblExt.colExternalDocNumber)));

			foreach (var row in newRows)
			{
				this.AddCopyEntityRow(row, parentRow);
			}
		}

		/// <summary>
		/// Joins the document number and subject with a comma and a space, so "D-1" and "Repair"
		/// give "D-1, Repair". A null value is formatted as an empty string.
		/// </summary>
		public string GetPOHODAIssueSlipItemText(DataRow row)
		{
			//*akce: docNumber, subject
			string extDocId = DataUtility.ConvertField<string>(row, colExternalDocNumber);
			string text = DataUtility.ConvertField<string>(row, colSubject);
			return String.Format("{0}, {1}", extDocId, text);
		}
	}
}
