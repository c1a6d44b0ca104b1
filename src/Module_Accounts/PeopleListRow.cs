/*
 * Provides a strongly typed view of one row of the people list, so callers read and write account,
 * name, amount, email, end date and several Foo permission fields as CLR types instead of indexing
 * columns by name. Every getter reads through the base class's GetValue using a column field of
 * the owning PeopleListTable (reached via TypedTable). Every setter writes the value through the
 * DataRow indexer on that same column. The row and table are therefore a matched pair: a property
 * only works if the table declares the column it names.
 */
using System;
using FO.Data;
using System.Data;

namespace FO.Module_Accounts
{
    /// <summary>
    /// Each property's CLR type must match the type given to its DataColumn in PeopleListTable,
    /// because the getter asks GetValue for exactly that type.
    /// </summary>
    public class PeopleListRow : TypedDataRow<PeopleListTable>
    {
        /// <summary>
        /// Rows are not created directly by callers; the DataRowBuilder comes from the owning table
        /// when it builds a new row.
        /// </summary>
        public PeopleListRow(DataRowBuilder bld)
            : base(bld)
        {
        }

        public int AccountID
        {
            get
            {
                return GetValue<int>(TypedTable.colAccountID);
            }

            set
            {
                base[TypedTable.colAccountID] = value;
            }
        }

        /// <summary>
        /// Index is backed by colIndex, whose column name is "Indx", so the property name and the
        /// column name differ.
        /// </summary>
        public string Index
        {
            get
            {
                return GetValue<string>(TypedTable.colIndex);
            }

            set
            {
                base[TypedTable.colIndex] = value;
            }
        }

        public string FirstName
        {
            get
            {
                return GetValue<string>(TypedTable.colFirstName);
            }

            set
            {
                base[TypedTable.colFirstName] = value;
            }
        }

        public string LastName
        {
            get
            {
                return GetValue<string>(TypedTable.colLastName);
            }

            set
            {
                base[TypedTable.colLastName] = value;
            }
        }

        /// <summary>
        /// AmountActual is read as decimal, matching the decimal type declared for colAmountActual.
        /// </summary>
        public decimal AmountActual
        {
            get
            {
                return GetValue<decimal>(TypedTable.colAmountActual);
            }

            set
            {
                base[TypedTable.colAmountActual] = value;
            }
        }

        public string Email
        {
            get
            {
                return GetValue<string>(TypedTable.colEmail);
            }

            set
            {
                base[TypedTable.colEmail] = value;
            }
        }

        /// <summary>
        /// EndingDate is a non-nullable DateTime, and the table sets no DefaultValue on its column,
        /// so an unset value is handled however GetValue handles it.
        /// </summary>
        public DateTime EndingDate
        {
            get
            {
                return GetValue<DateTime>(TypedTable.colEndingDate);
            }

            set
            {
                base[TypedTable.colEndingDate] = value;
            }
        }

        /// <summary>
        /// The column behind IsFooAccess defaults to false, so a freshly added row reports no
        /// access until the setter runs.
        /// </summary>
        public bool IsFooAccess
        {
            get
            {
                return GetValue<bool>(TypedTable.colIsFooAccess);
            }

            set
            {
                base[TypedTable.colIsFooAccess] = value;
            }
        }

        public string FooLoginName
        {
            get
            {
                return GetValue<string>(TypedTable.colFooLoginName);
            }

            set
            {
                base[TypedTable.colFooLoginName] = value;
            }
        }

        /// <summary>
        /// FooAdminCalendar and FooAdminOrders are the only Foo flags whose columns have no
        /// DefaultValue set in the table.
        /// </summary>
        public bool FooAdminCalendar
        {
            get
            {
                return GetValue<bool>(TypedTable.colFooAdminCalendar);
            }

            set
            {
                base[TypedTable.colFooAdminCalendar] = value;
            }
        }

        public bool FooAdminOrders
        {
            get
            {
                return GetValue<bool>(TypedTable.colFooAdminOrders);
            }

            set
            {
                base[TypedTable.colFooAdminOrders] = value;
            }
        }

        /// <summary>
        /// FooOrders, FooGenericEvents, FooTlb and FooMessages all default to false on their
        /// columns.
        /// </summary>
        public bool FooOrders
        {
            get
            {
                return GetValue<bool>(TypedTable.colFooOrders);
            }

            set
            {
                base[TypedTable.colFooOrders] = value;
            }
        }

        public bool FooGenericEvents
        {
            get
            {
                return GetValue<bool>(TypedTable.colFooGenericEvents);
            }

            set
            {
                base[TypedTable.colFooGenericEvents] = value;
            }
        }

        public bool FooTlb
        {
            get
            {
                return GetValue<bool>(TypedTable.colFooTlb);
            }

            set
            {
                base[TypedTable.colFooTlb] = value;
            }
        }

        /// <summary>
        /// FooMessages is the last column added to the table and the last property here.
        /// </summary>
        public bool FooMessages
        {
            get
            {
                return GetValue<bool>(TypedTable.colFooMessages);
            }

            set
            {
                base[TypedTable.colFooMessages] = value;
            }
        }

    }
}
