/*
 * Plain carrier for a maintenance task's name, price type, fixed and hourly price and airplane
 * type, with no behavior of its own.
 */
using FO.Data;
using FO.Module_Serv;

namespace FO.Module_Lists
{
    public class MaintenanceTaskTransferItem
    {
        public string Name { get; set; }

        public ServWorkItemPriceType PriceType { get; set; }

        public decimal Price { get; set; }

        public decimal HourlyPrice { get; set; }

        public int AirplaneTypeId { get; set; }

        public string AirplaneTypeSpec { get; set; }
    }
}
