using FO.Print;
using FO.Data;
using DevExpress.XtraReports.UI;
using FO.Module_Lists;

namespace FO.Module_Serv.Reports
{
	/// <summary>
	/// Report helpers on GetValueEventArgs, each of which reads fields of the current row with
	/// GetRowValue and sets e.Value to a display value. Some resolve IDs through the global
	/// aggregate-activity or worker lists, and some read the order entity that is passed in.
	/// </summary>
	public static class ServPrintExtensions
	{
		public static void GetPriceTypeName(this GetValueEventArgs e)
		{
			ServWorkItemPriceType priceType = e.GetRowValue<ServWorkItemPriceType>("PriceTypeID");
			e.Value = ServWorkItemPriceTypeInfo.GetInfo(priceType).Name;
		}
		
		public static void GetAmountWithUnit(this GetValueEventArgs e)
		{
			string unit = e.GetRowValue<string>("Unit");
			decimal amount = e.GetRowValue<decimal>("Amount");
			
			// Two decimals with the current culture's separators; the unit follows after a space
			// only when present.
			if (!string.IsNullOrEmpty(unit))
				e.Value = string.Format("{0:N2} {1}", amount, unit);
			else
				e.Value = string.Format("{0:N2}", amount);			
		}
		
		public static void GetOrderPartNameWithWiOrderNum(this GetValueEventArgs e, EntityServOrder dsOrder)
		{
			string name = e.GetRowValue<string>("Name");
			int servWorkItemID = e.GetRowValue<int>("ServOrderWorkItemID");
			int WiOrderNum = dsOrder.TableWorkItems.GetWorkItemOrderNum(servWorkItemID);
			// {0:0#} pads to two digits: order number 3 and name "X" give "[PP:03] X".
			e.Value = string.Format("[PP:{0:0#}] {1}", WiOrderNum, name);
		}
		
		public static void GetPhDocTypeName(this GetValueEventArgs e)
		{
			int docType = e.GetRowValue<int>("DocType");
			e.Value = POHODA.PhDocType.GetName(docType);
		}
		
		public static void GetAccessoryItemName(this GetValueEventArgs e)
		{
			// The accessory rows keep the item's name, taken from the list when the row was added.
			e.Value = e.GetRowValue<string>("Name");
		}

		public static void GetAggregateActivityName(this GetValueEventArgs e)
		{
			int aggActivityID = e.GetRowValue<int>("AggregateActivityID");
			// The name comes from the globally loaded aggregate-activity list, not from the row.
			e.Value = GlobalLists.AggregateActivityList.TableList.GetActivityName (aggActivityID);
		}
		
		public static void GetNANote(this GetValueEventArgs e, EntityServOrder ds)
		{
			int servWorkItemID = e.GetRowValue<int>("ServOrderWorkItemID");
			// Joins the notes of all work records of this work item held in the passed order
			// entity.
			e.Value = ds.TableWorkRecords.GetAllWorkRecordNotes(servWorkItemID);
		}

		public static void GetWorkerName(this GetValueEventArgs e, string idFieldName)
		{
			int wid = e.GetRowValue<int>(idFieldName);
			e.Value = GlobalLists.ServWorkerList.TableList.GetAccountName(wid);
		}
	}
}
