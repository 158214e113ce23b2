namespace Etype_MainSurface
{
    /// <summary>
    /// Values of the TouchScreenToUse switch SV (BottomControlsOutputChannels). No value for
    /// it is given anywhere in the tree and nothing on the surface reads it back (the console
    /// does), so Sidecar_B is a neutral value, said here.
    /// </summary>
    public enum CdcTouchscreenMode : byte
    {
        Sidecar_B = 1,
    }

    /// <summary>
    /// Values of the MasterModeSurface switch SV (BottomControlsOutputChannels: the left surface
    /// blanks its screen while the bus rename keyboard is up). No value is given anywhere in the
    /// tree, so OffBlank is a neutral value, said here.
    /// </summary>
    public enum MasterModes : byte
    {
        OffBlank = 1,
    }

    /// <summary>
    /// The y limits of the EQ graph's gain axis (EQSectionWindow.ButtonsAndThumbs drops thumb moves outside
    /// them): the full height of the 560 px GraphCanvas, 0 dB being at its middle (y = 280).
    /// No gain range is given elsewhere.
    /// </summary>
    public static class EQMaxMin
    {
        public const double LeftAxisMaxPoint = 0;
        public const double LeftAxisZeroPoint = 560;
    }
}
