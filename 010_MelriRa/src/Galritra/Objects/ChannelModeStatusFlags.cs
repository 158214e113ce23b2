namespace Galritra.Objects
{
    public enum ChannelModeStatusFlags : ushort
    {
        /// <summary>
        /// Values run 0 to 4. TalkBack is the only member not found in OutputModeStatusFlags.
        /// </summary>
        Channel_Mono = 0,
        Channel_Linked,
        Channel_Stereo,
        Channel_VCA,
        Channel_TalkBack,
        // Names the main surface uses; values follow on.
        Mode_LCR,
        invalid,
        Dual_Mono,
        LockedStereo,
        SingleChannel,
        StereoMaster,
        StereoSlave,
        STEREO_SECOND
    }
}
