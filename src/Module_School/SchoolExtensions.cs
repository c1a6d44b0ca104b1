 /*
  * Returns the largest OrderNumber among a table's undeleted rows.
  */
 using System;
using System.Linq;
using System.Data;

using FO.Data;

namespace FO.Module_School {
    public static class SchoolExtensions {
        public static int GetMaxOrder( this DataTable tbl ) {
            int max = 0;
            // If no undeleted rows are left, 0 is returned, because Max on an empty sequence
            // throws.
            if ( tbl.UndeletedRows().Count() > 0 ) {
                max = tbl.UndeletedRows().Select( r => r.ConvertField<int>( "OrderNumber" ) ).Max();
            }
            return max;
        }
    }
}
