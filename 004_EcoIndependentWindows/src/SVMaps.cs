using Galritra.Objects.StateVariablesIds;

namespace EcoIndependentWindows
{
    /// <summary>
    /// The audio rack state variables that the bus setup links to, numbered as in
    /// StateVariableIDs.AudioDeviceIDs: each member is the first of its block, one per output
    /// channel (the stereo mode one per pair).
    /// </summary>
    public enum SVMaps : ushort
    {
        SV_IP_CH_1_MIC_LINE = (ushort)StateVariableIDs.AudioDeviceIDs.BusA_LeftBusName,
        SV_IP_CHANNEL_1_VCA_CONTROL = (ushort)StateVariableIDs.AudioDeviceIDs.BusA_LeftControlMode,
        SV_IP_BUSES_SETUP_STEREOMODE = (ushort)StateVariableIDs.AudioDeviceIDs.BusA_WidthMode,
        SV_IP_CH_1_PREAMP = (ushort)StateVariableIDs.AudioDeviceIDs.BusA_LeftSource,

        // The rack names no such variable: 0xFFFF, as for the links that name none.
        SV_EADRV_SOURCE_SELECT_MATRIX_OUTPUTS = 0xFFFF
    }
}
