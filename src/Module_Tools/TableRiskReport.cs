/*
 * Defines the column layout of the risk-report table, with audit columns, period validation on the
 * document date and locking enabled in the constructor, and creates a new single-row record filled
 * with default values.
 */
using System;
using System.Data;
using System.Diagnostics;
using FO.Data;
using FO.Gen;
using FO.Users;


namespace FO.Module_Tools {
	public class TableRiskReport : EntityDataTable {
		public const string TABLE_NAME = "tblRiskReport";
		public readonly EntityDataColumn colRiskReportID = new EntityDataColumn("RiskReportID", typeof(int));
		/// <summary>
		/// Copy is false for the document number, which NewRecord draws from the document number
		/// line.
		/// </summary>
		public readonly EntityDataColumn colDocNumber = new EntityDataColumn("DocNumber", typeof(string)) { Copy = false };
		public readonly EntityDataColumn colDocDate = new EntityDataColumn("DocDate", typeof(DateTime));
		public readonly EntityDataColumn colReportedBy = new EntityDataColumn("ReportedBy", typeof(string));
		public readonly EntityDataColumn colRiskCategoryID = new EntityDataColumn("RiskCategoryID", typeof(int));
		public readonly EntityDataColumn colAirplaneRegistration = new EntityDataColumn("AirplaneRegistration", typeof(string));
		public readonly EntityDataColumn colPilotName = new EntityDataColumn("PilotName", typeof(string));
		public readonly EntityDataColumn colHeadline = new EntityDataColumn("Headline", typeof(string));
		public readonly EntityDataColumn colDescription = new EntityDataColumn("Description", typeof(string));

		[DebuggerStepThrough]
		public TableRiskReport() {
			TableName = TABLE_NAME;
			Columns.AddRange(new[] { colRiskReportID, colDocNumber, colDocDate, colReportedBy, colRiskCategoryID, 
				colAirplaneRegistration, colPilotName, colHeadline, colDescription });

			EntityDataTableStdColumns.AddAuditColumns(this);
			SetPeriodValidation(colDocDate);
			SetLocking();
		}

		/// <summary>
		/// Prida novy radek v tabulce
		/// </summary>
		public void NewRecord() {
			// Clearing first leaves the new row as the only row, and the column Value setters
			// below are called only after that row is added.
			Clear();
			DataRow row = NewRow();
			Rows.Add(row);

			colDocDate.Value = ImplicitFlightDate.Date;
			// The number comes from the risk-report number line for the year of the current
			// economic period.
			colDocNumber.Value = DocNumberLineManagers.RiskReportLine.GetNextDocNumber(EconomicalPeriodManager.Current.Year);
			colReportedBy.Value = User.Current.UserName;
		}
	}
}
