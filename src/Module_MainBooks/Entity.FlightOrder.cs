/*
 * Defines the flight order entity, its table and its data manager: the entity loads, copies, saves
 * and deletes a single order row, the table declares the columns and holds defaults, totals and
 * validation, and the manager carries out the database work. On save the entity stamps audit
 * columns, folds flight times, recomputes totals and then hands itself to the manager. The manager
 * runs the save in one transaction, keeping the order's main book link consistent: it detaches a
 * changed link, writes the row, clears any other order linked to the same book record, then links
 * the new one. The entity reloads itself from the database afterwards, so values written by direct
 * SQL during the save reach the in-memory row.
 */
using System;
using System.Data;
using System.Data.Common;
using FO.Data;
using FO.Gen;
using FO.Settings;
using FO.Users;
using FO.Utility;

namespace FO.Module_MainBooks {

    // --- ENTITY FLIGHT ORDER ---
    public class EntityFlightOrder : FO.Data.EntityDataSet {

        /// <summary>
        /// One manager instance serves every load, save and delete issued through this entity.
        /// </summary>
        private readonly DataManagerFlightOrder _dm = new DataManagerFlightOrder();

        /// <summary>
        /// Reset to false after each successful save; nothing in this class reads it.
        /// </summary>
        public bool RewriteMainBookBillDocNumber { get; set; }

        /// <summary>
        /// The order table is the entity's only table, so every load and save works on that single
        /// table.
        /// </summary>
        public EntityFlightOrder() {
            TableOrder = new TableFlightOrder();
            Tables.Add(TableOrder);
        }

        public TableFlightOrder TableOrder { get; private set; }

        public override void NewEntity() {
            TableOrder.NewRecord();
        }

        /// <summary>
        /// OrderState and SecurityCode carry Copy = false, so after the general column copy the
        /// copy gets state 11 only when the source is in state 11. It gets a freshly generated code
        /// only when the source has a non-empty code, so two orders never share a code through
        /// copying.
        /// </summary>
        public override FO.Data.EntityDataSet CopyEntity() {
            EntityFlightOrder ds = new EntityFlightOrder();
            ds.NewEntity();
            ds.TableOrder.CopyFromEntityTable(this.TableOrder);
            if (TableOrder.colOrderState.GetValue<int>() == 11) {
                ds.TableOrder.colOrderState.Value = 11;
            }
            if (!string.IsNullOrEmpty(TableOrder.colSecurityCode.GetValue<string>())) {
                ds.TableOrder.colSecurityCode.Value = GenerateSecurityCode();
            }
            return ds;
        }

        /// <summary>
        /// Clear runs first so a failed or empty load does not leave the previous order's row
        /// behind.
        /// </summary>
        public override void LoadEntity(int id) {
            Clear();
            _dm.LoadOrder(this, id);
        }

        public void LoadEntityByFooId(int fooId) {
            Clear();
            _dm.LoadOrderByFooId(this, fooId);
        }

        /// <summary>
        /// The entity is loaded only when the lookup yields a nonzero ID; otherwise it stays
        /// cleared after Clear.
        /// </summary>
        public void LoadEntityByDocNum(string docNumber) {
            Clear();
            int orderId = _dm.GetOrderIdByDocNumber(docNumber);
            if (orderId != 0) {
                this.LoadEntity(orderId);
            }
        }

        /// <summary>
        /// The order matters: flight times are consolidated and totals computed before the write,
        /// so the saved row holds the derived values.
        /// </summary>
        public override void SaveEntity() {

            EntityDataTableStdColumns.SetAuditColumns(TableOrder, User.Current.UserName);
            TableOrder.ConsolidateFlightDateTimes();
            TableOrder.ComputeSums();

            TableOrder.colFooEditDate.Value = DataUtility.NormalizeForOleDb(DateTime.Now);

            // SaveOrder can update tblFlightOrder directly through SQL (detaching or linking a
            // main book record), so the row is reloaded by its ID afterwards to pick up those
            // changes.
            _dm.SaveOrder(this);
            RewriteMainBookBillDocNumber = false;
            LoadEntity(TableOrder.colFlightOrderID.GetValue<int>());
        }

        public override void DeleteEntity() {
            _dm.DeleteOrder(this);
        }

        public override void Validate() {
            TableOrder.Validate();
        }

        /// <summary>
        /// Vygeneruje bezpecnostni kod pro objednavku.
        /// </summary>
        public string GenerateSecurityCode() {
            // Each candidate is a random string of 8 to 15 characters as requested from
            // RandomStringGenerator.
            int minCodeLen = 8;
            int maxCodeLen = 15;
            DataManagerFlightOrder dm = new DataManagerFlightOrder();
            // The existence check covers the other orders, so the order's own code does not count.
            int orderId = TableOrder.colFlightOrderID.GetValue<int>();
            string code = RandomStringGenerator.Generate(minCodeLen, maxCodeLen);
            int safeCount = 0;
            // Candidates are drawn until SecurityCodeExists finds no other order holding the same
            // code, all inside one data context. Retries are capped: once safeCount passes 50 the
            // lambda returns and the latest candidate is handed back.
            dm.RunInDataContext(ctx => {
                while (DataManagerFlightOrder.SecurityCodeExists(ctx, orderId, code)) {
                    if (++safeCount > 50) {
                        return;
                    }
                    code = RandomStringGenerator.Generate(minCodeLen, maxCodeLen);
                }
            });
            return code;
        }

    }

    /// <summary>
    /// Tabulka objednavek letecke dopravy.
    /// </summary>
    public class TableFlightOrder : FO.Data.EntityDataTable {

        /// <summary>
        /// Holds one flight order per row; the entity uses only the first row created by NewRecord
        /// or by a load.
        /// </summary>
        public const string TABLE_NAME = "tblFlightOrder";

        /// <summary>
        /// Primary key, used by every load, update and main book query in the manager.
        /// </summary>
        public readonly EntityDataColumnAutoIncrement colFlightOrderID = new EntityDataColumnAutoIncrement("FlightOrderID");
        /// <summary>
        /// Columns marked Copy = false are the ones CopyEntity handles itself or that identify this
        /// particular record (document numbers, sync data, links), as opposed to order content.
        /// </summary>
        public readonly EntityDataColumn colOrderState = new EntityDataColumn("OrderState", typeof(int)) { DefaultValue = 0, Copy = false };
        public readonly EntityDataColumn colRecievedDate = new EntityDataColumn("RecievedDate", typeof(DateTime));
        public readonly EntityDataColumn colRequiredDate = new EntityDataColumn("RequiredDate", typeof(DateTime));
        public readonly EntityDataColumn colRequiredATD = new EntityDataColumn("RequiredATD", typeof(DateTime));
        public readonly EntityDataColumn colFlightDate = new EntityDataColumn("FlightDate", typeof(DateTime)) { Copy = false };
        public readonly EntityDataColumn colExpirationDate = new EntityDataColumn("ExpirationDate", typeof(DateTime));
        public readonly EntityDataColumn colATD = new EntityDataColumn("ATD", typeof(DateTime)) { Copy = false };
        public readonly EntityDataColumn colDocNumber = new EntityDataColumn("DocNumber", typeof(string)) { Copy = false };
        public readonly EntityDataColumn colExternalNumber = new EntityDataColumn("ExternalNumber", typeof(string)) { Copy = false };
        public readonly EntityDataColumn colBillDocNumber = new EntityDataColumn("BillDocNumber", typeof(string)) { Copy = false };
        public readonly EntityDataColumn colMediatorAccountID = new EntityDataColumn("MediatorAccountID", typeof(int));
        public readonly EntityDataColumn colOperatorAccountID = new EntityDataColumn("OperatorAccountID", typeof(int));
        public readonly EntityDataColumn colPilotAccountID = new EntityDataColumn("PilotAccountID", typeof(int));
        public readonly EntityDataColumn colAirplaneTypeID = new EntityDataColumn("AirplaneTypeID", typeof(int));
        public readonly EntityDataColumn colETE = new EntityDataColumn("ETE", typeof(int)) { DefaultValue = 0 };
        public readonly EntityDataColumn colATE = new EntityDataColumn("ATE", typeof(int)) { DefaultValue = 0 };
        public readonly EntityDataColumn colRequiredTakeoffPlace = new EntityDataColumn("RequiredTakeoffPlace", typeof(string));
        public readonly EntityDataColumn colRequiredLandingPlace = new EntityDataColumn("RequiredLandingPlace", typeof(string));
        public readonly EntityDataColumn colRequiredBriefing = new EntityDataColumn("RequiredBriefing", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colBriefingTime = new EntityDataColumn("BriefingTime", typeof(int)) { DefaultValue = 0 };
        public readonly EntityDataColumn colBriefingWithAirplane = new EntityDataColumn("BriefingWithAirplane", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colTotalPrice = new EntityDataColumn("TotalPrice", typeof(decimal)) { DefaultValue = 0 };
        /// <summary>
        /// Links the order to a main book record; SaveOrder compares it with the stored value to
        /// decide whether to detach the old record.
        /// </summary>
        public readonly EntityDataColumn colMainBookDocNumber = new EntityDataColumn("MainBookDocNumber", typeof(string)) { Copy = false };
        public readonly EntityDataColumn colOrderPartyName = new EntityDataColumn("OrderPartyName", typeof(string));
        public readonly EntityDataColumn colOrderPartyPhone = new EntityDataColumn("OrderPartyPhone", typeof(string));
        public readonly EntityDataColumn colOrderPartyEmail = new EntityDataColumn("OrderPartyEmail", typeof(string));
        public readonly EntityDataColumn colOrderPartyStreet = new EntityDataColumn("OrderPartyStreet", typeof(string));
        public readonly EntityDataColumn colOrderPartyCity = new EntityDataColumn("OrderPartyCity", typeof(string));
        public readonly EntityDataColumn colOrderPartyZip = new EntityDataColumn("OrderPartyZip", typeof(string));
        public readonly EntityDataColumn colHolderName = new EntityDataColumn("HolderName", typeof(string));
        public readonly EntityDataColumn colHolderPhone = new EntityDataColumn("HolderPhone", typeof(string));
        public readonly EntityDataColumn colHolderEmail = new EntityDataColumn("HolderEmail", typeof(string));
        public readonly EntityDataColumn colHolderStreet = new EntityDataColumn("HolderStreet", typeof(string));
        public readonly EntityDataColumn colHolderCity = new EntityDataColumn("HolderCity", typeof(string));
        public readonly EntityDataColumn colHolderZip = new EntityDataColumn("HolderZip", typeof(string));
        public readonly EntityDataColumn colNote = new EntityDataColumn("Note", typeof(string));
        public readonly EntityDataColumn colNoteInternal = new EntityDataColumn("NoteInternal", typeof(string));
        public readonly EntityDataColumn colMediatorFlightPrice = new EntityDataColumn("MediatorFlightPrice", typeof(decimal)) { DefaultValue = 0 };
        public readonly EntityDataColumn colMediatorBriefingPrice = new EntityDataColumn("MediatorBriefingPrice", typeof(decimal)) { DefaultValue = 0 };
        public readonly EntityDataColumn colMediatorOtherPrice = new EntityDataColumn("MediatorOtherPrice", typeof(decimal)) { DefaultValue = 0 };
        public readonly EntityDataColumn colMediatorTotalPrice = new EntityDataColumn("MediatorTotalPrice", typeof(decimal)) { DefaultValue = 0 };
        public readonly EntityDataColumn colOperatorFlightPrice = new EntityDataColumn("OperatorFlightPrice", typeof(decimal)) { DefaultValue = 0 };
        public readonly EntityDataColumn colOperatorBriefingPrice = new EntityDataColumn("OperatorBriefingPrice", typeof(decimal)) { DefaultValue = 0 };
        public readonly EntityDataColumn colOperatorOtherPrice = new EntityDataColumn("OperatorOtherPrice", typeof(decimal)) { DefaultValue = 0 };
        public readonly EntityDataColumn colOperatorTotalPrice = new EntityDataColumn("OperatorTotalPrice", typeof(decimal)) { DefaultValue = 0 };
        public readonly EntityDataColumn colCalendarID = new EntityDataColumn("CalendarID", typeof(int)) { Copy = false };
        public readonly EntityDataColumn colCreateAccountID = new EntityDataColumn("CreateAccountID", typeof(int)) { Copy = false };
        public readonly EntityDataColumn colLastEditAccountID = new EntityDataColumn("LastEditAccountID", typeof(int)) { Copy = false };
        /// <summary>
        /// Identifier on the Foo side; LoadEntityByFooId searches by it and DeleteOrder records it
        /// in tblFlightOrderDeleted.
        /// </summary>
        public readonly EntityDataColumn colFooID = new EntityDataColumn("FooID", typeof(int)) { Copy = false };
        public readonly EntityDataColumn colFooEditDate = new EntityDataColumn("FooEditDate", typeof(DateTime)) { Copy = false };
        public readonly EntityDataColumn colSyncDateToFoo = new EntityDataColumn("SyncDateToFoo", typeof(DateTime)) { Copy = false };
        public readonly EntityDataColumn colSyncDateFromFoo = new EntityDataColumn("SyncDateFromFoo", typeof(DateTime)) { Copy = false };
        public readonly EntityDataColumn colIsSynchronized = new EntityDataColumn("IsSynchronized", typeof(bool)) { DefaultValue = false, Copy = false };
        public readonly EntityDataColumn colIsPaid = new EntityDataColumn("IsPaid", typeof(bool)) { Copy = false };
        public readonly EntityDataColumn colAirplaneID = new EntityDataColumn("AirplaneID", typeof(int));
        public readonly EntityDataColumn colPriceListItemID = new EntityDataColumn("PriceListItemID", typeof(int));
        public readonly EntityDataColumn colSecurityCode = new EntityDataColumn("SecurityCode", typeof(string)) { Copy = false };

        /// <summary>
        /// The column array passed to AddRange sets the table's column order, and the audit columns
        /// and locking are added after it.
        /// </summary>
        public TableFlightOrder() {
            this.TableName = TABLE_NAME;
            EntityDataColumn[] colsMain = {
                colFlightOrderID, colOrderState, colRecievedDate,
                colRequiredDate, colRequiredATD, colFlightDate, colExpirationDate, colATD,
                colDocNumber, colExternalNumber, colBillDocNumber,
                colMediatorAccountID, colOperatorAccountID, colPilotAccountID,
                colAirplaneTypeID, colETE, colATE, colRequiredTakeoffPlace,
                colRequiredLandingPlace, colRequiredBriefing, colBriefingTime, colBriefingWithAirplane,
                colTotalPrice, colMainBookDocNumber, colOrderPartyName, colOrderPartyPhone,
                colOrderPartyEmail, colOrderPartyStreet, colOrderPartyCity, colOrderPartyZip,
                colHolderName, colHolderPhone, colHolderEmail, colHolderStreet, colHolderCity, colHolderZip,
                colNote, colNoteInternal, colCalendarID,
                colMediatorFlightPrice, colMediatorBriefingPrice, colMediatorOtherPrice, colMediatorTotalPrice,
                colOperatorFlightPrice, colOperatorBriefingPrice, colOperatorOtherPrice, colOperatorTotalPrice,
                colCreateAccountID, colLastEditAccountID,
                colFooID, colFooEditDate, colSyncDateToFoo, colSyncDateFromFoo, colIsSynchronized, colIsPaid,
                colAirplaneID, colPriceListItemID, colSecurityCode
            };
            Columns.AddRange(colsMain);
            // standardni audit sloupce
            EntityDataTableStdColumns.AddAuditColumns(this);
            // nastaveni zamceni radku
            SetLocking();
        }

        /// <summary>
        /// Builds a fresh row with defaults: state 10, the next document number from the flight
        /// order number line for the current economical year, received date set to today's
        /// ImplicitFlightDate and required date to the day after. Required departure time becomes
        /// 8:00, ETE is 60, expiry is 31 December of the period year, and takeoff and landing
        /// places come from common settings.
        /// </summary>
        public void NewRecord() {
            Clear();
            DataRow dtr = NewRow();
            dtr[colOrderState] = 10;
            dtr[colDocNumber] = Gen.DocNumberLineManagers.FlightOrdersNumLine.GetNextDocNumber(EconomicalPeriodManager.Current.Year);
            dtr[colRecievedDate] = ImplicitFlightDate.Date;
            dtr[colRequiredDate] = ImplicitFlightDate.Date.AddDays(1);
            dtr[colRequiredATD] = FlightTimeConsolidator.ConsolidateDateTime(8, 0, 0);
            dtr[colETE] = 60;
            dtr[colExpirationDate] = new DateTime(EconomicalPeriodManager.Current.Year, 12, 31);
            dtr[colRequiredTakeoffPlace] = CommonSettings.Instance.TakeoffPlace;
            dtr[colRequiredLandingPlace] = CommonSettings.Instance.LandingPlace;
            Rows.Add(dtr);
        }

        /// <summary>
        /// RequiredATD and ATD are each passed to FlightTimeConsolidator so their stored values are
        /// in the consolidated form also used by NewRecord for the default departure time.
        /// </summary>
        public void ConsolidateFlightDateTimes() {
            FlightTimeConsolidator.ConsolidateDateTime(colRequiredATD);
            FlightTimeConsolidator.ConsolidateDateTime(colATD);
        }

        /// <summary>
        /// Without a loaded row there is nothing to total, so the method returns and leaves the
        /// columns alone.
        /// </summary>
        public void ComputeSums() {

            if (!this.IsLoaded) {
                return;
            }

            // mediator total
            colMediatorTotalPrice.Value = (colMediatorFlightPrice.GetValue<decimal>() + colMediatorBriefingPrice.GetValue<decimal>() +
                                           colMediatorOtherPrice.GetValue<decimal>());

            // operator total
            colOperatorTotalPrice.Value = (colOperatorFlightPrice.GetValue<decimal>() + colOperatorBriefingPrice.GetValue<decimal>() +
                                           colOperatorOtherPrice.GetValue<decimal>());
        }

        /// <summary>
        /// Base checks run first; state 11 then adds three rules: a required date, a required
        /// departure time and a price list item must be set. A date equal to DateTime.MinValue or
        /// an item ID of 0 counts as unset, and the error is a message key placed on the column.
        /// </summary>
        public override void Validate() {
            base.Validate();
            if (colOrderState.GetValue<int>() == 11) {
                if (colRequiredDate.GetValue<DateTime>() == DateTime.MinValue) {
                    colRequiredDate.Error = "err_setRequiredFlightDate";
                }
                if (colRequiredATD.GetValue<DateTime>() == DateTime.MinValue) {
                    colRequiredATD.Error = "err_setRequiredATD";
                }
                if (colPriceListItemID.GetValue<int>() == 0) {
                    colPriceListItemID.Error = "err_setPriceListItemForOffer";
                }
            }
        }

    }

    public class DataManagerFlightOrder : FO.Data.DataManager {

        /// <summary>
        /// Loads one order by primary key; LoadOrders takes several IDs, and LoadOrderByFooId looks
        /// the row up by FooID instead.
        /// </summary>
        public void LoadOrder(EntityFlightOrder ds, int flightOrderId) {
            RunLoadEntityTablesSimple(ds.TableOrder, ds.TableOrder.colFlightOrderID, flightOrderId);
        }

        public void LoadOrders(EntityFlightOrder ds, params int[] ids) {
            RunLoadEntityTablesSimple(ds.TableOrder, ds.TableOrder.colFlightOrderID, ids);
        }

        public void LoadOrderByFooId(EntityFlightOrder ds, int fooId) {
            RunLoadEntityTablesSimple(ds.TableOrder, ds.TableOrder.colFooID, fooId);
        }

        /// <summary>
        /// Loads through the caller's context, so inside SaveOrder it reads the stored row within
        /// the same transaction; null means no row was found, for example for an order not yet
        /// saved.
        /// </summary>
        public EntityFlightOrder GetFlightOrder(FO.Data.DataContext ctx, int orderId) {
            EntityFlightOrder ds = new EntityFlightOrder();
            RunLoadEntityTables(ds.TableOrder, ds.TableOrder.colFlightOrderID, orderId, ctx);
            if (ds.IsLoaded) {
                return ds;
            }
            return null;
        }

        public void SaveOrder(EntityFlightOrder ds) {

            // nastaveni priznaku o nesynchronizovanosti
            ds.TableOrder.colIsSynchronized.Value = false;

            RunInDataContextTransaction(ctx => {

                // odpojeni knizni jednotky (pokud nebyla smazana)
                EntityFlightOrder dsOriginal = GetFlightOrder(ctx, ds.TableOrder.colFlightOrderID.GetValue<int>());
                // DisconnectMainBook reads MainBookDocNumber from the database, so it must run
                // before UpdateOrder overwrites the stored value with the new one. A new order has
                // no stored row and skips this step.
                if (dsOriginal != null && dsOriginal.TableOrder.colMainBookDocNumber.GetValue<string>() != ds.TableOrder.colMainBookDocNumber.GetValue<string>()) {
                    DisconnectMainBook(ds.TableOrder.colFlightOrderID.GetValue<int>(), ctx);
                }

                // ulozeni
                UpdateOrder(ds, ctx);

                // spojeni s knihou jednotek
                CheckAndDisconnectAnotherRecord(ctx, ds);
                // Linking happens last, after the order row is written and any other order holding
                // the same book record has been cleared.
                DataManagerMainBook.SetOrderFields(ctx, ds);

            });
        }

        /// <summary>
        /// Detaching comes before the row is deleted because DisconnectMainBook reads the stored
        /// MainBookDocNumber of this order.
        /// </summary>
        public void DeleteOrder(EntityFlightOrder ds) {
            RunInDataContextTransaction(ctx => {
                // odpojeni knizni jednotky
                DisconnectMainBook(ds.TableOrder.colFlightOrderID.GetValue<int>(), ctx);
                int fooId = ds.TableOrder.colFooID.GetValue<int>();
                // Only orders with a nonzero FooID are recorded in tblFlightOrderDeleted.
                if (fooId != 0) {
                    SaveDeleted(fooId, ctx);
                }
                // ulozeni
                ds.TableOrder.EntityRow.Delete();
                UpdateOrder(ds, ctx);
            });
        }

        /// <summary>
        /// Opens its own data context; the result is the FlightOrderID whose DocNumber matches, and
        /// callers treat 0 as not found.
        /// </summary>
        public int GetOrderIdByDocNumber(string docNumber) {
            int id = 0;
            this.RunInDataContext(ctx => {
                id = ctx.RunSqlGetScalar<int>("SELECT FlightOrderID FROM tblFlightOrder WHERE DocNumber=@NUM",
                                               CommandParam.String("@NUM", docNumber));
            });
            return id;
        }

        /// <summary>
        /// When the stored order has a main book number and that number resolves to a book and a
        /// nonzero record ID, the order fields on that book record are deleted first. The order's
        /// own link fields are cleared in every case, even when no book record is found.
        /// </summary>
        public static void DisconnectMainBook(int orderId, DataContext ctx) {
            // je nutne smazat i polozku v knizne (pokud existuje)
            string mainBookNumber = ctx.RunSqlGetScalar<string>("SELECT MainBookDocNumber FROM tblFlightOrder WHERE FlightOrderID=@ID",
                                                              CommandParam.Int("@ID", orderId));
            if (!string.IsNullOrEmpty(mainBookNumber)) {
                int recordId = 0;
                MainBookParam paramBook = EntityMainBookRecord.GetBookByDocNumber(mainBookNumber, out recordId);
                if (paramBook != null && recordId != 0) {
                    DataManagerMainBook.DeleteOrderFields(ctx, recordId, paramBook);
                }
            }
            DeleteMainBookFields(ctx, orderId);
        }

        /// <summary>
        /// Clears the main book number and bill number, returns the order to state 10 and marks it
        /// unsynchronized.
        /// </summary>
        public static void DeleteMainBookFields(DataContext ctx, int orderId) {
            ctx.RunSql("UPDATE tblFlightOrder SET MainBookDocNumber=NULL, BillDocNumber=NULL, OrderState=@STA, IsSynchronized=0 WHERE FlightOrderID=@OID",
                                               CommandParam.Int("@STA", 10),
                                               CommandParam.Int("@OID", orderId));
        }

        /// <summary>
        /// Copies the flight as recorded in the main book into the order: book number, flight date,
        /// ATD, first pilot, airplane, ATE and price, and moves the order to state 30. The order is
        /// found through the FlightOrderID held on the book record, and dates are normalized for
        /// OLE DB as in SaveEntity.
        /// </summary>
        public static void SetMainBookFields(DataContext ctx, EntityMainBookRecord dsBook) {
            int orderId = dsBook.TableMainBook.colFlightOrderID.GetValue<int>();
            ctx.RunSql("UPDATE tblFlightOrder SET MainBookDocNumber=@DN, FlightDate=@FLDT, ATD=@ATD, PilotAccountID=@PAID, " +
                                                "AirplaneID=@AID, ATE=@ATE, TotalPrice=@TPRC, OrderState=@STA, IsSynchronized=0 WHERE FlightOrderID=@FID",
                                               CommandParam.String("@DN", dsBook.TableMainBook.colNumber.GetValue<string>()),
                                               CommandParam.DateTime("@FLDT", DataUtility.NormalizeForOleDb(dsBook.TableMainBook.colFlightDate.GetValue<DateTime>())),
                                               CommandParam.DateTime("@ATD", DataUtility.NormalizeForOleDb(dsBook.TableMainBook.colATD.GetValue<DateTime>())),
                                               CommandParam.Int("@PAID", dsBook.TableMainBook.colPilot1AccountID.GetValue<int>()),
                                               CommandParam.Int("@AID", dsBook.TableMainBook.colAirplaneID.GetValue<int>()),
                                               CommandParam.Int("@ATE", dsBook.TableMainBook.colATE.GetValue<int>()),
                                               CommandParam.Currency("@TPRC", dsBook.TableMainBook.colPrice.GetValue<decimal>()),
                                               CommandParam.Int("@STA", 30),
                                               CommandParam.Int("@FID", orderId));
            // The bill number is overwritten only when the book record requests it; otherwise the
            // order keeps its current BillDocNumber.
            if (dsBook.RewriteOrderBillNumber) {
                ctx.RunSql("UPDATE tblFlightOrder SET BillDocNumber=@BDNUM WHERE FlightOrderID=@FID",
                                                   CommandParam.String("@BDNUM", dsBook.GetBillNumberForOrder()),
                                                   CommandParam.Int("@FID", orderId));
            }
        }

        /// <summary>
        /// Each lookup has a static form that runs inside the caller's context or transaction and
        /// an instance form that opens its own context.
        /// </summary>
        public static string GetOrderDocNum(DataContext ctx, int orderId) {
            return ctx.RunSqlGetScalar<string>("SELECT DocNumber FROM tblFlightOrder WHERE FlightOrderID=@ID",
                                               CommandParam.Int("@ID", orderId));
        }

        public string GetOrderDocNum(int orderId) {
            return RunInDataContextReturnValue(ctx => GetOrderDocNum(ctx, orderId));
        }

        public static string GetMainBookDocNumber(DataContext ctx, int orderId) {
            return ctx.RunSqlGetScalar<string>("SELECT MainBookDocNumber FROM tblFlightOrder WHERE FlightOrderID=@ID",
                                               CommandParam.Int("@ID", orderId));
        }

        public string GetMainBookDocNumber(int orderId) {
            return RunInDataContextReturnValue(ctx => GetMainBookDocNumber(ctx, orderId));
        }

        /// <summary>
        /// Writes the pending changes of the order table, insert, update or delete, on the
        /// transaction's connection.
        /// </summary>
        private void UpdateOrder(EntityFlightOrder ds, DataContext ctx) {
            UpdateEntityTable(ds.TableOrder, ds.TableOrder.colFlightOrderID, ctx.Conn, ctx.Trans);
        }

        private static void SaveDeleted(int fooId, DataContext ctx) {
            int id = ctx.RunSqlGetScalar<int>("SELECT FlightOrderID FROM tblFlightOrderDeleted WHERE FlightOrderID=@CID",
                                              CommandParam.Int("@CID", fooId));
            // The insert runs only when no row for this ID exists, so deleting the same order
            // twice adds no duplicate.
            if (id == 0) {
                DataCommandHelper.RunInsert(ctx, "tblFlightOrderDeleted", FieldParam.Int("FlightOrderID", fooId, false, false));
            }
        }

        /// <summary>
        /// A main book record can be linked to only one order: if the book table shows the record
        /// held by a different order, that order's link fields are cleared. An unknown book number,
        /// a record with no order, or one held by this order itself leaves everything as it is.
        /// </summary>
        private static void CheckAndDisconnectAnotherRecord(DataContext ctx, EntityFlightOrder dsOrder) {
            int recordId = 0;
            MainBookParam paramBook = EntityMainBookRecord.GetBookByDocNumber(dsOrder.TableOrder.colMainBookDocNumber.GetValue<string>(), out recordId);
            if (paramBook == null) {
                return;
            }
            // The book table name comes from the MainBookParam resolved from the order's main book
            // number.
            int idOfOrderUsingTheRecord = ctx.RunSqlGetScalar<int>(String.Format("SELECT FlightOrderID FROM {0} WHERE RecordID=@RID", paramBook.DbTable),
                                                                 CommandParam.Int("@RID", recordId));
            if (idOfOrderUsingTheRecord == 0 || idOfOrderUsingTheRecord == dsOrder.TableOrder.colFlightOrderID.GetValue<int>()) {
                return;
            }
            // zjistime, zda to je vubec objednavka - a nejaka jina
            DeleteMainBookFields(ctx, idOfOrderUsingTheRecord);
        }

        /// <summary>
        /// Clears the calendar link on every order pointing at the given calendar entry, leaving
        /// the orders themselves in place.
        /// </summary>
        public static void EraseCalendarReference(DataContext ctx, int calendarId) {
            ctx.RunSql("UPDATE tblFlightOrder SET CalendarID=NULL WHERE CalendarID=@CID",
                                               CommandParam.Int("@CID", calendarId));
        }

        /// <summary>
        /// The check looks at the other orders, so an order keeps its own code.
        /// </summary>
        public static bool SecurityCodeExists(DataContext ctx, int orderId, string code) {
            // Returns true when at least one other row holds the code, for example a count of 1
            // gives true and 0 gives false.
            int id = ctx.RunSqlGetScalar<int>("SELECT COUNT(*) FROM tblFlightOrder WHERE FlightOrderID<>@ID AND SecurityCode=@COD",
                                              CommandParam.Int("@ID", orderId), CommandParam.String("@COD", code));
            return id > 0;
        }

    }

}
