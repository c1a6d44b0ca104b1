/*
 * Defines the column layout of the people list report table and a set of DevExpress report
 * helpers. ReportTablePeopleList only builds an empty typed schema; its public column fields let
 * filling code address cells without name strings. AggregateReportUtility adds extension methods
 * on GetValueEventArgs for use in calculated-field handlers: each reads a value of the current
 * report row through PrintUtility.GetRowValue and writes a display value back into e.Value, either
 * a name looked up by ID in a global list or a shortened day count.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FO.Print;

namespace FO.Module_Accounts.Reports
{
    public class ReportTablePeopleList : DataTable
    {
        public readonly DataColumn colAccountID = new DataColumn("AccountID", typeof(int));
        public readonly DataColumn colPeopleID = new DataColumn("PeopleID", typeof(int));
        public readonly DataColumn colFirstName = new DataColumn("FirstName", typeof(string));
        public readonly DataColumn colLastName = new DataColumn("LastName", typeof(string));
        public readonly DataColumn colTitle = new DataColumn("Title", typeof(string));
        public readonly DataColumn colIndex = new DataColumn("Indx", typeof(string)); 
        public readonly DataColumn colAccountName = new DataColumn("AccountName", typeof(string));
        public readonly DataColumn colAmountInitial = new DataColumn("AmountInitial", typeof(decimal));
        public readonly DataColumn colAmountActual = new DataColumn("AmountActual", typeof(decimal));
        public readonly DataColumn colPhone = new DataColumn("Phone", typeof(string));
        public readonly DataColumn colMobil = new DataColumn("Mobil", typeof(string));
        public readonly DataColumn colEmail = new DataColumn("Email", typeof(string));
        public readonly DataColumn colInsertDate = new DataColumn("InsertDate", typeof(DateTime));
        public readonly DataColumn colEndingDate = new DataColumn("EndingDate", typeof(DateTime));
        public readonly DataColumn colCity = new DataColumn("City", typeof(string));
        public readonly DataColumn colStreet = new DataColumn("Street", typeof(string));
        public readonly DataColumn colZip = new DataColumn("Zip", typeof(string));
        /// <summary>
        /// New rows get false instead of DBNull, so reading the column as bool needs no null check
        /// unless filling code stores DBNull explicitly.
        /// </summary>
        public readonly DataColumn colIsFooAccess = new DataColumn("IsFooAccess", typeof(bool)) { DefaultValue = false };
        public readonly DataColumn colFooLoginName = new DataColumn("FooLoginName", typeof(string));
        public readonly DataColumn colVoluntaryHours = new DataColumn("VoluntaryHours", typeof(decimal));
        public readonly DataColumn colVoluntaryHoursCompleted = new DataColumn("VoluntaryHoursCompleted", typeof(decimal));

        public readonly DataColumn colWorkActivityAmountToPay = new DataColumn("WorkActivityAmountToPay", typeof(decimal));
        public readonly DataColumn colWorkActivityAmountToDebt = new DataColumn("WorkActivityAmountToDebt", typeof(decimal));

        public ReportTablePeopleList()
        {
            this.TableName = "ReportTablePeopleList";
            // The array order fixes the column ordinals; AddRange throws on a column name already
            // present, so each column appears once.
            DataColumn[] cols = new DataColumn[]
            {
                this.colAccountID, this.colPeopleID, this.colFirstName, this.colLastName, this.colTitle,
                this.colIndex, this.colAccountName, this.colAmountInitial, this.colAmountActual,
                this.colPhone, this.colMobil, this.colEmail, colInsertDate, this.colEndingDate,
                this.colCity, this.colStreet, this.colZip,
                this.colIsFooAccess, this.colFooLoginName,
                this.colVoluntaryHours, this.colVoluntaryHoursCompleted,
                this.colWorkActivityAmountToPay, this.colWorkActivityAmountToDebt
            };
            this.Columns.AddRange(cols);
        }
    }


    public static class AggregateReportUtility
    {
        /// <summary>
        /// Reads the named field of the current report row as an int; the name helpers below all
        /// resolve their ID through here.
        /// </summary>
        public static int GetId(this DevExpress.XtraReports.UI.GetValueEventArgs e, string idField)
        {
            return PrintUtility.GetRowValue<int>(e, idField);
        }

        /// <summary>
        /// Replaces e.Value with the display name for the ID; the two methods after it follow the
        /// same pattern with other global lists.
        /// </summary>
        public static void AggregateKindIdToName(this DevExpress.XtraReports.UI.GetValueEventArgs e, string idField)
        {
            e.Value = Module_Lists.GlobalLists.AggregateKindList.TableList.GetAggregateKindName(GetId(e, idField));
        }

        public static void AggregateActivityIdToname(this DevExpress.XtraReports.UI.GetValueEventArgs e, string idField)
        {
            e.Value = Module_Lists.GlobalLists.AggregateActivityList.TableList.GetActivityName(GetId(e, idField));
        }

        public static void ManufacturerIdToName(this DevExpress.XtraReports.UI.GetValueEventArgs e, string idField)
        {
            e.Value = Module_Lists.GlobalLists.ManufacturerList.TableList.GetManufacturerName(GetId(e, idField));
        }

        // Convert number of DaysDiff to count of days, weeks or years
        public static void FormatDaysDiff(this DevExpress.XtraReports.UI.GetValueEventArgs e)
        {
            object val = PrintUtility.GetRowValue(e, "DaysDiff");
            // A missing row value and a database null both print as an empty cell instead of
            // reaching the cast.
            if (val == null || val == DBNull.Value)
            {
                e.Value = string.Empty;
                return;
            }

            // The unboxing cast needs the value to be a boxed int; a long or decimal would throw
            // InvalidCastException.
            int daysDiff = (int)val;
            e.Value = Gen.TimePeriodUnit.GetDaysAsUnits_short(daysDiff);
        }
    }
}
