/*
 * Full-screen settings window for the central display, kept as one instance that Factory creates.
 * The constructor registers the window in the data model's CentralWindows, sizes it to the central
 * screen, places it at App.CentralTop and App.CentralLeft, and moves MetaContainer below the
 * notification bar. Its buttons show and focus windows held in CentreSurfaceDm.DM.MyMainWindows.
 * On activation the window goes onto the main menu's back list and the hardware switches are
 * refreshed.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Galritra.Objects;
using SharedResources;
using Galritra;
using Galritra.Data;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Etype_CentreSurface
{
    public partial class BridgeSettingsPage : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Set on the first Factory call and never cleared in this class, so every later call
        /// reuses the same window.
        /// </summary>
        private static BridgeSettingsPage instance;
        private CentreSurfaceDm myCdm;

        private BridgeSettingsPage(int ScreenNumber, CentreSurfaceDm cdm)
        {
            InitializeComponent();
            cdm.CentralWindows.Add(this);
            this.Height = BaseObject.CentralScrenHeight;
            this.Width = BaseObject.CentralScreenWidth;
            // The height is the screen height minus the bar, matching the top margin set below, so
            // the container fills exactly the area under the bar.
            this.MetaContainer.Height = BaseObject.CentralScrenHeight - BaseObject.NotificationbarHeight;
            this.MetaContainer.Width = BaseObject.CentralScreenWidth;
            this.MetaContainer.Margin = new Thickness(0, BaseObject.NotificationbarHeight, 0, 0);
            this.Top = App.CentralTop;
            this.Left = App.CentralLeft;
            this.WindowStyle = WindowStyle.None;
            this.ResizeMode = ResizeMode.NoResize;
            this.myCdm = cdm;
            updatePage();
        }

        /// <summary>
        /// Only the first call's arguments are used to build the window; later calls just activate
        /// the existing window and return it.
        /// </summary>
        public static BridgeSettingsPage Factory(int screenNumber, CentreSurfaceDm cdm)
        {
            if (instance == null)
            {
                instance = new BridgeSettingsPage(screenNumber, cdm);
            }
            instance.Activate();
            return instance;
        }

        private void NotifyPropertyChanged(string PropertyName)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void updatePage()
        {
        }

        private void btnRecallSafe_1A_Click(object sender, RoutedEventArgs e)
        {
            CentreSurfaceDm.DM.MyMainWindows.ClientControlWindow.Show();
            CentreSurfaceDm.DM.MyMainWindows.ClientControlWindow.Focus();
        }

        private void btnRecallSafe_2A_Click(object sender, RoutedEventArgs e)
        {
            CentreSurfaceDm.DM.MyMainWindows.MirroringWindow.Show();
            CentreSurfaceDm.DM.MyMainWindows.MirroringWindow.Focus();
        }

        private void window_Activated(object sender, EventArgs e)
        {
            CentreSurfaceDm.DM.MainMenu.AddToBackWindowList(this, 0);
            // This goes through CentreTouchScreenStatus, which shows the menu only while the menu
            // button is enabled and otherwise saves the request for later.
            CentreSurfaceDm.DM.CentreScreenStatus.MenuDisplay = true;

            // Make sure the hardware switches are only enable for active screen
            CentreSurfaceDm.DM.UpdateHWSwitches();

        }

        private void btnNetworkPort_Click(object sender, RoutedEventArgs e)
        {
            CentreSurfaceDm.DM.MyMainWindows.NetworkControlWindow.Show();
            CentreSurfaceDm.DM.MyMainWindows.NetworkControlWindow.Focus();
        }

        /// <summary>
        /// Do nothing with key events
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            // Marking the event handled stops it from reaching further handlers along its route.
            e.Handled = true;
        }
    }
}
