namespace Galritra
{
    /// <summary>
    /// Layout of the main surface screen (1920 x 1080). The info bar values are set per console
    /// type at start-up (MainWindow.SetupScreenOffsetsCDCx); the rest are fixed positions: a top
    /// of 1080 or more puts a window below the visible screen.
    /// </summary>
    public static class MainScreen
    {
        public const double OffScreenPositionTop = 1080;
        /// <summary>
        /// 4000 is far past the 1080 screen height, further off screen than OffScreenPositionTop.
        /// </summary>
        public const double Way_OffscreenTop = 4000;
        public const double ExtendedIO_OffscreenTop = 1080;
        public const double GEQWindowOnScreen = 0;
        public const double GEQWindowOffScreen = 1080;
        public const int GEQSettingsLibY = 0;
        /// <summary>
        /// 1080 - 60 = 1020, so a bar 60 high placed here ends exactly at the bottom screen edge.
        /// </summary>
        public const double OledBarPositionTop = 1080 - 60;
        public const double SocketAssinWindowsLeft = 0;
        public const double SocketAssinWindowsTop = 0;
        public const byte EQ_DefaultStartPosition = 0;
        public const int EQ_MaxRows = 6;
        public const bool EQ_Move4waysbtn = false;

        /// <summary>
        /// These static fields stay at the default of 0 until MainWindow.SetupScreenOffsetsCDCx
        /// sets them. A layout read before that places the info bars at the top left with no
        /// height.
        /// </summary>
        public static float BusInfoBarHeight;
        public static float BusInfoBarMiddleSpacer;
        public static float BusInfoBarPositionLeft;
        public static float BusInfoBarPositionTop;

        public static float VcaInfoBarHeight;
        public static float VcaInfoBarMiddleSpacer;
        public static float VcaInfoBarPositionLeft;
        public static float VcaInfoBarPositionTop;
        public static float VcaButtonOffset;
        public static float VcaWindowOffset;

        public static float MultiInfoBarDisplayHight;
        public static float MultiInfoBarHeightWithBusPan;
        public static float MultiInfoBarHeightWithoutBusPan;
        public static float MultiInfoBarMiddleSpacer;
        public static float MultiInfoBarNameSpacer;
        public static float MultiInfoBarPositionLeft;
        public static float MultiInfoBarPositionTop;
        public static float MultiInfoBarWithUserGroupsPositionTop;

        public static float MultiBusInfoBarMiddleSpacer24;
        public static float MultiBusInfoBarMiddleSpacer30;
        public static float MultiBusInfoBarMiddleSpacer48;
        public static float MultiBusInfoBarMiddleSpacer54;
        public static float MultiBusInfoBarMiddleSpacer56;
        public static float MultiBusInfoBarMiddleSpacer62;
    }
}
