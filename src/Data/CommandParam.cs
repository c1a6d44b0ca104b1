/*
 * Carries a named SQL parameter as a name, a DbType and a value, and CreateParameter turns it into
 * a provider parameter on a given command. The static factories fix the DbType. The DateTime
 * factories pass the value through DataUtility.NormalizeForOleDb before storing it. FieldParam
 * wraps a CommandParam with its column name and key and identity flags. IntList builds numbered
 * Int parameters and the comma-joined list of their names for an IN (...) clause.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace FO.Data
{
    /// <summary>A named SQL parameter; bound by DataContext in the order the SQL names it.</summary>
    public class CommandParam
    {
        public CommandParam(string name, DbType dbType, object value)
        {
            Name = name;
            DbType = dbType;
            Value = value;
        }

        public string Name { get; set; }

        public DbType DbType { get; set; }

        public object Value { get; set; }

        public static CommandParam Int(string name, int value) { return new CommandParam(name, DbType.Int32, value); }

        /// <summary>
        /// The nullable overload keeps a null value as null; CreateParameter later binds it as
        /// DBNull.
        /// </summary>
        public static CommandParam Int(string name, int? value) { return new CommandParam(name, DbType.Int32, value); }

        public static CommandParam String(string name, string value) { return new CommandParam(name, DbType.String, value); }

        public static CommandParam Bool(string name, bool value) { return new CommandParam(name, DbType.Boolean, value); }

        public static CommandParam Currency(string name, decimal value) { return new CommandParam(name, DbType.Currency, value); }

        public static CommandParam DateTime(string name, DateTime value) { return new CommandParam(name, DbType.DateTime, DataUtility.NormalizeForOleDb(value)); }

        public static CommandParam DateTime(string name, DateTime? value)
        {
            // A null date stays null and is not normalized. The cast to object gives both branches
            // of the conditional one type.
            return new CommandParam(name, DbType.DateTime, value.HasValue ? (object)DataUtility.NormalizeForOleDb(value.Value) : null);
        }

        /// <summary>One Int parameter per distinct id (NAME0, NAME1, ...); list is their names for an IN (...) list.</summary>
        public static CommandParam[] IntList(string name, IEnumerable<int> ids, out string list)
        {
            // Distinct drops repeated ids before numbering. For example, ids 5, 5, 7 with name
            // "@RID" give @RID0=5 and @RID1=7, and the list becomes "@RID0, @RID1". An empty
            // sequence gives no parameters and an empty list.
            CommandParam[] prms = ids.Distinct().Select((id, i) => Int(name + i, id)).ToArray();
            list = string.Join(", ", prms.Select(p => p.Name));
            return prms;
        }

        internal DbParameter CreateParameter(DbCommand cmd)
        {
            DbParameter p = cmd.CreateParameter();
            p.ParameterName = Name;
            p.DbType = DbType;
            // A null Value is bound as DBNull.Value so that the parameter is sent as SQL NULL.
            p.Value = Value ?? DBNull.Value;
            return p;
        }
    }

    /// <summary>A column value for DataCommandHelper: column name, parameter name, key flags.</summary>
    public class FieldParam
    {
        public FieldParam(string fieldName, string paramName, DbType dbType, object value, bool isKey = false, bool isIdentity = false)
        {
            FieldName = fieldName;
            // A null paramName defaults to "@" plus the field name, so field "Price" gets
            // parameter "@Price".
            Param = new CommandParam(paramName ?? "@" + fieldName, dbType, value);
            IsKey = isKey;
            IsIdentity = isIdentity;
        }

        public string FieldName { get; private set; }

        public CommandParam Param { get; private set; }

        public bool IsKey { get; private set; }

        public bool IsIdentity { get; private set; }

        public static FieldParam String(string fieldName, string value) { return new FieldParam(fieldName, null, DbType.String, value); }

        public static FieldParam String(string fieldName, string paramName, string value) { return new FieldParam(fieldName, paramName, DbType.String, value); }

        /// <summary>
        /// Only the Int factory can set the key and identity flags; every other factory always
        /// creates a column that is neither key nor identity.
        /// </summary>
        public static FieldParam Int(string fieldName, int value, bool isKey = false, bool isIdentity = false)
        {
            return new FieldParam(fieldName, null, DbType.Int32, value, isKey, isIdentity);
        }

        public static FieldParam Bool(string fieldName, bool value) { return new FieldParam(fieldName, null, DbType.Boolean, value); }

        public static FieldParam Currency(string fieldName, decimal value) { return new FieldParam(fieldName, null, DbType.Currency, value); }
    }
}
