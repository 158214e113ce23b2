/*
 * Handles change notifications for the main surface's state variables. Each *_Function handler
 * takes the changed ID, reads the matching state variable, either through a dedicated field or
 * through SvMap, and reacts: it relabels buttons and bus names through their dispatchers, rebuilds
 * the input mapping and switches the LayerController layer, sends brightness packets over the
 * surface USB channels, or closes setup windows. The remaining helpers turn channel and bus
 * indexes into state-variable IDs by fixed offsets, then read the stored modes and widths or write
 * and publish new ones. SvMap, WindObjMap, BusNamesArr, I_O_MappingObj and LayerController are
 * shared with the rest of the partial class.
 */
using MelriRa.GUIControls;
using CDC_Globals;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using Galritra;
using Galritra.Objects;
using StateVariablesIds = Galritra.Objects.StateVariablesIds;
using System.Collections.Concurrent;

namespace Etype_MainSurface
{
	public partial class MainSurfaceDm : SurfaceDevice, INotifyPropertyChanged
	{
		/// <summary>
		/// Does nothing unless AudioRunningFlag is set. When the source value is INT_NotSubscribed
		/// or 0, the copy button gets its default two-line label.
		/// </summary>
		public void MultiBusCopySourceName_Function(StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs SvID)
		{
			if (AudioRunningFlag)
			{
				Console.WriteLine("MultiBusCopySourceName_Function");
				// BeginInvoke queues the lambda and returns at once, so
				// MultiBusCopySourceName.Data is read when the lambda runs on the UI thread, not
				// when the notification arrives.
				Dispatcher.BeginInvoke(new Action(() =>
				 {
					 if (MultiBusCopySourceName.Data == INT_NotSubscribed)
					 {
						 BusBarMultiInfo.CopyFromBus_btn.Content = "Copy from\n     Bus";
					 }
					 else if (MultiBusCopySourceName.Data == 0)
					 {
						 BusBarMultiInfo.CopyFromBus_btn.Content = "Copy from\n     Bus";
					 }
					 else
					 {
						 string BusNo = string.Format(" {0}", MultiBusCopySourceName.Data);
					 }
				 })
				);
			}
		}

		/// <summary>
		/// Sets the paste button label from the destination value: INT_NotSubscribed gives "Paste",
		/// 0 gives Main Mix, and any other value is looked up as a bus name.
		/// </summary>
		public void MultiBusCopyDestName_Function(StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs SvID)
		{
			if (AudioRunningFlag)
			{
				Dispatcher.BeginInvoke(new Action(() =>
				{
					if (MultiBusCopyDestName.Data == INT_NotSubscribed)
					{
						// bus not selected on collapsed surface
						BusBarMultiInfo.Paste_btn.Content = "Paste";
					}
					else if (MultiBusCopyDestName.Data == 0)
					{
						BusBarMultiInfo.Paste_btn.Content = "  Paste\nMain Mix";
					}
					else
					{
						StateVarsString svs = null;
						// Destinations start at 1 and MapIndexName keys start at 0, so destination
						// 3 reads key 2; on a miss svs stays null and the button keeps its
						// previous text.
						MapIndexName.TryGetValue(MultiBusCopyDestName.Data - 1, out svs);
						if (svs != null)
						{
							BusBarMultiInfo.Paste_btn.Content = " Paste\n" + svs.Data;
						}
					}
			     }));

			}
		}

		/// <summary>
		/// Rebuilds InputMapping and then picks a layer. Only collapsed mode with a bus selected
		/// (Selected_Bus.Data != 255) copies the routed layout. Every other case restores the
		/// custom layout when the custom layer switch is ON, and the default layout otherwise. The
		/// routed data is read before the AudioRunningFlag check.
		/// </summary>
		public void Selected_Bus_Routed_Function(StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs SvID)
		{
			Console.WriteLine("Selected_Bus_Routed_Function");
			var data = Selected_Bus_Routed.Data;

			if (AudioRunningFlag)
			{
				if (CollapsedBusMode)
				{
					if (Selected_Bus.Data != 255)
					{
						// Each layout array must hold at least MaxInputChannels entries, or this
						// indexing throws.
						for (int loop = 0; loop < MaxInputChannels; loop++)
						{
							I_O_MappingObj.InputMapping[loop] = data[loop];
						}
					}
					else
					{
						//restore full layer mode.
						if (CustomLayerSwitchtSv.Data == Switch_ON)
						{
							data = CustomInputChannelLayoutSv.Data;
						}
						else
						{
							data = DefaultInputChannelLayoutSv.Data;
						}
						for (int loop = 0; loop < MaxInputChannels; loop++)
						{
							I_O_MappingObj.InputMapping[loop] = data[loop];
						}
					}
				}
				else
				{
					//restore full layer mode.
					if (CustomLayerSwitchtSv.Data == Switch_ON)
					{
						data = CustomInputChannelLayoutSv.Data;
					}
					else
					{
						data = DefaultInputChannelLayoutSv.Data;
					}
					for (int loop = 0; loop < MaxInputChannels; loop++)
					{
						I_O_MappingObj.InputMapping[loop] = data[loop];
					}
				}
				// The maps are regenerated only after all MaxInputChannels entries are written,
				// and channel modes are processed after that, so both see the new mapping.
				I_O_MappingObj.regenerateMaps();
				processAllChannelModes(false, false, true);

				// A FollowBusVCA value other than 0xff with a selected bus goes to the VCA layer,
				// and the current value is written back first. Otherwise a selected bus goes to
				// the bus compressor layer when the GEQ has focus, or to a send layer; no selected
				// bus goes to the bus send layer.
				int FollowBusVCAMode = LayerController.FollowBusVCAProperty;
				if (((FollowBusVCAMode != 0xff)) && (Selected_Bus.Data != 0xff))
				{
					LayerController.FollowBusVCAProperty = FollowBusVCAMode;
					LayerController.InputChangelayer((int)LayerControllerObj.Layers.LayerControllerLayerNo.VCA_LAYER, false);
				}
				else
				{
					if (Selected_Bus.Data != 0xff)
					{
						if (BusBarMultiInfo.GEQ_InFocus)
						{
							LayerController.InputChangelayer((int)LayerControllerObj.Layers.LayerControllerLayerNo.BUS_COMP_LAYER, false);
						}
						else
						{
							// This test reads CollapsedBusMode from MyDeviceManager, whereas the
							// mapping branch above used this instance's own flag.
							if (((MainSurfaceDm)MyDeviceManager).CollapsedBusMode)
							{
								// CurrentStripIndex is set to 0 before the layer change, so the
								// collapsed bus send layer is entered at strip 0.
								LayerController.CurrentStripIndex = 0;
								LayerController.InputChangelayer((int)LayerControllerObj.Layers.LayerControllerLayerNo.COLLAPSED_BUS_SEND_LAYER, false);
							}
							else
							{
								LayerController.InputChangelayer((int)LayerControllerObj.Layers.LayerControllerLayerNo.BUS_SEND_LAYER, false);
							}
						}
					}
					else
					{
						//bus select deselected		
						LayerController.InputChangelayer((int)LayerControllerObj.Layers.LayerControllerLayerNo.BUS_SEND_LAYER, false);
					}
				}
			}
		}

		public void Selected_Bus_Function(StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs SvID)
		{
			Console.WriteLine("Selected_Bus_Function");
		}



		/// <summary>
		/// Stores the changed bus or mix name in BusNamesArr, then asks that bus's on-screen
		/// control to redraw its name.
		/// </summary>
		public void ProcessBusName_Function(StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs SvID)
		{
			StateVars sv;

			SvMap.TryGetValue(SvID, out sv);

			// BusNamesArr runs as the output strips do: the mixes (from BusLMix_LeftBusName), then
			// the buses, whose names the same strips take from MapIndexName (from BusA_LeftBusName).
			int bus = SvID - StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs.BusA_LeftBusName;
			// Worked example: an ID of BusA_LeftBusName + 2 gives bus = 2 and fills slot
			// MaxMixChannels + 2. An ID of BusLMix_LeftBusName + 1 gives mix = 1 and fills slot 1.
			// The bus test is applied first.
			int mix = SvID - StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs.BusLMix_LeftBusName;
			if (bus < BaseObject.MaxOutputChannels)
				BusNamesArr[BaseObject.MaxMixChannels + bus] = ((StateVarsString)sv).Data;
			else if (mix >= 0 && mix < BaseObject.MaxMixChannels)
				BusNamesArr[mix] = ((StateVarsString)sv).Data;

			//now find the item in the surface.
			object obj1;
			// WindObjMap must hold a BusControlSmall under the same ID. A missing entry leaves
			// obj1 null, and the dispatcher call then throws.
			WindObjMap.TryGetValue(SvID, out obj1);
			var BusCtrlClass1 = (BusControlSmall)obj1;

			BusCtrlClass1.Dispatcher.BeginInvoke(
				new UpdateSingleBusStatus(UpdateSingleBusControlName),
				new object[]
				{
					SvID
				}
			);
		}

		/// <summary>
		/// GetSV returns null for an unknown ID, so the cast and .Data read need the ID to be
		/// registered.
		/// </summary>
		public void MetersBrightness_Function(StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs SvID)
		{
			SetMetersBrightness(((StateVarsPercentage)GetSV(SvID)).Data);
		}

		#region .Work Functions.

		/// <summary>
		/// Logs a missing ID and returns null instead of throwing, so each caller decides how to
		/// handle the miss.
		/// </summary>
		public virtual StateVars GetSV(StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs svID)
		{
			StateVars sv = null;
			if (!SvMap.TryGetValue(svID, out sv))
			{
				Logger.Write(string.Format("SV NOT FOUND: {0}", svID));
			}
			return sv;
		}

		/// <summary>
		/// Turns a percentage into an inverted count on a 0–679 scale and sends it as a 5-byte
		/// packet with target byte 1. Console types not listed in the switch send nothing. Any
		/// exception is logged and the stack dumped, so the caller never sees it.
		/// </summary>
		public static void SetMetersBrightness(float brightnessPercent)
		{
			Logger.Write(string.Format("SetMeterBrightness: {0}%", brightnessPercent));
			try
			{
				// The count is clamped to 1..678. 100% gives 0, which becomes 1; 0% gives 679,
				// which becomes 678. 50% gives 679 - 339 = 340. At 110% the product is 746, and
				// 679 - 746 wraps to 65469 as a ushort, which the clamp turns into 678.
				ushort outVal = (ushort)(679 - (ushort)((brightnessPercent * 679) / 100));
				if (outVal >= 679)
				{
					outVal = 678;
				}
				if (outVal == 0)
				{
					outVal = 1;
				}
				byte[] d = new byte[5];
				d[0] = 0x42;   //cmd
				d[1] = 0x05;   //len
				// The value goes high byte first, so 340 (0x0154) is sent as 0x01 then 0x54.
				d[2] = (byte)((outVal & 0xFF00) >> 8);
				d[3] = (byte)(outVal & 0x00FF);
				d[4] = 1;   //meters

				// USB write function is found on the second touch screen
				switch (BaseObject.CDC_Consoletype)
				{
					// The first argument picks a USB channel on LargeScreenSurface. Each console
					// type writes the same packet to its own fixed set of channels.
					case BaseObject.eCDC_ConsoleType.CDC32R_2PC:
						MainWindow.LargeScreenSurface.CallUsbWriteFunction(0, d);
						MainWindow.LargeScreenSurface.CallUsbWriteFunction(1, d);
						break;
					case BaseObject.eCDC_ConsoleType.CDC64R_1PC:
					case BaseObject.eCDC_ConsoleType.CDC64R_2PC:
						MainWindow.LargeScreenSurface.CallUsbWriteFunction(0, d);
						MainWindow.LargeScreenSurface.CallUsbWriteFunction(1, d);
						MainWindow.LargeScreenSurface.CallUsbWriteFunction(2, d);
						MainWindow.LargeScreenSurface.CallUsbWriteFunction(3, d);
						break;
					case BaseObject.eCDC_ConsoleType.CDC8_12_1PC:
					case BaseObject.eCDC_ConsoleType.CDC8_16_1PC:
						MainWindow.LargeScreenSurface.CallUsbWriteFunction(0, d);
						MainWindow.LargeScreenSurface.CallUsbWriteFunction(1, d);
						MainWindow.LargeScreenSurface.CallUsbWriteFunction(2, d);
						// The 8-channel console types write channel 3 only on the left-hand
						// surface.
						if (MainWindow.LargeScreenSurface.IsThistheLefthandSurface)
						{
							MainWindow.LargeScreenSurface.CallUsbWriteFunction(3, d);
						}
						break;
					case BaseObject.eCDC_ConsoleType.CDC16R_1PC:
						MainWindow.LargeScreenSurface.CallUsbWriteFunction(0, d);
						MainWindow.LargeScreenSurface.CallUsbWriteFunction(1, d);
						MainWindow.LargeScreenSurface.CallUsbWriteFunction(2, d);
						MainWindow.LargeScreenSurface.CallUsbWriteFunction(3, d);
						break;
				}

			}
			catch (Exception _Ex)
			{
				Logger.Write(_Ex);
				BaseObject.dumpStack();
			}
		}

		/// <summary>
		/// Computes and clamps the value exactly as SetMetersBrightness does, but sets target byte
		/// 2 instead of 1.
		/// </summary>
		public static void SetSurfaceBrightness(float brightnessPercent)
		{
			Logger.Write(string.Format("SetSurfaceBrightness: {0}%", brightnessPercent));
			try
			{
				ushort outVal = (ushort)(679 - (ushort)((brightnessPercent * 679) / 100));
				if (outVal >= 679)
				{
					outVal = 678;
				}
				if (outVal == 0)
				{
					outVal = 1;
				}
				byte[] d = new byte[5];
				d[0] = 0x42;   //cmd
				d[1] = 0x05;   //len
				d[2] = (byte)((outVal & 0xFF00) >> 8);
				d[3] = (byte)(outVal & 0x00FF);
				d[4] = 2;   //screen
				// USB write function is found on the second touch screen

				switch (BaseObject.CDC_Consoletype)
				{
					case BaseObject.eCDC_ConsoleType.CDC32R_2PC:
						MainWindow.LargeScreenSurface.CallUsbWriteFunction(0, d);
						MainWindow.LargeScreenSurface.CallUsbWriteFunction(1, d);
						// This is the only difference from the meter routing: CDC32R_2PC writes
						// channels 0, 1, 6 and 7 here, not 0 and 1.
						MainWindow.LargeScreenSurface.CallUsbWriteFunction(6, d);
						MainWindow.LargeScreenSurface.CallUsbWriteFunction(7, d);
						break;
					case BaseObject.eCDC_ConsoleType.CDC64R_1PC:
					case BaseObject.eCDC_ConsoleType.CDC64R_2PC:
						MainWindow.LargeScreenSurface.CallUsbWriteFunction(0, d);
						MainWindow.LargeScreenSurface.CallUsbWriteFunction(1, d);
						MainWindow.LargeScreenSurface.CallUsbWriteFunction(2, d);
						MainWindow.LargeScreenSurface.CallUsbWriteFunction(3, d);
						break;
					case BaseObject.eCDC_ConsoleType.CDC8_12_1PC:
					case BaseObject.eCDC_ConsoleType.CDC8_16_1PC:
						MainWindow.LargeScreenSurface.CallUsbWriteFunction(0, d);
						MainWindow.LargeScreenSurface.CallUsbWriteFunction(1, d);
						MainWindow.LargeScreenSurface.CallUsbWriteFunction(2, d);
						if (MainWindow.LargeScreenSurface.IsThistheLefthandSurface)
						{
							MainWindow.LargeScreenSurface.CallUsbWriteFunction(3, d);
						}
						break;
					case BaseObject.eCDC_ConsoleType.CDC16R_1PC:
						MainWindow.LargeScreenSurface.CallUsbWriteFunction(0, d);
						MainWindow.LargeScreenSurface.CallUsbWriteFunction(1, d);
						MainWindow.LargeScreenSurface.CallUsbWriteFunction(2, d);
						MainWindow.LargeScreenSurface.CallUsbWriteFunction(3, d);
						break;
				}
			}
			catch (Exception _Ex)
			{
				Logger.Write(_Ex);
				BaseObject.dumpStack();
			}
		}

		public void Overloads_Function(StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs SvID)
		{
			// Snapshots the overload flags into OverloadDataCopy from index 0. CopyTo throws if
			// the copy is shorter than the source.
			OverloadsSv.Data.CopyTo(OverloadDataCopy, 0); // so that we can check which overlaods have occurred.
		}

		public void Rack1Present_Function(StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs SvID)
		{
			// Acts only when the rack type changes, so repeated notifications with the same value
			// do nothing. An unlisted type logs nothing but is still stored.
			if (((int)Rack1Present) != Rack1PresentSv.Data)
			{
				switch ((BaseObject.eMegCommsRackTypes)Rack1PresentSv.Data)
				{
					case BaseObject.eMegCommsRackTypes.RACK_CDC_32r:
						Console.WriteLine("Rack 1 CDC 32x16");
						break;
					case BaseObject.eMegCommsRackTypes.RACK_CDC_MADI:
						Console.WriteLine("Rack 1 CDC MADI");
						break;
					case BaseObject.eMegCommsRackTypes.RACK_CDC_64x48:
						Console.WriteLine("Rack 1 CDC 64x48");
						break;
					case BaseObject.eMegCommsRackTypes.RACK_CDC_AES:
						Console.WriteLine("Rack 1 CDC AES");
						break;
					case BaseObject.eMegCommsRackTypes.RACK_CDC_DANTE:
						Console.WriteLine("Rack 1 CDC Dante");
						break;
					case BaseObject.eMegCommsRackTypes.RACK_NOT_PRESENT:
						Console.WriteLine("Rack 1 NOT Present");
						break;
				}
				Rack1Present = (BaseObject.eMegCommsRackTypes)Rack1PresentSv.Data;
			}
		}
		/// <summary>
		/// Opens the CDC info key under the current user and returns true only for the three
		/// sidecar console-type strings. A missing key or value gives false.
		/// </summary>
		public bool SideCar()
		{
			bool sidecar = false;
			RegistryKey rk;
			if ((rk = Registry.CurrentUser.OpenSubKey(CDC_Globals.CDC_Strings.STR_CDC_InfoKey, true)) != null)
			{
				string buffer = (string)rk.GetValue("CDC8_ConsoleType");
				if (buffer != null)
				{
					if (buffer == "CDC8-16 1PC Sidecar A")
					{
						sidecar = true;
					}
					else if (buffer == "CDC8-16 1PC Sidecar B")
					{
						sidecar = true;
					}
					else if (buffer == "CDC8-16 1PC Sidecar DEMO")
					{
						sidecar = true;
					}
				}
				// Close the key so that the outside world
				// can access it
				rk.Close();
			}
			return sidecar;
		}
		/// <summary>
		/// Closes setup windows to match the selected top display, but only on the left-hand,
		/// non-sidecar surface. MIXER keeps the VCA window, DIRECTOR keeps the buses window, and
		/// ENGINEER keeps the channels window. MEDIA, RECORDING, BROADCAST, VISION and FOH close
		/// all three, and any other value closes none.
		/// </summary>
		public void WndTopDisplay_Function(StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs SvID)
		{
			bool sidecar = false;
			// The registry is read again on every notification.
			sidecar = SideCar();

			if (sidecar == true)
			{
				return;
			}

			if (IsThistheLefthandSurface == false)
			{
				return;
			}

			StateVars svs;
			SvMap.TryGetValue(SvID, out svs);
			int val = ((StateVarsSwitch)svs).Data;
			if (val == (ushort)EcoIndependentWindows.Windows.MIXER)
			{
				// Invoke is synchronous, so each close finishes on its window's thread before the
				// next one starts.
				busesSetupWndMain.Dispatcher.Invoke((Action)(() =>
				{
					busesSetupWndMain.CloseBusesSettingsWnd();
					
				}));
				channelsSetupWndMain.Dispatcher.Invoke((Action)(() =>
				{
					channelsSetupWndMain.CloseChannelSettingsWnd();
				}));
			}
			if (val == (ushort)EcoIndependentWindows.Windows.MEDIA)
			{
				busesSetupWndMain.Dispatcher.Invoke((Action)(() =>
				{
					busesSetupWndMain.CloseBusesSettingsWnd();
				}));
				vcaSetupWndMain.Dispatcher.Invoke((Action)(() =>
				{
					vcaSetupWndMain.Close_VCA_MUTE_Window();
				}));
				channelsSetupWndMain.Dispatcher.Invoke((Action)(() =>
				{
					channelsSetupWndMain.CloseChannelSettingsWnd();
				}));
			}
			if (val == (ushort)EcoIndependentWindows.Windows.DIRECTOR)
			{
				vcaSetupWndMain.Dispatcher.Invoke((Action)(() =>
				{
					vcaSetupWndMain.Close_VCA_MUTE_Window();
				}));
				channelsSetupWndMain.Dispatcher.Invoke((Action)(() =>
				{
					channelsSetupWndMain.CloseChannelSettingsWnd();
				}));
			}
			if (val == (ushort)EcoIndependentWindows.Windows.ENGINEER)
			{
				busesSetupWndMain.Dispatcher.Invoke((Action)(() =>
				{
					busesSetupWndMain.CloseBusesSettingsWnd();
				}));
				vcaSetupWndMain.Dispatcher.Invoke((Action)(() =>
				{
					vcaSetupWndMain.Close_VCA_MUTE_Window();
				}));
			}
			if (val == (ushort)EcoIndependentWindows.Windows.RECORDING)
			{
				busesSetupWndMain.Dispatcher.Invoke((Action)(() =>
				{
					busesSetupWndMain.CloseBusesSettingsWnd();
				}));
				vcaSetupWndMain.Dispatcher.Invoke((Action)(() =>
				{
					vcaSetupWndMain.Close_VCA_MUTE_Window();
				}));
				channelsSetupWndMain.Dispatcher.Invoke((Action)(() =>
				{
					channelsSetupWndMain.CloseChannelSettingsWnd();
				}));
			}
			if (val == (ushort)EcoIndependentWindows.Windows.BROADCAST)
			{
				busesSetupWndMain.Dispatcher.Invoke((Action)(() =>
				{
					busesSetupWndMain.CloseBusesSettingsWnd();
				}));
				vcaSetupWndMain.Dispatcher.Invoke((Action)(() =>
				{
					vcaSetupWndMain.Close_VCA_MUTE_Window();
				}));
				channelsSetupWndMain.Dispatcher.Invoke((Action)(() =>
				{
					channelsSetupWndMain.CloseChannelSettingsWnd();
				}));
			}
			if (val == (ushort)EcoIndependentWindows.Windows.VISION)
			{
				busesSetupWndMain.Dispatcher.Invoke((Action)(() =>
				{
					busesSetupWndMain.CloseBusesSettingsWnd();
				}));
				vcaSetupWndMain.Dispatcher.Invoke((Action)(() =>
				{
					vcaSetupWndMain.Close_VCA_MUTE_Window();
				}));
				channelsSetupWndMain.Dispatcher.Invoke((Action)(() =>
				{
					channelsSetupWndMain.CloseChannelSettingsWnd();
				}));
			}
			if (val == (ushort)EcoIndependentWindows.Windows.FOH)
			{
				busesSetupWndMain.Dispatcher.Invoke((Action)(() =>
				{
					busesSetupWndMain.CloseBusesSettingsWnd();
				}));
				vcaSetupWndMain.Dispatcher.Invoke((Action)(() =>
				{
					vcaSetupWndMain.Close_VCA_MUTE_Window();
				}));
				channelsSetupWndMain.Dispatcher.Invoke((Action)(() =>
				{
					channelsSetupWndMain.CloseChannelSettingsWnd();
				}));
			}
		}


		
		#endregion

		// window notification functions for the new architecture
		public bool CueRippleParameterSelectFlag
		{
			get { return _CueRippleParameterSelectFlag; }
			// The setter is private; CueRippleParameterSelect_Function is what sets it.
			private set
			{
				// The change is measured against the old value before it is overwritten. Only a
				// true-to-false change closes the window, and only if it is visible and marked
				// shown.
				bool toggled = (value != _CueRippleParameterSelectFlag);
				_CueRippleParameterSelectFlag = value;
				if (CueRippleParamsWnd != null)
				{
					if (toggled)
					{
						if ((_CueRippleParameterSelectFlag == false))
						{
							Dispatcher.Invoke(new Action(() =>
							{
								// window calls selectDeactive method on release of YES button
								if (CueRippleParamsWnd.Visibility == Visibility.Visible)
								{
									if (CueRippleParamsWnd.IsShown)
									{
										MyMultiChannelWindow.MoveOutOfViewWindows();
										MainWindow.LargeScreenSurface.LayerController.SelectModeDeactivation(true);

										CueRippleParamsWnd.IsShown = false;
									}
								}
							}));
						}
					}
					// These two resets run on every set while CueRippleParamsWnd exists, even when
					// the value is unchanged.
					LayerController.ClearSelectedSwitch();
					MainWindow.LargeScreenSurface.LayerController.PressandHoldSelectActive = false;
				}
			}
		}

		private void CueRippleParameterSelect_Function(StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs SvID)
		{
			StateVars sv;
			SvMap.TryGetValue(SvID, out sv);
			// Any switch value above 0 counts as selected. The reset below runs after the setter,
			// and only when a LayerController exists.
			CueRippleParameterSelectFlag = (((StateVarsSwitch)sv).Data > 0) ? true : false;
			LayerController?.CueRippleResetData();
		}
		public void Rack2Present_Function(StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs SvID)
		{
			// Mirrors Rack1Present_Function for the second rack: it logs and stores the type only
			// when it differs from Rack2Present.
			if (((int)Rack2Present) != Rack2PresentSv.Data)
			{
				switch ((BaseObject.eMegCommsRackTypes)Rack2PresentSv.Data)
				{
					case BaseObject.eMegCommsRackTypes.RACK_CDC_32r:
						Console.WriteLine("Rack 2 CDC 32x16");
						break;
					case BaseObject.eMegCommsRackTypes.RACK_CDC_MADI:
						Console.WriteLine("Rack 2 CDC MADI");
						break;
					case BaseObject.eMegCommsRackTypes.RACK_CDC_64x48:
						Console.WriteLine("Rack 2 CDC 64x48");
						break;
					case BaseObject.eMegCommsRackTypes.RACK_CDC_AES:
						Console.WriteLine("Rack 2 CDC AES");
						break;
					case BaseObject.eMegCommsRackTypes.RACK_CDC_DANTE:
						Console.WriteLine("Rack 2 CDC Dante");
						break;
					case BaseObject.eMegCommsRackTypes.RACK_NOT_PRESENT:
						Console.WriteLine("Rack 2 NOT Present");
						break;
				}
				Rack2Present = (BaseObject.eMegCommsRackTypes)Rack2PresentSv.Data;
			}
		}
		public void HeadAmpConsoleMode_Function(StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs SvID)
		{
			// Only logs the mode; values other than master and slave log "Not SET".
			switch ((BaseObject.HeadAmpConsoleModes)HeadAmpConsoleModeSv.Data)
			{
				case BaseObject.HeadAmpConsoleModes.MasterHeadAmpControl:
					Console.WriteLine("HeadAmpConsoleMode_Function MASTER MODE");
					break;
				case BaseObject.HeadAmpConsoleModes.SlaveHeadAmpControl:
					Console.WriteLine("HeadAmpConsoleMode_Function SLAVE MODE");
					break;
				default:
					Console.WriteLine("HeadAmpConsoleMode_Function Not SET");
					break;
			}
		}
		public void MicTracking_Function(StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs SvID)
		{
			// Raises change notices for both gain-offset properties so their bindings read the
			// values again.
			MyMultiChannelWindow.NotifyUpdate("LeftWndInputGainOffset");
			MyMultiChannelWindow.NotifyUpdate("RightWndInputGainOffset");
		}
		public void MuteGrpSetup_Function(StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs SvID)
		{
			EcoReportError("Not yet implemented MuteGrpSetup_Function");
			throw new MyException();
		}
		public static void MyVcaFunction()
		{
		}

		#region Popup Windows

		/// <summary>
		/// Fetches the top, bottom and middle parts of one strip and queues five visibility
		/// updates, each on the dispatcher of the control it changes. Since BeginInvoke does not
		/// wait, the updates apply later in queue order.
		/// </summary>
		void SetChannelModeView(UInt16 channel, bool Visible)
		{
			TopControls tmpTop = MyMultiChannelWindow.myStripController.SingleTopControl(channel);
			BottomControls tmpBottom = MyMultiChannelWindow.myStripController.SingleBottomControl(channel);
			MiddleControls tmpMiddle = MyMultiChannelWindow.myStripController.SingleMiddleControl(channel);
			tmpTop.Dispatcher.BeginInvoke(new UpdateInputVisiableStatus(UpdateInputVisible),
			new object[]
				{
				tmpTop,
				Visible
				});
			tmpTop.Dispatcher.BeginInvoke(new UpdateDynamicsVisiableStatus(UpdateDynamicsVisible),
			new object[]
				{
				tmpTop,
				Visible
				});
			tmpTop.Dispatcher.BeginInvoke(new UpdateEqVisiableStatus(UpdateEqVisible),
			new object[]
				{
				tmpTop,
				Visible
				});
			tmpBottom.Dispatcher.BeginInvoke(new UpdatePanVisibleStatus(UpdatePanVisible),
			new object[]
				{
				tmpBottom,
				Visible
				});
			tmpMiddle.Dispatcher.BeginInvoke(new UpdateBusesVisibleStatus(UpdateBusesVisible),
			new object[]
				{
				tmpMiddle,
				Visible
				});
		}

		public void SendChannelModeToAudio(int ChannelOffset, int modeval)
		{
			try
			{
				// The block holds one entry per channel pair, so offsets at or above
				// MaxInputChannels / 2 are silently ignored. modeval is truncated to a byte.
				if (ChannelOffset < MaxInputChannels / 2)
				{
					ChannelModeBlockDataEvent.Data[ChannelOffset] = (byte)modeval;
					ChannelModeBlockDataEvent.NotifySubscriber();
				}
			}
			catch (Exception _Ex)
			{
				Logger.Write(string.Format("Can't find object", new object[0]), "General");
				Logger.Write(string.Format(_Ex.ToString(), new object[0]), "General");
				BaseObject.dumpStack();
			}
		}

		public bool IsOdd(int value)
		{
			return value % 2 != 0;
		}

		public bool IsEven(int value)
		{
			return value % 2 == 0;
		}


		#endregion

		public StateVariablesIds.StateVariableIDs.InputChannelModes getChannelMode(UInt16 ChannelNo)
		{
			// Two channels share one mode entry: channels 4 and 5 both read entry 2. An index past
			// the block returns mode 0.
			ushort ConvertedIndex = (ushort)(ChannelNo / 2);
			StateVariablesIds.StateVariableIDs.InputChannelModes ReturnedInputChannelMode = 0;
			if (ConvertedIndex < ChannelModeBlockDataStatus.Data.Length)
			{
				ReturnedInputChannelMode = (StateVariablesIds.StateVariableIDs.InputChannelModes)ChannelModeBlockDataStatus.Data[ConvertedIndex];
			}
			return ReturnedInputChannelMode;
		}
		
		/// <summary>
		/// Mix channels are always mono and channels past all outputs are always pan. An output
		/// channel reads the switch at ID 124 + (Channel - MaxMixChannels). Output index k there is
		/// the ID that SendBusModeToAudio writes for bus k / 2, on the right side when k is odd.
		/// </summary>
		public byte GetBusMode(int Channel)
		{
			if (Channel < BaseObject.MaxMixChannels)
			{
				return (byte)StateVariablesIds.StateVariableIDs.OutputChannelBusModes.MONO_MODE;
			}
			else if (Channel >= BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels)
			{
				return (byte)StateVariablesIds.StateVariableIDs.OutputChannelBusModes.PAN_MODE;  // this is the pan mode
			}
			else
			{
				StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs SurfaceID = (StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs)
					(124 + Channel - BaseObject.MaxMixChannels);

				StateVars sv;
				SvMap.TryGetValue((StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs)SurfaceID, out sv);
				return ((StateVarsSwitch)sv).Data;
			}
		}
		public StateVariablesIds.StateVariableIDs.OutputChannelBusWidths GetBusWidth(int Channel)
		{
			// Width has one ID per channel pair, counted from BusA_WidthMode: channels 2 and 3
			// both read BusA_WidthMode + 1. Channel is not offset by MaxMixChannels here.
			StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs SurfaceID = (StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs)
					((int)StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs.BusA_WidthMode + (Channel >> 1));

			StateVars sv;
			SvMap.TryGetValue((StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs)SurfaceID, out sv);
			return (StateVariablesIds.StateVariableIDs.OutputChannelBusWidths)((StateVarsSwitch)sv).Data;
		}


		public StateVariablesIds.StateVariableIDs.OutputChannelBusModes GetCurrentBusMode(int Channel)
		{
			// Here each channel has its own ID, counted directly from BusA_LeftControlMode.
			StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs SurfaceID = (StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs)
				((int)StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs.BusA_LeftControlMode + Channel);

			StateVars sv;
			SvMap.TryGetValue((StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs)SurfaceID, out sv);
			return (StateVariablesIds.StateVariableIDs.OutputChannelBusModes)((StateVarsSwitch)sv).Data;


		}
		public void SendBusModeToAudio(int busind, int modeval, bool isright)
		{
			StateVars sv;
			bool right = isright;
			int ID = 0;
			if (right == true)
			{
				// Each bus has a left and a right ID: bus 3 uses 130 for the left and 131 for the
				// right. The new mode is stored and then published through NotifySubscriber.
				ID = 125 + (busind * 2);
			}
			else
			{
				ID = 124 + (busind * 2);
			}

			SvMap.TryGetValue((StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs)ID, out sv);
			((StateVarsSwitch)sv).Data = (byte)modeval;
			sv.NotifySubscriber();
		}


		public void SendBusStereoModeToAudio(int busind, int modeval)
		{
			StateVars sv;

			// The stereo mode has one ID per bus, so bus 2 uses 198; it is stored and published
			// like the per-side modes.
			int ID = 196 + busind;
			SvMap.TryGetValue((StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs)ID, out sv);
			((StateVarsSwitch)sv).Data = (byte)modeval;
			sv.NotifySubscriber();
		}

	}

}
