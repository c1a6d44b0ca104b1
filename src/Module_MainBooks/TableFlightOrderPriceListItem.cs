/*
 * Defines the price list item table, whose rows point to their header through
 * FlightOrderPriceListID, with name, ETE, price and order number columns. It offers the highest
 * order number and lookup of an item by ID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using FO.Data;


namespace FO.Module_MainBooks
{
    public class TableFlightOrderPriceListItem : EntityDataTable
    {
	    public new const string TABLE_NAME = "tblFlightOrderPriceListItem";

        #region Столбцы

        public readonly EntityDataColumnAutoIncrement colFlightOrderPriceListItemID		= new EntityDataColumnAutoIncrement("FlightOrderPriceListItemID");
        public readonly EntityDataColumn colFlightOrderPriceListID	                    = new EntityDataColumn("FlightOrderPriceListID", typeof(int)){Copy=false};
        public readonly EntityDataColumn colName					                    = new EntityDataColumn("Name", typeof(string));
        /// <summary>
        /// New items start with ETE 0, Price 0 and OrderNum 1.
        /// </summary>
        public readonly EntityDataColumn colETE						                    = new EntityDataColumn("ETE", typeof(int)){DefaultValue=0};
        public readonly EntityDataColumn colPrice					                    = new EntityDataColumn("Price", typeof(decimal)){DefaultValue=0M};
        public readonly EntityDataColumn colOrderNum					                = new EntityDataColumn("OrderNum", typeof(int)){DefaultValue=1 };
        #endregion

        public TableFlightOrderPriceListItem()
	    {
		    TableName = TABLE_NAME;
            Columns.AddRange(new DataColumn[]{
                colFlightOrderPriceListItemID, colFlightOrderPriceListID, colName, colETE, colPrice, colOrderNum
            });
	    }

        /// <summary>
        /// Получить максимальный порядковый номер.
        /// </summary>
        /// <returns></returns>
        public int GetMaxOrder()
        {
            // Without rows the result is 0, so AddNewItem numbers the first item 1. Otherwise the
            // Max of the converted OrderNum values is returned, for example 7 for rows numbered 3
            // and 7.
            if (this.UndeletedRows().Count() > 0)
            {
                return this.UndeletedRows().Select(r => 
                    DataUtility.ConvertField<int>(r,colOrderNum)).Max(); 
            }
            return 0;
        }

        public DataRow GetItemRow(int itemId)
        {
            // Gives null when no row from UndeletedRows has the ID.
            return this.UndeletedRows().Where(r => r.Field<int>(colFlightOrderPriceListItemID) == itemId).FirstOrDefault();
        }
    }
}
