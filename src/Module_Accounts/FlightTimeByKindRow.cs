namespace FO.Module_Accounts {
    using System;
    using System.Linq;
    using FO;
    using FO.Data;
    using FO.Gen;
    using FO.Users;
    using FO.Module_Lists;
    using System.Data;
    using Microsoft.Practices.EnterpriseLibrary.Data;

    /// <summary>
    /// Row containing pilot flight time by airplane kind.
    /// </summary>
    /// <remarks>
    /// This code has been generated using a template. <br />
    /// Manual changes may be overwritten.
    /// </remarks>
    public class FlightTimeByKindRow : FO.Data.TypedDataRow<AccountFlightTimeByKindTable> {

        /// <summary>
        /// Initializes a new instance of the <see cref="FlightTimeByKindRow"/> class.
        /// </summary>
        /// <param name="bld">The row builder.</param>
        public FlightTimeByKindRow(System.Data.DataRowBuilder bld)
            : base(bld) {
        }

        /// <summary>
        /// Gets or sets the unique ID.
        /// </summary>
        public System.Int32 RecordID {
            get { return GetValue<System.Int32>(TypedTable.colRecordID); }
            set { this[TypedTable.colRecordID] = value; }
        }

        /// <summary>
        /// Gets or sets ID of item in ACCOUNT table.
        /// </summary>
        public System.Int32 AccountID {
            get { return GetValue<System.Int32>(TypedTable.colAccountID); }
            set { this[TypedTable.colAccountID] = value; }
        }

        /// <summary>
        /// Gets or sets ID of item in AIRPLANE_KIND table.
        /// </summary>
        public System.Int32 AirplaneKindID {
            get { return GetValue<System.Int32>(TypedTable.colAirplaneKindID); }
            set { this[TypedTable.colAirplaneKindID] = value; }
        }

        /// <summary>
        /// Gets or sets year of period.
        /// </summary>
        public System.Int32 Year {
            get { return GetValue<System.Int32>(TypedTable.colYear); }
            set { this[TypedTable.colYear] = value; }
        }

        /// <summary>
        /// Gets Sum of hours.
        /// </summary>
        public System.Int32 SumHours {
            get { return GetValue<System.Int32>(TypedTable.colSumHours); }
        }

        /// <summary>
        /// Gets Sum of TOs.
        /// </summary>
        public System.Int32 SumTOs {
            get { return GetValue<System.Int32>(TypedTable.colSumTOs); }
        }

        /// <summary>
        /// Gets or sets period.
        /// </summary>
        public System.String Period {
            get { return GetValue<System.String>(TypedTable.colPeriod); }
            set { this[TypedTable.colPeriod] = value; }
        }

        /// <summary>
        /// Gets or sets Solo hours.
        /// </summary>
        public System.Int32 SoloHours {
            get { return GetValue<System.Int32>(TypedTable.colSoloHours); }
            set { this[TypedTable.colSoloHours] = value; }
        }

        /// <summary>
        /// Gets or sets Solo TOs.
        /// </summary>
        public System.Int32 SoloTOs {
            get { return GetValue<System.Int32>(TypedTable.colSoloTOs); }
            set { this[TypedTable.colSoloTOs] = value; }
        }

        /// <summary>
        /// Gets or sets Dual hours.
        /// </summary>
        public System.Int32 DualHours {
            get { return GetValue<System.Int32>(TypedTable.colDualHours); }
            set { this[TypedTable.colDualHours] = value; }
        }

        /// <summary>
        /// Gets or sets Dual TOs.
        /// </summary>
        public System.Int32 DualTOs {
            get { return GetValue<System.Int32>(TypedTable.colDualTOs); }
            set { this[TypedTable.colDualTOs] = value; }
        }

        /// <summary>
        /// Gets or sets Instructor hours.
        /// </summary>
        public System.Int32 InstructorHours {
            get { return GetValue<System.Int32>(TypedTable.colInstructorHours); }
            set { this[TypedTable.colInstructorHours] = value; }
        }

        /// <summary>
        /// Gets or sets Instructor TOs.
        /// </summary>
        public System.Int32 InstructorTOs {
            get { return GetValue<System.Int32>(TypedTable.colInstructorTOs); }
            set { this[TypedTable.colInstructorTOs] = value; }
        }

        /// <summary>
        /// Gets or sets Instruments hours.
        /// </summary>
        public System.Int32 InstrumentsHours {
            get { return GetValue<System.Int32>(TypedTable.colInstrumentsHours); }
            set { this[TypedTable.colInstrumentsHours] = value; }
        }

        /// <summary>
        /// Gets or sets Instruments TOs.
        /// </summary>
        public System.Int32 InstrumentsTOs {
            get { return GetValue<System.Int32>(TypedTable.colInstrumentsTOs); }
            set { this[TypedTable.colInstrumentsTOs] = value; }
        }

        /// <summary>
        /// Gets or sets Acrobatics hours.
        /// </summary>
        public System.Int32 AcroHours {
            get { return GetValue<System.Int32>(TypedTable.colAcroHours); }
            set { this[TypedTable.colAcroHours] = value; }
        }

        /// <summary>
        /// Gets or sets Acrobatics TOs.
        /// </summary>
        public System.Int32 AcroTOs {
            get { return GetValue<System.Int32>(TypedTable.colAcroTOs); }
            set { this[TypedTable.colAcroTOs] = value; }
        }

        /// <summary>
        /// Gets or sets Night hours.
        /// </summary>
        public System.Int32 NightHours {
            get { return GetValue<System.Int32>(TypedTable.colNightHours); }
            set { this[TypedTable.colNightHours] = value; }
        }

        /// <summary>
        /// Gets or sets Night TOs.
        /// </summary>
        public System.Int32 NightTOs {
            get { return GetValue<System.Int32>(TypedTable.colNightTOs); }
            set { this[TypedTable.colNightTOs] = value; }
        }

        /// <summary>
        /// Gets or sets IFR hours.
        /// </summary>
        public System.Int32 IFRHours {
            get { return GetValue<System.Int32>(TypedTable.colIFRHours); }
            set { this[TypedTable.colIFRHours] = value; }
        }

        /// <summary>
        /// Gets or sets IFR TOs.
        /// </summary>
        public System.Int32 IFRTOs {
            get { return GetValue<System.Int32>(TypedTable.colIFRTOs); }
            set { this[TypedTable.colIFRTOs] = value; }
        }

        /// <summary>
        /// Gets or sets FO hours.
        /// </summary>
        public System.Int32 FOHours {
            get { return GetValue<System.Int32>(TypedTable.colFoHours); }
            set { this[TypedTable.colFoHours] = value; }
        }

        /// <summary>
        /// Gets or sets FO TOs.
        /// </summary>
        public System.Int32 FOTOs {
            get { return GetValue<System.Int32>(TypedTable.colFOTOs); }
            set { this[TypedTable.colFOTOs] = value; }
        }

        /// <summary>
        /// Gets or sets Tow TOs.
        /// </summary>
        public System.Int32 TowTOs {
            get { return GetValue<System.Int32>(TypedTable.colTowTOs); }
            set { this[TypedTable.colTowTOs] = value; }
        }

        /// <summary>
        /// Gets or sets Winch TOs.
        /// </summary>
        public System.Int32 WinchTOs {
            get { return GetValue<System.Int32>(TypedTable.colWinchTOs); }
            set { this[TypedTable.colWinchTOs] = value; }
        }

        /// <summary>
        /// Gets or sets Km.
        /// </summary>
        public System.Int32 Km {
            get { return GetValue<System.Int32>(TypedTable.colKm); }
            set { this[TypedTable.colKm] = value; }
        }

        /// <summary>
        /// Gets or sets Cloud hours.
        /// </summary>
        public System.Int32 CloudHours {
            get { return GetValue<System.Int32>(TypedTable.colCloudHours); }
            set { this[TypedTable.colCloudHours] = value; }
        }

        /// <summary>
        /// Gets or sets Multi hours.
        /// </summary>
        public System.Int32 MultiHours {
            get { return GetValue<System.Int32>(TypedTable.colMultiHours); }
            set { this[TypedTable.colMultiHours] = value; }
        }

        /// <summary>
        /// Gets or sets Car TO.
        /// </summary>
        public System.Int32 CarTOs {
            get { return GetValue<System.Int32>(TypedTable.colCarTOs); }
            set { this[TypedTable.colCarTOs] = value; }
        }

        /// <summary>
        /// Gets or sets Bungee TOs.
        /// </summary>
        public System.Int32 BungeeTOs {
            get { return GetValue<System.Int32>(TypedTable.colBungeeTOs); }
            set { this[TypedTable.colBungeeTOs] = value; }
        }

        /// <summary>
        /// Gets or sets Self TO.
        /// </summary>
        public System.Int32 SelfTOs {
            get { return GetValue<System.Int32>(TypedTable.colSelfTOs); }
            set { this[TypedTable.colSelfTOs] = value; }
        }

        /// <summary>
        /// Gets or sets Last start.
        /// </summary>
        public System.Nullable<System.DateTime> LastStart {
            get { return GetValue<System.Nullable<System.DateTime>>(TypedTable.colLastStart); }
            set { this[TypedTable.colLastStart] = value; }
        }

        /// <summary>
        /// Overwrites this row's counters with the field-by-field sum of two rows, for example
        /// SoloHours 12 and 30 give 42. Either argument may be this row itself. Year, Period,
        /// SumHours, SumTOs and LastStart are not touched, so the caller sets them separately.
        /// </summary>
        public void AcceptSum(FlightTimeByKindRow row1, FlightTimeByKindRow row2) {
            // The sums are unchecked Int32 additions, so a total past Int32.MaxValue wraps to a
            // negative value instead of throwing.
            this.SoloHours = row1.SoloHours + row2.SoloHours;
            this.SoloTOs = row1.SoloTOs + row2.SoloTOs;
            this.DualHours = row1.DualHours + row2.DualHours;
            this.DualTOs = row1.DualTOs + row2.DualTOs;
            this.InstructorHours = row1.InstructorHours + row2.InstructorHours;
            this.InstructorTOs = row1.InstructorTOs + row2.InstructorTOs;
            this.InstrumentsHours = row1.InstrumentsHours + row2.InstrumentsHours;
            this.InstrumentsTOs = row1.InstrumentsTOs + row2.InstrumentsTOs;
            this.AcroHours = row1.AcroHours + row2.AcroHours;
            this.AcroTOs = row1.AcroTOs + row2.AcroTOs;
            this.NightHours = row1.NightHours + row2.NightHours;
            this.NightTOs = row1.NightTOs + row2.NightTOs;
            this.IFRHours = row1.IFRHours + row2.IFRHours;
            this.IFRTOs = row1.IFRTOs + row2.IFRTOs;
            this.FOHours = row1.FOHours + row2.FOHours;
            this.FOTOs = row1.FOTOs + row2.FOTOs;
            this.TowTOs = row1.TowTOs + row2.TowTOs;
            this.WinchTOs = row1.WinchTOs + row2.WinchTOs;
            this.Km = row1.Km + row2.Km;
            this.CloudHours = row1.CloudHours + row2.CloudHours;
            this.CarTOs = row1.CarTOs + row2.CarTOs;
            this.BungeeTOs = row1.BungeeTOs + row2.BungeeTOs;
            this.SelfTOs = row1.SelfTOs + row2.SelfTOs;
            this.MultiHours = row1.MultiHours + row2.MultiHours;
        }

        /// <summary>
        /// Rebuilds this row's solo, FO and dual hours and its last start from the per-type rows
        /// that share its account, airplane kind and period. All other counters keep their current
        /// values.
        /// </summary>
        public void GetSumFromTypes(AccountFlightTimeByTypeTable tblTypes) {

            // Deleted rows are excluded because reading their values through a DataRow throws.
            // Rows of other accounts, kinds or periods in the same table are ignored.
            var qry = from r in tblTypes.AsEnumerable().Cast<FlightTimeByTypeRow>()
                      where (r.RowState != System.Data.DataRowState.Deleted) && r.AirplaneKindID == this.AirplaneKindID && r.AccountID == this.AccountID && r.Period == this.Period
                      select r;

            // Sum on an empty sequence would return zero, but Max on an empty sequence throws. The
            // empty case therefore resets the fields explicitly instead.
            if (qry.Count() > 0) {
                this.SoloHours = qry.Sum(r => r.SoloHours);
                this.FOHours = qry.Sum(r => r.FOHours);
                this.DualHours = qry.Sum(r => r.DualHours);
                // LastStart on the type rows is a non-nullable DateTime. A value of
                // DateTime.MinValue is treated here as "no start recorded".
                DateTime maxDate = qry.Max(r => r.LastStart);
                // The existing LastStart is kept when every matching row has no date, so an older
                // value is not cleared in that case.
                if (maxDate > DateTime.MinValue) {
                    this.LastStart = maxDate;
                }
            } else {
                this.SoloHours = 0;
                this.FOHours = 0;
                this.DualHours = 0;
                // Writes DBNull to the column directly, because assigning null through the
                // nullable property would not store a database null.
                this[TypedTable.colLastStart] = System.DBNull.Value;
            }
        }
    }
}
