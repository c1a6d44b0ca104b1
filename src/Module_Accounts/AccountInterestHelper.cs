/*
 * Turns the items of an account interest entity into internal money moves, with one move for the
 * credit side and one for the debit side. SetInternalMove sums the chosen items into the move
 * amount and adds a settlement per account. Positive interest goes to recipients, and anything
 * else goes to payers with its sign flipped. CreateInternalMove fills a new move.
 * RefreshInternalMove loads an existing move by document number, clears the side it rebuilds,
 * refills it, recalculates the other side and saves.
 */
using DevExpress.Data.Filtering;
using FO.Module_FinancialEvidence;
using FO.Utility;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace FO.Module_Accounts {
    public static class AccountInterestHelper {
        /// <summary>
        /// The returned move is filled in memory only. Nothing here saves it.
        /// </summary>
        public static  EntityInternalMove CreateInternalMove(this EntityAccountInterest entityDS, bool isCredit) {
            EntityInternalMove moveDS = new EntityInternalMove();
            moveDS.NewEntity();
            moveDS.TableInternalMove.colSubject.Value = entityDS.GetInternalMoveSubject(isCredit);
            SetInternalMove(entityDS, moveDS, isCredit);
            return moveDS;
        }

        public static void RefreshInternalsMoves(this EntityAccountInterest entityDS) {
            // Credit and debit moves are refreshed independently, and a side with no stored
            // document number is skipped.
            if (!string.IsNullOrEmpty(entityDS.TableInterest.EntityTypedRow.InternalDocNumberCredit)) {
                RefreshInternalMove(entityDS, entityDS.TableInterest.EntityTypedRow.InternalDocNumberCredit,true);
            }
            if (!string.IsNullOrEmpty(entityDS.TableInterest.EntityTypedRow.InternalDocNumberDebit)) {
                RefreshInternalMove(entityDS, entityDS.TableInterest.EntityTypedRow.InternalDocNumberDebit, false);
            }
        }

        public static void RefreshInternalMove(this EntityAccountInterest entityDS, string intMoveDocNum, bool isCredit) {
            DataManagerInternalMove intMoveDM = new DataManagerInternalMove();
            var intMoveId = intMoveDM.GetInternalMoveID(intMoveDocNum);
            // An ID of 0 means no move matches the document number, and the method returns without
            // changing anything.
            if (intMoveId == 0) {
                return;
            }
            EntityInternalMove caMoveDS = new EntityInternalMove();
            caMoveDS.LoadEntity(intMoveId);
            if (!caMoveDS.IsLoaded) {
                return;
            }
            // Clears the side that SetInternalMove refills: recipients for credit, payers for
            // debit. Without this, the old settlements would remain next to the new ones.
            if (isCredit) {
                foreach (DataRow dr in caMoveDS.TableRecipients.Rows) {
                    dr.Delete();
                }
            }
            else {
                foreach (DataRow dr in caMoveDS.TablePayers.Rows) {
                    dr.Delete();
                }
            }
            SetInternalMove(entityDS, caMoveDS, isCredit);
            // The opposite side is recalculated from the new total so that both sides balance
            // before saving.
            if (isCredit) {
                caMoveDS.ProxyPayers.UpdateSettlementsByTotalPrice();
            }
            else {
                caMoveDS.ProxyRecipients.UpdateSettlementsByTotalPrice();
            }
            caMoveDS.SaveEntity();
        }

        /// <summary>
        /// Worked debit example: items of -10 and -5 sum to -15, which is negated to an amount of
        /// 15, and the payers receive 10 and 5. An item of exactly 0 is added to the payers with
        /// amount 0.
        /// </summary>
        public static  void SetInternalMove(this EntityAccountInterest entityDS, EntityInternalMove moveDS,bool isCredit) {
            IEnumerable<AccountInterestItemRow> accounts = null;
            if (isCredit) {
                accounts = entityDS.TableItems.GetCreditItems();
            }
            else {
                accounts = entityDS.TableItems.GetDebitItems();
            }
            var total= accounts.Sum(i => i.InterestTotal);
            if (!isCredit) {
                total *= -1;
            }
            moveDS.TableInternalMove.colAmount.Value = total;
            foreach (var ai in accounts) {
                if (ai.InterestTotal > 0) {
                    moveDS.ProxyRecipients.AddSettlementAmount(ai.AccountID, ai.InterestTotal, false);
                }
                else {
                    moveDS.ProxyPayers.AddSettlementAmount(ai.AccountID, ai.InterestTotal * (-1), false);
                }
            }
        }

        public static string GetInternalMoveSubject(this EntityAccountInterest entityDS,bool isCredit) {
            // The resource string is used as a format pattern, with {0} as DateFrom and {1} as
            // DateTo, both as short dates in the current culture.
            string subjectTagret = isCredit ? Resources.accountInterestIntMoveSubjectCredit : Resources.accountInterestIntMoveSubjectDebit;
            return string.Format( subjectTagret,
                entityDS.TableInterest.EntityTypedRow.DateFrom.ToShortDateString(), entityDS.TableInterest.EntityTypedRow.DateTo.ToShortDateString());
        }
    }
}
