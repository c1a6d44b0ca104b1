/*
 * Extends the aggregate book with running times for a single engine and propeller and for left and
 * right engines and propellers, each as a total and a since-overhaul count. CreateBookTable
 * creates the typed table and keeps it in a field. LoadInitStates looks up twelve Hours initial
 * states by number, and OnInsertInitStateRow copies them into the initial row.
 * OnComputeTotalsStart seeds twelve running counters from those states, and OnComputeTotalRow
 * advances each counter per row through SetTimeIncrement. GetResult reads the last row into an
 * AirplaneFlightTimeResult. Every hook here reads _tblCompleteBook, so CreateBookTable must have
 * run first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using FO.Data;

namespace FO.Module_Accounts
{
    public class AirplaneCompleteBook : AggregateBookBase
    {
        /// <summary>
        /// Initial-state rows for the twelve component columns, one per column. Any of them may be
        /// null, and each use below checks for null or hands it to SetTimeIncrement.
        /// </summary>
        private AirplaneInitialStateRow _initStateEngineTotal;
        private AirplaneInitialStateRow _initStateEngineOverhaul;
        private AirplaneInitialStateRow _initStatePropellerTotal;
        private AirplaneInitialStateRow _initStatePropellerOverhaul;
        private AirplaneInitialStateRow _initStateLeftEngineTotal;
        private AirplaneInitialStateRow _initStateLeftEngineOverhaul;
        private AirplaneInitialStateRow _initStateLeftPropellerTotal;
        private AirplaneInitialStateRow _initStateLeftPropellerOverhaul;
        private AirplaneInitialStateRow _initStateRightEngineTotal;
        private AirplaneInitialStateRow _initStateRightEngineOverhaul;
        private AirplaneInitialStateRow _initStateRightPropellerTotal;
        private AirplaneInitialStateRow _initStateRightPropellerOverhaul;

        /// <summary>
        /// Set only in CreateBookTable; it is the same object the base receives, kept here with its
        /// concrete type.
        /// </summary>
        private AirplaneCompleteBookTable _tblCompleteBook;

        /// <summary>
        /// Running counters in the same int unit as HoursCountWithCorrection. They are reset in
        /// OnComputeTotalsStart and updated by reference per row.
        /// </summary>
        private int _timeEngineTotal;
        private int _timeEngineOverhaul;
        private int _timePropellerTotal;
        private int _timePropellerOverhaul;
        private int _timeLeftEngineTotal;
        private int _timeLeftEngineOverhaul;
        private int _timeLeftPropellerTotal;
        private int _timeLeftPropellerOverhaul;
        private int _timeRightEngineTotal;
        private int _timeRightEngineOverhaul;
        private int _timeRightPropellerTotal;
        private int _timeRightPropellerOverhaul;

        public AirplaneCompleteBookTable TableCompleteBook
        {
            get { return _tblCompleteBook; }
        }

        /// <summary>
        /// The base's own state numbers are 1 and 2, and LoadInitStates below uses 3 to 14, so all
        /// fourteen numbers stay distinct.
        /// </summary>
        protected override int InitStateTotalId
        {
            get { return 1; }
        }

        protected override int InitStateOverhaulId
        {
            get { return 2; }
        }

        protected override bool HasInitStatesStartTime
        {
            get { return true; }
        }

        /// <summary>
        /// Both flags are fixed to true for this book; their effect lies in the base computation.
        /// </summary>
        protected override bool MultipleFlightTimeWithAcroCoef
        {
            get { return true; }
        }

        /// <summary>
        /// Keeping the typed reference lets the overrides below reach the component columns without
        /// casting the base table.
        /// </summary>
        protected override AggregateBookTableBase CreateBookTable()
        {
            _tblCompleteBook = new AirplaneCompleteBookTable();
            return _tblCompleteBook;
        }

        /// <summary>
        /// base.LoadInitStates runs first, then one lookup per column. Engine and propeller use 3
        /// to 6; left engine 7 and 8; right engine 9 and 10; left propeller 11 and 12; right
        /// propeller 13 and 14. The numbers therefore do not follow the column order, so new
        /// components need the matching number, not the next in line.
        /// </summary>
        protected override void LoadInitStates()
        {
            base.LoadInitStates();

            _initStateEngineTotal = AirplaneDS.TableInitialStates.FindInitialState(
                AirplaneInitialStateKind.Hours, 3);
            _initStateEngineOverhaul = AirplaneDS.TableInitialStates.FindInitialState(
                AirplaneInitialStateKind.Hours, 4);

            _initStatePropellerTotal = AirplaneDS.TableInitialStates.FindInitialState(
                AirplaneInitialStateKind.Hours, 5);
            _initStatePropellerOverhaul = AirplaneDS.TableInitialStates.FindInitialState(
                AirplaneInitialStateKind.Hours, 6);

            _initStateLeftEngineTotal = AirplaneDS.TableInitialStates.FindInitialState(
                AirplaneInitialStateKind.Hours, 7);
            _initStateLeftEngineOverhaul = AirplaneDS.TableInitialStates.FindInitialState(
                AirplaneInitialStateKind.Hours, 8);

            _initStateLeftPropellerTotal = AirplaneDS.TableInitialStates.FindInitialState(
                AirplaneInitialStateKind.Hours, 11);
            _initStateLeftPropellerOverhaul = AirplaneDS.TableInitialStates.FindInitialState(
                AirplaneInitialStateKind.Hours, 12);

            _initStateRightEngineTotal = AirplaneDS.TableInitialStates.FindInitialState(
                AirplaneInitialStateKind.Hours, 9);
            _initStateRightEngineOverhaul = AirplaneDS.TableInitialStates.FindInitialState(
                AirplaneInitialStateKind.Hours, 10);

            _initStateRightPropellerTotal = AirplaneDS.TableInitialStates.FindInitialState(
                AirplaneInitialStateKind.Hours, 13);
            _initStateRightPropellerOverhaul = AirplaneDS.TableInitialStates.FindInitialState(
                AirplaneInitialStateKind.Hours, 14);
        }

        /// <summary>
        /// Writes only the columns whose initial state exists; columns with a null state are not
        /// written here and keep whatever the new row already holds.
        /// </summary>
        protected override void OnInsertInitStateRow(DataRow row)
        {
            base.OnInsertInitStateRow(row);

            if (_initStateEngineTotal != null)
                row[_tblCompleteBook.colEngineTotalHours] = _initStateEngineTotal.HoursCountWithCorrection;
            if (_initStateEngineOverhaul != null)
                row[_tblCompleteBook.colEngineOverhaulHours] = _initStateEngineOverhaul.HoursCountWithCorrection;
            if (_initStatePropellerTotal != null)
                row[_tblCompleteBook.colPropellerTotalHours] = _initStatePropellerTotal.HoursCountWithCorrection;
            if (_initStatePropellerOverhaul != null)
                row[_tblCompleteBook.colPropellerOverhaulHours] = _initStatePropellerOverhaul.HoursCountWithCorrection;

            if (_initStateLeftEngineTotal != null)
                row[_tblCompleteBook.colLeftEngineTotalHours] = _initStateLeftEngineTotal.HoursCountWithCorrection;
            if (_initStateLeftEngineOverhaul != null)
                row[_tblCompleteBook.colLeftEngineOverhaulHours] = _initStateLeftEngineOverhaul.HoursCountWithCorrection;
            if (_initStateLeftPropellerTotal != null)
                row[_tblCompleteBook.colLeftPropellerTotalHours] = _initStateLeftPropellerTotal.HoursCountWithCorrection;
            if (_initStateLeftPropellerOverhaul != null)
                row[_tblCompleteBook.colLeftPropellerOverhaulHours] = _initStateLeftPropellerOverhaul.HoursCountWithCorrection;
            
            if (_initStateRightEngineTotal != null)
                row[_tblCompleteBook.colRightEngineTotalHours] = _initStateRightEngineTotal.HoursCountWithCorrection;
            if (_initStateRightEngineOverhaul != null)
                row[_tblCompleteBook.colRightEngineOverhaulHours] = _initStateRightEngineOverhaul.HoursCountWithCorrection;
            if (_initStateRightPropellerTotal != null)
                row[_tblCompleteBook.colRightPropellerTotalHours] = _initStateRightPropellerTotal.HoursCountWithCorrection;
            if (_initStateRightPropellerOverhaul != null)
                row[_tblCompleteBook.colRightPropellerOverhaulHours] = _initStateRightPropellerOverhaul.HoursCountWithCorrection;
        }

        /// <summary>
        /// Every counter is zeroed before seeding, so a repeated computation does not carry sums
        /// from the previous pass, and a component with no initial state starts at 0. For example,
        /// an engine-total state of 1200 makes _timeEngineTotal 1200 before the first row.
        /// </summary>
        protected override void OnComputeTotalsStart()
        {
            base.OnComputeTotalsStart();

            _timeEngineTotal = 0;
            _timeEngineOverhaul = 0;
            _timePropellerTotal = 0;
            _timePropellerOverhaul = 0;

            _timeLeftEngineTotal = 0;
            _timeLeftEngineOverhaul = 0;
            _timeLeftPropellerTotal = 0;
            _timeLeftPropellerOverhaul = 0;

            _timeRightEngineTotal = 0;
            _timeRightEngineOverhaul = 0;
            _timeRightPropellerTotal = 0;
            _timeRightPropellerOverhaul = 0;

            if (_initStateEngineTotal != null)
                _timeEngineTotal = _initStateEngineTotal.HoursCountWithCorrection;
            if (_initStateEngineOverhaul != null)
                _timeEngineOverhaul = _initStateEngineOverhaul.HoursCountWithCorrection;
            if (_initStatePropellerTotal != null)
                _timePropellerTotal = _initStatePropellerTotal.HoursCountWithCorrection;
            if (_initStatePropellerOverhaul != null)
                _timePropellerOverhaul = _initStatePropellerOverhaul.HoursCountWithCorrection;

            if (_initStateLeftEngineTotal != null)
                _timeLeftEngineTotal = _initStateLeftEngineTotal.HoursCountWithCorrection;
            if (_initStateLeftEngineOverhaul != null)
                _timeLeftEngineOverhaul = _initStateLeftEngineOverhaul.HoursCountWithCorrection;
            if (_initStateLeftPropellerTotal != null)
                _timeLeftPropellerTotal = _initStateLeftPropellerTotal.HoursCountWithCorrection;
            if (_initStateLeftPropellerOverhaul != null)
                _timeLeftPropellerOverhaul = _initStateLeftPropellerOverhaul.HoursCountWithCorrection;

            if (_initStateRightEngineTotal != null)
                _timeRightEngineTotal = _initStateRightEngineTotal.HoursCountWithCorrection;
            if (_initStateRightEngineOverhaul != null)
                _timeRightEngineOverhaul = _initStateRightEngineOverhaul.HoursCountWithCorrection;
            if (_initStateRightPropellerTotal != null)
                _timeRightPropellerTotal = _initStateRightPropellerTotal.HoursCountWithCorrection;
            if (_initStateRightPropellerOverhaul != null)
                _timeRightPropellerOverhaul = _initStateRightPropellerOverhaul.HoursCountWithCorrection;
        }

        /// <summary>
        /// tos, cycles, tach and hobbs go only to the base; each component column is driven by time
        /// and acro. Each counter is passed by ref, so any change SetTimeIncrement makes stays in
        /// the field for the next row. The last argument is null in all twelve calls.
        /// </summary>
        protected override void OnComputeTotalRow(DataRow row, int time, int tos, int acro, int cycles, decimal tach, decimal hobbs)
        {
            base.OnComputeTotalRow(row, time, tos, acro, cycles, tach, hobbs);

            SetTimeIncrement(row, ref _timeEngineTotal, time, acro, _initStateEngineTotal,
                _tblCompleteBook.colEngineTotalHours, null);
            SetTimeIncrement(row, ref _timeEngineOverhaul, time, acro, _initStateEngineOverhaul,
                _tblCompleteBook.colEngineOverhaulHours, null);
            SetTimeIncrement(row, ref _timePropellerTotal, time, acro, _initStatePropellerTotal,
                _tblCompleteBook.colPropellerTotalHours, null);
            SetTimeIncrement(row, ref _timePropellerOverhaul, time, acro, _initStatePropellerOverhaul,
                _tblCompleteBook.colPropellerOverhaulHours, null);

            SetTimeIncrement(row, ref _timeLeftEngineTotal, time, acro, _initStateLeftEngineTotal,
                _tblCompleteBook.colLeftEngineTotalHours, null);
            SetTimeIncrement(row, ref _timeLeftEngineOverhaul, time, acro, _initStateLeftEngineOverhaul,
                _tblCompleteBook.colLeftEngineOverhaulHours, null);
            SetTimeIncrement(row, ref _timeLeftPropellerTotal, time, acro, _initStateLeftPropellerTotal,
                _tblCompleteBook.colLeftPropellerTotalHours, null);
            SetTimeIncrement(row, ref _timeLeftPropellerOverhaul, time, acro, _initStateLeftPropellerOverhaul,
                _tblCompleteBook.colLeftPropellerOverhaulHours, null);

            SetTimeIncrement(row, ref _timeRightEngineTotal, time, acro, _initStateRightEngineTotal,
                _tblCompleteBook.colRightEngineTotalHours, null);
            SetTimeIncrement(row, ref _timeRightEngineOverhaul, time, acro, _initStateRightEngineOverhaul,
                _tblCompleteBook.colRightEngineOverhaulHours, null);
            SetTimeIncrement(row, ref _timeRightPropellerTotal, time, acro, _initStateRightPropellerTotal,
                _tblCompleteBook.colRightPropellerTotalHours, null);
            SetTimeIncrement(row, ref _timeRightPropellerOverhaul, time, acro, _initStateRightPropellerOverhaul,
                _tblCompleteBook.colRightPropellerOverhaulHours, null);
        }

        /// <summary>
        /// Identity fields are filled only when AirplaneDS.IsLoaded. Hours come from the last row
        /// alone, so with an empty table every count keeps the default of a new
        /// AirplaneFlightTimeResult.
        /// </summary>
        public AirplaneFlightTimeResult GetResult()
        {
            AirplaneFlightTimeResult result = new AirplaneFlightTimeResult();

            if (AirplaneDS.IsLoaded)
            {
                result.AccountId = AirplaneDS.TableAccount.AccountId;
                result.Registration = AirplaneDS.TableAirplane.colRegistration.GetValue<string>();
                result.AirplaneTypeId = AirplaneDS.TableAirplane.colAirplaneTypeID.GetValue<int>();
            }

            // LastOrDefault takes the final row in table order; earlier rows do not affect the
            // result.
            DataRow lastRow = _tblCompleteBook.AsEnumerable().LastOrDefault();
            if (lastRow != null)
            {
                // Airframe values come from the base columns colTotalHours and colOverhaulHours,
                // which this table inherits.
                result.AirframeTotal = lastRow.ConvertField<int>(_tblCompleteBook.colTotalHours);
                result.AirframeOverhaul = lastRow.ConvertField<int>(_tblCompleteBook.colOverhaulHours);

                result.EngineTotal = lastRow.ConvertField<int>(_tblCompleteBook.colEngineTotalHours);
                result.EngineOverhaul = lastRow.ConvertField<int>(_tblCompleteBook.colEngineOverhaulHours);
                result.PropellerTotal = lastRow.ConvertField<int>(_tblCompleteBook.colPropellerTotalHours);
                result.PropellerOverhaul = lastRow.ConvertField<int>(_tblCompleteBook.colPropellerOverhaulHours);

                // Left and right values are read even for airplanes without those components; they
                // hold whatever the book wrote, which is nothing when no initial state existed.
                result.LeftEngineTotal = lastRow.ConvertField<int>(_tblCompleteBook.colLeftEngineTotalHours);
                result.LeftEngineOverhaul = lastRow.ConvertField<int>(_tblCompleteBook.colLeftEngineOverhaulHours);
                result.LeftPropellerTotal = lastRow.ConvertField<int>(_tblCompleteBook.colLeftPropellerTotalHours);
                result.LeftPropellerOverhaul = lastRow.ConvertField<int>(_tblCompleteBook.colLeftPropellerOverhaulHours);

                result.RightEngineTotal = lastRow.ConvertField<int>(_tblCompleteBook.colRightEngineTotalHours);
                result.RightEngineOverhaul = lastRow.ConvertField<int>(_tblCompleteBook.colRightEngineOverhaulHours);
                result.RightPropellerTotal = lastRow.ConvertField<int>(_tblCompleteBook.colRightPropellerTotalHours);
                result.RightPropellerOverhaul = lastRow.ConvertField<int>(_tblCompleteBook.colRightPropellerOverhaulHours);
            }
            
            return result;
        }

    }

    /// <summary>
    /// Adds the twelve int component columns to the columns of AggregateBookTableBase.
    /// </summary>
    public class AirplaneCompleteBookTable : AggregateBookTableBase
    {
        public readonly EntityDataColumn colEngineTotalHours = new EntityDataColumn("EngineTotalHours", typeof(int));
        public readonly EntityDataColumn colEngineOverhaulHours = new EntityDataColumn("EngineOverhaulHours", typeof(int));
        public readonly EntityDataColumn colPropellerTotalHours = new EntityDataColumn("PropellerTotalHours", typeof(int));
        public readonly EntityDataColumn colPropellerOverhaulHours = new EntityDataColumn("PropellerOverhaulHours", typeof(int));

        public readonly EntityDataColumn colLeftEngineTotalHours = new EntityDataColumn("LeftEngineTotalHours", typeof(int));
        public readonly EntityDataColumn colLeftEngineOverhaulHours = new EntityDataColumn("LeftEngineOverhaulHours", typeof(int));
        public readonly EntityDataColumn colLeftPropellerTotalHours = new EntityDataColumn("LeftPropellerTotalHours", typeof(int));
        public readonly EntityDataColumn colLeftPropellerOverhaulHours = new EntityDataColumn("LeftPropellerOverhaulHours", typeof(int));

        public readonly EntityDataColumn colRightEngineTotalHours = new EntityDataColumn("RightEngineTotalHours", typeof(int));
        public readonly EntityDataColumn colRightEngineOverhaulHours = new EntityDataColumn("RightEngineOverhaulHours", typeof(int));
        public readonly EntityDataColumn colRightPropellerTotalHours = new EntityDataColumn("RightPropellerTotalHours", typeof(int));
        public readonly EntityDataColumn colRightPropellerOverhaulHours = new EntityDataColumn("RightPropellerOverhaulHours", typeof(int));


        /// <summary>
        /// The base constructor has already added its columns when this body runs, so a name clash
        /// with a base column would make AddRange throw DuplicateNameException.
        /// </summary>
        public AirplaneCompleteBookTable()
        {
            // AddRange appends in array order, so the columns follow this listing after the base
            // columns.
            DataColumn[] columns = {
                colEngineTotalHours, colEngineOverhaulHours,
                colPropellerTotalHours, colPropellerOverhaulHours,
                colLeftEngineTotalHours, colLeftEngineOverhaulHours,
                colLeftPropellerTotalHours, colLeftPropellerOverhaulHours,
                colRightEngineTotalHours, colRightEngineOverhaulHours,
                colRightPropellerTotalHours, colRightPropellerOverhaulHours
            };

            this.Columns.AddRange(columns);
        }
    }
}
