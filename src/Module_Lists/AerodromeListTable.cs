/*
 * Typed in-memory aerodrome table: code, description, and block minutes before departure and after
 * landing, exposed as properties on a typed row. Two lookups work over its rows: a
 * case-insensitive uniqueness check for a code that skips the row being edited, and a find by code
 * that trims the input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using FO.Data;

namespace FO.Module_Lists
{
    public class AerodromeListTable : FO.Data.TypedDataTable<AerodromeListRow>
    {
		public const string TABLE_NAME = "tblAerodrome";
		public readonly EntityDataColumnAutoIncrement colAerodromeID = new EntityDataColumnAutoIncrement("AerodromeID");
		public readonly EntityDataColumn colAerodromCode = new EntityDataColumn("AerodromCode", typeof(string));
        public readonly EntityDataColumn colDescription = new EntityDataColumn("Description", typeof(string));
		/// <summary>
		/// Both block-minute columns default to 0, so new rows read as zero minutes instead of
		/// null.
		/// </summary>
		public readonly EntityDataColumn colBlockMinutesBeforeDeparture = new EntityDataColumn("BlockMinutesBeforeDeparture", typeof(int)) { DefaultValue = 0 };
		public readonly EntityDataColumn colBlockMinutesAfterLanding = new EntityDataColumn("BlockMinutesAfterLanding", typeof(int)) { DefaultValue = 0 };

		public AerodromeListTable()
		{
			this.Columns.AddRange(new DataColumn[] { colAerodromeID, colAerodromCode, colDescription, colBlockMinutesBeforeDeparture, colBlockMinutesAfterLanding });
			this.TableName = TABLE_NAME;
		}

        /// <summary>
        /// Counts rows whose upper-cased code equals the upper-cased input, leaving out the row
        /// with ID currRowId and rows without a code; editing row 3 with "lkpr" when only row 3
        /// holds "LKPR" returns true, and any other row ID returns false.
        /// </summary>
        public bool ValidateAerodromeCodeUnique(string code, int currRowId)
        {
            int count=this.AsEnumerable().Cast<AerodromeListRow>().Where(r => r.AerodromeID != currRowId && r.RowState != DataRowState.Deleted && r.AerodromCode != null && r.AerodromCode.ToUpper() == code.ToUpper()).Count();
            return count == 0;
        }

		/// <summary>
		/// Returns null for a null, empty or whitespace code.
		/// </summary>
		public AerodromeListRow FindAerodrome(string code)
		{
			if (string.IsNullOrWhiteSpace(code))
				return null;
			// Only the argument is trimmed, with case ignored: " lkpr " finds "LKPR", but a stored
			// "LKPR " would not match. The first match wins, or null when none.
			return this.AsEnumerable().Cast<AerodromeListRow>().Where(r => string.Compare(r.AerodromCode, code.Trim(), true) == 0).FirstOrDefault();
		}
    }

    /// <summary>
    /// Each property reads its column through GetValue&lt;T&gt; and writes straight through the row
    /// indexer.
    /// </summary>
    public class AerodromeListRow : TypedDataRow<AerodromeListTable>
    {
        public AerodromeListRow(DataRowBuilder bld)
            : base(bld)
        {
		}
		public int AerodromeID
		{
			get
			{
				return this.GetValue<int>(TypedTable.colAerodromeID);
			}
			set
			{
				this[TypedTable.colAerodromeID] = value;
			}
		}
		public string AerodromCode
		{
			get
			{
				return this.GetValue<string>(TypedTable.colAerodromCode);
			}
			set
			{
				this[TypedTable.colAerodromCode] = value;
			}
		}
		public string Description
		{
			get
			{
				return this.GetValue<string>(TypedTable.colDescription);
			}
			set
			{
				this[TypedTable.colDescription] = value;
			}
		}
		public int BlockMinutesBeforeDeparture
		{
			get
			{
				return this.GetValue<int>(TypedTable.colBlockMinutesBeforeDeparture);
			}
			set
			{
				this[TypedTable.colBlockMinutesBeforeDeparture] = value;
			}
		}
		public int BlockMinutesAfterLanding
		{
			get
			{
				return this.GetValue<int>(TypedTable.colBlockMinutesAfterLanding);
			}
			set
			{
				this[TypedTable.colBlockMinutesAfterLanding] = value;
			}
		}
    }
}
