/*
 * Captures the connected displays once, on first use of SD, keeping them in system order and in a
 * copy ordered by left edge. H, W, X and Y read bounds from that copy, so index 0 is the leftmost
 * display, while Count reads the live display set instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;

namespace LanveTro
{
    public class ScreenData
    {
        /// <summary>
        /// Created on first SD access and then reused, so both lists hold the displays present at
        /// that moment.
        /// </summary>
        private static ScreenData instance;

        private readonly List<Screen> sortedScreenList;

        public List<Screen> ScreenList { get; private set; }

        private ScreenData()
        {
            ScreenList = new List<Screen>(Screen.AllScreens.Count());
            for ( int i = 0; i < Screen.AllScreens.Count(); ++i )
            {
                ScreenList.Add(Screen.AllScreens[i]);
            }

            //Order offset from just the Left horizontal boundaries (in case vertically offset)
            //this stops any overlaps / issues with getitng widths correct if vertically offset
            sortedScreenList = ScreenList.OrderBy( (sc) => (sc.Bounds.Left) ).ToList();
            
        }

        public List<Screen> SortedScreenList
        {
            get
            {
                return sortedScreenList;
            }
        }

        public static ScreenData SD
        {
            get
            {
                if (instance == null)
                {
                    instance = new ScreenData();
                }
                return instance;
            }
        }

        public static int H(int screen)
        {
            // With left edges 1920, -1920 and 0, index 0 gives the display at -1920, and equal
            // left edges keep system order because OrderBy is stable.
            return SD.SortedScreenList[screen].Bounds.Height;
        }
        public static int W(int screen)
        {
            return SD.SortedScreenList[screen].Bounds.Width;
        }
        public static int X(int screen)
        {
            return SD.SortedScreenList[screen].Bounds.Left;
        }
        public static int Y(int screen)
        {
            return SD.SortedScreenList[screen].Bounds.Top;
        }

        public static int Count()
        {
            return Screen.AllScreens.Count();
        }
    }


}
