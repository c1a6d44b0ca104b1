using System;
using System.Data;
using FO.Data;
using FO.Module_Accounts;

namespace FO.Module_WorkActivity
{
    /// <summary>
    /// Entita v modulu Prace a cinnosti
    /// </summary>
    public class EntityWorkActivity : EntityDataSet
    {
        // Deklarace datove tabulky transakce
        private WorkActivityTable _tblWorkActivity = new WorkActivityTable();
        // Datovy manager obsluhujici praci a cinnosti.
        DataManagerWorkActivity _dm = new DataManagerWorkActivity();

        // Konstruktor - v konstruktoru dane entity se pridaji tabulky do kolekce tabulek.
        public EntityWorkActivity()
        {
            // Registering the table in the Tables collection lets the base Validate reach it when
            // it sends validation to every table.
            Tables.Add(this._tblWorkActivity);
        }

        public WorkActivityTable TableWorkActivity { get { return _tblWorkActivity; } }

        //============================================================
        /// <summary>
        /// Zalozi novou entitu
        /// </summary>
        public override void NewEntity()
        {
            // Nejprve zalozi v nove tabulce novy radek
            _tblWorkActivity.NewRecord();

            // vytahne aktualni nastaveni pro vystavbu standardnich hodnot
            WorkActivityPeriod period = WorkActivityPeriodManager.GetCurrentPeriod();

            // NewRecord has already set the period sequence; setting it again here only repeats
            // it, while the rate below is taken from the current period's parameters.
            _tblWorkActivity.colPeriodSequence.Value = period.SequenceNumber;
            // The rate is stored on the entry so later point calculations use the rate that held
            // when the entry was created, not the one in force later.
            _tblWorkActivity.colPointsPerHour.Value = period.Param.AvgPointsPerHour;
        }
        //============================================================
        /// <summary>
        /// Zalozi novou entitu zkopirovanim obsahu z existujici tabulky 
        /// (pouzije se pri kopirovani zaznamu)
        /// </summary>
        /// <returns></returns>
        public override EntityDataSet CopyEntity()
        {
            var entity = new EntityWorkActivity();
            // NewEntity runs before the copy so that columns marked Copy = false (document number,
            // date, period, hours, points) keep fresh defaults instead of the source values.
            entity.NewEntity();

            entity.TableWorkActivity.CopyFromEntityTable(_tblWorkActivity);

            return entity;
        }
        //============================================================
        /// <summary>
        /// Nacte data do entity podle id zaznamu
        /// </summary>
        /// <param name="id">record ID</param>
        public override void LoadEntity(int id)
        {
            _dm.LoadWorkActivity(id, this);
        }
        //============================================================
        /// <summary>
        /// Ulozi entitu do databaze a opet ji nacte.
        /// </summary>
        public override void SaveEntity()
        {
            // Points follow the hours to pay at the entry's rate (HoursToPay x PointsPerHour).
            RecomputePointsCount();

            // tabulka pre prace a cinnosti je auditovatelna - preda se do ni standardni audit info
            EntityDataTableStdColumns.SetAuditColumns(_tblWorkActivity, FO.Users.User.Current.UserName);

            // Ulozi entitu do databaze. A opet nacte.
            _dm.SaveWorkActivity(this);
            // Reloading by RecordID brings back values set by the database, such as the new
            // auto-increment ID after the first save.
            LoadEntity(_tblWorkActivity.colRecordID.GetValue<int>());
        }
        //============================================================
        /// <summary>
        /// Smaze dany zaznam k praci a cinnostem.
        /// </summary>
        public override void DeleteEntity()
        {
            _dm.DeleteWorkActivity(this);
        }
        //============================================================
        /// <summary>
        /// Validace entity - vola se v predkovi, ktery rozesle
        /// pozadavek na validaci do vsech tabulek v kolekci.
        /// </summary>
        public override void Validate()
        {
            base.Validate();

            // je obdobi uzavrene?
            WorkActivityPeriod period = WorkActivityPeriodManager.GetPeriod(_tblWorkActivity.colPeriodSequence.GetValue<int>(), _tblWorkActivity.colYear.GetValue<int>());
            // Entries in a closed period are refused at save time even if every column is valid.
            if (!period.IsOpen)
            {
                BusinessErrors.Add("err_periodCloseSave");
            }

            // Na testovani tabulky WorkActivity
            _tblWorkActivity.Validate();
        }
        //============================================================
        /// <summary>
        /// Prepocet bodoveho ohodnoceni na zaklade hodin a parametru kalibrace
        /// </summary>
        public void RecomputePointsCount()
        {
            // pokud neni nactena exit
            if (!IsLoaded)
            {
                return;
            }

            // Vypocita pocet bodu z hodin k proplaceni
            long entityPointsCount = (long)(this._tblWorkActivity.colHoursToPay.GetValue<Decimal>() * _tblWorkActivity.colPointsPerHour.GetValue<int>());
            // Casting from long to int can overflow for very large hour or rate values, since no
            // range check is done first.
            _tblWorkActivity.colPointsCount.Value = (int)entityPointsCount;
        }

    }//class
}//namespace
