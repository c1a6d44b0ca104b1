/*
 * Holds the per-account lines of an interest calculation, each linked to a header by
 * AccountInterestID and carrying debit, credit and total interest amounts. AccountInterestItemRow
 * wraps each column in a typed property. The table adds lookups that skip deleted rows: one finds
 * the line for an account, and two split lines by the sign of InterestTotal into credit and debit
 * sets. Unlike the header table, no audit columns are added.
 */
using System.Data;
using FO.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;

namespace FO.Module_Accounts
{
	public class AccountInterestItemTable : TypedEntityDataTable<AccountInterestItemRow>
	{
		public const string TABLE_NAME = "tblAccountInterestItem";

		public readonly EntityDataColumnAutoIncrement colAccountInterestItemID = new EntityDataColumnAutoIncrement("AccountInterestItemID");
		/// <summary>
		/// Links each line to its AccountInterestTable header.
		/// </summary>
		public readonly EntityDataColumn colAccountInterestID = new EntityDataColumn("AccountInterestID", typeof(int));
		public readonly EntityDataColumn colAccountID = new EntityDataColumn("AccountID", typeof(int));
		/// <summary>
		/// Index and name are marked IsComputed; only AccountID identifies the account in the
		/// lookups below.
		/// </summary>
		public readonly EntityDataColumn colAccountIndx = new EntityDataColumn("AccountIndx", typeof(string)){ IsComputed = true };
		public readonly EntityDataColumn colAccountName = new EntityDataColumn("AccountName", typeof(string)) { IsComputed = true };
		public readonly EntityDataColumn colInterestDebit = new EntityDataColumn("InterestDebit", typeof(decimal));
		public readonly EntityDataColumn colInterestCredit = new EntityDataColumn("InterestCredit", typeof(decimal));
		public readonly EntityDataColumn colInterestTotal = new EntityDataColumn("InterestTotal", typeof(decimal));
	

		public AccountInterestItemTable()
		{
			base.Columns.AddRange(new DataColumn[] { colAccountInterestItemID, colAccountInterestID, colAccountID, colAccountIndx, colAccountName, colInterestDebit, colInterestCredit, colInterestTotal });
			base.TableName = TABLE_NAME; 
		}
		/// <summary>
		/// Returns the first undeleted line for the account, or null when there is none. The
		/// RowState test comes first in the condition, so a deleted row, whose current values
		/// cannot be read, is never asked for its AccountID.
		/// </summary>
		public AccountInterestItemRow FindAccountRow(int accountId)
		{
			AccountInterestItemRow r = this.AsEnumerable().Cast<AccountInterestItemRow>().Where(r_ => r_.RowState != DataRowState.Deleted && r_.AccountID == accountId).FirstOrDefault();
			return r;
		}

		/// <summary>
		/// A positive InterestTotal counts as credit here, and a negative one counts as debit in
		/// GetDebitItems; a line whose total is exactly 0 falls in neither set. Both queries are
		/// lazy, so they see the table as it is when enumerated, not when called.
		/// </summary>
		public IEnumerable<AccountInterestItemRow> GetCreditItems()
		{
			return this.AsEnumerable().Cast<AccountInterestItemRow>().Where(r_ => r_.RowState != DataRowState.Deleted && r_.InterestTotal > 0);
		}

		public IEnumerable<AccountInterestItemRow> GetDebitItems()
		{
			return this.AsEnumerable().Cast<AccountInterestItemRow>().Where(r_ => r_.RowState != DataRowState.Deleted && r_.InterestTotal < 0);
		}
	}

	
	public class AccountInterestItemRow : TypedDataRow<AccountInterestItemTable>
	{
		public AccountInterestItemRow(DataRowBuilder bld) : base(bld)
		{
		}


		/// <summary>
		/// AccountIterestItemID and AccountIterestID read and write colAccountInterestItemID and
		/// colAccountInterestID; callers must use these property names.
		/// </summary>
		public int AccountIterestItemID
		{
			get
			{
				return GetValue<int>(TypedTable.colAccountInterestItemID);
			}

			set
			{
				this[TypedTable.colAccountInterestItemID] = value;
			}

		}
		public int AccountIterestID
		{
			get
			{
				return GetValue<int>(TypedTable.colAccountInterestID);
			}

			set
			{
				this[TypedTable.colAccountInterestID] = value;
			}

		}
		public int AccountID
		{
			get
			{
				return GetValue<int>(TypedTable.colAccountID);
			}

			set
			{
				this[TypedTable.colAccountID] = value;
			}

		}

		public string AccountIndx
		{
			get
			{
				return GetValue<string>(TypedTable.colAccountIndx);
			}

			set
			{
				this[TypedTable.colAccountIndx] = value;
			}

		}

		public string AccountName
		{
			get
			{
				return GetValue<string>(TypedTable.colAccountName);
			}

			set
			{
				this[TypedTable.colAccountName] = value;
			}

		}

		public decimal InterestDebit
		{
			get
			{
				return GetValue<decimal>(TypedTable.colInterestDebit);
			}

			set
			{
				this[TypedTable.colInterestDebit] = value;
			}

		}
		public decimal InterestCredit
		{
			get
			{
				return GetValue<decimal>(TypedTable.colInterestCredit);
			}

			set
			{
				this[TypedTable.colInterestCredit] = value;
			}

		}
		/// <summary>
		/// Its sign decides whether GetCreditItems or GetDebitItems returns the line; this class
		/// stores it on its own rather than computing it from InterestDebit and InterestCredit.
		/// </summary>
		public decimal InterestTotal
		{
			get
			{
				return GetValue<decimal>(TypedTable.colInterestTotal);
			}

			set
			{
				this[TypedTable.colInterestTotal] = value;
			}

		}
	}

}
