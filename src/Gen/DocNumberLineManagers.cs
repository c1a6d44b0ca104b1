/*
 * Holds one shared, preconfigured DocNumberLineManager per document kind, each pairing a number
 * prefix with the table and column its numbers are stored in. The fields are public static and not
 * readonly, so reassigning one or changing its DbTable or DbColumn changes it for every caller.
 * Static initialization builds all of them before any field is first used.
 */
namespace FO.Gen
{
    public static class DocNumberLineManagers
    {
        public static DocNumberLineManager EngineBookNumLine 
            = new DocNumberLineManager(new DocNumberLineDefinition("MO-"))
            { DbTable = "tblEngineBook", DbColumn = "DocNumber" };
        
        public static DocNumberLineManager GliderBookNumLine = new DocNumberLineManager(new DocNumberLineDefinition("PO-"))
        { DbTable = "tblGliderBook", DbColumn = "DocNumber" };    
        
        public static DocNumberLineManager ParaBookNumLine = new DocNumberLineManager(new DocNumberLineDefinition("PA-"))
        { DbTable = "tblParaBook", DbColumn = "DocNumber" };
                
        public static DocNumberLineManager InternalMovementNumLine = new DocNumberLineManager(new DocNumberLineDefinition("IF-"))
        { DbTable = "tblInternalMove", DbColumn = "DocNumber" };
        
        /// <summary>
        /// Both bank lines read and search the same table and column; GetNextOrder and
        /// DocNumberExists tell them apart only by the text they match, the part for the year or
        /// the full number.
        /// </summary>
        public static DocNumberLineManager BankMovementReciveNumLine = new DocNumberLineManager(new DocNumberLineDefinition("BP-"))
        { DbTable = "tblBankMove", DbColumn = "DocNumber" };
        public static DocNumberLineManager BankMovementIssueNumLine = new DocNumberLineManager(new DocNumberLineDefinition("BV-"))
        { DbTable = "tblBankMove", DbColumn = "DocNumber" };
        
        /// <summary>
        /// Same pairing as the bank lines: receipt and issue numbers live side by side in
        /// tblCashMove.
        /// </summary>
        public static DocNumberLineManager CashMovementReciveNumLine = new DocNumberLineManager(new DocNumberLineDefinition("PP-"))
        { DbTable = "tblCashMove", DbColumn = "DocNumber" };
        public static DocNumberLineManager CashMovementIssueNumLine = new DocNumberLineManager(new DocNumberLineDefinition("PV-"))
        { DbTable = "tblCashMove", DbColumn = "DocNumber" };
     
        /// <summary>
        /// Four lines share tblStockMovement: issue, receipt, transfer, and the XX- line below.
        /// </summary>
        public static DocNumberLineManager StockIssueDocNumLine = new DocNumberLineManager(new DocNumberLineDefinition("SV-"))
        { DbTable = "tblStockMovement", DbColumn = "DocNumber" };
        public static DocNumberLineManager StockReceiptDocNumLine = new DocNumberLineManager(new DocNumberLineDefinition("SP-"))
        { DbTable = "tblStockMovement", DbColumn = "DocNumber" };
        public static DocNumberLineManager StockTransferDocNumLine = new DocNumberLineManager(new DocNumberLineDefinition("SR-"))
        { DbTable = "tblStockMovement", DbColumn = "DocNumber" };
                
        public static DocNumberLineManager WorkActivityUnknownDocNumLine = new DocNumberLineManager(new DocNumberLineDefinition("BH-"))
        { DbTable = "tblWorkActivity", DbColumn = "DocNumber" };
        
        public static DocNumberLineManager AccountInterestsNumLine = new DocNumberLineManager(new DocNumberLineDefinition("UK-"))
        { DbTable = "tblAccountInterest", DbColumn = "DocNumber" };
        
        /// <summary>
        /// Fallback line for stock movements, still stored in tblStockMovement next to the three
        /// named stock lines.
        /// </summary>
        public static DocNumberLineManager StockUnknownDocNumLine = new DocNumberLineManager(new DocNumberLineDefinition("XX-"))
        { DbTable = "tblStockMovement", DbColumn = "DocNumber" };
        
        public static DocNumberLineManager InvoiceNumLine = new DocNumberLineManager(new DocNumberLineDefinition("FV-"))
        { DbTable = "tblInvoice", DbColumn = "DocNumber" };
        
        public static DocNumberLineManager FlightOrdersNumLine = new DocNumberLineManager(new DocNumberLineDefinition("OB-"))
        { DbTable = "tblFlightOrder", DbColumn = "DocNumber" };

        /// <summary>
        /// CAMO- and CAM-REM- begin alike but point at different tables, so their numbers never
        /// meet in one query.
        /// </summary>
        public static DocNumberLineManager MaintenanceRequirement = new DocNumberLineManager(new DocNumberLineDefinition("CAMO-"))
        { DbTable = "tblMaintenanceRequirement", DbColumn = "DocNumber" };

        public static DocNumberLineManager TatReminder = new DocNumberLineManager(new DocNumberLineDefinition("CAM-REM-"))
        { DbTable = "tblTatReminder", DbColumn = "DocNumber" };

        public static DocNumberLineManager RiskReportLine = new DocNumberLineManager(new DocNumberLineDefinition("RR-"))
        { DbTable = "tblRiskReport", DbColumn = "DocNumber" };

        public static DocNumberLineManager ServOrderLine = new DocNumberLineManager(new DocNumberLineDefinition("Z-"))
        { DbTable = "tblServOrder", DbColumn = "DocNumber" };

        /// <summary>
        /// Test line pointed at its own _tblTest table, shared with no other line.
        /// </summary>
        public static DocNumberLineManager _TestNumLine = new DocNumberLineManager(new DocNumberLineDefinition("TE-"))
        { DbTable = "_tblTest", DbColumn = "DocNumber" };
    }

}
