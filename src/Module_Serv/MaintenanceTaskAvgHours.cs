/*
 * Pairs a maintenance task ID with an average hours value.
 */
namespace FO.Module_Serv
{ 
    public class MaintenanceTaskAvgHours
    {
        public int MaintenanceTaskId { get; set; }

        public decimal AvgHours { get; set; }
    }
}
