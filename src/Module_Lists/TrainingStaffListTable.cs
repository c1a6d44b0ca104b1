/*
 * Maps training staff IDs to instructor account IDs, training organisation IDs and two columns
 * flagged as computed: account name and signature image. Each lookup scans undeleted rows, filters
 * on one ID and returns a field of the first match. With no match it returns null for strings and
 * 0 for ints.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using FO.Data;

namespace FO.Module_Lists
{
	public class TrainingStaffListTable : DataTable
	{
        public const string TABLE_NAME = "tblTrainingStaff";


        public readonly EntityDataColumn colTrainingStaffID = new EntityDataColumn("TrainingStaffID", typeof(int));
        public readonly EntityDataColumn colInstructorAccountID = new EntityDataColumn("InstructorAccountID", typeof(int));
        /// <summary>
        /// Columns marked `IsComputed` are still part of the table's schema and are read like any
        /// other column by the lookups below.
        /// </summary>
        public readonly EntityDataColumn colAccountName = new EntityDataColumn("AccountName", typeof(string)) { IsComputed = true };
        public readonly EntityDataColumn colImgSignature = new EntityDataColumn("ImgSignature", typeof(string)) { IsComputed = true };
        public readonly EntityDataColumn colTrainingOrgID = new EntityDataColumn("TrainingOrgID", typeof(int));

        //******************************************************************************

        public TrainingStaffListTable()
        {
            TableName = TABLE_NAME;
            Columns.AddRange(new DataColumn[] { colTrainingStaffID, colInstructorAccountID, colAccountName, colImgSignature, colTrainingOrgID });
        }
		//******************************************************************************

		public string GetAccountNameByStaffID(int staffId)
		{						
			// The staff ID is read with `Field<int>`, so every undeleted row needs a non-null
			// staff ID. A missing staff ID yields null.
			return this.UndeletedRows()
                .Where(r => r.Field<int>(colTrainingStaffID) == staffId)
                .Select(r => r.ConvertField<string>(colAccountName))
                .FirstOrDefault();
		}

        //******************************************************************************

        public string GetImgSignatureByStaffID(int staffId)
        {
            // Same scan as `GetAccountNameByStaffID`, returning the signature text or null.
            return this.UndeletedRows()
                .Where(r => r.Field<int>(colTrainingStaffID) == staffId)
                .Select(r =>  r.ConvertField<string>(colImgSignature))
                .FirstOrDefault();
        }
		//******************************************************************************

		public int GetStaffIDByAccountID(int accountId)
		{
			// This is the reverse of `GetAccountIDByStaffID`. When several staff rows share the
			// account, the first in table order wins. With none, it returns 0.
			return this.UndeletedRows()
                .Where(r => r.ConvertField<int>(colInstructorAccountID) == accountId)
                .Select(r => r.Field<int>(colTrainingStaffID))
                .FirstOrDefault();			
		}
		//******************************************************************************

		public int GetAccountIDByStaffID(int staffID)
		{
			// Returns 0 when no undeleted row has this staff ID.
			return this.UndeletedRows()
                .Where(r => r.Field<int>(colTrainingStaffID) == staffID)
                .Select(r => r.ConvertField<int>(colInstructorAccountID))
                .FirstOrDefault();			
		}
		//******************************************************************************

		public int GetTrainingOrgID(int staffID)
		{			
			// Returns 0 when the staff ID is not found.
			return this.UndeletedRows()
                .Where(r => r.Field<int>(colTrainingStaffID) == staffID)
                .Select(r => r.ConvertField<int>(colTrainingOrgID))
                .FirstOrDefault();
		}
	}
    
}
