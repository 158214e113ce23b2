/*
 * Shows a borderless window sized to the central screen; Factory keeps it as a single instance and
 * it is registered in the data model's CentralWindows list. Its buttons only show and focus other
 * windows held by CentreSurfaceDm.DM. Each activation pushes it onto the main menu's back-window
 * list and refreshes the menu and hardware switch state.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Microsoft.Practices.EnterpriseLibrary.Logging;

using Galritra.Objects;
using Galritra.Data;
using Galritra;

using LorroFen;

using SharedResources;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Interaction logic for BridgeSettingsPage.xaml
    /// </summary>
    public partial class BridgeSettingsPage : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Set on the first Factory call and never cleared here, so later calls reuse this window
        /// with its original cdm.
        /// </summary>
        private static BridgeSettingsPage instance;
        private CentreSurfaceDm myCdm;

        public event PropertyChangedEventHandler PropertyChanged;

        private BridgeSettingsPage(int ScreenNumber, CentreSurfaceDm cdm)
        {
            InitializeComponent();

            cdm.CentralWindows.Add(this);

            this.Height = (double)BaseObject.CentralScrenHeight;
            this.Width = (double)BaseObject.CentralScreenWidth;

            // Leaves room for the notification bar. With a screen height of 1080 and a bar height
            // of 40, the content area is 1040 high and starts 40 down.
            MetaContainer.Height = (double)(BaseObject.CentralScrenHeight - BaseObject.NotificationbarHeight);
            MetaContainer.Width = (double)BaseObject.CentralScreenWidth;
            MetaContainer.Margin = new Thickness(0, BaseObject.NotificationbarHeight, 0, 0);

            this.Top = App.CentralTop;
            this.Left = App.CentralLeft;

            this.WindowStyle = WindowStyle.None;
            this.ResizeMode = ResizeMode.NoResize;
            myCdm = cdm;

            updatePage();
        }

        /// <summary>
        /// Creates the window only on the first call. After that the arguments are ignored and the
        /// existing window is only activated.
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
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
            }
        }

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

        /// <summary>
        /// Runs on every activation. It re-registers the window in the back list and marks the menu
        /// as displayed before the hardware switches are updated.
        /// </summary>
        private void window_Activated(object sender, System.EventArgs e)
        {
            CentreSurfaceDm.DM.MainMenu.AddToBackWindowList(this, 0);
            CentreSurfaceDm.DM.CentreScreenStatus.MenuDisplay = true;
            CentreSurfaceDm.DM.UpdateHWSwitches();
        }

        private void btnNetworkPort_Click(object sender, RoutedEventArgs e)
        {
            CentreSurfaceDm.DM.MyMainWindows.NetworkControlWindow.Show();
            CentreSurfaceDm.DM.MyMainWindows.NetworkControlWindow.Focus();
        }

        /// <summary>
        /// Marks every key event as handled, so it stops routing further.
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            e.Handled = true;
            Key key = e.Key;
        }
    }
}
