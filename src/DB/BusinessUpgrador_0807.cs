/*
 * Rewrites two XML columns in place during the upgrade to database version 807: each qualification
 * type's restriction definition and each licence-to-qualification validation result is loaded from
 * XML, wrapped as the single child of a compound object, serialized back and saved. Upgrade runs
 * the restriction pass first and the result pass second. Each pass reads the whole table, edits
 * the rows in memory, and then hands the table back through one update call keyed on its ID
 * column.
 */
using System;
using System.Data;
using FO.Data.DbUpgrade;
using FO.Data;
using FO.Module_Accounts;

namespace FO.DB
{
	public class BusinessUpgrador_0807 : BusinessDbUpgrader
	{
		public BusinessUpgrador_0807()
		{
			this.Version.DbVersion = 807;
		}

		public override void Upgrade(DataContext ctx)
		{
			UpgradeQualTypes(ctx);
			UpgradeQualResults(ctx);
		}

		void UpgradeQualTypes(DataContext ctx)
		{
			DataTable table = new DataTable() { TableName = "tblQualificationType" };
			ctx.FillTable("SELECT QualificationTypeID, RightRestrictionDefinition FROM tblQualificationType", table);
			foreach (DataRow row in table.Rows)
			{
				string restrictionXml = row.ConvertField<string>("RightRestrictionDefinition");
				if (string.IsNullOrEmpty(restrictionXml))
					continue;
				FO.Module_Accounts.QualificationRRCheckerParamFlightFlags prm
					= FO.Module_Accounts.QualificationRRCheckerParam.LoadFromXml(restrictionXml)
					as FO.Module_Accounts.QualificationRRCheckerParamFlightFlags;
				// A row is wrapped only when its restriction loads as the flight-flags parameter
				// type; empty XML and any other parameter type leave the row unchanged.
				if (prm == null)
					continue;
				FO.Module_Accounts.QualificationRRCheckerParamCompound prmComp
					= new FO.Module_Accounts.QualificationRRCheckerParamCompound();
				prmComp.Params.Add(prm);
				restrictionXml = prmComp.GetXml();
				row["RightRestrictionDefinition"] = restrictionXml;
			}
			DataManager.UpdateEntityTable(table, table.Columns["QualificationTypeID"], ctx);
		}

		void UpgradeQualResults(DataContext ctx)
		{
			DataTable table = new DataTable() { TableName = "tblPeopleLicenceToQualification" };
			ctx.FillTable("SELECT PeopleLicenceToQualificationID, RightValidationResult FROM tblPeopleLicenceToQualification", table);
			foreach (DataRow row in table.Rows)
			{
				string resultXml = row.ConvertField<string>("RightValidationResult");
				if (string.IsNullOrEmpty(resultXml))
					continue;
				// Unlike the restriction pass, any result that loads as non-null is wrapped,
				// whatever its concrete type.
				QualificationRRCheckerResult result = QualificationRRCheckerResult.LoadFromXml(resultXml);
				if (result == null)
					continue;
				QualificationRRCheckerResultCompound resultComp = new QualificationRRCheckerResultCompound();
				resultComp.Results.Add(result);
				resultXml = resultComp.GetXml();
				row["RightValidationResult"] = resultXml;
			}
			DataManager.UpdateEntityTable(table, table.Columns["PeopleLicenceToQualificationID"], ctx);

		}
	}
}
