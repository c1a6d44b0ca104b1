using System.Linq;

namespace FO.Data
{
    /// <summary>INSERT / UPDATE of one row from a list of field values.</summary>
    public static class DataCommandHelper
    {
        /// <summary>
        /// Updates the row the key fields name, or inserts it when there is none (an identity key
        /// of 0 always inserts). Returns the key value (the new identity after an insert).
        /// </summary>
        public static int RunUpdateOrInsert(DataContext ctx, string table, params FieldParam[] fields)
        {
            FieldParam[] keys = fields.Where(f => f.IsKey).ToArray();
            FieldParam key = keys.FirstOrDefault();
            bool newIdentity = key != null && key.IsIdentity && DataUtility.ConvertValue<int>(key.Param.Value) <= 0;
            if (!newIdentity && Update(ctx, table, keys, fields) > 0)
                return key == null ? 0 : DataUtility.ConvertValue<int>(key.Param.Value);
            int id = RunInsert(ctx, table, fields);
            return key == null || key.IsIdentity ? id : DataUtility.ConvertValue<int>(key.Param.Value);
        }

        /// <summary>Updates the non-key fields of the row that keyParam names.</summary>
        public static int RunUpdate(DataContext ctx, string table, FieldParam keyParam, params FieldParam[] fields)
        {
            return Update(ctx, table, new[] { keyParam }, fields.Where(f => f.FieldName != keyParam.FieldName).ToArray());
        }

        /// <summary>Inserts a row (identity keys left to the database); returns SELECT @@IDENTITY.</summary>
        public static int RunInsert(DataContext ctx, string table, params FieldParam[] fields)
        {
            FieldParam[] ins = fields.Where(f => !f.IsIdentity).ToArray();
            string sql = string.Format("INSERT INTO [{0}] ({1}) VALUES ({2})", table,
                string.Join(", ", ins.Select(f => "[" + f.FieldName + "]")),
                string.Join(", ", ins.Select(f => f.Param.Name)));
            ctx.RunSql(sql, ins.Select(f => f.Param).ToArray());
            return ctx.RunSqlGetScalar<int>("SELECT @@IDENTITY");
        }

        static int Update(DataContext ctx, string table, FieldParam[] keys, FieldParam[] fields)
        {
            FieldParam[] set = fields.Where(f => !f.IsKey).ToArray();
            string sql = string.Format("UPDATE [{0}] SET {1}", table, string.Join(", ", set.Select(f => "[" + f.FieldName + "]=" + f.Param.Name)));
            if (keys.Length > 0)
                sql += " WHERE " + string.Join(" AND ", keys.Select(f => "[" + f.FieldName + "]=" + f.Param.Name));
            return ctx.RunSql(sql, set.Concat(keys).Select(f => f.Param).ToArray());
        }
    }
}
