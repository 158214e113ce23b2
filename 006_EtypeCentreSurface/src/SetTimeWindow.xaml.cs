/*
 * Shows a full-screen window where the user sets the PC's local clock with a tumbler-style time
 * control. DateTimeTumblers builds five tumblers (day, month, year, hour, minute) seeded from the
 * current time. After the first notification, each PropertyChanged from the control goes to
 * SystemTimeSetting, which reads the local time, replaces one field, clamps the day and writes the
 * time back through SetLocalTime. Factory creates the window only while the static instance is
 * null. The constructor adds the window to the CentreSurfaceDm's CentralWindows list, and Dispose
 * removes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Runtime.InteropServices;
using System.Globalization;
using Galritra.Objects;
using MelriRa.GUIControls;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Interaction logic for SetTimeWindow.xaml
    /// </summary>
    public partial class SetTimeWindow : Window, IDisposable
    {

        /// <summary>
        /// The field order and the eight 16-bit fields follow the Win32 SYSTEMTIME layout, because
        /// the struct is passed by reference to GetLocalTime and SetLocalTime; reordering the
        /// fields would scramble the date.
        /// </summary>
        private struct SYSTEMTIME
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

        /// <summary>
        /// Gets the local time and fills the SYSTEMTIME with the value.
        /// </summary>
        /// <param name="lpSystemTime">to be filled</param>
        [DllImport("kernel32.dll", EntryPoint = "GetLocalTime", SetLastError = true)]
        private static extern void GetLocalTime([In, Out] ref SYSTEMTIME lpSystemTime);

        /// <summary>
        /// Sets the local time from the SYSTEMTIME value.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "SetLocalTime", SetLastError = true)]
        private static extern uint SetLocalTime([In, Out] ref SYSTEMTIME lpSystemTime);

        /// <summary>
        /// Removes the window from CentralWindows and nulls the reference, so a second call does
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            if (myCdm != null)
            {
                myCdm.CentralWindows.Remove(this);
                myCdm = null;
            }
        }

        /// <summary>
        /// Singleton - only one SetTime window can ever be open on a PC
        /// </summary>
        static private SetTimeWindow instance = null;
        CentreSurfaceDm myCdm;

        private SetTimeWindow(int ScreenNumber, CentreSurfaceDm cdm)
        {
            InitializeComponent();

            this.Height = BaseObject.CentralScrenHeight;
            this.Width = BaseObject.CentralScreenWidth;

            // The content area is the screen height minus the notification bar, and it is pushed
            // down by the same margin so it starts just below the bar.
            MetaContainer.Height = BaseObject.CentralScrenHeight - BaseObject.NotificationbarHeight;;
            MetaContainer.Width  = BaseObject.CentralScreenWidth;
            MetaContainer.Margin = new Thickness(0, BaseObject.NotificationbarHeight, 0, 0);
            this.Top = App.CentralTop;
            this.Left = App.CentralLeft;

            this.WindowStyle = WindowStyle.None;
            this.ResizeMode = ResizeMode.NoResize;

            // Register for time changes from the time control
            TimeCtrl.PropertyChanged += TimeChanged;

            // register this window
            myCdm = cdm;
            // This registration is undone in Dispose.
            myCdm.CentralWindows.Add(this);
        }

        /// <summary>
        /// factory to ensure singleton
        /// </summary>
        /// <param name="screenNumber"></param>
        /// <returns></returns>
        static public SetTimeWindow Factory(int screenNumber, CentreSurfaceDm cdm)
        {
            // An existing window is reused and only brought to the front by Activate, so repeated
            // calls never stack windows.
            if (instance == null)
            {
                instance = new SetTimeWindow(screenNumber, cdm);
            }

            instance.Activate();

            return instance;
        }

        /// <summary>
        /// Stays true until the first TimeChanged call, so the first notification from the time
        /// control is ignored and does not change the clock.
        /// </summary>
        private bool Startup = true;

        /// <summary>
        /// Section numbers are 0 day, 1 month, 2 year, 3 hour, 4 minute, as in SystemTimeSetting.
        /// After a month or year change, the day tumbler is rebuilt when its length no longer
        /// matches. For example, moving to February in a non-leap year gives 28 days, so a 31-entry
        /// tumbler is replaced by "01".."28".
        /// </summary>
        public void TimeChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (Startup == false)
            {
                Console.WriteLine("Time Changed in {0} to {1}", TimeCtrl.SelectedTimeSection, TimeCtrl.TimeData);
                SystemTimeSetting(TimeCtrl.SelectedTimeSection, (ushort)TimeCtrl.TimeData);

                // test for changing days on month or only 28 days when choosing February if 30+ days in month
                if (TimeCtrl.SelectedTimeSection == 1 || TimeCtrl.SelectedTimeSection == 2)
                {
                    // DateTime.Now is read after SystemTimeSetting, so it already reflects the new
                    // month or year when SetLocalTime succeeded.
                    int days = DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month);
                    if (days != TimeCtrl.Tumblers[0].Values.Count)
                    {
                        TimeCtrl.Tumblers[0].Values.Clear();
                        List<string> tumblerdata = new List<string>();
                        for (int count = 1; count <= days; count++)
                        {
                            tumblerdata.Add(string.Format("{0:d2}", (count)));
                        }

                        TimeCtrl.Tumblers[0].UpdateValues(tumblerdata);
                        TimeCtrl.TumblerUpdate();
                    }
                }



            }
            Startup = false;

        }


        /// <summary>
        /// Calculates and returns the objects which represent the date and time.
        /// </summary>
        public List<SetTimeTumblerData> DateTimeTumblers
        {
            get
            {
                // A new set of tumblers is built on every get, in the order day, month, year,
                // hour, minute, which matches the section numbers handled by SystemTimeSetting.
                List<SetTimeTumblerData> dataInTumblers = new List<SetTimeTumblerData>();

                List<int> yearData = new List<int>();
                // Gives the years 2014 to 2029 (16 entries); SystemTimeSetting turns the chosen
                // index back into a year by adding 2013, so index 1 is 2014.
                for (int count = 2014; count < 2030; count++)
                {
                    yearData.Add(count);
                }

                List<string> monthData = new List<string>();
                DateTime dt = DateTime.Now;
                // The loop stops before MonthNames.Length, so it asks for months 1 to 12 and skips
                // the trailing entry of the 13-element array.
                for (int count = 1; count < DateTimeFormatInfo.CurrentInfo.MonthNames.Length; count++)
                {
                    monthData.Add(DateTimeFormatInfo.CurrentInfo.GetAbbreviatedMonthName(count));
                }

                int days = DateTime.DaysInMonth(dt.Year, dt.Month);
                List<string> dayData = new List<string>();
                for (int count = 1; count <= days; count++)
                {
                    dayData.Add(string.Format("{0:d2}", (count)));
                }

                List<string> hourData = new List<string>();
                for (int count = 0; count <= 23; count++)
                {
                    hourData.Add(string.Format("{0:d2}", (count)));
                }
                List<string> minuteData = new List<string>();
                for (int count = 0; count < 60; count++)
                {
                    minuteData.Add(string.Format("{0:d2}", (count)));
                }

                dataInTumblers.Add(new SetTimeTumblerData(dayData, dt.Day, ""));
                dataInTumblers.Add(new SetTimeTumblerData(monthData, dt.Month, ""));
                dataInTumblers.Add(new SetTimeTumblerData(yearData, dt.Year, ""));
                // Hour and minute selections are passed one higher than the value, and
                // SystemTimeSetting subtracts 1 again. At 14:05 the indexes are 15 and 6, which
                // map back to wHour 14 and wMinute 5.
                dataInTumblers.Add(new SetTimeTumblerData(hourData, dt.Hour + 1, ":"));
                dataInTumblers.Add(new SetTimeTumblerData(minuteData, dt.Minute + 1, ""));

                return dataInTumblers;
            }
        }

        /// <summary>
        /// Only reads the local time and writes hour and minute to the console.
        /// </summary>
        public void SystemTimeGet()
        {
            SYSTEMTIME st = new SYSTEMTIME();
            GetLocalTime(ref st);
            Console.WriteLine("Current Time: " + st.wHour.ToString() + ":" + st.wMinute.ToString());
        }

        /// <summary>
        /// Starts from the current local time, so every field except the chosen one keeps its
        /// value; an unknown section changes nothing but the time is still written back.
        /// </summary>
        public void SystemTimeSetting(int section, UInt16 time)
        {
            SYSTEMTIME st = new SYSTEMTIME();
            GetLocalTime(ref st);

            switch (section)
            {
                case 0:
                    st.wDay = time;
                    break;
                case 1:
                    st.wMonth = time;
                    break;
                case 2:
                    // The year tumbler index is offset by 2013, so index 3 becomes 2016.
                    st.wYear = (ushort)(time + 2013);
                    break;
                case 3:
                    // Hour and minute indexes are 1-based, so index 1 becomes 0.
                    st.wHour = (ushort)((time - 1));
                    break;
                case 4:
                    st.wMinute = (ushort)((time - 1));
                    break;
              }

            // Clamps the day to the new month's length so the date written is valid. On 31 March
            // 2015, choosing month 2 gives maxDay 28, so wDay becomes 28.
            int maxDay = DateTime.DaysInMonth(st.wYear, st.wMonth);
            if (st.wDay > maxDay)
            {
                st.wDay = (ushort)maxDay;
            }

            // SetLocalTime returns zero on failure, and GetLastWin32Error can report the cause
            // because the import sets SetLastError. The notification clock is refreshed only when
            // the call succeeds.
            if (SetLocalTime(ref st) == 0)
            {
                Console.WriteLine("SetLocalTime failed, error {0}", Marshal.GetLastWin32Error());
                return;
            }
            Console.WriteLine("New time: " + st.wDay.ToString() + "/" + st.wMonth.ToString() + "/" + st.wYear.ToString() + " " + st.wHour.ToString() + ":" + st.wMinute.ToString());

            myCdm.notifactionBar.UpdateNotificationClock();
        }
    }
}
