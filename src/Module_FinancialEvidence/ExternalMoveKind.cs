/*
 * Describes one variety of external movement: the database table for its moves, the table for
 * their settlements, a caption resource key, and number-line managers for receipts and issues. The
 * private constructor restricts instances to the predefined static values, Bank and Cash and their
 * import counterparts. ExternalMoveTable and EntityExternalMove read these fields to name their
 * tables and to issue document numbers.
 */
using FO.Gen;
using FO.Settings;

namespace FO.Module_FinancialEvidence
{
    public class ExternalMoveKind
    {
        /// <summary>
        /// Private, so code outside this class cannot create kinds beyond the predefined ones.
        /// </summary>
        private ExternalMoveKind() { }

        /// <summary>
        /// Nazev hlavni tabulky
        /// </summary>
        public string DbTable;

        /// <summary>
        /// Nazev tabulky vyrovnani
        /// </summary>
        public string DbTableSettlements;

        public string CaptionResKey;

        /// <summary>
        /// Evidence doc. number managers
        /// </summary>
        public DocNumberLineManager DocNumberLineRecive;
        /// <summary>
        /// Serves moves that are not income, while DocNumberLineRecive serves income. Both import
        /// kinds leave these managers null, so SetNewDocNumber assigns them no number.
        /// </summary>
        public DocNumberLineManager DocNumberLineIssue;

        #region PREDEFINOVANE HODNOTY

        /// <summary>
        /// Bankovni pohyb
        /// </summary>
        public readonly static ExternalMoveKind Bank = new ExternalMoveKind() { 
            DbTable = "tblBankMove", 
            DbTableSettlements = "tblBankMoveSettlement",
            CaptionResKey = "ws_bankMovements",
            DocNumberLineRecive = DocNumberLineManagers.BankMovementReciveNumLine,
            DocNumberLineIssue = DocNumberLineManagers.BankMovementIssueNumLine
        };

        /// <summary>
        /// Pokladni pohyb
        /// </summary>
        public readonly static ExternalMoveKind Cash = new ExternalMoveKind() { 
            DbTable = "tblCashMove", 
            DbTableSettlements = "tblCashMoveSettlement",
            CaptionResKey = "ws_cashMovements",
            DocNumberLineRecive = DocNumberLineManagers.CashMovementReciveNumLine,
            DocNumberLineIssue = DocNumberLineManagers.CashMovementIssueNumLine
        };

        /// <summary>
        /// Bankovni pohyb - pro importy
        /// </summary>
        public readonly static ExternalMoveKind BankImport = new ExternalMoveKind()
        {
            DbTable = "tblImportBankMove",
            DbTableSettlements = "tblImportBankMoveSettlement",
            CaptionResKey = "ws_bankMovementsImport"
        };

        /// <summary>
        /// Pokladni pohyb - pro importy
        /// </summary>
        public readonly static ExternalMoveKind CashImport = new ExternalMoveKind()
        {
            DbTable = "tblImportCashMove",
            DbTableSettlements = "tblImportCashMoveSettlement",
            CaptionResKey = "ws_cashMovementsImport"
        };

        #endregion
    }
}
