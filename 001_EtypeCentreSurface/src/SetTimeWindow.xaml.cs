/*
 * A Set Date and Time screen that writes each tumbler change straight to the Windows local clock.
 * The DateTimeTumblers property builds five tumblers in order: day, month, year, hour and minute.
 * That order gives the section numbers 0 to 4, which SystemTimeSetting switches on. TimeCtrl
 * raises PropertyChanged, and TimeChanged responds by reading the selected section and its value
 * and passing them on; after a month or year change it rebuilds the day tumbler. SystemTimeSetting
 * reads the current local time, replaces one field, clamps the day, calls SetLocalTime and then
 * refreshes the notification bar clock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using Galritra.Objects.StateVariablesIds;
using MelriRa.GUIControls;
using System.Windows.Automation;
using System.Globalization;
using System.ComponentModel;
using Galritra.Objects;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Interaction logic for SetTimeWindow.xaml
    /// </summary>
    public partial class SetTimeWindow : Window,IDisposable
    {
        /// <summary>
        /// Disposing this window takes it off the CentreSurfaceDm's central windows. Nulling the
        /// field makes a second call do nothing.
        /// </summary>
        public void Dispose()
        {
            if (myCdm != null)
            {
                myCdm.CentralWindows.Remove(this);
                myCdm = null;
            }
        }

        private static SetTimeWindow instance;

        CentreSurfaceDm myCdm;

        /// <summary>
        /// Private constructor for a new Set Date and Time window
        /// </summary>
        /// <param name="ScreenNumber">screen number (not used)</param>
        private SetTimeWindow(int ScreenNumber, CentreSurfaceDm cdm)
        {

            InitializeComponent();
            this.Height = (double)BaseObject.CentralScrenHeight;
            this.Width = (double)BaseObject.CentralScreenWidth;
            MetaContainer.Height = (double)(BaseObject.CentralScrenHeight - BaseObject.NotificationbarHeight);
            MetaContainer.Width = (double)BaseObject.CentralScreenWidth;
            MetaContainer.Margin = new Thickness(0.0, BaseObject.NotificationbarHeight, 0.0, 0.0);


            this.Top =  App.CentralTop;
            this.Left = App.CentralLeft;

            this.WindowStyle = WindowStyle.None;
            this.ResizeMode = ResizeMode.NoResize;

           
            // Every time-control property change comes through TimeChanged, which is how the
            // user's edits reach the system clock.
            TimeCtrl.PropertyChanged += new PropertyChangedEventHandler(TimeChanged);
            myCdm = cdm;
            myCdm.CentralWindows.Add(this);
        }

        //----------- Singleton Factory for the Set Date and Time window --------------
        /// <summary>
        /// Factory method for creating the SetDateTime window
        /// </summary>
        /// <param name="screenNumber"> The sceen to display the window </param>
        public static SetTimeWindow Factory(int screenNumber, CentreSurfaceDm cdm)
        {
            // ignore the screenNumber if the window is already showing
            if (instance == null)
            {
                // Only the first call constructs the window, and later calls just activate that
                // existing instance.
                instance = new SetTimeWindow(screenNumber, cdm);
            }

            instance.Activate();
            return instance;
        }



        /// <summary>
        /// The first TimeChanged call is skipped, and it only clears this flag. Every call after it
        /// applies the selected section to the clock.
        /// </summary>
        Boolean Startup = true;
        /// <summary>
        /// Called after the user has adjusted a time-segment tumbler
        /// </summary>
        public void TimeChanged(object sender, PropertyChangedEventArgs e)
        {
            if (Startup == false)
            {
                Console.WriteLine("Time Changed in {0} to {1}", TimeCtrl.SelectedTimeSection, TimeCtrl.TimeData);
                // TimeData is cast to ushort and passed as the raw tumbler value, and
                // SystemTimeSetting maps it to a real field value.
                SystemTimeSetting(TimeCtrl.SelectedTimeSection, (ushort)TimeCtrl.TimeData);

                if (TimeCtrl.SelectedTimeSection == 1 || TimeCtrl.SelectedTimeSection == 2)
                {
                    // DateTime.Now is read after the clock was set, so the day list follows the
                    // newly chosen month and year. For example, picking February in 2015 gives 28
                    // entries, "01" to "28".
                    int daysindaysel = DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month);

                    // When the day tumbler already has the right number of entries, it is not
                    // rebuilt.
                    if (daysindaysel == TimeCtrl.Tumblers[0].Values.Count)      // if day drum same size then dont bother to change
                        return;
                    TimeCtrl.Tumblers[0].Values.Clear();
                    List<string> daysInMonth = new List<string>();
                    for (int i = 1; i <= daysindaysel; i++)
                        daysInMonth.Add(String.Format("{0:d2}", i));
                    TimeCtrl.Tumblers[0].UpdateValues(daysInMonth);
                    TimeCtrl.TumblerUpdate();
                }
            }
            Startup = false;
        }


    
        #region public methods

        /// <summary>
        /// Create a list of data representing the date and time tumblers
        /// </summary>
        public List<SetTimeTumblerData> DateTimeTumblers
        {
            get
            {
                List<SetTimeTumblerData> data = new List<SetTimeTumblerData>();

                List<int> years = new List<int>();
                // The year tumbler offers 16 values, from 2014 up to and including 2029.
                for (int year = 2014; year < 2030; ++year)
                    years.Add(year);

                List<string> months = new List<string>();

                DateTime now = DateTime.Now;

                // MonthNames has one more entry than there are months. The loop runs from 1 to
                // Length minus 1, so a 12-month calendar yields the abbreviations for months 1 to
                // 12.
                for (int i = 1; i < DateTimeFormatInfo.CurrentInfo.MonthNames.Length; i++)
                {
                    months.Add(DateTimeFormatInfo.CurrentInfo.GetAbbreviatedMonthName(i));
                }

                int daysindaysel = DateTime.DaysInMonth(now.Year, now.Month);

                List<string> daysInMonth = new List<string>();
                for (int i = 1; i <= daysindaysel; i++)
                     daysInMonth.Add(String.Format("{0:d2}", i));

                List<string> hours = new List<string>();
                for (int i = 0; i <= 23; ++i)
                    hours.Add(string.Format("{0:d2}", i));

                List<string> minutes = new List<string>();
                for (int i = 0; i < 60; ++i)
                    minutes.Add(string.Format("{0:d2}", i));

                // The order in which the tumblers are added sets their section numbers: day 0,
                // month 1, year 2, hour 3 and minute 4. TimeChanged and SystemTimeSetting both
                // rely on that order.
                data.Add(new SetTimeTumblerData(daysInMonth, now.Day, ""));
                data.Add(new SetTimeTumblerData(months, now.Month, ""));
                data.Add(new SetTimeTumblerData(years, now.Year, ""));
                // Hour and minute start one above the current value, and SystemTimeSetting
                // subtracts 1 from each when it applies them.
                data.Add(new SetTimeTumblerData(hours, now.Hour + 1, ":"));
                data.Add(new SetTimeTumblerData(minutes, now.Minute + 1, ""));

                return data;
            }
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern void GetLocalTime(ref SYSTEMTIME lpSystemTime);

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern UInt32 SetLocalTime(ref SYSTEMTIME lpSystemTime);

        /// <summary>
        /// The sequential layout keeps these eight ushort fields in the order the Win32 SYSTEMTIME
        /// structure expects when passed by reference.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        struct SYSTEMTIME
        {
            public ushort wYear;
            public ushort wMonth;
            public ushort wDayOfWeek;
            public ushort wDay;
            public ushort wHour;
            public ushort wMinute;
            public ushort wSecond;
            public ushort wMilliseconds;
        }

        public void SystemTimeGet()
        {
            SYSTEMTIME systemtime = new SYSTEMTIME();
            GetLocalTime(ref systemtime);

            Console.WriteLine("Current Time: " + systemtime.wHour.ToString() + ":" + systemtime.wMinute.ToString());
        }

        /// <summary>
        /// Only the field for the chosen section changes, and the rest keep the current local time.
        /// A section outside 0 to 4 changes nothing, but the clock is still written back.
        /// </summary>
        public void SystemTimeSetting(int section, ushort time)
        {
            SYSTEMTIME systemtime = new SYSTEMTIME();
            GetLocalTime(ref systemtime);
            
            switch (section)
            { 
                case 0 :
                    systemtime.wDay = time;
                    break;
                case 1 :
                    systemtime.wMonth = time;
                    break;
                case 2 :
                    // The year value is an offset: a value of 1 gives 2014, the first year on the
                    // tumbler, and 3 gives 2016.
                    systemtime.wYear = (ushort)(time + 2013);
                    break;
                case 3 :
                    // Hour and minute values are one above the real value, so a value of 15 sets
                    // hour 14.
                    systemtime.wHour = (ushort)(time-1);
                    break;
                case 4:
                    systemtime.wMinute = (ushort)(time - 1);
                    break;

            }
            // The day is clamped to the length of the resulting month. For example, with day 31
            // and the month set to April, the day becomes 30 and SetLocalTime does not receive an
            // invalid date.
            int maxDay = DateTime.DaysInMonth(systemtime.wYear, systemtime.wMonth);
            if (systemtime.wDay > maxDay)
            {
                systemtime.wDay = (ushort)maxDay;
            }
            // SetLocalTime returns 0 on failure. Because the import sets SetLastError,
            // GetLastWin32Error can report the cause; on failure the notification clock is left
            // alone.
            if (SetLocalTime(ref systemtime) == 0)
            {
                Console.WriteLine("SetLocalTime failed, error {0}", Marshal.GetLastWin32Error());
                return;
            }

            Console.WriteLine("New time: " + systemtime.wDay.ToString() + "/"+ systemtime.wMonth.ToString()+ "/" + systemtime.wYear.ToString()+ " " + systemtime.wHour.ToString() + ":" + systemtime.wMinute.ToString());
            // The notification bar clock is refreshed at once so it shows the new time.
            myCdm.notifactionBar.UpdateNotificationClock();
        }   
        #endregion
        
    }
}
