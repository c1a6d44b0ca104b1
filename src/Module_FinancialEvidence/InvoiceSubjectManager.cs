/*
 * Marks database rows as invoiced or not invoiced to match the items of an invoice, for each item
 * table and each entry from GetInvoiceSubjectInfos. For each entry, item rows whose WAField equals
 * WAKey get the flag, invoice id, invoice number and invoice item id written to DbItemTable. When
 * the entry is a master, the invoice number is also added to or removed from the master's
 * comma-separated list. Afterwards each affected master is flagged true only when none of its
 * items is still unflagged. All work is SQL on the given DataContext, built from the entry's table
 * and column names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FO.Data;
using FO.Module_FinancialEvidence;

namespace FO.Module_FinancialEvidence
{
	public static class InvoiceSubjectManager
	{
		/// <summary>
		/// Longest master invoice number list that is written; a longer list is cut to this length.
		/// </summary>
		public const int INVOICE_NUMBER_MAXLEN = 255;

		/// <summary>
		/// Runs the per-table pass over flights, parachute jumps, external moves and stock moves
		/// with the invoice's id and its general invoice number.
		/// </summary>
		public static void SetIsInvoiceSubject(EntityInvoice invoiceDS, DataContext ctx)
		{
			int invoiceId = invoiceDS.TableInvoice.colInvoiceID.GetValue<int>();
			string invoiceNum = invoiceDS.TableInvoice.GetGeneralInvoiceNumber();

			SetIsInvoiceSubject(invoiceDS.TableFlights, invoiceId, invoiceNum, ctx);
			SetIsInvoiceSubject(invoiceDS.TableParaJumps, invoiceId, invoiceNum, ctx);
			SetIsInvoiceSubject(invoiceDS.TableExternalMoves, invoiceId, invoiceNum, ctx);
			SetIsInvoiceSubject(invoiceDS.TableStockMoves, invoiceId, invoiceNum, ctx);
		}

		/// <summary>
		/// Covers the same four tables as SetIsInvoiceSubject, but clears the item flags and takes
		/// this invoice number off the masters.
		/// </summary>
		public static void DeleteIsInvoiceSubject(EntityInvoice invoiceDS, DataContext ctx)
		{
			string invoiceNum = invoiceDS.TableInvoice.GetGeneralInvoiceNumber();

			DeleteIsInvoiceSubject(invoiceDS.TableFlights, invoiceNum, ctx);
			DeleteIsInvoiceSubject(invoiceDS.TableParaJumps, invoiceNum, ctx);
			DeleteIsInvoiceSubject(invoiceDS.TableExternalMoves, invoiceNum, ctx);
			DeleteIsInvoiceSubject(invoiceDS.TableStockMoves, invoiceNum, ctx);
		}

		public static void SetIsInvoiceSubject(TableInvoiceItemBase itemTable, int invoiceId, string invoiceNum, DataContext ctx)
		{
			IEnumerable<InvoiceSubjectInfo> subjInfos = itemTable.GetInvoiceSubjectInfos();
			// odstrani priznak fakturace z polozek, ktere jsou pro tuto fakturu smazany (pro ovladani salda v editalble gridu)
			foreach (var info in subjInfos)
			{
				RemoveInvoiceFlagFromDeletedItems(itemTable.DeletedItems, info, invoiceNum, ctx);
			}
			
			// Rows in the Deleted state are skipped because their current values can't be read;
			// deleted items are handled through DeletedItems above.
			var actualItems = itemTable.AsEnumerable().Where(r => r.RowState != DataRowState.Deleted);
			foreach (var info in subjInfos)
			{
				SetInvoiceFlagOnTableInfo(actualItems, info, invoiceId, invoiceNum, true, ctx);
			}

			// Runs last because it counts unflagged items in the database, so it must see the
			// updates made above.
			SetMasterIsInvoiceSubject(itemTable, ctx);
		}

		public static void SetMasterIsInvoiceSubject(TableInvoiceItemBase itemTable, DataContext ctx)
		{
			var subjInfos = itemTable.GetInvoiceSubjectInfos();
			foreach (var info in subjInfos)
			{
				if (info.IsMaster)
				{
					// A master can be listed twice when it has both deleted and current items; the
					// second call writes the same result again.
					var masterIds = itemTable.GetAllMasterIDs(info);
					foreach (var masterId in masterIds)
					{
						SetMasterDocFlag(masterId, info, ctx);
					}
				}
			}
		}

		public static void DeleteIsInvoiceSubject(TableInvoiceItemBase itemTable, string invoiceNum, DataContext ctx)
		{
			var subjInfos = itemTable.GetInvoiceSubjectInfos();
			var actualItems = itemTable.AsEnumerable().Where(r => r.RowState != DataRowState.Deleted);
			foreach (var info in subjInfos)
			{
				// Invoice id 0 is never stored: with flag false, the invoice id, number and item
				// id columns are all set to null.
				SetInvoiceFlagOnTableInfo(actualItems, info, 0, invoiceNum, false, ctx);	
			}

			SetMasterIsInvoiceSubject(itemTable, ctx);
		}

		/// <summary>
		/// napri je-li vse vyfakturovano, priznak u masteru na true, jinak na false....
		/// </summary>
		public static void SetMasterDocFlag(int masterId, InvoiceSubjectInfo info, DataContext ctx)
		{
			// Example: a master whose items are flagged true, true, false gives a count of 1, so
			// the master flag becomes false. Once all items are true, or the master has no item
			// rows, the count is 0 and the flag becomes true.
			string sqlCmd = string.Format("SELECT COUNT(*) FROM {0} WHERE {1}=@MASTER_ID AND {2}=@FALSE",
				info.DbItemTable, info.DbMasterToItemRefField, info.DbDocItemFlagField);
			int unInvoicedRowsCount = ctx.RunSqlGetScalar<int>(sqlCmd, CommandParam.Int("@MASTER_ID", masterId),
										CommandParam.Bool("@FALSE", false));
			bool allRowsInvoiced = unInvoicedRowsCount == 0;

			sqlCmd = string.Format("UPDATE {0} SET {1}=@FLAG WHERE {2}=@ID", info.DbMasterTable, 
					info.DbMasterFlagField, info.DbMasterIdField);
			ctx.RunSql(sqlCmd, CommandParam.Bool("@FLAG", allRowsInvoiced), CommandParam.Int("@ID", masterId));
		}

		private static void SetInvoiceFlagOnTableInfo(IEnumerable<DataRow> srcRows, InvoiceSubjectInfo info,
				int invoiceId, string invoiceNum, bool flag, DataContext ctx)
		{
			// vyhledat radky v datasetu, ktere spadaji podle kontrolniho klice serveru do tezeke agendy
			var tableFlights = srcRows.Where(r => r.Field<string>(info.WAField) == info.WAKey);

			foreach (var dr in tableFlights)
			{
				SetInvoiceRowSubjectFlag(dr, info, flag, invoiceId, invoiceNum, ctx);
				// The invoice number is added to the master when flagging and removed when
				// clearing.
				AddInvoiceNumber(info, invoiceNum, dr.ConvertField<int>(info.InternalMasterIdField), ctx, !flag);
			}
		}

		private static void RemoveInvoiceFlagFromDeletedItems(IEnumerable<DeletedInvoiceItem> delItems, InvoiceSubjectInfo info,
												string invoiceNum, DataContext ctx)
		{
			var delServerItems = delItems.Where(i => i.WAKey == info.WAKey);
			foreach (var delItem in delServerItems)
			{
				// Invoice item id 0 and the empty number are not stored, since a false flag nulls
				// those columns; the deleted item's RecordId selects the document row.
				SetInvoiceRowSubjectFlag(0, delItem.RecordId, info, false, 0, string.Empty, ctx);
				AddInvoiceNumber(info, invoiceNum, delItem.MasterId, ctx, true);
			}
		}

		private static void SetInvoiceRowSubjectFlag(DataRow row, InvoiceSubjectInfo info, bool flag,
				int invoiceId, string invoiceNum, DataContext ctx)
		{
			// InternalItemIdField supplies the invoice item id to store, and
			// InternalDocItemIdField picks the document row to update.
			SetInvoiceRowSubjectFlag(row.ConvertField<int>(info.InternalItemIdField), 
				row.ConvertField<int>(info.InternalDocItemIdField), info, flag, invoiceId, invoiceNum, ctx);
		}

		private static void SetInvoiceRowSubjectFlag(int invoiceItemId, int docItemId, InvoiceSubjectInfo info,
				bool flag, int invoiceId, string invoiceNum, DataContext ctx)
		{
			var sqlCmd = string.Format("UPDATE {0} SET {1}=@FLAG, {2}=@INVOICE_ID, {3}=@INVOICE_NUM, {4}=@INVOICE_ITEM_ID WHERE {5}=@ID",
				info.DbItemTable, info.DbDocItemFlagField, info.DbDocItemInvoiceIdRefField, info.DbDocItemInvoiceNumberField,
				info.DbDocItemIdRefField, info.DbDocItemIdField);

			ctx.RunSql(sqlCmd, 
				CommandParam.Bool("@FLAG", flag),
				new CommandParam("@INVOICE_ID", DbType.Int32, flag ? (object) invoiceId : DBNull.Value),
				new CommandParam("@INVOICE_NUM", DbType.String, flag ? (object) invoiceNum : DBNull.Value),
				new CommandParam("@INVOICE_ITEM_ID", DbType.Int32, flag ? (object) invoiceItemId : DBNull.Value),
				CommandParam.Int("@ID", docItemId));
		}


		private static void AddInvoiceNumber(InvoiceSubjectInfo info, string invoiceNum, int recordId, DataContext ctx,
				bool remove = false)
		{
			// Returns without any query when the entry is not a master or has no master number
			// column.
			if (!info.IsMaster || string.IsNullOrEmpty(info.DbMasterInvoiceNumberField))
				return;

			var sqlCmd = string.Format("SELECT {0} FROM {1} WHERE {2}=@ID", info.DbMasterInvoiceNumberField,
				info.DbMasterTable, info.DbMasterIdField);
			string currentNums = ctx.RunSqlGetScalar<string>(sqlCmd, CommandParam.Int("@ID", recordId));

			// Example: a stored "F1, F2" with F1 removed gives "F2". Adding F3 gives "F1, F2, F3",
			// and adding F2 leaves it unchanged. Removing the only number leaves an empty string.
			if (remove)
			{
				if (!string.IsNullOrEmpty(currentNums))
					currentNums = string.Join(", ", currentNums.Split(new[] { ", " }, StringSplitOptions.RemoveEmptyEntries)
						.Where(n => n != invoiceNum));
			}
			else if (string.IsNullOrEmpty(currentNums))
				currentNums = invoiceNum;
			else if (!currentNums.Contains(invoiceNum))
				currentNums += string.Format(", {0}", invoiceNum);

			// osetri kratkost pole na singl striske
			if (!string.IsNullOrEmpty(currentNums) && currentNums.Length > INVOICE_NUMBER_MAXLEN)
				currentNums = currentNums.Substring(0, INVOICE_NUMBER_MAXLEN);

			sqlCmd = string.Format("UPDATE {0} SET {1}=@NUMS WHERE {2}=@ID", 
				info.DbMasterTable, info.DbMasterInvoiceNumberField, info.DbMasterIdField);
			ctx.RunSql(sqlCmd, CommandParam.String("@NUMS", currentNums), CommandParam.Int("@ID", recordId));
		}

		/// <summary>
		/// Collects master ids from this table's deleted items and from its current rows under the
		/// entry's WAKey, with each source grouped to distinct ids.
		/// </summary>
		private static IEnumerable<int> GetAllMasterIDs(this TableInvoiceItemBase tbl, InvoiceSubjectInfo info)
		{
			List<int> res = new List<int>();
			
			// z mazanych zaznamu
			var tmp1 = tbl.DeletedItems.Where(di => di.WAKey == info.WAKey).GroupBy(di => di.MasterId)
				.Select(g => g.Key);
			res.AddRange(tmp1);
			
			// z prave pridavanych ci editovanych zaznamu
			var addEdited = tbl.AsEnumerable()
					.Where(r => r.RowState != DataRowState.Deleted && r.Field<string>(info.WAField) == info.WAKey)
					.GroupBy(r => r.Field<int>(info.InternalMasterIdField))
					.Select(g => g.Key);
				res.AddRange(addEdited);

			return res;
		}

	}
}
