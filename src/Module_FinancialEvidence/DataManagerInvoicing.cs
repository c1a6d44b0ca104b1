/*
 * Loads, saves and deletes an invoice held as a set of tables in an EntityInvoice, and reads an
 * account's invoice list. Loading fills the header table by invoice ID and then each related table
 * with the same adapter. Save and delete run inside RunInDataContextTransaction: first the stored
 * copy of the invoice is reloaded and passed to AccountingManager.Discard, then every table is
 * written through UpdateInvoice, then follow-up managers refresh advance amounts and subject
 * flags. InvoiceVATRecapRow gives typed access to one row of the VAT recap table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FO.Data;
using FO.Module_Accounts;

namespace FO.Module_FinancialEvidence
{
    /// <summary>
    /// Typed row over TableInvoiceVATRecap: each getter converts the column through GetValue with
    /// the property's type, and each setter writes the value straight into the row indexer.
    /// </summary>
    public class InvoiceVATRecapRow : TypedDataRow<TableInvoiceVATRecap>
    {
        #region Constructors

        /// <summary>
        /// The constructor. You should never call this. This represents the way a row of type InvoiceVATRecapRow is
        /// to be constructed when creating a new one at the end of a DataTable.  Use the table's NewRow method
        /// instead.
        /// </summary>
        /// <param name="bld"></param>
        public InvoiceVATRecapRow(DataRowBuilder bld)
            : base(bld)
        {
        }

        #endregion

        /// <summary>
        /// InvoiceVATRecapID
        /// </summary>
        public int InvoiceVATRecapID
        {
            get { return GetValue<int>(TypedTable.colInvoiceVATRecapID); }
            set { this[TypedTable.colInvoiceVATRecapID] = value; }
        }

        /// <summary>
        /// InvoiceID
        /// </summary>
        public int InvoiceID
        {
            get { return GetValue<int>(TypedTable.colInvoiceID); }
            set { this[TypedTable.colInvoiceID] = value; }
        }

        /// <summary>
        /// VATrate
        /// </summary>
        public double VATrate
        {
            // The rate is read as double while the three money columns are decimal, so any
            // arithmetic mixing them needs an explicit conversion.
            get { return GetValue<double>(TypedTable.colVATrate); }
            set { this[TypedTable.colVATrate] = value; }
        }

        /// <summary>
        /// VATamount
        /// </summary>
        public decimal VATamount
        {
            get { return GetValue<decimal>(TypedTable.colVATamount); }
            set { this[TypedTable.colVATamount] = value; }
        }

        /// <summary>
        /// PriceWithoutVAT
        /// </summary>
        public decimal PriceWithoutVAT
        {
            get { return GetValue<decimal>(TypedTable.colPriceWithoutVAT); }
            set { this[TypedTable.colPriceWithoutVAT] = value; }
        }

        /// <summary>
        /// TotalPrice
        /// </summary>
        public decimal TotalPrice
        {
            get { return GetValue<decimal>(TypedTable.colTotalPrice); }
            set { this[TypedTable.colTotalPrice] = value; }
        }
    }

    public class DataManagerInvoicing : DataManager
    {
        /// <summary>
        /// Load Invoice
        /// </summary>
        /// <param name="invoiceID">invoiceID</param>
        /// <param name="ds">EntityInvoice</param>
        public void LoadInvoice(int invoiceID, EntityInvoice ds)
        {
            // Opens its own data context and hands it to the overload below, so SaveInvoice and
            // DeleteInvoice can call that overload with their transaction's context instead.
            RunInDataContext(ctx => LoadInvoice(invoiceID, ds, ctx));
        }

        /// <summary>
        /// Load Invoice
        /// </summary>
        /// <param name="invoiceID">invoiceID</param>
        /// <param name="ds">EntityInvoice</param>
        /// <param name="ctx">DataContext</param>
        public void LoadInvoice(int invoiceID, EntityInvoice ds, DataContext ctx)
        {
            // The header table is filled for this invoice ID first; the callback then loads the
            // dependent tables with the same context and adapter.
            RunLoadEntityTables(ds.TableInvoice, ds.TableInvoice.colInvoiceID, invoiceID, ctx,
                (x, adp) =>
                {
                    // When no header row matched the ID, none of the related tables are loaded.
                    if (ds.TableInvoice.Rows.Count == 0)
                        return;

                    LoadRelatedTable(x, adp, invoiceID, ds, ds.TableExternalMoves, ds.TableExternalMoves.colInvoiceID);
                    LoadRelatedTable(x, adp, invoiceID, ds, ds.TableFlights, ds.TableFlights.colInvoiceID);
                    LoadRelatedTable(x, adp, invoiceID, ds, ds.TableParaJumps, ds.TableParaJumps.colInvoiceID);
                    LoadRelatedTable(x, adp, invoiceID, ds, ds.TableStockMoves, ds.TableStockMoves.colInvoiceID);
                    LoadRelatedTable(x, adp, invoiceID, ds, ds.TableCommonItems, ds.TableCommonItems.colInvoiceID);
                    LoadRelatedTable(x, adp, invoiceID, ds, ds.TableAdvanceItems, ds.TableAdvanceItems.colInvoiceID);
                    LoadRelatedTable(x, adp, invoiceID, ds, ds.TableVATrecap, ds.TableVATrecap.colInvoiceID);
                    LoadRelatedTable(x, adp, invoiceID, ds, ds.TableVATrecapAdvance, ds.TableVATrecapAdvance.colInvoiceID);
                    LoadRelatedTable(x, adp, invoiceID, ds, ds.TableVATrecapResult, ds.TableVATrecapResult.colInvoiceID);
                    // Settlements link to the invoice through colMasterID, unlike the other
                    // tables, which use colInvoiceID.
                    LoadRelatedTable(x, adp, invoiceID, ds, ds.TableSettlements, ds.TableSettlements.colMasterID);
                });
        }

        /// <summary>
        /// SaveInvoice
        /// </summary>
        /// <param name="ds">Data</param>
        public void SaveInvoice(EntityInvoice ds)
        {
            // Created outside the transaction but used only inside it, for both the discard and
            // the apply step.
            AccountingManager am = new AccountingManager();

            RunInDataContextTransaction(ctx =>
            {
                // An ID above zero means a stored version exists; for zero or negative IDs the
                // discard step is skipped and the invoice is written as new.
                int invoiceId = ds.TableInvoice.colInvoiceID.GetValue<int>();

                if (invoiceId > 0)
                {
                    // The stored state is loaded into a separate EntityInvoice so that Discard
                    // receives what is in the database, not the edited data in ds.
                    EntityInvoice data = new EntityInvoice();
                    LoadInvoice(invoiceId, data, ctx);
                    am.Discard(data, ctx);
                }

                // Apply, advance amounts and subject flags all run after the tables are written,
                // inside the same transaction, so a failure in any of them aborts the whole save.
                UpdateInvoice(ds, ctx);
                am.Apply(ds, ctx);
                InvoiceAdvanceManager.SetAdvanceAmount(ds, ctx);
                InvoiceSubjectManager.SetIsInvoiceSubject(ds, ctx);
            });
        }

        /// <summary>
        /// DeleteInvoice
        /// </summary>
        /// <param name="ds">EntityData</param>
        public void DeleteInvoice(EntityInvoice ds)
        {
            AccountingManager am = new AccountingManager();

            RunInDataContextTransaction(ctx =>
            {
                int invoiceId = ds.TableInvoice.colInvoiceID.GetValue<int>();
                // Unlike SaveInvoice, which tests for an ID above zero, this test treats any
                // non-zero ID, negative included, as stored and reloads it for Discard.
                if (invoiceId != 0)
                {
                    EntityInvoice data = new EntityInvoice();
                    LoadInvoice(invoiceId, data, ctx);
                    am.Discard(data, ctx);
                }

                // Subject flags are cleared while the header row is still intact, before Delete
                // marks it.
                InvoiceSubjectManager.DeleteIsInvoiceSubject(ds, ctx);
                // Delete only marks the header row; the database deletion happens when
                // UpdateInvoice writes the table on the next line.
                ds.TableInvoice.EntityRow.Delete();
                UpdateInvoice(ds, ctx);
                // Advance amounts are recomputed after the deletion has been written.
                InvoiceAdvanceManager.SetAdvanceAmount(ds, ctx);
            });
        }


        /// <summary>
        /// Update invoice entity to database
        /// </summary>
        /// <param name="ds">EntityInvoice</param>
        /// <param name="ctx">DataContext</param>
        private void UpdateInvoice(EntityInvoice ds, DataContext ctx)
        {
            // Each table is written with its own key column, the header first; the related tables
            // hold the invoice ID, so their writes follow it.
            DataManager.UpdateEntityTable(ds.TableInvoice, ds.TableInvoice.colInvoiceID, ctx);
            DataManager.UpdateEntityTable(ds.TableExternalMoves, ds.TableExternalMoves.colInvoiceToExternalMoveID, ctx);
            DataManager.UpdateEntityTable(ds.TableFlights, ds.TableFlights.colInvoiceToFlightID, ctx);
            DataManager.UpdateEntityTable(ds.TableParaJumps, ds.TableParaJumps.colInvoiceToParaJumpID, ctx);
            DataManager.UpdateEntityTable(ds.TableStockMoves, ds.TableStockMoves.colInvoiceToStockMoveID, ctx);
            DataManager.UpdateEntityTable(ds.TableCommonItems, ds.TableCommonItems.colInvoiceToCommonItemID, ctx);
            DataManager.UpdateEntityTable(ds.TableAdvanceItems, ds.TableAdvanceItems.colInvoiceToAdvanceID, ctx);
            DataManager.UpdateEntityTable(ds.TableVATrecap, ds.TableVATrecap.colInvoiceVATRecapID, ctx);
            DataManager.UpdateEntityTable(ds.TableVATrecapAdvance, ds.TableVATrecapAdvance.colInvoiceVATRecapID, ctx);
            DataManager.UpdateEntityTable(ds.TableVATrecapResult, ds.TableVATrecapResult.colInvoiceVATRecapID, ctx);
            // Settlements are consolidated just before their table is written, so the write sends
            // the consolidated rows.
            ds.ConsolidateSettlements();
            DataManager.UpdateEntityTable(ds.TableSettlements, ds.TableSettlements.colSettlementID, ctx);
        }


        #region Komunikace s NAV

        /// <summary>
        /// Načte seznam dokladů pro účet v daném období
        /// </summary>
        /// <param name="tbl">Tabulka</param>
        /// <param name="accountId">Id účtu</param>
        /// <param name="from">Od</param>
        /// <param name="to">Do</param>
        public void LoadInvoiceListForAccount(TableInvoice tbl, int accountId, DateTime from, DateTime to)
        {
            // Builds the column list from the table's own schema, so the SELECT returns exactly
            // the columns the table defines.
            string fldString = DataUtility.CreateFieldString(tbl, "", ",", false, false, false, false, false);
            string sql = string.Format("SELECT {0} FROM {1} WHERE AccountID=@AID", fldString, tbl.TableName);
            // Date range filter on the tax date column, built from the from and to arguments.
            FromToDataFilter ft = new FromToDataFilter(tbl.colDateTax.ColumnName)
            {
                From = from,
                To = to
            };
            // The date clause is appended only when the filter reports itself active; otherwise
            // the query returns every invoice of the account.
            if (ft.IsFilter) sql += ft.Sql;
            // Results are ordered by document number.
            sql += string.Format(" ORDER BY {0}", tbl.colDocNumber);

            List<CommandParam> prms = new List<CommandParam>();
            prms.Add(CommandParam.Int("@AID", accountId));
            // The filter's own parameters are appended after @AID, so they must match the names
            // used in ft.Sql.
            prms.AddRange(ft.GetParams());

            // Runs the query in a fresh data context and fills the caller's table.
            RunInDataContext(ctx => ctx.FillTable(sql, tbl, prms.ToArray()));
        }

        #endregion
    }
}
