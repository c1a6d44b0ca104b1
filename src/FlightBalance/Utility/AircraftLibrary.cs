/*
 * Supplies the aircraft weight-and-balance definitions offered to the user. Four built-in aircraft
 * are created once in the static constructor, and user aircraft are stored as XML in a
 * TableWBLibrary that DataManagerFlightBalance loads and saves. AircraftList builds the combined
 * list on first read. AddAircraft and DeleteDircraft change the table, save it and rebuild the
 * list, so every change round-trips through storage. TableWBLibrary converts rows to Aircraft
 * objects, and each row's auto-increment WBLibraryID becomes the aircraft's InternalID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using FOD = FO.Data;
using FODD = FO.Data.DataLinqExtensions;
using FODU = FO.Data.DataUtility;
using FlightBalance.Utility.Enums;

namespace FlightBalance.Utility
{
    public class AircraftLibrary
    {
        private static Aircraft _defaultAircraft;
        private static Aircraft _c172;
        private static Aircraft _c152;
        private static Aircraft _z43;
        /// <summary>
        /// _listBuiltIn is fixed after the static constructor, _list is replaced by a new List on
        /// each rebuild, and _tblLibrary is the one table shared by every static member.
        /// </summary>
        private static List<Aircraft> _listBuiltIn;
        private static TableWBLibrary _tblLibrary;
        private static List<Aircraft> _list;

        /// <summary>
        /// Hands out Clone() of the stored default rather than the static instance, which also sits
        /// in the built-in list.
        /// </summary>
        public static Aircraft DefaultAircaft { get { return _defaultAircraft.Clone(); } }

        static AircraftLibrary()
        {
            // Every built-in keeps InternalID 0 and gets IsBuiltIn = true, and either condition
            // makes DeleteDircraft and DeleteWB ignore it. The C-172 and C-152 use Imperial for
            // all three unit arguments, the Z-43 uses Metric and the default mixes both.
            _defaultAircraft = new Aircraft(0, "Default Aircraft", "Default Aircaft", 
                6f,   
                1250f,
                UnitType.Imperial,
                UnitType.Metric,
                UnitType.Imperial,
             new List<Station>()
                {
                    new FixedStation("Basic empty weight", 20f, 1100f),

                    new FuelStation("Fuel", 22f, 12, 24),
 
                    new VariableStation("Pilots", 5f, 70f, 450f, 110f, false),
                },
             new Envelope("Weight & Arm", new List<ChartPoint>()
                {
                    new ChartPoint(30, 100),
                    new ChartPoint(30, 200),
                    new ChartPoint(80, 200),
                    new ChartPoint(80, 100),
                }, new SerializableColour()));
            _defaultAircraft.IsBuiltIn = true;

            // Load limits data in imperial units
            _c172 = new Aircraft(0, "C-172", "C-172", 
                 6f,
                 2550f,
                UnitType.Imperial,
                UnitType.Imperial,
                UnitType.Imperial,
             new List<Station>()
                {
                    new FixedStation("Empty weight", 38.25f, 1642f),

                    new VariableStation("Front seats", 37.5f, 0f, 400f, 140f, false),
                    new VariableStation("Rear seats", 73.5f, 0f, 400f, 0f, false),
                    new VariableStation("Bags 1", 95f, 0f, 120f, 0f, false),
                    new VariableStation("Bags 2", 120f, 0f, 50f, 0f, false),
                    new FuelStation("Fuel", 48.15f, 25, 53),
                },
             new Envelope("Weight & Arm", new List<ChartPoint>()
                {
                    new ChartPoint(35f, 1500f),
                    new ChartPoint(35f, 1950f),
                    new ChartPoint(41f, 2550f),
                    new ChartPoint(47.25f, 2550f),
                    new ChartPoint(47.25f, 1500f),
                    new ChartPoint(35f, 1500f),
                }, new SerializableColour()));
            _c172.IsBuiltIn = true;

            // Load limits data in imperial units
            _c152 = new Aircraft(0, "C-152", "C-152",
                 6f,
                 1670f,
                UnitType.Imperial,
                UnitType.Imperial,
                UnitType.Imperial,
             new List<Station>()
                {
                    new FixedStation("Empty weight", 29.93f, 1101f),

                    new FuelStation("Fuel", 42f, 12, 24),

                    new VariableStation("Pilot and passanger", 39f, 0f, 400f, 300f, false),
                    new VariableStation("Bags 1", 64f, 0f, 120f, 0f, false),
                    new VariableStation("Bags 2", 84f, 0f, 40f, 0f, false),
                },
             new Envelope("Weight & Arm", new List<ChartPoint>()
                {
                    new ChartPoint(31f, 1000f),
                    new ChartPoint(31f, 1350f),
                    new ChartPoint(32.7f, 1680f),
                    new ChartPoint(36.5f, 1680f),
                    new ChartPoint(36.5f, 1000f),
                    new ChartPoint(31f, 1000f),
                }, new SerializableColour()));
            _c152.IsBuiltIn = true;

            _z43 = new Aircraft(0, "Z-43", "Z-43",
                 0.72f,
                 1350,
                UnitType.Metric,
                UnitType.Metric,
                UnitType.Metric,
             new List<Station>()
                {
                    new FixedStation("Prázdná hmotnost", 0.696f, 730),
                    new FixedStation("Olej", -0.174f, 11),

                    new FuelStation("Hlavní nádrže", 0.752f, 120, 120),
                    new FuelStation("Přídavné nádrže", 0.82f, 0, 100),

                    new VariableStation("Přední sedadla", 0.896f, 40, 250, 80, false),
                    new VariableStation("Zadní sedadla", 1.725f, 0, 200, 0, false),
                    new VariableStation("Zavazadla", 2.333f, 0, 60, 0, false),
                },
             new Envelope("Hmotnost a ramena", new List<ChartPoint>()
                {
                    new ChartPoint(0.6824f, 850),
                    new ChartPoint(0.7083f, 1080),
                    new ChartPoint(0.8519f, 1350),
                    new ChartPoint(0.8963f, 1350),
                    new ChartPoint(0.9704f, 1080),
                    new ChartPoint(0.7647f, 850),
                    new ChartPoint(0.6824f, 850),
                }, new SerializableColour()));
            _z43.IsBuiltIn = true;

            _listBuiltIn = null;
            _tblLibrary = new TableWBLibrary();
            // _list stays null, so the first AircraftList read builds it and loads the table from
            // storage at the same time.
            _list = null;

            // This order (default, C-152, C-172, Z-43) is the order of the first four entries in
            // AircraftList.
            _listBuiltIn = new List<Aircraft>(new Aircraft[] {_defaultAircraft, _c152, _c172, _z43});
        }

        public static List<Aircraft> AircraftList
        {
            get
            {
                // Built on first read; later reads return the same list until AddAircraft or
                // DeleteDircraft replaces it, so a reference taken earlier keeps the old contents.
                if ((_list == null)) CreateList();
                return _list;
            }
        }

        public static void AddAircraft(Aircraft acft)
        {
            // The whole table is saved, then CreateList clears and reloads it, so the list shows
            // what storage returns rather than the in-memory row.
            _tblLibrary.AddWB(acft);
            DataManagerFlightBalance dm = new DataManagerFlightBalance();
            dm.SaveWBLibrary(_tblLibrary);

            CreateList();
        }

        public static void DeleteDircraft(Aircraft acft)
        {
            // Built-ins and aircraft without a stored ID return at once, without touching storage
            // or the list.
            if (acft.InternalID == 0 || acft.IsBuiltIn) return;
            _tblLibrary.DeleteWB(acft);
            DataManagerFlightBalance dm = new DataManagerFlightBalance();
            dm.SaveWBLibrary(_tblLibrary);

            CreateList();
        }


        private static void CreateList()
        {
            // Starts from a fresh copy of the built-ins, so stored aircraft come after them and
            // repeated rebuilds add nothing twice.
            _list = new List<Aircraft>(_listBuiltIn);

            LoadLibraryDB();

            // Select library from data
            _list.AddRange(
                    from r in FODD.UndeletedRows(_tblLibrary)
                    select _tblLibrary.GetWB(r)
                );
        }

        private static void LoadLibraryDB()
        {
            _tblLibrary.Clear();
            DataManagerFlightBalance dm = new DataManagerFlightBalance();
            dm.LoadWBLibrary(_tblLibrary);
        }

    }

    /// <summary>
    /// In-memory form of tblWBLibrary: an auto-increment ID column and a column holding each
    /// aircraft's XML definition.
    /// </summary>
    public class TableWBLibrary : System.Data.DataTable
    {
        public readonly FOD.EntityDataColumnAutoIncrement colWBLibraryID = new FOD.EntityDataColumnAutoIncrement("WBLibraryID");
        public readonly FOD.EntityDataColumn colBalanceDef = new FOD.EntityDataColumn("BalanceDef", typeof(string));

        public TableWBLibrary()
        {
            this.TableName = "tblWBLibrary";
            this.Columns.AddRange(new System.Data.DataColumn[] { colWBLibraryID, colBalanceDef});
        }


        /// <summary>
        /// Returns an Aircraft only when the definition is non-null and LoadFomXml parses it, with
        /// InternalID taken from the row's WBLibraryID; otherwise it returns null.
        /// </summary>
        public Aircraft GetWB(System.Data.DataRow row)
        {
            // Pripravime si xml schema pro index 
            string balanceDef = FODU.ConvertField<string> (row, colBalanceDef);

            // Pokusime se parsovat xml
            if (balanceDef != null)
            {
                Aircraft acft = Aircraft.LoadFomXml(balanceDef);
                // Jestli slo parsovt ok, vratime pojmenovany graf
                if (acft != null)
                {
                    acft.InternalID = FODU.ConvertField<int>(row, colWBLibraryID);
                    return acft;
                }
            }

            // jinak vratime null
            return null;
        }

        public void SetWB(System.Data.DataRow row, Aircraft acft)
        {
            if (acft != null)
            {
                row[colBalanceDef] = acft.GetXml();
            }
            else
            {
                row[colBalanceDef] = System.DBNull.Value;
            }
        }

        public void AddWB(Aircraft acft)
        {
            System.Data.DataRow row = this.NewRow();
            this.Rows.Add(row);

            SetWB(row, acft);
        }

        public void DeleteWB(Aircraft acft)
        {
            // Same guard as DeleteDircraft, so a direct call cannot remove a built-in or unsaved
            // aircraft.
            if (acft.InternalID == 0 || acft.IsBuiltIn) return;

            // Najdeme 
            System.Data.DataRow row = FODD.UndeletedRows(this).Where(r => r.Field<int>(colWBLibraryID) == acft.InternalID).FirstOrDefault();

            if (row != null)
            {
                // DataRow.Delete marks a loaded row as Deleted and removes a row that was only
                // added since the last AcceptChanges.
                row.Delete();
            }

        }

    }
}
