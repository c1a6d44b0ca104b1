/*
 * Extension that replaces a zero integer value in a row's column with DBNull, so the value shows
 * as an empty cell.
 */
using System;
using FO.Module_MainBooks.Reports;
using FO.Data;
using System.Data;

namespace FO.Module_MainBooks.Reports
{
    internal static class MainBookReportExtensions
    {

        public static void ZerroIntToDBNull(this DataRow row, DataColumn col)
        {
            Int32 value = row.ConvertField<Int32>(col);
            if (value == 0)
            {
                row[col] = DBNull.Value;
            }
        }
    }
}
