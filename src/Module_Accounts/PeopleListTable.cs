/*
 * Defines the in-memory table named "tblPeople" that holds PeopleListRow instances, declaring its
 * columns and looking rows up by account id. Its public column fields are what PeopleListRow's
 * properties use. The constructor adds them all and sets the table name. Two lookups scan rows
 * linearly and take the first row whose AccountID matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using FO.Data;

namespace FO.Module_Accounts
{
    public class PeopleListTable : TypedDataTable<PeopleListRow>
    {
        /// <summary>
        /// Assigned to TableName in the constructor.
        /// </summary>
        public const string TABLE_NAME = "tblPeople";

        /// <summary>
        /// Each column is an instance field, so every table gets its own columns, since a
        /// DataColumn can belong to only one table.
        /// </summary>
        public readonly DataColumn colAccountID = new DataColumn("AccountID", typeof(int));
        public readonly DataColumn colFirstName = new DataColumn("FirstName", typeof(string));
        public readonly DataColumn colLastName = new DataColumn("LastName", typeof(string));
        public readonly DataColumn colIndex = new DataColumn("Indx", typeof(string));
        public readonly DataColumn colAmountActual = new DataColumn("AmountActual", typeof(decimal));
        public readonly DataColumn colEmail = new DataColumn("Email", typeof(string));

        /// <summary>
        /// The remaining columns use EntityDataColumn, and only some of them set DefaultValue to
        /// false.
        /// </summary>
        public readonly EntityDataColumn colEndingDate = new EntityDataColumn("EndingDate", typeof(DateTime));
        public readonly EntityDataColumn colIsFooAccess = new EntityDataColumn("IsFooAccess", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colFooLoginName = new EntityDataColumn("FooLoginName", typeof(string));
        public readonly EntityDataColumn colFooAdminCalendar = new EntityDataColumn("FooAdminCalendar", typeof(bool));
        public readonly EntityDataColumn colFooAdminOrders = new EntityDataColumn("FooAdminOrders", typeof(bool));
        public readonly EntityDataColumn colFooOrders = new EntityDataColumn("FooOrders", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colFooGenericEvents = new EntityDataColumn("FooGenericEvents", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colFooTlb = new EntityDataColumn("FooTlb", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colFooMessages = new EntityDataColumn("FooMessages", typeof(bool)) { DefaultValue = false };

        public PeopleListTable()
        {
            // The order in this array fixes the column ordinals, with AccountID at 0 and
            // FooMessages at 14.
            this.Columns.AddRange(new DataColumn[] { colAccountID, colFirstName, colLastName, colIndex, colAmountActual, colEmail,
                                          colEndingDate, colIsFooAccess, colFooLoginName, colFooAdminCalendar, colFooAdminOrders, colFooOrders, colFooGenericEvents, colFooTlb, colFooMessages});

            this.TableName = TABLE_NAME;

        }

        /// <summary>
        /// Scans every row in order and returns the first match, or null when none matches; with
        /// duplicate AccountID values the earlier row wins.
        /// </summary>
        public PeopleListRow GetPeopleByAccountId(int accountId)
        {
            var result = this.AsEnumerable().Cast<PeopleListRow>().Where(r => r.AccountID == accountId);
            return result.FirstOrDefault();
        }

        /// <summary>
        /// Returns func applied to the matching row, or default(T) when none exists, so for id 7
        /// with no row, asking for FirstName yields null and asking for FooOrders yields false, the
        /// same as a real false value.
        /// </summary>
        public T GetPeopleProperty<T>(int accountId, Func<PeopleListRow, T> func)
        {
            var result = this.AsEnumerable().Cast<PeopleListRow>().Where(r => r.AccountID == accountId);
            var people = result.FirstOrDefault();
            if (people != null) {
                return func(people);
            }
            return default(T);
        }
    }
}
