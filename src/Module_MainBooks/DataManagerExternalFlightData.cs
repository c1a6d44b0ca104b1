/*
 * Reads, writes and deletes rows of tblExternalFlightData, which links a pair of external system
 * key and external ID to a flight-data row, a device and a main book document number. Each
 * instance method either opens its own context through the base DataManager helpers or runs inside
 * a DataContext passed by the caller. The static methods always take the caller's context, so they
 * can share that caller's connection and transaction. Save and delete both push the table's
 * pending row changes through UpdateEntityTable with the context's connection and transaction.
 * FindMainBookDocNumber searches the engine book table first and the glider book table second.
 */
using System;
using System.Linq;
using FO.Data;
using System.Data;
using System.Data.SqlClient;


namespace FO.Module_MainBooks
{
	public class DataManagerExternalFlightData : DataManager
	{		
		#region Load
		
		public void LoadEntityExternalFlightData(int recordId, EntityExternalFlightData ds)
		{	
			// The handler is empty, so this overload loads only the entity table and no related
			// data.
			Action<DataContext> ctxHandler = delegate(DataContext ctx)
			{
			};
			
			RunLoadEntityTablesSimple(ds.TableExternalFlightDataTable, ds.TableExternalFlightDataTable.colExternalFlightDataID, recordId, ctxHandler);
		}
		
		
		/// <summary>
		/// Musi byt spustene v konteksta!!!
		/// </summary>
		public void LoadEntityExternalFlightData(int recordId, EntityExternalFlightData ds, DataContext ctx)
		{
			// No context is opened here; the load runs on the connection that ctx already holds.
			this.LoadRelatedTable(ctx, ds.TableExternalFlightDataTable, ds.TableExternalFlightDataTable.colExternalFlightDataID, recordId);
		}
		
		
		#endregion
		
		
		#region Save
		
		public void SaveEntityExternalFlightData(EntityExternalFlightData ds)
		{
			// Wraps the context overload in one transaction so the whole update commits or rolls
			// back together.
			RunInDataContextTransaction(ctx =>  { SaveEntityExternalFlightData(ctx, ds); });
		}
		
		/// <summary>
		/// Vzdy uklada vsetko, transakcia vasak
		/// </summary>
		/// <param name="ctx"></param>
		/// <param name="ds"></param>
		public void SaveEntityExternalFlightData(DataContext ctx, EntityExternalFlightData ds)
		{
			UpdateEntityTable(ds.TableExternalFlightDataTable, ds.TableExternalFlightDataTable.colExternalFlightDataID,
			                  ctx.Conn, ctx.Trans, false);
		}
		
		
		public void SaveTableExternalFlightData(TableExternalFlightData tbl)
		{
			this.RunInDataContextTransaction(ctx =>
			                                 {
			                                 	// Unlike the entity save, this call leaves
			                                 	// UpdateEntityTable's last argument at its default.
			                                 	this.UpdateEntityTable(tbl, tbl.colExternalFlightDataID, ctx.Conn, ctx.Trans);
			                                 });
		}
		
		
		public void DeleteEntityExternalFlightData(EntityExternalFlightData ds)
		{
			RunInDataContextTransaction(ctx => 
			{
				
				// delete Entity
				ds.TableExternalFlightDataTable.EntityRow.Delete();
				
				// The row was only marked Deleted above; this update is what sends the delete to
				// the database, inside the same transaction.
				this.UpdateEntityTable(ds.TableExternalFlightDataTable, ds.TableExternalFlightDataTable.colExternalFlightDataID,
				                  ctx.Conn, ctx.Trans, false);
			});
		}

		

		/// <summary>
		/// Rychle bez loadu zmaze vsetky podsudos bez kontroly
		/// </summary>
		/// <param name="ids"></param>
		public void QuickDelete(int[] ids)
		{
			// Only integers are joined, so no quoting is needed: ids {3, 7} give "DELETE FROM
			// tblExternalFlightData WHERE ExternalFlightDataID IN (3, 7)".
			string strIds = string.Join(", ", ids);
			
			string sqlDel = string.Format("DELETE FROM {0} WHERE ExternalFlightDataID IN ({1})", 
			                              "tblExternalFlightData", 
			                              strIds);
			
			// Runs in a plain context, not in a transaction.
			RunInDataContext(ctx => 
			{
				ctx.RunSql(sqlDel);
			});
		}
							
		#endregion	
		
		
		/// <summary>
		/// Vrati externalIds pre externalSystemKey
		/// </summary>
		public ExternalIdToDevice[] GetExternalIds(string externalSystemKey)
		{
			// The table gets its two columns from the SELECT result.
			DataTable tbl = new DataTable();
			
			RunInDataContext(ctx => 
			  ctx.FillTable("SELECT ExternalID, DeviceID FROM tblExternalFlightData WHERE ExternalSystemKey=@ESK", tbl, CommandParam.String("@ESK", externalSystemKey)));
			
			// Each result row becomes one ExternalIdToDevice; no matching rows give an empty
			// array.
			return tbl.AsEnumerable().Select(r => new ExternalIdToDevice
			                                 {
			                                 	ExternalId = DataUtility.ConvertField<int>(r, "ExternalID"),
			                                 	DeviceId = DataUtility.ConvertField<string>(r, "DeviceID")
			                                 }).ToArray();
		}
		
			
			
		/// Najde ID z prepojovacej tabulky
		public static int GetExternalFlightDataId(string externalSystemKey, int externalId, DataContext ctx)
		{
			// An empty key or an external ID of 0 skips the query, and 0 is returned.
			int result = 0;
			if (!string.IsNullOrEmpty(externalSystemKey) && externalId != 0)
			{
				result = ctx.RunSqlGetScalar<int>("SELECT TOP 1 ExternalFlightDataID FROM tblExternalFlightData WHERE ExternalSystemKey=@ESK AND ExternalID=@EID",
				                                  CommandParam.String("@ESK", externalSystemKey),  CommandParam.Int("@EID", externalId));
			}
			
			return result;
		}
		
		/// Najde ID z prepojovacej tabulky
		public int GetExternalFlightDataId(string externalSystemKey, int externalId)
		{
			// Opens its own context and delegates to the static overload.
			int result = RunInDataContextReturnValue((ctx) => { return GetExternalFlightDataId(externalSystemKey, externalId, ctx); });

			return result;
		}

		public static void DeleteMainBookConnection(string externalSystemKey, int externalId, DataContext ctx)
		{
			// Same guard as the lookup: an empty key or a zero ID does nothing.
			if (!string.IsNullOrEmpty(externalSystemKey) && externalId != 0)
			{
				// Only DocNumber is cleared, so the link row itself stays in place.
				ctx.RunSql("UPDATE tblExternalFlightData SET DocNumber=NULL WHERE ExternalSystemKey=@ESK AND ExternalID=@EID",
				           CommandParam.String("@ESK", externalSystemKey), CommandParam.Int("@EID", externalId));
			}
		}

		public static string FindMainBookDocNumber(string externalSystemKey, int externalId, DataContext ctx)
		{
			string sql = "SELECT TOP 1 DocNumber FROM {0} WHERE ExternalSystemKey=@ESK AND ExternalID=@EID";
			CommandParam paramEsk = CommandParam.String("@ESK", externalSystemKey);
			CommandParam paramEid = CommandParam.Int("@EID", externalId);

			// Both parameters are reused for the engine book query and the glider book query.
			string result = string.Empty;

			string fsql = string.Format(sql, "tblEngineBook");
			result = ctx.RunSqlGetScalar<string>(fsql, paramEsk, paramEid);

			// The glider book is consulted only when the engine book gives null or an empty
			// string.
			if (string.IsNullOrEmpty(result))
			{
				fsql = string.Format(sql, "tblGliderBook");
				result = ctx.RunSqlGetScalar<string>(fsql, paramEsk, paramEid);
			}

			return result;
		}
	}
	
}
