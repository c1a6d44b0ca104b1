using System;
using System.Linq;
using System.Data;


namespace FO.Module_WorkActivity
{
    /// <summary>
    /// Settings for pay by work points, one stored record; Clone is shallow but all members are
    /// value types or strings.
    /// </summary>
    public class WorkActivityParam : ICloneable
    {

        private static WorkActivityParam _default = null;

        /// <summary>
        /// Standardní parametr
        /// </summary>
        public static WorkActivityParam Default 
        { 
            get 
            {
                // Lazily loaded once per process and then cached; later changes in the database
                // are not reread. Not thread safe.
                if (_default == null)
                {
                    _default = new WorkActivityParam();
                    DataManagerWorkActivity dm = new DataManagerWorkActivity();
                    dm.LoadWorkActivityParam(_default);
                }
                return _default; 
            } 
        }

        public static void SaveDefault()
        {
            // Nothing is saved if Default was never read.
            if (_default != null)
            {
                DataManagerWorkActivity dm = new DataManagerWorkActivity();
                dm.SaveWorkActivityParam(_default);
            }
        }

        public WorkActivityParam()
        {
            PeriodLength = 1;                       //spočitatelné měsíce
            UnitCode = WorkActivityUnit.Point.Code; //jednotka výkonu - ETZ
            PointValue = 1;                         //hodnota bodu
            AvgPointsPerHour = 20;                  //hodnota bodu v průměru
            UnifiedCalculation = false;             //jednotná kalkulace

            PayWithDebt = false;                    //Provádět výplty i s dluhem
            DebetHourValue = 1;                     //Hodnota hodinového dluhu
        }

        /// <summary>
        /// ID záznamu (vždy 1)
        /// </summary>
        public int RecordID
        {
            get
            {
                // Fixed key; only a single settings record exists.
                return 1;
            }
        }

        /// <summary>
        /// Délka spočitatelného období (1-měsíc, 3-čtvrtletí, 6-pololetí...)
        /// </summary>
        public int PeriodLength { get; set; }

        /// <summary>
        /// Jednotka výkonu musí mít vždy
        /// </summary>
        public string UnitCode { get; set; }

        /// <summary>
        /// Hodnota bodu
        /// </summary>
        public decimal PointValue { get; set; }

        /// <summary>
        /// Modelový počet bodů za hodinu
        /// </summary>
        public int AvgPointsPerHour { get; set; }

        /// <summary>
        /// Kalkulace pracovnících v jednom kroku bez zadávání hodin
        /// </summary>
        public bool UnifiedCalculation { get; set; }

        /// <summary>
        /// Hodiny minulého období
        /// </summary>
        public decimal LastPeriodHours { get; set; }

        /// <summary>
        /// Aktuální hodiny
        /// </summary>
        public decimal ActualPeriodHours { get; set; }

        /// <summary>
        /// Provádět výplaty i v případě, že kalkulace je v dluhu
        /// </summary>
        public bool PayWithDebt { get; set; }

        /// <summary>
        /// Hodnota za hodinu dluhu
        /// </summary>
        public decimal DebetHourValue { get; set; }

        /// <summary>
        /// Klonování
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            return this.MemberwiseClone();
        }


        public void FillFromDataRow(DataRow r)
        {
            // PeriodLength is optional in the source row and keeps its default when the column is
            // absent; the other columns must exist and be non-null or Field throws.
            if (r.Table.Columns.Contains("PeriodLength"))
                this.PeriodLength = r.Field<int>("PeriodLength");

            this.UnitCode = r.Field<string>("UnitCode");
            this.PointValue = r.Field<decimal>("PointValue");
            this.AvgPointsPerHour = r.Field<int>("AvgPointsPerHour");
            this.UnifiedCalculation = r.Field<bool>("UnifiedCalculation");

            this.LastPeriodHours = r.Field<decimal>("LastPeriodHours");
            this.ActualPeriodHours = r.Field<decimal>("ActualPeriodHours");
            this.PayWithDebt = r.Field<bool>("PayWithDebt");
            this.DebetHourValue = r.Field<decimal>("DebetHourValue");
        }

    }
}
