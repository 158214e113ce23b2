/*
 * Exposes display geometry under Centre, Left and Right names, each accessor forwarding its index
 * to ScreenData, so the index alone picks the display, counted from the leftmost. NumberofMonitors
 * reads the live display set.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Forms;

namespace LanveTro
{
    public static class WindowPositions
    {
        public static int NumberofMonitors
        {
            get
            {
                return Screen.AllScreens.Count();
            }
        }
        /// <summary>
        /// The Left and Right groups below return the same values as these for a given index, since
        /// the group name does not change which display is read.
        /// </summary>
        public static int CentreScreenHeight(int screen) { return ScreenData.H(screen); }
        public static int CentreScreenWidth(int screen) { return ScreenData.W(screen); }
        public static int CentreScreenX(int screen) { return ScreenData.X(screen); }
        public static int CentreScreenY(int screen) { return ScreenData.Y(screen); }
        public static int LeftScreenHeight(int screen) { return ScreenData.H(screen); }
        public static int LeftScreenWidth(int screen) { return ScreenData.W(screen); }
        public static int LeftScreenX(int screen) { return ScreenData.X(screen); }
        public static int LeftScreenY(int screen) { return ScreenData.Y(screen); }
        public static int RightScreenHeight(int screen) { return ScreenData.H(screen); }
        public static int RightScreenWidth(int screen) { return ScreenData.W(screen); }
        public static int RightScreenX(int screen) { return ScreenData.X(screen); }
        public static int RightScreenY(int screen) { return ScreenData.Y(screen); }
    }
}
