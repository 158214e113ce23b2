namespace Galritra.Objects
{
    /// <summary>
    /// The functions a user-defined button can be given; the option arrives as its SV ID. The eight mute
    /// groups come first, as the buttons take an option below 8 for a mute group.
    /// </summary>
    public enum UserOption
    {
        MuteGroup1,
        MuteGroup2,
        MuteGroup3,
        MuteGroup4,
        MuteGroup5,
        MuteGroup6,
        MuteGroup7,
        MuteGroup8,
        GlobalDelay,
        FXWindow,
        GlobalInputB,
        LayerWindow,
        FastVcaLeft,
        FastVcaRight,
        talkBackMainBus,
        talkBackAllMainBusses,
        PacketToolWavesL,
        PacketToolWavesS,
        Dummy,
        Flip,
        Last,
        Next,
        GoToConsole,
        NumUserOptions,
    }
}
