/*
 * One work-activity period, identified by PeriodID, with its sequence number, year, active and
 * open flags, and internal document number. Its WorkActivityParam is loaded on first access for a
 * saved period. Otherwise it is a copy of WorkActivityParam.Default. Save writes the period
 * through DataManagerWorkActivity and keeps the ID it returns.
 */
using System.Data;
using FO.Data;

namespace FO.Module_WorkActivity
{
    public class WorkActivityPeriod
    {
        private WorkActivityParam _param = null;

        public int PeriodID
        {
            get;
            set;
        }
        
        public int SequenceNumber
        {
            get;
            set;
        }

        public int Year
        {
            get;
            set;
        }

        public bool IsActive
        {
            get;
            set;            
        }

        public bool IsOpen
        {
            get;
            set;
        }

        public string InternalDocNumber
        {
            get;
            set;
        }

        public WorkActivityParam Param
        {
            get
            {
                // A PeriodID of 0 or less means the period is unsaved, so no load is attempted. If
                // the load returns null, or the period is unsaved, the default copy is used
                // instead, so a parameter set is never fetched twice once cached.
                if (_param == null && PeriodID > 0)
                {
                    DataManagerWorkActivity dm = new DataManagerWorkActivity();
                    _param = dm.LoadPeriodParam(PeriodID);
                }

                if (_param == null)
                {
                    _param = CreateNewParam();
                }

                return _param;
            }
            set
            {
                _param = value;
            }
        }


        public void FillFromDataRow(DataRow row)
        {
            PeriodID = row.Field<int>("PeriodID");
            SequenceNumber = row.Field<int>("SequenceNumber");
            Year = row.ConvertField<int>("Year");
            IsActive = row.Field<bool>("IsActive");
            IsOpen = row.Field<bool>("IsOpen");
            InternalDocNumber = row.ConvertField<string>("InternalDocNumber");
        }

        /// <summary>
        /// _param is set here directly, so the Param getter never goes to the database for a period
        /// that has not been saved yet. PeriodID stays 0 until Save.
        /// </summary>
        public static WorkActivityPeriod CreateNew(int sequenceNum, int year)
        {
            return new WorkActivityPeriod()
            {
                SequenceNumber = sequenceNum,
                Year = year,
                _param = CreateNewParam()
            };
        }

        public void Save()
        {
            DataManagerWorkActivity dm = new DataManagerWorkActivity();
            // Storing the returned ID is what lets a later Param access load this period's
            // parameters when none are cached.
            PeriodID = dm.SavePeriod(this);
        }

        private static WorkActivityParam CreateNewParam()
        {
            // Cloning keeps edits to one period's parameters from changing the shared Default
            // instance.
            WorkActivityParam param = WorkActivityParam.Default.Clone() as WorkActivityParam;

            return param;
        }
    }
}
