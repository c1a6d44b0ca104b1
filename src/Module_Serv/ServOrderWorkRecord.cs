using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FO.Data;

namespace FO.Module_Serv
{
    /// <summary>
    /// One logged piece of work by a worker on a work item, with its checklist entries and the
    /// state of the order it belongs to.
    /// </summary>
    public class ServOrderWorkRecord
    {
        public int ID { get; set; }

        public int WorkItemID { get; set; }

        public int WorkerID { get; set; }

        public DateTime TimeFrom { get; set; }

        public DateTime TimeTo { get; set; }

        public decimal Hours { get; set; }

        /// <summary>
        /// Úkol je splněn
        /// </summary>
        public bool IsComplete { get; set; }

        /// <summary>
        /// Úkol je prohlédnut
        /// </summary>
        public bool IsChecked { get; set; }

        /// <summary>
        /// Úkol nebyl proveden
        /// </summary>
        public bool IsNA { get; set; }

        public int JobCardID { get; set; }

        /// <summary>
        /// Kontrolní list je splněn
        /// </summary>
        public bool IsJobCardComplete { get; set; }

        /// <summary>
        /// Kontrolní list je prohlédnut
        /// </summary>
        public bool IsJobCardChecked { get; set; }

        public string Note { get; set; }

        /// <summary>
        /// Pracovní záznam je označen jako práce přesčas.
        /// </summary>
        public bool IsOvertime { get; set; }

        /// <summary>
        /// Objednávka, ke které se záznam vztahuje.
        /// </summary>
        public int OrderID { get; set; }

        /// <summary>
        /// Stav servisní ojednávky
        /// </summary>
        public ServOrderState OrderState { get; set; }

        /// <summary>
        /// Položky kontolního formuláře.
        /// </summary>
        public List<JobCardWorkRecordItem> JobCardItems { get; private set; }

        /// <summary>
        /// The checklist list is never null, and a new record starts with its order in the Planned
        /// state.
        /// </summary>
        public ServOrderWorkRecord()
        {
            JobCardItems = new List<JobCardWorkRecordItem>();
            OrderState = ServOrderState.Planned;
        }


        /// <summary>
        /// Vrací výchozí hodnotu Od pro vykazování práce den dopředu.
        /// </summary>
        public static DateTime GetDefaultTimeFrom(int workerID)
        {
            // The default start is 6:30 on the current day.
            var presetTime = new DateTime(DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day,6,30,0);
            var dm = new DataManagerServWorker();
            // If the worker's last logged work ends today, the new record continues from that
            // time, for example a finish at 14:15 today gives 14:15. With no earlier work, or a
            // finish on another day, the default is 6:30 today.
            var lastFinishTime = dm.GetLastWorkFinishTime(workerID);
            if (lastFinishTime.HasValue && lastFinishTime.HasValue)
            {
                if (lastFinishTime.Value.Date == presetTime.Date)
                {
                    return lastFinishTime.Value;
                }
                else
                { 
                    return presetTime;
                }
            }

            return presetTime;
        }

    }
    //******************************************************************************************************************************************    
    public class JobCardWorkRecordItem
    {
        public int JobCardItemID { get; set; }

        public string Note { get; set; }

        /// <summary>
        /// Prohlášení hodnoty jednotlivé položky kontrolního listu, zda je na stavu kritická.
        /// </summary>
        public bool IsCritical { get; set; }                  
    }

    //******************************************************************************************************************************************    
    /// <summary>
    /// Jeden záznam o splnění úkolu dnes (na této instanci)
    /// </summary>
    public class WorkCompleteRecord
    {
        public int WorkerID { get; set; }

        public DateTime Time { get; set; }

        /// <summary>
        /// Počet splněných úkolů vykázaných v daném časovém okamžiku.
        /// </summary>
        public int Count { get; set; }
    }

    /// <summary>
    /// Jeden záznam o splnění položky kontrolního listu dnes
    /// </summary>
    public class JobCardCompleteRecord : WorkCompleteRecord
    {
        public int JobCardItemID { get; set; }

        public bool IsCritical { get; set; }
    }
}
