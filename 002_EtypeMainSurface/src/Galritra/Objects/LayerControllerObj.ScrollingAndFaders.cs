/*
 * Moves the control surface's channel window across input, LCR and output strips, and rebuilds the
 * assignment sets that map faders, encoders and switches to the strips now in view.
 * processInputIndexChange sorts a left-strip index into the input, LCR or output range, sets the
 * layer flags and switch enables, and calls ScrollToNewIpChanel or ScrollToNewOpChanel. Those two
 * methods choose a branch from the follow mode, VCA layer and press-and-hold state. They build the
 * EQ/dynamics, bus and top/bottom sets first and the fader set last, and queue encoder refreshes
 * on the encoder controls' dispatchers. DisableFaders switches faders off and starts
 * FaderDisableTimer; EnableFader and FaderDisableCallback turn them back on and stop that timer.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Galritra.Audio.Controls;
using Galritra.Objects.StateVariablesIds;
using Etype_MainSurface;

namespace Galritra.Objects
{
	public partial class LayerControllerObj : SurfaceObject
	{
		/// <summary>
		/// 255 is the default; ScrollToNewIpChanel overwrites this with the bus bar's selected bus
		/// property when the GEQ is in focus in multi-bus follow.
		/// </summary>
		public int FollowGEQProperty { get; set; } = 255;
		/// <summary>
		/// While this stays 255, ScrollToNewIpChanel in multi-bus follow with a popout open builds
		/// the reverse-follow fader set even if a bus is selected.
		/// </summary>
		public int FollowBusVCAProperty { get; set; } = 255;

		public bool MultiBus_PopoutActive { get; set; }

		/// <summary>
		/// Clears myLayerList whether or not the surface is running, but re-enables every fader and
		/// the channel, GEQ and follow layer switches only when RunningFlag is set. It also stops
		/// FaderDisableTimer, the timer DisableFaders starts.
		/// </summary>
		public void FaderDisableCallback(object sender, System.EventArgs e)
		{
			Logger.Write("FADER LOCKUP >>>>>>>>>>>" + "FaderDisableCallback");
			FaderDisableTimer.Stop();
			myLayerList?.Clear();
			if (RunningFlag)
			{
				for (var index = 0; index < faderArray.Length; index++)
				{
					faderArray[index].Enable = true;
				}
				EnableChannelLayerSwitches(true);
				EnableGEQLayerSwitches(true);
				EnableFollowLayerSwitches(true);
			}
		}


		/// <summary>
		/// Leaves any bus-follow mode so output strips can take the faders. Both modes deactivate
		/// and clear FaderLayerAssignment, turn the follow switch off, set NofollowMode and reset
		/// BUS_PopoutChannel to 255, the value ScrollToNewIpChanel reads as no popout. Multi-bus
		/// follow also zeroes each fader map and clears InputLayerActive and VcaLayerActive.
		/// Follow-outputs mode leaves those flags unchanged.
		/// </summary>
		private void testForBusfollow()
		{
			if (BusFollowMode == FollowModes.FadersFollowMultiBus)
			{
				for (int i = 0; i < faderArray.Length; i++)
				{
					faderArray[i].UpdateMap((byte)0);
				}

				FaderLayerAssignment.DeActivateSet();
				FaderLayerAssignment.ClearSet();
				FaderLayerAssignment.Name = "Multi Bus BusFollow";
				FollowSw.updateSwitchStatus((byte)0);
				BusFollowMode = FollowModes.NofollowMode;
				BUS_PopoutChannel = 255;
				MySurfaceDM.HideMultiBusPopoutgroup();
				MySurfaceDM.DisableMuitlBusPopOutgroup();
				_BUS_PopoutActive = false;
				InputLayerActive = false;
				VcaLayerActive = false;
			}
			else if (BusFollowMode == FollowModes.FaderFollowOutputs)
			{
				FaderLayerAssignment.DeActivateSet();
				FaderLayerAssignment.ClearSet();
				FaderLayerAssignment.Name = "Multi Bus BusFollow";
				FollowSw.updateSwitchStatus((byte)0);
				BusFollowMode = FollowModes.NofollowMode;
				BUS_PopoutChannel = 255;
				_BUS_PopoutActive = false;
				MySurfaceDM.HideBusPopoutgroup();
				MySurfaceDM.DisableBusPopOutgroup();
			}
		}

		/// <summary>
		/// Moves the output window one strip left. Nothing happens when the index is 0 or 3, or
		/// when the surface is not running. The new index goes to ScrollToNewOpChanel with bus 0
		/// and no animation.
		/// </summary>
		public void OutputScrollLeft(ushort layerOffset)
		{
			System.Console.WriteLine(@"Output Scroll Left");
			if (RunningFlag)
			{
				if (CurrentOutputStripIndex != 0)
				{
					if (CurrentOutputStripIndex != 3)
					{
						CurrentOutputStripIndex--;
						ScrollToNewOpChanel(CurrentOutputStripIndex, 0, false, false);
					}
				}
			}
		}

		/// <summary>
		/// Moves the output window one strip right. For example, with MaxOutputChannels of 24 the
		/// step is taken only while the index is 11 or less, so the index stops at 12.
		/// </summary>
		public void OutputScrollRight(ushort layerOffset)
		{
			if (RunningFlag)
			{
				//  ignore upper channels if scrolled to top
				if (CurrentOutputStripIndex <= (MaxOutputChannels - 13))
				{
					//  ignore under permissible Output Index values
					if (CurrentOutputStripIndex >= 0)
					{
						CurrentOutputStripIndex++;
						ScrollToNewOpChanel(CurrentOutputStripIndex, 0, false, false);
					}
				}
			}
		}

		/// <summary>
		/// Setting this also updates the EQ section's follow blanking. Position 3 always gives
		/// (false, false). Any other position gives (true, IsGEQ_Shown) while the multi-bus popout
		/// is active and (false, false) otherwise. No call is made when BusBarMultiInfo is null.
		/// </summary>
		public byte EQIsShown_Position
		{
			get { return m_EQIsShown_Position; }
			set
			{
				m_EQIsShown_Position = value;
				if (m_EQIsShown_Position != 3)
				{
					if (MySurfaceDM.BusBarMultiInfo != null)
					{
						if (MultiBus_PopoutActive)
						{
							if (MySurfaceDM.BusBarMultiInfo.IsGEQ_Shown)
							{
								if (MySurfaceDM.EQSectionDisplay != null)
								{
									MySurfaceDM.EQSectionDisplay.AdjustFollowBlanking(true, true);
								}
							}
							else
							{
								if (MySurfaceDM.EQSectionDisplay != null)
								{
									MySurfaceDM.EQSectionDisplay.AdjustFollowBlanking(true, false);
								}
							}
						}
						else
						{
							if (MySurfaceDM.EQSectionDisplay != null)
							{
								MySurfaceDM.EQSectionDisplay.AdjustFollowBlanking(false, false);
							}
						}
					}
				}
				else
				{
					if (MySurfaceDM.EQSectionDisplay != null)
					{
						MySurfaceDM.EQSectionDisplay.AdjustFollowBlanking(false, false);
					}
				}
			}
		}


		public bool EQIsShown_InputChannels { get; set; }

		public bool EQIsShown_OutputChannels { get; set; }

		public bool DynamicsIsShown_InputChannels { get; set; }
		public bool DynamicsIsShown_OutputChannels { get; set; }


		/// <summary>
		/// Only stores the flag in localMouseDown; this method does nothing else with it.
		/// </summary>
		public void ProcessMouseDownState(bool IsMouseDown)
		{
			localMouseDown = IsMouseDown;
		}

		/// <summary>
		/// The screen offset is added to only one side, chosen by CustomScreenSideIsLeft. Both
		/// sides raise the clamp limits below by the same amount.
		/// </summary>
		public void processInputIndexChange(ushort LeftStripIndex, bool ScreenUpdate = true, bool animation = true)
		{
			int ScreenOffsetLeft = 0;
			int ScreenOffsetRight = 0;
			if (MySurfaceDM.CustomScreenSideIsLeft)
			{
				ScreenOffsetLeft = MySurfaceDM.ScreenOffsett;
			}
			else
			{
				ScreenOffsetRight = MySurfaceDM.ScreenOffsett;
			}
			//  if input channels
			if (LeftStripIndex < MaxInputChannels)
			{
				System.Console.WriteLine(@"processInputIndexChange Input Channel");
				//  cannot do beyond maximum

				if (LeftStripIndex > (MaxInputChannels - NumberOfMultiChannelSlots + ScreenOffsetLeft + ScreenOffsetRight))
				{
					LeftStripIndex = (ushort)(MaxInputChannels - NumberOfMultiChannelSlots + ScreenOffsetLeft + ScreenOffsetRight);
				}
				InputChangelayerTestGEQ();

				EnableFollowLayerSwitches(true);
				EnableGEQLayerSwitches(false);
				clearChannelOpenLeds();
				ScrollToNewIpChanel(LeftStripIndex, CurrentBusIndex, ScreenUpdate, animation);
                // The upper encoders refresh unless input EQ is shown at position 3. The lower
                // encoders refresh unless input dynamics are shown or input EQ is shown at
                // position 0. Both are skipped while the single FX unit is shown. BeginInvoke only
                // queues the refresh on the encoder control's dispatcher.
                if (!EQIsShown_InputChannels || EQIsShown_InputChannels && EQIsShown_Position != 3)
                {
                    if (!MySurfaceDM.SingleFXUnit.IsShown)
                    {
                        MySurfaceDM.UpperEncoderCtrl.Dispatcher.BeginInvoke(new EncoderCtrlObj.UpdateEncoders(MySurfaceDM.UpperEncoderCtrl.FindEncoderMode));
                    }
                }
                if (!DynamicsIsShown_InputChannels && (!EQIsShown_InputChannels || EQIsShown_Position != 0))
                {
                    if (!MySurfaceDM.SingleFXUnit.IsShown)
                    {

                        MySurfaceDM.LowerEncoderCtrl.Dispatcher.BeginInvoke(new EncoderCtrlObj.UpdateEncoders(MySurfaceDM.LowerEncoderCtrl.FindEncoderMode));
                    }
                }
                InputLayerActive = true;
				UpdateScrollSwitches();
				UpdateLayerSwitches();
			}
			// we are in the output channels
			else
			{
				//  starts with LCR
				if ((LeftStripIndex >= MaxInputChannels) & (LeftStripIndex < (MaxInputChannels + MaxMixChannels)))
				{
					EnableFollowLayerSwitches(false);
					EnableGEQLayerSwitches(true);
					EnableChannelLayerSwitches(true);
					clearChannelOpenLeds();
					testForVcaPopupAndClear();
					VcaLayerActive = false;
					InputLayerActive = false;
					System.Console.WriteLine(@"processInputIndexChange LCR");
					ushort CBouIndex = 0;
					if (LeftStripIndex == MaxInputChannels)
					{
						CBouIndex = 0;
					}
					else
						if (LeftStripIndex == (MaxInputChannels + 1))
					{
						CBouIndex = 1;
					}
					else
							if (LeftStripIndex == (MaxInputChannels + 2))
					{
						CBouIndex = 2;
					}
					else
					{
						CBouIndex = 0;
					}
					ScrollToNewOpChanel(CBouIndex, 0, ScreenUpdate, true);
				}
				else
				{
					System.Console.WriteLine(@"processInputIndexChange Output Channel");
					// While the VCA layer is active, an index in the output range is ignored
					// entirely: nothing is clamped, enabled or scrolled.
					if (!VcaLayerActive)
					{
						//  cannot do beyond maximum
						if (LeftStripIndex > (MaxInputChannels + MaxOutputChannels + NumberOfExtraSlots - NumberOfMultiChannelSlots + ScreenOffsetLeft + ScreenOffsetRight + MaxMixChannels))
						{
							LeftStripIndex = (ushort)(MaxInputChannels + MaxOutputChannels + NumberOfExtraSlots - NumberOfMultiChannelSlots + ScreenOffsetLeft + ScreenOffsetRight + MaxMixChannels);
						}
						EnableFollowLayerSwitches(false);
						EnableGEQLayerSwitches(true);
						EnableChannelLayerSwitches(true);
						clearChannelOpenLeds();
						testForVcaPopupAndClear();
						VcaLayerActive = false;
						InputLayerActive = false;
						ScrollToNewOpChanel((ushort)(LeftStripIndex - MaxInputChannels), CurrentBusIndex, ScreenUpdate, true);
					}
				}
			}
		}


		/// <summary>
		/// Rebuilds the top-block layer only when the surface is running, the input layer is active
		/// and RealUpDate is true.
		/// </summary>
		public void updateChannelLayout(bool RealUpDate)
		{
			if ((RunningFlag && InputLayerActive) & RealUpDate)
			{
				this.LayerProcessor(SurfaceLayers.LayerLTopBlk);
			}
		}

		/// <summary>
		/// Together with Endof_VCA_Layout, marks an automated VCA recall in progress. Both calls
		/// are ignored while the surface is not running.
		/// </summary>
		public void Startof_VCA_Layout()
		{
			if (RunningFlag)
			{
				Automated_VCA_RecallActive = true;
			}
		}

		public void Endof_VCA_Layout()
		{
			if (RunningFlag)
			{
				Automated_VCA_RecallActive = false;
			}
		}

		/// <summary>
		/// Acts only when the input layer is active and the follow state variable is on. It turns
		/// the follow state variable off and reruns the LayerVDF layer processor.
		/// </summary>
		public void ClearAllFollowModes()
		{
			if (RunningFlag && InputLayerActive)
			{
				if (FollowSv.Data == Switch_ON)
				{
					FollowSv.Data = Switch_OFF;
					LayerProcessor(SurfaceLayers.LayerVDF);
				}
			}
		}

		/// <summary>
		/// Switches the meters off and disables each fader, then starts FaderDisableTimer.
		/// </summary>
		private void DisableFaders()
		{
			MySurfaceDM.TurnOffMeters();
			for (int i = 0; i < faderArray.Length; i++)
			{
				faderArray[i].Enable = false;
			}
			FaderDisableTimer.Start();
		}

		/// <summary>
		/// Refreshes the scroll and layer switches even when the surface is not running. Faders are
		/// re-enabled only while it runs. Meters, the fader popout group and the timer stop follow
		/// in every case.
		/// </summary>
		private void EnableFader()
		{
			UpdateScrollSwitches();
			UpdateLayerSwitches();
			if (RunningFlag)
			{
				for (int i = 0; i < faderArray.Length; i++)
				{
					faderArray[i].Enable = true;
				}
			}
			MySurfaceDM.TurnOnMeters();
			MySurfaceDM.DisplayFaderPopOutgroup(true);
			FaderDisableTimer.Stop();
		}

		/// <summary>
		/// The Local* fields keep the arguments as passed, before the range check below. The check
		/// resets only values above MaxInputChannels, so MaxInputChannels itself passes. The
		/// branches are tried in order: follow outputs, multi-bus follow, VCA layer, press-and-hold
		/// select, then the default. In each one the EQ/dynamics, bus and top/bottom sets are built
		/// before the fader set.
		/// </summary>
		private void ScrollToNewIpChanel(ushort StartingChannel, ushort StartingBusNumber, bool scrollCall, bool animation)
		{
			LocalStartingChannel = StartingChannel;
			LocalStartingBusNumber = StartingBusNumber;
			LocalscrollCall = scrollCall;

			if (StartingChannel > MaxInputChannels)
			{
				Logger.Write("Invalid ScrollToNewIpChanel Startingchannel");
				StartingChannel = 0;
			}
			// This copy, not the parameter, is captured by the layerMoveToChannel lambdas started
			// as tasks below.
			int NewStartingChannel = StartingChannel;

			ClearSelectedSwitch();
			if (RunningFlag)
			{
				AutoBusFollowMode();

				// FADER follows OUTPUTS - all cases
				if (BusFollowMode == FollowModes.FaderFollowOutputs)
				{
					CurrentStripIndex = StartingChannel;
					ClearSelectedSwitch();
					createAssignmentAndRunInputEqDynamics(StartingChannel);
					createAssignmentAndRunInputBusses(StartingChannel);
					createAssignmentAndRunInputTopBottomSet(StartingChannel, false);
					if (!scrollCall)
					{
						// The window move runs as a task stored in ScrollTaskE, so it does not
						// wait for the scroll to finish; the multi-bus and press-and-hold branches
						// call layerMoveToChannel directly instead.
						MySurfaceDM.ScrollTaskE = Task.Factory.StartNew(() => MySurfaceDM.MyMultiChannelWindow.layerMoveToChannel(NewStartingChannel, true, animation));
					}
					// With no popout (255), the follow set uses BusFollowIndex. Otherwise the
					// popout channel is added to it, so index 4 with popout 2 builds the reverse
					// set for bus 6.
					if (BUS_PopoutChannel == 255)
					{
						createAssFollowBusRunFaderSet(BusFollowIndex, StartingChannel);
						updateSelectSwitches(0, false);
					}
					else
					{
						createAssRevFollowBusRunFaderSet(BusFollowIndex + BUS_PopoutChannel, StartingChannel);
					}
				}
				else if (BusFollowMode == FollowModes.FadersFollowMultiBus)
				{
					CurrentStripIndex = StartingChannel;

					createAssignmentAndRunInputEqDynamics(StartingChannel);
					createAssignmentAndRunInputBusses(StartingChannel);
					createAssignmentAndRunInputTopBottomSet(StartingChannel, false);
					if (!scrollCall)
					{
						MySurfaceDM.MyMultiChannelWindow.layerMoveToChannel(NewStartingChannel, true, animation);
					}
					if (BUS_PopoutChannel == 255)
					{
						CurrentStripIndex = StartingChannel;
						createAssignmentAndRunInputFaderSet(StartingChannel);
						if (!scrollCall)
						{
							MySurfaceDM.MyMultiChannelWindow.layerMoveToChannel(NewStartingChannel, true, animation);
						}
					}
					else
					{
						// With the GEQ in focus, only the follow GEQ frequency and bus properties
						// are copied and no fader set is built. Otherwise the reverse set is built
						// only when FollowBusVCAProperty or the selected bus is 255.
						if (MySurfaceDM.BusBarMultiInfo.GEQ_InFocus)
						{
							FollowGEQFreqProperty = (int)MySurfaceDM.BusBarMultiInfo.firstinthebox;
							FollowGEQProperty = MySurfaceDM.BusBarMultiInfo.SelectedBusProperty;
						}
						else
						{
							if (FollowBusVCAProperty == 255 || MySurfaceDM.Selected_Bus.Data == 255)
							{
								createAssRevFollowBusRunFaderSet(BusFollowIndex + BUS_PopoutChannel, StartingChannel);

								if (!DynamicsIsShown_InputChannels && (!EQIsShown_InputChannels || EQIsShown_Position != 0) && !MySurfaceDM.SingleFXUnit.IsShown)
								{
									MySurfaceDM.LowerEncoderCtrl.Dispatcher.BeginInvoke(new EncoderCtrlObj.UpdateEncoders(MySurfaceDM.LowerEncoderCtrl.FindEncoderMode));
								}
							}
						}
					}
					if ((!EQIsShown_InputChannels || EQIsShown_InputChannels && EQIsShown_Position != 3) && !MySurfaceDM.SingleFXUnit.IsShown)
					{
						MySurfaceDM.UpperEncoderCtrl.Dispatcher.BeginInvoke(new EncoderCtrlObj.UpdateEncoders(MySurfaceDM.UpperEncoderCtrl.FindEncoderMode));
					}
					if (!DynamicsIsShown_InputChannels && (!EQIsShown_InputChannels || EQIsShown_Position != 0) && !MySurfaceDM.SingleFXUnit.IsShown)
					{
						MySurfaceDM.LowerEncoderCtrl.Dispatcher.BeginInvoke(new EncoderCtrlObj.UpdateEncoders(MySurfaceDM.LowerEncoderCtrl.FindEncoderMode));
					}
				}
				else if (VcaLayerActive)
				{
					CurrentStripIndex = StartingChannel;
					createAssignmentAndRunInputEqDynamics(StartingChannel);
					createAssignmentAndRunInputBusses(StartingChannel);
					createAssignmentAndRunInputTopBottomSet(StartingChannel, false);
					if (!scrollCall)
					{
						MySurfaceDM.ScrollTaskE = Task.Factory.StartNew(() => MySurfaceDM.MyMultiChannelWindow.layerMoveToChannel(NewStartingChannel, true, animation));
					}
					// Vca Layer selected overrides fader following
					createAssignmentAndRunVcaFaderSet(false);
				}
				else if (PressandHoldSelectActive)
				{
					// In press-and-hold select the copy-select set is built first. Both encoder
					// rows are refreshed without the EQ, dynamics or FX checks the other branches
					// use.
					DisableFaders();
					CurrentStripIndex = StartingChannel;
					createAssignmentandRunInputCopySelect(StartingChannel);
					createAssignmentAndRunInputEqDynamics(StartingChannel);
					createAssignmentAndRunInputBusses(StartingChannel);
					createAssignmentAndRunInputTopBottomSet(StartingChannel, false);

					MySurfaceDM.LowerEncoderCtrl.Dispatcher.BeginInvoke(new EncoderCtrlObj.UpdateEncoders(MySurfaceDM.LowerEncoderCtrl.FindEncoderMode));
					MySurfaceDM.UpperEncoderCtrl.Dispatcher.BeginInvoke(new EncoderCtrlObj.UpdateEncoders(MySurfaceDM.UpperEncoderCtrl.FindEncoderMode));

					if (!scrollCall)
					{
						MySurfaceDM.MyMultiChannelWindow.layerMoveToChannel(NewStartingChannel, true, animation);
					}
					createAssignmentAndRunInputFaderSet(StartingChannel);
				}
				else
				{
					DisableFaders();
					CurrentStripIndex = StartingChannel;
					createAssignmentAndRunInputEqDynamics(StartingChannel);
					createAssignmentAndRunInputBusses(StartingChannel);
					createAssignmentAndRunInputTopBottomSet(StartingChannel, false);
					if (!scrollCall)
					{
						MySurfaceDM.ScrollTaskE = Task.Factory.StartNew(() => MySurfaceDM.MyMultiChannelWindow.layerMoveToChannel(NewStartingChannel, true, animation));
					}
					if ((!EQIsShown_InputChannels || EQIsShown_InputChannels && EQIsShown_Position != 3) && !MySurfaceDM.SingleFXUnit.IsShown)
					{
						MySurfaceDM.UpperEncoderCtrl.Dispatcher.BeginInvoke(new EncoderCtrlObj.UpdateEncoders(MySurfaceDM.UpperEncoderCtrl.FindEncoderMode));
					}
					if (!DynamicsIsShown_InputChannels && (!EQIsShown_InputChannels || EQIsShown_Position != 0) && !MySurfaceDM.SingleFXUnit.IsShown)
					{
						MySurfaceDM.LowerEncoderCtrl.Dispatcher.BeginInvoke(new EncoderCtrlObj.UpdateEncoders(MySurfaceDM.LowerEncoderCtrl.FindEncoderMode));
					}
					createAssignmentAndRunInputFaderSet(StartingChannel);
				}
				if (MySurfaceDM.CueRippleParameterSelectFlag) SetSelectedLEDsForCueRipple(false);
			}
		}

		/// <summary>
		/// Reads the state variable whose ID is BusNumber plus 124 and casts its switch data to a
		/// bus mode. For example, bus 2 reads ID 126.
		/// </summary>
		private Galritra.Objects.StateVariablesIds.StateVariableIDs.OutputChannelBusModes GetBusMode(int BusNumber)
		{
			var BusModeSv = MySurfaceDM.GetSV((StateVariableIDs.SurfaceDeviceIDs)(ushort)(BusNumber + 124));

			var port =
				(StateVariableIDs.OutputChannelBusModes)((StateVarsSwitch)BusModeSv)
					.Data;

			return port;
		}

		/// <summary>
		/// Does nothing unless audio is running. The dummy set is created once and later cleared,
		/// renamed and refilled. Any exception is written to the console and swallowed, which can
		/// leave the set deactivated.
		/// </summary>
		public void createAssignmentDummyFaderSet()
		{
			if (MySurfaceDM.AudioRunningFlag)
			{
				Console.WriteLine(@"createAssignmentDummyFaderSet <<<");
				try
				{
					if (FaderLayerDummyAssignment == null)
					{
						Console.WriteLine(@"Create Fader Assignment" + @" createAssignmentDummyFaderSet");
						FaderLayerDummyAssignment = new AssignmentSet("createAssignmentDummyFaderSet", MySurfaceDM);
					}
					else
					{
						FaderLayerDummyAssignment.DeActivateSet();
						FaderLayerDummyAssignment.ClearSet();
						FaderLayerDummyAssignment.Name = "createAssignmentDummyFaderSet";
						Console.WriteLine(@"ReCreate Fader" + @" createAssignmentDummyFaderSet");
					}
					createAssignmentDummyFaderSetExtracted();
					FaderLayerDummyAssignment.ActivateSet();
				}
				catch (Exception ex)
				{
					Console.WriteLine(ex.StackTrace);
				}

				Console.WriteLine(@"createAssignmentDummyFaderSet >>>");
			}
		}

		/// <summary>
		/// Builds the fader set for a bus under FaderLayerAssignmentMutex and returns after logging
		/// if the mutex is not acquired within five seconds. lockTaken lets the catch release the
		/// mutex only if it is held. Exceptions are logged and not rethrown.
		/// </summary>
		public void createAssRevFollowBusRunFaderSet(int BusNumber, int StartingChannelNumber)
		{
			bool lockTaken = false;
			try
			{
				if (MySurfaceDM.AudioRunningFlag)
				{
					Console.WriteLine(@"createAssRevFollowBusRunFaderSet <<<");
					if (!FaderLayerAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
					{
						Logger.Write($@"createAssRevFollowBusRunFaderSet Mutex timed out.");
						return;
					}
					lockTaken = true;
					var OutputMappingObj = ((MainSurfaceDm)Parent).O_O_MappingObj;
					var ChannelMappingObj = ((MainSurfaceDm)Parent).I_O_MappingObj;
					if (FaderLayerAssignment == null)
					{
						Console.WriteLine(@"Create Fader Assignment Rev Bus {0} Assignments for Start Channel {1}", BusNumber, StartingChannelNumber);
						FaderLayerAssignment = new AssignmentSet(@"Fader Layer Assignments", MySurfaceDM);
					}
					else
					{
						FaderLayerAssignment.DeActivateSet();
						FaderLayerAssignment.ClearSet();
						FaderLayerAssignment.Name = "Multi Bus BusFollow";
						Console.WriteLine(@"ReCreate Fader Assignment Rev Bus {0} Assignments for Start Channel {1}", BusNumber, StartingChannelNumber);
					}

					// One byte per layer fader: 0 when the mapped channel is an input and 255
					// otherwise. For example, with StartingChannelNumber 8, slot 0 checks channel
					// 8 and slot 3 checks channel 11.
					byte[] ChannelMap = new byte[NumberOfLayerFaders];

					for (int ChanMapIndex = 0; ChanMapIndex < ChannelMap.Length; ChanMapIndex++)
					{
						if (ChannelMappingObj.getMappedInputChannelFlag((ushort)(ChanMapIndex + StartingChannelNumber)) == ChannelModeTypeFlags.Input)
						{
							ChannelMap[ChanMapIndex] = 0;
						}
						else
						{
							ChannelMap[ChanMapIndex] = 255;
						}
					}

					// Invoke waits until the bus bar's dispatcher has applied the pan status, and
					// the mutex is still held during that wait.
					MySurfaceDM.BusBarMultiInfo.Dispatcher.Invoke(new Action(() => MySurfaceDM.BusBarMultiInfo.UpDatePanStatus(ChannelMap)));

					createAssRevFollowBusRunFaderSetExtracted(BusNumber, StartingChannelNumber, OutputMappingObj, ChannelMappingObj);

					// Faders are disabled before the new set is activated, and FaderDisableTimer
					// starts.
					DisableFaders();

					FaderLayerAssignment.ActivateSet();
					FaderLayerAssignmentMutex.ReleaseMutex();
					lockTaken = false;
					Console.WriteLine(@"createAssRevFollowBusRunFaderSet >>>");
				}
			}
			catch (Exception ex)
			{
				Logger.Write($@"createAssRevFollowBusRunFaderSet {ex.StackTrace}");
				if (lockTaken)
				{
					FaderLayerAssignmentMutex.ReleaseMutex();
				}
			}
		}

		/// <summary>
		/// Output indices above the combined output, extra-slot and mix count are logged and reset
		/// to 0. testForBusfollow runs before the VCA check, so leaving multi-bus follow also
		/// clears VcaLayerActive and sends control to the non-VCA branch.
		/// </summary>
		private void ScrollToNewOpChanel(ushort StartingChannel, ushort StartingBusNumber, bool scrollCall, bool animation)
		{
			if (StartingChannel > (MaxOutputChannels + NumberOfExtraSlots + MaxMixChannels))
			{
				Logger.Write("Invalid ScrollToNewOpChanel Startingchannel");
				StartingChannel = 0;
			}
			ClearSelectedSwitch();
			if (RunningFlag)
			{
				testForBusfollow();
				if (VcaLayerActive)
				{
					if (!scrollCall)
					{
						// In the VCA branch the window move is queued through MoveToChannel on the
						// window's dispatcher instead of being started as a task.
						MySurfaceDM.MyMultiChannelWindow.Dispatcher.BeginInvoke(
							new MultiChannelView.UpdateScreenStatus(MySurfaceDM.MyMultiChannelWindow.MoveToChannel),
							StartingChannel, false, animation);
					}
					createAssignmentAndRunVcaFaderSet(false);
					if ((!EQIsShown_OutputChannels || EQIsShown_OutputChannels && EQIsShown_Position != 3) && !MySurfaceDM.SingleFXUnit.IsShown)
					{
						MySurfaceDM.UpperEncoderCtrl.Dispatcher.BeginInvoke(new EncoderCtrlObj.UpdateEncoders(MySurfaceDM.UpperEncoderCtrl.FindEncoderMode));
					}

					if ((!DynamicsIsShown_OutputChannels || EQIsShown_OutputChannels && EQIsShown_Position != 0) && !MySurfaceDM.SingleFXUnit.IsShown)
					{
						MySurfaceDM.LowerEncoderCtrl.Dispatcher.BeginInvoke(new EncoderCtrlObj.UpdateEncoders(MySurfaceDM.LowerEncoderCtrl.FindEncoderMode));
					}
				}
				else
				{
					DisableFaders();
					// The shared strip index counts inputs first, so with 48 inputs output strip 5
					// becomes strip 53.
					CurrentOutputStripIndex = StartingChannel;
					CurrentStripIndex = (ushort)(StartingChannel + MaxInputChannels);
					if (PressandHoldSelectActive)
					{
						createAssignmentandRunOutputCopySelect(StartingChannel);
					}
					createAssignmentAndRunOutputEqDynamics(StartingChannel);
					createAssignmentAndRunOutputBusses(StartingChannel);
					createAssignmentAndRunOutputTopBottomSet(StartingChannel);

					if ((!EQIsShown_OutputChannels || EQIsShown_OutputChannels && EQIsShown_Position != 3) && !MySurfaceDM.SingleFXUnit.IsShown)
					{
						MySurfaceDM.UpperEncoderCtrl.Dispatcher.BeginInvoke(new EncoderCtrlObj.UpdateEncoders(MySurfaceDM.UpperEncoderCtrl.FindEncoderMode));
					}
					if (!DynamicsIsShown_OutputChannels && (!EQIsShown_OutputChannels || EQIsShown_Position != 0) && !MySurfaceDM.SingleFXUnit.IsShown)
					{
						MySurfaceDM.LowerEncoderCtrl.Dispatcher.BeginInvoke(new EncoderCtrlObj.UpdateEncoders(MySurfaceDM.LowerEncoderCtrl.FindEncoderMode));
					}
					if (!scrollCall)
					{
						Task.Factory.StartNew(() => MySurfaceDM.MyMultiChannelWindow.layerMoveToChannel(StartingChannel, false, animation));
					}
					// While the GEQ layer is active, the dummy fader set is built in place of the
					// output fader set.
					if (GEQLayerActive)
					{
						createAssignmentDummyFaderSet();
					}
					else
					{
						createAssignmentAndRunOutputFaderSet(StartingChannel);
					}
				}
				if (MySurfaceDM.CueRippleParameterSelectFlag) SetSelectedLEDsForCueRipple(false);
			}
		}

		/// <summary>
		/// Returns the status of the select switch at the given index.
		/// </summary>
		public int Check_Select(int select)
		{
			var rtn = SelectSwitchArray[select].getSwitchStatus();
			return rtn;
		}

		/// <summary>
		/// Looks up the layer-control state variable by ID and notifies its subscriber.
		/// </summary>
		private void CopyActivateFunction(ushort SvID)
		{
			StateVars sv;
			SvMap.TryGetValue((StateVariableIDs.LayerCtlSvIds)SvID, out sv);
			sv.NotifySubscriber();
		}

		/// <summary>
		/// When the state variable is a block with at least two data bytes, its second byte becomes
		/// SelectedIndex before subscribers are notified.
		/// </summary>
		private void CueRippleActivateFunction(ushort SvID)
		{
			StateVars sv;
			SvMap.TryGetValue((StateVariableIDs.LayerCtlSvIds)SvID, out sv);

			var block = sv as StateVarsBlock;
			if (block?.Data != null && block.Data.Length >= 2)
				SelectedIndex = block.Data[1];

			sv.NotifySubscriber();
		}

		/// <summary>
		/// Same lookup-and-notify path as CopyActivateFunction, with no data read.
		/// </summary>
		private void SafeActivateFunction(ushort SvID)
		{
			StateVars sv;
			SvMap.TryGetValue((StateVariableIDs.LayerCtlSvIds)SvID, out sv);
			sv.NotifySubscriber();
		}
	}
}
