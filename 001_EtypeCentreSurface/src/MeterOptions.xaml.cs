/*
 * Runs a single full-screen meter-options window for the centre surface: each button press turns
 * into a numeric meter-mode value written to a switch through CentreSurfaceDm.DM. The device's
 * reported values come back through SetMeterMode, which checks the matching radio button and
 * updates its label. The left and right meter sides each have their own pre/post flag and click
 * counters. Within values 0–15, the range 8–15 repeats 0–7 with pre-fader on. Values 16–19 pick
 * the scribble-strip and bus-follow modes. Factory must be used to get the window, because the
 * constructor is private and the window is built only once.
 */
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using CentreSurfaceDeviceIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs;


namespace Etype_CentreSurface
{
	public partial class MeterOptions : Window, INotifyPropertyChanged
	{
		/// <summary>
		/// The one window shared by every Factory call; nothing here ever clears it, so it is built
		/// at most once.
		/// </summary>
		private static MeterOptions instance;
		private CentreSurfaceDm myCdm;
        /// <summary>
        /// When true, the left-side Auto, Inputs and Outputs handlers add 8 to the value they send.
        /// The pre/post buttons and SetMeterMode both set this flag.
        /// </summary>
        private bool PreFadeLeft = false;
        private bool PreFadeRight = false;

        /// <summary>
        /// Button captions, indexed by a mode's position inside its group (see SetMeterMode).
        /// </summary>
        private string[] AutoNames = {"32 Layer Follow", "16 Screen Follow"};
        private string[] InputNames = {"Inputs   0 - 32", "Inputs 33 - 64", "Inputs 65 - 96", "Inputs 97 - 128"};
        private string[] OutputNames = {"Outputs 0 - 32", "Outputs 33 - 56"};

        /// <summary>
        /// Maps a mode byte (0–19) to the radio button that shows that mode on one side.
        /// SetLeftButtons or SetRightButtons rebuild it before each lookup.
        /// </summary>
        public List<RadioButton> MeterButtons = new List<RadioButton>();

        //button names
        private const string STR_Auto = "AutoChecked";
        private const string STR_Input = "InputsChecked";
        private const string STR_Output = "OutputsChecked";
        /// <summary>
        /// Each counter holds the offset the next press of its left-side button will send, and
        /// wraps after every press. autoclick starts at 1, so the first Auto press sends 1 (or 9
        /// with pre-fader) and the second sends 0.
        /// </summary>
        private byte autoclick = 1;
        private byte click = 0;
        private byte outclick = 0;

        /// <summary>
        /// Right-side counters, used the same way as the left ones but written to MeterModesRight.
        /// </summary>
        private byte autoclickR = 1;
        private byte clickR = 0;
        private byte clickOR = 0;

        /// <summary>
        /// This class follows the singelton pattern
        /// </summary>
        private MeterOptions(int ScreenNumber, CentreSurfaceDm cdm)
		{
			// Must run first, because every named XAML element used below is created here.
			this.InitializeComponent();
			//Dimensions of the window
			this.Height = (double)BaseObject.CentralScrenHeight;
			this.Width = (double)BaseObject.CentralScreenWidth;

            // The content area fills the screen below the notification bar, so its height is the
            // screen height less the bar, and its top margin equals the bar height.
            MetaContainer.Height = (double)BaseObject.CentralScrenHeight - BaseObject.NotificationbarHeight;
            MetaContainer.Width = (double)BaseObject.CentralScreenWidth;
            MetaContainer.Margin = new Thickness(0, (double)BaseObject.NotificationbarHeight, 0, 0);

            //set position on screen and MOVEPOINT
            Top = (double)App.CentralTop;
			Left = (double)App.CentralLeft;
			WindowStyle = System.Windows.WindowStyle.None;
			ResizeMode = ResizeMode.NoResize;
			this.myCdm = cdm;
            // Adds the window to the data model's list, which is used to close windows when the
            // application exits.
            this.myCdm.CentralWindows.Add(this); //All created windows are exited when the application exits
            // On 32-type consoles one control is hidden; on 24-type consoles two are. The
            // remaining pre/post button groups are moved to a top margin of 55.
            if (BaseObject.CDC_Consoletype == BaseObject.eCDC_ConsoleType.EC32Master || BaseObject.CDC_Consoletype == BaseObject.eCDC_ConsoleType.EC32Slave)
            {
                IPSolo_Copy.Visibility = System.Windows.Visibility.Hidden;
                bridgeprepostbtn.Margin = new Thickness(0, 55, 0, 0);
                BridgeName.Text = "Fader Meters";
            }
            else if(BaseObject.CDC_Consoletype == BaseObject.eCDC_ConsoleType.EC24Master || BaseObject.CDC_Consoletype == BaseObject.eCDC_ConsoleType.EC24Slave)
            {
                IPSolo_Copy.Visibility = System.Windows.Visibility.Hidden;
                IPSolo_Copy1.Visibility = System.Windows.Visibility.Hidden;
                bridgeprepostbtn.Margin = new Thickness(0, 55, 0, 0);
                bridgeprepostbtn1.Margin = new Thickness(0, 55, 0, 0);
                BridgeName.Text = "Fader Meters";
            }
            
        }

        /// <summary>
        /// Implemeting singlepoint
        /// </summary>
        public static MeterOptions Factory(int screenNumber, CentreSurfaceDm cdm)
		{			
			// The window is only constructed on the first call. Later calls reuse it and pass
			// nothing to the constructor, so the window keeps the first call's cdm.
			if (instance == null)
			{
                //Create one instance of the class
				instance = new MeterOptions(screenNumber, cdm);
			}

			// make instance active
			instance.Activate();

            // The right-side panels are re-checked on every call. The two Data values are OR-ed,
            // and only a result of exactly 1 shows the panels. For example, master 1 and slave 0
            // gives 1 and shows them; 0 and 0 gives 0 and hides them.
            byte surfaceR = (byte)(cdm.RightMasterSurface.Data | cdm.RightSlaveSurface.Data);
            if (surfaceR == 1)
            {
                instance.RightScreenStackPanel.Visibility = Visibility.Visible;
                instance.RightScreenBg.Visibility = Visibility.Visible;
                instance.RightFollowBg.Visibility = Visibility.Visible;
                instance.BusFollowtext.Visibility = Visibility.Visible;
                instance.FollowBusRightStack.Visibility = Visibility.Visible;
            }
            else
            {
                instance.RightScreenStackPanel.Visibility = Visibility.Hidden;
                instance.RightScreenBg.Visibility = Visibility.Hidden;
                instance.RightFollowBg.Visibility = Visibility.Hidden;
                instance.BusFollowtext.Visibility = Visibility.Hidden;
                instance.FollowBusRightStack.Visibility = Visibility.Hidden;
            }
			return instance;
		}


		/// <summary>
		/// Event handling to update text using binding
		/// </summary>
		private void NotifyPropertyChanged(string PropertyName)
		{
			// Raises the event only when something has subscribed to it.
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
			}
		} // End of PropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        private void Auto_Click(object sender, RoutedEventArgs e)
        {
            // Sends 0 or 1, plus 8 when left pre-fader is on, then flips the counter. Starting
            // from autoclick = 1 with pre-fader on, the presses send 9, 8, 9 and so on.
            byte a = (byte)(0 + autoclick);
            if (PreFadeLeft) a += 8;
            CentreSurfaceDm.DM.SetSwitchValue(CentreSurfaceDeviceIDs.MeterModes, a);
            autoclick++;
            if (autoclick > 1) autoclick = 0;
        }

        private void InputsLeft_Click(object sender, RoutedEventArgs e)
        {
            // click cycles 0, 1, 2, 3, 0, so the values sent are 2–5 post-fader or 10–13
            // pre-fader.
            byte a = (byte)(2 + click);
            if (PreFadeLeft) a += 8;
            CentreSurfaceDm.DM.SetSwitchValue(CentreSurfaceDeviceIDs.MeterModes, a);
            click++;
            if (click > 3) click = 0;
        }
        private void OutputsLeft_Click(object sender, RoutedEventArgs e)
        {
            // Alternates between 6 and 7, or 14 and 15 when pre-fader is on.
            byte a = (byte)(6 + outclick);
            if (PreFadeLeft) a += 8;
            CentreSurfaceDm.DM.SetSwitchValue(CentreSurfaceDeviceIDs.MeterModes, a);
            outclick++;
            if (outclick > 1) outclick = 0;
        }
        private void PreFaderLeft_Click(object sender, RoutedEventArgs e)
        {
            // The flag is set before the early return, so later presses add 8 even when nothing is
            // sent now.
            PreFadeLeft = true;
            // Reads the device's current value. A value above 7 is already in the pre-fader range
            // and is left alone; otherwise 8 is added, so 3 becomes 11.
            byte a = CentreSurfaceDm.DM.GetSwitchValue(CentreSurfaceDeviceIDs.MeterModes);
            if (a > 7) return;
            a += 8;
            CentreSurfaceDm.DM.SetSwitchValue(CentreSurfaceDeviceIDs.MeterModes, a);
        }
        private void PostFaderLeft_Click(object sender, RoutedEventArgs e)
        {
            PreFadeLeft = false;
            // Values below 8 are already post-fader. Otherwise 8 is taken off, so 12 becomes 4.
            byte a = CentreSurfaceDm.DM.GetSwitchValue(CentreSurfaceDeviceIDs.MeterModes);
            if (a < 8) return;
            a -= 8;
            CentreSurfaceDm.DM.SetSwitchValue(CentreSurfaceDeviceIDs.MeterModes, a);
        }
        private void Bottompreleft_Click(object sender, RoutedEventArgs e)
        {
            // The scribble and bus-follow handlers send fixed values, with no counter and no
            // pre-fader offset. These values are 16/17 and 18/19, which match the last four
            // entries of the button tables.
            CentreSurfaceDm.DM.SetSwitchValue(CentreSurfaceDeviceIDs.MeterModesScribble, 16);
        }
        private void bottompostleft_Click(object sender, RoutedEventArgs e)
        {
            CentreSurfaceDm.DM.SetSwitchValue(CentreSurfaceDeviceIDs.MeterModesScribble, 17);
        }
        private void Bottompreright_Click(object sender, RoutedEventArgs e)
        {
            CentreSurfaceDm.DM.SetSwitchValue(CentreSurfaceDeviceIDs.MeterModesScribbleRight, 16);
        }
        private void bottompostright_Click(object sender, RoutedEventArgs e)
        {
            CentreSurfaceDm.DM.SetSwitchValue(CentreSurfaceDeviceIDs.MeterModesScribbleRight, 17);
        }
        private void BusFollowPreleft_Click(object sender, RoutedEventArgs e)
        {
            CentreSurfaceDm.DM.SetSwitchValue(CentreSurfaceDeviceIDs.MeterModesBusFollowLeft, 18);
        }
        private void BusFollowPostLeft_Click(object sender, RoutedEventArgs e)
        {
            CentreSurfaceDm.DM.SetSwitchValue(CentreSurfaceDeviceIDs.MeterModesBusFollowLeft, 19);
        }
        private void BusFollowPreRight_Click(object sender, RoutedEventArgs e)
        {
            CentreSurfaceDm.DM.SetSwitchValue(CentreSurfaceDeviceIDs.MeterModesBusFollowRight, 18);
        }
        private void BusFollowPostRight_Click(object sender, RoutedEventArgs e)
        {
            CentreSurfaceDm.DM.SetSwitchValue(CentreSurfaceDeviceIDs.MeterModesBusFollowRight, 19);
        }

        /// <summary>
        /// Same as Auto_Click, but uses the right-side flag and counter and writes to
        /// MeterModesRight.
        /// </summary>
        private void AutoRight_Click(object sender, RoutedEventArgs e)
        {
            byte a = (byte)(0 + autoclickR);
            if (PreFadeRight) a += 8;
            CentreSurfaceDm.DM.SetSwitchValue(CentreSurfaceDeviceIDs.MeterModesRight, a);
            autoclickR++;
            if (autoclickR > 1) autoclickR = 0;
        }

        private void InputsRight_Click(object sender, RoutedEventArgs e)
        {
            byte a = (byte)(2 + clickR);
            if (PreFadeRight) a += 8;
            CentreSurfaceDm.DM.SetSwitchValue(CentreSurfaceDeviceIDs.MeterModesRight, a);
            clickR++;
            if (clickR > 3) clickR = 0;
        }
        private void OutputsRight_Click(object sender, RoutedEventArgs e)
        {
            byte a = (byte)(6 + clickOR);
            if (PreFadeRight) a += 8;
            CentreSurfaceDm.DM.SetSwitchValue(CentreSurfaceDeviceIDs.MeterModesRight, a);
            clickOR++;
            if (clickOR > 1) clickOR = 0;
        }
        private void PreFaderRight_Click(object sender, RoutedEventArgs e)
        {
            PreFadeRight = true;
            // Same rule as the left side: add 8 only when the value is 7 or less.
            byte a = CentreSurfaceDm.DM.GetSwitchValue(CentreSurfaceDeviceIDs.MeterModesRight);
            if (a > 7) return;
            a += 8;
            CentreSurfaceDm.DM.SetSwitchValue(CentreSurfaceDeviceIDs.MeterModesRight, a);
        }
        private void PostFaderRight_Click(object sender, RoutedEventArgs e)
        {
            PreFadeRight = false;
            byte a = CentreSurfaceDm.DM.GetSwitchValue(CentreSurfaceDeviceIDs.MeterModesRight);
            if (a < 8) return;
            a -= 8;
            CentreSurfaceDm.DM.SetSwitchValue(CentreSurfaceDeviceIDs.MeterModesRight, a);
        }

        /// <summary>
        /// Reflects a device-reported mode in the UI and sends nothing back. It chooses the side's
        /// button table, checks the button, sets its caption, and then syncs that side's pre/post
        /// radio and flag.
        /// </summary>
        public void SetMeterMode(CentreSurfaceDeviceIDs SViD, BaseObject.MeterModes Mode)
        {
            bool left = true;
            // Only these three IDs count as left. Any other ID, including unexpected ones, is
            // treated as right.
            if (SViD == CentreSurfaceDeviceIDs.MeterModes || SViD == CentreSurfaceDeviceIDs.MeterModesBusFollowLeft || SViD == CentreSurfaceDeviceIDs.MeterModesScribble)
            {
                SetLeftButtons();
                left = true;
            }
            else
            {
                SetRightButtons();
                left = false;
            }
            

            // The mode byte indexes the 20-entry table, so it must be below 20 or the list indexer
            // throws. The button is checked before the switch, so scribble and bus-follow buttons
            // are checked too.
            MeterButtons[(byte)Mode].IsChecked = true;
            // Each subtraction is the position where that group begins in the button table: Auto
            // at 0 and 8, Inputs at 2 and 10, Outputs at 6 and 14. So a mode byte of 12 from a
            // right-input case picks InputNames[2].
            switch (Mode)
            {
                case BaseObject.MeterModes.NormalAuto8:
                case BaseObject.MeterModes.NormalAuto16:
                    MeterButtons[(byte)Mode].Content = AutoNames[(byte)Mode - 0];
                    break;
                case BaseObject.MeterModes.GRAuto8:
                case BaseObject.MeterModes.GRAuto16:
                    MeterButtons[(byte)Mode].Content = AutoNames[(byte)Mode - 8];
                    break;
                case BaseObject.MeterModes.InputPrePan:
                case BaseObject.MeterModes.InputPreTrim:
                case BaseObject.MeterModes.InputPostPan:
                case BaseObject.MeterModes.InputPostTrim:
                    MeterButtons[(byte)Mode].Content = InputNames[(byte)Mode - 2];
                    break;
                case BaseObject.MeterModes.InputPrePanRight:
                case BaseObject.MeterModes.InputPreTrimRight:
                case BaseObject.MeterModes.InputPostPanRight:
                case BaseObject.MeterModes.InputPostTrimRight:
                    MeterButtons[(byte)Mode].Content = InputNames[(byte)Mode - 10];
                    break;
                case BaseObject.MeterModes.PreFader:
                case BaseObject.MeterModes.PostFader:
                    MeterButtons[(byte)Mode].Content = OutputNames[(byte)Mode - 6];
                    break;
                case BaseObject.MeterModes.PreFaderRight:
                case BaseObject.MeterModes.PostFaderRight:
                    MeterButtons[(byte)Mode].Content = OutputNames[(byte)Mode - 14];
                    break;
                case BaseObject.MeterModes.ScribbleStripInput:
                case BaseObject.MeterModes.ScribbleStripOutput:
                    // Scribble-strip modes return here, so they never change the pre/post radios
                    // or flags.
                    return;
                case BaseObject.MeterModes.ScribbleStripInputRight:
                case BaseObject.MeterModes.ScribbleStripOutputRight:
                    return;
            }

            // Modes above 15, such as bus-follow 18 and 19, have no pre/post pair and stop here.
            if ((byte)Mode > 15) return;
            if (left) //shared meter pre/post
            {
                // Below 8 means the post-fader half of the table. This also clears the flag, so
                // later clicks on this side send values without the extra 8.
                if ((byte)Mode < 8)
                {
                    PreFadeLeft = false;
                    PostFaderLeft1.IsChecked = true;
                }
                else
                {
                    PreFadeLeft = true;
                    PreFaderLeft1.IsChecked = true;
                }
            }
            else
            {
                if ((byte)Mode < 8)
                {
                    PreFadeRight = false;
                    PostFaderRight2.IsChecked = true;
                }
                else
                {
                    PreFadeRight = true;
                    PreFaderRight2.IsChecked = true;
                }
            }
            
        }
        /// <summary>
        /// Builds the left-side index-to-button table. Several indexes share one button because
        /// each button cycles through several modes: Auto2 covers 0–1, InputsLeft1 covers 2–5, and
        /// OutputsLeft1 covers 6–7.
        /// </summary>
        private void SetLeftButtons()
        {
            MeterButtons.Clear();
            MeterButtons.Add(Auto2);
            MeterButtons.Add(Auto2);
            MeterButtons.Add(InputsLeft1);
            MeterButtons.Add(InputsLeft1);
            MeterButtons.Add(InputsLeft1);
            MeterButtons.Add(InputsLeft1);
            MeterButtons.Add(OutputsLeft1);
            MeterButtons.Add(OutputsLeft1);
            // Indexes 8–15 repeat the 0–7 layout for the pre-fader range, using the same buttons.
            MeterButtons.Add(Auto2);

            MeterButtons.Add(Auto2);
            MeterButtons.Add(InputsLeft1);
            MeterButtons.Add(InputsLeft1);
            MeterButtons.Add(InputsLeft1);
            MeterButtons.Add(InputsLeft1);
            MeterButtons.Add(OutputsLeft1);
            MeterButtons.Add(OutputsLeft1);
            // Indexes 16–17 are the scribble pre/post buttons and 18–19 the bus-follow pre/post
            // buttons, matching the fixed values their handlers send.
            MeterButtons.Add(Bottompreleft1);
            MeterButtons.Add(bottompostleft1);

            MeterButtons.Add(BusFollowPreLeft);
            MeterButtons.Add(BusFollowPostLeft);

        }
        /// <summary>
        /// Right-side twin of SetLeftButtons, with the same 20-entry layout built from the
        /// right-hand controls.
        /// </summary>
        private void SetRightButtons()
        {
            MeterButtons.Clear();
            MeterButtons.Add(Auto3);
            MeterButtons.Add(Auto3);
            MeterButtons.Add(InputsRight1);
            MeterButtons.Add(InputsRight1);
            MeterButtons.Add(InputsRight1);
            MeterButtons.Add(InputsRight1);
            MeterButtons.Add(OutputsRight1);
            MeterButtons.Add(OutputsRight1);
            MeterButtons.Add(Auto3);

            MeterButtons.Add(Auto3);
            MeterButtons.Add(InputsRight1);
            MeterButtons.Add(InputsRight1);
            MeterButtons.Add(InputsRight1);
            MeterButtons.Add(InputsRight1);
            MeterButtons.Add(OutputsRight1);
            MeterButtons.Add(OutputsRight1);
            MeterButtons.Add(Bottompreright);
            MeterButtons.Add(bottompostright1);

            MeterButtons.Add(BusFollowPreRight);
            MeterButtons.Add(BusFollowPostRight);

        }
        //Window functions

        //Deactivate all key presses
        private void DumpKey(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Marks every key event as handled, so key presses do not reach the window's controls.
            e.Handled = true;
            System.Windows.Input.Key key = e.Key;
        }
    } // End of class MeterOptions
} // End of namespace Etype_CentreSurface
