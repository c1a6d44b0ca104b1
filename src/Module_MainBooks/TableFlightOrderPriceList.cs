/*
 * Defines the header table of a price list, with airplane type, description, voucher image name
 * and audit columns. It supports creating a new record, validation and image copying.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using FO.Data; 
using FO.Utility;

namespace FO.Module_MainBooks
{
    public class TableFlightOrderPriceList : EntityDataTable
    {
	    public new const string TABLE_NAME = "tblFlightOrderPriceList";

        #region Столбцы

        public readonly EntityDataColumnAutoIncrement colFlightOrderPriceListID			= new EntityDataColumnAutoIncrement("FlightOrderPriceListID");
        public readonly EntityDataColumn colAirplaneTypeID					= new EntityDataColumn("AirplaneTypeID", typeof(int)){Copy=false};
        public readonly EntityDataColumn colDescription					= new EntityDataColumn("Description", typeof(string));
        public readonly EntityDataColumn colVoucherImage					= new EntityDataColumn("VoucherImage", typeof(string));
        #endregion

     public TableFlightOrderPriceList()
	{
		TableName = TABLE_NAME;
		Columns.AddRange(new DataColumn[]{   colFlightOrderPriceListID,colAirplaneTypeID,colDescription,colVoucherImage});
		EntityDataTableStdColumns.AddAuditColumns(this);
	}

    public void NewRecord()
    {
        // Clears first, so the table holds exactly one new row afterwards.
        Clear();
        DataRow newRow = NewRow();        
        Rows.Add(newRow);
    }

    public override void Validate()
    {
        base.Validate();

        // An airplane type ID of 0 counts as not chosen and puts an error key on the column.
        if (colAirplaneTypeID.GetValue<int>() == 0)
        {
            colAirplaneTypeID.Error = "err_flightOrderPriceList_setAirplaneType";
        }
    }

    public void CopyImages()
    {
        var img = colVoucherImage.GetValue<string>();
        // Null or empty image names are left alone. Otherwise the value is replaced by the name
        // CopyImage returns.
        if (!string.IsNullOrEmpty(img))
        {
            colVoucherImage.Value = ImageStoreManager.CopyImage(img);            
        }
    }

    }
}
