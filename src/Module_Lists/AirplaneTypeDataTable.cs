/*
 * Holds airplane type records in fifteen typed columns and answers lookups by type ID. Two lookups
 * build `DataTable.Select` filter strings. The rest cast rows to `AirplaneTypeRow` and query them
 * with LINQ, skipping deleted rows. `GetTypeName` and `GetTypeNameForOrder` build on
 * `GetAirplaneType`. `GetAirplaneKind` turns a type ID into its kind ID and then asks the global
 * airplane kind list for that kind's row. The public column fields are also what `AirplaneTypeRow`
 * properties read and write through `TypedTable`.
 */
using System.Linq;
using System.Data;
using FlightBalance.Utility;
using FO.Data;

namespace FO.Module_Lists
{
    public class AirplaneTypeDataTable : TypedDataTable<AirplaneTypeRow>
    {
        private const string TABLE_NAME = "tblAirplaneType";
        
        public readonly DataColumn colAirplaneTypeID = new DataColumn("AirplaneTypeID", typeof(int));
        public readonly DataColumn colAirplaneTypeName = new DataColumn("AirplaneTypeName", typeof(string));
        public readonly DataColumn colAirplaneKindID = new DataColumn("AirplaneKindID", typeof(int));
        public readonly DataColumn colClassID = new DataColumn("ClassID", typeof(int));
        /// <summary>
        /// Defaults fill cells when a row is added without a value. A fresh type gets `EngineCount`
        /// 1 and `WatchTach` true. `IsForOrders` and `IsForPublicOrders` are also true, and the
        /// other flags are false.
        /// </summary>
        public readonly DataColumn colEngineCount = new DataColumn("EngineCount", typeof(int)) { DefaultValue = 1 };
        public readonly DataColumn colWatchCycles = new DataColumn("WatchCycles", typeof(bool)) { DefaultValue = false };
        public readonly DataColumn colIsForOrders = new DataColumn("IsForOrders", typeof(bool)) { DefaultValue = true };
        public readonly DataColumn colIsForPublicOrders = new DataColumn("IsForPublicOrders", typeof(bool)) { DefaultValue = true };
        public readonly DataColumn colOrderDescription = new DataColumn("OrderDescription", typeof(string));
        public readonly DataColumn colWatchHobbs = new DataColumn("WatchHobbs", typeof(bool)) { DefaultValue = false };
        public readonly DataColumn colWatchTach = new DataColumn("WatchTach", typeof(bool)) { DefaultValue = true };
        public readonly DataColumn colWatchRin = new DataColumn("WatchRin", typeof(bool)) { DefaultValue = false };
        public readonly DataColumn colWatchPtc = new DataColumn("WatchPtc", typeof(bool)) { DefaultValue = false };
        public readonly DataColumn colIsMultipilot = new DataColumn("IsMultipilot", typeof(bool)) { DefaultValue = false };
        public readonly DataColumn colBalanceDef = new DataColumn("BalanceDef", typeof(string));

        

		public AirplaneTypeDataTable()
		{
			DataColumn[] cols = { colAirplaneTypeID, colAirplaneTypeName, colAirplaneKindID, colClassID, colEngineCount, colWatchCycles ,
								  colIsForOrders, colIsForPublicOrders, colOrderDescription, 
                                  colWatchHobbs, colWatchTach, colWatchRin, colWatchPtc, colIsMultipilot, colBalanceDef};
			// The array order becomes the column ordinal order, so `ItemArray` values of these
			// rows follow this sequence.
			Columns.AddRange(cols);
			TableName = TABLE_NAME;
		}		

		public string LookupTypeName(int airplaneTypeID)
		{
            string typeName = string.Empty;
            // The filter reads e.g. "AirplaneTypeID=5". `Select` with a filter only returns
            // current rows, so deleted rows are not matched.
            string filter = string.Format("{0}={1}", colAirplaneTypeID.ColumnName, airplaneTypeID);
            DataRow[] rows = Select(filter);
            // With no match the result stays the empty string rather than null.
            if (rows.Length > 0)
            {
                typeName = (string)rows[0][colAirplaneTypeName];
            }
            return typeName;
		}

		public AirplaneKindRow GetAirplaneKind(int typeId)
		{			
			string filter = string.Format("{0}={1}", colAirplaneTypeID.ColumnName, typeId);
			DataRow[] rows = Select(filter);
			if (rows.Length > 0)
			{											
				// The kind ID is taken from the first matching row only. The kind row itself comes
				// from the global list, so this returns null only when no type row matches, or
				// when `FindKind` itself yields null.
				int kindId = (int)rows[0][colAirplaneKindID];
				return GlobalLists.AirplaneKindList.TableList.FindKind(kindId);
			}			
			return null;
		}

        public AirplaneTypeRow GetAirplaneType(int typeId)
        {
            // The Cast works because rows of this table are created as AirplaneTypeRow; deleted
            // rows are skipped here.
            EnumerableRowCollection<AirplaneTypeRow> q = this.AsEnumerable().Cast<AirplaneTypeRow>().Where(r => r.RowState != DataRowState.Deleted && r.AirplaneTypeID == typeId);
            // Returns null when no undeleted row has this ID.
            return q.FirstOrDefault();
        }

		public int GetAirplaneTypeEngineCount(int typeId)
		{
            EnumerableRowCollection<int> q = this.AsEnumerable().Cast<AirplaneTypeRow>()
                .Where(r => r.RowState != DataRowState.Deleted && r.AirplaneTypeID == typeId)
                .Select(r => r.EngineCount);
            // `FirstOrDefault` on ints gives 0 when no row matches, not the column default of 1.
            return q.FirstOrDefault();
		}

        public string GetTypeName(int typeId)
        {
            AirplaneTypeRow typeRow = GetAirplaneType(typeId);
            if (typeRow != null)
            {
                return typeRow.AirplaneTypeName;
            }
            else
            {
                // A missing type gives the empty string, matching `LookupTypeName`.
                return string.Empty;
            }
        }

        public string GetTypeNameForOrder(int typeId)
        {
            AirplaneTypeRow typeRow = GetAirplaneType(typeId);
            if (typeRow != null)
            {
                // Null and empty descriptions both fall back to the type name. For example, an
                // `OrderDescription` of "" returns `AirplaneTypeName`.
                // `AirplaneTypeRow.AirplaneTypeNameForOrder` applies the same rule.
                if (!string.IsNullOrEmpty(typeRow.OrderDescription))
                {
                    return typeRow.OrderDescription;
                }
                else
                {
                    return typeRow.AirplaneTypeName;
                }
            }
            else
            {
                return string.Empty;
            }
        }

		public System.Collections.Generic.IEnumerable<DataRow> GetTypesForOrders()
		{
			// `Field<bool>` needs a non-null cell. The column default of true fills it for rows
			// added without a value.
			return this.UndeletedRows().Where(r => r.Field<bool>(colIsForOrders));		
		}

		public System.Collections.Generic.IEnumerable<DataRow> GetTypesForPublicOrders()
		{
            // Same filter as `GetTypesForOrders`, but on the public-orders flag.
            return this.UndeletedRows().Where(r => r.Field<bool>(colIsForPublicOrders));		
		}
    }
}
