namespace Etype_CentreSurface
{
    /// <summary>
    /// The result a project or show command reports in its FE_..._ERROR switch state variable;
    /// Off (0) is the switch's resting value.
    /// </summary>
    public enum SwitchStatusId
    {
        Off = 0,
        Pass,
        Fault,
        Busy,
        Denied,
        Exists,
        InUse,
        Invalid,
        Locked,
        Uninitialized,
    }
}
