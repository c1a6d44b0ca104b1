using FO.Data;
using System;
using System.Data;
using System.Linq;
using FO.Module_MainBooks.Reports;

namespace FO.Module_MainBooks
{
    public class DataManagerTechnicalLogBook : DataManager
    {
        public void LoadEntity(EntityTechnicalLogBook ds, int id)
        {
            RunLoadEntityTablesSimple(ds.TableLogBook, ds.TableLogBook.colTechnicalLogBookID, id, ctx =>
            {
                ctx.LoadEntityTable(ds.TableLegs, ds.TableLegs.colTechnicalLogBookID, id);
                ctx.LoadEntityTable(ds.TableDefects, ds.TableDefects.colTechnicalLogBookID, id);
                LoadAllBookData(ctx, ds.TableLegs);
            });
        }

        public void SaveEntity(EntityTechnicalLogBook ds)
        {
            RunInDataContextTransaction(ctx =>
            {
                ds.DeleteRemovedLegsFlights(ctx);
                
                UpdateEntity(ds, ctx);
            });
        }

        public void DeleteEntity(EntityTechnicalLogBook ds, bool deleteRelatedFlights = false)
        {
            RunInDataContextTransaction(ctx =>
            {
                if (deleteRelatedFlights)
                {
                    ds.DeleteAllFlights(ctx);
                }
                
                ds.TableLogBook.EntityRow.Delete();
                UpdateEntity(ds, ctx);
            });
        }

        private void UpdateEntity(EntityTechnicalLogBook ds, DataContext ctx)
        {
            UpdateEntityTable(ds.TableLogBook, ds.TableLogBook.colTechnicalLogBookID, ctx.Conn, ctx.Trans);
            UpdateEntityTable(ds.TableLegs, ds.TableLegs.colTechnicalLogBookLegID, ctx.Conn, ctx.Trans);
            UpdateEntityTable(ds.TableDefects, ds.TableDefects.colTechnicalLogBookDefectID, ctx.Conn, ctx.Trans);
        }

        /// <summary>
        /// Copy or load MainBook (Engine etc.) data into corresponding fields in TLB.TableLeg
        /// </summary>
        private void LoadAllBookData(DataContext ctx, TableTechnicalLogBookLeg tblLegs)
        {
            foreach (var row in tblLegs.UndeletedRows())
            {
                TechnicalLogBookFooState tlbFooState = row.ConvertField<TechnicalLogBookFooState>(tblLegs.colFooState);
                if (tlbFooState == TechnicalLogBookFooState.Downloaded)
                {
                    CopyFooData(tblLegs, row);
                }
                else
                {
                    string bookCode = row.ConvertField<string>(tblLegs.colBook);
                    if (!string.IsNullOrEmpty(bookCode))
                    {
                        MainBookParam book = Module_Lists.AirplaneKindMainBook.FindByCode(bookCode).MainBookParam;
                        string bookNum = row.ConvertField<string>(tblLegs.colBookNumber);
                        LoadBookData(ctx, tblLegs, row, book, bookNum);
                    }
                }
            }
        }

        private void CopyFooData(TableTechnicalLogBookLeg tblLegs, DataRow row)
        {
            row[tblLegs.colPilot1Name] = Module_Lists.GlobalLists.AccountLookupList.TableList.GetFriendlyAccountName(row.ConvertField<int>(tblLegs.colFooPilot1AccountID));
            row[tblLegs.colPilot2Name] = Module_Lists.GlobalLists.AccountLookupList.TableList.GetFriendlyAccountName(row.ConvertField<int>(tblLegs.colFooPilot2AccountID));
            row[tblLegs.colTakeoffPlace] = row[tblLegs.colFooTakeoffPlace];
            row[tblLegs.colLandingPlace] = row[tblLegs.colFooLandingPlace];
            row[tblLegs.colATD] = row[tblLegs.colFooATD];
            row[tblLegs.colATA] = row[tblLegs.colFooATA];
            row[tblLegs.colATE] = row[tblLegs.colFooATE];
            row[tblLegs.colATDBlock] = row[tblLegs.colFooATDBlock];
            row[tblLegs.colATABlock] = row[tblLegs.colFooATABlock];
            row[tblLegs.colATEBlock] = row[tblLegs.colFooATEBlock];
        }

        private void LoadBookData(DataContext ctx, TableTechnicalLogBookLeg tblLegs, DataRow rowLeg, MainBookParam book, string bookNum)
        {
            var tbl = new DataTable();
            var selectCols = string.Join(", ", tblLegs.BookColumns.Select(c => c.ColumnName));
            var sql = string.Format("SELECT {0} FROM {1} WHERE DocNumber=@DN", selectCols, book.DbTable);
            ctx.FillTable(sql, tbl, FO.Data.CommandParam.String("@DN", bookNum));
            DataRow rBook = tbl.AsEnumerable().FirstOrDefault();
            if (rBook != null)
            {
                foreach (var col in tblLegs.BookColumns)
                {
                    rowLeg[col.ColumnName] = rBook[col.ColumnName];
                }
            }
        }

        public int GetTlbIdForBook(string bookNumber, out int legId)
        {
            var tbl = new DataTable();
            RunInDataContext(ctx =>
            {
                ctx.FillTable("SELECT TechnicalLogBookLegID, TechnicalLogBookID FROM tblTechnicalLogBookLeg WHERE BookNumber=@BN", tbl, FO.Data.CommandParam.String("@BN", bookNumber));
            });
            int tlbId = 0;
            legId = 0;
            if (tbl.Rows.Count > 0)
            {
                tlbId = tbl.Rows[0].ConvertField<int>("TechnicalLogBookID");
                legId = tbl.Rows[0].ConvertField<int>("TechnicalLogBookLegID");
            }
            return tlbId;
        }

        public int GetPrimaryTlbIdForBook(string bookNumber, out bool isPrimary)
        {
            var tbl = new DataTable();
            RunInDataContext(ctx =>
            {
                ctx.FillTable("SELECT TLB.TechnicalLogBookID, TLB.IsPrimary FROM tblTechnicalLogBookLeg TLBL INNER JOIN tblTechnicalLogBook TLB ON TLB.TechnicalLogBookID=TLBL.TechnicalLogBookID WHERE TLBL.BookNumber=@BN", tbl, FO.Data.CommandParam.String("@BN", bookNumber));
            });
            int tlbId = 0;
            isPrimary = false;
            if (tbl.Rows.Count > 0)
            {
                tlbId = tbl.Rows[0].ConvertField<int>("TechnicalLogBookID");
                isPrimary = tbl.Rows[0].ConvertField<bool>("IsPrimary");
            }
            return tlbId;
        }

        public string GetTlbDocNumForBook(string bookNumber)
        {
            string sql = "SELECT TLB.DocNumber FROM tblTechnicalLogBookLeg TLBL INNER JOIN tblTechnicalLogBook TLB ON TLB.TechnicalLogBookID = TLBL.TechnicalLogBookID WHERE TLBL.BookNumber=@BN";
            string docNum = string.Empty;
            RunInDataContext(ctx =>
            {
                docNum = ctx.RunSqlGetScalar<string>(sql, FO.Data.CommandParam.String("@BN", bookNumber));
            });
            return docNum;
        }

        public int GetTlbIdFromDocNum(string docNum)
        {
            int id = 0;
            RunInDataContext(ctx =>
            {
                id = ctx.RunSqlGetScalar<int>("SELECT TechnicalLogBookID FROM tblTechnicalLogBook WHERE DocNumber=@DN", FO.Data.CommandParam.String("@DN", docNum));
            });
            return id;
        }

        public void LoadFlightList(TlbFlightListTable tbl, params int[] tlbIds)
        {
            string sql =
            @"SELECT L.TechnicalLogBookID
            , L.TechnicalLogBookLegID
            , L.Book AS Book
            , L.BookNumber AS BookNumber
            , L.Note AS Note
            , T.AirplaneID AS AirplaneID
            , T.FlightDate AS FlightDate
            , L.FooTakeoffPlace AS TakeoffPlace
            , L.FooLandingPlace AS LandingPlace
            , L.FooTakeoffCount AS TakeoffCount
            , L.FooATD AS ATD
            , L.FooATA AS ATA
            , L.FooATE AS ATE
            , L.FooATDBlock AS ATDBlock
            , L.FooATABlock AS ATABlock
            , L.FooATEBlock AS ATEBlock
            , L.FooAcroTime AS AcroTime
            , L.FooNightTime AS NightTime
            , L.FooIFRTime AS IFRTime
            , L.FooPilot1AccountID AS Pilot1AccountID
            , L.FooPilot2AccountID AS Pilot2AccountID
            , L.FooTaskName AS TaskName
            , E.AirplaneID AS EngAirplaneID
            , E.FlightDate as EngFlightDate
            , E.TakeoffPlace AS EngTakeoffPlace
            , E.LandingPlace AS EngLandingPlace
            , E.TakeoffCount AS EngTakeoffCount
            , E.ATD AS EngATD
            , E.ATA AS EngATA
            , E.ATE AS EngATE
            , E.ATDBlock AS EngATDBlock
            , E.ATABlock AS EngATABlock
            , E.ATEBlock AS EngATEBlock
            , E.AcroTime AS EngAcroTime
            , E.NightTime AS EngNightTime
            , E.IFRTime AS EngIFRTime
            , E.Pilot1AccountID AS EngPilot1AccountID
            , E.Pilot2AccountID AS EngPilot2AccountID
            , E.TaskName AS EngTaskName
            , G.AirplaneID AS GldAirplaneID
            , G.FlightDate AS GldFlightDate
            , G.TakeoffPlace AS GldTakeoffPlace
            , G.LandingPlace AS GldLandingPlace
            , G.TakeoffCount AS GldTakeoffCount
            , G.ATD AS GldATD
            , G.ATA AS GldATA
            , G.ATE AS GldATE
            , G.ATDBlock AS GldATDBlock
            , G.ATABlock AS GldATABlock
            , G.ATEBlock AS GldATEBlock
            , G.AcroTime AS GldAcroTime
            , G.NightTime AS GldNightTime
            , G.IFRTime AS GldIFRTime
            , G.Pilot1AccountID AS GldPilot1AccountID
            , G.Pilot2AccountID AS GldPilot2AccountID
            , G.TaskName AS GldTaskName
            FROM ((tblTechnicalLogBookLeg L
                LEFT JOIN tblEngineBook E ON E.DocNumber = L.BookNumber)
                LEFT JOIN tblGliderBook G ON G.DocNumber = L.BookNumber)
                LEFT JOIN tblTechnicalLogBook T ON T.TechnicalLogBookID = L.TechnicalLogBookID";
            if (tlbIds != null && tlbIds.Length > 0)
            {
                sql += string.Format(" WHERE L.TechnicalLogBookID IN ({0})", string.Join(", ", tlbIds));
            }
            RunInDataContext(ctx =>
            {
                ctx.FillTable(sql, tbl);
            });
        }
    }
}
