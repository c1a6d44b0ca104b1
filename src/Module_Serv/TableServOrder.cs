/*
 * Defines the data table that holds service orders, one row per order, with its header, customer
 * address, dates, handover and takeover data, aircraft fields, and engine check readings. The
 * constructor registers every column field, adds the audit columns and then calls SetLocking.
 * NewRecord adds a row, gives it the next document number and fills the two engine parameter names
 * from CommonSettings. SaveDefaultParamsName writes those names back to the settings. The other
 * members build display text from a row, fill aircraft data from a maintenance requirement, and
 * report changed columns through a helper.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.ComponentModel;
using FO.Data;
using FO.Module_Camo;
using FO.Module_Accounts;
using FO.Module_Lists;
using FO.Gen;
using FO.Settings;

namespace FO.Module_Serv
{
    /// <summary>
    /// Derives from EntityDataTable and implements IChangedColumns. Each public column field below
    /// is added to the table only through the array in the constructor, so a new field must also be
    /// listed there.
    /// </summary>
    public class TableServOrder : EntityDataTable, IChangedColumns
    {
        public const string TABLE_NAME = "tblServOrder";
        /// <summary>
        /// Used as the default value of many text columns. SaveDefaultParamsName also compares
        /// against it, so a parameter name still equal to this value is never stored in the
        /// settings.
        /// </summary>
        public const string DEF_NA = "N/A";
        /// <summary>
        /// Created in the constructor with this table and used only by ChangedColumns.
        /// </summary>
        private ChangedColumnsHelper _changedColsHelper;

        /// <summary>
        /// Auto-increment key of the order; ServOrderID is also the foreign key column name in
        /// TableServOrderAccessoriesItems.
        /// </summary>
        public readonly EntityDataColumnAutoIncrement colServOrderID = new EntityDataColumnAutoIncrement("ServOrderID");
        /// <summary>
        /// The audit and numbering columns from here to InvoiceNumber are all marked Copy = false,
        /// as are ServOrderState and the key of the item table.
        /// </summary>
        public readonly EntityDataColumn colRecordCreateDate = new EntityDataColumn("RecordCreateDate", typeof(DateTime)) { Copy = false };
        public readonly EntityDataColumn colRecordEditDate = new EntityDataColumn("RecordEditDate", typeof(DateTime)) { Copy = false };
        public readonly EntityDataColumn colRecordCreateBy = new EntityDataColumn("RecordCreateBy", typeof(string)) { Copy = false };
        public readonly EntityDataColumn colRecordEditBy = new EntityDataColumn("RecordEditBy", typeof(string)) { Copy = false };
        public readonly EntityDataColumn colDocNumber = new EntityDataColumn("DocNumber", typeof(string)) { Copy = false };
        public readonly EntityDataColumn colExternalDocNumber = new EntityDataColumn("ExternalDocNumber", typeof(string)) { Copy = false };
        public readonly EntityDataColumn colExternalID = new EntityDataColumn("ExternalID", typeof(Int32)) { Copy = false };
        public readonly EntityDataColumn colInvoiceNumber = new EntityDataColumn("InvoiceNumber", typeof(string)) { Copy = false };
        public readonly EntityDataColumn colSubject = new EntityDataColumn("Subject", typeof(string));

        /// <summary>
        /// Defaults to 0, so a new row starts in state 0.
        /// </summary>
        public readonly EntityDataColumn colServOrderState = new EntityDataColumn("ServOrderState", typeof(int)) { DefaultValue = 0, Copy = false };

        public readonly EntityDataColumn colResponsibleWorkerID = new EntityDataColumn("ResponsibleWorkerID", typeof(int));

        public readonly EntityDataColumn colCustomerAccountID = new EntityDataColumn("CustomerAccountID", typeof(Int32));
        /// <summary>
        /// Name and ICO default to "N/A", while street, city, ZIP and DIC have no default and start
        /// empty.
        /// </summary>
        public readonly EntityDataColumn colAddressName = new EntityDataColumn("AddressName", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colAddressStreet = new EntityDataColumn("AddressStreet", typeof(string));
        public readonly EntityDataColumn colAddressCity = new EntityDataColumn("AddressCity", typeof(string));
        public readonly EntityDataColumn colAddressZIP = new EntityDataColumn("AddressZIP", typeof(string));
        public readonly EntityDataColumn colAddressICO = new EntityDataColumn("AddressICO", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colAddressDIC = new EntityDataColumn("AddressDIC", typeof(string));

        public readonly EntityDataColumn colDateTakeover = new EntityDataColumn("DateTakeover", typeof(DateTime));
        public readonly EntityDataColumn colDatePlannedStart = new EntityDataColumn("DatePlannedStart", typeof(DateTime));
        public readonly EntityDataColumn colDateStart = new EntityDataColumn("DateStart", typeof(DateTime));
        public readonly EntityDataColumn colDatePlannedFinish = new EntityDataColumn("DatePlannedFinish", typeof(DateTime));
        public readonly EntityDataColumn colDateFinish = new EntityDataColumn("DateFinish", typeof(DateTime));
        public readonly EntityDataColumn colDatePlannedHandover = new EntityDataColumn("DatePlannedHandover", typeof(DateTime));
        public readonly EntityDataColumn colDateHandover = new EntityDataColumn("DateHandover", typeof(DateTime));
        public readonly EntityDataColumn colDateWarranty = new EntityDataColumn("DateWarranty", typeof(DateTime));
        /// <summary>
        /// Defaults to false, so a new row has a value even if it is never set.
        /// </summary>
        public readonly EntityDataColumn colIsLongterm = new EntityDataColumn("IsLongterm", typeof(bool)) { DefaultValue = false };

        public readonly EntityDataColumn colHandoverPerson = new EntityDataColumn("HandoverPerson", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colHandoverContact = new EntityDataColumn("HandoverContact", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colHandoverIntPerson = new EntityDataColumn("HandoverIntPerson", typeof(string));
        /// <summary>
        /// GetMaintenanceRequirement writes the same value into HandoverHours and TakeoverHours,
        /// and does the same for HandoverTOs and TakeoverTOs.
        /// </summary>
        public readonly EntityDataColumn colHandoverHours = new EntityDataColumn("HandoverHours", typeof(int));
        public readonly EntityDataColumn colHandoverTOs = new EntityDataColumn("HandoverTOs", typeof(int));
        public readonly EntityDataColumn colHandoverFuel = new EntityDataColumn("HandoverFuel", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colHandoverOil = new EntityDataColumn("HandoverOil", typeof(string)) { DefaultValue = DEF_NA };

        public readonly EntityDataColumn colTakeoverPerson = new EntityDataColumn("TakeoverPerson", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colTakeoverContact = new EntityDataColumn("TakeoverContact", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colTakeoverIntPerson = new EntityDataColumn("TakeoverIntPerson", typeof(string));
        public readonly EntityDataColumn colTakeoverHours = new EntityDataColumn("TakeoverHours", typeof(int));
        public readonly EntityDataColumn colTakeoverTOs = new EntityDataColumn("TakeoverTOs", typeof(int));
        public readonly EntityDataColumn colTakeoverFuel = new EntityDataColumn("TakeoverFuel", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colTakeoverOil = new EntityDataColumn("TakeoverOil", typeof(string)) { DefaultValue = DEF_NA };

        public readonly EntityDataColumn colAirplaneID = new EntityDataColumn("AirplaneID", typeof(Int32));
        public readonly EntityDataColumn colAirplaneTypeID = new EntityDataColumn("AirplaneTypeID", typeof(Int32));
        /// <summary>
        /// Registration and AirplaneTypeSpec default to "N/A". GetMaintenanceRequirement overwrites
        /// both from the airplane lookup list.
        /// </summary>
        public readonly EntityDataColumn colRegistration = new EntityDataColumn("Registration", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colAirplaneTypeSpec = new EntityDataColumn("AirplaneTypeSpec", typeof(string)) { DefaultValue = DEF_NA };

        /// <summary>
        /// The engine check readings are text columns defaulting to "N/A", one set per phase
        /// (CheckIn/CheckOut) and regime (Idle/Max), repeated with the "R" prefix for a second set.
        /// </summary>
        public readonly EntityDataColumn colEngCheckInPerson = new EntityDataColumn("EngCheckInPerson", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colEngCheckInIdleRpm = new EntityDataColumn("EngCheckInIdleRpm", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colEngCheckInIdleOilPress = new EntityDataColumn("EngCheckInIdleOilPress", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colEngCheckInIdleFuelPress = new EntityDataColumn("EngCheckInIdleFuelPress", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colEngCheckInIdleTemp = new EntityDataColumn("EngCheckInIdleTemp", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colEngCheckInIdleMagDrop = new EntityDataColumn("EngCheckInIdleMagDrop", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colREngCheckInIdleRpm = new EntityDataColumn("REngCheckInIdleRpm", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colREngCheckInIdleOilPress = new EntityDataColumn("REngCheckInIdleOilPress", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colREngCheckInIdleFuelPress = new EntityDataColumn("REngCheckInIdleFuelPress", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colREngCheckInIdleTemp = new EntityDataColumn("REngCheckInIdleTemp", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colREngCheckInIdleMagDrop = new EntityDataColumn("REngCheckInIdleMagDrop", typeof(string)) { DefaultValue = DEF_NA };

        public readonly EntityDataColumn colEngCheckInMaxRpm = new EntityDataColumn("EngCheckInMaxRpm", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colEngCheckInMaxOilPress = new EntityDataColumn("EngCheckInMaxOilPress", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colEngCheckInMaxFuelPress = new EntityDataColumn("EngCheckInMaxFuelPress", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colEngCheckInMaxTemp = new EntityDataColumn("EngCheckInMaxTemp", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colEngCheckInMaxMagDrop = new EntityDataColumn("EngCheckInMaxMagDrop", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colREngCheckInMaxRpm = new EntityDataColumn("REngCheckInMaxRpm", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colREngCheckInMaxOilPress = new EntityDataColumn("REngCheckInMaxOilPress", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colREngCheckInMaxFuelPress = new EntityDataColumn("REngCheckInMaxFuelPress", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colREngCheckInMaxTemp = new EntityDataColumn("REngCheckInMaxTemp", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colREngCheckInMaxMagDrop = new EntityDataColumn("REngCheckInMaxMagDrop", typeof(string)) { DefaultValue = DEF_NA };

        public readonly EntityDataColumn colEngCheckOutPerson = new EntityDataColumn("EngCheckOutPerson", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colEngCheckOutIdleRpm = new EntityDataColumn("EngCheckOutIdleRpm", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colEngCheckOutIdleOilPress = new EntityDataColumn("EngCheckOutIdleOilPress", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colEngCheckOutIdleFuelPress = new EntityDataColumn("EngCheckOutIdleFuelPress", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colEngCheckOutIdleTemp = new EntityDataColumn("EngCheckOutIdleTemp", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colEngCheckOutIdleMagDrop = new EntityDataColumn("EngCheckOutIdleMagDrop", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colREngCheckOutIdleRpm = new EntityDataColumn("REngCheckOutIdleRpm", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colREngCheckOutIdleOilPress = new EntityDataColumn("REngCheckOutIdleOilPress", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colREngCheckOutIdleFuelPress = new EntityDataColumn("REngCheckOutIdleFuelPress", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colREngCheckOutIdleTemp = new EntityDataColumn("REngCheckOutIdleTemp", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colREngCheckOutIdleMagDrop = new EntityDataColumn("REngCheckOutIdleMagDrop", typeof(string)) { DefaultValue = DEF_NA };

        public readonly EntityDataColumn colEngCheckOutMaxRpm = new EntityDataColumn("EngCheckOutMaxRpm", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colEngCheckOutMaxOilPress = new EntityDataColumn("EngCheckOutMaxOilPress", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colEngCheckOutMaxFuelPress = new EntityDataColumn("EngCheckOutMaxFuelPress", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colEngCheckOutMaxTemp = new EntityDataColumn("EngCheckOutMaxTemp", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colEngCheckOutMaxMagDrop = new EntityDataColumn("EngCheckOutMaxMagDrop", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colREngCheckOutMaxRpm = new EntityDataColumn("REngCheckOutMaxRpm", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colREngCheckOutMaxOilPress = new EntityDataColumn("REngCheckOutMaxOilPress", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colREngCheckOutMaxFuelPress = new EntityDataColumn("REngCheckOutMaxFuelPress", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colREngCheckOutMaxTemp = new EntityDataColumn("REngCheckOutMaxTemp", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colREngCheckOutMaxMagDrop = new EntityDataColumn("REngCheckOutMaxMagDrop", typeof(string)) { DefaultValue = DEF_NA };

        /// <summary>
        /// Names of the two extra parameters P1 and P2. LoadDefaultParamsName fills them from
        /// CommonSettings and SaveDefaultParamsName writes them back.
        /// </summary>
        public readonly EntityDataColumn colEngCheckP1Name = new EntityDataColumn("EngCheckP1Name", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colEngCheckP2Name = new EntityDataColumn("EngCheckP2Name", typeof(string)) { DefaultValue = DEF_NA };

        /// <summary>
        /// Values of parameters P1 and P2 for every phase and regime, in both the plain and the "R"
        /// set, all defaulting to "N/A".
        /// </summary>
        public readonly EntityDataColumn colEngCheckInIdleP1 = new EntityDataColumn("EngCheckInIdleP1", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colEngCheckInIdleP2 = new EntityDataColumn("EngCheckInIdleP2", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colEngCheckInMaxP1 = new EntityDataColumn("EngCheckInMaxP1", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colEngCheckInMaxP2 = new EntityDataColumn("EngCheckInMaxP2", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colEngCheckOutIdleP1 = new EntityDataColumn("EngCheckOutIdleP1", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colEngCheckOutIdleP2 = new EntityDataColumn("EngCheckOutIdleP2", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colEngCheckOutMaxP1 = new EntityDataColumn("EngCheckOutMaxP1", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colEngCheckOutMaxP2 = new EntityDataColumn("EngCheckOutMaxP2", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colREngCheckInIdleP1 = new EntityDataColumn("REngCheckInIdleP1", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colREngCheckInIdleP2 = new EntityDataColumn("REngCheckInIdleP2", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colREngCheckInMaxP1 = new EntityDataColumn("REngCheckInMaxP1", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colREngCheckInMaxP2 = new EntityDataColumn("REngCheckInMaxP2", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colREngCheckOutIdleP1 = new EntityDataColumn("REngCheckOutIdleP1", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colREngCheckOutIdleP2 = new EntityDataColumn("REngCheckOutIdleP2", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colREngCheckOutMaxP1 = new EntityDataColumn("REngCheckOutMaxP1", typeof(string)) { DefaultValue = DEF_NA };
        public readonly EntityDataColumn colREngCheckOutMaxP2 = new EntityDataColumn("REngCheckOutMaxP2", typeof(string)) { DefaultValue = DEF_NA };

        public readonly EntityDataColumn colCheckOutWorkerID = new EntityDataColumn("CheckOutWorkerID", typeof(int));

        public readonly EntityDataColumn colServPlaceID = new EntityDataColumn("ServPlaceID", typeof(int));
        /// <summary>
        /// Defaults to 0, so the price of a new row is 0 and not empty.
        /// </summary>
        public readonly EntityDataColumn colTotalPrice = new EntityDataColumn("TotalPrice", typeof(decimal)) { DefaultValue = 0 };

        /// <summary>
        /// Builds the table schema in a fixed order: helper, table name, own columns, audit
        /// columns, and last SetLocking, which runs only once every column is in place.
        /// </summary>
        public TableServOrder()
        {
            // Created before any column exists, and given this table.
            _changedColsHelper = new ChangedColumnsHelper(this);

            TableName = TABLE_NAME;
            DataColumn[] cols = new DataColumn[] {
                colServOrderID, colRecordCreateDate, colRecordEditDate, colRecordCreateBy, colRecordEditBy,
                colDocNumber, colExternalDocNumber, colExternalID, colInvoiceNumber, colSubject, 
                colServOrderState, 
                colResponsibleWorkerID,
                colCustomerAccountID,
                colAddressName, colAddressStreet, colAddressCity, colAddressZIP, colAddressICO, colAddressDIC, 
                colDateTakeover, colDatePlannedStart, colDateStart, colDatePlannedFinish, colDateFinish, colDatePlannedHandover, colDateHandover, colDateWarranty, colIsLongterm,
                colHandoverPerson, colHandoverContact, colHandoverIntPerson, colHandoverHours, colHandoverTOs, colHandoverFuel, colHandoverOil, 
                colTakeoverPerson, colTakeoverContact, colTakeoverIntPerson, colTakeoverHours, colTakeoverTOs, colTakeoverFuel, colTakeoverOil,
                colAirplaneID, colAirplaneTypeID, colRegistration, colAirplaneTypeSpec,
                colEngCheckInPerson, colEngCheckInIdleRpm, colEngCheckInIdleOilPress, colEngCheckInIdleFuelPress, colEngCheckInIdleTemp, colEngCheckInIdleMagDrop,
                colREngCheckInIdleRpm, colREngCheckInIdleOilPress, colREngCheckInIdleFuelPress, colREngCheckInIdleTemp, colREngCheckInIdleMagDrop,
                colEngCheckInMaxRpm, colEngCheckInMaxOilPress, colEngCheckInMaxFuelPress, colEngCheckInMaxTemp, colEngCheckInMaxMagDrop,
                colREngCheckInMaxRpm, colREngCheckInMaxOilPress, colREngCheckInMaxFuelPress, colREngCheckInMaxTemp, colREngCheckInMaxMagDrop,
                colEngCheckOutPerson, colEngCheckOutIdleRpm, colEngCheckOutIdleOilPress, colEngCheckOutIdleFuelPress, colEngCheckOutIdleTemp, colEngCheckOutIdleMagDrop,
                colREngCheckOutIdleRpm, colREngCheckOutIdleOilPress, colREngCheckOutIdleFuelPress, colREngCheckOutIdleTemp, colREngCheckOutIdleMagDrop,
                colEngCheckOutMaxRpm, colEngCheckOutMaxOilPress, colEngCheckOutMaxFuelPress, colEngCheckOutMaxTemp, colEngCheckOutMaxMagDrop,
                colREngCheckOutMaxRpm, colREngCheckOutMaxOilPress, colREngCheckOutMaxFuelPress, colREngCheckOutMaxTemp, colREngCheckOutMaxMagDrop,
                colEngCheckP1Name, colEngCheckP2Name,
                colEngCheckInIdleP1, colEngCheckInIdleP2, colEngCheckInMaxP1, colEngCheckInMaxP2, colEngCheckOutIdleP1, colEngCheckOutIdleP2, colEngCheckOutMaxP1, colEngCheckOutMaxP2,
                colREngCheckInIdleP1, colREngCheckInIdleP2, colREngCheckInMaxP1, colREngCheckInMaxP2, colREngCheckOutIdleP1, colREngCheckOutIdleP2,colREngCheckOutMaxP1, colREngCheckOutMaxP2,
                colCheckOutWorkerID,
                colServPlaceID, colTotalPrice
            };
            // Adds the columns in array order, which is also their ordinal order in the table.
            Columns.AddRange(cols);
            // Adds the shared audit columns after the order's own columns.
            EntityDataTableStdColumns.AddAuditColumns(this);
            SetLocking();
        }

        /// <summary>
        /// Creates and adds a new order row. A DataRow made by NewRow already holds each column's
        /// DefaultValue, so the "N/A", 0 and false defaults are in place before the doc number is
        /// set.
        /// </summary>
        public void NewRecord()
        {
            DataRow row = NewRow();
            // Added to Rows before the doc number is written, so that assignment is made on a row
            // that is already in the table.
            Rows.Add(row);
                     
            // generate doc number
            row[colDocNumber] = DocNumberLineManagers.ServOrderLine.GetNextDocNumber(EconomicalPeriodManager.Current.Year);
            
            // Overrides the default "N/A" parameter names with the stored names, if any are
            // stored.
            LoadDefaultParamsName(row);
        }

        /// <summary>
        /// Copies the two stored engine parameter names into the given row. An empty or null
        /// setting leaves the column unchanged, so a new row then keeps "N/A".
        /// </summary>
        public void LoadDefaultParamsName(DataRow r)
        {
            string name1 = CommonSettings.Instance.ServEngCheckParam1Name;
            string name2 = CommonSettings.Instance.ServEngCheckParam2Name;

            if (!string.IsNullOrEmpty(name1)) r[colEngCheckP1Name] = name1;
            if (!string.IsNullOrEmpty(name2)) r[colEngCheckP2Name] = name2;
        }

        /// <summary>
        /// Writes the current P1 and P2 names back to CommonSettings, so the next
        /// LoadDefaultParamsName uses them. The GetValue call takes no row argument. Each name is
        /// handled on its own: if P1 is "Oil qty" and P2 is still "N/A", only the P1 setting
        /// changes.
        /// </summary>
        public void SaveDefaultParamsName()
        {
            string name1 = colEngCheckP1Name.GetValue<string>();
            string name2 = colEngCheckP2Name.GetValue<string>();

            if (name1 != DEF_NA) CommonSettings.Instance.ServEngCheckParam1Name = name1;
            if (name2 != DEF_NA) CommonSettings.Instance.ServEngCheckParam2Name = name2;

        }

        /// <summary>
        /// Joins registration and subject. For registration "ABC" and subject "Wheel change" the
        /// result is "ABC - Wheel change". An empty registration gives the subject alone, with no
        /// separator.
        /// </summary>
        public string GetSubjectWithRegistration()
        {
            string reg = colRegistration.GetValue<string>();
            if (!string.IsNullOrEmpty(reg)) reg += " - ";
            reg += colSubject.GetValue<string>();

            return reg;           
        }

        /// <summary>
        /// Instance form that runs the static overload on EntityRow.
        /// </summary>
        public string GetOrderDescription()
        {
            return GetOrderDescription(EntityRow);
        }

        /// <summary>
        /// Static, so it reads columns by their literal names and works on any row with DocNumber,
        /// ExternalDocNumber, Registration and Subject. An external doc number is used in place of
        /// the own one if it is not empty. Empty registration or subject parts are left out with
        /// their comma. Example: DocNumber "S-12", ExternalDocNumber empty, Registration "ABC",
        /// Subject empty gives "S-12, ABC".
        /// </summary>
        public static string GetOrderDescription(DataRow row)
        {
            string docno = DataUtility.ConvertField<string>(row, "DocNumber");
            string extdocno = DataUtility.ConvertField<string>(row, "ExternalDocNumber");
            string reg = DataUtility.ConvertField<string>(row, "Registration");
            string subj = DataUtility.ConvertField<string>(row, "Subject");

            StringBuilder sb = new StringBuilder();
            sb.Append(String.IsNullOrEmpty(extdocno) ? docno : extdocno);
            if (!string.IsNullOrEmpty(reg)) sb.AppendFormat(", {0}", reg);
            if (!string.IsNullOrEmpty(subj)) sb.AppendFormat(", {0}", subj);

            return sb.ToString();
        }

        /// <summary>
        /// Fills aircraft data from the requirement in dsMR, but only when the order's AirplaneID
        /// reads as 0. An order that already has an airplane is left unchanged, so this never
        /// overwrites a chosen aircraft or its hours.
        /// </summary>
        public void GetMaintenanceRequirement(EntityServOrder ds, EntityMaintenanceRequirement dsMR)
        {
            if (colAirplaneID.GetValue<int>() == 0)
            {
                int airplaneId = dsMR.TableRequirement.colAirplaneID.GetValue<int>();
                colAirplaneID.Value = airplaneId;
                // Registration and type spec come from the global airplane lookup list, not from
                // the requirement.
                colRegistration.Value = GlobalLists.AirplaneLookupList.TableAirplanes.GetRegistration(airplaneId);
                colAirplaneTypeSpec.Value = GlobalLists.AirplaneLookupList.TableAirplanes.GetTypeSpec(airplaneId);

                EntityAirplane dsAirplane = new EntityAirplane();
                // The airplane is loaded with the Account, InitialStates and Aggregates flags.
                // AggregateTotals is then built from this loaded entity.
                dsAirplane.LoadByAirplaneId(airplaneId, AirplaneLoadingComplexity.Account | AirplaneLoadingComplexity.InitialStates | AirplaneLoadingComplexity.Aggregates);

                AggregateTotals totals = new AggregateTotals(dsAirplane);
                // The log book totals at this moment fill both the handover and the takeover
                // fields, so both start equal until edited.
                colHandoverHours.Value = colTakeoverHours.Value = totals.GetTotalHoursLogBook();
                colHandoverTOs.Value = colTakeoverTOs.Value = totals.GetTotalTOsLogBook();
            }
        }

        #region IChangedColumns Members

        /// <summary>
        /// Passes through to the helper created in the constructor.
        /// </summary>
        public IEnumerable<DataColumn> ChangedColumns
        {
            get { return _changedColsHelper.ChangedColumns; }
        }

        #endregion
    }
}
