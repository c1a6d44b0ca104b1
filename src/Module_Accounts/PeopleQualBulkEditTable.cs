/*
 * Defines the in-memory table behind the qualification bulk edit, holding one row per person
 * qualification plus a selection flag. Its helpers compare a row's current ValidTo against its
 * original version to detect date changes that are still pending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FO.Data;
using System.Data;

namespace FO.Module_Accounts
{
    public class PeopleQualBulkEditTable:EntityDataTable
    {
        /// <summary>
        /// DefaultValue is true, so new rows start selected for SetValidTo.
        /// </summary>
        public readonly EntityDataColumn colIsSel = new EntityDataColumn("IsSel", typeof(bool)) { DefaultValue = true };

        public readonly EntityDataColumn colPeopleID = new EntityDataColumn("PeopleID", typeof(int));                  
        public readonly EntityDataColumn colPeopleToLicenseID = new EntityDataColumn("PeopleToLicenseID", typeof(int));    
        public readonly EntityDataColumn colLicenseTypeID = new EntityDataColumn("LicenseTypeID", typeof(int));          
        public readonly EntityDataColumn colLicenseNumber = new EntityDataColumn("LicenseNumber", typeof(string));
        public readonly EntityDataColumn colLicenseToQualificationID = new EntityDataColumn("LicenseToQualificationID", typeof(int)); 
        public readonly EntityDataColumn colQualificationTypeID = new EntityDataColumn("QualificationTypeID", typeof(int));    
        public readonly EntityDataColumn colValidTo = new EntityDataColumn("ValidTo", typeof(DateTime));
        public readonly EntityDataColumn colPeopleToExpertnessID = new EntityDataColumn("PeopleToExpertnessID", typeof(int)); 

        public PeopleQualBulkEditTable():base()
        {
            this.TableName = "PeopleQualBulkEditTable";
            // The column order here is the table's column order.
            base.Columns.AddRange(new DataColumn[] { colIsSel,colPeopleID, colPeopleToLicenseID, colLicenseTypeID, colLicenseNumber,
                                                     colLicenseToQualificationID, colQualificationTypeID, colValidTo,colPeopleToExpertnessID });

        }

        public bool IsValidToChanged(DataRow r)
        {
            // A row with no original version, such as an added row never accepted, counts as
            // unchanged.
            if (!r.HasVersion(DataRowVersion.Original))
            {
                return false;    
            }
            DateTime newValidTo = r.ConvertField<DateTime>(colValidTo, DataRowVersion.Current);
            DateTime oldValidTo = r.ConvertField<DateTime>(colValidTo, DataRowVersion.Original);
            // Compares the values that ConvertField produces for both versions, not the raw cell
            // contents.
            return newValidTo != oldValidTo;
        }

        public bool IsAnyValidToChanged()
        {
            // Stops at the first changed row. An empty table, or one with no undeleted rows,
            // yields false.
            var rows = this.AsEnumerable().UndeletedRows();
            foreach ( DataRow r in rows )
            {
                if (IsValidToChanged(r))
                {
                    return true;
                }
            }
            return false;
        }
    }

}
