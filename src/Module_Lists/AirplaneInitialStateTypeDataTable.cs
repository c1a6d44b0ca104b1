using System.Data;
using System.Linq;
using FO.Module_Accounts;

namespace FO.Module_Lists {

    /// <summary>
    /// Lidmašīnu iniciālo stāvokļu tipu datu tabulas klase
    /// </summary>
    public class AirplaneInitialStateTypeDataTable : DataTable {

        /// <summary>Tabulas nosaukums</summary>
        private const string TABLE_NAME = "tblAirplaneInitialStateType";

        /// <summary>
        /// Lidmašīnas kopīgo motohodu sākuma stāvoklis. ID 1
        /// </summary>
        public const int AIRFRAME_TOTAL_INITSTATE_ID = 1;
        /// <summary>
        /// Lidmašīnas motohodu sākuma stāvoklis pēc kapitālā remonta. ID 2
        /// </summary>
        public const int AIRFRAME_OVERHAUL_INITSTATE_ID = 2;
        /// <summary>
        /// Lidmašīnas dzinēja kopīgo motohodu sākuma stāvoklis. ID 3
        /// </summary>
        public const int ENGINE_TOTAL_INITSTATE_ID = 3;
        /// <summary>
        /// Lidmašīnas dzinēja motohodu sākuma stāvoklis pēc kapitālā remonta. ID 4
        /// </summary>
        public const int ENGINE_OVERHAUL_INITSTATE_ID = 4;
        /// <summary>
        /// Lidmašīnas propellera kopīgo motohodu sākuma stāvoklis. ID 5
        /// </summary>
        public const int PROPELLER_TOTAL_INITSTATE_ID = 5;
        /// <summary>
        /// Lidmašīnas propellera motohodu sākuma stāvoklis pēc kapitālā remonta. ID 6
        /// </summary>
        public const int PROPELLER_OVERHAUL_INITSTATE_ID = 6;
        /// <summary>
        /// Lidmašīnas kreisā dzinēja kopīgo motohodu sākuma stāvoklis. ID 7
        /// </summary>
        public const int LEFT_ENGINE_TOTAL_INITSTATE_ID = 7;
        /// <summary>
        /// Lidmašīnas kreisā dzinēja motohodu sākuma stāvoklis pēc kapitālā remonta. ID 8
        /// </summary>
        public const int LEFT_ENGINE_OVERHAUL_INITSTATE_ID = 8;
        /// <summary>
        /// Lidmašīnas labā dzinēja kopīgo motohodu sākuma stāvoklis. ID 9
        /// </summary>
        public const int RIGHT_ENGINE_TOTAL_INITSTATE_ID = 9;
        /// <summary>
        /// Lidmašīnas labā dzinēja motohodu sākuma stāvoklis pēc kapitālā remonta. ID 10
        /// </summary>
        public const int RIGHT_ENGINE_OVERHAUL_INITSTATE_ID = 10;
        /// <summary>
        /// Lidmašīnas kreisā propellera kopīgo motohodu sākuma stāvoklis. ID 11
        /// </summary>
        public const int LEFT_PROPELLER_TOTAL_INITSTATE_ID = 11;
        /// <summary>
        /// Lidmašīnas kreisā propellera motohodu sākuma stāvoklis pēc kapitālā remonta. ID 12
        /// </summary>
        public const int LEFT_PROPELLER_OVERHAUL_INITSTATE_ID = 12;
        /// <summary>
        /// Lidmašīnas labā propellera kopīgo motohodu sākuma stāvoklis. ID 13
        /// </summary>
        public const int RIGHT_PROPELLER_TOTAL_INITSTATE_ID = 13;
        /// <summary>
        /// Lidmašīnas labā propellera motohodu sākuma stāvoklis pēc kapitālā remonta. ID 14
        /// </summary>
        public const int RIGHT_PROPELLER_OVERHAUL_INITSTATE_ID = 14;
        /// <summary>
        /// Lidmašīnas akrobātisma sākuma stāvoklis. ID 15
        /// </summary>
        public const int ACRO_INITSTATE_ID = 15;

        /// <summary>Primārais atlēgas lauks</summary>
        public readonly DataColumn colAirplaneInitialStateTypeID = new DataColumn("AirplaneInitialStateTypeID", typeof(int));
        /// <summary>Nosaukuma lauks</summary>
        public readonly DataColumn colTypeName = new DataColumn("TypeName", typeof(string));
        /// <summary>Agregāta sākuma stāvokļa tipa identifikācijas numurs</summary>
        public readonly DataColumn colAggregateTypeID = new DataColumn("AggregateTypeID", typeof(int));
        /// <summary>Agregāta sākuma stāvokļa tips (kapitālais remonts - true, iestrāde - false)</summary>
        public readonly DataColumn colIsFromOverhaul = new DataColumn("IsFromOverhaul", typeof(bool));

        /// <summary>
        /// The ID constants above must match AirplaneInitialStateTypeID values in the stored rows.
        /// </summary>
        public AirplaneInitialStateTypeDataTable() {

            DataColumn[] allColumns = { colAirplaneInitialStateTypeID, colTypeName, colAggregateTypeID, colIsFromOverhaul };

            // Columns are added in this order, which sets their position in the table.
            Columns.AddRange(allColumns);
            TableName = TABLE_NAME;
        }

        // dzinēju sākuma motohodu tipi, kas paredzēti tikai lidmašīnas akrobātisma motohodiem
        private static readonly int[] _engineInitialStates = new []{ ENGINE_TOTAL_INITSTATE_ID, ENGINE_OVERHAUL_INITSTATE_ID };
        // propelleru sākuma motohodu tipi, kas paredzēti tikai lidmašīnas akrobātisma motohodiem
        private static readonly int[] _propellerInitialStates = new[] { PROPELLER_TOTAL_INITSTATE_ID, PROPELLER_OVERHAUL_INITSTATE_ID };

        /// <summary>
        /// Atgriež akrobātisma agregāta tipu balstoties uz sākuma stāvokļa tipa identifikatoru
        /// </summary>
        /// <param name="initStateTypeID">Sākuma stāvokļa tipa ID</param>
        /// <returns>Dzinējs, propellers vai citāds agregāta tips</returns>
        public static AggregateTypes GetAcroAggregateType(int initStateTypeID) {
            // Only the propeller IDs 5 and 6 give Propeller; any other ID, including unknown ones,
            // falls through to Engine.
            if(_propellerInitialStates.Contains(initStateTypeID)) {
                return AggregateTypes.Propeller;
            }

            // _engineInitialStates is not consulted; Engine is the default for every non-propeller
            // ID.
            return AggregateTypes.Engine;
        }

    }
}
