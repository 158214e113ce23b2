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
        AutoSvDegree,
        /// <summary>
        /// Mute group counters and group levels: built as gain state variables, but told apart
        /// from plain gains in the same table.
        /// </summary>
        AutoSvCounter,
        AutoSvGroupLevel,
        /// <summary>
        /// Gain rows kept apart from plain gains; built as gain state variables too.
        /// </summary>
        AutoSvGain10
    }
}
