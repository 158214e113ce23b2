namespace Galritra.Objects
{
    /// <summary>
    /// Strip slot kinds that the input mapping hands out as ChannelModeTypeFlags: the first channel of
    /// a stereo pair, and a slot the layout leaves unused (layout byte 0xFF).
    /// </summary>
    public enum ChannelModeTypes : ushort
    {
        StereoOddChannel = ChannelModeTypeFlags.Stereo,
        UnusedChannel = 0xFF
    }
}
