namespace Galritra.Objects
{
    public enum ChannelModeTypeFlags : ushort
    {
        /// <summary>
        /// Implicit values run 0 to 5. Linked and stereo each split into left and right.
        /// </summary>
        Channel_Mono,
        Channel_Linked_Left,
        Channel_Linked_Right,
        Channel_Stereo_Left,
        Channel_Stereo_Right,
        Channel_VCA,
        // Names the main surface uses; values follow on.
        CONTROL_ROOM,
        ChanLeft,
        ChanRight,
        DoNotMap,
        Eq,
        Input,
        LockedStereo,
        MIC_SECOND,
        Mode_Output,
        MonoMonitor,
        MonoSub,
        MonoSubMonitor,
        None,
        // The input mapping gives a stereo pair's first channel as Stereo and its second as
        // Channel_Stereo_Right; the strips and layers read them under these names too.
        Stereo = Channel_Stereo_Left,
        StereoMaster = Channel_Stereo_Left,
        StereoSlave = Channel_Stereo_Right,
        TALK_BACK = 22,
        rightChannel = Channel_Stereo_Right
    }
}
