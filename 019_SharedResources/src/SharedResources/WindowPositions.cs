/*
 * Gives window sizes and positions for a monitor chosen by index. Every Centre, Left and Right
 * method forwards to ScreenData, where index 0 is the leftmost monitor. The region names do not
 * pick a monitor: each group returns the same results for the same index.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace SharedResources
{
    public static class WindowPositions
    {
        //
        // Use WPF specific procs here (ie, Control/Window.ActualWidth instead of (Control/Window).Width.
        // The values here are not available unless the contol.OnApplyTemplate event has occurred. Or
        // Use the base Window/Control(Height/Width)
        //

        public static int NumberofMonitors
        {
            get 
            {
                // This reads the live monitor count, which can differ from the snapshot ScreenData
                // took on first use.
                return Screen.AllScreens.Count();
            }
        }

        #region Center screen

        /// <summary>
        /// An index past the end of the sorted list throws ArgumentOutOfRangeException from the
        /// list indexer.
        /// </summary>
        public static int CentreScreenHeight(int screen)
        {
            return ScreenData.H(screen);
        }

        public static int CentreScreenWidth(int screen)
        {
            return ScreenData.W(screen);
        }

        public static int CentreScreenX(int screen)
        {
			return ScreenData.X(screen);
        }
            
        public static int CentreScreenY(int screen)
        {
            return ScreenData.Y(screen);
        }

        #endregion

        #region Left  screen

        public static int LeftScreenHeight(int screen)
        {
            return ScreenData.H(screen);
        }

        public static int LeftScreenWidth(int screen)
        {
            return ScreenData.W(screen);
        }

        /// <summary>
        /// X and Y are virtual desktop coordinates and are negative for monitors placed left of or
        /// above the primary one.
        /// </summary>
        public static int LeftScreenX(int screen)
        {
            return ScreenData.X(screen);
        }

        public static int LeftScreenY(int screen)
        {
            return ScreenData.Y(screen);
        }

        #endregion

        #region Right screen

        public static int RightScreenHeight(int screen)
        {
            return ScreenData.H(screen);
        }

        public static int RightScreenWidth(int screen)
        {
            return ScreenData.W(screen);
        }

        public static int RightScreenX(int screen)
        {
            return ScreenData.X(screen);
        }

        public static int RightScreenY(int screen)
        {
            return ScreenData.Y(screen);
        }

        #endregion
    }
}
