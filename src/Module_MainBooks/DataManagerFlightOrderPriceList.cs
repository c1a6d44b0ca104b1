/*
 * Loads, saves and deletes a flight order price list entity, made of one header table and its item
 * table. Loads run through RunLoadEntityTablesSimple, which loads the header by a key and then
 * calls back so the items can be loaded with the same context. Saves and deletes go through one
 * transaction in which the header table is written before the items. PriceListForTypeExists checks
 * in SQL for another list on the same airplane type.
 */
using FO.Data;

using System.Data;
using System.Data.SqlClient;
using System.Transactions;


namespace FO.Module_MainBooks
{
	public class DataManagerFlightOrderPriceList : DataManager
	{
		public void LoadPriceList(EntityFlightOrderPriceList ds, int id)
		{
			RunLoadEntityTablesSimple(ds.TablePriceList, ds.TablePriceList.colFlightOrderPriceListID, id,
				ctx =>
				{
					ctx.LoadEntityTable(ds.TableItems, ds.TableItems.colFlightOrderPriceListID, id);
				});
		}

		public void LoadPriceListByAirplaneType(EntityFlightOrderPriceList ds, int airplaneTypeId)
		{
			RunLoadEntityTablesSimple(ds.TablePriceList, ds.TablePriceList.colAirplaneTypeID, airplaneTypeId, 
				ctx => {

					// Items are loaded only when a header was found for the type; otherwise the
					// item table is left as it was.
					if (ds.TablePriceList.Rows.Count > 0)
					{
						ctx.LoadEntityTable(ds.TableItems, ds.TableItems.colFlightOrderPriceListID, ds.TablePriceList.colFlightOrderPriceListID.GetValue<int>());
					}
				});
		}

		public void SavePriceList(EntityFlightOrderPriceList ds)
		{
			RunInDataContextTransaction(ctx => UpdateEntity(ds, ctx));

		}

		public void DeletePriceList(EntityFlightOrderPriceList ds)
		{
			RunInDataContextTransaction(ctx =>
			{
				// The header row is only marked deleted here; the database delete happens when
				// UpdateEntity writes the tables in this same transaction.
				ds.TablePriceList.EntityRow.Delete();
				UpdateEntity(ds, ctx);
			});
		}

		private void UpdateEntity(EntityFlightOrderPriceList ds, DataContext ctx)
		{
			UpdateEntityTable(ds.TablePriceList, ds.TablePriceList.colFlightOrderPriceListID, ctx.Conn, ctx.Trans);
			UpdateEntityTable(ds.TableItems, ds.TableItems.colFlightOrderPriceListItemID, ctx.Conn, ctx.Trans);
		}

		public bool PriceListForTypeExists(int airplaneTypeId, int priceListId)
		{
			// Excludes the list's own ID, so editing list 7 does not count itself; with an unsaved
			// list ID such as 0, every list of that type is counted.
			int count = RunInDataContextReturnValue<int>(ctx => 
					ctx.RunSqlGetScalar<int>("SELECT COUNT(*) FROM tblFlightOrderPriceList WHERE AirplaneTypeID=@AID AND FlightOrderPriceListID<>@ID",
					CommandParam.Int("@AID", airplaneTypeId), CommandParam.Int("@ID", priceListId)));

			return count > 0;
		}
	}
}
