/*
 * Starts a fresh data folder through the program, reads the real columns of every table in its
 * SQLite .mdb files, and checks them against the columns each table class declares. TableInstances
 * supplies the table classes by reflection, including the tables inside every entity data set.
 * ReadColumns fills a case-insensitive map from table name to column names. Missing tables and
 * columns are gathered and reported in one assertion.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using FO.Data;
using Mono.Data.Sqlite;
using Xunit;

namespace FO.Tests
{
    public class SchemaTests
    {
        // PeopleListTable reads these from tblAccount in the join of DataManagerPeople.LoadPeopleList.
        static readonly string[] JoinedColumns = { "tblPeople.Indx", "tblPeople.AmountActual", "tblPeople.EndingDate",
            // TableServWorkerReportDetail reads these through the join of DataManagerServWorker.
            "tblServOrderWorkRecord.ServOrderID", "tblServOrderWorkRecord.ServOrderName", "tblServOrderWorkRecord.WorkItemName", "tblServOrderWorkRecord.Registration",
            // StockPlaceAmountTable gets these sums from DataManagerStockPlace.
            "tblStockSupplyAmount.AmountWithConsumTaxSum", "tblStockSupplyAmount.AmountWithoutConsumTaxSum" };

        [Fact]
        public void EveryTableClassFindsItsTableAndColumnsInANewDataFolder()
        {
            using (var fo = new FoRunner())
            {
                // The start command must succeed first, because it creates the data folder whose
                // DB subfolder is read below.
                Assert.Equal(0, fo.Run("start").ExitCode);
                fo.OpenInProcess();
                var columns = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
                foreach (string file in Directory.GetFiles(Path.Combine(fo.DataFolder, "DB"), "*.mdb"))
                    ReadColumns(file, columns);

                var missing = new List<string>();
                foreach (DataTable table in TableInstances())
                {
                    // Only names with the tbl prefix are compared; any other table is skipped.
                    if (!table.TableName.StartsWith("tbl", StringComparison.OrdinalIgnoreCase))
                        continue;
                    string owner = table.GetType().Name + ": ";
                    // A class naming a table that no .mdb file contains is reported once, by table
                    // name, without listing its columns.
                    if (!columns.TryGetValue(table.TableName, out var dbColumns))
                    {
                        missing.Add(owner + table.TableName);
                        continue;
                    }
                    foreach (DataColumn col in table.Columns)
                    {
                        string name = table.TableName + "." + col.ColumnName;
                        // A column is reported only when it is stored and missing from both the
                        // file's table and JoinedColumns. Stored means not flagged computed,
                        // without an expression and not read-only.
                        if ((col as EntityDataColumn)?.IsComputed != true && col.Expression == "" && !col.ReadOnly
                            && !dbColumns.Contains(col.ColumnName) && !JoinedColumns.Contains(name))
                            missing.Add(owner + name);
                    }
                }
                Assert.True(missing.Count == 0, "Missing in the schema: " + string.Join(", ", missing));
            }
        }

        /// <summary>
        /// Every table class made without arguments, and the tables of every entity, made without
        /// arguments or by its static factory for each value of the factory's kind.
        /// </summary>
        static IEnumerable<DataTable> TableInstances()
        {
            Type[] types = typeof(EntityDataColumn).Assembly.GetTypes();
            // Plain table classes are created only when they are concrete, have no open generic
            // parameters and have a parameterless constructor, since Activator.CreateInstance
            // needs one.
            foreach (Type type in types.Where(t => typeof(DataTable).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters && t.GetConstructor(Type.EmptyTypes) != null))
                yield return (DataTable)Activator.CreateInstance(type);
            foreach (Type type in types.Where(t => typeof(EntityDataSet).IsAssignableFrom(t) && !t.IsAbstract))
            {
                var entities = new List<object>();
                // An entity with a parameterless constructor is made once. Otherwise each public
                // static Create method that returns the entity type and takes one non-primitive
                // parameter is used.
                if (type.GetConstructor(Type.EmptyTypes) != null)
                    entities.Add(Activator.CreateInstance(type));
                else
                    foreach (MethodInfo factory in type.GetMethods(BindingFlags.Public | BindingFlags.Static).Where(m => m.Name.StartsWith("Create") && m.ReturnType == type && m.GetParameters().Length == 1 && !m.GetParameters()[0].ParameterType.IsPrimitive))
                    {
                        Type kind = factory.GetParameters()[0].ParameterType;
                        // An enum parameter gets every enum value. Any other parameter type gets
                        // every public static field of that same type.
                        IEnumerable<object> kinds = kind.IsEnum ? Enum.GetValues(kind).Cast<object>()
                            : kind.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == kind).Select(f => f.GetValue(null));
                        entities.AddRange(kinds.Select(k => factory.Invoke(null, new[] { k })).Where(e => e != null));
                    }
                foreach (DataSet entity in entities)
                    foreach (DataTable table in entity.Tables)
                        yield return table;
            }
        }

        /// <summary>
        /// Adds each table of one SQLite file to the map; a table name already added from another
        /// file is overwritten.
        /// </summary>
        static void ReadColumns(string file, Dictionary<string, HashSet<string>> columns)
        {
            using (var conn = new SqliteConnection("Data Source=" + file))
            {
                conn.Open();
                var tables = new DataTable();
                new SqliteDataAdapter("SELECT name FROM sqlite_master WHERE type='table'", conn).Fill(tables);
                foreach (DataRow row in tables.Rows)
                {
                    string name = (string)row[0];
                    var info = new DataTable();
                    new SqliteDataAdapter("PRAGMA table_info([" + name + "])", conn).Fill(info);
                    columns[name] = new HashSet<string>(info.Rows.Cast<DataRow>().Select(r => (string)r["name"]), StringComparer.OrdinalIgnoreCase);
                }
            }
        }
    }
}
