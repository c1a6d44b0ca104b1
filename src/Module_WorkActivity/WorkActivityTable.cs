using System;
using System.Collections.Generic;
using FO.Data;
using FO.Gen;
using System.Data;
using FO.Module_Accounts;

namespace FO.Module_WorkActivity
{
    /// <summary>
    /// Tabulka Prace a cinnosti
    /// </summary>
    public class WorkActivityTable : EntityDataTable
    {
        // Konstanty tabulky
        public const string TABLE_NAME = "tblWorkActivity";

        // Sloupce databazove tabulky
        public readonly EntityDataColumnAutoIncrement colRecordID = new EntityDataColumnAutoIncrement("RecordID");
        /// <summary>
        /// The document number is not copied, so a copied entry gets the next number from NewRecord
        /// instead of repeating the source's number.
        /// </summary>
        public readonly EntityDataColumn colDocNumber = new EntityDataColumn("DocNumber", typeof(String)) { Copy = false }; // Neprenasi se v copy tabulky
        public readonly EntityDataColumn colActivityDate = new EntityDataColumn("ActivityDate", typeof(DateTime)) { Copy = false }; // neprenasi se pri operaci copy

        public readonly EntityDataColumn colAccountID = new EntityDataColumn("AccountID", typeof(Int32)); // ucet
        public readonly EntityDataColumn colDebetAccountID = new EntityDataColumn("DebetAccountID", typeof(Int32)); // ucet
        public readonly EntityDataColumn colDescription = new EntityDataColumn("Description", typeof(String));   // popis prace a cinnosti

        /// <summary>
        /// Period, year, hours and points are left out of copies, so a copy starts in the current
        /// period with zero hours.
        /// </summary>
        public readonly EntityDataColumn colPeriodSequence = new EntityDataColumn("PeriodSequence", typeof(Int32)) { DefaultValue = 0, Copy = false }; // Poradove cislo periody
        public readonly EntityDataColumn colYear = new EntityDataColumn("Year", typeof(Int32)) { DefaultValue = 0, Copy = false }; // rok
        public readonly EntityDataColumn colHoursFromDuty = new EntityDataColumn("HoursFromDuty", typeof(Decimal)) { DefaultValue = 0, Copy = false }; // skutecny pocet hodin
        public readonly EntityDataColumn colHoursToPay = new EntityDataColumn("HoursToPay", typeof(Decimal)) { DefaultValue = 0, Copy = false }; // pocet hodin prevedeny na pocet hodin k proplaceni
        public readonly EntityDataColumn colPointsCount = new EntityDataColumn("PointsCount", typeof(Int32)) { DefaultValue = 0, Copy = false }; // bodove ohodnoceni
        /// <summary>
        /// Unlike the hours, the rate is copied, so a copy keeps the source entry's points per hour
        /// instead of the current period's rate.
        /// </summary>
        public readonly EntityDataColumn colPointsPerHour = new EntityDataColumn("PointsPerHour", typeof(Int32)) { DefaultValue = 0 }; // bodu za hodinu

        public readonly EntityDataColumn colNote = new EntityDataColumn("Note", typeof(String));

        public WorkActivityTable()
        {
            // Kolekce je naplnena sloupci.
            var columns = new EntityDataColumn[]{
                this.colRecordID, 
                this.colDocNumber, 
                this.colActivityDate,
                this.colAccountID, 
                this.colDebetAccountID, 
                this.colDescription,
                this.colPeriodSequence,
                this.colYear,
                this.colHoursFromDuty,
                this.colHoursToPay,
                this.colPointsCount,
                this.colPointsPerHour,
                this.colNote};

            // Ty jsou pridany mezi Columns dane tabulky
            base.Columns.AddRange(columns);
            // K tabulce se pridavaji jeste audit columns.
            EntityDataTableStdColumns.AddAuditColumns(this);
            // Konecne je nastaveno jmeno tabulky
            base.TableName = TABLE_NAME;
        }
        //============================================================
        /// <summary>
        /// Nove prazdne udaje
        /// </summary>
        public void NewRecord()
        {
            // Clearing first keeps the table at exactly one row, since all column accessors act on
            // a single current row.
            this.Clear();

            // Tabulka za pouzije jednou
            DataRow row = NewRow();
            Rows.Add(row);

            // Nastavit promenne, ktere se naplni do defaultnich sloupcu
            this.colActivityDate.Value = ImplicitFlightDate.Date;

            // Cislo dokladu pro aktualni ucetni rok.
            this.colDocNumber.Value = DocNumberLineManagers.WorkActivityUnknownDocNumLine.GetNextDocNumber(EconomicalPeriodManager.Current.Year);

            // Nastavi aktualni obdobi.
            WorkActivityPeriod period = WorkActivityPeriodManager.GetCurrentPeriod();

            this.colPeriodSequence.Value = period.SequenceNumber;
            // Sequence and year together identify the period; Validate looks up the period by both
            // values.
            this.colYear.Value = period.Year;
        }
        //============================================================
        /// <summary>
        /// Validuje zaznamy v tabulce
        /// </summary>
        public override void Validate()
        {
            base.Validate();

            // Zero is the default for an unset account, so zero counts as not filled in.
            if (this.colAccountID.GetValue<int>() == 0)
            {
                // Pokud ucet neni vyplnen je to chyba
                this.colAccountID.Error = "err_setAccountID";
            }
            // Pokud neni vyplnen debetni ucet je to take chyba
            if (this.colDebetAccountID.GetValue<int>() == 0)
            {
                this.colDebetAccountID.Error = "err_setDebetAccountID";
            }

            // kontrola zda datum spada do roku obdobi
            WorkActivityPeriod period = WorkActivityPeriodManager.GetPeriod(this.colPeriodSequence.GetValue<int>(), this.colYear.GetValue<int>());
            // The activity date must lie in the period's calendar year, so a date carried over
            // from another year is flagged here.
            if (period.Year != this.colActivityDate.GetValue<DateTime>().Year)
            {
                this.colActivityDate.Error = "err_activityDateOutOfPeriod";
            }

            // pokud neni vypocet jednotny, musi mit ucet clensky tarif
            if (!period.Param.UnifiedCalculation)
            {
                var memberTariff = DataManagerPeople.GetMemberTariff(this.colAccountID.GetValue<int>());
                if (memberTariff == null)
                {
                    // This error replaces any earlier err_setAccountID on the same column.
                    this.colAccountID.Error = "err_notMemberTariff";
                }
            }
        }
        //============================================================
    }//class
}
