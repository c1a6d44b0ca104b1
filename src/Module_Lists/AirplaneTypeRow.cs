/*
 * Typed row for the airplane type table. Each property reads its cell with `GetValue<T>` and
 * writes through the indexer, using the column fields of the owning `AirplaneTypeDataTable`. Two
 * properties are derived. `AirplaneTypeNameForOrder` picks the order description or falls back to
 * the type name. `WeightAndBalance` converts between an `Aircraft` object and XML text kept in the
 * `BalanceDef` column.
 */
using System;
using System.Data;
using FlightBalance.Utility;
using FO.Data;

namespace FO.Module_Lists
{
    public class AirplaneTypeRow : TypedDataRow<AirplaneTypeDataTable>
    {
        /// <summary>
        /// The `DataRowBuilder` constructor is how a `DataTable` instantiates its rows. The table's
        /// row type must keep this signature.
        /// </summary>
        public AirplaneTypeRow(DataRowBuilder bld) : base(bld){}
        

        public int AirplaneTypeID
        {
            // The ID is read through the table's column field, so the row must belong to an
            // `AirplaneTypeDataTable`.
            get { return GetValue<int>(TypedTable.colAirplaneTypeID); }
            set { this[TypedTable.colAirplaneTypeID] = value; }
        }
        
        public int AirplaneKindID
        {
            get { return GetValue<int>(TypedTable.colAirplaneKindID); }
            set { this[TypedTable.colAirplaneKindID] = value; }
        }
        
        public int ClassID
        {
            get { return GetValue<int>(TypedTable.colClassID); }
            set { this[TypedTable.colClassID] = value; }
        }
        
        public string AirplaneTypeName
        {
            get { return GetValue<string>(TypedTable.colAirplaneTypeName); }
            set { this[TypedTable.colAirplaneTypeName] = value; }
        }

        /// <summary>
        /// Rows added without an engine count hold the column default of 1.
        /// </summary>
        public int EngineCount
        {
            get { return GetValue<int>(TypedTable.colEngineCount); }
            set { this[TypedTable.colEngineCount] = value; }
        }
        
        public bool WatchCycles
        {
            get { return GetValue<bool>(TypedTable.colWatchCycles); }
            set { this[TypedTable.colWatchCycles] = value; }
        }
        
        public bool IsForOrders
        {
            get { return GetValue<bool>(TypedTable.colIsForOrders); }
            set { this[TypedTable.colIsForOrders] = value; }
        }
        
        public bool IsForPublicOrders
        {
            get { return GetValue<bool>(TypedTable.colIsForPublicOrders); }
            set { this[TypedTable.colIsForPublicOrders] = value; }
        }


        public string OrderDescription
        {
            get { return GetValue<string>(TypedTable.colOrderDescription); }
            set { this[TypedTable.colOrderDescription] = value; }
        }
        
        public bool WatchHobbs
        {
            get { return GetValue<bool>(TypedTable.colWatchHobbs); }
            set { this[TypedTable.colWatchHobbs] = value; }
        }

        public bool WatchTach
        {
            get { return GetValue<bool>(TypedTable.colWatchTach); }
            set { this[TypedTable.colWatchTach] = value; }
        }

        public bool WatchRin
        {
            get { return GetValue<bool>(TypedTable.colWatchRin); }
            set { this[TypedTable.colWatchRin] = value; }
        }

        public bool WatchPtc
        {
            get { return GetValue<bool>(TypedTable.colWatchPtc); }
            set { this[TypedTable.colWatchPtc] = value; }
        }

        public bool IsMultipilot
        {
            get { return GetValue<bool>(TypedTable.colIsMultipilot); }
            set { this[TypedTable.colIsMultipilot] = value; }
        }

        public string AirplaneTypeNameForOrder
        {
            get
            {
                // Null or empty `OrderDescription` falls back to `AirplaneTypeName`. This is the
                // same choice as `AirplaneTypeDataTable.GetTypeNameForOrder`.
                if (!string.IsNullOrEmpty(OrderDescription))
                {
                    return OrderDescription;
                }
                else
                {
                    return AirplaneTypeName;
                }
            }
        }
        
        /// <summary>
        /// `BalanceDef` holds the definition as text. Changing the object returned by the getter
        /// does not alter that text; the change has to be assigned back through the setter to be
        /// stored.
        /// </summary>
        public Aircraft WeightAndBalance
        {
            get
            {
                // The stored text is parsed again on every read. A null value means no definition
                // and yields null.
                string strBalance = GetValue<string>(TypedTable.colBalanceDef);
                if (strBalance != null)
                {
                    return Aircraft.LoadFomXml(strBalance);
                }
                return null;
            }
            set
            {
                // Assigning null clears the column to `DBNull`; otherwise the object's `GetXml()`
                // text is stored.
                if (value != null)
                {
                    this[TypedTable.colBalanceDef] = value.GetXml();
                }
                else
                {
                    this[TypedTable.colBalanceDef] = DBNull.Value;
                }
            }
        }
    }
}
