namespace ConsoleLauncher
{
    /// <summary>
    /// The volume part of a WM_DEVICECHANGE broadcast (DEV_BROADCAST_VOLUME), read by the USB-stick
    /// upgrader in WndProc. The same struct stands nested in 001's MainWindow; one shared copy
    /// replaces both once it moves to a library that both programs reference.
    /// </summary>
    public struct DevbroadcastVolume
    {
        public int dbcv_size;
        public int dbcv_devicetype;
        public int dbcv_reserved;
        public int dbcv_unitmask;
    }
}
