/*
 * Defines the header table of an interest calculation document, with rates, limits, four category
 * flags, a note, internal credit and debit document numbers, and standard audit columns.
 * AccountInterestRow exposes each column as a typed property that reads and writes through the
 * owning table's column fields. NewRecord prepares a fresh record numbered from the interest
 * numbering line and dated to the current economical period. Validate checks that record against
 * the same period, so both depend on EconomicalPeriodManager.Current being set.
 */
using System;
using System.Data;
using FO.Data;
using System.Data.SqlClient;
using System.Collections.Generic;

namespace FO.Module_Accounts
{
	
	/// <summary>
	/// The row type parameter ties NewRow to AccountInterestRow, which NewRecord relies on when it
	/// casts the new row with as.
	/// </summary>
	public class AccountInterestTable : TypedEntityDataTable<AccountInterestRow>
	{
		public const string TABLE_NAME = "tblAccountInterest";

		/// <summary>
		/// Key column; nothing in this class assigns it.
		/// </summary>
		public readonly EntityDataColumnAutoIncrement colAccountInterestID = new EntityDataColumnAutoIncrement("AccountInterestID");
		/// <summary>
		/// Copy is switched off only for the document number, which NewRecord fills from the
		/// numbering line.
		/// </summary>
		public readonly EntityDataColumn colDocNumber = new EntityDataColumn("DocNumber", typeof(string)) { Copy = false };
		public readonly EntityDataColumn colDateFrom = new EntityDataColumn("DateFrom", typeof(System.DateTime));
		public readonly EntityDataColumn colDateTo = new EntityDataColumn("DateTo", typeof(System.DateTime));
		/// <summary>
		/// Rates and limits default to 0, so a new row holds numbers rather than DBNull before
		/// anyone edits them.
		/// </summary>
		public readonly EntityDataColumn colCreditYearRate = new EntityDataColumn("CreditYearRate", typeof(decimal)) { DefaultValue = 0 };
		public readonly EntityDataColumn colDebitYearRate = new EntityDataColumn("DebitYearRate", typeof(decimal)) { DefaultValue = 0 };
		public readonly EntityDataColumn colCreditLimit = new EntityDataColumn("CreditLimit", typeof(decimal)) { DefaultValue = 0 };
		public readonly EntityDataColumn colDebitLimit = new EntityDataColumn("DebitLimit", typeof(decimal)) { DefaultValue = 0 };
		/// <summary>
		/// All four category flags start as true, so a new record has every flag set until one is
		/// cleared.
		/// </summary>
		public readonly EntityDataColumn colIsPeople = new EntityDataColumn("IsPeople", typeof(bool)) { DefaultValue = true };
		public readonly EntityDataColumn colIsAirplane = new EntityDataColumn("IsAirplane", typeof(bool)) { DefaultValue = true };
		public readonly EntityDataColumn colIsOrganization = new EntityDataColumn("IsOrganization", typeof(bool)) { DefaultValue = true };
		public readonly EntityDataColumn colIsOther = new EntityDataColumn("IsOther", typeof(bool)) { DefaultValue = true };
		public readonly EntityDataColumn colNote = new EntityDataColumn("Note", typeof(string));
		public readonly EntityDataColumn colInternalDocNumberCredit = new EntityDataColumn("InternalDocNumberCredit", typeof(string));
		public readonly EntityDataColumn colInternalDocNumberDebit = new EntityDataColumn("InternalDocNumberDebit", typeof(string));

		public AccountInterestTable()
		{
			// The order of this array sets the DataTable column order, and the audit columns are
			// appended after these once the table name is set.
			base.Columns.AddRange(new DataColumn[] { colAccountInterestID, colDocNumber, colDateFrom, colDateTo, colCreditYearRate, colDebitYearRate, colCreditLimit, colDebitLimit, colIsPeople, colIsAirplane, colIsOrganization, colIsOther, colNote, colInternalDocNumberCredit, colInternalDocNumberDebit});
			base.TableName = TABLE_NAME; 
			EntityDataTableStdColumns.AddAuditColumns(this);
		}

		/// <summary>
		/// Clear drops any loaded or pending rows first, so afterwards the table holds exactly this
		/// one new row.
		/// </summary>
		public void NewRecord()
		{
			this.Clear();

			AccountInterestRow r = this.NewRow() as AccountInterestRow;
			this.Rows.Add(r);

			// The number is drawn for the current period's year, and the period's start and end
			// then become the default date range through the columns' Value.
			r.DocNumber = FO.Gen.DocNumberLineManagers.AccountInterestsNumLine.GetNextDocNumber(EconomicalPeriodManager.Current.Year);
			colDateFrom.Value = EconomicalPeriodManager.Current.StartDate;
			colDateTo.Value = EconomicalPeriodManager.Current.EndDate;
		}

		/// <summary>
		/// Problems are reported by setting an error key string on the column's Error, not by
		/// throwing or returning a result. The bounds are inclusive: a DateFrom equal to the
		/// period's EndDate passes, while one a day later gets err_dateFromOutOfUnitRange.
		/// </summary>
		public override void Validate()
		{
			// Both null and empty count as a missing document number.
			if (string.IsNullOrEmpty(colDocNumber.GetValue<string>()))
			{
				colDocNumber.Error = "err_setDocNumber";
			}

			// Each date is checked on its own against the current period's StartDate and EndDate.
			if (base.EntityTypedRow.DateFrom < EconomicalPeriodManager.Current.StartDate ||
				base.EntityTypedRow.DateFrom > EconomicalPeriodManager.Current.EndDate)
			{
				colDateFrom.Error = "err_dateFromOutOfUnitRange";
			}

			if (base.EntityTypedRow.DateTo < EconomicalPeriodManager.Current.StartDate ||
				base.EntityTypedRow.DateTo > EconomicalPeriodManager.Current.EndDate)
			{
				colDateTo.Error = "err_dateToOutOfUnitRange";
			}
		}
	}

	
	/// <summary>
	/// Each property maps to one column field of the owning table through TypedTable, so renaming
	/// or retyping a column there changes the matching property here.
	/// </summary>
	public class AccountInterestRow : TypedDataRow<AccountInterestTable>
	{
		public AccountInterestRow(DataRowBuilder bld) : base(bld)
		{
		}

		public int AccountInterestID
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

		public string DocNumber
		{
			get
			{
				return GetValue<string>(TypedTable.colDocNumber);
			}

			set
			{
				this[TypedTable.colDocNumber] = value;
			}

		}
		public System.DateTime DateFrom
		{
			get
			{
				return GetValue<System.DateTime>(TypedTable.colDateFrom);
			}

			set
			{
				this[TypedTable.colDateFrom] = value;
			}

		}
		public System.DateTime DateTo
		{
			get
			{
				return GetValue<System.DateTime>(TypedTable.colDateTo);
			}

			set
			{
				this[TypedTable.colDateTo] = value;
			}

		}
		public decimal CreditYearRate
		{
			get
			{
				return GetValue<decimal>(TypedTable.colCreditYearRate);
			}

			set
			{
				this[TypedTable.colCreditYearRate] = value;
			}

		}
		public decimal DebitYearRate
		{
			get
			{
				return GetValue<decimal>(TypedTable.colDebitYearRate);
			}

			set
			{
				this[TypedTable.colDebitYearRate] = value;
			}

		}
		public decimal CreditLimit
		{
			get
			{
				return GetValue<decimal>(TypedTable.colCreditLimit);
			}

			set
			{
				this[TypedTable.colCreditLimit] = value;
			}

		}
		public decimal DebitLimit
		{
			get
			{
				return GetValue<decimal>(TypedTable.colDebitLimit);
			}

			set
			{
				this[TypedTable.colDebitLimit] = value;
			}

		}
		public bool IsPeople
		{
			get
			{
				return GetValue<bool>(TypedTable.colIsPeople);
			}

			set
			{
				this[TypedTable.colIsPeople] = value;
			}

		}
		public bool IsAirplane
		{
			get
			{
				return GetValue<bool>(TypedTable.colIsAirplane);
			}

			set
			{
				this[TypedTable.colIsAirplane] = value;
			}

		}
		public bool IsOrganization
		{
			get
			{
				return GetValue<bool>(TypedTable.colIsOrganization);
			}

			set
			{
				this[TypedTable.colIsOrganization] = value;
			}

		}
		public bool IsOther
		{
			get
			{
				return GetValue<bool>(TypedTable.colIsOther);
			}

			set
			{
				this[TypedTable.colIsOther] = value;
			}

		}
		public string Note
		{
			get
			{
				return GetValue<string>(TypedTable.colNote);
			}

			set
			{
				this[TypedTable.colNote] = value;
			}

		}
		public string InternalDocNumberCredit
		{
			get
			{
				return GetValue<string>(TypedTable.colInternalDocNumberCredit);
			}

			set
			{
				this[TypedTable.colInternalDocNumberCredit] = value;
			}

		}
		public string InternalDocNumberDebit
		{
			get
			{
				return GetValue<string>(TypedTable.colInternalDocNumberDebit);
			}

			set
			{
				this[TypedTable.colInternalDocNumberDebit] = value;
			}

		}




	}
}
