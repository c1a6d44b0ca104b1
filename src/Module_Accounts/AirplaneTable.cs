/*
 * Defines the in-memory table for one airplane record: each column is a field, the constructor
 * registers them all in a fixed order, and the methods then read and write through those same
 * field references. NewRecord empties the table, adds one fresh row built from a master row and
 * seeds a few defaults. SetImplicitValues derives the combined registration from its two parts,
 * and Validate marks columns with error keys instead of throwing. Every read and write goes
 * through the column field's own GetValue, SetValue, Value and Error members rather than through a
 * DataRow, so none of these methods takes a row argument.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace FO.Module_Accounts
{
    public class AirplaneTable: FO.Data.EntityDataTable
    {
	    /// <summary>
	    /// Assigned to TableName at the end of the constructor.
	    /// </summary>
	    private const string TABLE_NAME = "tblAirplane";

        #region declaration of columns  
        /// <summary>
        /// Auto-increment key of the record, exposed read-only through the AirplaneId property.
        /// </summary>
        public readonly FO.Data.EntityDataColumnAutoIncrement colAirplaneID = new FO.Data.EntityDataColumnAutoIncrement("AirplaneID");
        public readonly FO.Data.EntityDataColumn colAccountID = new FO.Data.EntityDataColumn("AccountID", typeof(int)) { Copy = false };
        /// <summary>
        /// NewRecord seeds this with "OK", and SetImplicitValues puts it in front of a dash in
        /// Registration.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colRegistrationPrefix = new FO.Data.EntityDataColumn("RegistrationPrefix", typeof(string)) { Copy = false };
        /// <summary>
        /// Required by Validate: a null or empty suffix sets the err_setRegistration key on this
        /// column.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colRegistrationSufix = new FO.Data.EntityDataColumn("RegistrationSufix", typeof(string)) { Copy = false };
        /// <summary>
        /// Derived value: each SetImplicitValues call overwrites it from prefix and suffix, so a
        /// value written here directly is replaced on the next call.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colRegistration = new FO.Data.EntityDataColumn("Registration", typeof(string)) { Copy = false };
        /// <summary>
        /// Validate treats 0 as no airplane type chosen.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colAirplaneTypeID = new FO.Data.EntityDataColumn("AirplaneTypeID", typeof(int));
        public readonly FO.Data.EntityDataColumn colAirplaneTypeSpec = new FO.Data.EntityDataColumn("AirplaneTypeSpec", typeof(string));
        public readonly FO.Data.EntityDataColumn colLessorID = new FO.Data.EntityDataColumn("LessorID", typeof(int));
        public readonly FO.Data.EntityDataColumn colLeasingKindID = new FO.Data.EntityDataColumn("LeasingKindID", typeof(int));
        /// <summary>
        /// NewRecord seeds this with the id of the Lessor relation type.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colRelationTypeID = new FO.Data.EntityDataColumn("RelationTypeID", typeof(int));
        /// <summary>
        /// NewRecord seeds this with true for every new record.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colDocumentationHolder = new FO.Data.EntityDataColumn("DocumentationHolder", typeof(bool));
        public readonly FO.Data.EntityDataColumn colSNairframe = new FO.Data.EntityDataColumn("SNairframe", typeof(string));
        public readonly FO.Data.EntityDataColumn colSNengine1 = new FO.Data.EntityDataColumn("SNengine1", typeof(string));
        public readonly FO.Data.EntityDataColumn colSNpropeller1 = new FO.Data.EntityDataColumn("SNpropeller1", typeof(string));
        public readonly FO.Data.EntityDataColumn colSNengine2 = new FO.Data.EntityDataColumn("SNengine2", typeof(string));
        public readonly FO.Data.EntityDataColumn colSNpropeller2 = new FO.Data.EntityDataColumn("SNpropeller2", typeof(string));
        public readonly FO.Data.EntityDataColumn colSNNote = new FO.Data.EntityDataColumn("SNNote", typeof(string));
        public readonly FO.Data.EntityDataColumn colFuelConsumption = new FO.Data.EntityDataColumn("FuelConsumption", typeof(int));
        public readonly FO.Data.EntityDataColumn colOwnerOrgID = new FO.Data.EntityDataColumn("OwnerOrgID", typeof(int));
        public readonly FO.Data.EntityDataColumn colOperatorOrgID = new FO.Data.EntityDataColumn("OperatorOrgID", typeof(int));
        public readonly FO.Data.EntityDataColumn colServiceOrgID = new FO.Data.EntityDataColumn("ServiceOrgID", typeof(int));
        public readonly FO.Data.EntityDataColumn colCamoOrgID = new FO.Data.EntityDataColumn("CamoOrgID", typeof(int));
        /// <summary>
        /// The three this-year counters start at 0 and are flagged IsComputed; no method in this
        /// class writes them.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colThisYearTime = new FO.Data.EntityDataColumn("ThisYearTime", typeof(int)) { DefaultValue = 0, Copy = false, IsComputed = true };
        public readonly FO.Data.EntityDataColumn colThisYearTOs = new FO.Data.EntityDataColumn("ThisYearTOs", typeof(int)) { DefaultValue = 0, Copy = false, IsComputed = true };
        public readonly FO.Data.EntityDataColumn colThisYearAcroTime = new FO.Data.EntityDataColumn("ThisYearAcroTime", typeof(int)) { DefaultValue = 0, Copy = false, IsComputed = true };
        public readonly FO.Data.EntityDataColumn colNoWatchLimits = new FO.Data.EntityDataColumn("NoWatchLimits", typeof(bool)) { DefaultValue = false };
        public readonly FO.Data.EntityDataColumn colIsOnline = new FO.Data.EntityDataColumn("IsOnline", typeof(bool));
        public readonly FO.Data.EntityDataColumn colWatchCycles = new FO.Data.EntityDataColumn("WatchCycles", typeof(bool)) { DefaultValue = false };
        public readonly FO.Data.EntityDataColumn colSendLimitReportToOwnerOrg = new FO.Data.EntityDataColumn("SendLimitReportToOwnerOrg", typeof(bool)) { DefaultValue = false };
        public readonly FO.Data.EntityDataColumn colSendLimitReportToOperatorOrg = new FO.Data.EntityDataColumn("SendLimitReportToOperatorOrg", typeof(bool)) { DefaultValue = false };
        public readonly FO.Data.EntityDataColumn colSendLimitReportToServiceOrg = new FO.Data.EntityDataColumn("SendLimitReportToServiceOrg", typeof(bool)) { DefaultValue = false };
        public readonly FO.Data.EntityDataColumn colSendLimitReportToCamoOrg = new FO.Data.EntityDataColumn("SendLimitReportToCamoOrg", typeof(bool)) { DefaultValue = false };
        public readonly FO.Data.EntityDataColumn colFooForOrganization = new FO.Data.EntityDataColumn("FooForOrganization", typeof(bool)) { DefaultValue = true };
        public readonly FO.Data.EntityDataColumn colMaintenanceProgramNumber= new FO.Data.EntityDataColumn("MaintenanceProgramNumber", typeof(string)) { Copy = false };
        public readonly FO.Data.EntityDataColumn colManufactureYear = new FO.Data.EntityDataColumn("ManufactureYear", typeof(int));
        public readonly FO.Data.EntityDataColumn colIsEngineBookInDecNumbers = new FO.Data.EntityDataColumn("IsEngineBookInDecNumbers", typeof(bool)) { DefaultValue = false };
        public readonly FO.Data.EntityDataColumn colIsPropBookInDecNumber = new FO.Data.EntityDataColumn("IsPropBookInDecNumber", typeof(bool)) { DefaultValue = false };
        public readonly FO.Data.EntityDataColumn colTatRemindSentTime = new FO.Data.EntityDataColumn("TatRemindSentTime", typeof(DateTime)) { Copy = false };
        public readonly FO.Data.EntityDataColumn colLastCamoImport = new FO.Data.EntityDataColumn("LastCamoImport", typeof(DateTime)) { Copy = false };
        /// <summary>
        /// When true, Validate requires TechnicalLogbookPrefix to be filled; when false the prefix
        /// is not checked at all.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colTechnicalLogbookIsUsed = new FO.Data.EntityDataColumn("TechnicalLogbookIsUsed", typeof(Boolean)) { DefaultValue = false };
        public readonly FO.Data.EntityDataColumn colTechnicalLogbookPrefix = new FO.Data.EntityDataColumn("TechnicalLogbookPrefix", typeof(string)) { Copy = false };
        public readonly FO.Data.EntityDataColumn colCRSMS = new FO.Data.EntityDataColumn("CRSMS", typeof(string)) { Copy = false };
        public readonly FO.Data.EntityDataColumn colEngine1Type = new FO.Data.EntityDataColumn("Engine1Type", typeof(string));
        public readonly FO.Data.EntityDataColumn colEngine2Type = new FO.Data.EntityDataColumn("Engine2Type", typeof(string));
        public readonly FO.Data.EntityDataColumn colProp1Type = new FO.Data.EntityDataColumn("Prop1Type", typeof(string));
        public readonly FO.Data.EntityDataColumn colProp2Type = new FO.Data.EntityDataColumn("Prop2Type", typeof(string));
        public readonly FO.Data.EntityDataColumn colEngine1Year = new FO.Data.EntityDataColumn("Engine1Year", typeof(int));
        public readonly FO.Data.EntityDataColumn colEngine2Year = new FO.Data.EntityDataColumn("Engine2Year", typeof(int));
        public readonly FO.Data.EntityDataColumn colProp1Year = new FO.Data.EntityDataColumn("Prop1Year", typeof(int));
        public readonly FO.Data.EntityDataColumn colProp2Year = new FO.Data.EntityDataColumn("Prop2Year", typeof(int));
        public readonly FO.Data.EntityDataColumn colEngine1Note = new FO.Data.EntityDataColumn("Engine1Note", typeof(string));
        public readonly FO.Data.EntityDataColumn colEngine2Note = new FO.Data.EntityDataColumn("Engine2Note", typeof(string));
        public readonly FO.Data.EntityDataColumn colProp1Note = new FO.Data.EntityDataColumn("Prop1Note", typeof(string));
        public readonly FO.Data.EntityDataColumn colProp2Note = new FO.Data.EntityDataColumn("Prop2Note", typeof(string));
        public readonly FO.Data.EntityDataColumn colUnitOil = new FO.Data.EntityDataColumn("UnitOil", typeof(string));
        public readonly FO.Data.EntityDataColumn colUnitFuel = new FO.Data.EntityDataColumn("UnitFuel", typeof(string));
        public readonly FO.Data.EntityDataColumn colBalanceDef = new FO.Data.EntityDataColumn("BalanceDef", typeof(string));
        public readonly FO.Data.EntityDataColumn colIsBlockPrice = new FO.Data.EntityDataColumn("IsBlockPrice", typeof(bool)) { DefaultValue = false };
        public readonly FO.Data.EntityDataColumn colFuelStockSupplyID = new FO.Data.EntityDataColumn("FuelStockSupplyID", typeof(int));
        #endregion
		#region declaration of UNBOUND columns (NOT IN DATABASE TABLE)
		#endregion

        public AirplaneTable()
	    {
            // Every declared column must appear in this array or it never becomes part of the
            // table; the array order becomes the column order, because AddRange adds columns in
            // sequence.
            System.Data.DataColumn[] columns = new System.Data.DataColumn[] {
                colAirplaneID, colAccountID, colRegistrationPrefix, colRegistrationSufix, colRegistration, colAirplaneTypeID, 
                colAirplaneTypeSpec, colLessorID, colLeasingKindID, colRelationTypeID, colDocumentationHolder, colSNairframe, colSNengine1, 
                colSNpropeller1, colSNengine2, colSNpropeller2, colSNNote, colFuelConsumption, colOwnerOrgID, colOperatorOrgID, colServiceOrgID, 
                colCamoOrgID, colThisYearTime, colThisYearTOs, colThisYearAcroTime, colNoWatchLimits, colIsOnline, colWatchCycles,
                colSendLimitReportToOwnerOrg, colSendLimitReportToOperatorOrg, colSendLimitReportToServiceOrg, colSendLimitReportToCamoOrg,
                colFooForOrganization, colMaintenanceProgramNumber, colManufactureYear, colIsEngineBookInDecNumbers, colIsPropBookInDecNumber, 
                colTatRemindSentTime, colLastCamoImport, colTechnicalLogbookIsUsed, colTechnicalLogbookPrefix, colCRSMS, colEngine1Type, colEngine2Type,
                colProp1Type, colProp2Type, colEngine1Year, colEngine2Year, colProp1Year, colProp2Year, colEngine1Note, colEngine2Note,
                colProp1Note, colProp2Note, colUnitOil, colUnitFuel, colBalanceDef, colIsBlockPrice, colFuelStockSupplyID
            };
            this.Columns.AddRange(columns);
            this.TableName = TABLE_NAME;
	    }

        /// <summary>
        /// Starts a new airplane record under masterRow: after this call the table holds exactly
        /// the one new row, with documentation holder on, relation type Lessor and registration
        /// prefix "OK". The defaults are assigned only after the row has been added to Rows.
        /// </summary>
        public void NewRecord(DataRow masterRow)
        {
            // Discards any rows left from an earlier record, so the row added below is the only
            // one in the table.
            this.Clear();
            DataRow row = this.NewChildRow(masterRow, null);
            this.Rows.Add(row);
            colDocumentationHolder.Value = true;
            colRelationTypeID.Value = AirplaneRelationType.Lessor.AirplaneRelationTypeId;
            colRegistrationPrefix.Value = "OK";
        }

		/// <summary>
		/// Checks the record and reports problems by setting an error key on the offending column
		/// instead of returning or throwing. Several keys can be set in one call, and a column that
		/// passes has its Error left untouched, not cleared.
		/// </summary>
		public override void Validate()
		{
            if (string.IsNullOrEmpty(colRegistrationSufix.GetValue<string>()))
            {
                colRegistrationSufix.Error = "err_setRegistration";
            }

            // An unset type reads as 0 here, and 0 counts as missing.
            if (colAirplaneTypeID.GetValue<int>() == 0)
            {
                colAirplaneTypeID.Error = "err_setAirplaneType";
            }

            #region kontrola TLB prefixu
            // The logbook prefix is mandatory only for airplanes that use a technical logbook.
            bool useTechnicalLogbook = colTechnicalLogbookIsUsed.GetValue<bool>();

            if (useTechnicalLogbook)
            {
                string tlbPrefix = colTechnicalLogbookPrefix.GetValue<string>();
                if (string.IsNullOrEmpty(tlbPrefix))
                {
                    colTechnicalLogbookPrefix.Error = "err_airplane_tlbPrefix";
                }
            } 
            #endregion
        }

        /// <summary>
        /// Rebuilds Registration as prefix, dash, suffix. For example, prefix "OK" and suffix "ABC"
        /// give "OK-ABC"; a null or empty prefix with suffix "ABC" gives "ABC"; prefix "OK" with an
        /// empty suffix gives "OK-"; and both empty give an empty string.
        /// </summary>
        public void SetImplicitValues()
        {
            string oznaceni = colRegistrationPrefix.GetValue<string>();

            // A null prefix is turned into an empty string, so the length test below works and no
            // dash is added.
            if (oznaceni == null)
            {
                oznaceni = string.Empty;
            }

            // The dash is added whenever the prefix is non-empty, whether or not a suffix follows.
            if (oznaceni.Length > 0)
                oznaceni += "-";
            string reg = colRegistrationSufix.GetValue<string>();
            if (!string.IsNullOrEmpty(reg))
                oznaceni += reg;

            // The result is written even when it is empty, so an earlier Registration value never
            // survives this call.
            colRegistration.SetValue<string>(oznaceni);
        }

        /// <summary>
        /// Key of the current airplane record as stored in the AirplaneID column.
        /// </summary>
        public int AirplaneId
        {
            get
            {
                return colAirplaneID.GetValue<int>();
            }
        }
    }
}
