/*
 * Shows the hardware makeup of two racks on the central screen. It polls the current user's
 * registry keys CDC_RACK_1 and CDC_RACK_2 and writes the rack type, backplane, pic and slot values
 * into labels. Factory hands out one shared window, and the constructor sizes and places it from
 * BaseObject and App values and adds it to the given CentreSurfaceDm's CentralWindows. Once
 * OnLoaded runs, a thread-pool timer fires every 10 ms and posts UpdateMsgUI to the window's
 * Dispatcher, so all label work happens on the UI thread. Each update rebuilds rack 1 and then
 * rack 2 from scratch: clear every label, read the rack type, then pick which slot labels to show
 * for that type.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Galritra.Data;
using Galritra.Objects;
using Microsoft.Win32;

namespace Etype_CentreSurface
{
	/// <summary>
	/// Interaction logic for RackDataWindow.xaml
	/// </summary>
	public partial class RackDataWindow : Window
	{
        /// <summary>
        /// Shared window returned by Factory; it is set on the first Factory call and reused by
        /// every later call.
        /// </summary>
        private static RackDataWindow instance;

		private const string STR_Ctemplogs = "C:/templogs";
		private const string STR_CCDC8 = "C:/CDC8";

        /// <summary>
        /// Device manager passed in at construction; the CentreSurfaceDm argument is stored here
        /// through the DeviceManager type.
        /// </summary>
        private DeviceManager MyDm = null;

		/// <summary>
		/// Fully qualified as System.Threading.Timer; its callbacks run on thread-pool threads, not
		/// the UI thread, which is why TimerProc hands the work to the Dispatcher.
		/// </summary>
		System.Threading.Timer DisplayTimer;

		/// <summary>
		/// Screen number handed to the constructor, kept for the life of the window.
		/// </summary>
		private int currentScreennumber=0;

		// Delegate necessary for the cross-thread call
		private delegate void UpdateUIDelegate(RackDataWindow obj);

        /// <summary>
        /// Creates the window on the first call and returns the same instance afterwards. On later
        /// calls ScreenNumber and cdm have no effect, because only the constructor uses them.
        /// Activate is called on every path, whether the window is new or already exists.
        /// </summary>
        public static RackDataWindow Factory(int ScreenNumber, CentreSurfaceDm cdm)
        {
            if (instance == null)
            {
                instance = new RackDataWindow(ScreenNumber, cdm);
            }
            instance.Activate();
            return instance;
        }
        /// <summary>
        /// Calling this constructor directly bypasses the single instance kept by Factory, and each
        /// construction adds one more entry to cdm.CentralWindows.
        /// </summary>
        public RackDataWindow(int ScreenNumber, CentreSurfaceDm cdm)
        {
			InitializeComponent();

            currentScreennumber = ScreenNumber;

			// The window takes the central screen's full size from BaseObject.
			this.Height = BaseObject.CentralScrenHeight;
			this.Width = BaseObject.CentralScreenWidth;

            MyDm = cdm;
			

			// Pinned to the central screen's origin from App, with no border or title bar and no
			// resizing, so the size set above stays fixed.
			Top = App.CentralTop;
			Left = App.CentralLeft;
			WindowStyle = WindowStyle.None;
			ResizeMode = ResizeMode.NoResize;
			
            // The content area is shortened by the notification bar height and pushed down by the
            // same amount through its top margin, so it fills the space below the bar. Example: a
            // 1080-high screen with a 40-high bar gives a 1040-high container starting at 40.
            MetaContainer.Height = BaseObject.CentralScrenHeight - BaseObject.NotificationbarHeight;
            MetaContainer.Width = BaseObject.CentralScreenWidth;
            MetaContainer.Margin = new Thickness(0, BaseObject.NotificationbarHeight, 0, 0);

            // Registers the window in the device manager's CentralWindows collection; this happens
            // on every construction.
            cdm.CentralWindows.Add(this);
		}

		/// <summary>
		/// Every key is marked handled, and Escape reaches a case that does nothing, so no key has
		/// any effect here beyond stopping the event from travelling further.
		/// </summary>
		private void DumpKey(object sender, KeyEventArgs e)
		{
			// Mark as handled, so a future parent will not "see" this event
			e.Handled = true;

			// Check the key that was pressed
			switch (e.Key)
			{
				case Key.Escape:
					break;
			}
		}

		/// <summary>Post the UI update notice on the UI thread once the UI is fully loaded.</summary>
		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// The rack data is refreshed every 10 milliseconds
			DisplayTimer = new System.Threading.Timer(TimerProc);
			// Due time and period are both 10 ms, so the first tick comes 10 ms after load and
			// then about every 10 ms. Each tick posts a new update whether or not the previous one
			// has run yet.
			DisplayTimer.Change(10, 10);
		}

		// The TimerProc is not the UI thread, so we cannot update visuals
		// on it.  We Invoke UpdateMsgUI to fix that problem.
		private void TimerProc(object state)
		{
			// Invoke UpdateMsgUI on the Dispatcher thread.
			this.Dispatcher.BeginInvoke(
				DispatcherPriority.Normal,
				new UpdateUIDelegate(UpdateMsgUI), this);
		}

		// This code is on the UI thread. Display your data here.
		private void UpdateMsgUI(RackDataWindow obj)
		{
            // Rack 1 is processed fully before rack 2. Each method catches its own exceptions, so
            // a failure while reading rack 1 does not stop rack 2 from being refreshed.
            ProcessRack1data();
            ProcessRack2data();
		}

        /// <summary>
        /// Rebuilds the rack 1 panel from HKEY_CURRENT_USER\CDC_RACK_1. All label texts are cleared
        /// first. If the key or its CDC Racktype value is missing, the panel shows no text, while
        /// the visibility left by the last successful read stays as it was.
        /// </summary>
        private void ProcessRack1data()
        {

            // Holds the rack type string; if it stays null, nothing past the clearing step changes
            // the panel.
            string s1 = null;
            try
            {
                // Clear the infoblock
                this.Rack_1_Type.Content = "";
                this.R1backplane.Content = "";
                this.R1Pic.Content = "";
                this.R1Slot1.Content = "";
                this.R1Slot2.Content = "";
                this.R1Slot3.Content = "";
                this.R1Slot4.Content = "";
                this.R1Slot5.Content = "";
                this.R1Slot6.Content = "";
                this.R1Slot7.Content = "";
                this.R1Slot8.Content = "";
                this.R1Slot9.Content = "";
                this.R1Slot10.Content = "";
                this.R1Slot11.Content = "";
                this.R1Slot12.Content = "";
                this.R1Slot13.Content = "";
                this.R1Slot14.Content = "";

                // OpenSubKey returns null when the subkey does not exist; the second argument asks
                // for write access, although only reads follow.
                RegistryKey key;
                key = Registry.CurrentUser.OpenSubKey("CDC_RACK_1", true);
                if (key != null)
                {
                    // GetValue returns null when the value is absent. If the value is stored as a
                    // non-string type, the cast throws and the catch below ends this refresh with
                    // the labels already cleared.
                    s1 = (string)key.GetValue("CDC Racktype");

                    if (s1 != null)
                    {
                        // The raw type string is shown as it is, even when it matches none of the
                        // known types below.
                        this.Rack_1_Type.Content = s1;
                        // Exact, case-sensitive match on the type string. The 64x48 type shows all
                        // fourteen slot labels and fills each from the value with the two-digit
                        // name; for example, value Slot 03 holding X gives the label text Slot 3
                        // X.
                        if (s1== "CDC_64x48")
                        {
                            R1InputsLabel.Visibility = Visibility.Visible;
                            this.R1backplane.Visibility = Visibility.Visible;
                            this.R1Pic.Visibility = Visibility.Visible;
                            this.R1Slot1.Visibility = Visibility.Visible;
                            this.R1Slot2.Visibility = Visibility.Visible;
                            this.R1Slot3.Visibility = Visibility.Visible;
                            this.R1Slot4.Visibility = Visibility.Visible;
                            this.R1Slot5.Visibility = Visibility.Visible;
                            this.R1Slot6.Visibility = Visibility.Visible;
                            this.R1Slot7.Visibility = Visibility.Visible;
                            this.R1Slot8.Visibility = Visibility.Visible;
                            this.R1Slot9.Visibility = Visibility.Visible;
                            this.R1Slot10.Visibility = Visibility.Visible;
                            this.R1Slot11.Visibility = Visibility.Visible;
                            this.R1Slot12.Visibility = Visibility.Visible;
                            this.R1Slot13.Visibility = Visibility.Visible;
                            this.R1Slot14.Visibility = Visibility.Visible;

                            // key is non-null here. A missing value yields null, which string
                            // concatenation treats as empty, so the label then reads just
                            // BackPlane.
                            this.R1backplane.Content = "BackPlane " + (string)key?.GetValue("Main BackPlane");
                            this.R1Pic.Content = "Pic " + (string)key?.GetValue("Pic");
                            this.R1Slot1.Content = "Slot 1 " + (string)key?.GetValue("Slot 01");
                            this.R1Slot2.Content = "Slot 2 " + (string)key?.GetValue("Slot 02");
                            this.R1Slot3.Content = "Slot 3 " + (string)key?.GetValue("Slot 03");
                            this.R1Slot4.Content = "Slot 4 " + (string)key?.GetValue("Slot 04");
                            this.R1Slot5.Content = "Slot 5 " + (string)key?.GetValue("Slot 05");
                            this.R1Slot6.Content = "Slot 6 " + (string)key?.GetValue("Slot 06");
                            this.R1Slot7.Content = "Slot 7 " + (string)key?.GetValue("Slot 07");
                            this.R1Slot8.Content = "Slot 8 " + (string)key?.GetValue("Slot 08");
                            this.R1Slot9.Content = "Slot 9 " + (string)key?.GetValue("Slot 09");
                            this.R1Slot10.Content = "Slot 10 " + (string)key?.GetValue("Slot 10");
                            this.R1Slot11.Content = "Slot 11 " + (string)key?.GetValue("Slot 11");
                            this.R1Slot12.Content = "Slot 12 " + (string)key?.GetValue("Slot 12");
                            this.R1Slot13.Content = "Slot 13 " + (string)key?.GetValue("Slot 13");
                            this.R1Slot14.Content = "Slot 14 " + (string)key?.GetValue("Slot 14");
                        }
                        else if (s1 == "CDC_32x16")
                        {
                            // The 32x16 type shows only two slot labels, Slot1 and Slot9. The
                            // other twelve are hidden and keep the empty text set at the top.
                            R1InputsLabel.Visibility = Visibility.Visible;
                            this.R1backplane.Visibility = Visibility.Visible;
                            this.R1Pic.Visibility = Visibility.Visible;
                            this.R1Slot1.Visibility = Visibility.Visible;
                            this.R1Slot2.Visibility = Visibility.Hidden;
                            this.R1Slot3.Visibility = Visibility.Hidden;
                            this.R1Slot4.Visibility = Visibility.Hidden;
                            this.R1Slot5.Visibility = Visibility.Hidden;
                            this.R1Slot6.Visibility = Visibility.Hidden;
                            this.R1Slot7.Visibility = Visibility.Hidden;
                            this.R1Slot8.Visibility = Visibility.Hidden;
                            this.R1Slot9.Visibility = Visibility.Visible;
                            this.R1Slot10.Visibility = Visibility.Hidden;
                            this.R1Slot11.Visibility = Visibility.Hidden;
                            this.R1Slot12.Visibility = Visibility.Hidden;
                            this.R1Slot13.Visibility = Visibility.Hidden;
                            this.R1Slot14.Visibility = Visibility.Hidden;

                            this.R1backplane.Content = "BackPlane " + (string)key?.GetValue("Main BackPlane");
                            this.R1Pic.Content = "Pic " + (string)key?.GetValue("Pic");
                            this.R1Slot1.Content = "Slot 1 " + (string)key?.GetValue("Slot 01");
                            // Slot9's label reads the registry value named Slot 02, so Slot 02
                            // holding Y shows as Slot 9 Y; the value Slot 09 is not read for this
                            // type.
                            this.R1Slot9.Content = "Slot 9 " + (string)key?.GetValue("Slot 02");
                        }
                        else if (s1 == "CDC_40x16")
                        {
                            // The 40x16 type is handled exactly like 32x16, with the same visible
                            // labels and the same registry values.
                            R1InputsLabel.Visibility = Visibility.Visible;
                            this.R1backplane.Visibility = Visibility.Visible;
                            this.R1Pic.Visibility = Visibility.Visible;
                            this.R1Slot1.Visibility = Visibility.Visible;
                            this.R1Slot2.Visibility = Visibility.Hidden;
                            this.R1Slot3.Visibility = Visibility.Hidden;
                            this.R1Slot4.Visibility = Visibility.Hidden;
                            this.R1Slot5.Visibility = Visibility.Hidden;
                            this.R1Slot6.Visibility = Visibility.Hidden;
                            this.R1Slot7.Visibility = Visibility.Hidden;
                            this.R1Slot8.Visibility = Visibility.Hidden;
                            this.R1Slot9.Visibility = Visibility.Visible;
                            this.R1Slot10.Visibility = Visibility.Hidden;
                            this.R1Slot11.Visibility = Visibility.Hidden;
                            this.R1Slot12.Visibility = Visibility.Hidden;
                            this.R1Slot13.Visibility = Visibility.Hidden;
                            this.R1Slot14.Visibility = Visibility.Hidden;

                            this.R1backplane.Content = "BackPlane " + (string)key?.GetValue("Main BackPlane");
                            this.R1Pic.Content = "Pic " + (string)key?.GetValue("Pic");
                            this.R1Slot1.Content = "Slot 1 " + (string)key?.GetValue("Slot 01");
                            this.R1Slot9.Content = "Slot 9 " + (string)key?.GetValue("Slot 02");
                        }
                        else
                        {
                            // Any other rack type string shows only backplane and pic. The inputs
                            // label and all slot labels are hidden, and so is the output label.
                            R1InputsLabel.Visibility = Visibility.Hidden;
                            this.R1backplane.Visibility = Visibility.Visible;
                            this.R1Pic.Visibility = Visibility.Visible;
                            this.R1Slot1.Visibility = Visibility.Hidden;
                            this.R1Slot2.Visibility = Visibility.Hidden;
                            this.R1Slot3.Visibility = Visibility.Hidden;
                            this.R1Slot4.Visibility = Visibility.Hidden;
                            this.R1Slot5.Visibility = Visibility.Hidden;
                            this.R1Slot6.Visibility = Visibility.Hidden;
                            this.R1Slot7.Visibility = Visibility.Hidden;
                            this.R1Slot8.Visibility = Visibility.Hidden;
                            R1OutputLabel.Visibility = Visibility.Hidden;
                            this.R1Slot9.Visibility = Visibility.Hidden;
                            this.R1Slot10.Visibility = Visibility.Hidden;
                            this.R1Slot11.Visibility = Visibility.Hidden;
                            this.R1Slot12.Visibility = Visibility.Hidden;
                            this.R1Slot13.Visibility = Visibility.Hidden;
                            this.R1Slot14.Visibility = Visibility.Hidden;

                            // Only these two values are read for an unrecognised type, so any slot
                            // values in the registry are ignored.
                            this.R1backplane.Content = "BackPlane " + (string)key?.GetValue("Main BackPlane");
                            this.R1Pic.Content = "Pic " + (string)key?.GetValue("Pic");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception from the registry or the casts is written to the console and
                // swallowed; the next timer tick starts again from the cleared state.
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Same steps as ProcessRack1data, applied to HKEY_CURRENT_USER\CDC_RACK_2 and the R2
        /// labels. The two methods share no state, so each rack can have a different type.
        /// </summary>
        private void ProcessRack2data()
        {

            string s1 = null;
            try
            {
                // Clear the infoblock
                this.Rack_2_Type.Content = "";
                this.R2backplane.Content = "";
                this.R2Pic.Content = "";
                this.R2Slot1.Content = "";
                this.R2Slot2.Content = "";
                this.R2Slot3.Content = "";
                this.R2Slot4.Content = "";
                this.R2Slot5.Content = "";
                this.R2Slot6.Content = "";
                this.R2Slot7.Content = "";
                this.R2Slot8.Content = "";
                this.R2Slot9.Content = "";
                this.R2Slot10.Content = "";
                this.R2Slot11.Content = "";
                this.R2Slot12.Content = "";
                this.R2Slot13.Content = "";
                this.R2Slot14.Content = "";

                RegistryKey key;
                // Rack 2 reads its own subkey; if it is missing, the rack 2 labels stay empty
                // while rack 1 is unaffected.
                key = Registry.CurrentUser.OpenSubKey("CDC_RACK_2", true);
                if (key != null)
                {
                    s1 = (string)key.GetValue("CDC Racktype");

                    if (s1 != null)
                    {
                        this.Rack_2_Type.Content = s1;


                        // Full layout: all fourteen R2 slot labels are shown, each filled from its
                        // matching Slot NN value.
                        if (s1 == "CDC_64x48")
                        {
                            R2InputsLabel.Visibility = Visibility.Visible;
                            this.R2backplane.Visibility = Visibility.Visible;
                            this.R2Pic.Visibility = Visibility.Visible;
                            this.R2Slot1.Visibility = Visibility.Visible;
                            this.R2Slot2.Visibility = Visibility.Visible;
                            this.R2Slot3.Visibility = Visibility.Visible;
                            this.R2Slot4.Visibility = Visibility.Visible;
                            this.R2Slot5.Visibility = Visibility.Visible;
                            this.R2Slot6.Visibility = Visibility.Visible;
                            this.R2Slot7.Visibility = Visibility.Visible;
                            this.R2Slot8.Visibility = Visibility.Visible;
                            this.R2Slot9.Visibility = Visibility.Visible;
                            this.R2Slot10.Visibility = Visibility.Visible;
                            this.R2Slot11.Visibility = Visibility.Visible;
                            this.R2Slot12.Visibility = Visibility.Visible;
                            this.R2Slot13.Visibility = Visibility.Visible;
                            this.R2Slot14.Visibility = Visibility.Visible;

                            this.R2backplane.Content = "BackPlane " + (string)key?.GetValue("Main BackPlane");
                            this.R2Pic.Content = "Pic " + (string)key?.GetValue("Pic");
                            this.R2Slot1.Content = "Slot 1 " + (string)key?.GetValue("Slot 01");
                            this.R2Slot2.Content = "Slot 2 " + (string)key?.GetValue("Slot 02");
                            this.R2Slot3.Content = "Slot 3 " + (string)key?.GetValue("Slot 03");
                            this.R2Slot4.Content = "Slot 4 " + (string)key?.GetValue("Slot 04");
                            this.R2Slot5.Content = "Slot 5 " + (string)key?.GetValue("Slot 05");
                            this.R2Slot6.Content = "Slot 6 " + (string)key?.GetValue("Slot 06");
                            this.R2Slot7.Content = "Slot 7 " + (string)key?.GetValue("Slot 07");
                            this.R2Slot8.Content = "Slot 8 " + (string)key?.GetValue("Slot 08");
                            this.R2Slot9.Content = "Slot 9 " + (string)key?.GetValue("Slot 09");
                            this.R2Slot10.Content = "Slot 10 " + (string)key?.GetValue("Slot 10");
                            this.R2Slot11.Content = "Slot 11 " + (string)key?.GetValue("Slot 11");
                            this.R2Slot12.Content = "Slot 12 " + (string)key?.GetValue("Slot 12");
                            this.R2Slot13.Content = "Slot 13 " + (string)key?.GetValue("Slot 13");
                            this.R2Slot14.Content = "Slot 14 " + (string)key?.GetValue("Slot 14");

                        }
                        else if (s1 == "CDC_32x16")
                        {
                            // Two-slot layout for rack 2: only R2Slot1 and R2Slot9 are shown.
                            R2InputsLabel.Visibility = Visibility.Visible;
                            this.R2backplane.Visibility = Visibility.Visible;
                            this.R2Pic.Visibility = Visibility.Visible;
                            this.R2Slot1.Visibility = Visibility.Visible;
                            this.R2Slot2.Visibility = Visibility.Hidden;
                            this.R2Slot3.Visibility = Visibility.Hidden;
                            this.R2Slot4.Visibility = Visibility.Hidden;
                            this.R2Slot5.Visibility = Visibility.Hidden;
                            this.R2Slot6.Visibility = Visibility.Hidden;
                            this.R2Slot7.Visibility = Visibility.Hidden;
                            this.R2Slot8.Visibility = Visibility.Hidden;
                            this.R2Slot9.Visibility = Visibility.Visible;
                            this.R2Slot10.Visibility = Visibility.Hidden;
                            this.R2Slot11.Visibility = Visibility.Hidden;
                            this.R2Slot12.Visibility = Visibility.Hidden;
                            this.R2Slot13.Visibility = Visibility.Hidden;
                            this.R2Slot14.Visibility = Visibility.Hidden;

                            this.R2backplane.Content = "BackPlane " + (string)key?.GetValue("Main BackPlane");
                            this.R2Pic.Content = "Pic " + (string)key?.GetValue("Pic");
                            this.R2Slot1.Content = "Slot 1 " + (string)key?.GetValue("Slot 01");
                            // As in rack 1, the label numbered 9 takes the value named Slot 02.
                            this.R2Slot9.Content = "Slot 9 " + (string)key?.GetValue("Slot 02");
                        }
                        else if (s1 == "CDC_40x16")
                        {
                            // Same layout and same values as the 32x16 branch.
                            R2InputsLabel.Visibility = Visibility.Visible;
                            this.R2backplane.Visibility = Visibility.Visible;
                            this.R2Pic.Visibility = Visibility.Visible;
                            this.R2Slot1.Visibility = Visibility.Visible;
                            this.R2Slot2.Visibility = Visibility.Hidden;
                            this.R2Slot3.Visibility = Visibility.Hidden;
                            this.R2Slot4.Visibility = Visibility.Hidden;
                            this.R2Slot5.Visibility = Visibility.Hidden;
                            this.R2Slot6.Visibility = Visibility.Hidden;
                            this.R2Slot7.Visibility = Visibility.Hidden;
                            this.R2Slot8.Visibility = Visibility.Hidden;
                            this.R2Slot9.Visibility = Visibility.Visible;
                            this.R2Slot10.Visibility = Visibility.Hidden;
                            this.R2Slot11.Visibility = Visibility.Hidden;
                            this.R2Slot12.Visibility = Visibility.Hidden;
                            this.R2Slot13.Visibility = Visibility.Hidden;
                            this.R2Slot14.Visibility = Visibility.Hidden;

                            this.R2backplane.Content = "BackPlane " + (string)key?.GetValue("Main BackPlane");
                            this.R2Pic.Content = "Pic " + (string)key?.GetValue("Pic");
                            this.R2Slot1.Content = "Slot 1 " + (string)key?.GetValue("Slot 01");
                            this.R2Slot9.Content = "Slot 9 " + (string)key?.GetValue("Slot 02");
                        }
                        else
                        {
                            // Unrecognised rack 2 type: only backplane and pic are shown, and the
                            // input, output and slot labels are hidden.
                            R2InputsLabel.Visibility = Visibility.Hidden;
                            this.R2backplane.Visibility = Visibility.Visible;
                            this.R2Pic.Visibility = Visibility.Visible;
                            this.R2Slot1.Visibility = Visibility.Hidden;
                            this.R2Slot2.Visibility = Visibility.Hidden;
                            this.R2Slot3.Visibility = Visibility.Hidden;
                            this.R2Slot4.Visibility = Visibility.Hidden;
                            this.R2Slot5.Visibility = Visibility.Hidden;
                            this.R2Slot6.Visibility = Visibility.Hidden;
                            this.R2Slot7.Visibility = Visibility.Hidden;
                            this.R2Slot8.Visibility = Visibility.Hidden;
                            R2OutputLabel.Visibility = Visibility.Hidden;
                            this.R2Slot9.Visibility = Visibility.Hidden;
                            this.R2Slot10.Visibility = Visibility.Hidden;
                            this.R2Slot11.Visibility = Visibility.Hidden;
                            this.R2Slot12.Visibility = Visibility.Hidden;
                            this.R2Slot13.Visibility = Visibility.Hidden;
                            this.R2Slot14.Visibility = Visibility.Hidden;

                            this.R2backplane.Content = "BackPlane " + (string)key?.GetValue("Main BackPlane");
                            this.R2Pic.Content = "Pic " + (string)key?.GetValue("Pic");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Rack 2 errors are logged and swallowed in the same way; rack 1's result from
                // this tick has already been applied.
                Console.WriteLine(e);
            }
        }
    }
}
