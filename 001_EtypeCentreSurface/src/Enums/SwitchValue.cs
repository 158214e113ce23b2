namespace Galritra.Objects
{
    /// <summary>
    /// Option codes a mute group controller button carries (the values 001's
    /// MuteGrpControllerObj compares with): below MuteUpdate a mute group, MuteUpdate the
    /// controller button, MuteGoTo the go-to-page controller, MuteLayerActivate and above a user page.
    /// </summary>
    public enum SwitchValue : byte
    {
        MuteUpdate = 8,
        MuteGoTo = 22,
        MuteLayerActivate = 23,
    }
}
