/*
 * Shows a full-size window on the central screen that lists hardware boards read from the current
 * user's CDC_Hardware registry key, with one board name and its value on each row. Factory keeps
 * one shared window. The constructor sizes that window, places its content below the notification
 * bar and adds it to the device manager's CentralWindows list. When the window loads, OnLoaded
 * first hides all 14 label rows. It then fills and shows one row per registry value, in the order
 * the key returns them.
 */
using System;
using Galritra.Properties;
using System.Windows;
using GalritraDatabaseLib;
using System.Windows.Input;
using Galritra.DataVariables;
using System.Windows.Controls;
using Galritra.Interface.Graphs;
using System.Net.NetworkInformation;
using Microsoft.Win32;

namespace Etype_CentreSurface
{
    public partial class SurfaceDataWindow : System.Windows.Window
    {
        private const string STR_Ctemplogs = "C:/templogs";
        private const string STR_CCDC8 = "C:/CDC8";

        /// <summary>
        /// Shared window that Factory hands out; it is set on the first call and reused after that.
        /// </summary>
        private static SurfaceDataWindow instance;

        private Galritra.Objects.DeviceManager MyDm;

        private int currentScreennumber;

        /// <summary>
        /// The screen number and device manager are kept in fields. The window is borderless,
        /// cannot be resized and is placed at App.CentralTop and App.CentralLeft.
        /// </summary>
        public SurfaceDataWindow(int ScreenNumber, CentreSurfaceDm cdm)
        {
            this.InitializeComponent();

            this.currentScreennumber = ScreenNumber;

            this.Height = Galritra.Objects.BaseObject.CentralScrenHeight;
            this.Width = Galritra.Objects.BaseObject.CentralScreenWidth;

            this.MyDm = cdm;
            this.Top = App.CentralTop;
            this.Left = App.CentralLeft;
            this.WindowStyle = WindowStyle.None;
            this.ResizeMode = ResizeMode.NoResize;
            // The content area is shortened by the notification bar height and pushed down by the
            // same amount. For example, a 1080-high screen with a 40-high bar gives a 1040-high
            // area that starts 40 from the top.
            this.MetaContainer.Height = Galritra.Objects.BaseObject.CentralScrenHeight - Galritra.Objects.BaseObject.NotificationbarHeight;
            this.MetaContainer.Width = Galritra.Objects.BaseObject.CentralScreenWidth;
            this.MetaContainer.Margin = new Thickness(0, Galritra.Objects.BaseObject.NotificationbarHeight, 0, 0);

            cdm.CentralWindows.Add(this);
        }

        /// <summary>
        /// Builds the window on the first call only. Later calls return that same window, ignore
        /// their arguments and only bring it to the front with Activate.
        /// </summary>
        public static SurfaceDataWindow Factory(int ScreenNumber, CentreSurfaceDm cdm)
        {
            if (instance == null)
            {
                instance = new SurfaceDataWindow(ScreenNumber, cdm);
            }

            instance.Activate();
            return (instance);
        }

        /// <summary>
        /// Marks every key press as handled, so no key event reaches other handlers; the switch has
        /// only a default case and does nothing else.
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            e.Handled = true;

            switch (e.Key)
            {
                default:
                    break;
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Row index into labels1, advanced once per registry value.
                int j = 0;
                // Row i holds the board-name label in column 0 and the value label in column 1;
                // there are exactly 14 rows.
                Label[,] labels1 = new Label[,] { { this.BoardName01, this.MessageName01 },
                                                  { this.BoardName02, this.MessageName02 },
                                                  { this.BoardName03, this.MessageName03 },
                                                  { this.BoardName04, this.MessageName04 },
                                                  { this.BoardName05, this.MessageName05 },
                                                  { this.BoardName06, this.MessageName06 },
                                                  { this.BoardName07, this.MessageName07 },
                                                  { this.BoardName08, this.MessageName08 },
                                                  { this.BoardName09, this.MessageName09 },
                                                  { this.BoardName10, this.MessageName10 },
                                                  { this.BoardName11, this.MessageName11 },
                                                  { this.BoardName12, this.MessageName12 },
                                                  { this.BoardName13, this.MessageName13 },
                                                  { this.BoardName14, this.MessageName14}};
               
                RegistryKey regKey;
                string itemtext;
  
                // Every row starts hidden, so rows that get no registry value stay invisible.
                for (int i = 0; i < 14; ++i)
                {
                    labels1[i, 0].Visibility = System.Windows.Visibility.Hidden;
                    labels1[i, 1].Visibility = System.Windows.Visibility.Hidden;
                }

                itemtext = "";
                // OpenSubKey returns null when the key is absent, and then every row stays hidden.
                if ((regKey = Registry.CurrentUser.OpenSubKey("CDC_Hardware", true)) != null)
                {
                    foreach (string boardname in regKey.GetValueNames())
                    {
                        // A fifteenth registry value takes j out of range and throws; the catch
                        // below reports it, and the first 14 rows stay filled.
                        labels1[j, 0].Content = boardname;
                        // The value text is split on commas, and each part is followed by three
                        // spaces. For example, a,b becomes "a   b   " with trailing spaces.
                        string[] kvp = regKey.GetValue(boardname).ToString().Split(',');

                        itemtext = "";
                        for (int i=0; i<kvp.Length; i++)
                        {
                            itemtext += kvp[i] + "   ";
                        }
                        labels1[j, 1].Content = itemtext;

                       

                        labels1[j, 0].Visibility = System.Windows.Visibility.Visible;
                        labels1[j, 1].Visibility = System.Windows.Visibility.Visible;
                        j++;
                    }
                }


            }
            catch (Exception oops)
            {
                // Any exception, including a failed registry read, is written to the console, and
                // the rows filled so far keep their content.
                Console.WriteLine(oops);
            }
        }
    }
}
