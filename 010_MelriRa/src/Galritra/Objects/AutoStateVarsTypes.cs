namespace Galritra.Objects
{
    public enum AutoStateVarsTypes : ushort
    {
        /// <summary>
        /// Implicit numbering runs from 0 to 11, so the members must keep their order.
        /// </summary>
        AutoSvByte = 0,
        AutoSvFreq,
        AutoSvGain,
        AutoSvQ,
        AutoSvSwitch,
        AutoSvSwitch16,
        AutoSvString,
        AutoSvTime,
        AutoSvPercentage,
        AutoSvRatio,
        AutoSvBlock,
        AutoSvDegree
    }
}
