/*
 * Defines the invoice header table and a typed row over it. The table's columns hold the invoice's
 * numbering, dates, addressee, the three sets of sums and the payment symbols, followed by the
 * standard audit columns. NewRecord resets the table to one fresh row filled with defaults,
 * SetAddress copies addressee data into it, and GetGeneralInvoiceNumber picks which number to
 * show. InvoiceRow exposes each column as a typed property that reads and writes through the
 * owning table's column objects, so a row only works inside a TableInvoice.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FO.Gen;
using FO.Data;
using FO.Users;
using FO.Settings;

namespace FO.Module_FinancialEvidence
{
   /// <summary>
   /// Header table whose rows are created as InvoiceRow; the column fields below are shared by the
   /// table's methods and by every InvoiceRow accessor.
   /// </summary>
   public class TableInvoice : TypedEntityDataTable<InvoiceRow>
   {
      public const string TABLE_NAME = "tblInvoice";

      /// <summary>
      /// Auto-increment key, read back by InvoiceRow.InvoiceID.
      /// </summary>
      public readonly EntityDataColumnAutoIncrement colInvoiceID = new EntityDataColumnAutoIncrement("InvoiceID");
      /// <summary>
      /// The numbering, date, sum and variable-symbol columns set Copy to false, while subject,
      /// note, issuer, address and constant-symbol columns keep the default.
      /// </summary>
      public readonly EntityDataColumn colDocNumber = new EntityDataColumn("DocNumber", typeof(String)) { Copy = false };
      public readonly EntityDataColumn colExternalDocNumber = new EntityDataColumn("ExternalDocNumber", typeof(String)) { Copy = false };
      public readonly EntityDataColumn colDateIssue = new EntityDataColumn("DateIssue", typeof(DateTime)) { Copy = false };
      public readonly EntityDataColumn colDateTax = new EntityDataColumn("DateTax", typeof(DateTime)) { Copy = false };
      public readonly EntityDataColumn colDateMaturity = new EntityDataColumn("DateMaturity", typeof(DateTime)) { Copy = false };
      public readonly EntityDataColumn colSubject = new EntityDataColumn("Subject", typeof(String));
      public readonly EntityDataColumn colNote = new EntityDataColumn("Note", typeof(String));
      public readonly EntityDataColumn colIssuePerson = new EntityDataColumn("IssuePerson", typeof(String));
      public readonly EntityDataColumn colAddressName = new EntityDataColumn("AddressName", typeof(String));
      public readonly EntityDataColumn colAddressStreet = new EntityDataColumn("AddressStreet", typeof(String));
      public readonly EntityDataColumn colAddressCity = new EntityDataColumn("AddressCity", typeof(String));
      public readonly EntityDataColumn colAddressZIP = new EntityDataColumn("AddressZIP", typeof(String));
      public readonly EntityDataColumn colAddressICO = new EntityDataColumn("AddressICO", typeof(String));
      public readonly EntityDataColumn colAddressDIC = new EntityDataColumn("AddressDIC", typeof(String));
      public readonly EntityDataColumn colAddressEmail = new EntityDataColumn("AddressEmail", typeof(String));
      /// <summary>
      /// The nine sum columns default to 0 so a new row starts with zero totals rather than nulls.
      /// </summary>
      public readonly EntityDataColumn colSumVATamount = new EntityDataColumn("SumVATamount", typeof(decimal)) { DefaultValue = 0, Copy = false };
      public readonly EntityDataColumn colSumWithoutVAT = new EntityDataColumn("SumWithoutVAT", typeof(decimal)) { DefaultValue = 0, Copy = false };
      public readonly EntityDataColumn colSumTotalPrice = new EntityDataColumn("SumTotalPrice", typeof(decimal)) { DefaultValue = 0, Copy = false };
      public readonly EntityDataColumn colSumAdvanceVATamount = new EntityDataColumn("SumAdvanceVATamount", typeof(decimal)) { DefaultValue = 0, Copy = false };
      public readonly EntityDataColumn colSumAdvanceWithoutVAT = new EntityDataColumn("SumAdvanceWithoutVAT", typeof(decimal)) { DefaultValue = 0, Copy = false };
      public readonly EntityDataColumn colSumAdvancePrice = new EntityDataColumn("SumAdvancePrice", typeof(decimal)) { DefaultValue = 0, Copy = false };
      public readonly EntityDataColumn colSumResultVATamount = new EntityDataColumn("SumResultVATamount", typeof(decimal)) { DefaultValue = 0, Copy = false };
      public readonly EntityDataColumn colSumResultWithoutVAT = new EntityDataColumn("SumResultWithoutVAT", typeof(decimal)) { DefaultValue = 0, Copy = false };
      public readonly EntityDataColumn colSumResultPrice = new EntityDataColumn("SumResultPrice", typeof(decimal)) { DefaultValue = 0, Copy = false };
      /// <summary>
      /// Defaults to false, so GetGeneralInvoiceNumber returns DocNumber unless this flag is set
      /// explicitly.
      /// </summary>
      public readonly EntityDataColumn colUseExternalNumber = new EntityDataColumn("UseExternalNumber", typeof(bool)) { DefaultValue = false, Copy = false };

      public readonly EntityDataColumn colSymbolVar = new EntityDataColumn("SymbolVar", typeof(String)) { Copy = false };
      public readonly EntityDataColumn colSymbolConst = new EntityDataColumn("SymbolConst", typeof(String));
      public readonly EntityDataColumn colAccountID = new EntityDataColumn("AccountID", typeof(Int32));

      public TableInvoice()
      {
         // Columns are added in this listed order, ahead of the audit columns added next.
         DataColumn[] columns = new[] { colInvoiceID, colDocNumber, colExternalDocNumber, colDateIssue, colDateTax, colDateMaturity, colSubject, colNote, colIssuePerson, colAddressName, colAddressStreet, colAddressCity, colAddressZIP, colAddressICO, colAddressDIC, colAddressEmail, colSumVATamount, colSumWithoutVAT, colSumTotalPrice, colSumAdvanceVATamount, colSumAdvanceWithoutVAT, colSumAdvancePrice, colSumResultVATamount, colSumResultWithoutVAT, colSumResultPrice, colUseExternalNumber, colSymbolVar, colSymbolConst, colAccountID  };
         Columns.AddRange(columns);
         EntityDataTableStdColumns.AddAuditColumns(this);
         TableName = TABLE_NAME;
         // Period validation is tied to the tax date, not to the issue or maturity date.
         SetPeriodValidation(colDateTax);
         SetLocking();
      }

      /// <summary>
      /// Clears the table, adds one empty row and fills the defaults for a new invoice.
      /// </summary>
      public void NewRecord()
      {
         // Clear removes any previous rows, so after this call the table holds exactly the one row
         // added below.
         Clear();
         DataRow row = NewRow();
         Rows.Add(row);
         // Issue and tax dates both take the date part of ImplicitFlightDate, and maturity is that
         // date plus the configured number of days; for example 10 maturity days from the 1st of a
         // month gives the 11th.
         colDateIssue.Value = colDateTax.Value = ImplicitFlightDate.Date;
         colDateMaturity.Value = ImplicitFlightDate.Date.AddDays(CommonSettings.Instance.InvoiceMaturityDays);
         // Draws the next document number from the invoice number line for the current economic
         // period's year.
         colDocNumber.Value = Gen.DocNumberLineManagers.InvoiceNumLine.GetNextDocNumber(EconomicalPeriodManager.Current.Year);
         colIssuePerson.Value = User.Current.UserName;
         // Fixed constant symbol assigned to every new invoice.
         colSymbolConst.Value = "0308";
         // Must run after DocNumber is set: the variable symbol is the new document number with
         // its number-line prefix removed.
         colSymbolVar.Value = DocNumberLineManagers.InvoiceNumLine.Definition.GetPartWithoutPrefix(colDocNumber.GetValue<String>());
      }

      /// <summary>
      /// Copies the addressee fields from address into the invoice's address columns.
      /// </summary>
      public void SetAddress(Address address)
      {
         // Does nothing when the table is not loaded; otherwise a null address throws
         // NullReferenceException on the first field read.
         if (!IsLoaded)
            return;

         colAddressName.Value = address.Name;
         colAddressCity.Value = address.City;
         colAddressStreet.Value = address.Street;
         colAddressZIP.Value = address.Zip;
         colAddressICO.Value = address.ICO;
         colAddressDIC.Value = address.DIC;
         colAddressEmail.Value = address.Email;
         // An AccountId of 0 leaves the existing AccountID in place instead of overwriting it with
         // zero.
         if (address.AccountId != 0)
            colAccountID.Value = address.AccountId;

      }

      /// <summary>
      /// Returns the external document number when UseExternalNumber is true, otherwise the
      /// internally generated DocNumber.
      /// </summary>
      public String GetGeneralInvoiceNumber()
      {
         String res = String.Empty;

         if (colUseExternalNumber.GetValue<Boolean>())
            res = colExternalDocNumber.GetValue<String>();
         else
            res = colDocNumber.GetValue<String>();

         return res;
      }
   }

   /// <summary>
   /// Typed row for TableInvoice; each property reads through GetValue and writes through the
   /// indexer using the table's column field, so the properties follow the column definitions
   /// above.
   /// </summary>
   public class InvoiceRow : TypedDataRow<TableInvoice>
   {
      public InvoiceRow(DataRowBuilder bld)
         : base(bld)
      { }

      public Int32 InvoiceID
      {
         get { return GetValue<Int32>(TypedTable.colInvoiceID); }
         set { this[TypedTable.colInvoiceID] = value; }
      }
      public String DocNumber
      {
         get { return GetValue<String>(TypedTable.colDocNumber); }
         set { this[TypedTable.colDocNumber] = value; }
      }
      public String ExternalDocNumber
      {
         get { return GetValue<String>(TypedTable.colExternalDocNumber); }
         set { this[TypedTable.colExternalDocNumber] = value; }
      }
      public DateTime DateIssue
      {
         get { return GetValue<DateTime>(TypedTable.colDateIssue); }
         set { this[TypedTable.colDateIssue] = value; }
      }
      public DateTime DateTax
      {
         get { return GetValue<DateTime>(TypedTable.colDateTax); }
         set { this[TypedTable.colDateTax] = value; }
      }
      public DateTime DateMaturity
      {
         get { return GetValue<DateTime>(TypedTable.colDateMaturity); }
         set { this[TypedTable.colDateMaturity] = value; }
      }
      public String Subject
      {
         get { return GetValue<String>(TypedTable.colSubject); }
         set { this[TypedTable.colSubject] = value; }
      }
      public String Note
      {
         get { return GetValue<String>(TypedTable.colNote); }
         set { this[TypedTable.colNote] = value; }
      }
      public String IssuePerson
      {
         get { return GetValue<String>(TypedTable.colIssuePerson); }
         set { this[TypedTable.colIssuePerson] = value; }
      }
      public String AddressName
      {
         get { return GetValue<String>(TypedTable.colAddressName); }
         set { this[TypedTable.colAddressName] = value; }
      }
      public String AddressStreet
      {
         get { return GetValue<String>(TypedTable.colAddressStreet); }
         set { this[TypedTable.colAddressStreet] = value; }
      }
      public String AddressCity
      {
         get { return GetValue<String>(TypedTable.colAddressCity); }
         set { this[TypedTable.colAddressCity] = value; }
      }
      public String AddressZIP
      {
         get { return GetValue<String>(TypedTable.colAddressZIP); }
         set { this[TypedTable.colAddressZIP] = value; }
      }
      public String AddressICO
      {
         get { return GetValue<String>(TypedTable.colAddressICO); }
         set { this[TypedTable.colAddressICO] = value; }
      }
      public String AddressDIC
      {
         get { return GetValue<String>(TypedTable.colAddressDIC); }
         set { this[TypedTable.colAddressDIC] = value; }
      }
      public String AddressEmail
      {
         get { return GetValue<String>(TypedTable.colAddressEmail); }
         set { this[TypedTable.colAddressEmail] = value; }
      }
      public Decimal SumVATamount
      {
         get { return GetValue<Decimal>(TypedTable.colSumVATamount); }
         set { this[TypedTable.colSumVATamount] = value; }
      }
      public Decimal SumWithoutVAT
      {
         get { return GetValue<Decimal>(TypedTable.colSumWithoutVAT); }
         set { this[TypedTable.colSumWithoutVAT] = value; }
      }
      public Decimal SumTotalPrice
      {
         get { return GetValue<Decimal>(TypedTable.colSumTotalPrice); }
         set { this[TypedTable.colSumTotalPrice] = value; }
      }
      public Decimal SumAdvanceVATamount
      {
         get { return GetValue<Decimal>(TypedTable.colSumAdvanceVATamount); }
         set { this[TypedTable.colSumAdvanceVATamount] = value; }
      }
      public Decimal SumAdvanceWithoutVAT
      {
         get { return GetValue<Decimal>(TypedTable.colSumAdvanceWithoutVAT); }
         set { this[TypedTable.colSumAdvanceWithoutVAT] = value; }
      }
      public Decimal SumAdvancePrice
      {
         get { return GetValue<Decimal>(TypedTable.colSumAdvancePrice); }
         set { this[TypedTable.colSumAdvancePrice] = value; }
      }
      public Decimal SumResultVATamount
      {
         get { return GetValue<Decimal>(TypedTable.colSumResultVATamount); }
         set { this[TypedTable.colSumResultVATamount] = value; }
      }
      public Decimal SumResultWithoutVAT
      {
         get { return GetValue<Decimal>(TypedTable.colSumResultWithoutVAT); }
         set { this[TypedTable.colSumResultWithoutVAT] = value; }
      }
      public Decimal SumResultPrice
      {
         get { return GetValue<Decimal>(TypedTable.colSumResultPrice); }
         set { this[TypedTable.colSumResultPrice] = value; }
      }
      public Boolean UseExternalNumber
      {
         get { return GetValue<Boolean>(TypedTable.colUseExternalNumber); }
         set { this[TypedTable.colUseExternalNumber] = value; }
      }

      public String SymbolVar
      {
         get { return GetValue<String>(TypedTable.colSymbolVar); }
         set { this[TypedTable.colSymbolVar] = value; }
      }
      public String SymbolConst
      {
         get { return GetValue<String>(TypedTable.colSymbolConst); }
         set { this[TypedTable.colSymbolConst] = value; }
      }

   }
}
