using Ids = Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds;

namespace Etype_CentreSurface
{
    /// <summary>
    /// The EQ parameters the ripple copies by band (AutomationCtrlObj.ApplyRipple, EQ nodes):
    /// each one is the automation id of the EQ object's row (AutoIpEqIds; AutoOpEqIds has the
    /// same values). LO is the LF band, MID1 LMF, MID2 HMF, HI HF; a band's on/off is its bypass
    /// row, a shelf band's shape its shelf row. The filters have two rows each (bypass and
    /// frequency), rippled as the pair the code names on/off and slope; EQ_Insert is the EQ's
    /// other whole-EQ row (EQ_FreqRange), rippled with EQ_Bypass.
    /// </summary>
    public enum SelectableEqParams : ushort
    {
        EQ_Bypass = Ids.EQ_Bypass,
        EQ_Insert = Ids.EQ_FreqRange,
        HPF_OnOff = Ids.HPF_Bypass,
        HPF_Slope = Ids.HPF_Freq,
        LPF_OnOff = Ids.LPF_Bypass,
        LPF_Slope = Ids.LPF_Freq,
        LO_OnOff = Ids.LF_Bypass,
        LO_Freq = Ids.LF_Freq,
        LO_Gain = Ids.LF_Gain,
        LO_Q = Ids.LF_Q,
        LO_Shape = Ids.LF_Shelf,
        MID1_OnOff = Ids.LMF_Bypass,
        MID1_Freq = Ids.LMF_Freq,
        MID1_Gain = Ids.LMF_Gain,
        MID1_Q = Ids.LMF_Q,
        MID2_OnOff = Ids.HMF_Bypass,
        MID2_Freq = Ids.HMF_Freq,
        MID2_Gain = Ids.HMF_Gain,
        MID2_Q = Ids.HMF_Q,
        HI_OnOff = Ids.HF_Bypass,
        HI_Freq = Ids.HF_Freq,
        HI_Gain = Ids.HF_Gain,
        HI_Q = Ids.HF_Q,
        HI_Shape = Ids.HF_Shelf,
    }
}
