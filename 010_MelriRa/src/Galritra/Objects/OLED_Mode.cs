/*
 * Lists the display modes of fader and bus OLEDs as implicit byte values, so members are numbered
 * in order and reordering them changes what a received byte means.
 */
namespace Galritra.Objects
{
    /// <summary>
    /// What a fader or bus OLED shows; the mode arrives as a byte SV.
    /// </summary>
    public enum OLED_Mode : byte
    {
        /// <summary>
        /// Value 0, so a zeroed mode byte reads as undefined.
        /// </summary>
        FaderOled_Undefined,
        FaderOled_Normal,
        FaderOled_Active,
        FaderOled_Snapshot_Selected,
        FaderOled_Snapshot_NSelected,
        FaderOled_VCAMode,
        FaderOled_Calibrate,
        FaderOled_Muted,
        FaderOled_MutedWhenSelected,
        FaderOled_MutedWhenSNSelected,
        FaderOled_AfterMuted,
        FaderOled_AfterMutedWhenSelected,
        FaderOled_AfterMutedWhenSNSelected,
        FaderOled_AfterSoloed,
        FaderOled_AfterSoloedSelected,
        /// <summary>
        /// Bus modes follow the fader modes: 15 to 21, so a byte of 15 is BusOled_Normal.
        /// </summary>
        BusOled_Normal,
        BusOled_Active,
        BusOled_Selected,
        BusOled_MuteSolo_Selected,
        BusOled_MuteSolo_NSelected,
        BusOled_Muted_Selected,
        BusOled_Muted_NSelected,
    }
}
