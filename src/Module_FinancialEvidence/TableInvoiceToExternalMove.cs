/*
 * Keeps the invoice lines that link an invoice to bank, cash and internal money moves, and fills
 * them from those moves. TransferMoveFromActivity picks the outgoing moves of an account activity
 * set under each WA key and passes their IDs to the list methods. The list methods load the source
 * rows through a data manager and send each row to TransferMove. TransferMove skips moves marked
 * NoInvoice, refuses moves already linked, then adds a row and fills it with CopyFromExternalMove
 * and ComputeVATamount. The restore methods reload source rows by SettlementID to reset existing
 * lines, and three static descriptors tie each WA key to its database tables.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Xml.Serialization;

using FO.Data;

namespace FO.Module_FinancialEvidence {
    public class TableInvoiceToExternalMove : TableInvoiceItemBase {
        public const string TABLE_NAME = "tblInvoiceToExternalMove";

        public readonly EntityDataColumnAutoIncrement colInvoiceToExternalMoveID = new EntityDataColumnAutoIncrement( "InvoiceToExternalMoveID" );
        public readonly EntityDataColumn colSettlementID = new EntityDataColumn( "SettlementID", typeof( int ) );
        public readonly EntityDataColumn colDocDate = new EntityDataColumn( "DocDate", typeof( DateTime ) );
        public readonly EntityDataColumn colDescription = new EntityDataColumn( "Description", typeof( string ) );
        /// <summary>
        /// Because DataColumn.DefaultValue is false, a new row reads false here until
        /// CopyFromExternalMove sets it.
        /// </summary>
        public readonly EntityDataColumn colIsRecordOnly = new EntityDataColumn( "IsRecordOnly", typeof( bool ) ) {DefaultValue = false };
        public readonly EntityDataColumn colPercent = new EntityDataColumn( "Percent", typeof( decimal ) );

        /// <summary>
        /// The columns are added in this order and the table name is set, so rows created later
        /// have all six fields.
        /// </summary>
        public TableInvoiceToExternalMove() {
            DataColumn[] dataColumns = new DataColumn[] {
                colInvoiceToExternalMoveID,
                colSettlementID,
                colDocDate,
                colDescription,
                colIsRecordOnly,
                colPercent
            };
            Columns.AddRange( dataColumns );
            base.TableName = TABLE_NAME;
        }

        protected override Type GetRowTypeInternal() {
            return typeof( InvoiceToExternalMoveRow );
        }

        /// <summary>
        /// Returns the shared static array of bank, cash and internal descriptors, in that order,
        /// for every instance.
        /// </summary>
        public override IEnumerable<InvoiceSubjectInfo> GetInvoiceSubjectInfos() {
            return _infos;
        }

        /// <summary>
        /// The row is made as a child of the invoice's entity row and added at once. Its fields are
        /// still unset, so the caller fills them after this returns.
        /// </summary>
        public InvoiceToExternalMoveRow InsertNewMove() {
            InvoiceToExternalMoveRow newRow = NewChildRow( Invoice.TableInvoice.EntityRow ) as InvoiceToExternalMoveRow;
            this.Rows.Add( newRow );
            return newRow;
        }

        /// <summary>
        /// The three groups are handled in a fixed order: bank, then cash, then internal. Errors
        /// are joined in that order, and an error in one group does not stop the next.
        /// </summary>
        public string[] TransferMoveFromActivity( FO.Module_Accounts.EntityAccountActivity activityDS ) {
            List<string> errors = new List<string>();

            // The query is deferred. Count() runs it once, and the data manager runs it again when
            // it reads the IDs.
            IEnumerable<int> ids = GetIdsFromActivity( activityDS, "bankMovements" );
            string[] errs = new string[0];
            if( ids.Count() > 0 ) {
                errs = TransferMoveList( ids, ExternalMoveKind.Bank, "bankMovements", activityDS.AccountId );
                if( errs.Length > 0 )
                    errors.AddRange( errs );
            }

            ids = GetIdsFromActivity( activityDS, "cashMovements" );
            if( ids.Count() > 0 ) {
                errs = TransferMoveList( ids, ExternalMoveKind.Cash, "cashMovements", activityDS.AccountId );
                if( errs.Length > 0 )
                    errors.AddRange( errs );
            }
            ids = GetIdsFromActivity( activityDS, "internalMovements" );
            if( ids.Count() > 0 ) {
                errs = TransferInternalMoveList( ids, activityDS.AccountId );
                if( errs.Length > 0 )
                    errors.AddRange( errs );
            }
            return errors.ToArray();
        }
        
        /// <summary>
        /// Selects the RecordID of each row in the activity view whose WA equals waKey and whose
        /// move type is Outgoing. Incoming moves are never transferred.
        /// </summary>
        private IEnumerable<int> GetIdsFromActivity( FO.Module_Accounts.EntityAccountActivity activityDS, string waKey ) {
            IEnumerable<int> result = from r in activityDS.ViewFinancialActivities.Cast<DataRowView>()
                                      where r.Row.Field<string>( activityDS.TableFinancialActivities.colWA ) == waKey &&
                                          r.Row.Field<ExternalMoveType>( activityDS.TableFinancialActivities.colMoveType ) == ExternalMoveType.Outgoing
                                      select r.Row.Field<int>( activityDS.TableFinancialActivities.colRecordID );
            return result;
        }
                
        public string[] TransferMoveList( IEnumerable<int> moveIDs, ExternalMoveKind moveKind, string waKey, int accountId = 0 ) {
            DataManagerExternalMove dm = new DataManagerExternalMove();
            DataTable data = new DataTable();
            List<string> errors = new List<string>();
            string err = string.Empty;
            // The move IDs go in the slot where RestoreOriginalPrices passes SettlementIDs
            // instead, so the same loader serves both uses.
            dm.GetMovesForTransferToInvoice( data, moveKind, moveIDs, null, accountId );
            // One TransferMove call is made per loaded row. If two rows share the same MoveID and
            // AccountID, the first adds a line and the second gets the duplicate message, because
            // the check matches RecordID and not SettlementID.
            foreach( DataRow rowData in data.Rows ) {
                err = TransferMove( rowData, waKey );
                if( !string.IsNullOrEmpty( err ) )
                    errors.Add( err );
            }
            return errors.ToArray();
        }

        /// <summary>
        /// Works like TransferMoveList but uses the internal-move loader with no move kind. It
        /// always tags rows with the "internalMovements" WA key, which matches
        /// InternalDocsFlagInfo.
        /// </summary>
        public string[] TransferInternalMoveList( IEnumerable<int> moveIDs, int accountId = 0 ) {
            DataManagerInternalMove dm = new DataManagerInternalMove();
            DataTable data = new DataTable();
            List<string> errors = new List<string>();
            string err = string.Empty;
            dm.GetMovesForTransferToInvoice( data, moveIDs, null, accountId );
            foreach( DataRow rowData in data.Rows ) {
                err = TransferMove( rowData, "internalMovements" );
                if( !string.IsNullOrEmpty( err ) )
                    errors.Add( err );
            }
            return errors.ToArray();
        }
        
        /// <summary>
        /// Returns an empty string both on success and when the move is skipped, so callers treat
        /// only non-empty text as an error.
        /// </summary>
        public string TransferMove( DataRow rowMove, string waKey ) {
            // Field<bool> throws if NoInvoice is DBNull, so the source query must always supply
            // it. Because such moves return here, every row added below gets IsRecordOnly false.
            bool noInvoice = rowMove.Field<bool>( "NoInvoice" );
            if( noInvoice )
                return string.Empty;

            int moveId = rowMove.Field<int>( "MoveID" );
            int accountId = rowMove.Field<int>( "AccountID" );
            string docNumber = rowMove.Field<string>( "DocNumber" );
            // A move counts as already attached when a row that is not deleted has the same
            // RecordID, WA and AccountID. Duplicates are refused with a readable message rather than
            // added twice.
            if( ContainsMoveSettlement( moveId, accountId, waKey ) ) {
                return GetMoveSettErrDescription( accountId, docNumber );
            }
            // This check runs only after the duplicate check, so an already-linked move reports
            // the duplicate message rather than this error.
            string err = CheckIsInvoiceSubject( rowMove );
            if( !string.IsNullOrEmpty(err) )
                return err;
            // A row is added only after both checks pass, so a refused move leaves no line in the
            // table.
            InvoiceToExternalMoveRow rowItem = InsertNewMove();
            // WA is set here because CopyFromExternalMove does not set it. Without it, the row
            // would never match ContainsMoveSettlement or the restore filters.
            rowItem.WA = waKey;
            rowItem.CopyFromExternalMove( rowMove );
            // The VAT amount is recomputed after TotalPrice and VATrate are copied, here and in a
            // restore.
            rowItem.ComputeVATamount();
            return string.Empty;
        }

        /// <summary>
        /// The search covers rows added earlier in the same batch, so repeats inside one transfer
        /// are caught too.
        /// </summary>
        public bool ContainsMoveSettlement( int moveId, int accountId, string waKey ) {
            int count = this.AsEnumerable().Cast<InvoiceToExternalMoveRow>().Where( r =>
                r.RowState != DataRowState.Deleted
                && r.RecordID == moveId
                && r.WA == waKey
                && r.AccountID == accountId
                ).Count();
            return count > 0;
        }

        /// <summary>
        /// Reloads the original amounts, VAT rate and other fields from the source moves, matched
        /// by SettlementID. Only rows whose WA equals waKey are queried and restored. Other rows in
        /// the list are left unchanged. The returned array is always empty.
        /// </summary>
        public string[] RestoreOriginalPrices( IEnumerable<InvoiceToExternalMoveRow> rows, ExternalMoveKind moveKind, string waKey ) {
            DataManagerExternalMove dm = new DataManagerExternalMove();
            DataTable data = new DataTable();
            List<string> errors = new List<string>();
            string err = string.Empty;
            // Only SettlementIDs of rows with the matching WA are sent to the loader. The account
            // argument is 0 here, unlike in a transfer.
            IEnumerable<int> ids = from r in rows.Cast<InvoiceToExternalMoveRow>()
                                   where r.WA == waKey
                                   select r.SettlementID;
            dm.GetMovesForTransferToInvoice( data, moveKind, null, ids, 0 );
            foreach( InvoiceToExternalMoveRow r in rows.Where( r => r.WA == waKey ) ) {
                // Each row takes the first loaded row with its SettlementID. A row with no match
                // keeps its current values.
                DataRow dr = data.AsEnumerable().Where( or => or.Field<int>( "SettlementID" ) == r.SettlementID ).FirstOrDefault();
                if( dr != null ) {
                    r.CopyFromExternalMove( dr );
                    r.ComputeVATamount();
                }
            }
            return errors.ToArray();
        }

        /// <summary>
        /// Works like RestoreOriginalPrices, but always uses the "internalMovements" key and the
        /// internal-move loader.
        /// </summary>
        public string[] RestoreOriginalPricesIntMoves( IEnumerable<InvoiceToExternalMoveRow> rows ) {
            DataManagerInternalMove dm = new DataManagerInternalMove();
            DataTable data = new DataTable();
            List<string> errors = new List<string>();
            string err = string.Empty;
            IEnumerable<int> ids = from r in rows.Cast<InvoiceToExternalMoveRow>()
                                   where r.WA == "internalMovements"
                                   select r.SettlementID;
            dm.GetMovesForTransferToInvoice( data, null, ids, 0 );
            foreach( InvoiceToExternalMoveRow r in rows.Where( r => r.WA == "internalMovements" ) ) {
                DataRow dr = data.AsEnumerable().Where( or => or.Field<int>( "SettlementID" ) == r.SettlementID ).FirstOrDefault();
                if( dr != null ) {
                    r.CopyFromExternalMove( dr );
                    r.ComputeVATamount();
                }
            }
            return errors.ToArray();
        }
        
        /// <summary>
        /// The resource format gets three arguments in this order: the document number, the account
        /// index and the account name, both looked up from the global account list.
        /// </summary>
        string GetMoveSettErrDescription( int accountId, string docNumber ) {
            return String.Format( Resources.err_invoiceAlreadyContainsExtMoveSettlement
                , docNumber, FO.Module_Lists.GlobalLists.AccountLookupList.TableList.GetAccountIndex( accountId )
                , FO.Module_Lists.GlobalLists.AccountLookupList.TableList.GetAccountName( accountId ) );
        }

        /// <summary>
        /// Maps this table's InvoiceToExternalMoveID and SettlementID to the bank settlement and
        /// bank move tables. Its WAKey is the same string used for bank transfers.
        /// </summary>
        public static readonly InvoiceSubjectInfo BankFlagInfo = new InvoiceSubjectInfo() {
            DbItemTable = "tblBankMoveSettlement",
            DbMasterTable = "tblBankMove",
            InternalItemIdField = "InvoiceToExternalMoveID",
            InternalDocItemIdField = "SettlementID",
            DbDocItemIdField = "SettlementID",
            DbMasterIdField = "MoveID",
            DbMasterToItemRefField = "MasterID",
            WAKey = "bankMovements"
        };

        public static readonly InvoiceSubjectInfo CashFlagInfo = new InvoiceSubjectInfo() {
            DbItemTable = "tblCashMoveSettlement",
            DbMasterTable = "tblCashMove",
            InternalItemIdField = "InvoiceToExternalMoveID",
            InternalDocItemIdField = "SettlementID",
            DbDocItemIdField = "SettlementID",
            DbMasterIdField = "MoveID",
            DbMasterToItemRefField = "MasterID",
            WAKey = "cashMovements"
        };

        /// <summary>
        /// Same layout as the bank and cash descriptors, except the item table is
        /// tblInternalMovePayer and the master key is InternalMoveID.
        /// </summary>
        public static readonly InvoiceSubjectInfo InternalDocsFlagInfo = new InvoiceSubjectInfo() {
            DbItemTable = "tblInternalMovePayer",
            DbMasterTable = "tblInternalMove",
            InternalItemIdField = "InvoiceToExternalMoveID",
            InternalDocItemIdField = "SettlementID",
            DbDocItemIdField = "SettlementID",
            DbMasterIdField = "InternalMoveID",
            DbMasterToItemRefField = "MasterID",
            WAKey = "internalMovements"
        };

        readonly static InvoiceSubjectInfo[] _infos = new InvoiceSubjectInfo[] {BankFlagInfo, CashFlagInfo, InternalDocsFlagInfo };
    }

    public class InvoiceToExternalMoveRow : InvoiceItemRowBase {
        public InvoiceToExternalMoveRow( DataRowBuilder bld ) : base(bld) {
        }

        /// <summary>
        /// Resolves the owning table as TableInvoiceToExternalMove so the accessors below can reach
        /// its column fields.
        /// </summary>
        TableInvoiceToExternalMove TypedTable { get { return GetTypedTable<TableInvoiceToExternalMove>(); } }

        public int InvoiceToExternalMoveID {
            get {
                return GetValue<int>( TypedTable.colInvoiceToExternalMoveID );
            }
            set {
                this[TypedTable.colInvoiceToExternalMoveID] = value;
            }
        }
        public int SettlementID {
            get {
                return GetValue<int>( TypedTable.colSettlementID );
            }
            set {
                this[TypedTable.colSettlementID] = value;
            }
        }

        public DateTime DocDate {
            get {
                return GetValue<DateTime>( TypedTable.colDocDate );
            }
            set {
                this[TypedTable.colDocDate] = value;
            }
        }

        public string Description {
            get {
                return GetValue<string>( TypedTable.colDescription );
            }
            set {
                this[TypedTable.colDescription] = value;
            }
        }

        public bool IsRecordOnly {
            get {
                return GetValue<bool>( TypedTable.colIsRecordOnly );
            }
            set {
                this[TypedTable.colIsRecordOnly] = value;
            }
        }

        public decimal Percent {
            get {
                return GetValue<decimal>( TypedTable.colPercent );
            }
            set {
                this[TypedTable.colPercent] = value;
            }
        }

        /// <summary>
        /// Field&lt;T&gt; throws on DBNull and on a type mismatch. So MoveID, SettlementID,
        /// AccountID and NoInvoice must be present with exact types, as must DocDate (DateTime),
        /// Amount (decimal) and VATRate (double).
        /// </summary>
        public void CopyFromExternalMove( DataRow row ) {
            RecordID = row.Field<int>( "MoveID" );
            SettlementID = row.Field<int>( "SettlementID" );
            DocNumber = row.Field<string>( "DocNumber" );
            DocDate = row.Field<DateTime>( "DocDate" );
            // Subject and Percent are read through ConvertField instead of Field, so their source
            // types do not have to match exactly.
            Description = row.ConvertField<string>( "Subject" );
            IsRecordOnly = row.Field<bool>( "NoInvoice" );
            AccountID = row.Field<int>( "AccountID" );
            Percent = row.ConvertField<decimal>( "Percent" );
            // Amount becomes TotalPrice and VATRate becomes VATrate. Callers then run
            // ComputeVATamount, which relies on both.
            TotalPrice = row.Field<decimal>( "Amount" );
            VATrate = row.Field<double>( "VATRate" );
        }
    }
}
