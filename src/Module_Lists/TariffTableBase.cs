/*
 * Abstract typed table that adds Code, Name and a computed FullName column, and finds a tariff row
 * by its code among rows not marked deleted.
 */
using System;
using System.Linq;
using System.Data;

using FO.Data;

namespace FO.Module_Lists
{
    /// <summary>
    /// Base for tables containing tariffs (stock, jobcard)
    /// Implements: Code, Name, FullName
    /// </summary>
    public abstract class TariffTableBase<TRow> : TypedDataTable<TRow> where TRow : DataRow
    {
        public readonly DataColumn colCode = new DataColumn("Code", typeof(String));
        public readonly DataColumn colName = new DataColumn("Name", typeof(String));
        /// <summary>
        /// Expression column, so the DataTable computes its value from the row's Code and Name,
        /// e.g. Code "A1" and Name "Oil" give "A1 - Oil".
        /// </summary>
        public readonly DataColumn colFullName = new DataColumn("FullName", typeof(String), "Code + ' - ' + Name");

        public TariffTableBase() : base()
        {
            Columns.Add(colCode);
            Columns.Add(colName);
            Columns.Add(colFullName);
        }

        public TRow GetTariff(string tariffCode)
        {
            // Takes the first undeleted row whose Code equals tariffCode by case-sensitive string
            // equality, or returns null when none matches.
            return (TRow)this.UndeletedRows().Where(r => r.ConvertField<string>(colCode) == tariffCode).FirstOrDefault();
        }
    }
}
