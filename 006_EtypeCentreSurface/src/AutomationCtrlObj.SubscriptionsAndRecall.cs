/*
 * Connects the automation surface to the audio system. AddHardwareEventsIn pairs hardware switch
 * events with control names. AudioRackRunning sends bulk subscription messages for the channels,
 * groups, FX units and IO racks, then configures the crossfade timer. EntryPointMessage routes
 * incoming subscription messages through svMap and svFunctionMap. RecallCue replays a stored cue
 * across the automation objects in a fixed order, bracketed by start and end notifications to the
 * parent device manager. Per-channel filter selections are applied to an object before it recalls.
 * The crossfade timer is set up in AudioRackRunning but started only by RecallCue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Data;

using DALRIVIK_Globals;

using Microsoft.Practices.EnterpriseLibrary.Logging;

using Galritra;
using Galritra.Data;
using Galritra.Messages;
using Galritra.Objects;
using Galritra.Objects.StateVariableAuto;
using static Galritra.Objects.StateVariablesIds.StateVariableIDs;
using MelriRa.Properties;
using Galritra.Util;
using SharedResources;
using LorroFen;
using Etype_CentreSurface;

namespace Etype_CentreSurface {
	public partial class AutomationCtrlObj : AutomationSurfaceObject, IDisposable {

         /// <summary>
         /// Finalizer side of the dispose pattern: passes false so Dispose(bool) knows it is
         /// running from the garbage collector and not from an explicit Dispose call.
         /// </summary>
         ~AutomationCtrlObj() {
			Dispose(false);
		}

		public ushort CentreTouchScreenHandle {
			get;
			private set;
		}
		
		/// <summary>
		/// Private wrapper over the _DM field. The hardware event map, handles and message sending
		/// used below all go through it.
		/// </summary>
		CentreSurfaceDm DM {
			get { return _DM; }
			set { _DM = value; }
		}

		/// <summary>
		/// Set to true only at the end of AudioRackRunning, after every subscription call in that
		/// method has returned.
		/// </summary>
		bool RunningFlag { get; set; }
		public bool SingleAssignments {
			get { return singleAssignments; }
			set { singleAssignments = value; }
		}
		/// <summary>
		/// Keyed by the raw ushort parameter id. EntryPointMessage runs the matching handler after
		/// decoding an AudioSubscription message.
		/// </summary>
		public Dictionary<ushort, CommandHandler> SvFunctionMap {
			get { return svFunctionMap; }
			set { svFunctionMap = value; }
		}
		/// <summary>
		/// Looked up by EntryPointMessage and getSV. An id with no entry yields a null StateVars
		/// rather than an exception.
		/// </summary>
		public Dictionary<StateVariableAutoIDs.AutomationCtrIds, StateVars> SvMap {
			get { return svMap; }
			set { svMap = value; }
		}
		public Dictionary<StateVariableAutoIDs.AutomationCtrIds, object> WindObjMap {
			get { return windObjMap; }
			set { windObjMap = value; }
		}

		/// <summary>
		/// Pairs eight hardware event ids with AutomationControlNames entries 0 to 7 by position,
		/// so the order of that array decides which control each switch drives.
		/// </summary>
		public void AddHardwareEventsIn() {
			DM.HardwareEventMap.Add(HardwareEventIds.PlayPauseGoBlue, AutomationControlNames[0]);
			DM.HardwareEventMap.Add(HardwareEventIds.Cancel, AutomationControlNames[1]);
			DM.HardwareEventMap.Add(HardwareEventIds.ShiftSPFX, AutomationControlNames[2]);
			DM.HardwareEventMap.Add(HardwareEventIds.RecNext, AutomationControlNames[3]);
			DM.HardwareEventMap.Add(HardwareEventIds.StopRecord, AutomationControlNames[4]);
			DM.HardwareEventMap.Add(HardwareEventIds.RecPrev, AutomationControlNames[5]);
			DM.HardwareEventMap.Add(HardwareEventIds.NudgeRight, AutomationControlNames[6]);
			DM.HardwareEventMap.Add(HardwareEventIds.NudgeLeft, AutomationControlNames[7]);

			AddNumberPadSwitches();
			AddExtraHardwareSwitches();
		}
		
		/// <summary>
		/// Runs once the audio rack reports it is up. BeginInvoke queues the splash update on the
		/// dispatcher without waiting, so subscription activation starts at once.
		/// </summary>
		public void AudioRackRunning() {
			
			Logger.Write("Audio Rack is running.");
			Dispatcher.BeginInvoke(
				new Action(()=>{
					Splasher.UpdateSplash(50, "Virtual Audio Initialising");
					return;
				}));
			DM.SingleAssignments = true;

			Logger.Write("Activating Assignment Sets..." );

			 // Each input channel from MinInputChannels up to but not including MaxInputChannels
			 // gets one message, addressed from DM.Handle to the channel's audio handle. Six
			 // automation objects each add their assignments in turn and hand the message back,
			 // and it is sent once per channel.
			 for (var CrossPointInput = MinInputChannels; CrossPointInput < MaxInputChannels; CrossPointInput++) {
				 var Am = new BulkAudioSubscriptionMsg {
					 SrcHandle = DM.Handle,
					 DestHandle = DM.GetAudioHandle(SystemInputChannelNames[CrossPointInput]), SourceServerID = DM.DeviceServerID
				 };
				 Am = IPFaderArray[CrossPointInput].ActivateAssignments(CrossPointInput, Am);
				 Am = IpGainAutoArray[CrossPointInput].ActivateAssignments(CrossPointInput, Am);
				 Am = IpEqAutoArray[CrossPointInput].ActivateAssignments(CrossPointInput, Am);
				 Am = IpPanAutoArray[CrossPointInput].ActivateAssignments(CrossPointInput, Am);
				 Am = IpBusAutoArray[CrossPointInput].ActivateAssignments(CrossPointInput, Am);
				 Am = IpDynAutoArray[CrossPointInput].ActivateAssignments(CrossPointInput, Am);
				
				 DM.DmSendMessage(Am);
			 }
			 // Output crosspoints span the outputs, the mix channels and the extra slots. Here the
			 // message is built without source or destination handles, and seven objects add their
			 // assignments to it.
			 for (var CrossPointOutput = MinOutputChannels;
				 CrossPointOutput < MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots;
				 CrossPointOutput++) {
				 var Am = new BulkAudioSubscriptionMsg();
				 Am = OpEqAutoArray[CrossPointOutput].ActivateAssignments(CrossPointOutput, Am);
				 Am = OpPanAutoArray[CrossPointOutput].ActivateAssignments(CrossPointOutput, Am);
				 Am = OpGainTrimAutoArray[CrossPointOutput].ActivateAssignments(CrossPointOutput, Am);
				 Am = OpBusAutoArray[CrossPointOutput].ActivateAssignments(CrossPointOutput, Am);
				 Am = OpDynAutoArray[CrossPointOutput].ActivateAssignments(CrossPointOutput, Am);
				 Am = OpFaderAutoArray[CrossPointOutput].ActivateAssignments(CrossPointOutput, Am);
				 Am = OpGEQAutoArray[CrossPointOutput].ActivateAssignments(CrossPointOutput, Am);

				 DM.DmSendMessage(Am);
			 }
			 // Activates the first eight mute-group managers, one message each.
			 for (var CrossPointMute = 0; CrossPointMute < 8; CrossPointMute++) {
				 var Am = new BulkAudioSubscriptionMsg();
				 Am = AutoMuteGroupManager[CrossPointMute].ActivateAssignments(CrossPointMute, Am);
				 DM.DmSendMessage(Am);
			 }
			 // Group-level mute control takes no index and sends a single message.
			 var Gm = new BulkAudioSubscriptionMsg();
			 Gm = AutoMuteGrpCtl.ActivateAssignments(Gm);
			 DM.DmSendMessage(Gm);

			 // The loop variable reuses the mute name but indexes VCA group managers up to
			 // MaxVcas.
			 for (var CrossPointMute = 0; CrossPointMute < MaxVcas; CrossPointMute++) {
				 var Bm = new BulkAudioSubscriptionMsg();
				 Bm = AutoVcaGroupManager[CrossPointMute].ActivateAssignments(CrossPointMute, Bm);
				 DM.DmSendMessage(Bm);
			 }
			 for (var CrossPointDelayGroup = 0; CrossPointDelayGroup < MaxDelayGroups; CrossPointDelayGroup++) {
				 var Bm = new BulkAudioSubscriptionMsg();
				 Bm = AutoDelayGroupManager[CrossPointDelayGroup].ActivateAssignments(CrossPointDelayGroup, Bm);
				 DM.DmSendMessage(Bm);
			 }

			 // Four FX unit kinds are activated in separate passes, each giving every unit index
			 // its own message.
			 for (var UnitIndex = 0; UnitIndex < MaxNumberOfFx; UnitIndex++) {
				 var Cm = new BulkAudioSubscriptionMsg();
				 Cm = AutoSingleFxUnitManager[UnitIndex].ActivateAssignments(UnitIndex, Cm);
				 DM.DmSendMessage(Cm);
			 }
			 for (var UnitIndex = 0; UnitIndex < MaxNumberOfFx; UnitIndex++) {
				 var Cm = new BulkAudioSubscriptionMsg();
				 Cm = AutoFxReverbUnitManager[UnitIndex].ActivateAssignments(UnitIndex, Cm);
				 DM.DmSendMessage(Cm);
			 }
			 for (var UnitIndex = 0; UnitIndex < MaxNumberOfFx; UnitIndex++) {
				 var Cm = new BulkAudioSubscriptionMsg();
				 Cm = AutoFxModulationUnitManager[UnitIndex].ActivateAssignments(UnitIndex, Cm);
				 DM.DmSendMessage(Cm);
			 }
			 for (var UnitIndex = 0; UnitIndex < MaxNumberOfFx; UnitIndex++) {
				 var Cm = new BulkAudioSubscriptionMsg();
				 Cm = AutoFxDelayUnitManager[UnitIndex].ActivateAssignments(UnitIndex, Cm);
				 DM.DmSendMessage(Cm);
			 }
			
			 for (var UnitIndex = 0; UnitIndex < MaxNumberOfIoRacks; UnitIndex++) {
				 var Cm = new BulkAudioSubscriptionMsg();
				 // IO rack n is activated with index 2 + n, so rack 0 uses 2, while the local rack
				 // below uses 0.
				 Cm = IORackControlObjArray[UnitIndex].ActivateAssignments(2 + UnitIndex, Cm);
				 DM.DmSendMessage(Cm);
			 }
			 var CmlocalRack = new BulkAudioSubscriptionMsg();
			 CmlocalRack = LocalIO_Rack.ActivateAssignments(0, CmlocalRack);
			 DM.DmSendMessage(CmlocalRack);

			Logger.Write(string.Format("Activating Assignment AutoAudioDeviceManager Sets..."
					));
			AutoAudioDeviceManager.ActivateAssignments();

			Logger.Write(string.Format("Activating Assignment Automation switches Sets..."
					));
			// Each switch subscribes with its own state-variable map. The third argument runs 0 to
			// 8 in order, and CueSwitch is subscribed twice, with (0, 2) and (4, 3).
			MenuSwitch.SurfaceSubscriptionNoNotify(MenuSwitch.SvMap, 0, 0, Handle, Parent.DeviceServerID);
			BackSwitch.SurfaceSubscriptionNoNotify(BackSwitch.SvMap, 0, 1, Handle, Parent.DeviceServerID);
			CueSwitch.SurfaceSubscriptionNoNotify(CueSwitch.SvMap, 0, 2, Handle, Parent.DeviceServerID);
			CueSwitch.SurfaceSubscriptionNoNotify(CueSwitch.SvMap, 4, 3, Handle, Parent.DeviceServerID);
			StoreSwitch.SurfaceSubscriptionNoNotify(StoreSwitch.SvMap, 0, 4, Handle, Parent.DeviceServerID);
			LastSwitch.SurfaceSubscriptionNoNotify(LastSwitch.SvMap, 0, 5, Handle, Parent.DeviceServerID);
			NextSwitch.SurfaceSubscriptionNoNotify(NextSwitch.SvMap, 0, 6, Handle, Parent.DeviceServerID);
			UpSwitch.SurfaceSubscriptionNoNotify(UpSwitch.SvMap, 0, 7, Handle, Parent.DeviceServerID);
			DownSwitch.SurfaceSubscriptionNoNotify(DownSwitch.SvMap, 0, 8, Handle, Parent.DeviceServerID);

			Logger.Write(string.Format("Activating Assignment NumberPadSwitchSubscriptions Sets..."
					));
			NumberPadSwitchSubscriptions();

			ExtraSwitchSubscriptions();

			ActivateExtraAutomationSubscriptions();

			RunningFlag = true;

			Logger.Write(string.Format("Activating RunningFlag..."
					));

			// The crossfade timer gets a 45 ms auto-reset interval and its handler here, but is
			// not started. RecallCue starts it once there are crossfade gains to send.
			XFadeSendTimer.Interval = 45; //ms
			XFadeSendTimer.Elapsed += UpdateXFadeStatusCallBackTimeout;
			XFadeSendTimer.AutoReset = true;
		}

		/// <summary>
		/// Explicit disposal runs Dispose(true) and then suppresses the finalizer so cleanup is not
		/// repeated.
		/// </summary>
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Subscription messages are decoded into the matching state variable and then passed to
		/// any registered handler. Unsubscription messages are decoded only. Every other message
		/// type goes to AutoEntryPointMessage. Exceptions are reported with a stack dump rather
		/// than rethrown, and the method returns 0 in all cases.
		/// </summary>
		public override ushort EntryPointMessage(Message message) {
			
			try {
				switch (message.MessageType) {
					case Message.eMsgType.AudioSubscription: {
						var svParamId = message.SvParamID;

						StateVars Sv;
						// The ushort id is cast to the automation enum to key svMap. If nothing
						// matches, DecodeMessage receives null.
						svMap.TryGetValue((StateVariableAutoIDs.AutomationCtrIds) svParamId, out Sv);
               
						DecodeMessage(message, Sv);
               
						// The handler runs after decoding, so it sees the state variable already
						// updated from the message.
						svFunctionMap.TryGetValue(svParamId, out CommandHandler commandHandler);
						if (commandHandler != null)
							commandHandler(svParamId);
						break;
					}
					case Message.eMsgType.AudioUnSubscription: {
						var svParamId = message.SvParamID;
						StateVars Sv;
						svMap.TryGetValue((StateVariableAutoIDs.AutomationCtrIds) svParamId, out Sv);
               
						DecodeMessage(message, Sv);
						break;
					}
					default: {
						AutoEntryPointMessage(message);
						break;
					}
				}
			}
			catch (Exception e) {
				Globals.ReportMsgError(e);
				dumpStack();
			}
			return 0;
		}

		/// <summary>
		/// Returns null when the number has no entry in svMap.
		/// </summary>
		public override StateVars getSV(ushort SvNumber) {
			StateVars SvItem;
			svMap.TryGetValue((StateVariableAutoIDs.AutomationCtrIds)SvNumber, out SvItem);
			return SvItem;
		}

		/// <summary>
		/// Recalls a cue into the automation objects in a fixed order: buses, mute groups, VCAs,
		/// delay groups, input sections, FX, output sections, IO racks, then platform-specific
		/// recalls. The fade times are stored in fields before any recall work begins.
		/// </summary>
		public void RecallCue(string cueLocation, ulong replayScopeMask, float UpFadeTime, float DownFadeTime, byte[] AutoFadeSelectedChannels,List<LorroFen.CueFilterSelection> FilterSelection) {
			
			Logger.Write(string.Format(">>>>>>>>>>>>>Upfade time = {0}; DownFade time = {1}"
					, UpFadeTime.ToString(), DownFadeTime.ToString()));
			UpFaderTime_mS = UpFadeTime;
			DownFaderTime_mS = DownFadeTime;

         // Validation is done through CueMaster. If it fails, nothing is recalled and no
         // end-of-recall notification is sent, though the duration is still logged.
         var cueMaster = GetThreadLocalCueMaster(StaticCueData.CueSaveType.AllRacksOnConsole);
         var dtSTime = DateTime.Now;
			// Disposed in the finally block whether the recall succeeds or throws.
			var cts = new CancellationTokenSource();
			try {
				
				if (CueMaster.XmlValidateAll()) {
               cueMaster.EType.EtypeLoadFlag = true;

               try {
						
						// A warm start is detected from a value under the current user's registry
						// key. In that case the IO warm-start switch is set off, its subscriber is
						// notified, and the calling thread sleeps one second. Registry errors are
						// logged and the recall continues.
						Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(DALRIVIK_Strings.STR_DALRIVIK_InfoKey, true);
						if (key != null) {
							var consoleStartMode = (string)key.GetValue(DALRIVIK_Strings.STR_DALRIVIK_ConsoleStartMode);
							if (consoleStartMode != null && consoleStartMode == DALRIVIK_Strings.STR_DALRIVIK_WarmStartFlag) {
								
								StateVars SvItem;
								((CentreSurfaceDm)Parent).SvMap.TryGetValue(CentreSurfaceDeviceIDs.AudioRackIoWarmStart, out SvItem);
								(SvItem as StateVarsSwitch).Data = BaseObject.Switch_OFF;
								SvItem.NotifySubscriber();
								System.Threading.Thread.Sleep(1000);
								Logger.Write("Console Set Into Warm Start Mode","General");
							}
						}
					} catch (Exception e) {
						Logger.Write(e, "General");
					}
					

					((CentreSurfaceDm)Parent).NotifyStartOfRecall();

					((CentreSurfaceDm)Parent).NotifyStartOfBuses();

					// Bus name filters must be set before the device manager recalls, because that
					// recall runs immediately afterwards.
					AutoAudioDeviceManager.SetSelectedBusNameFilters(FilterSelection);
					AutoAudioDeviceManager.RecallCue(cueLocation, replayScopeMask);

					((CentreSurfaceDm)Parent).NotifyEndOfBuses();

					// VCA and delay-group recalls are each wrapped in their own start and end
					// notifications. Mute groups are recalled without such a bracket.
					for (var CrossPoint = 0; CrossPoint < MaxMuteGrps; CrossPoint++) {
                  AutoMuteGroupManager[CrossPoint].RecallCue(cueLocation, replayScopeMask);
               }
					((CentreSurfaceDm)Parent).NotifyStartOf_VCA_Recall();
					for (var CrossPoint = 0; CrossPoint < MaxVcas; CrossPoint++) {
                  AutoVcaGroupManager[CrossPoint].RecallCue(cueLocation, replayScopeMask);
               }
					((CentreSurfaceDm)Parent).NotifyEndOf_VCA_Recall(true);
					((CentreSurfaceDm)Parent).NotifyStartOf_DG_Recall();
					for (var CrossPoint = 0; CrossPoint < MaxDelayGroups; CrossPoint++) {
                  AutoDelayGroupManager[CrossPoint].RecallCue(cueLocation, replayScopeMask);
               }
					((CentreSurfaceDm)Parent).NotifyEndOf_DG_Recall(true);

					// The autofade flag is reset, then set when the channel's entry in
					// AutoFadeSelectedChannels is above 0. An unselected odd channel in Mcc3 mode
					// inherits the flag from the channel before it. For example, with channel 4
					// selected and channel 5 not, channel 5 is flagged when it is in Mcc3 mode. A
					// null array, or a channel past its length, leaves the flag false.
					for (var CrossPoint = MinInputChannels; CrossPoint < MaxInputChannels; CrossPoint++) {
						IPFaderArray[CrossPoint].AutofadeChannelSelection = false;
						if (AutoFadeSelectedChannels != null) {
							if (CrossPoint < AutoFadeSelectedChannels.Length) {
								if (AutoFadeSelectedChannels[CrossPoint] > 0)
									IPFaderArray[CrossPoint].AutofadeChannelSelection = true;
								else if (AutoAudioDeviceManager.GetInputChannelMode(CrossPoint) == InputChannelModes.Mcc3 &&
								         Utils.IsOdd(CrossPoint) &&
								         CrossPoint > 0) {
									if (IPFaderArray[CrossPoint - 1].AutofadeChannelSelection)
										IPFaderArray[CrossPoint].AutofadeChannelSelection = true;
								}
							}
						}
						// Filters are set on each object before it recalls, so the recall sees
						// this cue's selection and not the previous one.
						SetSelectedFiltersForChannel(CrossPoint, IPFaderArray[CrossPoint], FilterSelection);
						IPFaderArray[CrossPoint].RecallCue(cueLocation, replayScopeMask);
               }
					for (var CrossPoint = MinInputChannels; CrossPoint < MaxInputChannels; CrossPoint++) {
						SetSelectedFiltersForChannel(CrossPoint, IpGainAutoArray[CrossPoint], FilterSelection);
						IpGainAutoArray[CrossPoint].RecallCue(cueLocation, replayScopeMask);
               }
					for (var CrossPoint = MinInputChannels; CrossPoint < MaxInputChannels; CrossPoint++) {
						SetSelectedFiltersForChannel(CrossPoint, IpEqAutoArray[CrossPoint], FilterSelection);
						IpEqAutoArray[CrossPoint].RecallCue(cueLocation, replayScopeMask);
               }
					// Pan objects skip SetSelectedFiltersForChannel, so their ListOfFiltersEnabled
					// is left as it was.
					for (var CrossPoint = MinInputChannels; CrossPoint < MaxInputChannels; CrossPoint++) {
						IpPanAutoArray[CrossPoint].RecallCue(cueLocation, replayScopeMask);
               }
					for (var CrossPoint = MinInputChannels; CrossPoint < MaxInputChannels; CrossPoint++) {
						SetSelectedFiltersForChannel(CrossPoint, IpBusAutoArray[CrossPoint], FilterSelection);
						IpBusAutoArray[CrossPoint].RecallCue(cueLocation, replayScopeMask);
               }
					for (var CrossPoint = MinInputChannels; CrossPoint < MaxInputChannels; CrossPoint++) {
						SetSelectedFiltersForChannel(CrossPoint, IpDynAutoArray[CrossPoint], FilterSelection);
						IpDynAutoArray[CrossPoint].RecallCue(cueLocation, replayScopeMask);
               }
					for (var UnitIndex = 0; UnitIndex < MaxNumberOfFx; UnitIndex++) {
                  AutoSingleFxUnitManager[UnitIndex].RecallCue(cueLocation, replayScopeMask);
               }
					for (var UnitIndex = 0; UnitIndex < MaxNumberOfFx; UnitIndex++) {
                  AutoFxReverbUnitManager[UnitIndex].RecallCue(cueLocation, replayScopeMask);
               }
					for (var UnitIndex = 0; UnitIndex < MaxNumberOfFx; UnitIndex++) {
                  AutoFxModulationUnitManager[UnitIndex].RecallCue(cueLocation, replayScopeMask);
               }
					for (var UnitIndex = 0; UnitIndex < MaxNumberOfFx; UnitIndex++) {
                  AutoFxDelayUnitManager[UnitIndex].RecallCue(cueLocation, replayScopeMask);
               }

					// Faders are uniquely handled
					for (var CrossPoint = MinOutputChannels; CrossPoint < MaxOutputChannels + MaxMixChannels; CrossPoint++) {
						if (CrossPoint >= MaxMixChannels && CrossPoint < (MaxOutputChannels + MaxMixChannels)) {
							var filterCrossPoint = CrossPoint - MaxMixChannels;
							SetSelectedFiltersForChannel(filterCrossPoint, OpFaderAutoArray[CrossPoint], FilterSelection);
						}
						OpFaderAutoArray[CrossPoint].RecallCue(cueLocation, replayScopeMask);
               }

					// Unlike the fader loop, EQ also covers the extra slots. Those slots, like the
					// crosspoints below MaxMixChannels, keep whatever filter list they already
					// had.
					for (var CrossPoint = MinOutputChannels; CrossPoint < MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots; CrossPoint++) {
						if (CrossPoint >= MaxMixChannels && CrossPoint < (MaxOutputChannels + MaxMixChannels)) {
							var filterCrossPoint = CrossPoint - MaxMixChannels;
							SetSelectedFiltersForChannel(filterCrossPoint, OpEqAutoArray[CrossPoint], FilterSelection);
						}
						OpEqAutoArray[CrossPoint].RecallCue(cueLocation, replayScopeMask);
               }
					// Output bus objects recall without filters and without the extra slots.
					for (var CrossPoint = MinOutputChannels; CrossPoint < MaxOutputChannels + MaxMixChannels; CrossPoint++) {
                  OpBusAutoArray[CrossPoint].RecallCue(cueLocation, replayScopeMask);
               }
					for (var CrossPoint = MinOutputChannels; CrossPoint < MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots; CrossPoint++) {
						if (CrossPoint >= MaxMixChannels && CrossPoint < (MaxOutputChannels + MaxMixChannels)) {
							var filterCrossPoint = CrossPoint - MaxMixChannels;
							SetSelectedFiltersForChannel(filterCrossPoint, OpDynAutoArray[CrossPoint], FilterSelection);
						}
						OpDynAutoArray[CrossPoint].RecallCue(cueLocation, replayScopeMask);
               }
	               
					for (var CrossPoint = MinOutputChannels; CrossPoint < MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots; CrossPoint++) {
						if (CrossPoint >= MaxMixChannels && CrossPoint < (MaxOutputChannels + MaxMixChannels)) {
							var filterCrossPoint = CrossPoint - MaxMixChannels;
							SetSelectedFiltersForChannel(filterCrossPoint, OpGainTrimAutoArray[CrossPoint], FilterSelection);
						}
						OpGainTrimAutoArray[CrossPoint].RecallCue(cueLocation, replayScopeMask);
               }
					for (var CrossPoint = MinOutputChannels; CrossPoint < MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots; CrossPoint++) {
						OpPanAutoArray[CrossPoint].RecallCue(cueLocation, replayScopeMask);
               }
					for (var CrossPoint = MinOutputChannels; CrossPoint < MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots; CrossPoint++) {
						OpGEQAutoArray[CrossPoint].RecallCue(cueLocation, replayScopeMask);
					}

					// Each rack's phantom power and mic gain arrays are first reset with null.
					// They are then fed the selection of any filter entry whose type matches
					// IO_48V or IO_GAIN, before the rack recalls.
					for (var i = 0; i < MaxNumberOfIoRacks; i++)
					{
						IORackControlObjArray[i].ProcessPhantomPowerArray(null);
						IORackControlObjArray[i].ProcessMicGainArray(null);

						if (FilterSelection != null)
						{
							foreach (var selection in FilterSelection)
							{
								if ((ulong)selection.Type == (ulong)eHQCuePartSelect_Bitmask.IO_48V)
									IORackControlObjArray[i].ProcessPhantomPowerArray(selection.Selection);

								if ((ulong)selection.Type == (ulong)eHQCuePartSelect_Bitmask.IO_GAIN)
									IORackControlObjArray[i].ProcessMicGainArray(selection.Selection);
							}
						}

						IORackControlObjArray[i].RecallCue(cueLocation, replayScopeMask);
					}
					LocalIO_Rack.RecallCue(cueLocation, replayScopeMask);

					
					// Platform-specific recalls run last, just before the successful end-of-recall
					// notification.
					PlatformDependentRecalls(cueLocation, replayScopeMask);

					((CentreSurfaceDm) Parent).NotifyEndOfRecall(true);
					// These flags are set only after a recall completes without an exception. The
					// crossfade timer starts only if XfadeGainlist holds entries.
					reportOnDiff = true;
					FirstCall = true;
					if (XfadeGainlist.Count > 0)
						XFadeSendTimer.Start();
					

				}
			}
			catch (Exception e) {
				// Any exception stops the sequence at that point, so later objects are not
				// recalled. It is logged with the method name and line, and the parent is told the
				// recall ended unsuccessfully.
				Logger.Write("RECALL CUE FAILED due to Exception:");
					
				Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'."
						, System.Reflection.MethodBase.GetCurrentMethod().Name, CentreSurfaceDm.GetExceptionLine(e), e.ToString() ));

				((CentreSurfaceDm) Parent).NotifyEndOfRecall(false);
			}
			finally {
				cts.Dispose();
			}

         // Measured from before validation, so the logged duration includes the warm-start sleep
         // and also covers failed or skipped recalls.
         var tsrDuration = DateTime.Now - dtSTime;
         Logger.Write($"Recall Cue Duration: {tsrDuration}", ClassSettings.Default.ProcessName);
         
		}
		/// <summary>
		/// Builds the replay-type list for one channel: every filter entry whose Selection at index
		/// is above 0 adds its Type. If no entry matches, the list is stored as null rather than
		/// empty. A null filterSelection also leaves the list null. Each Selection array must be
		/// longer than index.
		/// </summary>
		void SetSelectedFiltersForChannel(int index,AutomationSurfaceObject automationObject, List<LorroFen.CueFilterSelection> filterSelection) {
			if (automationObject.ListOfFiltersEnabled != null) {
				// The old list is cleared before being dropped, so any other holder of that same
				// list also sees it empty.
				automationObject.ListOfFiltersEnabled.Clear();
				automationObject.ListOfFiltersEnabled = null;
			}

			if (filterSelection != null) {
				var temp = new List<AutoStateVars.eAutomationReplaytypes>();
				foreach (var selection in filterSelection) {

					if (selection.Selection[index] > 0)
					{
						temp.Add((AutoStateVars.eAutomationReplaytypes) selection.Type);

					}
				}
				if (temp.Count <= 0)
					temp = null;
				automationObject.ListOfFiltersEnabled = temp;
			}
		}
	}
}
