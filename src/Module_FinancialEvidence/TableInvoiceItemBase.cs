/*
 * Provides the common base for invoice item tables, whose subclasses supply the concrete row type
 * and the list of invoice subject descriptions keyed by WA. The base defines the shared item
 * columns and builds rows of the subclass's type. When a row is deleted, it records the deleted
 * source record, identified by WA key, record id and master id, in a list that is emptied when the
 * table is cleared. It also sums non-deleted items per VAT rate into a recap table and caches
 * loaded airplanes by registration. InvoiceItemRowBase exposes the shared columns as typed
 * properties and computes an item's VAT split from its total price and rate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using FO.Module_Accounts;
using FO.Data;
using FO.Gen;

namespace FO.Module_FinancialEvidence
{
   /// <summary>
   /// Abstract item table; subclasses must implement GetRowTypeInternal and GetInvoiceSubjectInfos.
   /// </summary>
   public abstract class TableInvoiceItemBase : EntityDataTable
   {
      public readonly EntityDataColumn colInvoiceID = new EntityDataColumn("InvoiceID", typeof(int)) { Copy = false };

      public readonly EntityDataColumn colAccountID = new EntityDataColumn("AccountID", typeof(int)) { DefaultValue = 0 };
      public readonly EntityDataColumn colRecordID = new EntityDataColumn("RecordID", typeof(int)) { DefaultValue = 0 };
      public readonly EntityDataColumn colWA = new EntityDataColumn("WA", typeof(string));    // WA auditu
      public readonly EntityDataColumn colDocNumber = new EntityDataColumn("DocNumber", typeof(string));
      /// <summary>
      /// New items default to an outgoing move type.
      /// </summary>
      public readonly EntityDataColumn colMoveType = new EntityDataColumn("MoveType", typeof(int)) { DefaultValue = ExternalMoveType.Outgoing };
      public readonly EntityDataColumn colTotalPrice = new EntityDataColumn("TotalPrice", typeof(decimal)) { DefaultValue = 0 };
      public readonly EntityDataColumn colVATrate = new EntityDataColumn("VATrate", typeof(double)) { DefaultValue = 0.0 };
      public readonly EntityDataColumn colVATamount = new EntityDataColumn("VATamount", typeof(decimal)) { DefaultValue = 0 };
      public readonly EntityDataColumn colPriceWithoutVAT = new EntityDataColumn("PriceWithoutVAT", typeof(decimal)) { DefaultValue = 0 };

      /// <summary>
      /// Deleted source records collected by OnRowDeleting and exposed through DeletedItems; it
      /// holds at most one entry per RecordId and WA key pair.
      /// </summary>
      List<DeletedInvoiceItem> _deletedItems = new List<DeletedInvoiceItem>();
      public TableInvoiceItemBase()
      {
         DataColumn[] columns = new DataColumn[] { colInvoiceID, colAccountID, colRecordID, colWA, colDocNumber, colMoveType, colTotalPrice, colVATrate, colVATamount, colPriceWithoutVAT };
         Columns.AddRange(columns);
      }

      #region dataset
      protected override Type GetRowType()
      {
         return GetRowTypeInternal();
      }

      /// <summary>
      /// Cache of loaded airplanes keyed by registration; entries stay until ClearAirplaneCache is
      /// called.
      /// </summary>
      Dictionary<String, EntityAirplane> _airplaneCache = new Dictionary<string, EntityAirplane>();
      protected void ClearAirplaneCache()
      {
         _airplaneCache.Clear();
      }
      /// <summary>
      /// Returns the cached airplane for registration, or loads it with its account and tariffs and
      /// caches it; a null registration makes TryGetValue throw ArgumentNullException.
      /// </summary>
      protected EntityAirplane GetAirplane(String registration)
      {
         EntityAirplane ap = null;
         if (!_airplaneCache.TryGetValue(registration, out ap))
         {
            ap = new EntityAirplane();
            DataManagerAirplane man = new DataManagerAirplane();
            Int32 airplaneAccountID = man.GetAirplaneAccountIdByRegistration(registration);
            ap.LoadEntity(airplaneAccountID, AirplaneLoadingComplexity.Account | AirplaneLoadingComplexity.Tariffs);
            _airplaneCache[registration] = ap;
         }
         return ap;
      }

      protected abstract System.Type GetRowTypeInternal();

      /// <summary>
      /// Creates a row of the subclass's type through its constructor taking a DataRowBuilder; a
      /// type without such a public constructor makes CreateInstance throw MissingMethodException.
      /// </summary>
      protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
      {
         Type type = GetRowTypeInternal();
         DataRow row = (DataRow)Activator.CreateInstance(type, new object[] { builder });
         return row;
      }
      #endregion
      #region deletion
      /// <summary>
      /// Records the source record behind a row being deleted; the row's values are still readable
      /// here because RowDeleting is raised before the row is marked deleted.
      /// </summary>
      protected override void OnRowDeleting(DataRowChangeEventArgs e)
      {
         base.OnRowDeleting(e);

         // Nothing is recorded when the subclass returns false from SetIsInvoiceSubject.
         if (!SetIsInvoiceSubject)           // jen nastavené faktury 
            return;

         DeletedInvoiceItem delItm = new DeletedInvoiceItem();
         delItm.WAKey = e.Row.ConvertField<String>(colWA);
         // Rows whose WA key matches no subject info are not tracked.
         InvoiceSubjectInfo info  = GetInvoiceSubjectInfo(delItm.WAKey);

         if (info == null)
            return;

         delItm.RecordId = e.Row.ConvertField<Int32>(info.InternalDocItemIdField);
         delItm.MasterId = e.Row.ConvertField<Int32>(info.InternalMasterIdField);
         // Skips duplicates: deleting a second row with the same RecordId and WA key adds nothing.
         IEnumerable<DeletedInvoiceItem> col = (from di in _deletedItems where di.RecordId == delItm.RecordId && di.WAKey == delItm.WAKey select di);
         if (col.Count() == 0)
            _deletedItems.Add(delItm);

      }

      /// <summary>
      /// Emptying the table also forgets the pending deleted items.
      /// </summary>
      protected override void OnTableCleared(DataTableClearEventArgs e)
      {
         base.OnTableCleared(e);
         _deletedItems.Clear();
      }

      public virtual Boolean SetIsInvoiceSubject
      {
         get { return true; }
      }

      /// <summary>
      /// Returns the first subject info whose WAKey equals waKey, or null when none matches; the
      /// subclass list is requested again on each call.
      /// </summary>
      public InvoiceSubjectInfo GetInvoiceSubjectInfo(String waKey)
      {
         var item = from inf in GetInvoiceSubjectInfos() where inf.WAKey == waKey select inf;
         return item.FirstOrDefault();
      }

      public abstract IEnumerable<InvoiceSubjectInfo> GetInvoiceSubjectInfos();

      /// <summary>
      /// The EntityInvoice this table belongs to, or null when the table is not in a DataSet of
      /// that type.
      /// </summary>
      public EntityInvoice Invoice
      {
         get { return DataSet as EntityInvoice; }
      }

      /// <summary>
      /// Returns the live list itself, so later deletions and Clear calls show up in it.
      /// </summary>
      public IEnumerable<DeletedInvoiceItem> DeletedItems
      {
         get { return _deletedItems; }
      }
      #endregion
      #region logic
      /// <summary>
      /// Adds one recap row per distinct VAT rate with that rate's summed VAT, base and total; for
      /// example items at rate 21 with totals 100 and 50 plus one at rate 0 with 30 yield two rows
      /// with totals 150 and 30.
      /// </summary>
      public void GetVATrecap(TableInvoiceVATRecap tblRecap)
      {
         // Deleted rows are excluded because reading their values would throw; every remaining row
         // must be an InvoiceItemRowBase or the cast throws InvalidCastException.
         var items =
                this.AsEnumerable().Cast<InvoiceItemRowBase>().Where(r => r.RowState != DataRowState.Deleted).GroupBy(r => r.VATrate).Select(g => new VatRecapSums<double, Decimal, Decimal, Decimal>(g.Key, g.Sum(r => r.VATamount), g.Sum(r => r.PriceWithoutVAT), g.Sum(r => r.TotalPrice)));

         // Rows are appended to tblRecap without clearing it first.
         foreach (VatRecapSums<double, Decimal, Decimal, Decimal> item in items)
         {
            InvoiceVATRecapRow recapRow = tblRecap.InsertNewRow();
            recapRow.VATrate = item.VatRate;
            recapRow.VATamount = item.VatAmountSum;
            recapRow.PriceWithoutVAT = item.VatBase;
            recapRow.TotalPrice = item.TotalPrice;
         }
      }


      /// <summary>
      /// Returns an error message naming the row's DocNumber when its IsInvoiceSubject column is
      /// true, otherwise an empty string; the row must have that column with a non-null value.
      /// </summary>
      protected String CheckIsInvoiceSubject(DataRow row)
      {
         Boolean invoiceSubject = row.Field<Boolean>("IsInvoiceSubject");
         if (invoiceSubject)
            return String.Format(Resources.err_itemIsAlreadySubjectOfInvoice, row.ConvertField<String>("DocNumber"));
         return String.Empty;
      }
      #endregion
   }

   /// <summary>
   /// Identifies one deleted item's source record by WA key plus record and master ids.
   /// </summary>
   public class DeletedInvoiceItem
   {
      public String WAKey { get; set; }
      public Int32 RecordId { get; set; } //primarky rekordu (ndt, jizda...)
      public Int32 MasterId { get; set; } //primaky misstra (nehoda, calc.result...)

      public DeletedInvoiceItem(){}
   }

   /// <summary>
   /// Base row for item tables; it works only inside a TableInvoiceItemBase, because the properties
   /// resolve their columns through that table.
   /// </summary>
   public class InvoiceItemRowBase : DataRow
   {
      public InvoiceItemRowBase(DataRowBuilder bld)
         : base(bld)
      { }

      #region columns
      TableInvoiceItemBase TypedTable
      {
         get { return GetTypedTable<TableInvoiceItemBase>(); }
      }
      /// <summary>
      /// Throws InvalidCastException when the row's table is not of type T.
      /// </summary>
      protected T GetTypedTable<T>() where T : DataTable
      {
         T dataTable = Table as T;
         if (dataTable == null)
            throw (new InvalidCastException("FO: DataTable není očekávaného typu."));
         return dataTable;
      }

      /// <summary>
      /// Returns default(T) for a null value, for example 0 for Int32 or null for String; otherwise
      /// it unboxes, so T must match the stored column type exactly.
      /// </summary>
      public T GetValue<T>(DataColumn col)
      {
         T v = default(T);
         if (!IsNull(col))
            v = (T)this[col.ColumnName];
         return v;
      }
      public Int32 InvoiceID
      {
         get { return GetValue<Int32>(TypedTable.colInvoiceID); }
         set { this[TypedTable.colInvoiceID] = value; }
      }
      public Int32 AccountID
      {
         get { return GetValue<Int32>(TypedTable.colAccountID); }
         set { this[TypedTable.colAccountID] = value; }
      }
      public Int32 RecordID
      {
         get { return GetValue<Int32>(TypedTable.colRecordID); }
         set { this[TypedTable.colRecordID] = value; }
      }
      public String WA
      {
         get { return GetValue<String>(TypedTable.colWA); }
         set { this[TypedTable.colWA] = value; }
      }

      public String DocNumber
      {
         get { return GetValue<String>(TypedTable.colDocNumber); }
         set { this[TypedTable.colDocNumber] = value; }
      }
      public Int32 MoveType
      {
         get { return GetValue<Int32>(TypedTable.colMoveType); }
         set { this[TypedTable.colMoveType] = value; }
      }
      public Decimal TotalPrice
      {
         get { return GetValue<Decimal>(TypedTable.colTotalPrice); }
         set { this[TypedTable.colTotalPrice] = value; }
      }
      public Double VATrate
      {
         get { return GetValue<Double>(TypedTable.colVATrate); }
         set { this[TypedTable.colVATrate] = value; }
      }
      public Decimal VATamount
      {
         get { return GetValue<Decimal>(TypedTable.colVATamount); }
         set { this[TypedTable.colVATamount] = value; }
      }
      public Decimal PriceWithoutVAT
      {
         get { return GetValue<Decimal>(TypedTable.colPriceWithoutVAT); }
         set { this[TypedTable.colPriceWithoutVAT] = value; }
      }
      #endregion
      #region helperMethods

      /// <summary>
      /// Fills VATamount and PriceWithoutVAT from the current TotalPrice and VATrate, so both must
      /// be set before the call.
      /// </summary>
      public void ComputeVATamount()
      {
         // Here VATamount names the calculator type; the assignment further down targets the row's
         // VATamount property.
         VATamount computer = new VATamount();
         computer.PriceTotal = TotalPrice;
         // Converting the double rate to decimal throws OverflowException for NaN or infinite
         // values.
         computer.VATRate = (Decimal)VATrate;
         computer.Compute();
         VATamount = computer.VAT;
         PriceWithoutVAT = computer.PriceBase;
      }
      #endregion
   }
}
