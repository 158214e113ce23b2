namespace Etype_CentreSurface
{
    /// <summary>
    /// The state variable type of a row in the FX delay and modulation units' SvIdInitTable; each
    /// unit's constructor builds the matching AutoStateVars class for it.
    /// </summary>
    public enum SArrayEnum
    {
        BYTE = 1,
        DEGREE,
        PERCENT,
        FREQ,
        GAIN,
        GAINAUTO,
        RATIO,
        SWITCH,
        TIME,
        DATA,
    }
}
