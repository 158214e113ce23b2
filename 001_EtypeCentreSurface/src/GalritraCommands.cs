namespace Etype_CentreSurface
{
    /// <summary>
    /// Event and command codes of MainWindow's test controls (bus stereo buttons, meters-to-stereo
    /// combo, master fader reset). The events go to the surface object named by the control's Tag,
    /// which acts on the data byte; the code only travels with it as the HardwareEventIds value.
    /// SetMasterFader is a 16-bit command word, sent low byte first.
    /// </summary>
    public static class GalritraCommands
    {
        public const ushort Event_BusAStereo = 1;
        public const ushort Event_BusBStereo = 2;
        public const ushort Event_BusCStereo = 3;
        public const ushort Event_MetersToStereo = 4;
        public const ushort Event_MasterFaderLevel = 5;
        public const ushort SetMasterFader = 0x0100;
    }
}
