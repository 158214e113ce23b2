/*
 * Keeps one lazily created snapshot of the attached monitors, ordered left to right by left edge,
 * and answers size and position questions by an index into that ordering.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SharedResources
{
    public class ScreenData
    {
        private static ScreenData instance;

        private ScreenData()
        {
            ScreenList = new List<Screen>(Screen.AllScreens.Count());

            for (int i = 0; i < Screen.AllScreens.Count(); i++ )
            {
                ScreenList.Add(Screen.AllScreens[i]);
            }

            // Index 0 is the leftmost monitor: screens with Left values 1920, 0 and -1280 sort to
            // -1280, 0, 1920, whichever of them is primary.
            sortedScreenList = ScreenList.OrderBy(sc => sc.Bounds.Left).ToList();
        }

        public static ScreenData SD
        {
            get
            {
                if (instance == null)
                {
                    // The snapshot is built on first access only, so monitors connected later are
                    // missing from both lists, while Count still reads the live total.
                    instance = new ScreenData();
                } 
                return instance;
            }
        }

        public List<Screen> ScreenList { get; private set; }


        private readonly List<Screen> sortedScreenList;


        public List<Screen> SortedScreenList
        {
            get { return sortedScreenList;  }
        }

        public static int H(int screen)
        {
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
