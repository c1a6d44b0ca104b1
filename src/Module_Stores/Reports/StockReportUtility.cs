/*
 * Provides extension methods on BindingEventArgs that report bindings can use to swap a numeric ID
 * for its display text from the global lookup lists, and builds the consumption-tax movement
 * report from its entity. Each converter leaves the bound value unchanged when the ID converts to
 * 0.
 */
using System.Data;
using DevExpress.XtraReports.UI;
using FO.Data;
using static FO.Module_Lists.GlobalLists;


namespace FO.Module_Stores.Reports {
static public class StockReportUtility {
	public static void SupplyIdToName(this BindingEventArgs arg) {
		int value = DataUtility.ConvertValue<int>(arg.Value);
		if (value != 0) {
			arg.Value = StockSupplyList.TableList.GetStockSupplyName(value);
		}
	}

	public static void StockPlaceIdToName(this BindingEventArgs arg) {
		int value = DataUtility.ConvertValue<int>(arg.Value);
		if (value != 0) {
			// If no stock place matches the ID, the numeric value stays in the report.
			StockPlaceRow stockPlaceRow = StockStructure.List.GetStockPlace(value);
			if (stockPlaceRow != null) {
				arg.Value = stockPlaceRow.Name;
			}
		}
	}

	public static void AccountIdToIndx(this BindingEventArgs arg) {
		int value = DataUtility.ConvertValue<int>(arg.Value);
		if (value != 0) {
			arg.Value = AccountLookupList.TableList.GetAccountIndex(value);
		}
	}

	public static void AccountIdToName(this BindingEventArgs arg) {
		int value = DataUtility.ConvertValue<int>(arg.Value);
		if (value != 0) {
			arg.Value = AccountLookupList.TableList.GetAccountName(value);
		}
	}

	public static ReportConsumTaxMoveRecords GetConsumTaxMoveRecordsReport(EntityConsumTaxMoveRecords ds) {
		ReportConsumTaxMoveRecords report = new ReportConsumTaxMoveRecords();

		report.DataSource = ds;
		report.prmYear.Value = ds.Year;
		report.prmInitialAmount.Value = ds.InitialAmount;
		report.prmFinalAmount.Value = ds.FinalAmount;
		// The year from the dataset is embedded in the text of the initial-amount parameter.
		report.prmInitialAmountText.Value = string.Format("Počáteční stav množství vybraných výrobků k 1. 1. {0}.", ds.Year);
		report.DisplayName = string.Format("{0} - {1}", report.DisplayName, ds.Year);

		EntityStockSupply entSupply = new EntityStockSupply();
		// The supply name and nomenclature code parameters are filled only when a supply with this
		// ID loads, and otherwise they keep their defaults.
		entSupply.LoadEntity(ds.SupplyId);
		if (entSupply.IsLoaded) {
			report.prmSupplyName.Value = entSupply.TableSupply.colName.GetValue<string>();
			report.prmNomenclature.Value = entSupply.TableSupply.colNomenclatureCode.GetValue<string>();
		}

		return report;
	}
}
}
