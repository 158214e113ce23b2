/*
 * Shows a full-screen window on the central screen for choosing which meter banks the left and
 * right sides of the surface display, and whether they read before or after the fader. Factory
 * builds one shared window, and every call re-activates it and shows or hides the right-side
 * panels from the surface state. The click handlers encode a selection as a byte and write it to a
 * switch in CentreSurfaceDm.DM, adding 8 for pre fader. The PreFade flags and the per-button click
 * counters are the state shared by that encoding. SetMeterMode works the other way: it takes a
 * mode reported for a switch, checks and relabels the matching button, and resyncs the pre/post
 * flag.
 */
using System.Windows;
using System.Windows.Controls;
using SharedResources;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Galritra.Properties;
using Galritra;
using Galritra.Objects.StateVariablesIds;
using Galritra.Objects;
using System.Windows.Input;

namespace Etype_CentreSurface
{
	/// <summary>
	/// Interaction logic for MeterOptions.xaml
	/// </summary>
	public partial class MeterOptions : Window, INotifyPropertyChanged
	{
		/// <summary>
		/// Instance to hold 'this'
		/// </summary>
		static MeterOptions instance;

		/// <summary>
		/// Set by the constructor, which also registers the window in this object's CentralWindows
		/// list.
		/// </summary>
		private CentreSurfaceDm myCdm;
		/// <summary>
		/// Per-side pre-fader flags: while true, the Auto, Inputs and Outputs presses for that side
		/// add 8 to the value they send. The pre/post buttons and SetMeterMode keep them current.
		/// </summary>
		private bool PreFadeLeft = false;
		private bool PreFadeRight = false;
		private const string STR_Auto = "AutoChecked";
		private const string STR_Input = "InputsChecked";
		private const string STR_Output = "OutputsChecked";
		/// <summary>
		/// Cycle counters for the Inputs and Outputs buttons, left and right; each press sends the
		/// base value plus the counter, then advances it.
		/// </summary>
		private byte click = 0, outclick = 0, clickR = 0, clickOR = 0;
		/// <summary>
		/// Button captions, indexed by a mode's offset from the first mode of its group in
		/// SetMeterMode.
		/// </summary>
		private string[] AutoNames = new string[] { "32 Layer Follow", "16 Screen Follow", };
		private string[] InputNames = new string[] { "Inputs   0 - 32", "Inputs 33 - 64", "Inputs 65 - 96", "Inputs 97 - 128" };
		private string[] OutputNames = new string[] { "Outputs 0 - 32", "Outputs 33 - 56" };
		/// <summary>
		/// Filled by SetLeftButtons or SetRightButtons so that list position equals the numeric
		/// meter mode; SetMeterMode indexes it directly with (int)Mode.
		/// </summary>
		public List<RadioButton> MeterButtons = new List<RadioButton>();

		/// <summary>
		/// Private constructor.
		/// Create the windows and move it to the correct position
		/// </summary>
		MeterOptions(int ScreenNumber, CentreSurfaceDm cdm)
		{
			InitializeComponent();

			this.Height = (double)BaseObject.CentralScrenHeight;
			this.Width = (double)BaseObject.CentralScreenWidth;
			// The content area is shortened by the notification bar height and pushed down by the
			// same amount, so it sits just below the bar.
			MetaContainer.Height = BaseObject.CentralScrenHeight - BaseObject.NotificationbarHeight;
			MetaContainer.Width = BaseObject.CentralScreenWidth;
			MetaContainer.Margin = new Thickness(0, BaseObject.NotificationbarHeight, 0, 0);

			this.Top = App.CentralTop;
			this.Left = App.CentralLeft;
			this.WindowStyle = WindowStyle.None;
			this.ResizeMode = ResizeMode.NoResize;
			myCdm = cdm;
			myCdm.CentralWindows.Add(this);

			// On these two console types the IPSolo_Copy control is hidden, and the bridge
			// pre/post button is moved up and relabelled.
			if (BaseObject.CDC_Consoletype == BaseObject.eCDC_ConsoleType.MC2Digital ||
				BaseObject.CDC_Consoletype == BaseObject.eCDC_ConsoleType.MC2Centre)
			{
				IPSolo_Copy.Visibility = Visibility.Collapsed;
				bridgeprepostbtn.Margin = new Thickness(0, 55, 0, 0);
				BridgeName.Text = "Fader Meters";

			}
			// These console types hide both IPSolo copies and move up both bridge button groups.
			if (BaseObject.CDC_Consoletype == BaseObject.eCDC_ConsoleType.DuelRemote8 ||
				BaseObject.CDC_Consoletype == BaseObject.eCDC_ConsoleType.GalritraGig)
			{
				IPSolo_Copy.Visibility = Visibility.Collapsed;
				IPSolo_Copy1.Visibility = Visibility.Collapsed;
				bridgeprepostbtn.Margin = new Thickness(0, 55, 0, 0);
				bridgeprepostbtn1.Margin = new Thickness(0, 55, 0, 0);
				BridgeName.Text = "Fader Meters";

			}
		}

		/// <summary>
		/// Singleton implementation
		/// </summary>
		public static MeterOptions Factory(int screenNumber, CentreSurfaceDm cdm)
		{
			// The window is built only once; later calls reuse it, ignoring the new screen number
			// and cdm for construction.
			if (instance == null)
			{
				instance = new MeterOptions(screenNumber, cdm);
			}

			instance.Activate();

			// The right-side panels appear only when the OR of the two right surface Data bytes is
			// exactly 1; any other value, including 0, collapses them.
			if (((byte)(cdm.RightMasterSurface.Data | cdm.RightSlaveSurface.Data)) == 1) 
			{
				instance.RightScreenStackPanel.Visibility = Visibility.Visible;
				instance.RightScreenBg.Visibility = Visibility.Visible;
				instance.RightFollowBg.Visibility = Visibility.Visible;
				instance.BusFollowtext.Visibility = Visibility.Visible;
				instance.FollowBusRightStack.Visibility = Visibility.Visible;

			}
			else
			{
				instance.RightScreenStackPanel.Visibility = Visibility.Collapsed;
				instance.RightScreenBg.Visibility = Visibility.Collapsed;
				instance.RightFollowBg.Visibility = Visibility.Collapsed;
				instance.BusFollowtext.Visibility = Visibility.Collapsed;
				instance.FollowBusRightStack.Visibility = Visibility.Collapsed;
			}

			return instance;
		}

		#region individual button interactions
		public event PropertyChangedEventHandler PropertyChanged;

		private void NotifyPropertyChanged(string PropertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
			}
		}
		/// <summary>
		/// Starts at 1, so the first Auto press sends 1, then presses alternate 0, 1, 0 and so on.
		/// </summary>
		private byte autoclick = 1, autoclickR = 1;
		private void Auto_Click(object sender, RoutedEventArgs e)
		{
			byte temp = 0x00;
			// Auto values are 0 or 1, or 8 or 9 when pre fader.
			temp += autoclick;
			if (PreFadeLeft)
				temp += 0x08;
			CentreSurfaceDm.DM.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.SW_LeftMeters, temp);

			// Incrementing past 1 wraps to 0, giving a two-step toggle.
			autoclick++;
			if (autoclick > 1)
				autoclick = 0x00;
		}
		private void InputsLeft_Click(object sender, RoutedEventArgs e)
		{
			// Inputs values run 2, 3, 4, 5 and repeat, one per press; for example, the third press
			// with pre fader on sends 2 + 2 + 8 = 12.
			byte temp = 0x02;
			temp += click;
			if (PreFadeLeft)
				temp += 0x08;
			CentreSurfaceDm.DM.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.SW_LeftMeters, temp);
			click++;
			if (click > 3)
				click = 0x00;

		}
		private void OutputsLeft_Click(object sender, RoutedEventArgs e)
		{
			// Outputs values alternate 6 and 7, or 14 and 15 when pre fader.
			byte temp = 0x06;
			temp += outclick;
			if (PreFadeLeft)
				temp += 0x08;
			CentreSurfaceDm.DM.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.SW_LeftMeters, temp);
			outclick++;
			if (outclick > 1)
				outclick = 0x00;
	}
		private void PreFaderLeft_Click(object sender, RoutedEventArgs e)
		{
			PreFadeLeft = true;
			// Reads the switch's current value so the bank stays the same and only the pre-fader
			// offset changes.
			byte temp = CentreSurfaceDm.DM.GetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.SW_LeftMeters);
			// A value above 7 is already pre fader, so nothing is sent; otherwise 8 is added, e.g.
			// 3 becomes 11.
			if (temp > 7)
				return;
			temp = (byte)(temp + 0x08);
			CentreSurfaceDm.DM.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.SW_LeftMeters, temp);
		}
		private void PostFaderLeft_Click(object sender, RoutedEventArgs e)
		{
			PreFadeLeft = false;
			byte temp = CentreSurfaceDm.DM.GetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.SW_LeftMeters);
			// Values below 8 are already post fader; otherwise 8 is removed, e.g. 13 becomes 5.
			if (temp < 8)
				return;
			temp = (byte)(temp - 0x08);
			CentreSurfaceDm.DM.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.SW_LeftMeters, temp);
		}
		private void Bottompreleft_Click(object sender, RoutedEventArgs e)
		{
			// Bridge and bus-follow buttons send a fixed meter mode value instead of using the
			// counters or the pre-fader offset.
			CentreSurfaceDm.DM.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.SW_LeftBridgeMetersMode, (byte)BaseObject.MeterModes.FaderPreLeft);

		}
		private void bottompostleft_Click(object sender, RoutedEventArgs e)
		{
			CentreSurfaceDm.DM.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.SW_LeftBridgeMetersMode, (byte)BaseObject.MeterModes.FaderPostLeft);

		}
		private void Bottompreright_Click(object sender, RoutedEventArgs e)
		{
			CentreSurfaceDm.DM.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.SW_RightBridgeMetersMode, (byte)BaseObject.MeterModes.FaderPreLeft);

		}
		private void bottompostright_Click(object sender, RoutedEventArgs e)
		{
			CentreSurfaceDm.DM.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.SW_RightBridgeMetersMode, (byte)BaseObject.MeterModes.FaderPostLeft);

		}
		private void BusFollowPreleft_Click(object sender, RoutedEventArgs e)
		{
			CentreSurfaceDm.DM.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.SW_LeftBusMetersMode, (byte)BaseObject.MeterModes.BusFollowMeterPreLeft);

		}
		private void BusFollowPostLeft_Click(object sender, RoutedEventArgs e)
		{
			CentreSurfaceDm.DM.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.SW_LeftBusMetersMode, (byte)BaseObject.MeterModes.BusFollowMeterPostLeft);

		}
		private void BusFollowPreRight_Click(object sender, RoutedEventArgs e)
		{
			CentreSurfaceDm.DM.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.SW_RightBusMetersMode, (byte)BaseObject.MeterModes.BusFollowMeterPreLeft);

		}
		private void BusFollowPostRight_Click(object sender, RoutedEventArgs e)
		{
			CentreSurfaceDm.DM.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.SW_RightBusMetersMode, (byte)BaseObject.MeterModes.BusFollowMeterPostLeft);

		}
		private void AutoRight_Click(object sender, RoutedEventArgs e)
		{
			byte temp = 0x00;
			temp += autoclickR;
			if (PreFadeRight)
				temp += 0x08;
			CentreSurfaceDm.DM.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.SW_RightMeters, temp);

			autoclickR++;
			if (autoclickR > 1)
				autoclickR = 0x00;
		}
		private void InputsRight_Click(object sender, RoutedEventArgs e)
		{
			byte temp = 0x02;
			temp += clickR;
			if (PreFadeRight)
				temp += 0x08;
			CentreSurfaceDm.DM.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.SW_RightMeters, temp);
			clickR++;
			if (clickR > 3)
				clickR = 0x00;

		}
		private void OutputsRight_Click(object sender, RoutedEventArgs e)
		{
			byte temp = 0x06;
			temp += clickOR;
			if (PreFadeRight)
				temp += 0x08;
			CentreSurfaceDm.DM.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.SW_RightMeters, temp);
			clickOR++;
			if (clickOR > 1)
				clickOR = 0x00;
		}
		private void PreFaderRight_Click(object sender, RoutedEventArgs e)
		{
			PreFadeRight = true;
			byte temp = CentreSurfaceDm.DM.GetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.SW_RightMeters);
			if (temp > 7)
				return;
			temp = (byte)(temp + 0x08);
			CentreSurfaceDm.DM.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.SW_RightMeters, temp);
		}
		private void PostFaderRight_Click(object sender, RoutedEventArgs e)
		{
			PreFadeRight = false;
			byte temp = CentreSurfaceDm.DM.GetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.SW_RightMeters);
			if (temp < 8)
				return;
			temp = (byte)(temp - 0x08);
			CentreSurfaceDm.DM.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.SW_RightMeters, temp);
		}



		// update the buttons with the correct mode.

		public void SetMeterMode(StateVariableIDs.CentreSurfaceDeviceIDs SViD, BaseObject.MeterModes Mode)
		{
			// Switch IDs other than the three left ones are all treated as right-side switches.
			bool DoLeft = true;
			if (SViD == StateVariableIDs.CentreSurfaceDeviceIDs.SW_LeftMeters ||
				SViD == StateVariableIDs.CentreSurfaceDeviceIDs.SW_LeftBusMetersMode ||
				SViD == StateVariableIDs.CentreSurfaceDeviceIDs.SW_LeftBridgeMetersMode)
			{
				SetLeftButtons();
				DoLeft = true;
			}
			else
			{
				SetRightButtons();
				DoLeft = false;
			}

			// Rebuilding the list first makes this index pick the left or right button; a mode
			// value of 20 or more would fall outside the 20-entry list.
			MeterButtons[(int)Mode].IsChecked = true;

			switch (Mode)
			{

				case BaseObject.MeterModes.AutoMetersLeft:
				case BaseObject.MeterModes.AutoMetersRight:
					// Each label index is the mode minus its group's first mode, which assumes the
					// members of each group are numbered consecutively in MeterModes.
					MeterButtons[(int)Mode].Content = AutoNames[(int)Mode - (int)BaseObject.MeterModes.AutoMetersLeft];
					break;
				case BaseObject.MeterModes.AutoMetersLeftPreFader:
				case BaseObject.MeterModes.AutoMetersRightPreFader:
					MeterButtons[(int)Mode].Content = AutoNames[(int)Mode - (int)BaseObject.MeterModes.AutoMetersLeftPreFader];
					break;
				case BaseObject.MeterModes.InputMetersLeft:
				case BaseObject.MeterModes.InputMetersLeft33to64:
				case BaseObject.MeterModes.InputMetersLeft65to96:
				case BaseObject.MeterModes.InputMetersLeft97to128:
					MeterButtons[(int)Mode].Content = InputNames[(int)Mode - (int)BaseObject.MeterModes.InputMetersLeft];
					break;
				case BaseObject.MeterModes.InputMetersLeftPreFader:
				case BaseObject.MeterModes.InputMetersLeft33to64PreFader:
				case BaseObject.MeterModes.InputMetersLeft65to96PreFader:
				case BaseObject.MeterModes.InputMetersLeft97to128PreFader:
					MeterButtons[(int)Mode].Content = InputNames[(int)Mode - (int)BaseObject.MeterModes.InputMetersLeftPreFader];
					break;
				case BaseObject.MeterModes.OutputMetersLeft:
				case BaseObject.MeterModes.OutputMetersLeft33to56:
					MeterButtons[(int)Mode].Content = OutputNames[(int)Mode - (int)BaseObject.MeterModes.OutputMetersLeft];
					break;
				case BaseObject.MeterModes.OutputMetersLeftPreFader:
				case BaseObject.MeterModes.OutputMetersLeft33to56PreFader:
					MeterButtons[(int)Mode].Content = OutputNames[(int)Mode - (int)BaseObject.MeterModes.OutputMetersLeftPreFader];
					break;

				// Fader modes leave the button caption as it is.
				case BaseObject.MeterModes.FaderPostLeft:
				case BaseObject.MeterModes.FaderPostRight:
					break;

				case BaseObject.MeterModes.FaderPreLeft:
				case BaseObject.MeterModes.FaderPreRight:
					break;
			}
			if (DoLeft)
			{
				// Values below 8 are post fader and 8 to 15 are pre fader. The flag is stored
				// so that later Auto, Inputs or Outputs presses on this side keep the same +8
				// offset the console reported.
				if ((int)Mode < 8)
				{
					// The post-fader radio button is checked as well, so the pre/post pair on
					// screen matches the reported mode; values 16 and above change neither flag
					// nor button.
					PreFadeLeft = false;
					PostFaderLeft1.IsChecked = true;
				}
				else if ((int)Mode < 16)
				{
					PreFadeLeft = true;
					PreFaderLeft1.IsChecked = true;
				}
			}
			else
			{
				if ((int)Mode < 8)
				{
					PreFadeRight = false;
					PostFaderRight2.IsChecked = true;
				}
				else if ((int)Mode < 16)
				{
					PreFadeRight = true;
					PreFaderRight2.IsChecked = true;
				}

			}
		}


		/// <summary>
		/// Maps mode values to left-side buttons: 0–1 Auto, 2–5 Inputs, 6–7 Outputs, the same again
		/// for 8–15 pre fader, then bridge pre/post at 16–17 and bus-follow pre/post at 18–19. For
		/// example, value 11 selects InputsLeft1 and, being between 8 and 15, sets PreFadeLeft.
		/// </summary>
		void SetLeftButtons()
		{
			// Clearing before adding keeps the list at exactly 20 entries, so a left call after a
			// right call does not mix the two sides.
			MeterButtons.Clear();
			MeterButtons.Add(Auto2);
			MeterButtons.Add(Auto2);
			MeterButtons.Add(InputsLeft1);
			MeterButtons.Add(InputsLeft1);
			MeterButtons.Add(InputsLeft1);
			MeterButtons.Add(InputsLeft1);
			MeterButtons.Add(OutputsLeft1);
			MeterButtons.Add(OutputsLeft1);
			MeterButtons.Add(Auto2);
			MeterButtons.Add(Auto2);
			MeterButtons.Add(InputsLeft1);
			MeterButtons.Add(InputsLeft1);
			MeterButtons.Add(InputsLeft1);
			MeterButtons.Add(InputsLeft1);
			MeterButtons.Add(OutputsLeft1);
			MeterButtons.Add(OutputsLeft1);
			MeterButtons.Add(Bottompreleft1);
			MeterButtons.Add(bottompostleft1);
			MeterButtons.Add(BusFollowPreLeft);
			MeterButtons.Add(BusFollowPostLeft);
		}

		/// <summary>
		/// Same layout as SetLeftButtons, using the right-side controls.
		/// </summary>
		void SetRightButtons()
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
		#endregion
		private void DumpKey(object sender, KeyEventArgs e)
		{
			// Marking the key event handled stops it from routing to any further handlers.
			e.Handled = true;
			var key = e.Key;
			
		}

	}
}
