/*
 * Shows a borderless, fixed-size WPF window that reads rack details for two racks from the current
 * user's registry every 10 ms and writes them into labels. Factory hands out one shared instance.
 * The constructor sizes and places the window from shared screen settings and registers it with
 * the device manager passed in. OnLoaded starts a thread-pool timer whose callback queues
 * UpdateMsgUI on the window's dispatcher, and UpdateMsgUI refreshes rack 1 and then rack 2. Each
 * refresh clears its labels, reads the rack type string, and uses it to pick which slot labels are
 * shown and which registry values fill them.
 */
using Etype_CentreSurface;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.Win32;
using Galritra.Objects;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Interaction logic for RackDataWindow.xaml
    /// </summary>
    public partial class RackDataWindow : Window
    {

        private const string STR_Ctemplogs = "C:/templogs";
        private const string STR_CCDC8 = "C:/DALRIVIK8";

        /// <summary>
        /// Factory sets this on its first call and returns the same window on later calls.
        /// </summary>
        private static RackDataWindow instance;

        private int currentScreennumber = 0;
        /// <summary>
        /// Device manager passed to the constructor. A CentreSurfaceDm is assigned here, so that
        /// type converts to Galritra's DeviceManager.
        /// </summary>
        private Galritra.Objects.DeviceManager MyDm;
        /// <summary>
        /// Held in a field so the timer stays referenced while the window exists. A
        /// System.Threading.Timer with no live reference can be garbage collected and stop firing.
        /// </summary>
        private System.Threading.Timer DisplayTimer;
        /// <summary>
        /// Has the same signature as UpdateMsgUI, so Dispatcher.BeginInvoke can call it with the
        /// window passed as its single argument.
        /// </summary>
        private delegate void UpdateUIDelegate(RackDataWindow obj);

        public RackDataWindow(int ScreenNumber, CentreSurfaceDm cdm)
        {
            // InitializeComponent must run first, because it creates MetaContainer and the labels
            // that the later lines and the refresh methods use.
            this.InitializeComponent();
            currentScreennumber = ScreenNumber;
            // The size comes from shared static screen settings, not from the XAML, so the window
            // matches the central screen values.
            this.Height = Galritra.Objects.BaseObject.CentralScrenHeight;
            this.Width = Galritra.Objects.BaseObject.CentralScreenWidth;
            this.MyDm = cdm;
            // Placed at the central screen origin held by App.
            this.Top = App.CentralTop;
            this.Left = App.CentralLeft;
            // No border, caption or resizing, so the window covers exactly the area set above.
            this.WindowStyle = WindowStyle.None;
            this.ResizeMode = ResizeMode.NoResize;
            // MetaContainer is shortened by the notification bar height and pushed down by the
            // same amount through its top margin, which leaves that strip at the top free. With a
            // screen height of 1080 and a bar of 40, the container is 1040 high and starts 40
            // down.
            this.MetaContainer.Height = Galritra.Objects.BaseObject.CentralScrenHeight - Galritra.Objects.BaseObject.NotificationbarHeight;
            this.MetaContainer.Width = Galritra.Objects.BaseObject.CentralScreenWidth;
            this.MetaContainer.Margin = new Thickness(0, Galritra.Objects.BaseObject.NotificationbarHeight, 0, 0);
            // Adds the window to the device manager's CentralWindows list, so the manager also
            // holds a reference to it.
            cdm.CentralWindows.Add(this);
        }

        public static RackDataWindow Factory(int ScreenNumber, CentreSurfaceDm cdm)
        {
            // Only the first call builds the window, so the ScreenNumber and cdm passed to later
            // calls are ignored.
            if (instance == null)
            {
                instance = new RackDataWindow(ScreenNumber, cdm);
            }
            // Activate runs on every call, including the first, so each call brings the shared
            // window forward.
            instance.Activate();
            return instance;
        }

        private void DumpKey(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Marks every key event as handled, so handlers further along the route that skip
            // handled events never see the key. The switch has only a default case, so no key
            // triggers any action.
            e.Handled = true;
            Key x = e.Key;
            switch (x)
            {
                default:
                    break;
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The timer is created with no due time and does not fire until Change sets one.
            DisplayTimer = new System.Threading.Timer(TimerProc);
            // The first tick comes after 10 ms and then every 10 ms after that. TimerProc runs on
            // thread-pool threads, not on the UI thread.
            DisplayTimer.Change(10, 10); // update UI every 10 ms

        }

        private void TimerProc(object state)
        {
            // WPF labels may only be touched on the dispatcher thread, so the refresh is queued
            // there. BeginInvoke returns at once without waiting, so each tick queues another
            // refresh whether or not the earlier ones have run.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateUIDelegate(UpdateMsgUI), this);
        }

        private void UpdateMsgUI(RackDataWindow obj)
        {
            // Runs on the dispatcher thread, and the obj argument is not read. Each rack method
            // has its own try/catch, so a failure while reading rack 1 does not stop rack 2 from
            // being refreshed.
            ProcessRack1data();
            ProcessRack2data();
        }

        private void ProcessRack1data()
        {
            try
            {
                // Clearing all text first means a missing key, a missing type value or a later
                // exception leaves blank labels instead of the previous tick's text. Only Content
                // is reset here. The Visibility settings from the last branch taken stay as they
                // were.
                Rack_1_Type.Content = "";
                R1backplane.Content = "";
                R1Pic.Content = "";
                R1Slot1.Content = "";
                R1Slot2.Content = "";
                R1Slot3.Content = "";
                R1Slot4.Content = "";
                R1Slot5.Content = "";
                R1Slot6.Content = "";
                R1Slot7.Content = "";
                R1Slot8.Content = "";
                R1Slot9.Content = "";
                R1Slot10.Content = "";
                R1Slot11.Content = "";
                R1Slot12.Content = "";
                R1Slot13.Content = "";
                R1Slot14.Content = "";

                String strr1;
                // The true argument asks for write access. If that access is refused, OpenSubKey
                // throws and the catch below logs the error, so the labels stay blank. A missing
                // key returns null, and the panel also stays blank.
                RegistryKey r1 = Registry.CurrentUser.OpenSubKey("DALRIVIK_RACK_1", true);
                if (r1 != null)
                {
                    // The cast throws InvalidCastException if "DALRIVIK Racktype" is stored as a
                    // non-string type such as a DWORD. The catch below then leaves every label of
                    // this rack empty for that tick.
                    strr1 = (string)r1.GetValue("DALRIVIK Racktype");
                    // A missing type value leaves every label blank, including the type label.
                    if (strr1 != null)
                    {
                        Rack_1_Type.Content = strr1;
                        // The type string picks the layout by exact, case-sensitive comparison.
                        // Any other string, such as a lower-case spelling of one of these names,
                        // falls through to the last branch.
                        if (strr1 == "DALRIVIK_64x48")
                        {
                            // Full layout: all 14 slot labels are shown, and each is filled from a
                            // value whose name has a two-digit slot number, "Slot 01" through
                            // "Slot 14".
                            R1InputsLabel.Visibility = System.Windows.Visibility.Visible;
                            R1backplane.Visibility = System.Windows.Visibility.Visible;
                            R1Pic.Visibility = System.Windows.Visibility.Visible;
                            R1Slot1.Visibility = System.Windows.Visibility.Visible;
                            R1Slot2.Visibility = System.Windows.Visibility.Visible;
                            R1Slot3.Visibility = System.Windows.Visibility.Visible;
                            R1Slot4.Visibility = System.Windows.Visibility.Visible;
                            R1Slot5.Visibility = System.Windows.Visibility.Visible;
                            R1Slot6.Visibility = System.Windows.Visibility.Visible;
                            R1Slot7.Visibility = System.Windows.Visibility.Visible;
                            R1Slot8.Visibility = System.Windows.Visibility.Visible;
                            R1Slot9.Visibility = System.Windows.Visibility.Visible;
                            R1Slot10.Visibility = System.Windows.Visibility.Visible;
                            R1Slot11.Visibility = System.Windows.Visibility.Visible;
                            R1Slot12.Visibility = System.Windows.Visibility.Visible;
                            R1Slot13.Visibility = System.Windows.Visibility.Visible;
                            R1Slot14.Visibility = System.Windows.Visibility.Visible;
                            // Concatenating a null string gives just the prefix, so a missing
                            // value shows as "BackPlane " with nothing after it. If one of these
                            // values is not a string, the cast throws part way down this list. The
                            // labels above it keep their text, and the rest stay blank for this
                            // tick, while the visibility set above still applies.
                            R1backplane.Content = "BackPlane " + (string) r1?.GetValue("Main BackPlane");
                            R1Pic.Content = "Pic " + (string)r1?.GetValue("Pic");
                            R1Slot1.Content = "Slot 1 " + (string)r1?.GetValue("Slot 01");
                            R1Slot2.Content = "Slot 2 " + (string)r1?.GetValue("Slot 02");
                            R1Slot3.Content = "Slot 3 " + (string)r1?.GetValue("Slot 03");
                            R1Slot4.Content = "Slot 4 " + (string)r1?.GetValue("Slot 04");
                            R1Slot5.Content = "Slot 5 " + (string)r1?.GetValue("Slot 05");
                            R1Slot6.Content = "Slot 6 " + (string)r1?.GetValue("Slot 06");
                            R1Slot7.Content = "Slot 7 " + (string)r1?.GetValue("Slot 07");
                            R1Slot8.Content = "Slot 8 " + (string)r1?.GetValue("Slot 08");
                            R1Slot9.Content = "Slot 9 " + (string)r1?.GetValue("Slot 09");
                            R1Slot10.Content = "Slot 10 " + (string)r1?.GetValue("Slot 10");
                            R1Slot11.Content = "Slot 11 " + (string)r1?.GetValue("Slot 11");
                            R1Slot12.Content = "Slot 12 " + (string)r1?.GetValue("Slot 12");
                            R1Slot13.Content = "Slot 13 " + (string)r1?.GetValue("Slot 13");
                            R1Slot14.Content = "Slot 14 " + (string)r1?.GetValue("Slot 14");

                        }
                        else if (strr1 == "DALRIVIK_32x16")
                        {
                            // Only slot positions 1 and 9 are shown for this type.
                            R1InputsLabel.Visibility = System.Windows.Visibility.Visible;
                            R1backplane.Visibility = System.Windows.Visibility.Visible;
                            R1Pic.Visibility = System.Windows.Visibility.Visible;
                            R1Slot1.Visibility = System.Windows.Visibility.Visible;
                            R1Slot2.Visibility = System.Windows.Visibility.Hidden;
                            R1Slot3.Visibility = System.Windows.Visibility.Hidden;
                            R1Slot4.Visibility = System.Windows.Visibility.Hidden;
                            R1Slot5.Visibility = System.Windows.Visibility.Hidden;
                            R1Slot6.Visibility = System.Windows.Visibility.Hidden;
                            R1Slot7.Visibility = System.Windows.Visibility.Hidden;
                            R1Slot8.Visibility = System.Windows.Visibility.Hidden;
                            R1Slot9.Visibility = System.Windows.Visibility.Visible;
                            R1Slot10.Visibility = System.Windows.Visibility.Hidden;
                            R1Slot11.Visibility = System.Windows.Visibility.Hidden;
                            R1Slot12.Visibility = System.Windows.Visibility.Hidden;
                            R1Slot13.Visibility = System.Windows.Visibility.Hidden;
                            R1Slot14.Visibility = System.Windows.Visibility.Hidden;
                            R1backplane.Content = "BackPlane " + (string)r1?.GetValue("Main BackPlane");
                            R1Pic.Content = "Pic " + (string)r1?.GetValue("Pic");
                            R1Slot1.Content = "Slot 1 " + (string)r1?.GetValue("Slot 01");
                            // Slot position 9 is filled from the value named "Slot 02". For
                            // example, "Slot 02" = "ABC" shows as "Slot 9 ABC".
                            R1Slot9.Content = "Slot 9 " + (string)r1?.GetValue("Slot 02");
                        }
                        else if (strr1 == "DALRIVIK_40x16")
                        {
                            // Same visibility and value mapping as the DALRIVIK_32x16 branch,
                            // including position 9 reading "Slot 02".
                            R1InputsLabel.Visibility = System.Windows.Visibility.Visible;
                            R1backplane.Visibility = System.Windows.Visibility.Visible;
                            R1Pic.Visibility = System.Windows.Visibility.Visible;
                            R1Slot1.Visibility = System.Windows.Visibility.Visible;
                            R1Slot2.Visibility = System.Windows.Visibility.Hidden;
                            R1Slot3.Visibility = System.Windows.Visibility.Hidden;
                            R1Slot4.Visibility = System.Windows.Visibility.Hidden;
                            R1Slot5.Visibility = System.Windows.Visibility.Hidden;
                            R1Slot6.Visibility = System.Windows.Visibility.Hidden;
                            R1Slot7.Visibility = System.Windows.Visibility.Hidden;
                            R1Slot8.Visibility = System.Windows.Visibility.Hidden;
                            R1Slot9.Visibility = System.Windows.Visibility.Visible;
                            R1Slot10.Visibility = System.Windows.Visibility.Hidden;
                            R1Slot11.Visibility = System.Windows.Visibility.Hidden;
                            R1Slot12.Visibility = System.Windows.Visibility.Hidden;
                            R1Slot13.Visibility = System.Windows.Visibility.Hidden;
                            R1Slot14.Visibility = System.Windows.Visibility.Hidden;
                            R1backplane.Content = "BackPlane " + (string)r1?.GetValue("Main BackPlane");
                            R1Pic.Content = "Pic " + (string)r1?.GetValue("Pic");
                            R1Slot1.Content = "Slot 1 " + (string)r1?.GetValue("Slot 01");
                            R1Slot9.Content = "Slot 9 " + (string)r1?.GetValue("Slot 02");
                        }
                        else
                        {
                            // For any other type string, only the type, backplane and pic labels
                            // keep content, and the inputs label is hidden.
                            R1InputsLabel.Visibility = System.Windows.Visibility.Hidden;
                            R1backplane.Visibility = System.Windows.Visibility.Visible;
                            R1Pic.Visibility = System.Windows.Visibility.Visible;
                            R1Slot1.Visibility = System.Windows.Visibility.Hidden;
                            R1Slot2.Visibility = System.Windows.Visibility.Hidden;
                            R1Slot3.Visibility = System.Windows.Visibility.Hidden;
                            R1Slot4.Visibility = System.Windows.Visibility.Hidden;
                            R1Slot5.Visibility = System.Windows.Visibility.Hidden;
                            R1Slot6.Visibility = System.Windows.Visibility.Hidden;
                            R1Slot7.Visibility = System.Windows.Visibility.Hidden;
                            R1Slot8.Visibility = System.Windows.Visibility.Hidden;
                            // R1OutputLabel's visibility is changed only in this branch. The three
                            // named-type branches leave it as it is, so it stays hidden on later
                            // ticks after this branch has run once.
                            R1OutputLabel.Visibility = System.Windows.Visibility.Hidden;
                            R1Slot9.Visibility = System.Windows.Visibility.Hidden;
                            R1Slot10.Visibility = System.Windows.Visibility.Hidden;
                            R1Slot11.Visibility = System.Windows.Visibility.Hidden;
                            R1Slot12.Visibility = System.Windows.Visibility.Hidden;
                            R1Slot13.Visibility = System.Windows.Visibility.Hidden;
                            R1Slot14.Visibility = System.Windows.Visibility.Hidden;
                            R1backplane.Content = "BackPlane " + (string)r1?.GetValue("Main BackPlane");
                            R1Pic.Content = "Pic " + (string)r1?.GetValue("Pic");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is written to the console, and this rack's refresh ends for the
                // tick. The timer fires again 10 ms later, so the same exception repeats on each
                // tick until the registry data changes.
                System.Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// This is a line-for-line copy of ProcessRack1data for the "DALRIVIK_RACK_2" key and the
        /// R2 labels. Changes to one should be made to the other.
        /// </summary>
        private void ProcessRack2data()
        {
            try
            {
                // Clears the rack 2 text for the same reason as rack 1. Rack 2's visibility also
                // carries over from its previous branch.
                Rack_2_Type.Content = "";
                R2backplane.Content = "";
                R2Pic.Content = "";
                R2Slot1.Content = "";
                R2Slot2.Content = "";
                R2Slot3.Content = "";
                R2Slot4.Content = "";
                R2Slot5.Content = "";
                R2Slot6.Content = "";
                R2Slot7.Content = "";
                R2Slot8.Content = "";
                R2Slot9.Content = "";
                R2Slot10.Content = "";
                R2Slot11.Content = "";
                R2Slot12.Content = "";
                R2Slot13.Content = "";
                R2Slot14.Content = "";

                String strr2;
                // Rack 2 reads its own key with the same value names as rack 1, so the two panels
                // can show different rack types at the same time.
                RegistryKey r2 = Registry.CurrentUser.OpenSubKey("DALRIVIK_RACK_2", true);
                if (r2 != null)
                {
                    strr2 = (string)r2.GetValue("DALRIVIK Racktype");
                    if (strr2 != null)
                    {
                        Rack_2_Type.Content = strr2;
                        // Same exact, case-sensitive type matching as rack 1.
                        if (strr2 == "DALRIVIK_64x48")
                        {
                            R2InputsLabel.Visibility = System.Windows.Visibility.Visible;
                            R2backplane.Visibility = System.Windows.Visibility.Visible;
                            R2Pic.Visibility = System.Windows.Visibility.Visible;
                            R2Slot1.Visibility = System.Windows.Visibility.Visible;
                            R2Slot2.Visibility = System.Windows.Visibility.Visible;
                            R2Slot3.Visibility = System.Windows.Visibility.Visible;
                            R2Slot4.Visibility = System.Windows.Visibility.Visible;
                            R2Slot5.Visibility = System.Windows.Visibility.Visible;
                            R2Slot6.Visibility = System.Windows.Visibility.Visible;
                            R2Slot7.Visibility = System.Windows.Visibility.Visible;
                            R2Slot8.Visibility = System.Windows.Visibility.Visible;
                            R2Slot9.Visibility = System.Windows.Visibility.Visible;
                            R2Slot10.Visibility = System.Windows.Visibility.Visible;
                            R2Slot11.Visibility = System.Windows.Visibility.Visible;
                            R2Slot12.Visibility = System.Windows.Visibility.Visible;
                            R2Slot13.Visibility = System.Windows.Visibility.Visible;
                            R2Slot14.Visibility = System.Windows.Visibility.Visible;
                            // A missing value shows only its prefix, and a non-string value ends
                            // the refresh at that label.
                            R2backplane.Content = "BackPlane " + (string)r2?.GetValue("Main BackPlane");
                            R2Pic.Content = "Pic " + (string)r2?.GetValue("Pic");
                            R2Slot1.Content = "Slot 1 " + (string)r2?.GetValue("Slot 01");
                            R2Slot2.Content = "Slot 2 " + (string)r2?.GetValue("Slot 02");
                            R2Slot3.Content = "Slot 3 " + (string)r2?.GetValue("Slot 03");
                            R2Slot4.Content = "Slot 4 " + (string)r2?.GetValue("Slot 04");
                            R2Slot5.Content = "Slot 5 " + (string)r2?.GetValue("Slot 05");
                            R2Slot6.Content = "Slot 6 " + (string)r2?.GetValue("Slot 06");
                            R2Slot7.Content = "Slot 7 " + (string)r2?.GetValue("Slot 07");
                            R2Slot8.Content = "Slot 8 " + (string)r2?.GetValue("Slot 08");
                            R2Slot9.Content = "Slot 9 " + (string)r2?.GetValue("Slot 09");
                            R2Slot10.Content = "Slot 10 " + (string)r2?.GetValue("Slot 10");
                            R2Slot11.Content = "Slot 11 " + (string)r2?.GetValue("Slot 11");
                            R2Slot12.Content = "Slot 12 " + (string)r2?.GetValue("Slot 12");
                            R2Slot13.Content = "Slot 13 " + (string)r2?.GetValue("Slot 13");
                            R2Slot14.Content = "Slot 14 " + (string)r2?.GetValue("Slot 14");
                        }
                        else if (strr2 == "DALRIVIK_32x16")
                        {
                            R2InputsLabel.Visibility = System.Windows.Visibility.Visible;
                            R2backplane.Visibility = System.Windows.Visibility.Visible;
                            R2Pic.Visibility = System.Windows.Visibility.Visible;
                            R2Slot1.Visibility = System.Windows.Visibility.Visible;
                            R2Slot2.Visibility = System.Windows.Visibility.Hidden;
                            R2Slot3.Visibility = System.Windows.Visibility.Hidden;
                            R2Slot4.Visibility = System.Windows.Visibility.Hidden;
                            R2Slot5.Visibility = System.Windows.Visibility.Hidden;
                            R2Slot6.Visibility = System.Windows.Visibility.Hidden;
                            R2Slot7.Visibility = System.Windows.Visibility.Hidden;
                            R2Slot8.Visibility = System.Windows.Visibility.Hidden;
                            R2Slot9.Visibility = System.Windows.Visibility.Visible;
                            R2Slot10.Visibility = System.Windows.Visibility.Hidden;
                            R2Slot11.Visibility = System.Windows.Visibility.Hidden;
                            R2Slot12.Visibility = System.Windows.Visibility.Hidden;
                            R2Slot13.Visibility = System.Windows.Visibility.Hidden;
                            R2Slot14.Visibility = System.Windows.Visibility.Hidden;
                            R2backplane.Content = "BackPlane " + (string)r2?.GetValue("Main BackPlane");
                            R2Pic.Content = "Pic " + (string)r2?.GetValue("Pic");
                            R2Slot1.Content = "Slot 1 " + (string)r2?.GetValue("Slot 01");
                            // As for rack 1, slot position 9 takes the value named "Slot 02".
                            R2Slot9.Content = "Slot 9 " + (string)r2?.GetValue("Slot 02");
                        }
                        else if (strr2 == "DALRIVIK_40x16")
                        {
                            R2InputsLabel.Visibility = System.Windows.Visibility.Visible;
                            R2backplane.Visibility = System.Windows.Visibility.Visible;
                            R2Pic.Visibility = System.Windows.Visibility.Visible;
                            R2Slot1.Visibility = System.Windows.Visibility.Visible;
                            R2Slot2.Visibility = System.Windows.Visibility.Hidden;
                            R2Slot3.Visibility = System.Windows.Visibility.Hidden;
                            R2Slot4.Visibility = System.Windows.Visibility.Hidden;
                            R2Slot5.Visibility = System.Windows.Visibility.Hidden;
                            R2Slot6.Visibility = System.Windows.Visibility.Hidden;
                            R2Slot7.Visibility = System.Windows.Visibility.Hidden;
                            R2Slot8.Visibility = System.Windows.Visibility.Hidden;
                            R2Slot9.Visibility = System.Windows.Visibility.Visible;
                            R2Slot10.Visibility = System.Windows.Visibility.Hidden;
                            R2Slot11.Visibility = System.Windows.Visibility.Hidden;
                            R2Slot12.Visibility = System.Windows.Visibility.Hidden;
                            R2Slot13.Visibility = System.Windows.Visibility.Hidden;
                            R2Slot14.Visibility = System.Windows.Visibility.Hidden;
                            R2backplane.Content = "BackPlane " + (string)r2?.GetValue("Main BackPlane");
                            R2Pic.Content = "Pic " + (string)r2?.GetValue("Pic");
                            R2Slot1.Content = "Slot 1 " + (string)r2?.GetValue("Slot 01");
                            R2Slot9.Content = "Slot 9 " + (string)r2?.GetValue("Slot 02");
                        }
                        else
                        {
                            // Unrecognised rack 2 types keep only the type, backplane and pic
                            // labels.
                            R2InputsLabel.Visibility = System.Windows.Visibility.Hidden;
                            R2backplane.Visibility = System.Windows.Visibility.Visible;
                            R2Pic.Visibility = System.Windows.Visibility.Visible;
                            R2Slot1.Visibility = System.Windows.Visibility.Hidden;
                            R2Slot2.Visibility = System.Windows.Visibility.Hidden;
                            R2Slot3.Visibility = System.Windows.Visibility.Hidden;
                            R2Slot4.Visibility = System.Windows.Visibility.Hidden;
                            R2Slot5.Visibility = System.Windows.Visibility.Hidden;
                            R2Slot6.Visibility = System.Windows.Visibility.Hidden;
                            R2Slot7.Visibility = System.Windows.Visibility.Hidden;
                            R2Slot8.Visibility = System.Windows.Visibility.Hidden;
                            // R2OutputLabel is changed only here. The other branches leave it
                            // unchanged, so once hidden it stays hidden.
                            R2OutputLabel.Visibility = System.Windows.Visibility.Hidden;
                            R2Slot9.Visibility = System.Windows.Visibility.Hidden;
                            R2Slot10.Visibility = System.Windows.Visibility.Hidden;
                            R2Slot11.Visibility = System.Windows.Visibility.Hidden;
                            R2Slot12.Visibility = System.Windows.Visibility.Hidden;
                            R2Slot13.Visibility = System.Windows.Visibility.Hidden;
                            R2Slot14.Visibility = System.Windows.Visibility.Hidden;
                            R2backplane.Content = "BackPlane " + (string)r2?.GetValue("Main BackPlane");
                            R2Pic.Content = "Pic " + (string)r2?.GetValue("Pic");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Rack 2 errors are logged on their own, after rack 1 has already been refreshed
                // in the same dispatcher call.
                System.Console.WriteLine(ex);
            }
        }
    }
}
