using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using DevExpress.XtraReports.UI;
using FO.Data;
using FO.FileStore;
using FO.Module_Accounts;
using FO.Module_FinancialEvidence;
using FO.Module_FinancialEvidence.Reports;
using FO.Module_Statistics;
using FO.Module_Tools;
using FO.Module_WorkActivity;
using FO.Print;

namespace FO
{
    /// <summary>FIN: the commands of financial evidence, work activity, statistics and tools.</summary>
    public static partial class Program
    {
        /// <summary>A new invoice of the account with the items of its activity FROM..TO not yet invoiced (or, with reprice or restore first, its prices).</summary>
        static string InvoiceFromActivity(string[] a)
        {
            if (a[0] == "reprice" || a[0] == "restore")
                return InvoicePrices(a);
            var activity = new EntityAccountActivity { AccountId = int.Parse(a[0]), From = Date(a[1]), To = Date(a[2]), OnlyWithoutInvoicing = true };
            activity.LoadActivity();
            var invoice = new EntityInvoice();
            invoice.NewEntity();
            string[] errors = invoice.TransferFromAccountActivity(activity, true);
            if (errors.Length > 0)
                throw new ApplicationException(string.Join(Environment.NewLine, errors));
            return Saved(CheckValid(invoice));
        }

        /// <summary>
        /// reprice ID jumps TARIFF [PARAPRICELIST] | reprice ID stock TARIFF: the invoice's jumps or stock issues
        /// priced by another tariff; restore ID: all its items back at their original prices. Saved with its sums; prints the items.
        /// </summary>
        static string InvoicePrices(string[] a)
        {
            var invoice = (EntityInvoice)LoadEntity("EntityInvoice", int.Parse(a[1]));
            var jumps = invoice.TableParaJumps.UndeletedRows().Cast<InvoiceToParaJumpRow>().ToList();
            var stock = invoice.TableStockMoves.UndeletedRows().Cast<InvoiceToStockMoveRow>().ToList();
            string[] errors;
            if (a[0] == "restore")
            {
                var moves = invoice.TableExternalMoves.UndeletedRows().Cast<InvoiceToExternalMoveRow>().ToList();
                var advances = invoice.TableAdvanceItems.UndeletedRows().Cast<InvoiceToAdvanceRow>().ToList();
                invoice.TableStockMoves.RestoreOriginalPrices(stock);
                errors = invoice.TableParaJumps.RestoreOriginalPrices(jumps)
                    .Concat(invoice.TableExternalMoves.RestoreOriginalPrices(moves, ExternalMoveKind.Bank, "bankMovements"))
                    .Concat(invoice.TableExternalMoves.RestoreOriginalPrices(moves, ExternalMoveKind.Cash, "cashMovements"))
                    .Concat(invoice.TableExternalMoves.RestoreOriginalPricesIntMoves(moves))
                    .Concat(invoice.TableAdvanceItems.RestoreOriginalPrices(advances, ExternalMoveKind.Bank, "bankMovements"))
                    .Concat(invoice.TableAdvanceItems.RestoreOriginalPrices(advances, ExternalMoveKind.Cash, "cashMovements")).ToArray();
            }
            else if (a[2] == "jumps")
                errors = invoice.TableParaJumps.SetJumpTariffs(jumps, a[3], a.Length > 4 ? a[4] : null, a.Length > 4);
            else if (a[2] == "stock")
                errors = invoice.TableStockMoves.SetStockMovesTariff(stock, a[3]);
            else
                throw new ArgumentException("invoice reprice ID jumps|stock TARIFF [PARAPRICELIST] | invoice restore ID");
            if (errors.Length > 0)
                throw new ApplicationException(string.Join(Environment.NewLine, errors));
            Saved(CheckValid(invoice));
            return string.Join(Environment.NewLine, invoice.Tables.OfType<TableInvoiceItemBase>().SelectMany(t => t.UndeletedRows().Cast<InvoiceItemRowBase>())
                .Select(r => string.Format(CultureInfo.InvariantCulture, "{0} {1}: {2} (VAT {3})", r.WA, r.DocNumber, r.TotalPrice, r.VATamount)))
                + Environment.NewLine + string.Format(CultureInfo.InvariantCulture, "total {0}", invoice.TableInvoice.colSumResultPrice.Value);
        }

        /// <summary>The invoices of an account (by tax date FROM..TO, if given) as XML.</summary>
        static string InvoiceList(string[] a)
        {
            var table = new TableInvoice();
            new DataManagerInvoicing().LoadInvoiceListForAccount(table, int.Parse(a[0]),
                a.Length > 2 ? Date(a[1]) : DateTime.MinValue, a.Length > 2 ? Date(a[2]) : DateTime.MinValue);
            var ds = new DataSet("Invoices");
            ds.Tables.Add(table);
            return ToXml(ds);
        }

        /// <summary>report ReportInvoiceList ID...: the invoices of the ids (a RecordTable).</summary>
        static XtraReport InvoiceListReport(string[] a)
        {
            var records = new RecordTable();
            records.Fill(Ids(a));
            return new ReportInvoiceList { DataSource = records };
        }

        /// <summary>The work activity periods; the current one is marked with *.</summary>
        static string WorkActivityPeriods()
        {
            return string.Join(Environment.NewLine, WorkActivityPeriodManager.LoadPeriodList().Select(p =>
                string.Format("{0}{1} {2}/{3} {4} {5}", p.IsActive ? "*" : " ", p.PeriodID, p.SequenceNumber, p.Year, p.IsOpen ? "open" : "closed", p.InternalDocNumber)));
        }

        /// <summary>
        /// The default work activity parameters, or with "current" first those of the current period;
        /// NAME=VALUE arguments change and save them first.
        /// </summary>
        static string WorkActivityParams(string[] a)
        {
            WorkActivityPeriod period = a.FirstOrDefault() == "current" ? WorkActivityPeriodManager.GetCurrentPeriod() : null;
            WorkActivityParam param = period == null ? WorkActivityParam.Default : period.Param;
            a = a.Skip(period == null ? 0 : 1).ToArray();
            foreach (string[] kv in a.Select(s => s.Split('=')))
            {
                var property = typeof(WorkActivityParam).GetProperty(kv[0]) ?? throw new ArgumentException("No parameter " + kv[0] + ".");
                property.SetValue(param, ParseValue(kv[1], property.PropertyType));
            }
            if (a.Length > 0 && period != null)
                period.Save();
            else if (a.Length > 0)
                WorkActivityParam.SaveDefault();
            return string.Join(Environment.NewLine, typeof(WorkActivityParam).GetProperties().Where(p => p.CanWrite)
                .Select(p => p.Name + "=" + Convert.ToString(p.GetValue(param), CultureInfo.InvariantCulture)));
        }

        /// <summary>Computes the results of a period and prints them per account.</summary>
        static string WorkActivityResults(string[] a)
        {
            int sequence = int.Parse(a[0]), year = int.Parse(a[1]);
            WorkActivityResultManager.ComputeAllPeriodResults(sequence, year);
            var table = new DataTable("tblWorkActivityPeriodResult");
            new DataManager().RunInDataContext(ctx => ctx.FillTable("SELECT * FROM tblWorkActivityPeriodResult WHERE PeriodSequence=@SEQ AND [Year]=@YR ORDER BY AccountID", table,
                CommandParam.Int("@SEQ", sequence), CommandParam.Int("@YR", year)));
            var ds = new DataSet("Results");
            ds.Tables.Add(table);
            return ToXml(ds);
        }

        /// <summary>The payout document of a period (period SEQ YEAR), of the debts to an account (debts YEAR ACCOUNT), or its refresh (refresh SEQ YEAR).</summary>
        static string WorkActivityPayout(string[] a)
        {
            if (a[0] == "refresh")
            {
                WorkActivityPeriod period = WorkActivityPeriodManager.GetPeriod(int.Parse(a[1]), int.Parse(a[2])) ?? throw new ArgumentException("No period " + a[1] + "/" + a[2] + ".");
                WorkActivityPeriodManager.RefreshInternalMoveForPeriod(period);
                return period.InternalDocNumber;
            }
            if (a[0] == "debts")
            {
                // The debtors pay; the user names the account that receives the debts.
                EntityInternalMove debts = WorkActivityPeriodManager.CreateInternalMoveForDebts(int.Parse(a[1]));
                debts.ProxyRecipients.AddSettlementAmount(int.Parse(a[2]), debts.TableInternalMove.colAmount.GetValue<decimal>(), false);
                return Saved(CheckValid(debts));
            }
            WorkActivityPeriod payout = WorkActivityPeriodManager.GetPeriod(int.Parse(a[1]), int.Parse(a[2])) ?? throw new ArgumentException("No period " + a[1] + "/" + a[2] + ".");
            EntityInternalMove move = WorkActivityPeriodManager.CreateInternalMoveForPeriod(payout.SequenceNumber, payout.Year);
            string id = Saved(CheckValid(move));
            // The period keeps the number of its payout document, which the refresh looks up.
            payout.InternalDocNumber = move.TableInternalMove.colDocNumber.GetValue<string>();
            payout.Save();
            return id;
        }

        /// <summary>Attaches a file to a risk report.</summary>
        static string RiskReportAttach(string[] a)
        {
            var entity = (EntityRiskReport)LoadEntity("EntityRiskReport", int.Parse(a[0]));
            entity.TableAttachments.InsertNewRow(Path.GetFileName(a[1]), a[1]);
            return Saved(CheckValid(entity));
        }

        /// <summary>The user's date interval of the economic period; FROM TO set it in the user's profile first.</summary>
        static string PeriodInterval(string[] a)
        {
            if (a.Length > 1)
            {
                EconomicalPeriodHelper.SaveDateInterval(Date(a[0]), Date(a[1]));
                FO.Users.User.Current.SaveProfile();
            }
            return Interval(EconomicalPeriodHelper.GetDateInterval());
        }

        static string Interval(FO.Gen.DateInterval interval)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd} {1:yyyy-MM-dd}", interval.DateFrom, interval.DateTo);
        }
    }
}
