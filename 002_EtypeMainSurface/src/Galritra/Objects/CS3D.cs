namespace Galritra.Objects
{
    /// <summary>
    /// Switch status and user-mode values that MasterFaderObj writes and compares. Nothing in the
    /// tree holds them under another name. StatusSrvModes goes into a switch's InitialStatus SV,
    /// which nothing reads, so its values are neutral (distinct, in the order of first use).
    /// UserModeId is compared with the master layer's Mode SV (the mono mode in place before a
    /// layer is activated); no value for it is given anywhere, so mono1 (left) and mono2 (right)
    /// are neutral too, above 0 so that a cleared PreviousMode entry matches neither.
    /// </summary>
    public static class CS3D
    {
        public enum StatusSrvModes : byte
        {
            Flashing = 1,
            Solid = 2,
            Pulsing = 3,
        }

        public enum UserModeId : byte
        {
            mode_mono1 = 1,
            mode_mono2 = 2,
        }
    }
}
