using System;
using System.Data;
using System.Linq;

using FO.Data;

namespace FO.Module_FinancialEvidence
{   
    public static class InvoiceAdvanceManager
    {        
        public static void SetAdvanceAmount(EntityInvoice invoiceDS, DataContext ctx)
        {
			// Only advance rows already linked to a settlement are considered; rows with
			// SettlementID 0 have nothing to recalculate.
			var matchBooks = (from DataRow r in invoiceDS.TableAdvanceItems.UndeletedRows()
							 where r.ConvertField<int>(invoiceDS.TableAdvanceItems.colSettlementID) != 0
						     select (InvoiceToAdvanceRow)r); 

			foreach(var wl in matchBooks) {
				var inf = invoiceDS.TableExternalMoves.GetInvoiceSubjectInfo(wl.WA);
				if(inf != null && wl.SettlementID != 0)
					UpdateMoveAdvanceAmount(ctx, wl.SettlementID, inf);
			}

			// Deleted rows are handled too, so a settlement whose advance row was removed gets its
			// total recomputed without it.
			foreach(var di in invoiceDS.TableAdvanceItems.DeletedItems) {
				var inf = invoiceDS.TableExternalMoves.GetInvoiceSubjectInfo(di.WAKey);
				if(inf != null && di.RecordId != 0)
					UpdateMoveAdvanceAmount(ctx, di.RecordId, inf);
			}
        }

		/// <summary>
		/// Writes the current sum of the settlement's advance rows of the subject info's kind (WA)
		/// into the item table named by that info; table and key column come from that info, not
		/// from parameters.
		/// </summary>
		private static void UpdateMoveAdvanceAmount(DataContext ctx, int settlementID, InvoiceSubjectInfo info)
		{
			var sumAdvAmount = GetSumAdvanceAmount(ctx, settlementID, info.WAKey);
			var sql = String.Format("UPDATE {0} SET AdvanceAmount=@AA WHERE {1}=@SID", info.DbItemTable, info.DbDocItemIdField);
			ctx.RunSql(sql, CommandParam.Currency("@AA", sumAdvAmount), CommandParam.Int("@SID", settlementID));
		}


		/// <summary>
		/// The sum of the settlement's advance rows of one kind (WA). SUM over no rows yields SQL
		/// NULL; the result depends on how RunSqlGetScalar converts that to decimal.
		/// </summary>
		private static decimal GetSumAdvanceAmount(DataContext ctx, int settlementID, string waKey)
		{
			const string SQL = "SELECT SUM(TotalPrice) FROM tblInvoiceToAdvance WHERE SettlementID=@SID AND WA=@WA";
			return ctx.RunSqlGetScalar<decimal>(SQL, CommandParam.Int("@SID", settlementID), CommandParam.String("@WA", waKey));
		}	
    }
}
