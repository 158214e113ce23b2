/*
 * Holds the delegate signatures used for thread processing, two enums with fixed numeric values,
 * and small nested helper classes that act on MainSurfaceDm's strip controls and displays. Each
 * helper keeps its targets in public fields, which must be set before its parameterless methods
 * run. The talkback helpers set talkback and stereo flags on a bottom and top strip control. The
 * meter helpers copy the owner's decoded meter data into bus and VCA displays. The bus info
 * helpers read name, mode and width state variables from the owner's SvMap into display objects
 * and then refresh opacity.
 */
namespace Etype_MainSurface
{
	using Galritra;
	using Galritra.Objects;
	using Galritra.Objects.StateVariablesIds;
	using Microsoft.Practices.EnterpriseLibrary.Logging;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Media;
	using System.Windows.Threading;
	using static Galritra.Objects.BaseObject;
	using static Galritra.Objects.StateVariablesIds.StateVariableIDs;

	public partial class MainSurfaceDm : SurfaceDevice, INotifyPropertyChanged
	{
		// The commands used to stimulate RIDE actions on this galritra device, typically require a state variable to indicate what action is to occur...
		public delegate void CommandHandler(SurfaceDeviceIDs SvID);

		// Delegates for thread processing.
		private delegate void UpdateBusesVisibleStatus(MiddleControls topctrls, bool Status);

		private delegate void UpdateDynamicsVisiableStatus(TopControls topctrls, bool Status);

		private delegate void UpdateEqVisiableStatus(TopControls topctrls, bool Status);

		private delegate void UpdateInputVisiableStatus(TopControls topctrls, bool Status);

		private delegate void UpdatePanVisibleStatus(BottomControls topctrls, bool Status);

		private delegate void UpdateSingleBusStatus(SurfaceDeviceIDs SvID);

		private delegate void UpdateSingleDynamicsStatus(SurfaceDeviceIDs SvID);

		private delegate void UpdateSingleInputGainStereo(TopControls topctrls, int stereomode);

		private delegate void VcaFunctionCaller();

		// Enums to be used for Bus display.
		public enum BusStateVarsTypes : ushort
		{
			/// <summary>
			/// Each value is fixed explicitly, so reordering members does not change the stored
			/// numbers.
			/// </summary>
			BusSvByte = 0,
			BusSvFreq = 1,
			BusSvGain = 2,
			BusSvQ = 3,
			BusSvSwitch = 4,
			BusSvString = 5,
			BusSvTime = 6,
			BusSvDegrees = 7,
		}

		// List passed to USBreader device to define which device so it can start the correct watchdog
		public enum CallUSBDevices
		{
			/// <summary>
			/// dummy2 holds value 4. Because every value is explicit, removing it would not shift
			/// EncoderSection or the user-button values.
			/// </summary>
			LeftFader = 0,
			RightFader = 1,
			LayerSection = 2,
			MasterFaderSection = 3,
			dummy2 = 4,
			EncoderSection = 5,
			LeftUserButtons = 6,
			RightUserButtons = 7,
		}

		private sealed partial class TalkBackStripeSetup
		{
			public BottomControls btmectrlC;
			public TopControls topctrlC;

			/// <summary>
			/// Turns talkback on, recolours the channel name from resources looked up by key, and
			/// takes the left/right control out of stereo. FindResource throws if a key is not
			/// found, and each resource must be a SolidColorBrush for the casts to succeed.
			/// </summary>
			internal void ApplyTalkBackStripe()
			{
				btmectrlC.EnableTalkBack = true;
				btmectrlC.StripeChannelName.Background = (SolidColorBrush)btmectrlC.FindResource("TalkBackChannelColorResource");
				btmectrlC.StripeChannelName.Foreground = (SolidColorBrush)btmectrlC.FindResource("TalkBackChannelColorResourceFG");
				btmectrlC.LeftRightCtrl.StereoChannelModeValue = false;
			}

			internal void ClearInputStereoMode()
			{
				topctrlC.TopControls_InputGainControl.StereoChannelModeValue = false;
			}
		}

		private sealed class BusMeterUpdate
		{
			public MeterModes BusFollowMeters;
			public MainSurfaceDm Owner;

			internal void UpdateBusBarMeters()
			{
				// Only PreInputA selects pre-input data; every other meter mode falls through to
				// post-input data.
				if (BusFollowMeters == MeterModes.PreInputA)
				{
					Owner.BusBarMultiInfo.ProcessMeterVaules(Owner.DecodedPreInputMeterDataA);
				}
				else
				{
					Owner.BusBarMultiInfo.ProcessMeterVaules(Owner.DecodedPostInputMeterData);
				}
			}
		}

		private sealed class VcaMeterUpdate
		{
			public MelriRa.GUIControls.VCAstrip strip;
			public BusMeterUpdate MeterUpdate;

			internal void UpdateStripMeters()
			{
				// Reaches the owner through MeterUpdate, so MeterUpdate and its Owner must both be
				// set first. The strip always gets post-input data, whatever mode BusFollowMeters
				// holds.
				strip.MetersVals = MeterUpdate.Owner.DecodedPostInputMeterData;
			}
		}

		private sealed class InputStereoEnable
		{
			public TopControls topctrlA;

			/// <summary>
			/// Sets the input to stereo, then closes both extended bus windows. The
			/// null-conditional calls skip any window that was never created.
			/// </summary>
			internal void EnableInputStereoMode()
			{
				topctrlA.TopControls_InputGainControl.StereoChannelModeValue = true;
				topctrlA.myMainSurfaceDm.busextendwnd_left?.CloseBusExtendedWnd();
				topctrlA.myMainSurfaceDm.busextendwnd_right?.CloseBusExtendedWnd();
			}
		}

		private sealed class TalkBackOffMono
		{
			public BottomControls btmectrlA;
			public TopControls topctrlA;

			/// <summary>
			/// Turns talkback off; ClearInputStereoMode is a separate call and returns the input to
			/// mono.
			/// </summary>
			internal void DisableTalkBack()
			{
				btmectrlA.EnableTalkBack = false;
			}

			internal void ClearInputStereoMode()
			{
				topctrlA.TopControls_InputGainControl.StereoChannelModeValue = false;
			}
		}

		private sealed class TalkBackOffMonoAlt
		{
			public BottomControls btmectrlA;
			public TopControls topctrlA;

			/// <summary>
			/// Performs the same two steps as TalkBackOffMono, on its own pair of controls.
			/// </summary>
			internal void DisableTalkBack()
			{
				btmectrlA.EnableTalkBack = false;
			}

			internal void ClearInputStereoMode()
			{
				topctrlA.TopControls_InputGainControl.StereoChannelModeValue = false;
			}
		}

		private sealed class TalkBackOffStereo
		{
			public BottomControls btmectrlA;
			public TopControls topctrlA;

			internal void DisableTalkBack()
			{
				btmectrlA.EnableTalkBack = false;
			}

			/// <summary>
			/// Sets stereo and closes the extended bus windows, in the same way as
			/// InputStereoEnable.
			/// </summary>
			internal void EnableInputStereoMode()
			{
				topctrlA.TopControls_InputGainControl.StereoChannelModeValue = true;
				topctrlA.myMainSurfaceDm.busextendwnd_left?.CloseBusExtendedWnd();
				topctrlA.myMainSurfaceDm.busextendwnd_right?.CloseBusExtendedWnd();
			}
		}

		private sealed class TalkBackOnMono
		{
			public BottomControls btmectrlA;
			public TopControls topctrlA;

			/// <summary>
			/// Turns talkback on while the input stays mono through ClearInputStereoMode.
			/// </summary>
			internal void EnableTalkBack()
			{
				btmectrlA.EnableTalkBack = true;
			}

			internal void ClearInputStereoMode()
			{
				topctrlA.TopControls_InputGainControl.StereoChannelModeValue = false;
			}
		}

		private sealed class LayerBusInfoUpdate
		{
			public ushort BusNumber;
			public MainSurfaceDm Owner;
			public ushort NameSv;
			public ushort ModeSv;
			public ushort WidthSv;
			public string[] busnames;

			/// <summary>
			/// For each layer fader, the absolute bus is fader + BusNumber. Name and mode ids are
			/// offset by fader, while width uses fader / 2, giving one width per bus pair. Example:
			/// BusNumber 8 and fader 3 give bus 11, which is odd, and width id WidthSv + 1. Faders
			/// past MaxOutputChannels only get an empty string, and their other display fields keep
			/// old values. Each id read must exist in SvMap with the cast type, or the cast or
			/// .Data access throws. busnames needs at least NumberOfLayerFaders entries.
			/// </summary>
			internal void RefreshLayerBusInfo()
			{
				StateVars nameVar, modeVar, widthVar;
				for (ushort fader = 0; fader < NumberOfLayerFaders; fader++)
				{
					var display = Owner.BusInfoBar.DisplayArray[fader];
					if (fader + BusNumber < MaxOutputChannels)
					{
						Owner.SvMap.TryGetValue((SurfaceDeviceIDs)(NameSv + fader), out nameVar);
						Owner.SvMap.TryGetValue((SurfaceDeviceIDs)(ModeSv + fader), out modeVar);
						Owner.SvMap.TryGetValue((SurfaceDeviceIDs)(WidthSv + fader / 2), out widthVar);
						busnames[fader] = ((StateVarsString)nameVar).Data;
						display.OddBus = (fader + BusNumber) % 2 != 0;
						display.Control_Mode = (OutputChannelBusModes)((StateVarsSwitch)modeVar).Data;
						display.Width_Mode = (OutputChannelBusWidths)((StateVarsSwitch)widthVar).Data;
						display.Displayed_String_Value = busnames[fader];
					}
					else
					{
						display.Displayed_String_Value = "";
					}
				}
				// Runs once after every display has been updated.
				Owner.BusInfoBar.UpDateOpacity();
			}
		}

		private sealed class BusBarInfoUpdate
		{
			public MainSurfaceDm Owner;
			public ushort NameSv;
			public ushort ModeSv;
			public ushort WidthSv;
			public string[] busnames;

			internal void RefreshBusBarInfo()
			{
				// A null view counts as not shown. Any open dynamics or EQ extracted view is
				// dismissed before the bus data is rewritten.
				if (Owner.dynext?.IsShown ?? false)
				{
					Owner.dynext.OnDoneDynamicsExtracted();
				}
				if (Owner.EQSectionDisplay?.IsShown ?? false)
				{
					Owner.EQSectionDisplay.EqDone();
				}

				StateVars nameVar, modeVar, widthVar;
				// Uses the bus index directly as the id offset, with no layer base. Width is again
				// shared per pair: buses 4 and 5 both read WidthSv + 2.
				for (ushort bus = 0; bus < MaxOutputChannels; bus++)
				{
					var display = Owner.BusBarMultiInfo.BusDisplayArray[bus];
					Owner.SvMap.TryGetValue((SurfaceDeviceIDs)(NameSv + bus), out nameVar);
					Owner.SvMap.TryGetValue((SurfaceDeviceIDs)(ModeSv + bus), out modeVar);
					Owner.SvMap.TryGetValue((SurfaceDeviceIDs)(WidthSv + bus / 2), out widthVar);
					busnames[bus] = ((StateVarsString)nameVar).Data;
					display.OddBus = bus % 2 != 0;
					display.Control_Mode = (OutputChannelBusModes)((StateVarsSwitch)modeVar).Data;
					display.Width_Mode = (OutputChannelBusWidths)((StateVarsSwitch)widthVar).Data;
					display.Displayed_String_Value = busnames[bus];
				}
				Owner.BusBarMultiInfo.UpDateBusOpacity();

				// User group displays get default mode and width and a 1-based label, so group 0
				// shows "User group 1".
				for (ushort group = 0; group < NumberOfLayerFaders; group++)
				{
					var groupDisplay = Owner.BusBarMultiInfo.UserGroupsDisplayArray[group];
					groupDisplay.Control_Mode = default(OutputChannelBusModes);
					groupDisplay.Width_Mode = default(OutputChannelBusWidths);
					groupDisplay.Displayed_String_Value = "User group " + (group + 1).ToString();
				}
				Owner.BusBarMultiInfo.UpDateUserGroupOpacity();
			}
		}
	}
}
