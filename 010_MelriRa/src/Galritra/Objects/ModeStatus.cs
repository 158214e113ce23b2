namespace Galritra.Objects
{
    /// <summary>
    /// Lamp states a surface switch is set to through updateSwitchStatus.
    /// </summary>
    public enum ModeStatus : byte
    {
        UNLIT = 0
    }
}
