namespace Galritra.Objects
{
    /// <summary>
    /// The SVs that carry a monitor switch's software status back (MonitorObj's second
    /// assignment on the same switch): the monitor controller's change-back references
    /// (006's copy of MonitorObj assigns the same switches to these MonitorSwitchRef members)
    /// and, for the master selects, the audio device's status SVs.
    /// </summary>
    public enum CentSurfSoftwareSVs : ushort
    {
        LCR_Source_St = BaseObject.MonitorSwitchRef.LCR_FADER_CHANGE,
        TalkbackSource = BaseObject.MonitorSwitchRef.MON_TB,
        TalkbackClearAll_St = BaseObject.MonitorSwitchRef.SOLOLED_RESET_LED,
        TalkToBusesGroup_St = BaseObject.MonitorSwitchRef.TALKBACK_BUS_GROUP,
        MasterSel1 = StateVariablesIds.StateVariableIDs.AudioDeviceIDs.MasterSel1S,
        MasterSel2 = StateVariablesIds.StateVariableIDs.AudioDeviceIDs.MasterSel2S,
        MasterSel3 = StateVariablesIds.StateVariableIDs.AudioDeviceIDs.MasterSel3S,
        MasterSel4 = StateVariablesIds.StateVariableIDs.AudioDeviceIDs.MasterSel4S,
    }
}
