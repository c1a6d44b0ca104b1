/*
 * Implements the stock commands of Program: each method takes parsed arguments or an XML file,
 * then loads or creates stock entities such as movements, places, supplies and excise records. It
 * saves them or queries them and returns a text summary or a report. The save paths share one
 * sequence: create the entity of the right kind, call NewEntity only when no id was given, fill
 * its row from XML, then run CheckValid and SaveEntity. Place changes refresh the shared
 * StockStructure.List, so the tree and consolidation see them. Text output uses invariant culture
 * with at most two decimals.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using DevExpress.XtraReports.UI;
using FO.Data;
using FO.Gen;
using FO.Module_Stores;
using FO.Module_Stores.Reports;

namespace FO
{
    /// <summary>STO: stock movements, places, balances, activity, tree and excise tax on fuel.</summary>
    public static partial class Program
    {
        /// <summary>A movement loaded with the kind stored in its row.</summary>
        static EntityStockMovement LoadMovement(int id)
        {
            // The concrete kind is known only after reading the row, so a probe of unknown kind is
            // loaded first just to read its kind code. Missing rows throw here.
            EntityStockMovement probe = EntityStockMovement.CreateStockMovement(StockMovementKind.StockUnknown);
            probe.LoadEntity(id);
            if (!probe.TableMovement.IsLoaded)
                throw new ArgumentException("No stock movement " + id + ".");
            // A second entity of the stored kind reloads the same id, so kind-specific behaviour
            // applies to the returned movement.
            EntityStockMovement move = EntityStockMovement.CreateStockMovement(StockMovementKind.GetKindByCode(probe.TableMovement.colMovementKindCode.GetValue<string>()));
            move.LoadEntity(id);
            return move;
        }

        /// <summary>A receipt (SP), issue (SV) or transfer (SR) from XML; an existing StockMovementID edits it.</summary>
        static string StockMove(string kindCode, string file)
        {
            XElement element = XDocument.Load(file).Root.Element(StockMovementTable.TABLE_NAME);
            // A missing or zero id means a new movement of kindCode; a positive id loads the
            // stored one, and kindCode is then not used.
            int id = (int?)element.Element("StockMovementID") ?? 0;
            EntityStockMovement move = id > 0 ? LoadMovement(id) : EntityStockMovement.CreateStockMovement(StockMovementKind.GetKindByCode(kindCode));
            // The check covers both paths, so an unrecognised code or a stored unknown kind is
            // rejected before any row is created.
            if (move.MovementKind == StockMovementKind.StockUnknown)
                throw new ArgumentException("Kind is SP, SV or SR.");
            // NewEntity runs only for new movements, after the kind check, so a rejected kind
            // leaves no new row behind.
            if (id <= 0)
                move.NewEntity();
            FillRow(move.TableMovement.EntityRow, element, move.TableMovement.colStockMovementID);
            int serialNumberId = (int?)element.Element("StockSupplySerialNumberID") ?? 0;
            if (serialNumberId > 0)
            {
                // The movement takes the chosen serial number's columns, as the form does; the file's own values stay.
                var supply = new EntityStockSupply();
                // The supply id comes from the row FillRow just filled, so the file must name the
                // supply for the serial lookup. If the serial is not found, the movement is saved
                // as filled.
                supply.LoadEntity(move.TableMovement.colStockSupplyID.GetValue<int>());
                StockSupplySerialNumberRow chosen = supply.TableSerialNumber.FindSerialNumber(serialNumberId);
                if (chosen != null)
                {
                    move.TableMovement.EntityRow.CopyFrom(chosen);
                    // The order matters: CopyFrom overwrites the row first, then the second
                    // FillRow puts the file's values back on top.
                    FillRow(move.TableMovement.EntityRow, element, move.TableMovement.colStockMovementID);
                }
            }
            // The total is computed only after every column is final, including any copied from
            // the serial number.
            move.ComputeTotalPrice();
            CheckValid(move).SaveEntity();
            // Returns the id and document number separated by a space, both read after SaveEntity.
            return move.TableMovement.colStockMovementID.GetValue<int>() + " " + move.TableMovement.colDocNumber.GetValue<string>();
        }

        static string StockMoveDelete(int id)
        {
            // Going through LoadMovement means the delete runs on an entity of the stored kind,
            // and an unknown id throws instead of deleting nothing.
            LoadMovement(id).DeleteEntity();
            return "deleted";
        }

        static EntityStockPlace LoadPlace(int id)
        {
            // The place kind is derived from the id; a null result means no such place.
            EntityStockPlace place = EntityStockPlace.CreateStockPlaceById(id);
            if (place == null)
                throw new ArgumentException("No stock place " + id + ".");
            place.LoadEntity(id);
            return place;
        }

        /// <summary>A place from XML (PlaceLevel 1 house, 2 department, 3 record place with opening amounts).</summary>
        static string StockPlaceSave(string file)
        {
            XElement root = XDocument.Load(file).Root;
            XElement element = root.Element(StockPlaceTable.TABLE_NAME);
            int id = (int?)element.Element("StockPlaceID") ?? 0;
            EntityStockPlace place;
            if (id > 0)
                place = LoadPlace(id);
            else
            {
                // A missing or unrecognised PlaceLevel yields null and falls back to a store
                // house, so level 0 creates a house.
                place = EntityStockPlace.CreateStockPlace(StockPlaceType.GetPlaceTypeByLevel((int?)element.Element("PlaceLevel") ?? 0) ?? StockPlaceType.StoreHouse);
                place.NewEntity();
            }
            FillRow(place.TableStockPlace.EntityRow, element, place.TableStockPlace.colStockPlaceID);
            // Each amount element adds a new row; existing amount rows are kept. A row matching
            // the supply, serial number, record-only flag and period of one already present aborts
            // the whole save before anything is stored.
            foreach (XElement amount in root.Elements(StockPlaceAmountTable.TABLE_NAME))
            {
                StockPlaceAmountRow row = place.AddNewRecordPlaceAmount();
                FillRow(row, amount, place.TableAmounts.colStockSupplyAmountID);
                if (place.TableAmounts.AmountExists(row.StockSupplyID, row.StockSupplySerialNumberID, row.IsRecordOnly, row.PeriodCode, row.StockSupplyAmountID))
                    throw new ApplicationException(Text("msg_placeAmountExists"));
            }
            // Totals are recomputed only when amounts were supplied, so a plain edit of the place
            // leaves them as loaded.
            if (root.Elements(StockPlaceAmountTable.TABLE_NAME).Any())
                place.TableAmounts.RecomputeAllTotalAmounts();
            CheckValid(place).SaveEntity();
            // Refreshes the cached structure so the tree and the list of record places include the
            // saved place.
            StockStructure.List.Refresh();
            return place.TableStockPlace.colStockPlaceID.GetValue<int>().ToString();
        }

        static string StockPlaceDelete(int id)
        {
            LoadPlace(id).DeleteEntity();
            return "deleted";
        }

        /// <summary>The balance rows of a place (a house or department sums its record places).</summary>
        static string StockBalances(int placeId)
        {
            var sb = new StringBuilder();
            // Rows are sorted by supply, then by period code, giving a stable listing whatever
            // order the table holds them in.
            foreach (StockPlaceAmountRow r in LoadPlace(placeId).TableAmounts.Rows.Cast<StockPlaceAmountRow>().OrderBy(r => r.StockSupplyID).ThenBy(r => r.PeriodCode))
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "supply {0} sn {1} {2}{3}: with tax {4:0.##}, without tax {5:0.##}",
                    r.StockSupplyID, r.StockSupplySerialNumberID, r.PeriodCode, r.IsRecordOnly ? " record-only" : "", r.AmountWithConsumTax, r.AmountWithoutConsumTax));
            return sb.ToString().TrimEnd();
        }

        /// <summary>Rebuilds the balances of one record place or of all.</summary>
        static string StockConsolidate(string[] a)
        {
            // A non-numeric place argument throws a FormatException before anything is
            // consolidated.
            if (a.Length > 0)
                StockPlaceConsolidator.ConsolidateStockPlace(int.Parse(a[0]));
            else
                StockPlaceConsolidator.ConsolidateAllPlaces();
            // After consolidating, prints the balances of the one place or of every record place,
            // each under a "place N" header.
            return string.Join(Environment.NewLine, (a.Length > 0 ? new[] { int.Parse(a[0]) } : StockStructure.List.GetAllRecordPlaces())
                .Select(p => "place " + p + Environment.NewLine + StockBalances(p)));
        }

        /// <summary>Per supply the opening balance at FROM, the movements to TO with running balances, the closing balance.</summary>
        static string StockActivity(int placeId, DateTime from, DateTime to)
        {
            // From and To must be set before LoadActivity, which loads the activity for that
            // range.
            var activity = new EntityStockPlaceActivity { From = from, To = to };
            activity.LoadActivity(placeId);
            var sb = new StringBuilder();
            foreach (StockSupplyActivityRow s in activity.TableStockSupply.Rows)
            {
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0} {1}: opening {2:0.##} / {3:0.##}", s.StockSupplyID, s.Name, s.AmountWithConsumTax, s.AmountWithoutConsumTax));
                // Movements hang off each supply through the SupplyToMovements relation. Each line
                // shows the movement amount and the running balances with and without tax after
                // it.
                foreach (StockPlaceActivityRow m in s.GetChildRows("SupplyToMovements"))
                    sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "  {0:yyyy-MM-dd} {1} {2} place {3}: {4:0.##}{5} -> {6:0.##} / {7:0.##}", m.DocDate, m.MovementKindCode, m.DocNumber,
                        m.StockPlaceID, m.Amount, m.IsConsumTax ? " tax" : "", m.StateWithConsumTax, m.StateWithoutConsumTax));
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "  closing {0:0.##} / {1:0.##}", s.AmountFinalWithConsumTax, s.AmountFinalWithoutConsumTax));
            }
            return sb.ToString().TrimEnd();
        }

        /// <summary>Houses, their departments and record places.</summary>
        static string StockTree()
        {
            // Walks the cached structure in three levels, house, department, record place, marking
            // primary places with an asterisk.
            StockStructureManager list = StockStructure.List;
            var sb = new StringBuilder();
            foreach (DataRowView h in list.StoreHouses)
            {
                var house = (StockPlaceRow)h.Row;
                sb.AppendLine(house.StockPlaceID + " " + house.Name + (house.IsPrimary ? " *" : ""));
                // A fresh view per house and per department keeps each level's filter separate
                // from the others.
                var departments = new DataView();
                list.SetStockDepartmentsView(departments, house.StockPlaceID);
                foreach (DataRowView d in departments)
                {
                    var department = (StockPlaceRow)d.Row;
                    sb.AppendLine("  " + department.StockPlaceID + " " + department.Name + (department.IsPrimary ? " *" : ""));
                    var places = new DataView();
                    list.SetStockRecordPlacesView(places, department.StockPlaceID);
                    foreach (DataRowView p in places)
                        sb.AppendLine("    " + ((StockPlaceRow)p.Row).StockPlaceID + " " + ((StockPlaceRow)p.Row).Name + (((StockPlaceRow)p.Row).IsPrimary ? " *" : ""));
                }
            }
            return sb.ToString().TrimEnd();
        }

        /// <summary>The quantity of a supply over all record places, or in one place (and serial number).</summary>
        static string StockAmount(string[] a)
        {
            var dm = new DataManagerStockSupply();
            int supply = int.Parse(a[0]);
            // With a place argument the query is by place, supply and an optional serial number,
            // which defaults to 0; without one it is the total period over all places. For
            // example, arguments "5 12" mean supply 5 in place 12 with serial number 0. The four
            // calls cover each combination of the tax and record-only flags.
            Func<bool, bool, decimal> amount = a.Length > 1
                ? (Func<bool, bool, decimal>)((tax, ro) => dm.GetStockSupplyAmountInPlace(int.Parse(a[1]), supply, a.Length > 2 ? int.Parse(a[2]) : 0, tax, ro))
                : (tax, ro) => dm.GetStockSupplyAmount(supply, TimePeriod.PeriodTotal.Code, tax, ro);
            return string.Format(CultureInfo.InvariantCulture, "with tax {0:0.##}, without tax {1:0.##}; with record-only {2:0.##}, {3:0.##}",
                amount(true, false), amount(false, false), amount(true, true), amount(false, true));
        }

        /// <summary>Generates the excise tax (formula A or B) of the supplies for FROM..TO, then lists it.</summary>
        static string ConsumTaxGenerate(string[] a)
        {
            // Starts from the default parameters and overwrites them: a[0] and a[1] are the dates,
            // a[2] names the formula, and a[3] is the supply id list.
            ConsumTaxParam prm = ConsumTaxParam.Default;
            prm.DateFrom = Date(a[0]);
            prm.DateTo = Date(a[1]);
            prm.ComputationType = (ConsumTaxComputationType)Enum.Parse(typeof(ConsumTaxComputationType), a[2]);
            prm.StockSupplyIDs.Clear();
            prm.StockSupplyIDs.AddRange(Ids(a[3]));
            // Flights are computed against the first listed supply, so an empty id list fails here
            // with an index error.
            prm.StockSupplyIDForFlightComputation = prm.StockSupplyIDs[0];
            prm.NonAerialWorkFlightTypes.Clear();
            // Every argument from the fifth on is a flight type treated as non-aerial work.
            prm.NonAerialWorkFlightTypes.AddRange(a.Skip(4));
            new ConsumTaxGenerator().Generate(prm);
            return ConsumTaxList();
        }

        /// <summary>The stored excise records with their movements.</summary>
        static string ConsumTaxList()
        {
            var ds = new EntityConsumTax();
            ds.LoadEntity(0);
            var sb = new StringBuilder();
            // The movement count per record counts movement rows carrying that record's supply id.
            foreach (ConsumTaxRow r in ds.TableConsumTax.Rows)
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "supply {0}: initial {1:0.##}, bought {2:0.##}, refueled {3:0.##} (aerial work {4:0.##}, other {5:0.##}), sold {6:0.##} + taxed {7:0.##}, final {8:0.##}; {9:0.##} x {10:0.##} = tax {11:0.##}; movements {12}",
                    r.StockSupplyID, r.InitialState, r.BoughtWithoutConsumTax, r.Refueled, r.RefueledAeiralWork, r.RefueledNoAerialWork, r.SoldWithoutConsumTax, r.SoldWithConsumTax, r.FinalState,
                    r.NoAerialWorkRecalc, r.ConsumTaxTariff, r.ConsumTaxAmount, ds.TableMovement.Rows.Cast<StockMovementRow>().Count(m => m.StockSupplyID == r.StockSupplyID)));
            return sb.ToString().TrimEnd();
        }

        /// <summary>report ReportConsumTaxMoveRecords YEAR SUPPLY FLIGHTSUPPLY [FLIGHTTYPE...]: the yearly excise ledger of a supply
        /// (flights of the types booked to FLIGHTSUPPLY).</summary>
        static XtraReport ConsumTaxLedger(string[] a)
        {
            // The arguments are, in order: year, supply, supply for the flight computation, then
            // the flight types from the fourth argument on.
            ConsumTaxParamMoveRecords prm = ConsumTaxParamMoveRecords.Default;
            prm.Year = int.Parse(a[0]);
            prm.StockSupplyID = int.Parse(a[1]);
            prm.StockSupplyIDForFlightComputation = int.Parse(a[2]);
            prm.NonAerialWorkFlightTypes.Clear();
            prm.NonAerialWorkFlightTypes.AddRange(a.Skip(3));
            return StockReportUtility.GetConsumTaxMoveRecordsReport(new ConsumTaxGenerator().GenerateMoveRecords(prm));
        }
    }
}
