using FO.Module_Lists;

namespace FO.Module_Accounts {
    /// <summary>
    /// Initial-state types the airplane data set looks up by id: the airframe's total and
    /// overhaul states and the acro state read with the hours (AirplaneInitialStateTypeDataTable ids).
    /// </summary>
    public enum AirplaneInitialStateType {
        Total = AirplaneInitialStateTypeDataTable.AIRFRAME_TOTAL_INITSTATE_ID,
        Overhaul = AirplaneInitialStateTypeDataTable.AIRFRAME_OVERHAUL_INITSTATE_ID,
        Multi = AirplaneInitialStateTypeDataTable.ACRO_INITSTATE_ID
    }
}
