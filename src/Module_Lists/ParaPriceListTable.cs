/*
 * A TariffTable whose only difference is that its table name is set to tblParaPriceList.
 */
using FO.Data;
using FO.Module_Calendar;

namespace FO.Module_Lists
{
    public class ParaPriceListTable : TariffTable
    {
        private const string TABLE_NAME = "tblParaPriceList";

        public ParaPriceListTable()
        {
            TableName = TABLE_NAME;
        }
    }
}
