/*
 * Defines the stock price-list table tblStockTariff, which adds VAT, IsPrimary and IsForServ
 * columns to the Code, Name and FullName columns from the base. StockTariffRow exposes each column
 * as a typed property that reads through GetValue and writes straight to the row.
 * GetTarrifCodeForServ returns the code of the tariff flagged for service.
 */
using System;
using System.Linq;
using System.Data;

using FO.Data;
using FO.Module_Lists;

namespace FO.Module_Stores
{
    /// <summary>
    /// Definice sloupcu pro cenik.
    /// </summary>
    public class StockTariffTable : TariffTableBase<StockTariffRow>
	{
		/// <summary>
		/// New rows start with VAT 0, IsPrimary true and IsForServ false.
		/// </summary>
		public readonly DataColumn colVAT = new DataColumn("VAT", typeof(double)) {DefaultValue = 0};
        public readonly DataColumn colIsPrimary = new DataColumn("IsPrimary", typeof(bool)) {DefaultValue = true};
        public readonly DataColumn colIsForServ = new DataColumn("IsForServ", typeof(bool)) {DefaultValue = false};

        private const string TABLE_NAME = "tblStockTariff";

        /// <summary>
        /// Konstruktor - zalozi potrebne sloupce
        /// </summary>
        public StockTariffTable() : base()
        {			
			// These columns are added after the base constructor has run, so they follow Code,
			// Name and FullName in column order.
			TableName = TABLE_NAME;

			Columns.Add(colVAT);
            Columns.Add(colIsPrimary);
            Columns.Add(colIsForServ);
		}

        /// <summary>
        /// Returns the Code of the first undeleted row with IsForServ set, or null when no row is
        /// flagged. If several rows are flagged, row order decides which one is returned.
        /// </summary>
        public string GetTarrifCodeForServ()
        {
            // Like GetTariff, this skips deleted rows, since reading their fields can throw.
            return this
                .AsEnumerable()
                .Cast<StockTariffRow>()
                .Where(r => r.RowState != DataRowState.Deleted)
                .Where(r => r.IsForServ)
                .Select(r => r.Code)
                .FirstOrDefault();
        }
	}

    /// <summary>
    /// Row for StockTariffTable
    /// </summary>
    public class StockTariffRow : TypedDataRow<StockTariffTable>
    {
        public StockTariffRow(DataRowBuilder bld) : base(bld) { }

        public String Code
        {
            get { return GetValue<String>(TypedTable.colCode); }
            set { this[TypedTable.colCode] = value; }
        }


        public String Name
        {
            get { return GetValue<String>(TypedTable.colName); }
            set { this[TypedTable.colName] = value; }
        }


        /// <summary>
        /// The column is typed double, so VAT is handled as a double rather than a decimal.
        /// </summary>
        public Double VAT
        {
            get { return GetValue<Double>(TypedTable.colVAT); }
            set { this[TypedTable.colVAT] = value; }
        }


        public bool IsPrimary
        {
            get { return GetValue<bool>(TypedTable.colIsPrimary); }
            set { this[TypedTable.colIsPrimary] = value; }
        }


        public bool IsForServ
        {
            get { return GetValue<bool>(TypedTable.colIsForServ); }
            set { this[TypedTable.colIsForServ] = value; }
        }
    }
}
