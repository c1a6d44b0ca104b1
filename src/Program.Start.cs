/*
 * Runs the general commands: settings, users and PINs, worker login, economical periods, lists and
 * lookups, document numbers, locking, backup and restore, attachments, images, the online and
 * licence services, flight export, report layouts and the weight-and-balance library. Each handler
 * takes the arguments after its command word and returns text. It throws ArgumentException for bad
 * input and ApplicationException when the application refuses. Several commands reach members by
 * name through reflection: CommonSettings properties, GlobalLists lists, DocNumberLineManagers
 * series and report classes. ListCommand and UsageCommand work together: a list import that
 * deletes rows calls RefuseUsed, which asks UsageCommand through DeleteGuards before the list's
 * Update runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using FO.Data;
using FO.Module_Lists;
using FO.Security;
using FO.Settings;
using FO.Users;

namespace FO
{
    /// <summary>Commands of settings, users, periods, lists, infrastructure.</summary>
    public static partial class Program
    {
        /// <summary>
        /// Invariant conversion keeps numbers and dates identical on every machine. A null value
        /// becomes an empty string.
        /// </summary>
        static string Format(object value)
        {
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>settings [NAME VALUE]... sets the named CommonSettings, saves and reloads; prints all simple settings.</summary>
        static string SettingsCommand(string[] a)
        {
            // Only readable, non-indexed properties of simple types are listed or set: primitives,
            // enums, string, decimal and DateTime. They are sorted by name so the output order is
            // stable.
            var props = typeof(CommonSettings).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && (p.PropertyType.IsPrimitive || p.PropertyType.IsEnum || p.PropertyType == typeof(string) || p.PropertyType == typeof(decimal) || p.PropertyType == typeof(DateTime)))
                .OrderBy(p => p.Name).ToList();
            if (a.Length > 0)
            {
                // Arguments are read in name/value pairs. A trailing name without a value is
                // ignored, because the loop needs i + 1 < a.Length.
                for (int i = 0; i + 1 < a.Length; i += 2)
                {
                    // Names match case-insensitively, and a property without a setter is reported
                    // as an unknown setting.
                    PropertyInfo p = props.FirstOrDefault(x => x.CanWrite && x.Name.Equals(a[i], StringComparison.OrdinalIgnoreCase));
                    if (p == null)
                        throw new ArgumentException("No setting " + a[i] + ".");
                    // ParseValue turns the text into the property's type before SetValue, so a
                    // value of the wrong form throws before anything is saved.
                    p.SetValue(CommonSettings.Instance, ParseValue(a[i + 1], p.PropertyType));
                }
                // The Saved handler is attached before Save, so
                // GlobalizationManager.SetCurrencySymbol runs for this save.
                CommonSettings.Instance.Saved += (sender, e) => Globalization.GlobalizationManager.SetCurrencySymbol();
                CommonSettings.Instance.Save();
                // Reload follows Save, and the printed values are then read from
                // CommonSettings.Instance as it stands after the reload.
                CommonSettings.Reload();
            }
            return string.Join(Environment.NewLine, props.Select(p => p.Name + "=" + Format(p.GetValue(CommonSettings.Instance))));
        }

        /// <summary>user list | save NAME PIN [ID] [OBJECTID=LEVEL...] | show ID | copy ID NAME PIN | delete ID | profile ID [LCID] | accounts ACCOUNTID | pin ACCOUNTID [PIN|delete].</summary>
        static string UserCommand(string[] a)
        {
            // Branches that work on an existing user set UserId and call Load before they touch
            // the shared User object.
            var dm = new UserDataManager();
            var user = new User();
            switch (a[0].ToLowerInvariant())
            {
                case "list":
                    return string.Join(Environment.NewLine, dm.GetAllLoginInfos().Select(l => string.Format("login {0}: user {1}, account {2}", l.LoginId, l.UserId, l.AccountId)));
                case "save":
                case "copy":
                    // copy loads the source user, takes its Copy and rewrites the arguments into a
                    // plain save with the new name and PIN. The copy therefore goes through the
                    // same PIN check and save as a new user, with no permission arguments.
                    if (a[0].ToLowerInvariant() == "copy")
                    {
                        user.UserId = int.Parse(a[1]);
                        user.Load();
                        user = user.Copy();
                        a = new[] { "save", a[2], a[3] };
                    }
                    else if (a.Length > 3 && !a[3].Contains("="))
                    {
                        // In the save form, a fourth argument without = is the id of the user to
                        // update. For example, "save NAME PIN 7 12=LEVEL" updates user 7, while
                        // "save NAME PIN 12=LEVEL" creates a user.
                        user.UserId = int.Parse(a[3]);
                        user.Load();
                    }
                    // The PIN is stored only as its PwdHash hash. The uniqueness check receives
                    // the user's id together with the hash.
                    string hash = PwdHash.GetHash(a[2]);
                    if (!dm.CheckPwdUniqueForUser(hash, user.UserId))
                        throw new ApplicationException("The PIN is used by another login.");
                    user.UserName = a[1];
                    // Each OBJECTID=LEVEL pair removes any permission on that object before adding
                    // the new one, so a repeated object keeps the last level. Level names are
                    // parsed ignoring case.
                    foreach (string[] perm in a.Skip(3).Where(s => s.Contains("=")).Select(s => s.Split('=')))
                    {
                        PermissionObject obj = PermissionObject.GetObjectByID(int.Parse(perm[0]));
                        if (obj == null)
                            throw new ArgumentException("No permission object " + perm[0] + ".");
                        user.Permissions.RemoveAll(p => p.PermissionObject.ObjectID == obj.ObjectID);
                        user.Permissions.Add(new Permission(obj, (PermissionLevel)Enum.Parse(typeof(PermissionLevel), perm[1], true)));
                    }
                    // Save returns the user id, which SaveUserLogin then ties to the PIN hash and
                    // which is printed.
                    int id = user.Save();
                    dm.SaveUserLogin(id, hash);
                    return id.ToString();
                case "show":
                    user.UserId = int.Parse(a[1]);
                    user.Load();
                    // Permissions at level None are left out of the listing.
                    return string.Format("{0} profile {1} root {2} note {3}", user.UserName, user.ProfileName, user.IsRoot, user.Note) + Environment.NewLine
                        + string.Join(Environment.NewLine, user.Permissions.Where(p => p.PermissionLevel != PermissionLevel.None)
                            .Select(p => string.Format("{0} {1}: {2}", p.PermissionObject.ObjectID, p.PermissionObject.Description, p.PermissionLevel)));
                case "delete":
                    user.UserId = int.Parse(a[1]);
                    user.Load();
                    // The reply is chosen from IsRoot as loaded before DeleteUser.
                    dm.DeleteUser(user);
                    return user.IsRoot ? "kept: the root user is not deleted" : "deleted";
                case "pin":
                    // With delete, the account's login is removed inside a data context. With a
                    // PIN, the hash must be unique among accounts before it is saved. With no
                    // third argument nothing changes, and only the current state is printed.
                    int account = int.Parse(a[1]);
                    if (a.Length > 2 && a[2] == "delete")
                        dm.RunInDataContext(ctx => UserDataManager.DeleteAccountLogin(account, ctx));
                    else if (a.Length > 2 && !dm.CheckPwdUniqueForAccount(PwdHash.GetHash(a[2]), account))
                        throw new ApplicationException("The PIN is used by another login.");
                    else if (a.Length > 2)
                        dm.SaveAccountLogin(account, PwdHash.GetHash(a[2]));
                    return string.Format("account {0}: {1}", account, dm.HasAccountPassword(account) ? "has a PIN" : "no PIN");
                case "profile":
                    user.UserId = int.Parse(a[1]);
                    user.Load();
                    if (a.Length > 2)
                    {
                        // The language is an LCID number. The profile is loaded again after
                        // SaveProfile, so the printed language is the stored one. The last field
                        // reads User.Current, which is a different object from the user edited
                        // here.
                        user.Profile.LanguageUILCID = int.Parse(a[2]);
                        user.SaveProfile();
                        user.LoadProfile();
                    }
                    return string.Format("profile {0}: language {1}; current user's profile {2}", user.ProfileName, user.Profile.LanguageUILCID, User.Current.ProfileName);
                case "accounts":
                    // LoadRelatedAccounts starts from the given account id, and AllAccounts is
                    // printed separated by spaces.
                    user.AccountId = int.Parse(a[1]);
                    user.LoadRelatedAccounts();
                    return string.Join(" ", user.AllAccounts);
            }
            // A subcommand that matches no case falls out of the switch and reaches this
            // exception.
            throw new ArgumentException("user list|save|show|copy|delete|profile|accounts|pin");
        }

        /// <summary>worker PIN: logs the service worker in, prints who, logs out.</summary>
        static string WorkerCommand(string[] a)
        {
            // Login sets the shared CurrentWorker read below. The last line prints True when
            // Logout has cleared it again.
            if (!WorkerLogin.Login(a[0]))
                throw new ApplicationException("No service worker has this PIN.");
            WorkerInfo w = WorkerLogin.CurrentWorker;
            string text = string.Format("worker {0}, account {1} {2}, function {3}, can check {4}", w.WorkerID, w.AccountID, w.AccountName, w.FunctionName, w.CanCheck);
            WorkerLogin.Logout();
            return text + Environment.NewLine + "logged out: " + (WorkerLogin.CurrentWorker == null);
        }

        /// <summary>period [YEAR [current]]: creates the year's database when missing; prints the years.</summary>
        static string PeriodCommand(string[] a)
        {
            if (a.Length > 0)
            {
                int year = int.Parse(a[0]);
                // YearExists is asked before creation, so an existing year can still be reported
                // on standard error while the command succeeds. Any second argument, not only the
                // word current, sets the flag.
                bool existed = EconomicalPeriodManager.YearExists(year);
                EconomicalPeriodManager.CreateNewEconomicalPeriod(year, a.Length > 1);
                if (existed)
                    Console.Error.WriteLine("Period " + year + " exists already.");
            }
            return "current " + EconomicalPeriodManager.Current.Year + ", years " + string.Join(" ", EconomicalPeriodManager.Years);
        }

        /// <summary>A list manager by name: a GlobalLists list, or FlightTrackerList (the trackers that import trackers reads).</summary>
        static object ListManagerByName(string name)
        {
            // FlightTrackerList is matched first because it is not a GlobalLists property.
            if (name.Equals("FlightTrackerList", StringComparison.OrdinalIgnoreCase))
                return Module_MainBooks.FlightTrackerManager.FlightTrackerListManager;
            // The property lookup ignores case. The error message lists only the GlobalLists
            // properties whose names end in List, plus FlightTrackerList.
            PropertyInfo prop = typeof(GlobalLists).GetProperty(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            if (prop == null)
                throw new ArgumentException("No list " + name + ". Lists: " + string.Join(", ", typeof(GlobalLists).GetProperties(BindingFlags.Public | BindingFlags.Static).Where(p => p.Name.EndsWith("List")).Select(p => p.Name)) + ", FlightTrackerList");
            return prop.GetValue(null);
        }

        /// <summary>list NAME [FILE.xml]: prints a list; with a file, its rows go into the list (checked as the list form does) and Update saves them.</summary>
        static string ListCommand(string[] a)
        {
            object manager = ListManagerByName(a[0]);
            // The manager is used through reflection, so any manager with a TableList property and
            // an Update method fits. A manager without TableList fails with a
            // NullReferenceException.
            var table = (DataTable)manager.GetType().GetProperty("TableList").GetValue(manager);
            if (a.Length > 1)
            {
                // The first column is the key of every list.
                DataColumn key = table.Columns[0];
                foreach (var element in System.Xml.Linq.XDocument.Load(a[1]).Root.Elements())
                {
                    // Each child of the XML root is one row. Its key element is parsed to the key
                    // column's type, and only rows not yet deleted are compared, because reading a
                    // deleted row's current value throws.
                    object keyValue = ParseValue(key, element.Element(key.ColumnName));
                    DataRow row = table.Rows.Cast<DataRow>().FirstOrDefault(r => r.RowState != DataRowState.Deleted && r[key].Equals(keyValue));
                    // The delete attribute acts only on a row that already exists. When no row
                    // matches, the element carries on to be filled and added like any other.
                    if (row != null && element.Attribute("delete") != null)
                    {
                        row.Delete();
                        continue;
                    }
                    bool isNew = row == null;
                    if (isNew)
                        row = table.NewRow();
                    // FillRow receives the key column when the key is DBNull or an int of zero or
                    // less, for example 0 or -1, and null otherwise.
                    FillRow(row, element, keyValue is DBNull || keyValue is int && (int)keyValue <= 0 ? key : null);
                    // A new row is filled before Rows.Add, so its values are in place when the
                    // table first sees it.
                    if (isNew)
                        table.Rows.Add(row);
                    // The checks the list form applies are repeated here. An aerodrome code is
                    // validated against the row's own id, and a flight kind marked primary is
                    // passed to SetIsNotPrimaryToAllRowsExeptOne.
                    var aerodromes = table as AerodromeListTable;
                    // The check runs only when the code holds a string, and the cast of the id
                    // column expects an int.
                    if (aerodromes != null && row[aerodromes.colAerodromCode] is string && !aerodromes.ValidateAerodromeCodeUnique((string)row[aerodromes.colAerodromCode], (int)row[aerodromes.colAerodromeID]))
                        throw new ApplicationException(Module_Lists.Resources.err_aerodromeExists);
                    var kinds = table as TableFlightKind;
                    if (kinds != null && row.Field<bool>(kinds.colIsPrimary))
                        kinds.SetIsNotPrimaryToAllRowsExeptOne(row);
                }
                // The original keys of the deleted rows are checked only after the whole file has
                // been applied. A used item throws before Update is invoked.
                RefuseUsed(a[0], table.Rows.Cast<DataRow>().Where(r => r.RowState == DataRowState.Deleted).Select(r => r[key, DataRowVersion.Original]));
                manager.GetType().GetMethod("Update").Invoke(manager, null);
                // The table is read again from the manager after Update, and the output is its
                // whole DataSet as XML.
                table = (DataTable)manager.GetType().GetProperty("TableList").GetValue(manager);
            }
            return ToXml(table.DataSet);
        }

        /// <summary>lookup airplane REG [DATE] | tariff CODE | account ID | accounts TYPEID... | list NAME KEY [COLUMN]</summary>
        static string LookupCommand(string[] a)
        {
            switch (a[0].ToLowerInvariant())
            {
                case "list":
                    object manager = ListManagerByName(a[1]);
                    var list = (DataTable)manager.GetType().GetProperty("TableList").GetValue(manager);
                    // The key is always the first column. The value column is the one named by the
                    // fourth argument, or otherwise the second column.
                    DataColumn key = list.Columns[0], value = a.Length > 3 ? list.Columns[a[3]] ?? throw new ArgumentException("No column " + a[3] + ".") : list.Columns[1];
                    // Lookup takes column selectors typed on the list's own table class, so the
                    // Func type is built at run time. Each selector compiles to a lambda that
                    // ignores its table parameter and returns a fixed column.
                    Type column = typeof(Func<,>).MakeGenericType(list.GetType(), typeof(DataColumn));
                    Func<DataColumn, Delegate> of = c => System.Linq.Expressions.Expression.Lambda(column, System.Linq.Expressions.Expression.Constant(c, typeof(DataColumn)), System.Linq.Expressions.Expression.Parameter(list.GetType())).Compile();
                    // Lookup is made generic on the key column's type, and the key text is parsed
                    // to that type. A null result becomes the exception.
                    object found = manager.GetType().GetMethod("Lookup").MakeGenericMethod(key.DataType).Invoke(manager, new[] { ParseValue(a[2], key.DataType), of(key), of(value) });
                    return Format(found ?? throw new ApplicationException("No " + a[2] + " in " + a[1] + "."));
                case "airplane":
                    var planes = GlobalLists.AirplaneLookupList.TableAirplanes;
                    // With a date, the overload that takes the parsed date is called.
                    return (a.Length > 2 ? planes.GetAirplaneIdByRegistration(a[1], Date(a[2])) : planes.GetAirplaneIdByRegistration(a[1])).ToString();
                case "tariff":
                    DataRow tariff = GlobalLists.TariffList.TableList.GetTariff(a[1]);
                    if (tariff == null)
                        throw new ApplicationException("No tariff " + a[1] + ".");
                    // Every column of the tariff row is printed as name=value, joined by vertical
                    // bars.
                    return string.Join(" | ", tariff.Table.Columns.Cast<DataColumn>().Select(c => c.ColumnName + "=" + Format(tariff[c])));
                case "account":
                    return GlobalLists.AccountLookupList.TableList.GetAccountName(int.Parse(a[1]));
                case "accounts":
                    // Each argument becomes an account type through GetAccountType, and the
                    // matching accounts come back as DataRowView rows.
                    var types = a.Skip(1).Select(Module_Accounts.AccountTypes.GetAccountType).ToArray();
                    return string.Join(Environment.NewLine, GlobalLists.AccountLookupList.GetAccountsByTypes(types).Cast<DataRowView>().Select(r => r["AccountID"] + " " + r["AccountName"]));
            }
            throw new ArgumentException("lookup airplane|tariff|account|accounts|list");
        }

        /// <summary>task-prices fixed ID... | coef COEF fixed|hourly|both | set PRICE fixed|hourly|both | fc; saves the list and prints it with average hours.</summary>
        static string TaskPricesCommand(string[] a)
        {
            MaintenanceTaskListManager list = GlobalLists.MaintenanceTaskList;
            MaintenanceTaskListTable t = list.TableList;
            var rows = t.UndeletedRows().ToList();
            // The third argument chooses the prices: fixed changes only the fixed price, hourly
            // only the hourly price, and any other word both. For example, "coef 1.1 hourly" gives
            // fix false and hourly true. Without a third argument both flags are false.
            bool fix = a.Length > 2 && a[2] != "hourly", hourly = a.Length > 2 && a[2] != "fixed";
            switch (a[0].ToLowerInvariant())
            {
                // fixed takes every following argument as a task id.
                case "fixed": t.RecalculateFixedPrice(Ids(a.Skip(1).ToArray())); break;
                case "coef": t.RecalculateWithCoef(rows, decimal.Parse(a[1], CultureInfo.InvariantCulture), fix, hourly); break;
                case "set": t.SetPriceValues(rows, decimal.Parse(a[1], CultureInfo.InvariantCulture), fix, hourly); break;
                case "fc": t.RecalculateAllFc(); break;
                case "show": break;
                default: throw new ArgumentException("task-prices fixed|coef|set|fc|show");
            }
            // Update runs for every subcommand, show included. LoadAvgHours runs after it, so the
            // averages are loaded with the saved list.
            list.Update();
            list.LoadAvgHours();
            return string.Join(Environment.NewLine, list.TableList.UndeletedRows().Select(r => string.Format(CultureInfo.InvariantCulture,
                "{0} {1}: price {2}, hourly {3}, hours {4}, FC {5}/{6}, avg hours {7}", r[t.colMaintenanceTaskID], r[t.colNameAndAssignment], r[t.colPrice], r[t.colHourlyPrice], r[t.colRequiredHours], r[t.colPriceFC], r[t.colHourlyPriceFC], r[t.colAvgHours])));
        }

        /// <summary>usage KIND ID...: the documents (or the delete guard's text) that use an item.</summary>
        static string UsageCommand(string[] a)
        {
            // Each kind fills used with document numbers, registrations or a guard's text. Null or
            // empty means the item is not used.
            IEnumerable<string> used;
            switch (a[0].ToLowerInvariant())
            {
                case "account": used = new Module_Accounts.AccountUsingChecker().AccountUsing(int.Parse(a[1])); break;
                case "airplane": used = new Module_Accounts.AccountUsingChecker().AirplaneUsing(int.Parse(a[1])); break;
                case "tariff": used = new Gen.TariffUsingChecker().FlightTariffUsing(a[1]); break;
                case "membertariff": used = new Gen.TariffUsingChecker().MemberTariffUsing(a[1]); break;
                case "parapricelist": used = new Gen.TariffUsingChecker().ParaPriceListUsing(a[1]); break;
                case "paratask": used = new Gen.ParaUsingChecker().GetDocNumbersWithParaTask(int.Parse(a[1])); break;
                case "parachutetype": used = new Gen.ParaUsingChecker().GetDocNumbersWithParchuteType(int.Parse(a[1])); break;
                case "activity":
                    var checker = new AggregateActivityUsing();
                    // An activity in use that has no registrations still reports one line, the
                    // word used, through DefaultIfEmpty.
                    used = checker.IsActivityUsed(int.Parse(a[1])) ? checker.GetRegistrations(int.Parse(a[1])).DefaultIfEmpty("used") : null;
                    break;
                // Checkers that answer only yes or no go through Used, which turns a yes into the
                // guard's text as the single line.
                case "flightsyllabus": used = Used(new Module_School.DataManagerTrainingSyllabus().IsFlightSyllabusUsed(int.Parse(a[1])), "err_syllabusIsUsed"); break;
                case "theorsyllabus": used = Used(new Module_School.DataManagerTrainingSyllabus().IsTheorSyllabusUsed(int.Parse(a[1])), "err_syllabusIsUsed"); break;
                // licencetype, maintenancetask and assignment take several ids. Maintenance task
                // usage returns airplane ids, which are printed as registrations.
                case "licencetype": used = new Module_Accounts.DataManagerPeople().GetLicenceTypeUsage(Ids(a.Skip(1).ToArray())).Select(i => i.ToString()); break;
                case "qualification": used = Used(new Module_Accounts.DataManagerPeople().IsQualificationUsed(int.Parse(a[1])), "err_cannotDeleteQualification_isUsed"); break;
                case "instrcert": used = Used(new Module_Accounts.DataManagerPeople().IsInstrCertUsed(int.Parse(a[1])), "err_instrCertIsUsed"); break;
                case "maintenancetask": used = new Module_Accounts.DataManagerAirplane().GetMaintenanceTaskUsage(Ids(a.Skip(1).ToArray())).Select(GlobalLists.AirplaneLookupList.TableAirplanes.GetRegistration); break;
                case "assignment": used = Used(GlobalLists.MaintenanceTaskList.IsAssignmentUsed(Ids(a.Skip(1).ToArray())), "err_MaitenanceTaskAssignmentIsUsed"); break;
                case "servplace": used = Used(new Module_Serv.DataManagerServCalendar().IsPlaceUsed(int.Parse(a[1])), "err_servPlaceIsUsed"); break;
                default: throw new ArgumentException("usage account|airplane|tariff|membertariff|parapricelist|paratask|parachutetype|activity|flightsyllabus|theorsyllabus|qualification|instrcert|servplace ID, usage licencetype|maintenancetask|assignment ID...");
            }
            // Each used entry is passed through UsedBy before the lines are joined.
            return used == null || !used.Any() ? "not used" : string.Join(Environment.NewLine, used.Select(UsedBy));
        }

        /// <summary>The delete guard of an entity's or list's items: the usage kind that asks it, its text, and its heading when several items are used.</summary>
        static readonly Dictionary<string, string[]> DeleteGuards = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
        {
            { "EntityFlightSyllabus", new[] { "flightsyllabus", "err_syllabusIsUsed" } }, { "FlightSyllabusList", new[] { "flightsyllabus", "err_syllabusIsUsed" } },
            { "EntityTheorSyllabus", new[] { "theorsyllabus", "err_syllabusIsUsed" } }, { "TheorSyllabusList", new[] { "theorsyllabus", "err_syllabusIsUsed" } },
            { "QualificationTypeList", new[] { "qualification", "err_cannotDeleteQualification_isUsed" } }, { "InstrCertList", new[] { "instrcert", "err_instrCertIsUsed" } },
            { "LicenceTypeList", new[] { "licencetype", "err_licenceTypeUseCannotDeleteHeading_oneItem", "err_licenceTypeUseCannotDeleteHeading" } },
            { "MaintenanceTaskList", new[] { "maintenancetask", "err_maintenanceTaskList_isUsed" } }, { "MaintenanceTaskAssignmentList", new[] { "assignment", "err_MaitenanceTaskAssignmentIsUsed" } },
            { "ServPlaceList", new[] { "servplace", "err_servPlaceIsUsed" } }, { "AggregateActivityList", new[] { "activity", "err_aggActivity_isUsed" } },
            { "TariffList", new[] { "tariff", "err_tariffIsUsed" } }, { "MemberTariffList", new[] { "membertariff", "err_tariffIsUsed" } }, { "ParaPriceList", new[] { "parapricelist", "err_tariffIsUsed" } },
        };

        /// <summary>A delete of items that their guard (as usage asks it) finds used is refused with the guard's text, or its heading and the items.</summary>
        static void RefuseUsed(string name, IEnumerable<object> items)
        {
            string[] guard;
            // Lists with no entry in DeleteGuards are deleted without any check.
            if (!DeleteGuards.TryGetValue(name, out guard))
                return;
            // Each deleted key is formatted invariantly and put to UsageCommand with the guard's
            // kind, so the same checks as the usage command apply. Any reply other than "not used"
            // counts as used.
            var used = items.Select(Format).Where(item => UsageCommand(new[] { guard[0], item }) != "not used").ToList();
            if (used.Count > 0)
                throw new ApplicationException(used.Count > 1 && guard.Length > 2 ? Text(guard[2]) + ": " + string.Join(", ", used) : Text(guard[1]));
        }

        /// <summary>A delete guard's answer: its own text when the item is used.</summary>
        static IEnumerable<string> Used(bool used, string error)
        {
            // Unused is returned as null rather than an empty list, and UsageCommand treats both
            // the same.
            return used ? new[] { Text(error) } : null;
        }

        /// <summary>docnum SERIES [YEAR | exists NUMBER]: next free number of a DocNumberLineManagers series, or whether a number exists.</summary>
        static string DocNumCommand(string[] a)
        {
            // The series may be a public static field or property, found ignoring case. When both
            // match, the field wins.
            FieldInfo field = typeof(Gen.DocNumberLineManagers).GetField(a[0], BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            PropertyInfo prop = typeof(Gen.DocNumberLineManagers).GetProperty(a[0], BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            var line = (Gen.DocNumberLineManager)(field != null ? field.GetValue(null) : prop != null ? prop.GetValue(null) : null);
            if (line == null)
                throw new ArgumentException("No series " + a[0] + ".");
            // exists must be followed by a number. With exists alone, the argument reaches
            // int.Parse below and throws FormatException.
            if (a.Length > 2 && a[1] == "exists")
                return line.DocNumberExists(a[2]) ? "exists" : "free";
            // Without a year, the current economical period's year is used.
            return line.GetNextDocNumber(a.Length > 1 ? int.Parse(a[1]) : EconomicalPeriodManager.Current.Year);
        }

        /// <summary>lock DATE | lock cancel | lock level LEVEL TABLE KEYCOLUMN ID...</summary>
        static string LockCommand(string[] a)
        {
            // level takes the lock level, the table name, the key column and then the ids.
            if (a.Length > 0 && a[0] == "level")
                new Gen.LockingManager().SetLockLevel(int.Parse(a[1]), a[2], a[3], Ids(a.Skip(4).ToArray()));
            else if (a.Length > 0 && a[0] == "cancel")
                Gen.LockingManager.CancelLockToDate();
            else if (a.Length > 0)
                Gen.LockingManager.LockToDate(Date(a[0]));
            // A LockDate equal to DateTime.MinValue prints as not locked. Every form ends by
            // printing the current state.
            return Gen.LockingManager.LockDate == DateTime.MinValue ? "not locked"
                : string.Format("locked to {0:yyyy-MM-dd} by {1}", Gen.LockingManager.LockDate, Gen.LockingManager.LockedBy);
        }

        /// <summary>backup [ZIP] writes the backup (default: suggested name in the backup folder) and lists its entries; restore ZIP.</summary>
        static string BackupCommand(string[] a)
        {
            string zip = a.Length > 0 ? a[0] : Desktop.Backup.BackupManager.SuggestBackupFileName();
            Desktop.Backup.BackupManager.CreateInstance().BackupAll(zip);
            // The zip is opened again after BackupAll, and the files it holds are listed sorted by
            // name, without directory entries.
            using (var z = Ionic.Zip.ZipFile.Read(zip))
                return zip + Environment.NewLine + string.Join(Environment.NewLine, z.Entries.Where(e => !e.IsDirectory).Select(e => e.FileName).OrderBy(n => n));
        }

        /// <summary>
        /// Checks that the file exists, runs RestoreAll, then lists every file under the DB folder.
        /// </summary>
        static string RestoreCommand(string[] a)
        {
            if (!System.IO.File.Exists(a[0]))
                throw new ArgumentException("No file " + a[0] + ".");
            Desktop.Backup.BackupManager.CreateInstance().RestoreAll(a[0]);
            string db = DataConfiguration.Instance.DBFolder;
            // Substring(db.Length + 1) removes the folder and one separator, and backslashes
            // become slashes. For example, file x\a.dat under the DB folder prints as x/a.dat.
            return "restored" + Environment.NewLine + string.Join(Environment.NewLine, System.IO.Directory.GetFiles(db, "*", System.IO.SearchOption.AllDirectories)
                .Select(f => f.Substring(db.Length + 1).Replace('\\', '/')).OrderBy(n => n));
        }

        /// <summary>attach ENTITY ID [add FILE... | delete ATTACHMENTID...]: the entity's attachments; attach sync [done]: files and deletions waiting for the sync.</summary>
        static string AttachCommand(string[] a)
        {
            var dm = new FileStore.DataManagerFileAttachment();
            if (a[0] == "sync")
            {
                // sync reads the files waiting for the synchronized work-area keys. With done,
                // those files are marked synchronized and the delete list is erased, but the lines
                // printed are the ones read before that.
                FileStore.TableFileAttachment toSync = dm.LoadFilesToSync(FileStore.FileStoreHelper.GetSynchronizedWorkAreaKeys());
                string[] deleted = dm.GetUniqueIdsToSyncDelete().ToArray();
                if (a.Length > 1 && a[1] == "done")
                {
                    dm.SetFilesSynchronized(toSync.Rows.Cast<FileStore.FileAttachmentRow>().Select(r => r.UniqueID).ToList());
                    dm.EraseIdsToSyncDelete();
                }
                return "to send: " + string.Join(" ", toSync.Rows.Cast<FileStore.FileAttachmentRow>().Select(r => r.FileName)) + Environment.NewLine + "to delete: " + string.Join(" ", deleted);
            }
            // Any entity name that LoadEntity accepts works here. The first TableFileAttachment
            // among its tables is used.
            EntityDataSet entity = LoadEntity(a[0], int.Parse(a[1]));
            var table = entity.Tables.OfType<FileStore.TableFileAttachment>().FirstOrDefault();
            if (table == null)
                throw new ArgumentException(a[0] + " has no attachments.");
            if (a.Length > 2)
            {
                // Every subcommand other than delete adds files. Each file is checked in turn, so
                // a missing or dangerous file throws before SaveEntity.
                foreach (string item in a.Skip(3))
                {
                    if (a[2] == "delete")
                        table.DeleteAttachment(int.Parse(item));
                    else if (!System.IO.File.Exists(item))
                        throw new ArgumentException("No file " + item + ".");
                    else if (FileStore.FileStoreHelper.IsFileDangerous(item))
                        throw new ApplicationException("Dangerous file type: " + item);
                    else
                        table.InsertNewRow(System.IO.Path.GetFileName(item), System.IO.Path.GetFullPath(item));
                }
                // After saving, the entity is loaded again and its attachment table fetched anew,
                // so the listing shows the stored ids, sizes and sync flags.
                entity.SaveEntity();
                entity.LoadEntity(int.Parse(a[1]));
                table = entity.Tables.OfType<FileStore.TableFileAttachment>().First();
            }
            return string.Join(Environment.NewLine, table.Rows.Cast<FileStore.FileAttachmentRow>().Select(r => string.Format("{0} {1} {2} bytes, store {3}/{4}, synchronized {5}",
                r.FileAttachmentID, r.FileName, r.FileSize, r.WorkAreaKey, r.UniqueID, r.IsSynchronized)));
        }

        /// <summary>image save FILE | load NAME... | copy NAME | delete NAME | erase | list.</summary>
        static string ImageCommand(string[] a)
        {
            switch (a[0].ToLowerInvariant())
            {
                case "save":
                    // A new name is taken first. The image read from the file is disposed once
                    // SaveImage returns.
                    string name = Utility.ImageStoreManager.GetNewImageName();
                    using (var img = System.Drawing.Image.FromFile(a[1]))
                        Utility.ImageStoreManager.SaveImage(img, name);
                    return name;
                case "load":
                    // Images are read through an ImageStoreCache. Each line shows the size and the
                    // colour name of the top-left pixel, which the cast expects to come from a
                    // Bitmap.
                    var cache = new Utility.ImageStoreCache();
                    return string.Join(Environment.NewLine, a.Skip(1).Select(n =>
                    {
                        System.Drawing.Image img = cache.GetImage(n);
                        return string.Format("{0}: {1}x{2}, {3}", n, img.Width, img.Height, ((System.Drawing.Bitmap)img).GetPixel(0, 0).Name);
                    }));
                case "copy":
                    return Utility.ImageStoreManager.CopyImage(a[1]);
                case "delete":
                    Utility.ImageStoreManager.DeleteImage(a[1]);
                    return "deleted";
                case "erase":
                    Utility.ImageStoreManager.EraseImageStore();
                    return "erased";
                case "list":
                    // A store folder that does not exist yet lists as an empty string instead of
                    // throwing.
                    return System.IO.Directory.Exists(Utility.ImageStoreManager.BasePath)
                        ? string.Join(Environment.NewLine, System.IO.Directory.GetFiles(Utility.ImageStoreManager.BasePath).Select(System.IO.Path.GetFileName).OrderBy(n => n)) : "";
            }
            throw new ArgumentException("image save|load|copy|delete|erase|list");
        }

        /// <summary>online test | online token [YEAR VERSION]: asks the FO online service (FooServiceUrl).</summary>
        static string OnlineCommand(string[] a)
        {
            var communicator = new Online.ServiceCommunicator();
            Online.ServiceResponse response;
            if (a[0] == "test")
                response = communicator.TestCommunication();
            else if (a[0] == "token")
                response = a.Length > 2 ? communicator.GetSecurityTokenx(int.Parse(a[1]), a[2]) : communicator.GetSecurityToken();
            else
                throw new ArgumentException("online test|token");
            string text = string.Format("status {0}: {1}", response.StatusInfo.Status, Online.ServiceStatusInfo.GetStatusInfo(response.StatusInfo.Status).Description);
            // Any error in the response throws with the status line and the errors, so a token is
            // printed only for a reply without errors.
            if (response.Errors.Count > 0)
                throw new ApplicationException(text + Environment.NewLine + string.Join(Environment.NewLine, response.Errors));
            // Only a SecurityResponse carries a token. The test reply prints just its status line.
            var security = response as Online.SecurityResponse;
            return security == null ? text : text + Environment.NewLine + "token " + security.SecurityToken;
        }

        /// <summary>messages [sync]: the web messages and those changed for the service; with sync, marks them sent.</summary>
        static string MessagesCommand(string[] a)
        {
            var dm = new Online.DataManagerFooMessage();
            var list = dm.GetMessageList();
            // Changed messages are read before sync marks them, so the printed list shows what was
            // pending.
            string changed = string.Join(", ", dm.GetChangedMessages().Select(m => m.Id + " " + m.Subject));
            if (a.Length > 0 && a[0] == "sync")
                dm.SetMessagesFooSynchronized();
            return string.Join(Environment.NewLine, list.Rows.Cast<DataRow>().Select(r => string.Format("{0} {1:yyyy-MM-dd} {2}, public {3}, changed {4}",
                r[list.colFooMessageID], r[list.colMessageDate], r[list.colSubject], r[list.colIsPublic], r[list.colIsChangeForFoo])))
                + Environment.NewLine + "changed for the service: " + changed;
        }

        /// <summary>licence order [Full|Upgrade] [MODULE...] | data VERSION HWID YEAR... | response STATUS [ERROR...] | version FILE.xml</summary>
        static string LicenceCommand(string[] a)
        {
            switch (a[0].ToLowerInvariant())
            {
                case "order":
                    // The order type defaults to Full and is parsed ignoring case. The remaining
                    // arguments become the modules.
                    return new Licence.LicenceOrderBody(a.Length > 1 ? (Licence.LicenceOrderType)Enum.Parse(typeof(Licence.LicenceOrderType), a[1], true) : Licence.LicenceOrderType.Full, a.Skip(2).ToArray()).Text;
                case "data":
                    // The machine name, OS user and OS version come from the running process's
                    // environment.
                    var data = new Licence.LicenceServiceInnerData { AppVersion = a[1], HwId = a[2], RequiredYears = Ids(a.Skip(3).ToArray()),
                        ComputerName = Environment.MachineName, OSUserName = Environment.UserName, OSVersion = Environment.OSVersion.ToString() };
                    // The data goes through ToCryptedString and is read back with
                    // FromCryptedString. The XML, the converted text and the read-back values are
                    // all printed, so the round trip can be compared.
                    string crypted = data.ToCryptedString();
                    var back = Licence.LicenceServiceInnerData.FromCryptedString(crypted);
                    return data.ToXml() + Environment.NewLine + crypted + Environment.NewLine
                        + string.Format("decrypted: {0} {1} years {2}", back.AppVersion, back.HwId, string.Join(" ", back.RequiredYears));
                case "response":
                    var status = (Licence.LicenceServiceStatus)Enum.Parse(typeof(Licence.LicenceServiceStatus), a[1], true);
                    var response = new Licence.LicenceServiceResponse { StatusInfo = Licence.LicenceServiceStatusInfo.GetStatusInfo(status) };
                    // Each further argument becomes an error with the same status. The XML is read
                    // back through FromXml to show what survives the round trip.
                    foreach (string error in a.Skip(2))
                        response.AddError(error, status);
                    string xml = response.ToXml();
                    var read = Licence.LicenceServiceResponse.FromXml<Licence.LicenceServiceResponse>(xml);
                    return xml + Environment.NewLine + string.Format("read back: {0}: {1}; errors {2}", read.StatusInfo.Status, read.GetFullDescription(), string.Join(", ", read.Errors));
                case "version":
                    var version = Licence.CurrentVersionResponse.FromXml(System.IO.File.ReadAllText(a[1]));
                    // FromXml returns null for text that is not a version reply.
                    if (version == null)
                        throw new ApplicationException("Not a version reply.");
                    return string.Format("version {0}, licence year {1}, {2}: {3}", version.Version, version.LicenceYear, version.DownloadUrl, version.Description);
            }
            throw new ArgumentException("licence order|data|response|version");
        }

        /// <summary>interchange lessor|service FILE AIRPLANEID... [--all]: exports the airplanes' flights.</summary>
        static string InterchangeCommand(string[] a)
        {
            var exporter = new Interchange.InterchangeExporter();
            // Any first word other than lessor exports for the service.
            var type = a[0] == "lessor" ? Interchange.InterchangeExportType.ForLessor : Interchange.InterchangeExportType.ForService;
            // --all is removed from the airplane ids and passed as the last flag. The cancel
            // callback always returns false, so nothing here stops the export.
            exporter.Export(Ids(a.Skip(2).Where(x => x != "--all").ToArray()), a[1], type, () => false, CommonSettings.Instance.OrganizationID, a.Contains("--all"));
            return "exported: " + string.Join(", ", exporter.ExportedRegistrations);
        }

        /// <summary>layout save REPORTCLASS NAME [DISPLAYNAME] [primary] | list REPORTCLASS | load ID | primary ID | delete ID</summary>
        static string LayoutCommand(string[] a)
        {
            var dm = new Print.DataManagerUserReport();
            // Report classes are found by exact simple or full name, case included, among this
            // assembly's types that derive from FOReportBase. They are created with their
            // parameterless constructor.
            Func<string, Print.FOReportBase> report = name =>
            {
                Type type = typeof(Program).Assembly.GetTypes().FirstOrDefault(t => (t.Name == name || t.FullName == name) && typeof(Print.FOReportBase).IsAssignableFrom(t));
                if (type == null)
                    throw new ArgumentException("No report " + name + ".");
                return (Print.FOReportBase)Activator.CreateInstance(type);
            };
            // Every form except save and list loads the stored layout by id first, so an unknown
            // id fails before the switch.
            Print.UserReport saved = a[0] == "save" || a[0] == "list" ? null : dm.LoadUserReport(int.Parse(a[1]));
            if (saved == null && a[0] != "save" && a[0] != "list")
                throw new ArgumentException("No layout " + a[1] + ".");
            switch (a[0].ToLowerInvariant())
            {
                case "save":
                    Print.FOReportBase r = report(a[1]);
                    // A fourth argument becomes the display name unless it is the word primary.
                    if (a.Length > 3 && a[3] != "primary")
                        r.DisplayName = a[3];
                    saved = new Print.UserReport(r) { ReportName = a[2], IsPrimary = a.Contains("primary") };
                    // SetReportLayout is given the created report before Save, and the new
                    // ReportId is printed afterwards.
                    saved.SetReportLayout(r);
                    saved.Save();
                    return saved.ReportId.ToString();
                case "list":
                    return string.Join(Environment.NewLine, dm.LoadReportList(report(a[1]).Identification).Select(u => string.Format("{0} {1}{2}", u.ReportId, u.ReportName, u.IsPrimary ? " (primary)" : "")));
                case "load":
                    // load creates the report class named by ParentName and applies the saved
                    // layout to it.
                    Print.FOReportBase loaded = report(saved.ParentName);
                    saved.RestoreReportLayout(loaded);
                    return string.Format("{0} {1}: display name {2}", saved.ReportId, saved.ReportName, loaded.DisplayName);
                case "primary":
                    saved.IsPrimary = true;
                    saved.SetAsPrimary();
                    saved.Save();
                    return "primary";
                case "delete":
                    saved.Delete();
                    return "deleted";
            }
            throw new ArgumentException("layout save|list|load|primary|delete");
        }

        /// <summary>aircraft list | add NAME [FROMNAME] | xml NAME | delete ID: the weight-and-balance library.</summary>
        static string AircraftCommand(string[] a)
        {
            var list = FlightBalance.Utility.AircraftLibrary.AircraftList;
            // Names match exactly, case included.
            Func<string, FlightBalance.Utility.Aircraft> find = name => list.FirstOrDefault(x => x.Name == name) ?? throw new ArgumentException("No aircraft " + name + ".");
            switch (a[0].ToLowerInvariant())
            {
                case "list":
                    break;
                case "add":
                    // add clones a named aircraft, or takes DefaultAircaft when no source name is
                    // given. It then renames it and marks it as not built in.
                    FlightBalance.Utility.Aircraft acft = a.Length > 2 ? find(a[2]).Clone() : FlightBalance.Utility.AircraftLibrary.DefaultAircaft;
                    acft.Name = a[1];
                    acft.IsBuiltIn = false;
                    FlightBalance.Utility.AircraftLibrary.AddAircraft(acft);
                    break;
                case "xml":
                    return find(a[1]).GetXml();
                case "delete":
                    // delete finds the aircraft by InternalID, not by name.
                    FlightBalance.Utility.Aircraft gone = list.FirstOrDefault(x => x.InternalID == int.Parse(a[1])) ?? throw new ArgumentException("No aircraft " + a[1] + ".");
                    FlightBalance.Utility.AircraftLibrary.DeleteDircraft(gone);
                    break;
                default:
                    throw new ArgumentException("aircraft list|add|xml|delete");
            }
            // Every form except xml ends by listing the library read again after the change, with
            // each aircraft's maximum weight and station count.
            return string.Join(Environment.NewLine, FlightBalance.Utility.AircraftLibrary.AircraftList.Select(x => string.Format(CultureInfo.InvariantCulture,
                "{0} {1}{2}: max {3}, {4} stations", x.InternalID, x.Name, x.IsBuiltIn ? " (built in)" : "", x.MaxWeight, x.Stations.Count)));
        }
    }
}
