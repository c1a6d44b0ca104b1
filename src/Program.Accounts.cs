/*
 * Command handlers for the account, airplane, people and flying-record modules. Each handler takes
 * positional string arguments, calls the module's entity or data-manager classes, validates and
 * saves where it changes data, and returns plain text, mostly the tab-separated table dumps made
 * by Rows. Decimal arguments are parsed with the invariant culture, so they use "." as the decimal
 * point.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using FO.Data;
using FO.Module_Accounts;
using FO.Module_Accounts.Reports;

namespace FO
{
    /// <summary>Commands of Module_Accounts.</summary>
    public static partial class Program
    {
        /// <summary>Undeleted rows of a table, one line each, with the named columns (all when none), tab-separated.</summary>
        static string Rows(DataTable table, params string[] columns)
        {
            // With no names given, every column is printed. Names the table does not have are
            // dropped without an error, and the rest are printed in argument order.
            var cols = columns.Length == 0 ? table.Columns.Cast<DataColumn>().ToArray() : columns.Where(table.Columns.Contains).Select(c => table.Columns[c]).ToArray();
            var sb = new StringBuilder(string.Join("\t", cols.Select(c => c.ColumnName)));
            foreach (DataRow row in table.Rows)
                if (row.RowState != DataRowState.Deleted)
                    sb.AppendLine().Append(string.Join("\t", cols.Select(c => Convert.ToString(row[c], CultureInfo.InvariantCulture))));
            return sb.ToString();
        }

        static string AccountNewIndex(string type)
        {
            // A fresh, unsaved table is used only to read the index that NewAccount assigns to an
            // account of the given type.
            var table = new TableAccount();
            table.NewAccount(AccountTypes.GetAccountType(type));
            return table.colIndx.GetValue<string>();
        }

        static string AccountStatement(string[] a)
        {
            // Takes the arguments ACCOUNT FROM TO [DATE]. IncludeZeroItems keeps zero-amount items
            // in the statement.
            var ds = new EntityAccountActivity { AccountId = int.Parse(a[0]), From = Date(a[1]), To = Date(a[2]), IncludeZeroItems = true };
            ds.LoadActivity();
            var sb = new StringBuilder();
            sb.AppendFormat(CultureInfo.InvariantCulture, "{0} {1} initial {2} actual {3} income {4} issue {5}", ds.Index, ds.AccountName, ds.AmountInitial, ds.AmountActual, ds.TotalAmountIncome, ds.TotalAmountIssue).AppendLine();
            // Views with no rows are left out of the output.
            foreach (DataView v in new[] { ds.ViewFinancialActivities, ds.ViewFlyingActivities, ds.ViewStockActivities, ds.ViewParaActivites })
                if (v.Count > 0)
                    sb.AppendLine(v.Table.TableName).AppendLine(Rows(v.ToTable(), "Date", "DocNumber", "MoveType", "TotalPrice", "Description"));
            if (a.Length > 3)
                sb.AppendFormat(CultureInfo.InvariantCulture, "amount to {0}: {1}", a[3], ds.GetAmountToDate(Date(a[3])));
            // TrimEnd removes the newline left by the last AppendLine.
            return sb.ToString().TrimEnd();
        }

        static string AccountBalance(string[] a)
        {
            var dm = new DataManagerAccount();
            // Prints one line per account id with its balance, followed by an "all" line with the
            // total over all accounts.
            return string.Join(Environment.NewLine, Ids(a).Select(id => id + "\t" + dm.GetAccountAmount(id).ToString(CultureInfo.InvariantCulture)))
                + Environment.NewLine + "all\t" + dm.GetAllAccountAmount().ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>The club account of a stored run: the payer of its credit move, else the recipient of its debit move (0 when it has neither).</summary>
        static int InterestClub(AccountInterestRow head)
        {
            // The credit move is used when the run has a credit document number; otherwise the
            // debit move is loaded.
            bool credit = !string.IsNullOrEmpty(head.InternalDocNumberCredit);
            var move = new Module_FinancialEvidence.EntityInternalMove();
            move.LoadEntity(new Module_FinancialEvidence.DataManagerInternalMove().GetInternalMoveID(credit ? head.InternalDocNumberCredit : head.InternalDocNumberDebit));
            // FirstOrDefault gives 0 when the move has no undeleted rows on the chosen side.
            return (credit ? move.TablePayers : move.TableRecipients).UndeletedRows().Cast<Gen.SettlementRow>().Select(r => r.AccountID).FirstOrDefault();
        }

        /// <summary>
        /// account-interest FROM TO CREDITRATE DEBITRATE CLUBACCOUNT ACCOUNT...: computes, validates, saves the run and its
        /// internal moves; the club account is the counter side (payer of credit, recipient of debit interest).
        /// account-interest RUNID FROM TO CREDITRATE DEBITRATE ACCOUNT...: the run changed: its items computed anew, saved, and its moves refreshed.
        /// </summary>
        static string AccountInterest(string[] a)
        {
            int run;
            // The mode is chosen by whether the first argument parses as an int: "12 FROM TO ..."
            // changes stored run 12, while anything else starts a new run.
            bool change = int.TryParse(a[0], out run);
            var ds = change ? (EntityAccountInterest)LoadEntity("EntityAccountInterest", run) : new EntityAccountInterest();
            if (change)
                a = a.Skip(1).ToArray();
            else
                ds.NewEntity();
            var head = ds.TableInterest.EntityTypedRow;
            head.DateFrom = Date(a[0]);
            head.DateTo = Date(a[1]);
            head.CreditYearRate = decimal.Parse(a[2], CultureInfo.InvariantCulture);
            head.DebitYearRate = decimal.Parse(a[3], CultureInfo.InvariantCulture);
            // The header is validated before any database work, so an invalid period or rate stops
            // the command before anything is computed.
            CheckValid(ds);
            new DataManager().RunInDataContext(ctx =>
            {
                if (change)
                {
                    // For a changed run, both the in-memory items and the stored items are removed
                    // in the same context before recomputing, so the new items replace the old
                    // ones.
                    ds.TableItems.Clear();
                    DataManagerAccountInterest.DeleteItems(run, ctx);
                }
                foreach (int id in Ids(a.Skip(change ? 4 : 5).ToArray()))
                    ds.ComputeAccountInterests(id, ctx);
            });
            // A side with no move yet (a changed run's too) gets one as a new run makes it, against the club account.
            int club = change ? InterestClub(head) : int.Parse(a[4]);
            foreach (bool credit in new[] { true, false }.Where(c => string.IsNullOrEmpty(c ? head.InternalDocNumberCredit : head.InternalDocNumberDebit)))
            {
                var move = ds.CreateInternalMove(credit);
                decimal total = move.TableInternalMove.colAmount.GetValue<decimal>();
                // A zero total or a missing club account leaves that side without a move, and its
                // document number stays empty.
                if (total == 0 || club == 0)
                    continue;
                (credit ? move.ProxyPayers : move.ProxyRecipients).AddSettlementAmount(club, total, false);
                // The move is saved first and its document number is then copied into the head.
                // The head is saved with ds.SaveEntity below.
                CheckValid(move).SaveEntity();
                if (credit)
                    head.InternalDocNumberCredit = move.TableInternalMove.colDocNumber.GetValue<string>();
                else
                    head.InternalDocNumberDebit = move.TableInternalMove.colDocNumber.GetValue<string>();
            }
            ds.SaveEntity();
            // Moves that already existed on a changed run are refreshed only after the run is
            // saved.
            if (change)
                ds.RefreshInternalsMoves();
            // The head row is read again so the printed document numbers are the ones in the table
            // after saving.
            head = ds.TableInterest.EntityTypedRow;
            return Rows(ds.TableItems, "AccountID", "AccountName", "InterestCredit", "InterestDebit", "InterestTotal")
                + Environment.NewLine + "moves\t" + head.InternalDocNumberCredit + "\t" + head.InternalDocNumberDebit;
        }

        static string AirplaneAggregates(EntityAirplane ds)
        {
            return Rows(ds.TableAggregates, "AirplaneToAggregateID", "AggregateName", "RestrictionDate", "RestrictionHours", "TotalHours", "IsExpired", "IsDone", "NextDateFirst", "HobbsTotal", "RinTotal", "PtcTotal");
        }

        /// <summary>airplane-check ACCOUNT [DATE]: limit check with the watcher's margins (CommonSettings.AirplaneWatcher) and next due dates, saved.</summary>
        static string AirplaneCheck(string[] a)
        {
            var checker = new AggregateChecker(int.Parse(a[0]));
            // An optional second argument replaces the check's reference date.
            if (a.Length > 1)
                checker.ReferenceDate = Date(a[1]);
            // The margins come from the current user's profile and are filled from the settings
            // before the check.
            var margins = FO.Users.User.Current.Profile.AggregateCheckParam;
            margins.FillFromSettings();
            // When RunCheck returns false, nothing is reloaded or printed except this message.
            if (!checker.RunCheck(margins))
                return "limits not watched";
            // The airplane is loaded again after the check so the output shows the stored results.
            var ds = new EntityAirplane();
            ds.LoadEntity(int.Parse(a[0]));
            return AirplaneAggregates(ds);
        }

        /// <summary>aggregate-execute ACCOUNT AGGREGATEID DATE [keep]: records performed maintenance (keep: the done row stays, with its totals).</summary>
        static string AggregateExecute(string[] a)
        {
            var ds = new EntityAirplane();
            ds.LoadEntity(int.Parse(a[0]));
            // Deleted aggregate rows are not searched. An id that matches no row raises an
            // ArgumentException.
            var agg = ds.TableAggregates.UndeletedRows().Cast<AirplaneAggregateRow>().FirstOrDefault(r => r.AirplaneToAggregateID == int.Parse(a[1]));
            if (agg == null)
                throw new ArgumentException("No aggregate " + a[1] + ".");
            // The same date is used for the execution and for the totals. The keep flag is set
            // only when a fourth argument is exactly "keep".
            ds.TableAggregates.ExecuteAggregate(Date(a[2]), agg, new AggregateTotals(ds, Date(a[2])), a.Length > 3 && a[3] == "keep");
            CheckValid(ds).SaveEntity();
            return AirplaneAggregates(ds);
        }

        static string AggregateCopy(string[] a)
        {
            var ds = new EntityAirplane();
            ds.LoadEntity(int.Parse(a[0]));
            // LoadEntity finding no airplane is detected by an empty airplane table, and the copy
            // is refused.
            if (ds.TableAirplane.Rows.Count == 0)
                throw new ArgumentException("No EntityAirplane " + a[0] + ".");
            // Copies the aggregates of the airplane named by the second argument into the airplane
            // named by the first.
            ds.CopyAggregatesFromAirplane(int.Parse(a[1]));
            CheckValid(ds).SaveEntity();
            return AirplaneAggregates(ds);
        }

        /// <summary>aggregate-book airframe|engine|propeller|complete ACCOUNT.</summary>
        static string AggregateBook(string[] a)
        {
            AggregateBookBase book;
            // The book name is matched without regard to case.
            switch (a[0].ToLowerInvariant())
            {
                case "airframe": book = new AirframeBook(); break;
                case "engine": book = new AirplaneEngineBook(); break;
                case "propeller": book = new AirplanePropellerBook(); break;
                case "complete": book = new AirplaneCompleteBook(); break;
                default: throw new ArgumentException("Book airframe, engine, propeller or complete.");
            }
            book.LoadBook(int.Parse(a[1]));
            // Only the first table of the loaded book is printed.
            return Rows(book.Tables[0]);
        }

        static string AirplaneLogBook(string[] a, bool technical)
        {
            var book = technical ? new AirplaneTechnicalLogBook() : new AirplaneLogBook();
            // Cumulated values are used only when the second argument is exactly "cumulate".
            book.LoadLogBook(int.Parse(a[0]), a.Length > 1 && a[1] == "cumulate");
            if (technical)
                ((AirplaneTechnicalLogBook)book).LoadDefectData();
            return book.Registration + Environment.NewLine + Rows(book.TableLogBook);
        }

        static string AirplanePrices(string[] a)
        {
            var list = new AirplanePriceList();
            list.AirplaneIDs.AddRange(Ids(a));
            list.LoadPriceList();
            return Rows(list.PriceListTable);
        }

        /// <summary>fuel-charge ACCOUNT PERUNIT|include: fuel charge onto the tariffs, or taken into their hourly price and cleared.</summary>
        static string FuelCharge(string[] a)
        {
            var ds = new EntityAirplane();
            ds.LoadEntity(int.Parse(a[0]));
            // The word "include" folds the fuel charge into the tariffs; any other value is parsed
            // as a per-unit charge and set on the tariffs.
            if (a[1] == "include")
                ds.IncludeAndResetFuelCharge();
            else
                ds.SetFuelChargeToTariffs(decimal.Parse(a[1], CultureInfo.InvariantCulture));
            CheckValid(ds).SaveEntity();
            return Rows(ds.TableTariffs);
        }

        /// <summary>
        /// foo-changes: takes the online snapshots, prints the notice (subject and body) of each changed account,
        /// of the changed web messages, and of each changed airplane.
        /// </summary>
        static string FooChanges(string[] a)
        {
            var dm = new DataManagerAccount();
            // Both snapshot calls run before any change is read, so the account and airplane lists
            // below reflect those snapshots.
            dm.SetFooAccountsChanges();
            var dma = new DataManagerAirplane();
            dma.SetFooAirplanesChange();
            var texts = new AccountFooChangeTexts();
            var lines = new List<string>();
            string org = Settings.CommonSettings.Instance.OrganizationName, url = Settings.CommonSettings.Instance.FooWebUrl;
            foreach (AccountFooChange change in dm.GetAllAccountsFooChange())
            {
                var body = new StringBuilder();
                string name = dm.GetAccountName(change.AccountId);
                // An account is printed only when ComposeAccountChangeBody returns true.
                if (texts.ComposeAccountChangeBody(new FooUserEmailSelection(), change, name, org, url, ref body))
                    lines.Add("account " + change.AccountId + Environment.NewLine + texts.GetAccountChangeSubject(name, org, url) + Environment.NewLine + body.ToString().Trim());
            }
            var messages = new Online.DataManagerFooMessage().GetChangedMessages().ToList();
            if (messages.Count > 0)
                lines.Add("messages" + Environment.NewLine + texts.GetMsgChangeSubject(org, url) + Environment.NewLine + texts.ComposeMessagesChangeEmailBody(messages, org, url).Trim());
            // Only airplanes whose change object reports IsChange are printed.
            foreach (AirplaneFooChange change in dma.GetAllAirplanesFooChangeForCamoEmails().Where(c => c.IsChange))
                lines.Add(string.Format(CultureInfo.InvariantCulture, "airplane {0} flight time {1} -> {2}, take-offs {3} -> {4}, RIN {5} -> {6}", change.Registration,
                    change.PrevFlightTime, change.CurrentFlightTime, change.PrevTakeoffCount, change.CurrentTakeoffCount, change.PrevRin, change.CurrentRin));
            return string.Join(Environment.NewLine, lines);
        }

        /// <summary>qual-check ACCOUNT DATE: time and right-restriction check of the person's expertness and licence qualifications (the rule's text where the type has a rule).</summary>
        static string PersonQualifications(string[] a)
        {
            var ds = (PeopleEntity)LoadEntity("PeopleEntity", int.Parse(a[0]));
            var sb = new StringBuilder("QualificationTypeID\tValidTo\tIsTimeExpired\tIsRightsExpired\tResult");
            foreach (PeopleLicenceQualificationTable table in new[] { ds.TableExpertness, ds.TableQualifications })
                foreach (DataRow row in table.UndeletedRows())
                {
                    // ValidateQualification writes its results into the row, and the lines below
                    // read them back from it.
                    table.ValidateQualification(row, int.Parse(a[0]), Date(a[1]));
                    var result = QualificationRRCheckerResult.LoadFromXml(DataUtility.ConvertField<string>(row, table.colRightValidationResult));
                    // The result column holds the rule's text only when the stored XML parses to a
                    // result and the qualification type has a right-restriction definition;
                    // otherwise it is empty.
                    sb.AppendLine().Append(string.Join("\t", row[table.colQualificationTypeID], DataUtility.ConvertField<DateTime>(row, table.colValidTo).ToString("yyyy-MM-dd"),
                        row[table.colIsTimeExpired], row[table.colIsRightsExpired], result == null || Module_Lists.GlobalLists.QualificationTypeList.TableList
                        .GetRightRestrictionDefinition(DataUtility.ConvertField<int>(row, table.colQualificationTypeID)) == null ? "" : result.ToHtmlDetailed(false)));
                }
            return sb.ToString();
        }

        static string QualificationProlong(string[] a)
        {
            var edit = new PeopleQualBulkEdit();
            edit.LoadPeopleQual(int.Parse(a[0]));
            // Ids start at the third argument. When none are given, every row is selected.
            var ids = Ids(a.Skip(2).ToArray());
            foreach (DataRow row in edit.TablePeopleQual.Rows)
                row[edit.TablePeopleQual.colIsSel] = ids.Length == 0 || ids.Contains(DataUtility.ConvertField<int>(row, "PeopleID"));
            // The new ValidTo is set on the selected rows and saved, then the list is reloaded so
            // the output shows the stored values.
            edit.SetValidTo(Date(a[1]));
            edit.SaveValidTo();
            edit.LoadPeopleQual(int.Parse(a[0]));
            return Rows(edit.TablePeopleQual, "PeopleID", "LicenseNumber", "ValidTo");
        }

        static string PilotLogBook(string[] a)
        {
            // Enum.Parse ignores case and throws on an unknown name. A null book is reported as an
            // ArgumentException.
            var book = PilotLogBookBase.CreateLogBook((PilotLogBookType)Enum.Parse(typeof(PilotLogBookType), a[0], true));
            if (book == null)
                throw new ArgumentException("Log book airplane or glider.");
            // The word "cumulative" is removed from the ids wherever it appears, but the
            // cumulative flag is set only when it is the last argument.
            bool cumulative = a.Last() == "cumulative";
            book.LoadLogBook(Ids(a.Skip(1).Where(s => s != "cumulative").ToArray()), cumulative);
            return Rows(book.TableLogBook) + Environment.NewLine + Rows(book.TableSummaryByKind);
        }

        static string FlightSummary(string[] a)
        {
            var ds = new FlightTimeSummaryDataSet();
            ds.LoadSummary(Ids(a));
            return Rows(ds.TableFlightTimeByKind) + Environment.NewLine + Rows(ds.TableFlightTimeByType);
        }

        static string ParaLogBook(string[] a)
        {
            var book = new ParaLogBook();
            book.LoadLogBook(Ids(a));
            return Rows(book.LogBookTable);
        }

        static string Gdpr(string[] a)
        {
            int id = int.Parse(a[1]);
            // "person" anonymizes the person with that id. Any other first word treats the id as
            // an organization, which is anonymized and then saved.
            if (a[0] == "person")
                GdprHelper.AnnonymizePeople(id);
            else
            {
                var ds = (EntityOrganization)LoadEntity("EntityOrganization", id);
                GdprHelper.AnnonymizeOrg(ds);
                ds.SaveEntity();
            }
            return "anonymized " + id;
        }

        /// <summary>work-duty ACCOUNT YEAR [HOURS]: the person's work duty of the year, created from the member tariff; HOURS edits the year's duty, refused once the year has more than one work-activity period.</summary>
        static string WorkDuty(string[] a)
        {
            var ds = (PeopleEntity)LoadEntity("PeopleEntity", int.Parse(a[0]));
            int peopleId = ds.TablePeople.colPeopleID.GetValue<int>();
            int id = 0;
            // An id of 0 means no work duty could be found or made for the year.
            new DataManager().RunInDataContext(ctx => id = DataManagerPeople.GetWorkDutyID(peopleId, int.Parse(a[1]), ctx, true));
            if (id == 0)
                throw new ApplicationException("No member tariff, no work duty.");
            // The entity is loaded again so that TableWorkDuty contains the row with the id just
            // found.
            ds.LoadEntity(int.Parse(a[0]));
            if (a.Length > 2)
            {
                // The hours are written to the row whose PeopleWorkDutyID equals that id.
                ds.TableWorkDuty.Select("PeopleWorkDutyID=" + id)[0][ds.TableWorkDuty.colVoluntaryHours] = decimal.Parse(a[2], CultureInfo.InvariantCulture);
                CheckValid(ds).SaveEntity();
            }
            return Rows(ds.TableWorkDuty, "Year", "VoluntaryHours", "VoluntaryHoursCompleted", "WorkActivityAmountToPay", "WorkActivityAmountToDebt");
        }

        static string MemberList(string[] a)
        {
            var ds = new ReportDatasetPeople();
            // The first argument is passed on as a single number and the rest as ids.
            new DataManagerPeople().LoadReportPeopleDataset(ds, int.Parse(a[0]), Ids(a.Skip(1).ToArray()));
            return Rows(ds.TablePeople);
        }

        static string AddressList(string[] a)
        {
            var tbl = new TablePeopleAddress();
            new DataManagerPeople().LoadPrintPeopleAddressList(tbl, Ids(a));
            return Rows(tbl);
        }

        static string AccountEmails(string[] a)
        {
            var dm = new DataManagerAccount();
            // All the e-mails are printed first, then one line per account with its id and e-mail.
            return string.Join(Environment.NewLine, dm.GetAccountsEmails(Ids(a)))
                + Environment.NewLine + string.Join(Environment.NewLine, dm.GetAccountEmailInfos(Ids(a)).Select(i => i.AccountId + "\t" + i.Email));
        }

        /// <summary>foo-access grant|withdraw|email [ACCOUNT...]: web access of the people, or their e-mail as login name; prints the login names that stand twice.</summary>
        static string FooAccess(string[] a)
        {
            // Without arguments, nothing is changed and only the duplicate login names are
            // printed.
            if (a.Length > 0 && a[0] != "grant" && a[0] != "withdraw" && a[0] != "email")
                throw new ArgumentException("foo-access grant|withdraw|email ACCOUNT...");
            if (a.Length > 0)
                new DataManager().RunInDataContextTransaction(ctx =>
                {
                    if (a[0] == "email")
                        DataManagerPeople.CopyEmailToFooLogin(ctx, Ids(a.Skip(1).ToArray()));
                    else
                        DataManagerPeople.SetAccessToFoo(ctx, Ids(a.Skip(1).ToArray()), a[0] == "grant");
                });
            // The duplicate login names are printed in every case.
            return Rows(new DataManagerPeople().GetFooDuplicitLoginNames());
        }

        static string CamoEmails(string[] a)
        {
            var ds = new EntityAirplane();
            ds.LoadEntity(int.Parse(a[0]));
            return string.Join(Environment.NewLine, ds.GetEmailsForCamoReports());
        }
    }
}
