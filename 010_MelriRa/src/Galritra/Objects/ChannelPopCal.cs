namespace Galritra.Objects
{
    /// <summary>
    /// Calibration state of a fader OLED's channel pop-up; the state arrives as a byte SV.
    /// </summary>
    public enum ChannelPopCal : byte
    {
        None,
        Created,
        Destroyed,
        Calib,
        FadeUp,
        Lock_Req,
        Locked,
        Unlock_Req,
        NewLoc,
    }
}
