/*
 * Holds two in-memory lookup tables, one of stock supplies and one of their serial numbers, each
 * built from EntityDataColumn objects and given a fixed table name. The lookup methods scan rows
 * with LINQ for the first row matching an ID. When none matches, each falls back to its own
 * default value. A filtered view over the supplies table exposes those of type 1.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FO.Data;
using System.Windows.Forms;

namespace FO.Module_Stores
{
    /// <summary>
    /// Tabulka nastaveni skupin zbozi
    /// </summary>
    public class StockSupplyListTable : DataTable
    {
        public const string TABLE_NAME = "tblStockSupply";

        public readonly EntityDataColumnAutoIncrement colStockSupplyID = new EntityDataColumnAutoIncrement("StockSupplyID");
        public readonly EntityDataColumn colName = new EntityDataColumn("Name",typeof(string));
        public readonly EntityDataColumn colStockSupplyTypeID = new EntityDataColumn("StockSupplyTypeID", typeof(int));
        public readonly EntityDataColumn colIsPrimary = new EntityDataColumn("IsPrimary", typeof(bool));
        public readonly EntityDataColumn colMeasureUnit = new EntityDataColumn("MeasureUnit", typeof(string));

        public StockSupplyListTable()
        {
            DataColumn[] cols = new DataColumn[] {
                colStockSupplyID,
                colName,colStockSupplyTypeID,colIsPrimary,colMeasureUnit
            };
            this.Columns.AddRange(cols);
            TableName = TABLE_NAME;
            
            //**********
            //Views
            //*********
            ViewFuel = new DataView(this);
            // The view stays bound to the table, so rows added or changed later are filtered in
            // without rebuilding it.
            ViewFuel.RowFilter = string.Format("{0}=1", colStockSupplyTypeID.ColumnName);
        }
        #region Views

        public DataView ViewFuel { get; private set; }
        
        #endregion
        
        public string GetStockSupplyName(int stockSupplyId)
        {
            // Returns the name of the first row with this ID; a missing row and a null name both
            // give an empty string. Field<int> throws on a null ID, so every row needs one.
            var nmRows = from r in this.AsEnumerable().Cast<DataRow>()
                         where r.Field<int>(colStockSupplyID) == stockSupplyId
                         select r.Field<string>(colName);

            string name = nmRows.FirstOrDefault();
            if (name == null)
            {
                name = string.Empty;
            }
            return name;
        }

        public int GetStockSupplyTypeID(int stockSupplyId)
        {
            // Returns 0 when no row has this ID.
            var nmRows = from r in this.AsEnumerable()
                         where r.Field<int>(colStockSupplyID) == stockSupplyId
                         select r.Field<int>(colStockSupplyTypeID);

            return nmRows.FirstOrDefault();
        }

        public int GetPrimaryStockSupplyID()
        {
            // With several primary rows the first in table order wins, and 0 comes back when none
            // is primary; IsPrimary must not be null for Field<bool>.
            var nmRows = from r in this.AsEnumerable()
                         where r.Field<bool>(colIsPrimary)
                         select r.Field<int>(colStockSupplyID);

            return nmRows.FirstOrDefault();
        }

        public string GetMeasureUnit(int stockSupplyId)
        {
            // Unlike the other lookups it goes through UndeletedRows, and it returns null, not an
            // empty string, when nothing matches.
            return this.UndeletedRows().Where(r => r.Field<int>(colStockSupplyID) == stockSupplyId)
                .Select(r => r.ConvertField<string>(colMeasureUnit))
                .FirstOrDefault();
        }
    }

    public class StockSupplySerialNumberListTable : DataTable
    {
        public const string TABLE_NAME = "tblStockSupplySerialNumber";

        public readonly EntityDataColumnAutoIncrement colStockSupplySerialNumberID = new EntityDataColumnAutoIncrement("StockSupplySerialNumberID");
        public readonly EntityDataColumn colStockSupplyID = new EntityDataColumn("StockSupplyID",typeof(int));
        public readonly EntityDataColumn colRegistrationNumber = new EntityDataColumn("RegistrationNumber",typeof(string));
        public readonly EntityDataColumn colPartNumber = new EntityDataColumn("PartNumber",typeof(string));
        public readonly EntityDataColumn colSerialNumber = new EntityDataColumn("SerialNumber",typeof(string));

        public StockSupplySerialNumberListTable()
        {
            EntityDataColumn[] cols = new EntityDataColumn[] {
                colStockSupplySerialNumberID,
                colStockSupplyID,colRegistrationNumber,colPartNumber,colSerialNumber
            };
            this.Columns.AddRange(cols);

            TableName = TABLE_NAME;
        }

        public string GetSerialNumberText(int serialNumberId)
        {
            // ID 0 short-circuits to an empty string without searching.
            if (serialNumberId == 0)
            {
                return string.Empty;
            }

            // XXX is what the caller gets when the ID is not in the table.
            string txt = "XXX";

            var numbers = (from r in this.AsEnumerable().Cast<DataRow>()
                    where r.Field<int>(colStockSupplySerialNumberID) == serialNumberId
                        select new SerialNumberParts<string, string, string>(r.ConvertField<string>(colRegistrationNumber), r.ConvertField<string>(colSerialNumber), r.ConvertField<string>(colPartNumber))
                        ).FirstOrDefault();
            
            // Takes the first non-empty text in the order serial number, registration number, part
            // number, and uses three dashes when all are empty. For example, an empty serial and a
            // registration of R1 give R1.
            if (numbers != null)
            {
                txt = numbers.SerialNumber;
                if (string.IsNullOrEmpty(txt))
                {
                    txt = numbers.RegistrationNumber;
                }

                if (string.IsNullOrEmpty(txt))
                {
                    txt = numbers.PartNumber;
                }

                if (string.IsNullOrEmpty(txt))
                {
                    txt = "---";
                }
            }
            
            return txt;
        }
    }
}
