/*
 * DataTable schema for technical log book legs, added on top of the inherited log book columns. It
 * covers preflight data, fuel and oil quantities, de-icing, units, two defect slots (columns
 * ending _1 and _2), and IFR and night time. SetDefectFields copies a separate defect row into the
 * first empty slot of a leg row, building the target column names with DefectFieldWithIx.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FO.Data;
using System.Data.SqlClient;

namespace FO.Module_Accounts
{
    public class AirplaneTechnicalLogBookTable : AirplaneLogBookTable
    {
        /// <summary>
        /// These columns are instance fields because an ADO.NET DataColumn can belong to only one
        /// table, so each table needs its own objects. colOrderNumber maps to the "LegNumber"
        /// column. PreflightNA defaults to false for new rows. DefectDescription_1 defaults to
        /// "NIL", so a new leg shows NIL in the first defect slot, while the second slot has no
        /// default.
        /// </summary>
        public readonly EntityDataColumn
            colTechnicalLogBookLegID = new EntityDataColumn("TechnicalLogBookLegID", typeof(int)),
            colTechnicalLogBookID = new EntityDataColumn("TechnicalLogBookID", typeof(int)),
			colOrderNumber = new EntityDataColumn("LegNumber", typeof(int)),
			colPreflightAccountID = new EntityDataColumn("PreflightAccountID", typeof(int)),
            colPreflightLicence = new EntityDataColumn("PreflightLicence", typeof(string)),
            colPreflightTime = new EntityDataColumn("PreflightTime", typeof(DateTime)),
            colFuelPlan = new EntityDataColumn("FuelPlan", typeof(Decimal)),
            colFuelFilled = new EntityDataColumn("FuelFilled", typeof(Decimal)),
            colFuelDeparture = new EntityDataColumn("FuelDeparture", typeof(Decimal)),
            colFuelArrival = new EntityDataColumn("FuelArrival", typeof(Decimal)),
            colOilFilledEngine1 = new EntityDataColumn("OilFilledEngine1", typeof(Decimal)),
            colOilFilledEngine2 = new EntityDataColumn("OilFilledEngine2", typeof(Decimal)),
            colOilTotalEngine1 = new EntityDataColumn("OilTotalEngine1", typeof(Decimal)),
            colOilTotalEngine2 = new EntityDataColumn("OilTotalEngine2", typeof(Decimal)),
            colDeicingTime = new EntityDataColumn("DeicingTime", typeof(DateTime)),
            colDeicingFluid = new EntityDataColumn("DeicingFluid", typeof(string)),
            colDeicingRatio = new EntityDataColumn("DeicingRatio", typeof(string)),
            colCRSMS = new EntityDataColumn("CRSMS", typeof(string)),
            colPreflightNA = new EntityDataColumn("PreflightNA", typeof(bool)) { DefaultValue = false },
            colUnitOil = new EntityDataColumn("UnitOil", typeof(string)),
            colUnitFuel = new EntityDataColumn("UnitFuel", typeof(string)),
            colTechnicalLogBookDefectID_1 = new EntityDataColumn("TechnicalLogBookDefectID_1", typeof(int)),
            colDefectDate_1 = new EntityDataColumn("DefectDate_1", typeof(DateTime)),
            colReportedAccountID_1 = new EntityDataColumn("ReportedAccountID_1", typeof(int)),
            colDefectDescription_1 = new EntityDataColumn("DefectDescription_1", typeof(string)) { DefaultValue = "NIL" },
            colCorrectiveAction_1 = new EntityDataColumn("CorrectiveAction_1", typeof(string)),
            colCorrectedAccountID_1 = new EntityDataColumn("CorrectedAccountID_1", typeof(int)),
            colCorrectedLicense_1 = new EntityDataColumn("CorrectedLicense_1", typeof(string)),
            colTechnicalLogBookDefectID_2 = new EntityDataColumn("TechnicalLogBookDefectID_2", typeof(int)),
            colDefectDate_2 = new EntityDataColumn("DefectDate_2", typeof(DateTime)),
            colReportedAccountID_2 = new EntityDataColumn("ReportedAccountID_2", typeof(int)),
            colDefectDescription_2 = new EntityDataColumn("DefectDescription_2", typeof(string)),
            colCorrectiveAction_2 = new EntityDataColumn("CorrectiveAction_2", typeof(string)),
            colCorrectedAccountID_2 = new EntityDataColumn("CorrectedAccountID_2", typeof(int)),
            colCorrectedLicense_2 = new EntityDataColumn("CorrectedLicense_2", typeof(string)),
            colIFRTime = new EntityDataColumn("IFRTime", typeof(int)),
            colNightTime = new EntityDataColumn("NightTime", typeof(int));

        /// <summary>
        /// The base constructor runs first, so these columns come after the inherited ones in
        /// column order.
        /// </summary>
        public AirplaneTechnicalLogBookTable() : base()
        {
            Columns.AddRange(new DataColumn[]
            {
                colTechnicalLogBookLegID, colTechnicalLogBookID, colOrderNumber, colPreflightAccountID,
                colPreflightLicence, colPreflightTime,
                colFuelPlan, colFuelFilled, colFuelDeparture, colFuelArrival,
                colOilFilledEngine1, colOilFilledEngine2,
                colOilTotalEngine1, colOilTotalEngine2,
                colDeicingTime, colDeicingFluid, colDeicingRatio,
                colCRSMS, colPreflightNA,
                colUnitOil, colUnitFuel,
                colTechnicalLogBookDefectID_1, colDefectDate_1, colReportedAccountID_1,
                colDefectDescription_1, colCorrectiveAction_1, colCorrectedAccountID_1, colCorrectedLicense_1,
                colTechnicalLogBookDefectID_2, colDefectDate_2, colReportedAccountID_2,
                colDefectDescription_2, colCorrectiveAction_2, colCorrectedAccountID_2, colCorrectedLicense_2,
                colIFRTime, colNightTime
            });
        }

        /// <summary>
        /// Fills the first free defect slot of row from rowDefect. A defect ID that converts to 0
        /// marks the slot as free. With slot 1 free, ix stays 1. With slot 1 filled and slot 2
        /// free, ix becomes 2. With both filled, the method returns without changes, so a leg row
        /// holds at most two defects.
        /// </summary>
        public void SetDefectFields(DataRow row, DataRow rowDefect)
        {
            int ix = 1;
            if (row.ConvertField<int>(colTechnicalLogBookDefectID_1) != 0)
            {
                //row already containts info about 1 defect. 
                if (row.ConvertField<int>(colTechnicalLogBookDefectID_2) != 0)
                {
                    //row contains even 2 rows, do nothing
                    return;
                }
                else
                {
                    //row is ready for 2nd defect, set set to 2
                    ix = 2;
                }
            }
                       

            // Target names are built as field_ix and must match the _1/_2 columns declared above.
            // Values pass through NullToDbNull before assignment. The source column "Description"
            // feeds DefectDescription_ix.
            row[DefectFieldWithIx("TechnicalLogBookDefectID", ix)] = rowDefect.ConvertField<int>("TechnicalLogBookDefectID").NullToDbNull();
            row[DefectFieldWithIx("DefectDate", ix)] = rowDefect.ConvertField<DateTime>("DefectDate").NullToDbNull();
            row[DefectFieldWithIx("ReportedAccountID", ix)] = rowDefect.ConvertField<int>("ReportedAccountID").NullToDbNull();
            row[DefectFieldWithIx("DefectDescription", ix)] = rowDefect.ConvertField<string>("Description").NullToDbNull();
            row[DefectFieldWithIx("CorrectiveAction", ix)] = rowDefect.ConvertField<string>("CorrectiveAction").NullToDbNull();
            row[DefectFieldWithIx("CorrectedAccountID", ix)] = rowDefect.ConvertField<string>("CorrectedAccountID").NullToDbNull();
            row[DefectFieldWithIx("CorrectedLicense", ix)] = rowDefect.ConvertField<string>("CorrectedLicense").NullToDbNull();
        }

        /// <summary>
        /// For example, ("DefectDate", 2) gives "DefectDate_2".
        /// </summary>
        private string DefectFieldWithIx(string field, int ix)
        {
            return string.Format("{0}_{1}", field, ix);
        }
    }
}
