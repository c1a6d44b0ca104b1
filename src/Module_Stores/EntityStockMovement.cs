using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;

using FO.Data;
using FO.Gen;
using FO.Module_Serv;
using FO.Module_Lists;
using FO.Module_Accounts;

namespace FO.Module_Stores
{
    /// <summary>
    /// Kompletni obsah dat pro stavovou masku pohybu na skladech.
    /// </summary>
    public class EntityStockMovement : EntityDataSet, IAccountingEntity
    {
        private StockMovementKind _kind;
        private StockMovementTable _tblMovement;

        public static EntityStockMovement CreateStockMovement(StockMovementKind kind)
        {
            return new EntityStockMovement(kind);
        }

        private DataManagerStockMovement _dm = new DataManagerStockMovement();

        /// <summary>
        /// Konstruktor Entity
        /// </summary>
        private EntityStockMovement(StockMovementKind kind)
        {
            _kind = kind;

            #region Nastaveni tabulek v DataSet

            _tblMovement = new StockMovementTable(_kind);
            Tables.Add(_tblMovement);

            #endregion
        }

        public StockMovementKind MovementKind { get { return _kind; } }

        #region Ziskani tabulek ze struktury DS

        /// <summary>
        /// Tabulka se zaznamem pohybu.
        /// </summary>
        public StockMovementTable TableMovement
        {
            get { return _tblMovement; }
        }

        #endregion

        #region Metody pro praci s daty

        /// <summary>
        /// Clear entity tables and prepare empty for new document.
        /// </summary>
        public override void NewEntity()
        {
            _tblMovement.Clear();
            _tblMovement.NewRecord();
        }

        /// <summary>
        /// Return copy of movement entity.
        /// </summary>
        public override EntityDataSet CopyEntity()
        {
            EntityStockMovement copy = CreateStockMovement(_kind);

            copy.NewEntity();
            copy.TableMovement.CopyFromEntityTable(this.TableMovement);

            return copy;
        }

        /// <summary>
        /// Naplni Entitu daty
        /// </summary>
        public override void LoadEntity(Int32 id)
        {
            Clear();

            _dm.LoadStockMovement(id, this);
        }

        /// <summary>
        /// Ulozi data z entity do databaze
        /// </summary>
        public override void SaveEntity()
        {
            // Audit columns are stamped before saving so they are written in the same save.
            _tblMovement.SetAuditColumns(ServLogin.GetUserOrWorkerName());

            _dm.SaveStockMovement(this);

            // Reloads from the database so the dataset matches what was stored, including any ID
            // assigned on insert.
            LoadEntity(_tblMovement.colStockMovementID.GetValue<int>());
        }

        /// <summary>
        /// Remove entity from database.
        /// </summary>
        public override void DeleteEntity()
        {
            _dm.DeleteStockMovement(this);
        }

        /// <summary>
        /// Zvaliduje entitu a jeji tabulky.
        /// </summary>
        public override void Validate()
        {
            base.Validate();

            // validace dokumentu - je mozna editace, pokud je zamceno?
            LockingManager.ValidateEntityLocking(this);

            _tblMovement.Validate();
        }

        public void ComputeTotalPrice()
        {
            decimal amount = _tblMovement.colAmount.GetValue<decimal>();
            decimal unitPrice = _tblMovement.colUnitPrice.GetValue<decimal>();

            decimal total = ComputeMovePrice(amount, unitPrice);
            _tblMovement.colTotalPrice.Value = total;
        }

        /// <summary>
        /// Spocita celkovou cenu pohybu - zaokrouhluje na cele Kc.
        /// </summary>
        public static decimal ComputeMovePrice(decimal amount, decimal unitPrice)
        {
            // For example amount 3 at 1.50 gives 4.50, which rounds to 5.
            decimal price = amount * unitPrice;
            // Midpoints round away from zero; for example -2.5 becomes -3, not -2.
            return Math.Round(price, 0, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Vrati o kolik se ma zmenit ocekavane mnozstvi na mistu zdroje.
        /// Z hlediska vydeju je navzdy soucasnosti = puvodni - dany pohyb.
        /// </summary>
        public decimal GetDiscardAmount_SourcePlace(decimal amount)
        {
            // Any other kind, StockUnknown included, changes nothing and returns zero.
            decimal res = 0;
            
            if (_kind == StockMovementKind.StockIssue || _kind == StockMovementKind.StockTransfer)
            {
                res = amount;
            }
            else if (_kind == StockMovementKind.StockReceipt)
            {
                // A receipt gives the negative of the amount; the sign is the opposite of
                // GetChangeAmount_SourcePlace.
                res = amount * -1;
            }

            return res;
        }

        /// <summary>
        /// Vrati, jak se ma zmenit aktualni mnozstvi na mistu zdroje.
        /// Z hlediska vydeju se aktulani pocet sniz u dane polozky. Jinak nevadi.
        /// </summary>
        public decimal GetChangeAmount_SourcePlace(decimal amount)
        {
            return GetChangeAmount_SourcePlace(_kind, amount);
        }

        /// <summary>
        /// Vrati, jak se ma zmenit aktualni mnozstvi na mistu zdroje.
        /// Z hlediska vydeju se aktulani pocet sniz u dane polozky. Jinak nevadi.
        /// </summary>
        public static decimal GetChangeAmount_SourcePlace(StockMovementKind moveKind,  decimal amount)
        {
            decimal res = 0;

            // Issues and transfers take stock away from the source; for example 5 gives -5.
            if (moveKind == StockMovementKind.StockIssue || moveKind == StockMovementKind.StockTransfer)
            {
                res = amount * -1;
            }
            else if (moveKind == StockMovementKind.StockReceipt)
            {
                res = amount;
            }

            return res;
        }

        /// <summary>
        /// Vrati o kolik se ma zmenit ocekavane mnozstvi na mistu cile.
        /// </summary>
        public decimal GetDiscardAmount_DestinationPlace(decimal amount)
        {
            // Always the negative of the amount, whatever the movement kind.
            decimal res = amount * -1;
            
            return res;
        }

        /// <summary>
        /// Vrati, jak se ma zmenit aktualni mnozstvi na mistu cile.
        /// </summary>
        public decimal GetChangeAmount_DestinationPlace(decimal amount)
        {
            return amount;
        }

		/// <summary>
		/// Checks if a customer linked to this movement has AW number expired.
		/// </summary>
		public bool IsAwNumberExpired()
		{
			if (!this.TableMovement.EntityTypedRow.HasCustomerAWNumber)
				return false;

			DateTime dtExp = GlobalLists.OrganizationList.TableList.GetAwNumberExpiration(TableMovement.EntityTypedRow.CustomerID);

			// MinValue means no expiration is recorded, which counts as not expired.
			if (dtExp == DateTime.MinValue)
				return false;

			// Expiring on the document date itself does not count as expired.
			return dtExp < this.TableMovement.EntityTypedRow.DocDate;
		}

		/// <summary>
		/// Checks if a customer linked to this movement has SEED ID expired.
		/// </summary>
		public bool IsSeedIdExpired()
		{
			if (!this.TableMovement.EntityTypedRow.HasCustomerSEEDID)
				return false;

			DateTime dtExp = GlobalLists.OrganizationList.TableList.GetSeedIdExpiration(TableMovement.EntityTypedRow.CustomerID);

			if (dtExp == DateTime.MinValue)
				return false;

			return dtExp < this.TableMovement.EntityTypedRow.DocDate;
		}

        public IEnumerable<AccountingEntry> GetEntries()
        {
            List<AccountingEntry> entries = new List<AccountingEntry>();
            
            //We handle internal issues only.
            if (MovementKind != StockMovementKind.StockIssue)
                return entries;

            //The accounts should be there.
            if (_tblMovement.colCreditAccountID.GetValue<int>() == 0
                || _tblMovement.colDebitAccountID.GetValue<int>() == 0)
                return entries;
            
            AccountingEntry e1 = new AccountingEntry
            {
                AccountId = _tblMovement.colCreditAccountID.GetValue<int>(),
                Amount = _tblMovement.colTotalPrice.GetValue<decimal>()
            };
            entries.Add(e1);

            AccountingEntry e2 = new AccountingEntry
            {
                AccountId = _tblMovement.colDebitAccountID.GetValue<int>(),
                Amount = _tblMovement.colTotalPrice.GetValue<decimal>()
            };
            // The debit line is inverted so the two entries are the same total price with opposite
            // sense.
            e2.Invert();
            entries.Add(e2);

            return entries;
        }

        #endregion
    }

    /// <summary>
    /// PK pro druh pohybu.
    /// </summary>
    public class StockMovementKind
    {
        /// <summary>
        /// Instances are fixed by the static constructor; matching by reference works because no
        /// other instances exist.
        /// </summary>
        private static readonly StockMovementKind[] _kinds = null;

        public string Code;
        public string NameResKey;
        public DocNumberLineManager DocNumberLine;

        public static readonly StockMovementKind StockIssue;
        public static readonly StockMovementKind StockReceipt;
        public static readonly StockMovementKind StockTransfer;
        public static readonly StockMovementKind StockUnknown;

        private StockMovementKind()
        { }

        static StockMovementKind()
        {
            StockIssue = new StockMovementKind { DocNumberLine = DocNumberLineManagers.StockIssueDocNumLine, Code = "SV", NameResKey = "stockMovementKind_Issue" };
            StockReceipt = new StockMovementKind { DocNumberLine = DocNumberLineManagers.StockReceiptDocNumLine, Code = "SP", NameResKey = "stockMovementKind_Receipt" };
            StockTransfer = new StockMovementKind { DocNumberLine = DocNumberLineManagers.StockTransferDocNumLine, Code = "SR", NameResKey = "stockMovementKind_Transfer" };
            StockUnknown = new StockMovementKind { DocNumberLine = DocNumberLineManagers.StockUnknownDocNumLine, Code = "XX", NameResKey = "stockMovementKind_Unknown" };
            // StockUnknown is left out, so its code "XX" is never matched and it only comes back
            // as the fallback.
            _kinds = new StockMovementKind[]{StockIssue, StockReceipt, StockTransfer };
        }

        public static StockMovementKind GetKindByCode(string code)
        {
            foreach (StockMovementKind k in _kinds)
                if (k.Code == code)
                    return k;

            // Unmatched or null codes fall back to StockUnknown rather than null.
            return StockUnknown;
        }
    }
}
