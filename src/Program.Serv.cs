/*
 * Runs the service-order commands. Each handler takes the arguments that follow its command word,
 * loads the order through ServOrder by its numeric id, and changes work items, work records,
 * parts, notes, images or plan items through EntityServOrder methods. It then saves with
 * SaveEntity or one of the narrower SaveOnly methods and returns text. ServWorkItems and ServParts
 * build that text from the entity's tables after the change, so the output shows what the entity
 * holds once saved. The POHODA, store, calendar, engine-check and hours commands work through
 * their own managers instead of an order entity. Most numbers are printed with the invariant
 * culture, so the output does not change with the machine's locale.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using FO.Data;
using FO.Module_Serv;
using FO.Module_Serv.Reports;
using FO.POHODA;

namespace FO
{
    /// <summary>Commands of service orders, mechanics, service calendar and POHODA.</summary>
    public static partial class Program
    {
        /// <summary>
        /// Turns the id text into a loaded order. int.Parse throws FormatException on a non-number
        /// before any data is read, and the cast expects LoadEntity to return an EntityServOrder
        /// for this entity name.
        /// </summary>
        static EntityServOrder ServOrder(string id)
        {
            return (EntityServOrder)LoadEntity("EntityServOrder", int.Parse(id));
        }

        /// <summary>The order's state and price, then per work item its hours, price, executor, inspector and work records.</summary>
        static string ServWorkItems(EntityServOrder order)
        {
            var wi = order.TableWorkItems;
            var wr = order.TableWorkRecords;
            // The header line comes first. Casting the stored int to ServOrderState prints the
            // member's name, and an int with no matching member prints as the bare number. The
            // 0.## format drops trailing zeros, so a price of 1250.50 prints as 1250.5.
            var lines = new List<string> { string.Format(CultureInfo.InvariantCulture, "order {0} {1}: state {2}, price {3:0.##}",
                order.TableServOrder.colServOrderID.GetValue<int>(), order.TableServOrder.colDocNumber.GetValue<string>(),
                (ServOrderState)order.TableServOrder.colServOrderState.GetValue<int>(), order.TableServOrder.colTotalPrice.GetValue<decimal>()) };
            // Work records are matched to each item through the work item id column that both
            // tables carry. An item without records ends its line with an empty records field.
            foreach (DataRow r in wi.UndeletedRows())
            {
                int id = r.ConvertField<int>(wi.colServOrderWorkItemID);
                // Each record prints as id=hours. For example, record 12 with 1.50 hours gives
                // 12=1.5h, and 2.00 hours gives 2h.
                var records = wr.UndeletedRows().Where(w => w.ConvertField<int>(wr.colServOrderWorkItemID) == id)
                    .Select(w => string.Format(CultureInfo.InvariantCulture, "{0}={1:0.##}h", w[wr.colServOrderWorkRecordID], w[wr.colHours]));
                lines.Add(string.Format(CultureInfo.InvariantCulture, "work item {0} {1}: hours {2:0.##}, price {3:0.##}, executed by {4}, inspected by {5}, records {6}",
                    id, r[wi.colName], r[wi.colTotalHours], r[wi.colTotalPrice], r[wi.colExecutedByID], r[wi.colInspectedByID], string.Join(" ", records)));
            }
            // With no undeleted work items, only the header line is returned.
            return string.Join(Environment.NewLine, lines);
        }

        /// <summary>servorder ID plan | note TEXT | image WORKITEM FILE [NOTE]: adds a plan item (AddPlanItem, saved), a note (SaveOnlyNotes) or a work item's image (SaveOnlyWorkItemImages).</summary>
        static string ServOrderCommand(string[] a)
        {
            // The order is loaded before the branch is chosen. Each branch then calls its own load
            // and save pair, so the image and note forms write only their own table.
            EntityServOrder order = ServOrder(a[0]);
            if (a[1] == "image")
            {
                order.LoadEntityForWork(int.Parse(a[0]));
                // AddWorkItemImage returns null when the work item id is not on the order, and
                // that becomes an ArgumentException before anything is saved. The image note is
                // optional and is passed as null when only four arguments are given. new Bitmap
                // throws if the file is missing or is not an image.
                if (order.AddWorkItemImage(int.Parse(a[2]), ServLogin.GetUserOrWorkerName(), a.Length > 4 ? a[4] : null, new System.Drawing.Bitmap(a[3])) == null)
                    throw new ArgumentException("No work item " + a[2] + " on order " + a[0] + ".");
                order.SaveOnlyWorkItemImages();
                // Every row of the images table is listed, not only the one just added.
                return string.Join(Environment.NewLine, order.TableWorkItemImages.AsEnumerable().Select(r => "image " + r[order.TableWorkItemImages.colImgName] + ": " + r[order.TableWorkItemImages.colNote]));
            }
            if (a[1] == "note")
            {
                order.LoadNotes(int.Parse(a[0]));
                // AddNewNote returns the new row, and the third argument is written into its note
                // column before SaveOnlyNotes. The count printed afterwards covers all note rows.
                order.AddNewNote()[order.TableNotes.colNote] = a[2];
                order.SaveOnlyNotes();
                return order.TableNotes.Rows.Count + " notes";
            }
            // Any second argument other than image or note reaches this point, plan included, and
            // adds a plan item. The start and end are read from the new row before SaveEntity, so
            // the printed range is the one AddPlanItem filled in.
            DataRow plan = order.AddPlanItem();
            string text = string.Format(CultureInfo.InvariantCulture, "plan item {0:yyyy-MM-dd HH:mm} - {1:yyyy-MM-dd HH:mm}", plan[order.TablePlanItems.colStartDate], plan[order.TablePlanItems.colEndDate]);
            order.SaveEntity();
            return text;
        }

        /// <summary>servwork ORDER WORKITEM WORKER FROM TO [complete] [checked] [na] [item=JOBCARDITEM...] [note=TEXT] | servwork ORDER move RECORD WORKITEM [ORDER2] | servwork ORDER delete RECORD
        /// | servwork ORDER item PIN NAME [critical]: a mechanic logged in by PIN adds a work item (AddWorkItemFromWorker), saved.</summary>
        static string ServWorkCommand(string[] a)
        {
            // Every form needs a valid order id, because the entity is loaded before the
            // subcommand is examined.
            EntityServOrder order = ServOrder(a[0]);
            if (a[1] == "item")
            {
                // The item form logs a worker in by PIN, so that AddWorkItemFromWorker can take
                // the account id from the shared CurrentWorker. The logout after saving clears
                // that shared login again.
                if (!Users.WorkerLogin.Login(a[2]))
                    throw new ApplicationException("No service worker has this PIN.");
                // a.Contains compares every argument, so the word critical anywhere in the list,
                // even as the item's name, marks the item critical.
                order.AddWorkItemFromWorker(a[3], Users.WorkerLogin.CurrentWorker.AccountID, a.Contains("critical"));
                order.SaveEntity();
                Users.WorkerLogin.Logout();
                return ServWorkItems(order);
            }
            if (a[1] == "move" || a[1] == "delete")
            {
                // The record is looked up by the id in the third argument among this order's
                // undeleted work records. A record that belongs to another order is not found and
                // raises the ArgumentException.
                DataRow row = order.TableWorkRecords.UndeletedRows().FirstOrDefault(r => r.ConvertField<int>(order.TableWorkRecords.colServOrderWorkRecordID) == int.Parse(a[2]));
                if (row == null)
                    throw new ArgumentException("No work record " + a[2] + " on order " + a[0] + ".");
                // For a move, the target order is the fifth argument or, when that is missing,
                // this order's own id. ChangeWorkRecordWorkItem returns false when it refuses the
                // move.
                if (a[1] == "delete")
                    order.DeleteWorkRecord(row);
                else if (!order.ChangeWorkRecordWorkItem(row, int.Parse(a[3]), a.Length > 4 ? int.Parse(a[4]) : int.Parse(a[0])))
                    throw new ApplicationException("The work record cannot move: a job card is linked.");
                // This save covers a delete, a move inside the order, and a fifth argument that
                // names this same order. For example, "servwork 7 move 30 4 7" saves order 7 once
                // here.
                if (a.Length < 5 || a[4] == a[0])
                    order.SaveEntity(); // a move to another order saves both orders itself
                return ServWorkItems(order);
            }
            // In the plain form, a[1] is the work item id and a[2] the worker id. Date parses FROM
            // and TO, and the hours come from ServWorkTimeComputer.ComputeWorkTime called with
            // those two times and true.
            DateTime from = Date(a[3]), to = Date(a[4]);
            var wr = new ServOrderWorkRecord
            {
                OrderID = int.Parse(a[0]), WorkItemID = int.Parse(a[1]), WorkerID = int.Parse(a[2]), TimeFrom = from, TimeTo = to,
                Hours = ServWorkTimeComputer.ComputeWorkTime(from, to, true),
                IsComplete = a.Contains("complete"), IsChecked = a.Contains("checked"), IsNA = a.Contains("na"),
                Note = a.FirstOrDefault(x => x.StartsWith("note="))?.Substring(5),
            };
            // The work item must exist on the order before anything is saved, and its job card id
            // is copied onto the new record.
            DataRow item = order.TableWorkItems.UndeletedRows().FirstOrDefault(r => r.ConvertField<int>(order.TableWorkItems.colServOrderWorkItemID) == wr.WorkItemID);
            if (item == null)
                throw new ArgumentException("No work item " + a[1] + " on order " + a[0] + ".");
            wr.JobCardID = item.ConvertField<int>(order.TableWorkItems.colJobCardID);
            // Each item=N argument adds one job card item that carries the record's note. For
            // example, item=3 item=5 adds items 3 and 5.
            foreach (string jc in a.Where(x => x.StartsWith("item=")))
                wr.JobCardItems.Add(new JobCardWorkRecordItem { JobCardItemID = int.Parse(jc.Substring(5)), Note = wr.Note });
            order.SaveWorkRecord(wr);
            order.SaveEntity();
            return ServWorkItems(order);
        }

        /// <summary>servjobcard ORDER WORKITEM: the job card of the work item with the progress of its items.</summary>
        static string ServJobCardCommand(string[] a)
        {
            // An empty JobCardWorkRecordItem array and true are passed. The call returns null when
            // the work item has no job card.
            EntityServJobCard card = ServOrder(a[0]).GetWorkItemJobCardWithProgress(int.Parse(a[1]), new JobCardWorkRecordItem[0], true);
            if (card == null)
                throw new ApplicationException("The work item has no job card.");
            var t = card.TableItems;
            // One line per job card item: executor, inspector with the inspection count, the n/a
            // flag, the number of records and the record note.
            return string.Join(Environment.NewLine, t.AsEnumerable().Select(r => string.Format(CultureInfo.InvariantCulture, "{0} {1}: executed by {2}, inspected by {3} ({4}x), n/a {5}, records {6}, notes {7}",
                r[t.colServJobCardItemID], r[t.colName], r[t.colExecutedWorkerID], r[t.colInspectedWorkerID], r[t.colInspectedCount], r[t.colIsNA], r[t.colWorkRecordCount], r[t.colWRNote])));
        }

        /// <summary>servpart ORDER WORKITEM NAME AMOUNT UNITPRICE [UNIT] [STOCKID [STOREID]]: a part from the FO store or, with ServUseExternalSystem, a POHODA issue slip.</summary>
        static string ServPartCommand(string[] a)
        {
            EntityServOrder order = ServOrder(a[0]);
            // Both numbers are parsed with the invariant culture, which accepts a comma as a group
            // separator. So 2.5 gives 2.5, but 2,5 gives 25.
            decimal amount = decimal.Parse(a[3], CultureInfo.InvariantCulture), price = decimal.Parse(a[4], CultureInfo.InvariantCulture);
            // The total comes from ServPartPriceComputer. The unit defaults to ks without a sixth
            // argument, and the seventh and eighth arguments become ExtID and ExtStoreID, which
            // stay null when absent.
            var part = new PartItem
            {
                OrderID = int.Parse(a[0]), WorkItemID = int.Parse(a[1]), Name = a[2], Amount = amount, UnitPrice = price,
                TotalPrice = ServPartPriceComputer.ComputePartPrice(amount, price), Unit = a.Length > 5 ? a[5] : "ks", UseTime = DateTime.Now,
                ExtID = a.Length > 6 ? int.Parse(a[6]) : (int?)null, ExtStoreID = a.Length > 7 ? int.Parse(a[7]) : (int?)null,
            };
            // The work item is checked before SavePartItem, so a wrong id fails without changing
            // the order.
            if (!order.TableWorkItems.UndeletedRows().Any(r => r.ConvertField<int>(order.TableWorkItems.colServOrderWorkItemID) == part.WorkItemID))
                throw new ArgumentException("No work item " + a[1] + " on order " + a[0] + ".");
            order.SavePartItem(part);
            order.SaveEntity();
            return ServParts(order);
        }

        /// <summary>
        /// One line per undeleted part with amount, unit, unit price, total and issue slip number,
        /// followed by the order's total price as read after the save.
        /// </summary>
        static string ServParts(EntityServOrder order)
        {
            var t = order.TableParts;
            return string.Join(Environment.NewLine, t.UndeletedRows().Select(r => string.Format(CultureInfo.InvariantCulture, "part {0}: {1} {2:0.##} {3} x {4:0.##} = {5:0.##}, slip {6}",
                r[t.colServOrderPartID], r[t.colName], r[t.colAmount], r[t.colUnit], r[t.colUnitPrice], r[t.colTotalPrice], r[t.colExtIssueDocNum]))
                .Concat(new[] { string.Format(CultureInfo.InvariantCulture, "order price {0:0.##}", order.TableServOrder.colTotalPrice.GetValue<decimal>()) }));
        }

        /// <summary>servissue ORDER workitems|documents|parts: one POHODA issue slip of the order's rows; prints its number.</summary>
        static string ServIssueCommand(string[] a)
        {
            // Each kind passes a different set of rows. Any second argument other than workitems
            // or documents issues the parts.
            EntityServOrder order = ServOrder(a[0]);
            string number;
            if (a[1] == "workitems")
                number = order.CreateExternalWorkItemIssueSlip(order.TableWorkItems.UndeletedRows());
            else if (a[1] == "documents")
            {
                // The external documents table is loaded first, because its rows are the input to
                // the slip.
                order.LoadExternalDocuments();
                number = order.CreateExternalDocumentsIssueSlip(order.TableExternalDocs.UndeletedRows());
            }
            else
            {
                // Only the parts branch saves the order after creating the slip. The parts are
                // handed over as a list materialised by ToList.
                number = order.CreatePartItemsIssueSlip(order.TableParts.UndeletedRows().ToList());
                order.SaveEntity();
            }
            // A null or empty number counts as failure, so no slip number is ever printed in that
            // case.
            if (string.IsNullOrEmpty(number))
                throw new ApplicationException("POHODA made no issue slip.");
            return "issue slip " + number;
        }

        /// <summary>servtopohoda ORDER [NUMBERSERIES]: sends the order to POHODA as a contract.</summary>
        static string ServToPohodaCommand(string[] a)
        {
            EntityServOrder order = ServOrder(a[0]);
            // The number series is passed as null when it is absent. On success, the contract
            // number and POHODA id are read back from the order row.
            if (!order.SendToPohoda(a.Length > 1 ? a[1] : null))
                throw new ApplicationException("POHODA refused the contract.");
            return string.Format("contract {0} (POHODA id {1})", order.TableServOrder.colExternalDocNumber.GetValue<string>(), order.TableServOrder.colExternalID.GetValue<int>());
        }

        /// <summary>pohodacontracts [NUMBER...]: lists the POHODA contracts not yet imported; with numbers, imports those as orders.</summary>
        static string PohodaContractsCommand(string[] a)
        {
            // GetExternalNumbers supplies the numbers already held by orders, and LoadContracts
            // receives them. The rows are read by the column names Cislo, SText and Firma.
            TablePohodaZak zak = ZAK.LoadContracts(new DataManagerServOrder().GetExternalNumbers());
            if (a.Length == 0)
                return string.Join(Environment.NewLine, zak.AsEnumerable().Select(r => string.Format("{0}: {1}, {2}", r["Cislo"], r["SText"], r["Firma"])));
            // Every requested number is checked before anything is imported, so one unknown number
            // stops the whole import and nothing is imported.
            foreach (string n in a)
                if (!zak.AsEnumerable().Any(r => r.ConvertField<string>("Cislo") == n))
                    throw new ArgumentException("No POHODA contract " + n + " to import.");
            // SetCheckedRows marks the requested rows, and ImportOrdersFromPohoda is given the
            // whole table.
            zak.SetCheckedRows(zak.AsEnumerable().Where(r => a.Contains(r.ConvertField<string>("Cislo"))));
            DataManagerServOrder.ImportOrdersFromPohoda(zak);
            return "imported " + a.Length;
        }

        /// <summary>servexternal ORDER: the POHODA documents (bank, cash, invoices) of the order's contract.</summary>
        static string ServExternalCommand(string[] a)
        {
            EntityServOrder order = ServOrder(a[0]);
            order.LoadExternalDocuments();
            var t = order.TableExternalDocs;
            // PhDocType.GetName turns the stored DocType integer into its name. The other values
            // are read by column name.
            return string.Join(Environment.NewLine, t.AsEnumerable().Select(r => string.Format(CultureInfo.InvariantCulture, "{0} {1} {2:yyyy-MM-dd}: {3}, {4:0.##}",
                PhDocType.GetName(r.ConvertField<int>("DocType")), r["ExternalDocNumber"], r["Date"], r["Subject"], r["Price"])));
        }

        /// <summary>servstore [STORE | sn PART]: the stores, the parts of a store (0: all) or the serial numbers of a part, from FO or POHODA.</summary>
        static string ServStoreCommand(string[] a)
        {
            // Without arguments the stores are listed. A first argument that is neither sn nor a
            // number makes int.Parse throw FormatException.
            if (a.Length == 0)
                return string.Join(Environment.NewLine, StoreMod.SM.GetStores().Select(s => string.Format("store {0} {1}: {2}", s.ID, s.IDS, s.Description)));
            if (a[0] == "sn")
                return string.Join(Environment.NewLine, StoreMod.SM.GetStockPartSNs(int.Parse(a[1])).Select(s => string.Format(CultureInfo.InvariantCulture, "sn {0} {1}: {2:0.##}", s.ID, s.SN, s.Amount)));
            return string.Join(Environment.NewLine, StoreMod.SM.GetStockParts(int.Parse(a[0])).Select(p => string.Format(CultureInfo.InvariantCulture, "part {0} {1} in {2}: {3:0.##} {4} at {5:0.##}, {6}",
                p.ID, p.Name, p.PlaceName, p.Amount, p.Unit, p.UnitPrice, p.StockSnType)));
        }

        /// <summary>servengcheck ORDER [FIELD=VALUE...]: sets and prints the engine-run check of an order.</summary>
        static string ServEngCheckCommand(string[] a)
        {
            var dm = new DataManagerServOrder();
            int id = int.Parse(a[0]);
            EngCheck check = dm.GetEngCheck(id);
            // GetEngCheck returns null for an order id it does not know.
            if (check == null)
                throw new ArgumentException("No service order " + id + ".");
            if (a.Length > 1)
            {
                foreach (string pair in a.Skip(1))
                {
                    // Splitting with a limit of 2 keeps further equals signs in the value, so
                    // note=a=b sets note to a=b. An argument without = yields one part and is
                    // refused.
                    string[] kv = pair.Split(new[] { '=' }, 2);
                    if (kv.Length < 2 || !EngCheck.FIELD_NAMES.Contains(kv[0]))
                        throw new ArgumentException("No engine check field " + kv[0] + ".");
                    check.SetFieldValue(kv[0], kv[1]);
                }
                // All pairs are applied first and written once. The check is then read again, so
                // the printed values are the stored ones rather than the parsed input.
                dm.UpdateEngCheck(id, check);
                check = dm.GetEngCheck(id);
            }
            // Fields print in FIELD_NAMES order as field=value.
            return string.Join(Environment.NewLine, EngCheck.FIELD_NAMES.Select(f => f + "=" + check.GetFieldValue(f)));
        }

        /// <summary>servhours WORKER FROM TO | servhours WORKER YEAR MONTH: hours of a mechanic per day with the records.</summary>
        static string ServHoursCommand(string[] a)
        {
            var report = new EntityServWorkerReport();
            // The month form is chosen by the shape of the arguments: a four-character year and a
            // month of one or two characters. A full date is longer than four characters and takes
            // the range form.
            if (a[1].Length == 4 && a[2].Length <= 2)
                report.LoadMonthReport(int.Parse(a[0]), int.Parse(a[1]), int.Parse(a[2]));
            else
                report.LoadReport(int.Parse(a[0]), Date(a[1]), Date(a[2]));
            var d = report.TableDetail;
            // The days come from the sum table when it has rows. Otherwise they are the distinct
            // dates of the detail rows' end times.
            var days = report.TableSum.Rows.Count > 0 ? report.TableSum.AsEnumerable().Select(r => r.ConvertField<DateTime>(report.TableSum.colDate))
                : d.AsEnumerable().Select(r => r.ConvertField<DateTime>(d.colTimeTo).Date).Distinct();
            // Days with zero hours are dropped. All day totals come first, followed by every
            // detail line indented by two spaces.
            return string.Join(Environment.NewLine, days.Where(day => d.GetHoursForDate(day) != 0).Select(day => string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd}: {1:0.##} h", day, d.GetHoursForDate(day)))
                .Concat(d.AsEnumerable().Select(r => string.Format(CultureInfo.InvariantCulture, "  {0:yyyy-MM-dd HH:mm}-{1:HH:mm} {2:0.##} h {3} {4} / {5}", r[d.colTimeFrom], r[d.colTimeTo], r[d.colHours], r[d.colRegistration], r[d.colServOrderName], r[d.colWorkItemName]))));
        }

        /// <summary>servcalendar FROM TO [orders|events|aggregates...] | servcalendar drag|resize order|plan|event ID [PLANITEM] FROM TO [RESOURCE]: the calendar's appointments; moves one.</summary>
        static string ServCalendarCommand(string[] a)
        {
            var dm = new DataManagerServCalendar();
            if (a[0] == "drag" || a[0] == "resize")
            {
                // A plan item carries its plan item id after the id, which shifts the dates by one
                // position. For example, "drag plan 12 3 FROM TO 2" reads FROM at a[4], TO at a[5]
                // and resource 2 at a[6]. Only drag reads a resource; resize passes none.
                bool drag = a[0] == "drag", plan = a[1] == "plan";
                int id = int.Parse(a[2]), p = plan ? 4 : 3;
                DateTime from = Date(a[p]), to = Date(a[p + 1]);
                int resource = drag ? int.Parse(a[p + 2]) : 0;
                // Orders are moved by setting the DatePlannedStart and DatePlannedFinish fields.
                if (a[1] == "order" && drag) dm.DragServOrder(id, from, to, resource, "DatePlannedStart", "DatePlannedFinish");
                else if (a[1] == "order") dm.ResizeServOrder(id, from, to, "DatePlannedStart", "DatePlannedFinish");
                else if (plan && drag) dm.DragServPlanItem(id, int.Parse(a[3]), from, to, resource);
                else if (plan) dm.ResizeServPlanItem(id, int.Parse(a[3]), from, to);
                else if (drag) dm.DragServEvent(id, from, to, resource);
                else dm.ResizeServEvent(id, from, to);
                return "moved";
            }
            // The storage is the shared ServCalendarDataStorage.Instance. The filter set here is
            // not reset afterwards.
            var storage = ServCalendarDataStorage.Instance;
            // A filter is installed only when kinds follow FROM and TO, and a kind not named is
            // turned off. For example, "FROM TO orders" sets Events and Aggregates to false.
            if (a.Length > 2)
                storage.GetFilterProc = () => new Data.Filtering.ServCalendarFilter { ServOrders = a.Contains("orders"), Events = a.Contains("events"), Aggregates = a.Contains("aggregates") };
            // Appointments are sorted by start, and the dependency lines follow as parent ->
            // dependent.
            return string.Join(Environment.NewLine, storage.Storage.GetAppointments(Date(a[0]), Date(a[1])).OrderBy(p => p.Start).Select(p => string.Format(CultureInfo.InvariantCulture,
                "{0:yyyy-MM-dd HH:mm} - {1:yyyy-MM-dd HH:mm} label {2}: {3}; workers {4}; responsible {5}", p.Start, p.End, p.LabelKey, p.Subject,
                string.Join(", ", storage.GetWorkerNames(p)), storage.GetRespWorkers(p)))
                .Concat(storage.Storage.AppointmentDependencies.Items.Select(d => string.Format("dependency {0} -> {1}", d.ParentId, d.DependentId))));
        }

        /// <summary>servmr REQUIREMENT: a new order filled from a CAMO maintenance requirement (airplane and its hours, work items
        /// from its items and future items with job cards and the airplane's prices), saved.</summary>
        static string ServFromRequirementCommand(string[] a)
        {
            // A new entity is created and filled from the requirement loaded by id, and CheckValid
            // is applied before SaveEntity. The header shows the registration, type, handover
            // hours and take-offs that the requirement filled in.
            var order = new EntityServOrder();
            order.NewEntity();
            order.GetMaintenanceRequirement((Module_Camo.EntityMaintenanceRequirement)LoadEntity("EntityMaintenanceRequirement", int.Parse(a[0])));
            CheckValid(order).SaveEntity();
            return string.Format("{0} {1}, hours {2}, take-offs {3}", order.TableServOrder.colRegistration.Value, order.TableServOrder.colAirplaneTypeSpec.Value,
                order.TableServOrder.colHandoverHours.Value, order.TableServOrder.colHandoverTOs.Value) + Environment.NewLine + ServWorkItems(order);
        }

        /// <summary>report ReportServOrderTakeover ORDER: the takeover protocol of an order.</summary>
        static DevExpress.XtraReports.UI.XtraReport TakeoverReport(string[] a)
        {
            // The loaded order entity becomes the report's data source, and nothing is saved.
            return new ReportServOrderTakeover { DataSource = ServOrder(a[0]) };
        }
    }
}
