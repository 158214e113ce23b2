namespace Etype_CentreSurface
{
    /// <summary>
    /// The engine's input dynamics (DRE) control numbers that AutoIpDynObj links to its state
    /// variables; the numbers are those of 001's AutoIpDynObj.ChannelLinkData, row for row.
    /// </summary>
    public enum AutoIpDynAudioControllerIds : ushort
    {
        inputDRE_Freq1 = 85,
        inputDRE_CutBoost1 = 86,
        inputDRE_Q1 = 87,
        inputDRE_InOut1 = 88,
        inputDRE_Shelf1 = 89,
        inputDRE_HIGH_Shelf = 90,
        inputDRE_Gate_InOut = 92,
        inputDRE_Gate_AttackTime = 93,
        inputDRE_Gate_ReleaseTime = 94,
        inputDRE_Gate_HoldTime = 95,
        inputDRE_Gate_DoubleThresholdLevel = 97,
        inputDRE_Gate_Depth = 98,
        inputDRE_Compressor_InOut = 100,
        inputDRE_Compressor_ThresholdLevel = 101,
        inputDRE_Compressor_AttackTime = 102,
        inputDRE_Compressor_Ratio = 103,
        inputDRE_Compressor_Vintage = 104,
        inputDRE_Compressor_ReleaseTime = 106,
        inputDRE_Compressor_MakeUpGain = 107,
    }
}
